// Stand-in for the framework's Windows analysis module: the analysis editor shows a pivot grid over
// the bound data source (its fields from the stored layout, else the dimension properties in the
// filter area), and the helper that stores a pivot grid's layout in the analysis object.
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.PivotGrid.Win;
using DevExpress.Persistent.Base;
using DevExpress.XtraPivotGrid;
using DevExpress.XtraTab;

namespace DevExpress.ExpressApp.PivotChart.Win
{
    public sealed class PivotChartWindowsFormsModule : ModuleBase
    {
        public PivotChartWindowsFormsModule() { RequiredModuleTypes.Add(typeof(PivotChartModuleBase)); }
    }

    public class AnalysisControlWin : UserControl
    {
        /// <summary>
        /// Only the pivot grid page is built; the framework's analysis control also has a chart
        /// page.
        /// </summary>
        public AnalysisControlWin()
        {
            var page = new TabPage("Pivot Grid");
            page.Controls.Add(PivotGrid);
            TabControl.TabPages.Add(page);
            Controls.Add(TabControl);
        }

        public XtraTabControl TabControl { get; } = new XtraTabControl { Dock = DockStyle.Fill };
        public PivotGridControl PivotGrid { get; } = new PivotGridControl { Dock = DockStyle.Fill };
    }

    public class AnalysisEditorWin : AnalysisEditorBase
    {
        public AnalysisEditorWin(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        public new AnalysisControlWin Control => (AnalysisControlWin)base.Control;

        protected override object CreateControlCore() => new AnalysisControlWin();

        protected override void SetDataSource(object dataSource)
        {
            var grid = Control.PivotGrid;
            var layout = AnalysisInfo?.PivotGridSettingsContent;
            if (dataSource != null && layout != null) grid.Fields.Restore(new MemoryStream(layout));
            else if (dataSource != null && !grid.Fields.Select(f => f.FieldName).SequenceEqual(AnalysisInfo.DimensionProperties))
            {
                grid.Fields.Clear();
                foreach (var property in AnalysisInfo.DimensionProperties) grid.Fields.Add(property, PivotArea.FilterArea);
            }
            grid.DataSource = dataSource;
        }
    }

    public static class PivotGridSettingsHelper
    {
        public static void SavePivotGridSettings(PivotGridControlSettingsStore store, IAnalysisInfo analysisInfo) =>
            analysisInfo.PivotGridSettingsContent = store.SaveSettings();
    }
}

namespace DevExpress.ExpressApp.PivotGrid.Win
{
    public class PivotGridControlSettingsStore
    {
        readonly PivotGridControl pivotGrid;
        public PivotGridControlSettingsStore(PivotGridControl pivotGrid) { this.pivotGrid = pivotGrid; }

        internal byte[] SaveSettings()
        {
            var stream = new MemoryStream();
            pivotGrid.SaveLayoutToStream(stream);
            return stream.ToArray();
        }
    }

    /// <summary>The pivot grid's fields in a table: name, caption, area and whether shown; a button per area moves the selected fields there; the grid is rebuilt on close.</summary>
    public class XafPivotGridDesignerForm : Form
    {
        PivotGridControl pivotGrid;
        readonly DataGridView fields = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.FullRowSelect };

        public XafPivotGridDesignerForm(DevExpress.LookAndFeel.UserLookAndFeel lookAndFeel)
        {
            Text = "Pivot Grid Designer";
            Size = new System.Drawing.Size(520, 360);
            var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, AutoSize = true };
            foreach (PivotArea area in Enum.GetValues(typeof(PivotArea)))
                buttons.Controls.Add(new Button { Text = "To " + area, Name = area.ToString(), AutoSize = true });
            foreach (Button button in buttons.Controls) button.Click += (s, e) => MoveSelectedFields((PivotArea)Enum.Parse(typeof(PivotArea), button.Name));
            var close = new Button { Text = "OK", Name = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(close);
            AcceptButton = CancelButton = close;
            StartPosition = FormStartPosition.CenterScreen;
            Controls.Add(fields);
            Controls.Add(buttons);
            FormClosed += (s, e) => pivotGrid?.RefreshData();
        }

        void MoveSelectedFields(PivotArea area)
        {
            foreach (DataGridViewRow row in fields.SelectedRows) ((PivotGridField)row.DataBoundItem).Area = area;
            fields.Refresh();
        }

        public void InitEditingObject(PivotGridControl pivotGrid)
        {
            this.pivotGrid = pivotGrid;
            fields.DataSource = pivotGrid.Fields;
        }
    }
}
