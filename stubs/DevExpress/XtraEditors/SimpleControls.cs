// Stand-in for the framework: its splitter and button, plain Windows Forms controls; only what the program calls.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class SplitterControl : Splitter { }

    public class SimpleButton : Button { }
}
