using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.XtraWizard;
using View = DevExpress.ExpressApp.View;

namespace OmegaWizard.Win.ViewControllers
{
    /// <summary>
    /// A wizard page showing a view; its Tag holds the id of the view to show.
    /// </summary>
    public class XafWizardPage : WizardPage
    {
        private View view;

        public View View
        {
            get { return view; }
            set
            {
                view = value;
                Controls.Clear();
                if (view != null)
                {
                    view.CreateControls();
                    Control control = view.Control as Control;
                    if (control != null)
                    {
                        control.Dock = DockStyle.Fill;
                        Controls.Add(control);
                    }
                }
            }
        }
    }
}
