/*
 * Hosts a ribbon form for designing spreadsheet reports whose cells may call the registered
 * QUERYRESULT custom function. The constructor gives both XPO data sources and the query-result
 * controller one object space, and turns off live query calculation. The Update Parameters button
 * turns calculation back on only for one full recalculation. Edits, formula updates, parameter
 * changes and content changes all enable the save button, which then acts as the unsaved-changes
 * flag for Ctrl+S, the save event and the close prompt. Both dispose paths release the object
 * space and the controller.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Spreadsheet;
using DevExpress.Xpo;
using DevExpress.XtraBars;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraSpreadsheet;
using DevExpress.XtraSpreadsheet.Export;
using DevExpress.XtraSpreadsheet.Menu;
using LorveRel.Module.BusinessObjects;
using LorveRel.Module.Controllers;
using LorveRel.Module.Utils;
using LorveRel.Module.Win.Helpers;
using MilaRix;

namespace LorveRel.Module.Win.Controls
{
    public partial class SpreadsheetReportDesigner : RibbonForm, IDisposable
    {
        /// <summary>
        /// Handlers are kept in j, which both btnSave_ItemClick and OnFormClosing invoke when the
        /// user chooses to save.
        /// </summary>
        public event EventHandler SaveClicked
        {
            add { j += value; }
            remove { j -= value; }
        }
        /// <summary>
        /// Handlers are kept in k, which btnManageParameters_ButtonClick invokes to let the host
        /// show the parameters view.
        /// </summary>
        public event EventHandler ShowParametersView
        {
            add { k += value; }
            remove { k -= value; }
        }
        public SpreadsheetReportDesigner()
        {
            InitializeComponent();
            // One object space serves the whole form, and both data sources below take its session
            // so lookups and FindObject calls see the same objects.
            ObjectSpace = AppHelper.Application.CreateObjectSpace();
            xpoDefinition.Session = (ObjectSpace as XPObjectSpace).Session;
            xpoResult.Session = (ObjectSpace as XPObjectSpace).Session;
            // Query calculation stays off while designing, so QUERYRESULT cells keep their cached
            // values until btnUpdateParameters_Click asks for a full recalculation.
            QueryResultFunction.CalculateValues = false;
            // The function must be registered before any document loads so formulas that use it
            // are recognised.
            spreadsheetControl1.Document.CustomFunctions.Add(new QueryResultFunction());
            spreadsheetControl1.PopupMenuShowing += spreadsheetControl1_PopupMenuShowing;
            dtStartDate.EditValue = CustomCriteriaParametersHelper.Instance.StartDate;
            dtEndDate.EditValue = CustomCriteriaParametersHelper.Instance.EndDate;
            dtBlackout.EditValue = CustomCriteriaParametersHelper.Instance.BlackoutDate;

            foreach (QueryResultValueType resultType in Enum.GetValues(typeof(QueryResultValueType)))
            {
                cmbResultType.Properties.Items.Add(resultType);
            }
            guiController = new QueryResultGUIController(cmbDefinition, cmbResult, cmbResultType, ObjectSpace);
            guiController.FormulaUpdated += guiController_FormulaUpdated;
            // Ctrl+S is taken from the spreadsheet and, with KeyPreview on, reaches OnKeyDown on
            // the form first.
            spreadsheetControl1.RemoveShortcutKey(Keys.S, Keys.Control);
            KeyPreview = true;
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            // Ctrl+S clicks the save button, which raises SaveClicked and clears the unsaved flag.
            if (e.KeyCode == Keys.S && e.Modifiers == Keys.Control)
            {
                btnSave.PerformClick();
            }
            base.OnKeyDown(e);
        }

        #region "Additional Parameter Functionality"

        void spreadsheetControl1_PopupMenuShowing(object sender, PopupMenuShowingEventArgs e)
        {
            // The View Results item is added only on a cell menu when the active cell holds a
            // formula starting with =QUERYRESULT.
            if (e.MenuType == SpreadsheetMenuType.Cell && spreadsheetControl1.ActiveCell.HasFormula
                && spreadsheetControl1.ActiveCell.Formula.StartsWith("=QUERYRESULT"))
            {
                SpreadsheetMenuItem view = new SpreadsheetMenuItem("View Results");
                view.Click += viewQueryRecords_Click;
                e.Menu.Items.Add(view);
            }
        }

        void viewQueryRecords_Click(object sender, EventArgs e)
        {
            string formula = spreadsheetControl1.ActiveCell.Formula;
            if (!string.IsNullOrEmpty(formula) && formula.StartsWith("=QUERYRESULT"))
            {
                // The formula text is parsed back into query details, whose additional criteria
                // filter the drill-down view.
                QueryResultDetails details = QueryResultFunction.CreateResultDetails(formula);
                ShowDrillDownViewHelper.ShowView(details, details.AdditionalCriteria);
            }
        }

        #endregion
        protected override void OnFormClosing(FormClosingEventArgs e)
        {
            // An enabled save button means unsaved changes, so the user is asked Yes, No or
            // Cancel; Cancel keeps the form open, Yes raises SaveClicked before closing, and No
            // closes without saving.
            if (btnSave.Enabled)
            {
                var result = (AppHelper.Application as WinApplication).GetUserChoice(CaptionHelper.GetLocalizedText("Confirmations", "Save"), MessageBoxButtons.YesNoCancel);
                e.Cancel = result == DialogResult.Cancel;
                if (result == DialogResult.Yes && j != null)
                {
                    j(this, EventArgs.Empty);
                }
            }
            if (!e.Cancel)
            {
                QueryResultFunction.CalculateValues = true; // Need to set this to true, or any calcs in other sheets will be not be recalculated
                base.OnFormClosing(e);
            }
        }

        /// <summary>
        /// Selecting A1:B1 gives ColumnCount 2, so this is false and the query-result group is
        /// disabled.
        /// </summary>
        private bool SingleCellSelected
        {
            get
            {
                return spreadsheetControl1.Selection.RowCount == 1 && spreadsheetControl1.Selection.ColumnCount == 1;
            }
        }

        public IObjectSpace ObjectSpace { get; private set; }
        public SpreadsheetReport ReportObject { get; private set; }

        public void LoadReport(SpreadsheetReport report)
        {
            ReportObject = report;
            // A report with no stored data keeps whatever is already in the control, but the
            // parameter UI is still refreshed.
            if (report.Data != null)
            {
                LoadDocument(report.Data);
            }
            UpdateAdditionalParameters();
        }

        public void ImportDocument(string filepath)
        {
            spreadsheetControl1.LoadDocument(filepath);
        }

        public void LoadDocument(byte[] data)
        {
            // Stored bytes are read as Xlsx, the same format that SaveDocument writes.
            if (data == null)
            {
                return;
            }

            spreadsheetControl1.LoadDocument(data, DocumentFormat.Xlsx);
        }

        private void UpdateAdditionalParameters()
        {
            // With 3 parameters the button reads "3 Parameters" and the group is shown; with 0 the
            // text is empty and the group is hidden.
            btnManageParameters.Text = ReportObject.Parameters.Count == 0 ? "" : String.Format("{0} Parameters", ReportObject.Parameters.Count);
            spreadsheetReportParametersPanel1.SetReport(ReportObject);
            grpAdditionalParameters.Visible = ReportObject.Parameters.Count > 0;
        }

        private void parameterList_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void btnSave_ItemClick(object sender, ItemClickEventArgs e)
        {
            if (j != null)
            {
                j(this, EventArgs.Empty);
            }
            btnSave.Enabled = false;
        }

        public byte[] SaveDocument()
        {
            return spreadsheetControl1.SaveDocument(DocumentFormat.Xlsx);
        }

        private void spreadsheetControl1_CellEndEdit(object sender, SpreadsheetCellValidatingEventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void spreadsheetControl1_CellValueChanged(object sender, SpreadsheetCellEventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void guiController_FormulaUpdated(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void btnUpdateParameters_Click(object sender, EventArgs e)
        {
            // The dates are written to the shared helper instance before the parameters panel
            // updates and before recalculation, so every recalculated QUERYRESULT cell uses them.
            CustomCriteriaParametersHelper.Instance.StartDate = dtStartDate.DateTime;
            CustomCriteriaParametersHelper.Instance.EndDate = dtEndDate.DateTime;
            CustomCriteriaParametersHelper.Instance.BlackoutDate = dtBlackout.DateTime;
            spreadsheetReportParametersPanel1.UpdateParameters();

            try
            {
                // Calculation is enabled only inside BeginUpdate and EndUpdate, so the full
                // recalculation runs the queries once and the screen repaints once at EndUpdate.
                QueryResultFunction.CalculateValues = true;
                spreadsheetControl1.BeginUpdate();
                spreadsheetControl1.ActiveWorksheet.Workbook.CalculateFull();
                spreadsheetControl1.Refresh();
            }
            finally
            {
                // This doesn't want to else set it to true after we set it to false it triggers recalculation
                // It is all a bit odd, but if you ignore it here, it doesn't seem to get a chance to recalculate anything incorrectly
                QueryResultFunction.CalculateValues = false;
                spreadsheetControl1.EndUpdate();
            }
        }

        private void spreadsheetControl1_SelectionChanged(object sender, EventArgs e)
        {
            // The handler can fire during InitializeComponent, before the controller exists.
            if (guiController == null) return;
            if (SingleCellSelected)
            {
                // Only a single cell is passed to the controller; any wider selection clears its
                // selected cell.
                guiController.SetSelectedCell(spreadsheetControl1.Selection[0]);
            }
            else
            {
                guiController.SetSelectedCell(null);
            }
            grpQueryResult.Enabled = SingleCellSelected;
        }

        private void cmbDefinition_EditValueChanged(object sender, EventArgs e)
        {
            if (cmbDefinition.EditValue == null)
            {
                // With no definition chosen, the result list gets a fixed criteria string in place
                // of the definition filter.
                xpoResult.CriteriaString = "AdditionalCriteria = 'ABC'";
            }
            else
            {
                // Only results whose QueryDefinitions collection contains the definition with the
                // chosen GlobalID are listed.
                xpoResult.Criteria = new ContainsOperator("QueryDefinitions", new BinaryOperator("GlobalID", cmbDefinition.EditValue));
            }
            QueryDefinition queryDefinition = (cmbDefinition.EditValue == null) ? null : ObjectSpace.FindObject<QueryDefinition>(new BinaryOperator("GlobalID", cmbDefinition.EditValue));
            QueryResult queryResult = (cmbResult.EditValue == null || queryDefinition == null) ? null : ObjectSpace.FindObject<QueryResult>(new BinaryOperator("GlobalID", cmbResult.EditValue));
            // A selected result is cleared when there is no definition or when the result does not
            // belong to the newly chosen definition.
            if (queryResult == null || !queryResult.QueryDefinitions.Contains(queryDefinition))
            {
                cmbResult.EditValue = null;
            }
        }

        /// <summary>
        /// Save As
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnSaveAs_ItemClick(object sender, ItemClickEventArgs e)
        {
            try
            {
                // The exported file gets the cached values as constants in place of the
                // QUERYRESULT calls.
                spreadsheetControl1.Options.Export.CustomFunctionExportMode = CustomFunctionExportMode.CopyCachedValuesAsConstant;
                spreadsheetControl1.SaveDocumentAs();
            }
            finally
            {
                // Function tokens are embedded again so that later SaveDocument calls keep the
                // live formulas.
                spreadsheetControl1.Options.Export.CustomFunctionExportMode = CustomFunctionExportMode.EmbedFunctionToken;
            }
        }

        /// <summary>
        /// This explicit interface version unhooks the menu handler, releases the object space and
        /// the controller, and then runs the form's own dispose path.
        /// </summary>
        void IDisposable.Dispose()
        {
            if (spreadsheetControl1 != null)
            {
                spreadsheetControl1.PopupMenuShowing -= spreadsheetControl1_PopupMenuShowing;
            }

            // The fields are set to null after disposal so that Dispose(bool), reached through the
            // Dispose call below, skips them.
            if (ObjectSpace != null)
            {
                ObjectSpace.Dispose();
                ObjectSpace = null;
            }
            if (guiController != null)
            {
                guiController.Dispose();
                guiController = null;
            }
            Dispose();
        }

        private void btnUpdateQueries_ItemClick(object sender, ItemClickEventArgs e)
        {
            // Update the queries for this sheet, to use the latest version
            // This is required due to the version number used in the formula
            try
            {
                spreadsheetControl1.BeginUpdate();
                foreach (Worksheet sheet in spreadsheetControl1.Document.Worksheets)
                {
                    // Every cell up to the last used row and column is visited; with LastUsedIndex
                    // 4 for rows and 2 for columns that is 5 × 3 = 15 cells per sheet, including
                    // empty ones.
                    for (int m = 0; m <= sheet.Rows.LastUsedIndex; m++)
                    {
                        for (int n = 0; n <= sheet.Columns.LastUsedIndex; n++)
                        {
                            guiController.UpdateExistingCellFormula(sheet[m, n]);
                        }
                    }
                }
            }
            finally
            {
                spreadsheetControl1.EndUpdate();
            }
            // Formulas may have been rewritten, so the document is marked as unsaved even if
            // nothing changed.
            btnSave.Enabled = true;
        }

        private void chkShowQueryTime_CheckedChanged(object sender, EventArgs e)
        {
            QueryResultFunction.ShowQueryTime = chkShowQueryTime.Checked;
        }

        protected override void OnClosed(EventArgs e)
        {
            // The flag is static, so it is reset here so that it does not stay on after this form
            // closes.
            QueryResultFunction.ShowQueryTime = false;
            base.OnClosed(e);
        }

        private void spreadsheetCommandBarButtonItem2_ItemClick(object sender, ItemClickEventArgs e)
        {
            btnSave.Enabled = true;
        }

        private void btnManageParameters_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            // With no handler attached, the click does nothing and the save state stays as it was.
            if (k != null)
            {
                k(this, EventArgs.Empty);
                btnSave.Enabled = true;

                // The panel and the button text are refreshed after the handler returns, so they
                // show the parameter count as the handler left it.
                UpdateAdditionalParameters();
            }
        }

        private void spreadsheetControl1_ContentChanged(object sender, EventArgs e)
        {
            btnSave.Enabled = true;
        }

        protected override void Dispose(bool disposing)
        {
            // Managed members are released only when disposing; if IDisposable.Dispose already
            // ran, the null fields are skipped.
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
                if (ObjectSpace != null)
                {
                    ObjectSpace.Dispose();
                    ObjectSpace = null;
                }
                if (guiController != null)
                {
                    guiController.Dispose();
                    guiController = null;
                }
            }
            base.Dispose(disposing);
        }
    }
}
