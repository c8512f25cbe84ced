// Stand-in for the framework: its layout control, a plain Windows Forms table layout of captioned
// controls; only what the program calls.
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraLayout
{
    public class LayoutControl : TableLayoutPanel, ISupportInitialize
    {
        public LayoutControl() { ColumnCount = 2; }

        /// <summary>Whether the user may rearrange the layout.</summary>
        public bool AllowCustomization { get; set; } = true;
        public LayoutControlGroup Root { get; set; }

        /// <summary>Adds a row: the caption, then the control.</summary>
        public void AddItem(string text, Control control)
        {
            Controls.Add(new Label { Text = text, AutoSize = true, Anchor = AnchorStyles.Left });
            control.Anchor = AnchorStyles.Left | AnchorStyles.Right;
            Controls.Add(control);
        }

        public void Clear() => Controls.Clear();
        public void BeginInit() { }
        public void EndInit() { }
    }

    public class LayoutControlGroup : ISupportInitialize
    {
        public DefaultBoolean EnableIndentsWithoutBorders { get; set; }
        public bool GroupBordersVisible { get; set; }
        public Point Location { get; set; }
        public string Name { get; set; }
        public Size Size { get; set; }
        public bool TextVisible { get; set; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}
