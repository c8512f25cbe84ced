// Stand-in for the framework: its filter editor, the criteria text in a text box over the fields of its
// source's element type; only what the program calls.
using System.Windows.Forms;

namespace DevExpress.XtraFilterEditor
{
    public class FilterEditorControl : UserControl
    {
        readonly TextBox text = new TextBox { Dock = DockStyle.Fill, Multiline = true };
        public FilterEditorControl() { Controls.Add(text); }
        public object SourceControl { get; set; }
        public string FilterString { get => text.Text; set => text.Text = value; }
    }
}
