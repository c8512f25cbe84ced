using System;
using System.Drawing;

namespace AnnotationControls.Utils {
    /// <summary>
    /// Maps between image and panel coordinates: the image is scaled to fit the panel and centred.
    /// Until the panel's size is known the mapping is one to one.
    /// </summary>
    public class PositionManager {
        public Size ImageSize { get; set; } = new Size(500, 500);
        internal Size ViewSize { get; set; }

        private bool HasView {
            get { return ViewSize.Width > 0 && ViewSize.Height > 0; }
        }
        internal float Scale {
            get { return HasView ? Math.Min((float)ViewSize.Width / ImageSize.Width, (float)ViewSize.Height / ImageSize.Height) : 1f; }
        }
        internal PointF Offset {
            get { return HasView ? new PointF((ViewSize.Width - ImageSize.Width * Scale) / 2, (ViewSize.Height - ImageSize.Height * Scale) / 2) : PointF.Empty; }
        }
        public Point GetPointOnImage(Point p) {
            return Point.Round(new PointF((p.X - Offset.X) / Scale, (p.Y - Offset.Y) / Scale));
        }
        public Point GetPointOnViewPanel(Point p) {
            return Point.Round(new PointF(p.X * Scale + Offset.X, p.Y * Scale + Offset.Y));
        }
    }
}
