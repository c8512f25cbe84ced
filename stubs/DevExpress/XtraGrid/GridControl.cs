// Stand-in for the framework: its grid, a Windows Forms DataGridView showing its data source through
// its main view; only what the program calls.
using System;
using System.Windows.Forms;
using DevExpress.XtraGrid.Views.Base;
using DevExpress.XtraGrid.Views.Grid;

namespace DevExpress.XtraGrid
{
    public class GridControl : DataGridView
    {
        BaseView mainView;

        public GridControl() { ReadOnly = true; AllowUserToAddRows = false; AllowUserToDeleteRows = false; }

        public event EventHandler DefaultViewChanged;

        public BaseView MainView
        {
            get => mainView;
            set { mainView = value; if (value != null) value.GridControl = this; DefaultViewChanged?.Invoke(this, EventArgs.Empty); }
        }

        public BaseView CreateView(string name) => new GridView { GridControl = this };
    }
}

namespace DevExpress.XtraGrid.Views.Base
{
    public abstract class BaseView
    {
        public GridControl GridControl { get; internal set; }

        public int RowCount => GridControl.Rows.Count;
        /// <summary>The object shown in the row at the given position.</summary>
        public object GetRow(int rowHandle) => GridControl.Rows[rowHandle].DataBoundItem ?? GridControl.Rows[rowHandle].Tag;
        public void BeginDataUpdate() => GridControl.SuspendLayout();
        public void EndDataUpdate() => GridControl.ResumeLayout();
    }
}
