/*
 * Renders one StrokeInfo onto the Graphics held in TheGraphics, which must be set before Draw is
 * called. Draw replaces the shared pen and brush with ones built from the stroke's colour and
 * width, then picks a private method by reflection from the shape name and invokes it. Two-corner
 * shapes go through NormalizeStartEnd to get a box of non-negative size. Point-list shapes draw
 * from PolyPoints, most after a minimum-count check. The Image and Text shapes cast the stroke to
 * SelectState or TextEditer. The Drawing property only stores a flag and does not affect drawing
 * here.
 */
using System;
using System.Linq;
using System.Drawing;
using System.Drawing.Imaging;
using System.Reflection;

namespace Syrevo
{
    class Stroke
    {
        bool drawing;
        public bool Drawing
        {
            get
            {
                return drawing;
            }
            set
            {
                drawing = value;
            }
        }
        public Graphics TheGraphics { get; set; }
        /// <summary>
        /// Shared by every Draw* method; Draw swaps both for new objects on each call, so these
        /// initial black ones last only until the first Draw.
        /// </summary>
        Pen thePen = new Pen(Color.Black);
        Brush theBrush = new SolidBrush(Color.Black);
        
        public void Draw(StrokeInfo oneStroke)
        {
            if (oneStroke == null)
            {
                return;
            }

            // The previous pen and brush are disposed before replacement, so each Draw call keeps
            // just one pair of GDI objects alive.
            if (thePen != null)
            {
                thePen.Dispose();
            }
            thePen = new Pen(oneStroke.PenColor, oneStroke.PenWidth);
            if (theBrush != null)
            {
                theBrush.Dispose();
            }
            theBrush = new SolidBrush(oneStroke.PenColor);

            TheGraphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.HighQuality;
            // The method name is "Draw" plus CurrentShape, so shape "FilledRect" dispatches to
            // DrawFilledRect; a new shape needs a private instance method named this way that
            // takes one StrokeInfo.
            MethodInfo LMethod = this.GetType().GetMethod("Draw" + oneStroke.CurrentShape, BindingFlags.NonPublic | BindingFlags.Instance);

            LMethod.Invoke(this, new object[] { oneStroke });           

        }

        void DrawLine(StrokeInfo oneStroke)
        {
            TheGraphics.DrawLine(thePen, oneStroke.StartPoint, oneStroke.EndPoint);
        }
        void DrawRect(StrokeInfo oneStroke)
        {
            int x;
            int y;
            int width;
            int height;

            NormalizeStartEnd(oneStroke, out x,out  y, out  width, out  height);
            TheGraphics.DrawRectangle(thePen, x,y, width, height);
        }
        /// <summary>
        /// Turns two arbitrary corners into a top-left origin with non-negative size, as the GDI+
        /// rectangle and ellipse calls expect. Start (50,40) and End (10,60) give width -40, which
        /// flips to x 10 and width 40; height is 20, so y stays 40.
        /// </summary>
        public static void NormalizeStartEnd(StrokeInfo oneStroke, out int x, out int y, out int width, out int height)
        {
             x = oneStroke.StartPoint.X;
             y = oneStroke.StartPoint.Y;
             width = oneStroke.EndPoint.X - oneStroke.StartPoint.X;
             height = oneStroke.EndPoint.Y - oneStroke.StartPoint.Y;
            if (width < 0)
            {
                width = oneStroke.StartPoint.X - oneStroke.EndPoint.X;
                x = oneStroke.EndPoint.X;
            }
            if (height < 0)
            {
                height = oneStroke.StartPoint.Y - oneStroke.EndPoint.Y;
                y = oneStroke.EndPoint.Y;
            }
        }
        void DrawFilledRect(StrokeInfo oneStroke)
        {
            int x;
            int y;
            int width;
            int height;

            NormalizeStartEnd(oneStroke, out x, out y, out width, out height);
            TheGraphics.FillRectangle(theBrush, x, y, width, height);
        }
        void DrawEllipse(StrokeInfo oneStroke)
        {
            int x;
            int y;
            int width;
            int height;

            NormalizeStartEnd(oneStroke, out x, out y, out width, out height);
            TheGraphics.DrawEllipse(thePen, x, y, width, height);
        }
        void DrawFilledEllipse(StrokeInfo oneStroke)
        {
            int x;
            int y;
            int width;
            int height;

            NormalizeStartEnd(oneStroke, out x, out y, out width, out height);
            TheGraphics.FillEllipse(theBrush, x, y, width, height);
        }
        void DrawPolygon(StrokeInfo oneStroke)
        {
            // Polygons need two points here, while the curve shapes below need three; below those
            // counts nothing is drawn.
            if (oneStroke.PolyPoints.Count < 2)
            {
                return;
            }
            TheGraphics.DrawPolygon(thePen, oneStroke.PolyPoints.ToArray());
        }
        void DrawFilledPolygon(StrokeInfo oneStroke)
        {
            if (oneStroke.PolyPoints.Count < 2)
            {
                return;
            }
            TheGraphics.FillPolygon(theBrush, oneStroke.PolyPoints.ToArray());
        }
        void DrawCCurve(StrokeInfo oneStroke)
        {
            if (oneStroke.PolyPoints.Count < 3)
            {
                return;
            }
            TheGraphics.DrawClosedCurve(thePen, oneStroke.PolyPoints.ToArray());
        }
        void DrawFilledCCurve(StrokeInfo oneStroke)
        {
            if (oneStroke.PolyPoints.Count < 3)
            {
                return;
            }
            TheGraphics.FillClosedCurve(theBrush, oneStroke.PolyPoints.ToArray());
        }
        void DrawCurve(StrokeInfo oneStroke)
        {
            if (oneStroke.PolyPoints.Count < 3)
            {
                return;
            }
            TheGraphics.DrawCurve(thePen, oneStroke.PolyPoints.ToArray());
        }
        void DrawPencil(StrokeInfo oneStroke)
        {
            TheGraphics.DrawLines(thePen, oneStroke.PolyPoints.ToArray());
        }
        void DrawSelect(StrokeInfo oneStroke)
        {
            if (oneStroke.ImageForSelection == null)
            {
                return;
            }

            if (oneStroke.ImageForSelection != null)
            {
                // MakeTransparent changes the stored bitmap itself, so the transparency stays in
                // the selection image for later draws; the cast requires the image to be a Bitmap.
                if (oneStroke.Transparent)
                {
                    ((Bitmap)oneStroke.ImageForSelection).MakeTransparent();                    
                }

                TheGraphics.DrawImage(oneStroke.ImageForSelection, oneStroke.StartPoint.X, oneStroke.StartPoint.Y);
            }

            // A 1.5-pixel dashed dark cyan frame is drawn around the image's full size at its
            // start point to mark the selection; this pen is local and disposed here, separate
            // from the shared pen.
            Pen lPen = new Pen(Color.DarkCyan, 1.5f);
            lPen.DashStyle = System.Drawing.Drawing2D.DashStyle.Dash;
            TheGraphics.DrawRectangle(lPen, oneStroke.StartPoint.X, oneStroke.StartPoint.Y, oneStroke.ImageForSelection.Width
                , oneStroke.ImageForSelection.Height);
            lPen.Dispose();
        }
        void DrawImage(StrokeInfo oneStroke)
        {
            // The stroke must actually be a SelectState, which then draws itself; any other
            // StrokeInfo with an image reaching this point throws InvalidCastException at the
            // cast.
            if (oneStroke.ImageForSelection == null)
            {
                return;
            }
            ((SelectState)oneStroke).Draw(TheGraphics);
        }

        void DrawRoundRect(StrokeInfo oneStroke)
        {            
            // The path is null for a zero-width or zero-height box, and then nothing is drawn.
            System.Drawing.Drawing2D.GraphicsPath gp = CreateRoundRectPath(oneStroke);
            if (gp != null)
            {
                TheGraphics.DrawPath(thePen, gp);
                gp.Dispose();
            }
        }
        void DrawFilledRoundRect(StrokeInfo oneStroke)
        {
            System.Drawing.Drawing2D.GraphicsPath gp = CreateRoundRectPath(oneStroke);
            if (gp != null)
            {
                TheGraphics.FillPath(theBrush, gp);
                gp.Dispose();
            }
        }
        System.Drawing.Drawing2D.GraphicsPath CreateRoundRectPath(StrokeInfo oneStroke)
        {
            int x;
            int y;
            int width;
            int height;

            NormalizeStartEnd(oneStroke, out x, out y, out width, out height);
            if ((width == 0)
                || (height == 0))
            {
                return null;
            }
            
            // The corner arc size grows with pen width and is clamped to the box: PenWidth 1 in a
            // 100 x 50 box gives 10, while in a 6 x 50 box it shrinks to 6.
            float radius = 9 + oneStroke.PenWidth;
            if (radius > width)
            {
                radius = width;
            }
            if (radius > height)
            {
                radius = height;
            }
            float circleWidth = radius / 2.0f;
            
            System.Drawing.Drawing2D.GraphicsPath gp = new System.Drawing.Drawing2D.GraphicsPath();

            // The explicit top edge is added only when the box is wider than the arc size plus
            // twice the pen width; for the 100-wide box with radius 10 and PenWidth 1 it runs from
            // x+6 to x+89 along y.
            if (width > radius + 2 * oneStroke.PenWidth)
            {
                gp.AddLine(x + circleWidth + oneStroke.PenWidth, y, x + width - radius - oneStroke.PenWidth, y);
            }

            // The arcs go clockwise from the top-right corner, each inside a radius-by-radius
            // square; CloseAllFigures then joins them with straight edges.
            gp.AddArc(x + width - radius, y, radius, radius, 270, 90);
            gp.AddArc(x + width - radius, y + height - radius, radius, radius, 0, 90);
            gp.AddArc(x, y + height - radius, radius, radius, 90, 90);
            gp.AddArc(x, y, radius, radius, 180, 90);
            gp.CloseAllFigures();
            return gp;
        }

        void DrawText(StrokeInfo oneStroke)
        {
            TextEditer textEditer = (TextEditer)oneStroke;

            if (textEditer.TheText != null)
            {
                int x;
                int y;
                int width;
                int height;

                NormalizeStartEnd(oneStroke, out x, out y, out width, out height);
                // Shrinks the box by one pixel on every side, so the background fill and the text
                // stay inside the outline.
                x++;
                y++;
                width -= 2;
                height -= 2;

                if (!textEditer.Transparent)
                {
                    using (Brush LBrush = new SolidBrush(textEditer.BackColor))
                    TheGraphics.FillRectangle(LBrush, x, y, width, height);
                }

                // The text is drawn with the stroke's colour brush and wraps within the inset
                // rectangle.
                TheGraphics.DrawString(textEditer.TheText, textEditer.TheFont, theBrush, new RectangleF(x, y, width, height), StringFormat.GenericDefault);
            }
        }
    }
}
