using System;
using System.IO;
using System.Runtime.Serialization.Formatters.Binary;

namespace Syrevo
{
    /// <summary>
    /// Saves and loads whole object graphs (settings, palette, sketches) with BinaryFormatter.
    /// </summary>
    static class Utility
    {
        public static void TSerialize(object theObject, string thePath)
        {
            using (FileStream theStream = File.Create(thePath))
            {
                new BinaryFormatter().Serialize(theStream, theObject);
            }
        }

        /// <summary>
        /// Gives null for a file that cannot be read back, so callers fall back to their defaults.
        /// </summary>
        public static object TDeSerialize(string thePath)
        {
            try
            {
                using (FileStream theStream = File.OpenRead(thePath))
                {
                    return new BinaryFormatter().Deserialize(theStream);
                }
            }
            catch (Exception)
            {
                return null;
            }
        }
    }
}
