// Stand-in for the framework: its grid control, a Windows Forms grid whose rows are objects; only what the program calls.
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        public GridControl() { MainView = new GridView(this); }

        public GridView MainView { get; }
    }
}
