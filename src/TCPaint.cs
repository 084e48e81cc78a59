using System;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Syrevo
{
    /// <summary>
    /// The canvas. It paints the layer, the shape being drawn and the live tool, holds the handles
    /// and the text box, and hands the left button to the tools. Plain shapes are StrokeInfo copies
    /// of Configuration.Instance.SelectionInfo; Pencil, Cut and Text have ICut tools.
    /// </summary>
    class TCPaint : TCResize
    {
        Stroke theStroke = new Stroke();
        StrokeInfo theShape;

        ICut tool;
        public ICut Tool
        {
            get
            {
                return tool;
            }
            set
            {
                tool = value;
                Invalidate();
            }
        }

        bool editing;
        /// <summary>
        /// True while the shape drawn last, the layer's current stroke, holds the handles.
        /// </summary>
        public bool Editing
        {
            get
            {
                return editing;
            }
        }

        /// <summary>
        /// True when the live tool has a piece or a rectangle that Delete, Cut and Copy can use.
        /// </summary>
        public bool HasSelection
        {
            get
            {
                CuttingState theCut = tool as CuttingState;
                if (theCut != null)
                    return theCut.EndPoint.X > theCut.StartPoint.X && theCut.EndPoint.Y > theCut.StartPoint.Y;
                return tool is SelectState;
            }
        }

        public TCPaint()
        {
            DoubleBuffered = true;
        }

        /// <summary>
        /// Sets the open layer to give, from GetImage, the image with every stroke up to the
        /// current one: the canvas shows it and SelectState lifts its pixels from it.
        /// </summary>
        public static Layer FullLayer()
        {
            Layer theLayer = Sketch.Instance.CurrentLayer;
            theLayer.UsePreviousImage = false;
            return theLayer;
        }

        public void DropHandles()
        {
            StrokeEditor.Instance.EditStroke(null, false);
            editing = false;
        }

        /// <summary>
        /// Places the work in progress (a shape, a floating piece, an open text) on the layer and
        /// leaves no tool live.
        /// </summary>
        public void PlaceWork()
        {
            if (theShape != null)
                FinishShape();
            SelectState theSelect = tool as SelectState;
            if (theSelect != null)
                theSelect.AddStroke();
            TextEditer theText = tool as TextEditer;
            if (theText != null && Controls.OfType<TCTextBox>().Any())
            {
                theText.AddStroke();
                Sketch.Instance.CurrentLayer.UpdateLayer();
            }
            DropHandles();
            tool = null;
            // The canvas takes the focus from a closed text box, so the menu keys go on working.
            Focus();
        }

        /// <summary>
        /// Places the work in progress and makes the tool of the chosen shape live.
        /// </summary>
        public void NewTool()
        {
            PlaceWork();
            StrokeInfo theStyle = Configuration.Instance.SelectionInfo;
            if (theStyle.CurrentShape == "Cut")
            {
                tool = new CuttingState();
                tool.SetTransparency(theStyle.Transparent);
            }
            else if (theStyle.CurrentShape == "Text")
                tool = new TextEditer(theStyle.DeepCopy());
            Invalidate();
        }

        void FinishShape()
        {
            StrokeEditor.Instance.EditStroke(theShape);
            StrokeEditor.Instance.AddStroke();
            editing = true;
            theShape = null;
        }

        void FocusBox()
        {
            foreach (TCTextBox theBox in Controls.OfType<TCTextBox>())
                theBox.Focus();
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            Focus();
            base.OnMouseDown(e);
            if (Resizing || e.Button != MouseButtons.Left)
                return;
            Layer theLayer = FullLayer();
            // A double-click ends a multi-point shape, and with the Text tool opens the last text
            // again.
            if (e.Clicks > 1 && theShape != null)
            {
                FinishShape();
                Invalidate();
                return;
            }
            if (e.Clicks > 1 && tool is TextEditer)
            {
                PlaceWork();
                TextEditer lastText = theLayer.GetCurrentStroke() as TextEditer;
                if (lastText != null)
                {
                    lastText.Edit();
                    Tool = lastText;
                    return;
                }
                NewTool();
            }
            if (tool == null)
            {
                if (theShape != null)
                {
                    theShape.EndPoint = e.Location;
                    Invalidate();
                    return;
                }
                DropHandles();
                if (Configuration.Instance.SelectionInfo.CurrentShape == "Pencil")
                    tool = new Pencil(Configuration.Instance.SelectionInfo);
                else
                {
                    theShape = new StrokeInfo(Configuration.Instance.SelectionInfo);
                    theShape.StartPoint = e.Location;
                    theShape.EndPoint = e.Location;
                    Invalidate();
                    return;
                }
            }
            Tool = tool.MouseDown(e.Location);
        }

        protected override void OnMouseMove(MouseEventArgs e)
        {
            base.OnMouseMove(e);
            if (Resizing || e.Button != MouseButtons.Left)
                return;
            if (theShape != null)
            {
                // A multi-point shape's last point follows the mouse until the next press.
                if (theShape.MultiplePoints)
                    theShape.PolyPoints[theShape.PolyPoints.Count - 1] = e.Location;
                else
                    theShape.EndPoint = e.Location;
            }
            else if (tool != null)
                tool.MouseMove(e.Location);
            Invalidate();
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!Resizing && e.Button == MouseButtons.Left)
            {
                if (theShape != null && !theShape.MultiplePoints)
                {
                    theShape.EndPoint = e.Location;
                    FinishShape();
                }
                else if (tool != null)
                {
                    tool.MouseUp(e.Location);
                    // One Pencil draws one stroke, which its MouseUp has put on the layer.
                    if (tool is Pencil)
                        tool = null;
                    // A click without a drag makes no box to reshape, and its handles would take
                    // the second press of a double-click.
                    TextEditer theText = tool as TextEditer;
                    if (theText != null && theText.StartPoint == theText.EndPoint)
                        DropHandles();
                    FocusBox();
                }
                Invalidate();
            }
            base.OnMouseUp(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            Layer theLayer = Sketch.Instance.CurrentLayer;
            theLayer.Width = this.GetClientWidth();
            theLayer.Height = this.GetClientHeight();
            // The current image is drawn again at the new size.
            theLayer.UpdateLayer();
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Layer theLayer = FullLayer();
            // A handle moved: the current stroke is drawn again.
            if (StrokeEditor.Instance.Modified)
            {
                theLayer.UpdateLayer();
                StrokeEditor.Instance.Modified = false;
            }
            Image theImage = theLayer.GetImage();
            // CuttingState and SelectState paint the picture themselves.
            if (theImage != null && !(tool is CuttingState) && !(tool is SelectState))
                e.Graphics.DrawImage(theImage, 0, 0);
            if (theShape != null)
            {
                theStroke.TheGraphics = e.Graphics;
                theStroke.Draw(theShape);
            }
            if (tool != null)
                tool.Draw(e.Graphics);
            base.OnPaint(e);
        }
    }
}
