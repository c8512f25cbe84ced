// Stand-in for the framework: the grid's table view and its options; only what the program calls.
using DevExpress.Utils;
using DevExpress.XtraGrid.Views.Base;

namespace DevExpress.XtraGrid.Views.Grid
{
    public class GridView : BaseView
    {
        public GridOptionsView OptionsView { get; } = new GridOptionsView();
        public GridOptionsMenu OptionsMenu { get; } = new GridOptionsMenu();
        public GridOptionsBehavior OptionsBehavior { get; } = new GridOptionsBehavior();

        /// <summary>One column per member of the data source's rows.</summary>
        public void PopulateColumns()
        {
            GridControl.AutoGenerateColumns = true;
            var dataSource = GridControl.DataSource;
            GridControl.DataSource = null;
            GridControl.DataSource = dataSource;
        }
    }

    public class GridOptionsView { public bool ShowFooter { get; set; } }
    public class GridOptionsMenu { public bool EnableFooterMenu { get; set; } }

    public class GridOptionsBehavior
    {
        public bool Editable { get; set; } = true;
        public DefaultBoolean AllowAddRows { get; set; }
        public DefaultBoolean AllowDeleteRows { get; set; }
    }
}
