/*
 * Records a freehand polyline and, on release, adds a copy of it to the current layer of
 * Sketch.Instance; the clipboard, delete and select-all calls do nothing.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;

namespace Syrevo
{
    class Pencil : StrokeInfo , ICut
    {
        public Pencil(StrokeInfo selectinfo) : base(selectinfo)
        {
        }


        public ICut MouseDown(Point aPoint)
        {
            // The list is created only when absent, so points carried over from the copied
            // StrokeInfo are kept; MouseMove relies on it existing.
            if (polyPoints == null)
            {
                polyPoints = new List<Point>();
                polyPoints.Add(aPoint);
            }
            return this;
        }
        public void MouseMove(Point aPoint)
        {
            polyPoints.Add(aPoint);
        }

        public StrokeInfo MouseUp(Point aPoint)
        {
            polyPoints.Add(aPoint);
            // The layer gets its own StrokeInfo copy and the caller gets a separate deep copy.
            AddStroke();
            return this.DeepCopy();
        }

        public void Draw(Graphics theGraphics)
        {
            // DrawLines needs at least two points, so nothing is drawn until the pointer has moved
            // or been released.
            if (polyPoints.Count < 2)
                return;
            Pen pen = new Pen(PenColor, PenWidth);
            theGraphics.DrawLines(pen, polyPoints.ToArray());
            pen.Dispose();
        }

        void AddStroke()
        {
            Sketch.Instance.CurrentLayer.AddStroke(new StrokeInfo(this));
        }

        public void Dispose()
        {
        }

        public void Delete()
        {
        }

        public void CopyToCB()
        {
        }

        public void CutToCB()
        {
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
