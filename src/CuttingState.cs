/*
 * Tracks a dashed rectangle over the current layer of Sketch.Instance and turns it into a
 * selection. A press in the Begin state anchors the rectangle, moves stretch EndPoint, and MouseUp
 * sorts and clamps the corners and switches to Selected. A later press inside the rectangle hands
 * a deep copy to a new SelectState, which the caller takes as the next tool, while a press outside
 * restarts the corner. The clipboard and delete actions read the rectangle and expect EndPoint to
 * lie right of and below StartPoint, as MouseUp leaves it.
 */
using System.Drawing;
using System.Windows.Forms;
using System.Drawing.Drawing2D;

namespace Syrevo
{
    class CuttingState : StrokeInfo , ICut
    {
        private enum STATE { Begin, Selected }
        private STATE state;
        /// <summary>
        /// Dashed outline pen, released in Dispose.
        /// </summary>
        private Pen thePen = new Pen(Color.DarkCyan);
        public CuttingState()
        {
            thePen.DashStyle = DashStyle.Dash;
            this.CurrentShape = "Cut";
        }

        public void Delete()
        {
            // Wraps a deep copy of this rectangle in a SelectState, whose constructor copies the
            // region into its selection image, and lets that object record the deletion on the
            // current layer.
            SelectState theState = new SelectState(this.DeepCopy());
            theState.Delete();
        }

        public void CutToCB()
        {
            // Copying comes first so the clipboard receives the pixels before the deletion is
            // recorded.
            this.CopyToCB();
            this.Delete();
        }

        public void CopyToCB()
        {
           
            // The piece takes the rectangle's size, and Bitmap rejects a zero or negative size, so
            // this relies on MouseUp having set EndPoint past StartPoint.
            using (Image img = new Bitmap(EndPoint.X - StartPoint.X, EndPoint.Y - StartPoint.Y))
            {
                using (Graphics g = Graphics.FromImage(img))
                {
                    // An empty layer has no image, and its piece stays blank.
                    if (Sketch.Instance.CurrentLayer.GetImage() != null)
                    g.DrawImage(
                             Sketch.Instance.CurrentLayer.GetImage(),
                              0, 0,
                              new Rectangle(StartPoint.X, StartPoint.Y, img.Width, img.Height),
                              GraphicsUnit.Pixel
                              );
                }
                Clipboard.SetImage(img);
            }
        }

        public ICut SelectAll(int width, int height)
        {
            this.StartPoint = new Point(0, 0);
            this.EndPoint = new Point(width, height);
            return new SelectState(this.DeepCopy());
        }

        public ICut MouseDown(Point aPoint)
        {
            if (state == STATE.Begin)
            {
                StartPoint = aPoint;
                // The end starts one pixel away so the rectangle has a size before the first move.
                EndPoint = new Point(aPoint.X + 1, aPoint.Y + 1);
                return this;
            }
            if (state == STATE.Selected)
            {
                // The test is strict, so a press exactly on the border counts as outside.
                if ((aPoint.X > StartPoint.X) && (aPoint.X < EndPoint.X) &&
                    (aPoint.Y > StartPoint.Y) && (aPoint.Y < EndPoint.Y))
                {
                    SelectState theSelect = new SelectState(this.DeepCopy());
                    // The click becomes the new SelectState's EndPoint, which its MouseMove uses
                    // as the drag anchor.
                    theSelect.EndPoint = aPoint;
                    return theSelect;
                }
                else
                {
                    // A press outside moves only StartPoint; state stays Selected and MouseMove
                    // then pulls EndPoint.
                    this.StartPoint = aPoint;
                    return this;
                }
            }
            return null;
        }

        public void MouseMove(Point aPoint)
        {
            EndPoint = aPoint;
        }

        public StrokeInfo MouseUp(Point aPoint)
        {
            EndPoint = aPoint;
            int realX;
            int realY;
            int width;
            int height;
            Stroke.NormalizeStartEnd(this, out realX, out realY, out width, out height);
            this.StartPoint = new Point(realX, realY);
            realX += width;
            // EndPoint is StartPoint plus the normalized size, cut to the layer: from X 90 with
            // width 30 on a layer 100 wide, the end becomes 100, not 120.
            if (realX > Sketch.Instance.CurrentLayer.Width)
                realX = Sketch.Instance.CurrentLayer.Width;
            realY += height;
            if (realY > Sketch.Instance.CurrentLayer.Height)
                realY = Sketch.Instance.CurrentLayer.Height;
            this.EndPoint = new Point(realX, realY);
            state = STATE.Selected;
            return this;
        }

        public void Draw(Graphics theGraphics)
        {
            // The layer image is repainted first so the outline sits on top of it.
            if (Sketch.Instance.CurrentLayer != null)
            {
                if (Sketch.Instance.CurrentLayer.GetImage() != null)
                {
                    theGraphics.DrawImage(Sketch.Instance.CurrentLayer.GetImage(), 0, 0);
                }
            }
            int realX;
            int realY;
            int width;
            int height;
            Stroke.NormalizeStartEnd(this, out realX, out realY, out width, out height);
            theGraphics.DrawRectangle(thePen, realX, realY, width, height);
        }

        public void Dispose()
        {
            thePen.Dispose();
        }


        public void SetTransparency(bool theValue)
        {
            this.Transparent = theValue;
        }
    }


}
