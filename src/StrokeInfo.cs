/*
 * Holds the serialisable description of one drawing action: a shape name, start and end points, an
 * optional list of points, pen colour and width, a transparency flag and an image. Assigning
 * CurrentShape looks the name up in a shared table that says whether the shape collects points.
 * For those shapes, every later EndPoint assignment also appends the point to PolyPoints. The copy
 * constructor, used by DeepCopy, gives the copy its own point list and its own redrawn bitmap.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Imaging;

namespace Syrevo
{
    [Serializable]
    public class StrokeInfo
    {
        /// <summary>
        /// Shared by all instances and built once, by the first initialize call; it maps each shape
        /// name to whether that shape collects a point list.
        /// </summary>
        static Dictionary<string, bool> PointsType;
        /// <summary>
        /// The initial shape is set by the field, not the setter, so multiplePoints keeps its false
        /// default, which matches the table's entry for Cut.
        /// </summary>
        string currentShape = "Cut";
        public string CurrentShape
        {
            get
            {
                return currentShape;
            }
            set
            {
                currentShape = value;
                initialize();
                // A name missing from the table throws KeyNotFoundException here, after
                // currentShape has already been changed.
                multiplePoints = PointsType[value];
            }
        }
        Point startPoint = Point.Empty;
        public Point StartPoint
        {
            get
            {
                return startPoint;
            }
            set
            {
                startPoint = value;
            }
        }
        Point endPoint = Point.Empty;
        public Point EndPoint
        {
            get
            {
                return endPoint;
            }
            set
            {
                endPoint = value;
                // For a point-collecting shape, three EndPoint assignments leave three points in
                // PolyPoints; StartPoint is never added.
                if (multiplePoints)
                {
                    if (polyPoints == null)
                    {
                        polyPoints = new List<Point>();
                    }
                    polyPoints.Add(value);
                }
            }
        }
        Image imageForSelection;
        public Image ImageForSelection
        {
            get
            {
                return imageForSelection;
            }
            set {
                imageForSelection = value;
            }
        }
         bool transparent;
        public bool Transparent
        {
            get
            {
                return transparent;
            }
            set
            {
                transparent = value;
            }
        }
        float penWidth = 1.0f;
        public float PenWidth
        {
            get
            {
                return penWidth;
            }
            set
            {
                penWidth = value;
            }
        }
        Color penColor = Color.Black;
        public Color PenColor
        {
            get
            {
                return penColor;
            }
            set
            {
                penColor = value;
            }
        }
        bool multiplePoints;
        public bool MultiplePoints
        {
            get
            {
                return multiplePoints;
            }
        }
        protected List<Point> polyPoints;
        public List<Point> PolyPoints
        {
            get
            {
                return polyPoints;
            }
        }
        void initialize()
        {
            if (PointsType == null)
            {
                PointsType = new Dictionary<string, bool>();

                PointsType.Add("Line", false);
                PointsType.Add("Rect", false);
                PointsType.Add("FilledRect", false);
                PointsType.Add("Pencil", false);
                PointsType.Add("Cut", false);
                PointsType.Add("Select", false);
                PointsType.Add("Image", false);

                PointsType.Add("Ellipse", false);
                PointsType.Add("FilledEllipse", false);
                PointsType.Add("Polygon", true);
                PointsType.Add("FilledPolygon", true);
                PointsType.Add("CCurve", true);
                PointsType.Add("FilledCCurve", true);
                PointsType.Add("Curve", true);

                PointsType.Add("RoundRect", false);
                PointsType.Add("FilledRoundRect", false);

                PointsType.Add("Text", false);                
            }
        }
        public StrokeInfo()
        {
            initialize();
        }

        public StrokeInfo(StrokeInfo strokeinfo)
        {
            // The shape is copied first so the EndPoint setter below knows whether to collect
            // points; any point it appends is dropped when polyPoints is replaced by a copy of the
            // source list.
            this.CurrentShape = strokeinfo.CurrentShape;
            // Empty points are skipped; the fields already default to Point.Empty, so the result
            // is the same.
            if (strokeinfo.StartPoint != Point.Empty)
            {
                this.StartPoint = new Point(strokeinfo.StartPoint.X, strokeinfo.StartPoint.Y);
            }
            if (strokeinfo.EndPoint != Point.Empty)
            {
                this.EndPoint = new Point(strokeinfo.EndPoint.X, strokeinfo.EndPoint.Y);
            }
            // Rebuilding from the ARGB value keeps the same channels but gives an unnamed Color.
            this.PenColor = Color.FromArgb(strokeinfo.PenColor.ToArgb());
            this.PenWidth = strokeinfo.PenWidth;
            this.transparent = strokeinfo.transparent;

            if (strokeinfo.polyPoints != null)
            {
                this.polyPoints = new List<Point>();
                this.polyPoints.AddRange(strokeinfo.polyPoints);
            }

            if (strokeinfo.ImageForSelection != null)
            {
                // The image is redrawn into a new bitmap of the same size, so disposing one
                // StrokeInfo's image leaves the copy's image intact.
                this.ImageForSelection = new Bitmap(strokeinfo.ImageForSelection.Width, strokeinfo.ImageForSelection.Height);
                using (Graphics g = Graphics.FromImage(this.ImageForSelection))
                {
                    g.DrawImage(strokeinfo.ImageForSelection, 0, 0);
                }
            }            
        }
        
        public StrokeInfo DeepCopy()
        {
            return new StrokeInfo(this);

        }

        /// <summary>
        /// Releases only the image; this Dispose is a plain method that callers must invoke
        /// themselves.
        /// </summary>
        public void Dispose()
        {
            if (imageForSelection != null)
            {
                imageForSelection.Dispose();
            }
        }
    }
}
