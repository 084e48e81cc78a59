using System;

namespace Syrevo
{
    /// <summary>
    /// The open document: one layer and whether it changed since it was last saved or opened.
    /// </summary>
    [Serializable]
    class Sketch
    {
        static Sketch instance = new Sketch();
        internal static Sketch Instance
        {
            get
            {
                return instance;
            }
            set
            {
                instance = value;
            }
        }

        Layer currentLayer = new Layer();
        public Layer CurrentLayer
        {
            get
            {
                return currentLayer;
            }
        }

        bool modified;
        public bool Modified
        {
            get
            {
                return modified;
            }
            set
            {
                modified = value;
            }
        }
    }
}
