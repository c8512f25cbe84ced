/*
 * Finds the resource checklist control that sits next to a scheduler list editor's date navigator
 * by scanning the controls that share the navigator's parent.
 */
using DevExpress.XtraScheduler.UI;
using DevExpress.XtraScheduler;
using System.Windows.Forms;
using DevExpress.ExpressApp.Scheduler.Win;

namespace OmegaScheduler.Win.Helpers
{
    public static class ResourceSchedulerHelper
    {
        public static ResourcesCheckedListBoxControl GetResourceListControl(SchedulerListEditor editor)
        {
            

            if (editor != null && editor.DateNavigator!=null)
            {
                Control ctrl = editor.DateNavigator as System.Windows.Forms.Control,
                parent = ctrl.Parent;
                if (parent != null)
                {
                    // Returns the first sibling of that type, in the parent's Controls order; the
                    // result is null when the editor or its navigator is null, the navigator has
                    // no parent, or no sibling matches.
                    foreach (Control sibling in parent.Controls)
                    {
                        if (sibling is ResourcesCheckedListBoxControl)
                        {
                            return sibling as ResourcesCheckedListBoxControl;
                        }
                    }
                }
            }

            return null;
        }
    }
}
