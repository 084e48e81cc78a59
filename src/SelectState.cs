/*
 * Holds a floating block of pixels that can be dragged over the current layer and then committed
 * to it. One constructor takes a rectangle from a StrokeInfo, copies those pixels out and leaves a
 * transparent hole in a private copy of the layer image, oldCache. The others take a whole image
 * and place it at the origin. Draw paints oldCache as the background and the block at StartPoint,
 * MouseMove shifts the block by the pointer's motion, and a press outside commits it through
 * AddStroke and returns a new CuttingState as the next tool.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Syrevo
{
    [Serializable]
    class SelectState : StrokeInfo, ICut
    {
        /// <summary>
        /// Begin means placed but not yet pressed, so moves are ignored; Selected means pressed but
        /// not dragged; Moved means dragged, which is what lets AddStroke commit it.
        /// </summary>
        private enum STATE { Begin, Selected, Moved }
        /// <summary>
        /// NonSerialized fields come back with default values after deserialization, so state reads
        /// Begin and thePen is null.
        /// </summary>
        [NonSerialized]
        private STATE state = STATE.Selected;
        private Image oldCache;
        [NonSerialized]
        private Pen thePen = new Pen(Color.DarkCyan);

        public SelectState(StrokeInfo theBase) : base(theBase)
        {
            this.CurrentShape = "Select";
            // The block takes the rectangle's size, so EndPoint must lie right of and below
            // StartPoint.
            this.ImageForSelection = new Bitmap(EndPoint.X - StartPoint.X, EndPoint.Y - StartPoint.Y);
            using (Graphics g = Graphics.FromImage(ImageForSelection))
            {
                if (Sketch.Instance.CurrentLayer.GetImage() != null)
                {
                    this.oldCache = new Bitmap(Sketch.Instance.CurrentLayer.GetImage().Width, Sketch.Instance.CurrentLayer.GetImage().Height);
               
                    using (Graphics gr = Graphics.FromImage(this.oldCache))
                    {
                        gr.DrawImage(Sketch.Instance.CurrentLayer.GetImage(), 0 ,0);
                    }
                    
                    g.DrawImage(
                             this.oldCache,
                              0, 0,
                              new Rectangle(StartPoint.X, StartPoint.Y, ImageForSelection.Width, ImageForSelection.Height),
                              GraphicsUnit.Pixel
                              );
                    // SetPixel throws for points outside the bitmap, so the rectangle must lie
                    // inside the layer image; clearing it makes Draw show a hole where the block
                    // was lifted.
                    for (int i = StartPoint.X; i < EndPoint.X; ++i)
                    {
                        for (int j = StartPoint.Y; j < EndPoint.Y; ++j)
                        {
                            ((Bitmap)this.oldCache).SetPixel(i, j, Color.Transparent);
                        }
                    }
                }
            }
            thePen.DashStyle = DashStyle.Dash;
        }

        public SelectState()
        {
            this.CurrentShape = "Select";
            thePen.DashStyle = DashStyle.Dash;
        }

        public SelectState(Image theImage)
        {
            setImage(theImage);
            // State Begin makes MouseMove ignore the pointer until the first press.
            state = STATE.Begin;
        }

        private void setImage(Image theImage)
        {
            if (Sketch.Instance.CurrentLayer.GetImage() != null)
            {
                this.oldCache = new Bitmap(Sketch.Instance.CurrentLayer.GetImage().Width, Sketch.Instance.CurrentLayer.GetImage().Height);
                using (Graphics gr = Graphics.FromImage(this.oldCache))
                {
                    gr.DrawImage(Sketch.Instance.CurrentLayer.GetImage(), 0, 0);
                }
            }
            ImageForSelection = new Bitmap(theImage.Width, theImage.Height);
            using (Graphics g = Graphics.FromImage(ImageForSelection))
            {
                g.DrawImage(theImage, 0, 0);
            }
            CurrentShape = "Select";
            // The block starts at the origin, and the first press inside it sets EndPoint as the
            // drag anchor.
            StartPoint = new Point(0, 0);
            EndPoint = new Point(0, 0);
            thePen.DashStyle = DashStyle.Dash;
        }

        public void UpdateLayer()
        {
            // Without oldCache, Draw no longer clears or repaints a background and paints only the
            // block.
            if (oldCache != null)
            {
                oldCache.Dispose();
                oldCache = null;
            }
        }

        public SelectState(Image theImage, bool openfile)
        {
            setImage(theImage);
            // With openfile false, state keeps its initial value Selected, so AddStroke discards
            // the image unless it is dragged; with true it is committed even if it is never moved.
            if (openfile)
            {
                state = STATE.Moved;
            }
        }

        public void Delete()
        {
            // The pixels give way to a 1x1 bitmap, and marking the shape Image also keeps Draw
            // from adding the dashed border.
            ImageForSelection.Dispose();
            ImageForSelection = new Bitmap(1, 1);
            CurrentShape = "Image";
            Sketch.Instance.CurrentLayer.AddStroke(this);
        }

        public void CutToCB()
        {
            this.CopyToCB();
            this.Delete();
        }

        public void CopyToCB()
        {
            Clipboard.SetImage(this.ImageForSelection);
        }

        public ICut MouseDown(Point aPoint)
        {
            if (state == STATE.Begin)
            {
                state = STATE.Selected;
            }

            // The hit test uses StartPoint plus the block's size, because after a drag EndPoint
            // holds the last pointer position, not a corner.
            if ((aPoint.X > StartPoint.X) && (aPoint.X < StartPoint.X + ImageForSelection.Width) &&
                (aPoint.Y > StartPoint.Y) && (aPoint.Y < StartPoint.Y + ImageForSelection.Height))
            {
                EndPoint = aPoint;
                return this;
            }
            // A press outside ends this selection, which is committed or discarded, and the new
            // CuttingState starts at the press with the same transparency.
            AddStroke();
            CuttingState theCut = new CuttingState();
            theCut.Transparent = Transparent;
            theCut.StartPoint = aPoint;
            theCut.EndPoint = aPoint;
            return theCut;
        }

        public void MouseMove(Point aPoint)
        {
            if (state == STATE.Begin)
                return;
            state = STATE.Moved;
            // The block moves by the pointer's change since the last event: StartPoint (10,10)
            // with anchor (50,50) and a move to (55,48) gives StartPoint (15,8) and anchor
            // (55,48).
            this.StartPoint = new Point(this.StartPoint.X + aPoint.X - this.EndPoint.X, this.StartPoint.Y + aPoint.Y - this.EndPoint.Y);
            EndPoint = aPoint;
        }

        public StrokeInfo MouseUp(Point aPoint)
        {
            return this;
        }

        public void Draw(Graphics theGraphics)
        {
            if (this.ImageForSelection == null)
                return;
            if (this.oldCache != null)
            {
                theGraphics.Clear(Color.White);
                theGraphics.DrawImage(oldCache, 0, 0);
            }
            if (Transparent)
            {
                // The block is copied to a temporary bitmap before MakeTransparent so
                // ImageForSelection keeps its own colors.
                using (Bitmap bmp = new Bitmap(ImageForSelection.Width, ImageForSelection.Height))
                {
                    using (Graphics g = Graphics.FromImage(bmp))
                    {
                        g.DrawImage(ImageForSelection, 0, 0);
                        bmp.MakeTransparent();
                        theGraphics.DrawImage(bmp, StartPoint.X, StartPoint.Y);
                    }
                }
            }
            else
                theGraphics.DrawImage(ImageForSelection, StartPoint.X, StartPoint.Y);
            if (CurrentShape != "Image")
            {
                theGraphics.DrawRectangle(thePen, StartPoint.X, StartPoint.Y, ImageForSelection.Width, ImageForSelection.Height);
            }
        }

        public void AddStroke()
        {
            // An unmoved selection changed nothing, so its resources are released and nothing is
            // added to the layer.
            if (state != STATE.Moved)
            {
                Dispose();
                return;
            }
            CurrentShape = "Image";
            Sketch.Instance.CurrentLayer.AddStroke(this);
        }

        public void Dispose()
        {
            if (oldCache != null)
                oldCache.Dispose();
            if (ImageForSelection != null)
                ImageForSelection.Dispose();
            if (thePen != null)
                thePen.Dispose();
        }

        public ICut SelectAll(int width, int height)
        {
            return this;
        }

        public void SetTransparency(bool theValue)
        {
            this.Transparent = theValue;
        }
    }
}
