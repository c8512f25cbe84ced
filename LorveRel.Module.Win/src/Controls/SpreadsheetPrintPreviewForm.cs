/*
 * Modal preview of a SpreadsheetReport. ShowPrintPreviewDialog copies the shared report dates into
 * the three editors, hands the report to the parameters panel, loads the report's bytes as an XLSX
 * workbook, calculates once and then shows the form modally. The Update button runs the same
 * Calculate, which pushes the edited dates into CustomCriteriaParametersHelper.Instance and
 * commits the panel's parameters before a full recalculation. Because the dates go into the shared
 * helper, edits made here remain in effect after the dialog closes.
 */
using System;
using System.Windows.Forms;
using DevExpress.Spreadsheet;
using DevExpress.XtraEditors;
using DevExpress.XtraSpreadsheet;
using LorveRel.Module.BusinessObjects;
using LorveRel.Module.Controllers;
using LorveRel.Module.Utils;
using LorveRel.Module.Win.Controls.Parameters;

namespace LorveRel.Module.Win.Controls
{
    /// <summary>
    /// Shows a spreadsheet report with its query values calculated: the report dates and the
    /// report's parameters above the sheet; Update recalculates with the values entered.
    /// </summary>
    public class SpreadsheetPrintPreviewForm : XtraForm
    {
        private readonly SpreadsheetControl spreadsheetControl = new SpreadsheetControl { Dock = DockStyle.Fill };
        private readonly SpreadsheetReportParametersPanel parametersPanel = new SpreadsheetReportParametersPanel();
        private readonly DateEdit dtStartDate = new DateEdit { Name = "dtStartDate", Width = 150 };
        private readonly DateEdit dtEndDate = new DateEdit { Name = "dtEndDate", Width = 150 };
        private readonly DateEdit dtBlackout = new DateEdit { Name = "dtBlackout", Width = 150 };

        public SpreadsheetPrintPreviewForm()
        {
            Width = 900;
            Height = 600;
            // Registers the query function on the control's workbook so formulas that call it can
            // be calculated.
            spreadsheetControl.Document.CustomFunctions.Add(new QueryResultFunction());
            Button btnUpdate = new Button { Name = "btnUpdate", Text = "Update" };
            btnUpdate.Click += (s, e) => Calculate();
            FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };
            top.Controls.AddRange(new Control[] { new Label { Text = "Start Date", AutoSize = true }, dtStartDate, new Label { Text = "End Date", AutoSize = true }, dtEndDate,
                new Label { Text = "Blackout Date", AutoSize = true }, dtBlackout, parametersPanel, btnUpdate });
            Controls.Add(spreadsheetControl);
            Controls.Add(top);
        }

        public void ShowPrintPreviewDialog(SpreadsheetReport report)
        {
            Text = report.Name;
            dtStartDate.EditValue = CustomCriteriaParametersHelper.Instance.StartDate;
            dtEndDate.EditValue = CustomCriteriaParametersHelper.Instance.EndDate;
            dtBlackout.EditValue = CustomCriteriaParametersHelper.Instance.BlackoutDate;
            parametersPanel.SetReport(report);
            spreadsheetControl.LoadDocument(report.Data, DocumentFormat.Xlsx);
            // The first calculation runs before ShowDialog, so the form opens with values already
            // filled in.
            Calculate();
            ShowDialog();
        }

        private void Calculate()
        {
            // Dates and parameters are committed before CalculateFull, so anything that reads them
            // during the recalculation sees the values shown in the form.
            CustomCriteriaParametersHelper.Instance.StartDate = dtStartDate.DateTime;
            CustomCriteriaParametersHelper.Instance.EndDate = dtEndDate.DateTime;
            CustomCriteriaParametersHelper.Instance.BlackoutDate = dtBlackout.DateTime;
            parametersPanel.UpdateParameters();
            // BeginUpdate holds back redrawing while the sheet recalculates; EndUpdate sits in
            // finally so a failing calculation cannot leave the control frozen.
            spreadsheetControl.BeginUpdate();
            try
            {
                // A full recalculation reruns every formula, not only those whose input cells
                // changed, since the dates and parameters are not cells the sheet can track.
                spreadsheetControl.Document.CalculateFull();
            }
            finally
            {
                spreadsheetControl.EndUpdate();
            }
        }
    }
}
