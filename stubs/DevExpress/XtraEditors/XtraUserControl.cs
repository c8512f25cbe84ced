// Stand-in for the framework: its user control, a plain Windows Forms user control.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraUserControl : UserControl { }
}
