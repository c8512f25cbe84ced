// Stand-in for the framework: the view of a grid control: its rows in the order shown; only what the program calls.
namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView
    {
        readonly GridControl grid;

        internal GridView(GridControl grid) { this.grid = grid; }

        public int RowCount => grid.Rows.Count;
        /// <summary>The object shown in the row at the given position.</summary>
        public object GetRow(int rowHandle) => grid.Rows[rowHandle].Tag;
        public void BeginDataUpdate() => grid.SuspendLayout();
        public void EndDataUpdate() => grid.ResumeLayout();
    }
}
