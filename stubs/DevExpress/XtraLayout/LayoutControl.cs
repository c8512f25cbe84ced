// Stand-in for the framework: its layout control, a plain Windows Forms table layout; only what the program calls.
using System.Windows.Forms;

namespace DevExpress.XtraLayout
{
    public class LayoutControl : TableLayoutPanel
    {
        /// <summary>Whether the user may rearrange the layout.</summary>
        public bool AllowCustomization { get; set; } = true;
    }
}
