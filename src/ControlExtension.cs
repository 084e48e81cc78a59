/*
 * Converts between a control's outer size and an inner client size by subtracting
 * TCResize.Decoration from each dimension on reads and adding it on writes, so a Set followed by
 * the matching Get returns the value given.
 */
using System.Windows.Forms;
using System.Drawing;

namespace Syrevo
{
    static class ControlExtension
    {
       
        public static int GetClientWidth(this Control theControl)
        {
            return theControl.Width - TCResize.Decoration;
        }
        public static int GetClientHeight(this Control theControl)
        {
            return theControl.Height - TCResize.Decoration;
        }
        /// <summary>
        /// Built from the two getters, so both dimensions lose the same Decoration.
        /// </summary>
        public static Size GetClientSize(this Control theControl)
        {
            return new Size(GetClientWidth(theControl), GetClientHeight(theControl));
        }

        public static void SetClientWidth(this Control theControl, int width)
        {
            theControl.Width = width + TCResize.Decoration;
        }
        public static void SetClientHeight(this Control theControl, int height)
        {
            theControl.Height = height + TCResize.Decoration;
        }
        public static void SetClientSize(this Control theControl, Size size)
        {
            SetClientWidth(theControl, size.Width);
            SetClientHeight(theControl, size.Height);
        }
    }
}
