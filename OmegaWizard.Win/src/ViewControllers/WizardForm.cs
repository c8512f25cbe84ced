using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraWizard;

namespace OmegaWizard.Win.ViewControllers
{
    /// <summary>
    /// The form of a wizard window: one wizard control over the whole form.
    /// </summary>
    public class WizardForm : XtraForm
    {
        public WizardForm()
        {
            WizardControl = new WizardControl();
            Controls.Add(WizardControl);
            StartPosition = FormStartPosition.CenterParent;
            ClientSize = new System.Drawing.Size(640, 480);
        }

        public WizardControl WizardControl { get; private set; }
    }
}
