// Stand-in for the framework: the Windows side of Save and Cancel; only what the program calls.
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.SystemModule;

namespace DevExpress.ExpressApp.Win.SystemModule
{
    /// <summary>A root view whose object space holds changes asks before it is closed or replaced (not once the application exits): Yes saves them, No drops them, Cancel keeps the view.</summary>
    public class WinModificationsController : ModificationsController
    {
        protected override void OnActivated()
        {
            base.OnActivated();
            View.Closing += ViewClosing;
        }

        protected override void OnDeactivated()
        {
            View.Closing -= ViewClosing;
            base.OnDeactivated();
        }

        void ViewClosing(object sender, CancelEventArgs e)
        {
            if (!(Application is WinApplication application) || application.IsExiting || Frame.Controllers.OfType<DialogController>().Any()
                || View.ObjectSpace.IsDisposed || !View.ObjectSpace.IsModified) return;
            switch (application.GetUserChoice("Do you want to save changes?", MessageBoxButtons.YesNoCancel))
            {
                case DialogResult.Cancel: e.Cancel = true; break;
                case DialogResult.Yes:
                    View.ObjectSpace.CommitChanges();
                    e.Cancel = View.ObjectSpace.IsModified;
                    break;
                default: View.ObjectSpace.Rollback(); break;
            }
        }
    }
}
