/*
 * Keeps two look-ups, a type editor and one spreadsheet cell in step. SetSelectedCell parses the
 * cell's formula and loads the definition and result ids into the look-ups. A change of the result
 * look-up rebuilds the cell's formula from the objects those ids name and raises FormulaUpdated.
 * The loading flag keeps the first direction from triggering the second. Ids are matched against
 * GlobalID in the given object space. Dispose only detaches the handler added in the constructor;
 * the editors and the object space stay with the caller.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Spreadsheet;
using DevExpress.XtraEditors;
using LorveRel.Module.BusinessObjects;
using LorveRel.Module.Controllers;
using LorveRel.Module.Utils;

namespace LorveRel.Module.Win.Controls
{
    /// <summary>
    /// Ties the designer's query editors to the selected cell: a QUERYRESULT cell shows its
    /// definition and result, and picking a result writes the cell's formula.
    /// </summary>
    public class QueryResultGUIController : IDisposable
    {
        private readonly LookUpEdit cmbDefinition;
        private readonly LookUpEdit cmbResult;
        private readonly ComboBoxEdit cmbResultType;
        private readonly IObjectSpace objectSpace;
        private Cell selectedCell;
        /// <summary>
        /// True only while SetSelectedCell is filling the look-ups, so cmbResult_EditValueChanged
        /// ignores the changes it causes.
        /// </summary>
        private bool loading;

        public event EventHandler FormulaUpdated;

        public QueryResultGUIController(LookUpEdit cmbDefinition, LookUpEdit cmbResult, ComboBoxEdit cmbResultType, IObjectSpace objectSpace)
        {
            this.cmbDefinition = cmbDefinition;
            this.cmbResult = cmbResult;
            this.cmbResultType = cmbResultType;
            this.objectSpace = objectSpace;
            cmbResult.EditValueChanged += cmbResult_EditValueChanged;
        }

        public void SetSelectedCell(Cell cell)
        {
            selectedCell = cell;
            // A null cell, or a formula for which CreateResultDetails returns null, clears both
            // look-ups.
            QueryResultDetails details = cell == null ? null : QueryResultFunction.CreateResultDetails(cell.Formula);
            loading = true;
            try
            {
                cmbDefinition.EditValue = details == null ? null : (object)details.DefinitionOid;
                cmbResult.EditValue = details == null ? null : (object)details.ResultOid;
            }
            finally
            {
                // Reset in finally, so an exception from an editor cannot leave later user changes
                // being ignored.
                loading = false;
            }
        }

        /// <summary>
        /// Rewrites a QUERYRESULT cell from the current definition and result, keeping its
        /// additional criteria; other cells, and cells whose query no longer exists, stay.
        /// </summary>
        public void UpdateExistingCellFormula(Cell cell)
        {
            // Unlike SetSelectedCell, this dereferences cell at once, so it must not be null.
            QueryResultDetails details = QueryResultFunction.CreateResultDetails(cell.Formula);
            if (details == null)
                return;
            QueryDefinition definition = objectSpace.FindObject<QueryDefinition>(new BinaryOperator("GlobalID", details.DefinitionOid));
            QueryResult result = objectSpace.FindObject<QueryResult>(new BinaryOperator("GlobalID", details.ResultOid));
            if (definition != null && result != null)
            {
                details.PopulateDetails(definition, result);
                cell.Formula = QueryResultFunction.CreateResultString(details);
            }
        }

        private void cmbResult_EditValueChanged(object sender, EventArgs e)
        {
            // Writing needs a user change, a selected cell and both ids; picking only a definition
            // therefore never changes the cell.
            if (loading || selectedCell == null || cmbDefinition.EditValue == null || cmbResult.EditValue == null)
                return;
            QueryDefinition definition = objectSpace.FindObject<QueryDefinition>(new BinaryOperator("GlobalID", cmbDefinition.EditValue));
            QueryResult result = objectSpace.FindObject<QueryResult>(new BinaryOperator("GlobalID", cmbResult.EditValue));
            if (definition == null || result == null)
                return;
            // Starts from fresh details rather than the ones parsed from the cell's current
            // formula.
            QueryResultDetails details = new QueryResultDetails();
            details.PopulateDetails(definition, result);
            selectedCell.Formula = QueryResultFunction.CreateResultString(details);
            // Set after the formula is written, so the type editor matches the result now in the
            // cell.
            cmbResultType.EditValue = result.ValueType;
            // Raised only when a formula was actually written.
            if (FormulaUpdated != null)
                FormulaUpdated(this, EventArgs.Empty);
        }

        public void Dispose()
        {
            cmbResult.EditValueChanged -= cmbResult_EditValueChanged;
        }
    }
}
