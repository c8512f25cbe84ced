/*
 * Concrete annotation shapes that each draw themselves onto a Graphics in the item's colour,
 * disposing the pen or brush after one draw call. Line, rectangle and ellipse draw from the
 * inherited points or Frame. The pen item appends every dragged point to build a polyline, the
 * highlighter reuses that stroke with translucent ink, and the dot keeps only its press point.
 */
using System;
using System.Drawing;
using AnnotationControls.Utils;

namespace AnnotationControls.AnnotationItems {
    public class LineAnnotationItem : AnnotationItem {
        public override void Render(Graphics g, AnnotationHelper helper) {
            // Nothing is drawn until a second point exists, as right after the press that adds
            // only the first.
            if (Points.Count < 2) return;
            using (Pen pen = CreatePen(AnnotationColor))
                g.DrawLine(pen, Points[0], Points[1]);
        }
    }

    /// <summary>
    /// A free-hand stroke through every point the mouse was dragged over.
    /// </summary>
    public class PenAnnotationItem : AnnotationItem {
        protected virtual Color InkColor {
            get { return AnnotationColor; }
        }
        /// <summary>
        /// Appends instead of replacing, so each mouse-move point becomes another vertex of the
        /// stroke.
        /// </summary>
        internal override void DrawTo(Point p) {
            Points.Add(p);
        }
        public override void Render(Graphics g, AnnotationHelper helper) {
            if (Points.Count < 2) return;
            using (Pen pen = CreatePen(InkColor))
                g.DrawLines(pen, Points.ToArray());
        }
    }

    public class HighlighterAnnotationItem : PenAnnotationItem {
        protected override Color InkColor {
            // Alpha 96 of 255 lets what is underneath show through the stroke.
            get { return Color.FromArgb(96, AnnotationColor); }
        }
    }

    public class RectangleAnnotationItem : AnnotationItem {
        public override void Render(Graphics g, AnnotationHelper helper) {
            using (Pen pen = CreatePen(AnnotationColor))
                g.DrawRectangle(pen, Frame);
        }
    }

    public class EllipseAnnotationItem : AnnotationItem {
        public override void Render(Graphics g, AnnotationHelper helper) {
            using (Pen pen = CreatePen(AnnotationColor))
                g.DrawEllipse(pen, Frame);
        }
    }

    /// <summary>
    /// A filled circle of diameter AnnotationSize where the mouse was pressed; dragging does not change it.
    /// </summary>
    public class DotAnnotationItem : AnnotationItem {
        internal override void DrawTo(Point p) { }
        public override void Render(Graphics g, AnnotationHelper helper) {
            // Centres the circle on the press point: size 8 at (20,30) fills the 8 by 8 box from
            // (16,26).
            float radius = AnnotationSize / 2f;
            using (Brush brush = new SolidBrush(AnnotationColor))
                g.FillEllipse(brush, Points[0].X - radius, Points[0].Y - radius, AnnotationSize, AnnotationSize);
        }
    }
}
