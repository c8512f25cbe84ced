/*
 * Lists every QueryDefinition, ordered by name, from an object space the control creates for
 * itself and disposes along with itself. SetCurrentValue preselects the definition with a matching
 * GlobalID. SelectedQueryDefinition returns the pick, or null when nothing is selected.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.XtraEditors;
using LorveRel.Module.BusinessObjects;
using MilaRix;

namespace LorveRel.Module.Win.Controls
{
    /// <summary>
    /// Picks the query definition a report pivot grid shows; OK and Cancel close the hosting form.
    /// </summary>
    public class XRPivotGridQuerySelectionControl : XtraUserControl
    {
        private readonly IObjectSpace objectSpace = AppHelper.Application.CreateObjectSpace();
        private readonly ListBox lstDefinition = new ListBox { DisplayMember = "Name", Dock = DockStyle.Fill };

        public XRPivotGridQuerySelectionControl()
        {
            Width = 330;
            Height = 300;
            // Loaded once in the constructor; definitions created later do not appear until a new
            // control is built.
            lstDefinition.Items.AddRange(objectSpace.GetObjects<QueryDefinition>().OrderBy(x => x.Name).ToArray());
            Control buttons = DialogButtons.Create(this);
            buttons.Dock = DockStyle.Bottom;
            Controls.Add(lstDefinition);
            Controls.Add(buttons);
        }

        public QueryDefinition SelectedQueryDefinition
        {
            get { return lstDefinition.SelectedItem as QueryDefinition; }
        }

        public void SetCurrentValue(Guid? queryOid)
        {
            // A null or unknown id matches nothing, so FirstOrDefault yields null and the
            // selection is cleared.
            lstDefinition.SelectedItem = lstDefinition.Items.Cast<QueryDefinition>().FirstOrDefault(x => x.GlobalID == queryOid);
        }

        protected override void Dispose(bool disposing)
        {
            // The object space is released only on an explicit dispose, not during finalization.
            if (disposing)
                objectSpace.Dispose();
            base.Dispose(disposing);
        }
    }
}
