// Stand-in for the framework: its tab control, a Windows Forms tab control; only what the program calls.
using System.Windows.Forms;
using DevExpress.Utils;

namespace DevExpress.XtraTab
{
    public class XtraTabControl : TabControl
    {
        public DefaultBoolean ShowTabHeader { get; set; }
    }
}
