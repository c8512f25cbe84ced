/*
 * Fills a read-only grid from a QueryComparison. SetComparisonData stores the comparison, rebuilds
 * the four columns and runs Compare. The Compare button docked above the grid runs Compare again
 * on demand. Because the comparison is kept in a field, a button click always works on the last
 * one given and does nothing before the first.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Utils;
using DevExpress.XtraEditors;
using LorveRel.Module.BusinessObjects;

namespace LorveRel.Module.Win.Controls
{
    /// <summary>
    /// Side by side, the results picked for each of two queries with their values calculated by
    /// that query; Compare recalculates them.
    /// </summary>
    public class QueryComparisonResults : XtraUserControl
    {
        /// <summary>
        /// No user rows and no editing, so every row the grid shows comes from Compare.
        /// </summary>
        private readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, ReadOnly = true, AllowUserToAddRows = false, RowHeadersVisible = false };
        private QueryComparison comparison;

        public QueryComparisonResults()
        {
            Button compare = new Button { Text = "Compare", Dock = DockStyle.Top };
            compare.Click += (s, e) => Compare();
            Controls.Add(grid);
            // The grid is added before the button, so the top-docked button is laid out first and
            // the filling grid takes what remains.
            Controls.Add(compare);
        }

        public void SetComparisonData(QueryComparison comparison, IModelApplication model)
        {
            this.comparison = comparison;
            grid.Columns.Clear();
            // The two name columns take their headers from QueryComparison's captions for QueryOne
            // and QueryTwo; both value columns are just "Value".
            grid.Columns.Add("QueryOneResult", CaptionHelper.GetMemberCaption(typeof(QueryComparison), "QueryOne"));
            grid.Columns.Add("QueryOneValue", "Value");
            grid.Columns.Add("QueryTwoResult", CaptionHelper.GetMemberCaption(typeof(QueryComparison), "QueryTwo"));
            grid.Columns.Add("QueryTwoValue", "Value");
            Compare();
        }

        /// <summary>
        /// Row i holds the i-th result of each list, calculated by its own query.
        /// </summary>
        private void Compare()
        {
            // Rows are cleared before the null check, so a null comparison leaves an empty grid.
            grid.Rows.Clear();
            if (comparison == null)
                return;
            // The filter ignores the result itself: if QueryOne is null, no result in the list is
            // recalculated and each one shows its previous Value.
            foreach (QueryResult result in comparison.QueryOneResults.Where(x => comparison.QueryOne != null))
                result.CalculateResult(comparison.QueryOne);
            foreach (QueryResult result in comparison.QueryTwoResults.Where(x => comparison.QueryTwo != null))
                result.CalculateResult(comparison.QueryTwo);
            // The longer list sets the row count; for example, three results against one gives
            // three rows, and the right-hand cells of rows two and three are empty.
            for (int i = 0; i < Math.Max(comparison.QueryOneResults.Count, comparison.QueryTwoResults.Count); i++)
            {
                QueryResult one = i < comparison.QueryOneResults.Count ? comparison.QueryOneResults[i] : null;
                QueryResult two = i < comparison.QueryTwoResults.Count ? comparison.QueryTwoResults[i] : null;
                grid.Rows.Add(one == null ? null : one.Name, one == null ? null : one.Value, two == null ? null : two.Name, two == null ? null : two.Value);
            }
        }
    }
}
