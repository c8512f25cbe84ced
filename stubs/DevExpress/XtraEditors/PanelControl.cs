// Stand-in for the framework: its panel, a plain Windows Forms panel.
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class PanelControl : Panel { }
}
