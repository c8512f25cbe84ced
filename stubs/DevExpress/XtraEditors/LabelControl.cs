// Stand-in for the framework: its label, a plain Windows Forms label.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class LabelControl : Label { }
}
