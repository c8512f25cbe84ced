// Stand-in for the framework: its pivot grid. Fields put members of the data source's rows in the row,
// column or filter area; the grid shows a plain table of the row and column values with the number of
// rows behind each cell, and a cell's drill-down gives those rows. The layout (the fields) is kept
// as XML.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using System.Xml.Linq;
using DevExpress.Persistent.Base;

namespace DevExpress.XtraPivotGrid
{
    /// <summary>
    /// This enum has no data area, unlike the real PivotArea, so the stub never sums data fields
    /// and shows only the number of rows behind each cell.
    /// </summary>
    public enum PivotArea { RowArea, ColumnArea, FilterArea }
    public enum PivotGridScrolling { CellsArea, Control }

    public class PivotGridField
    {
        public PivotGridField() { }
        public PivotGridField(string fieldName, PivotArea area) { FieldName = fieldName; Area = area; Caption = fieldName; }
        public string FieldName { get; set; }
        public string Caption { get; set; }
        public PivotArea Area { get; set; }
        public bool Visible { get; set; } = true;
        public string UnboundExpression { get; set; }
        public bool IsUnboundExpression => !string.IsNullOrEmpty(UnboundExpression);
    }

    public class PivotGridFieldCollection : List<PivotGridField>
    {
        public PivotGridField Add(string fieldName, PivotArea area) { var field = new PivotGridField(fieldName, area); Add(field); return field; }

        /// <summary>
        /// Only the name, caption, area and visibility of each field are stored, whatever
        /// OptionsLayout says, unlike the real grid, which also saves options and other field
        /// settings.
        /// </summary>
        internal void Save(Stream stream) =>
            new XElement("Fields", this.Select(f => new XElement("Field", new XAttribute("FieldName", f.FieldName ?? ""), new XAttribute("Caption", f.Caption ?? ""),
                new XAttribute("Area", f.Area), new XAttribute("Visible", f.Visible)))).Save(stream);

        internal void Restore(Stream stream)
        {
            Clear();
            foreach (var e in XElement.Load(stream).Elements("Field"))
                Add(new PivotGridField((string)e.Attribute("FieldName"), (PivotArea)Enum.Parse(typeof(PivotArea), (string)e.Attribute("Area")))
                    { Caption = (string)e.Attribute("Caption"), Visible = (bool)e.Attribute("Visible") });
        }

        /// <summary>The distinct values of the visible fields of an area, one tuple per row and column of the table.</summary>
        internal List<object[]> Tuples(IList rows, PivotArea area) =>
            rows.Cast<object>().Select(r => Values(r, area)).GroupBy(Key).Select(g => g.First()).ToList();

        /// <summary>
        /// A field's value is read from the row member named by FieldName, and UnboundExpression is
        /// never evaluated here, unlike the real grid, which computes unbound fields from their
        /// expression.
        /// </summary>
        internal object[] Values(object row, PivotArea area) =>
            this.Where(f => f.Area == area && f.Visible).Select(f => ReflectionHelper.GetMemberValue(row, f.FieldName)).ToArray();

        internal static string Key(object[] values) => string.Join("\u0001", values);
    }

    public class PivotDrillDownDataRow
    {
        internal PivotDrillDownDataRow(int listSourceRowIndex) { ListSourceRowIndex = listSourceRowIndex; }
        public int ListSourceRowIndex { get; }
    }

    public class PivotDrillDownDataSource : List<PivotDrillDownDataRow> { }

    /// <summary>A cell of the table, by its column and row.</summary>
    public class PivotCellEventArgs : EventArgs
    {
        readonly PivotGridControl pivot;

        public PivotCellEventArgs(PivotGridControl pivot, int columnIndex, int rowIndex) { this.pivot = pivot; ColumnIndex = columnIndex; RowIndex = rowIndex; }

        public int ColumnIndex { get; }
        public int RowIndex { get; }

        public PivotDrillDownDataSource CreateDrillDownDataSource()
        {
            var rows = pivot.DataSource as IList ?? new object[0];
            string row = PivotGridFieldCollection.Key(pivot.Fields.Tuples(rows, PivotArea.RowArea)[RowIndex]);
            string column = PivotGridFieldCollection.Key(pivot.Fields.Tuples(rows, PivotArea.ColumnArea)[ColumnIndex]);
            var result = new PivotDrillDownDataSource();
            for (int i = 0; i < rows.Count; i++)
                if (PivotGridFieldCollection.Key(pivot.Fields.Values(rows[i], PivotArea.RowArea)) == row
                    && PivotGridFieldCollection.Key(pivot.Fields.Values(rows[i], PivotArea.ColumnArea)) == column)
                    result.Add(new PivotDrillDownDataRow(i));
            return result;
        }
    }

    public delegate void PivotCellEventHandler(object sender, PivotCellEventArgs e);

    public class PivotGridOptionsLayout
    {
        public bool StoreAllOptions { get; set; }
        public bool StoreAppearance { get; set; }
        public bool StoreLayoutOptions { get; set; }
        public bool StoreFormatRules { get; set; }
        public PivotGridOptionsLayout Columns => this;
        public bool StoreLayout { get; set; }
    }

    public class PivotGridOptionsBehavior { public PivotGridScrolling HorizontalScrolling { get; set; } }

    public class PivotGridOptionsView
    {
        /// <summary>
        /// None of these view options is read by this stub, which draws no grand totals and no
        /// field headers.
        /// </summary>
        public bool ShowColumnGrandTotals { get; set; } = true;
        public bool ShowRowGrandTotals { get; set; } = true;
        public bool ShowFilterHeaders { get; set; } = true;
        public bool ShowDataHeaders { get; set; } = true;
        public bool ShowRowHeaders { get; set; } = true;
        public bool ShowColumnHeaders { get; set; } = true;
    }

    public class PivotGridControl : UserControl
    {
        readonly DataGridView table = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
        object dataSource;

        public PivotGridControl()
        {
            Controls.Add(table);
            table.CellDoubleClick += (s, e) =>
            {
                int rowFields = Fields.Count(f => f.Area == PivotArea.RowArea && f.Visible);
                if (e.RowIndex >= 0 && e.ColumnIndex >= rowFields) CellDoubleClick?.Invoke(this, new PivotCellEventArgs(this, e.ColumnIndex - rowFields, e.RowIndex));
            };
        }

        public PivotGridFieldCollection Fields { get; } = new PivotGridFieldCollection();
        public PivotGridOptionsLayout OptionsLayout { get; } = new PivotGridOptionsLayout();
        public PivotGridOptionsBehavior OptionsBehavior { get; } = new PivotGridOptionsBehavior();
        public PivotGridOptionsView OptionsView { get; } = new PivotGridOptionsView();
        public event EventHandler DataSourceChanged;
        public event PivotCellEventHandler CellDoubleClick;

        public object DataSource
        {
            get => dataSource;
            set { dataSource = value; RefreshData(); DataSourceChanged?.Invoke(this, EventArgs.Empty); }
        }

        public List<PivotGridField> GetFieldsByArea(PivotArea area) => Fields.Where(f => f.Area == area).ToList();

        /// <summary>Builds the table: the row fields' values, then the number of rows for each column tuple.</summary>
        public void RefreshData()
        {
            table.Columns.Clear();
            // Only a source that implements IList fills the table, so a DataTable binds to nothing
            // here, unlike the real pivot grid, which binds a DataTable as well.
            var rows = dataSource as IList;
            if (rows == null) return;
            var rowTuples = Fields.Tuples(rows, PivotArea.RowArea);
            var columnTuples = Fields.Tuples(rows, PivotArea.ColumnArea);
            foreach (var field in Fields.Where(f => f.Area == PivotArea.RowArea && f.Visible)) table.Columns.Add(field.FieldName, field.Caption);
            foreach (var tuple in columnTuples) table.Columns.Add("", tuple.Length == 0 ? "Count" : string.Join(" | ", tuple));
            foreach (var tuple in rowTuples)
                table.Rows.Add(tuple.Concat(columnTuples.Select((c, i) => (object)new PivotCellEventArgs(this, i, rowTuples.IndexOf(tuple)).CreateDrillDownDataSource().Count)).ToArray());
        }

        public void SaveLayoutToStream(Stream stream) => Fields.Save(stream);
        public void RestoreLayoutFromStream(Stream stream) { Fields.Restore(stream); RefreshData(); }
    }
}
