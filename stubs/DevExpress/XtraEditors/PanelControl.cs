// Stand-in for the framework: a panel, holding only what the program calls.
namespace DevExpress.XtraEditors
{
    public class PanelControl : System.Windows.Forms.Panel { }
}
