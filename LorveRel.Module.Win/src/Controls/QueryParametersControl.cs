/*
 * Shows editors for the three report dates held by CustomCriteriaParametersHelper.Instance, with a
 * grid filling the space beneath them. Each editor starts from the helper's current value and
 * writes back on every change, so any code reading the helper sees the new date at once.
 * SetGridControl adds whatever control the caller supplies as that grid.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using LorveRel.Module.Utils;

namespace LorveRel.Module.Win.Controls
{
    /// <summary>
    /// The report dates above a grid of query definitions; a changed date goes to the shared
    /// criteria parameters (StartDate(), EndDate(), BlackoutDate()).
    /// </summary>
    public class QueryParametersControl : XtraUserControl
    {
        private readonly FlowLayoutPanel parameters = new FlowLayoutPanel { Dock = DockStyle.Top, AutoSize = true };

        public QueryParametersControl()
        {
            AddDate("Start Date", CustomCriteriaParametersHelper.Instance.StartDate, x => CustomCriteriaParametersHelper.Instance.StartDate = x);
            AddDate("End Date", CustomCriteriaParametersHelper.Instance.EndDate, x => CustomCriteriaParametersHelper.Instance.EndDate = x);
            AddDate("Blackout Date", CustomCriteriaParametersHelper.Instance.BlackoutDate, x => CustomCriteriaParametersHelper.Instance.BlackoutDate = x);
            Controls.Add(parameters);
        }

        private void AddDate(string caption, DateTime value, Action<DateTime> set)
        {
            // The control name is the caption without spaces; for example, "Start Date" becomes
            // StartDate.
            DateEdit edit = new DateEdit { Name = caption.Replace(" ", ""), Width = 150, EditValue = value };
            // The setter receives edit.DateTime rather than the raw EditValue, so it is always
            // handed a DateTime.
            edit.EditValueChanged += (s, e) => set(edit.DateTime);
            parameters.Controls.Add(new Label { Text = caption, AutoSize = true, Anchor = AnchorStyles.Left });
            parameters.Controls.Add(edit);
        }

        public void SetGridControl(Control control)
        {
            control.Dock = DockStyle.Fill;
            Controls.Add(control);
            // Bringing the filling control to the front makes it lay out last, so it takes only
            // the space the top-docked date row leaves.
            control.BringToFront();
        }
    }
}
