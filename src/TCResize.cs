using System;
using System.Drawing;
using System.Windows.Forms;

namespace Syrevo
{
    /// <summary>
    /// A control whose right and bottom strips, Decoration pixels wide, are grips: dragging them
    /// resizes the control. The area inside the strips is left to the class that derives from it.
    /// </summary>
    class TCResize : Control
    {
        public const int Decoration = 6;

        bool resizeWidth;
        bool resizeHeight;
        Point dragStart;
        Size sizeStart;

        protected bool Resizing
        {
            get
            {
                return resizeWidth || resizeHeight;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (e.Button == MouseButtons.Left)
            {
                resizeWidth = e.X >= this.GetClientWidth();
                resizeHeight = e.Y >= this.GetClientHeight();
                dragStart = e.Location;
                sizeStart = Size;
            }
            base.OnMouseDown(e);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            // The top-left corner stays put, so the mouse's offset from where it was pressed is
            // the change in size. The drawable area keeps at least one pixel.
            if (Resizing && e.Button == MouseButtons.Left)
            {
                if (resizeWidth)
                    Width = Math.Max(sizeStart.Width + e.X - dragStart.X, Decoration + 1);
                if (resizeHeight)
                    Height = Math.Max(sizeStart.Height + e.Y - dragStart.Y, Decoration + 1);
            }
            else if (e.X >= this.GetClientWidth() && e.Y >= this.GetClientHeight())
                Cursor = Cursors.SizeNWSE;
            else if (e.X >= this.GetClientWidth())
                Cursor = Cursors.SizeWE;
            else if (e.Y >= this.GetClientHeight())
                Cursor = Cursors.SizeNS;
            else
                Cursor = Cursors.Cross;
            base.OnMouseMove(e);
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            resizeWidth = false;
            resizeHeight = false;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            e.Graphics.FillRectangle(SystemBrushes.Control, this.GetClientWidth(), 0, Decoration, Height);
            e.Graphics.FillRectangle(SystemBrushes.Control, 0, this.GetClientHeight(), Width, Decoration);
            e.Graphics.FillRectangle(SystemBrushes.ControlDark, this.GetClientWidth(), this.GetClientHeight(), Decoration, Decoration);
            base.OnPaint(e);
        }
    }
}
