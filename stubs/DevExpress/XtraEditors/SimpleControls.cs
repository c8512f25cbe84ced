// Stand-in for the framework: its splitter, button and label, plain Windows Forms controls; only what the program calls.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SplitterControl : Splitter { }

    public class SimpleButton : Button { }

    public class LabelControl : Label { }
}
