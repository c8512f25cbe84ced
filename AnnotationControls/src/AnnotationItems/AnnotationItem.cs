using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Linq;
using AnnotationControls.Utils;

namespace AnnotationControls.AnnotationItems {
    /// <summary>
    /// A mark drawn over the image. Its points are image coordinates, so it is rendered the same
    /// way on the panel (scaled) and onto the image itself.
    /// </summary>
    public abstract class AnnotationItem {
        internal List<Point> Points = new List<Point>();

        public string Name {
            get { return GetType().Name.Replace("AnnotationItem", ""); }
        }
        public Color AnnotationColor { get; set; }
        public int AnnotationSize { get; set; }

        public abstract void Render(Graphics g, AnnotationHelper helper);

        /// <summary>
        /// Follows a drag to p: by default p becomes the second (end) point.
        /// </summary>
        internal virtual void DrawTo(Point p) {
            if (Points.Count > 1) Points[1] = p;
            else Points.Add(p);
        }
        internal Rectangle Frame {
            get { return Rectangle.FromLTRB(Points.Min(p => p.X), Points.Min(p => p.Y), Points.Max(p => p.X), Points.Max(p => p.Y)); }
        }
        internal virtual Rectangle Bounds {
            get {
                Rectangle bounds = Frame;
                bounds.Inflate(AnnotationSize / 2 + 2, AnnotationSize / 2 + 2);
                return bounds;
            }
        }
        public Rectangle GetSelectionBounds(DoubleBufferPanel panel) {
            PositionManager positions = panel.Helper.PositionManager;
            Rectangle bounds = Bounds;
            Point topLeft = positions.GetPointOnViewPanel(bounds.Location);
            Point bottomRight = positions.GetPointOnViewPanel(new Point(bounds.Right, bounds.Bottom));
            return Rectangle.FromLTRB(topLeft.X, topLeft.Y, bottomRight.X, bottomRight.Y);
        }
        public void Move(int dx, int dy) {
            for (int i = 0; i < Points.Count; i++)
                Points[i] = new Point(Points[i].X + dx, Points[i].Y + dy);
        }
        /// <summary>
        /// "argb;size;x,y x,y ..."; a subclass may add one more field after a ';'.
        /// </summary>
        public virtual string SaveObject() {
            return AnnotationColor.ToArgb() + ";" + AnnotationSize + ";" + string.Join(" ", Points.Select(p => p.X + "," + p.Y));
        }
        public virtual void LoadObject(string data) {
            string[] parts = data.Split(new[] { ';' }, 4);
            AnnotationColor = Color.FromArgb(int.Parse(parts[0]));
            AnnotationSize = int.Parse(parts[1]);
            Points = parts[2].Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries)
                .Select(p => p.Split(',')).Select(xy => new Point(int.Parse(xy[0]), int.Parse(xy[1]))).ToList();
        }
        protected Pen CreatePen(Color color) {
            return new Pen(color, AnnotationSize) { StartCap = LineCap.Round, EndCap = LineCap.Round, LineJoin = LineJoin.Round };
        }
    }
}
