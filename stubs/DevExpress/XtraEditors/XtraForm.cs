// Stand-in for the framework: its form, a plain Windows Forms form.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class XtraForm : Form { }
}
