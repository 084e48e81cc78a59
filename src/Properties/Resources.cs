using System.Drawing;

namespace Syrevo.Properties
{
    /// <summary>
    /// The program's pictures. dot is a plain placeholder for the handle picture: a 7x7 dark square
    /// with a white centre, drawn in code.
    /// </summary>
    internal static class Resources
    {
        internal static Bitmap dot
        {
            get
            {
                Bitmap dot = new Bitmap(7, 7);
                using (Graphics g = Graphics.FromImage(dot))
                {
                    g.Clear(Color.DarkBlue);
                    g.FillRectangle(Brushes.White, 2, 2, 3, 3);
                }
                return dot;
            }
        }
    }
}
