/*
 * Text note kept as one point and a string, drawn and measured in a generic sans-serif font whose
 * size is AnnotationSize, and saved as the base data with the text appended after a ';'.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AnnotationControls.Utils;

namespace AnnotationControls.AnnotationItems {
    /// <summary>
    /// A text note whose top-left corner is StartPoint; AnnotationSize is the font size in points.
    /// </summary>
    public class TextAnnotationItem : AnnotationItem {
        public TextAnnotationItem() {
            // Seeds Points[0] so StartPoint can be read or set before any other point is added.
            Points.Add(Point.Empty);
        }
        public Point StartPoint {
            get { return Points[0]; }
            set { Points[0] = value; }
        }
        public string Text { get; set; }

        private Font CreateFont() {
            return new Font(FontFamily.GenericSansSerif, AnnotationSize);
        }
        public override void Render(Graphics g, AnnotationHelper helper) {
            using (Font font = CreateFont())
            using (Brush brush = new SolidBrush(AnnotationColor))
                g.DrawString(Text, font, brush, StartPoint);
        }
        internal override Rectangle Bounds {
            get {
                using (Font font = CreateFont())
                    return new Rectangle(StartPoint, TextRenderer.MeasureText(Text ?? "", font));
            }
        }
        public override string SaveObject() {
            return base.SaveObject() + ";" + Text;
        }
        public override void LoadObject(string data) {
            base.LoadObject(data);
            // Split stops at four pieces, so everything after the third ';' is the text and a ';'
            // typed inside it survives loading.
            Text = data.Split(new[] { ';' }, 4)[3];
        }
    }
}
