// Stand-in for the framework: a label with its appearance settings, holding only what the program calls.
using System.Drawing;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public enum ImageAlignToText { None, LeftCenter }
    public enum LabelAutoSizeMode { Default, None, Horizontal, Vertical }

    public class LabelControl : Label
    {
        public LabelControl() { AutoSize = true; }

        public AppearanceObject Appearance { get; } = new AppearanceObject();
        public ImageAlignToText ImageAlignToText { get; set; }

        /// <summary>Vertical: as wide as its parent gives it, as tall as its wrapped text.</summary>
        public new LabelAutoSizeMode AutoSizeMode
        {
            get => AutoSize ? LabelAutoSizeMode.Default : LabelAutoSizeMode.Vertical;
            set { AutoSize = value != LabelAutoSizeMode.Vertical; if (!AutoSize) MaximumSize = new Size(0, 0); FitHeight(); }
        }

        protected override void OnTextChanged(System.EventArgs e) { base.OnTextChanged(e); FitHeight(); }
        protected override void OnFontChanged(System.EventArgs e) { base.OnFontChanged(e); FitHeight(); }
        protected override void OnSizeChanged(System.EventArgs e) { base.OnSizeChanged(e); FitHeight(); }

        /// <summary>In Vertical mode the height follows the text wrapped to the width (a lower label draws no line of it).</summary>
        void FitHeight()
        {
            if (AutoSize || Width <= 0) return;
            // Measured text is a few pixels lower than the label needs, as a one-line label's PreferredHeight shows.
            int height = TextRenderer.MeasureText(Text, Font, new Size(Width - Padding.Horizontal, int.MaxValue), TextFormatFlags.WordBreak).Height + Padding.Vertical + 3;
            if (Height != height) Height = height;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Image = Appearance.Image;
            ImageAlign = Appearance.ImageAlign;
            base.OnPaint(e);
        }
    }

    public class AppearanceObject
    {
        public Font Font { get; set; }
        public Image Image { get; set; }
        public ContentAlignment ImageAlign { get; set; } = ContentAlignment.MiddleCenter;
        public AppearanceOptions Options { get; } = new AppearanceOptions();
    }

    public class AppearanceOptions
    {
        public bool UseFont { get; set; }
        public bool UseImage { get; set; }
    }
}
