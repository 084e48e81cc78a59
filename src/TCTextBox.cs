using System;
using System.Windows.Forms;

namespace Syrevo
{
    /// <summary>
    /// The text tool's box: multi-line so it takes the height of the dragged box, and accepting
    /// Color.Transparent as BackColor, which a plain TextBox refuses.
    /// </summary>
    class TCTextBox : TextBox
    {
        static readonly Keys[] editKeys = { Keys.Delete, Keys.Control | Keys.A, Keys.Control | Keys.C,
            Keys.Control | Keys.V, Keys.Control | Keys.X };

        public TCTextBox()
        {
            Multiline = true;
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        /// <summary>
        /// The box's editing keys reach it before the window's menu shortcuts.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (Array.IndexOf(editKeys, keyData) >= 0)
                return false;
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
