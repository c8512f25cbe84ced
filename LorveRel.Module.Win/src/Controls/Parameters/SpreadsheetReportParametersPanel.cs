/*
 * Hosts one editor per parameter of a spreadsheet report in a layout control and copies their
 * values into a shared parameter helper. SetReport must be called first, because it rebuilds the
 * editor list and layout that UpdateParameters later reads.
 */
namespace LorveRel.Module.Win.Controls.Parameters {
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Drawing;
    using System.Data;
    using System.Linq;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using LorveRel.Module.BusinessObjects;
    using LorveRel.Module.Utils;

    public partial class SpreadsheetReportParametersPanel : XtraUserControl {
        public SpreadsheetReport Report { get; private set; }
        List<ParameterEditor> Parameters = new List<ParameterEditor>();
        public SpreadsheetReportParametersPanel() {
            InitializeComponent();
        }
        public void SetReport(SpreadsheetReport report) {
            Report = report;
            CreateParameters();
        }
        void CreateParameters() {
            Parameters.Clear();
            layoutControl1.Clear();
            // Editors are created in SortOrder order, so the layout rows follow it; each row is
            // labelled with the Description, else the Name, else nothing.
            foreach(SpreadsheetReportParameter parameter in Report.Parameters.ToList().OrderBy(x => x.SortOrder)) {
                ParameterEditor editor = ParameterEditorFactory.CreateEditor(parameter);
                Parameters.Add(editor);
                layoutControl1.AddItem(string.IsNullOrEmpty(parameter.Description) ?
                        string.IsNullOrEmpty(parameter.Name) ? string.Empty : parameter.Name : parameter.Description,
                        editor.CreateControl());
                Height += editor.Control.Height;
            }
            // The panel's final size is taken from the layout's preferred size once all rows are
            // added.
            Size = layoutControl1.PreferredSize;
        }
        public void UpdateParameters() {
            // Values left from earlier runs are cleared first, then each editor's value is stored
            // under its parameter name.
            CustomCriteriaParametersHelper.Instance.ClearCustomParameters();
            foreach(ParameterEditor editor in Parameters) {
                CustomCriteriaParametersHelper.Instance[editor.Parameter.Name] = editor.GetControlValueCore();
            }
        }
    }
}
