using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.XtraWizard;

namespace OmegaWizard.Win.ViewControllers
{
    /// <summary>
    /// Runs a detail view shown in the "WizardDetailViewForm" context as a wizard: one page per
    /// view named in the view's WizardPages (the view itself when none is named), each showing
    /// the same object in the same object space. Finish saves and closes, Cancel closes.
    /// </summary>
    public class WizardController : ViewController<DetailView>
    {
        public const string WizardContext = "WizardDetailViewForm";
        private WizardForm wizardForm;

        /// <summary>
        /// The form of the wizard, null when the view is not shown as a wizard.
        /// </summary>
        public WizardForm WizardForm
        {
            get
            {
                if (wizardForm == null && Active && View != null && Frame != null && Frame.Context == WizardContext)
                {
                    wizardForm = CreateWizardForm();
                }
                return wizardForm;
            }
        }

        protected override void OnActivated()
        {
            base.OnActivated();
            if (WizardForm != null)
            {
                Frame.Template = WizardForm;
            }
        }

        protected override void OnDeactivated()
        {
            wizardForm = null;
            base.OnDeactivated();
        }

        private WizardForm CreateWizardForm()
        {
            WizardForm form = new WizardForm { Text = View.Caption };
            string pages = View.Model is OmegaWizard.Win.IModelWizardDetailView ? ((OmegaWizard.Win.IModelWizardDetailView)View.Model).WizardPages : null;
            foreach (string id in string.IsNullOrEmpty(pages) ? new[] { View.Id } : pages.Split(',').Select(p => p.Trim()))
            {
                form.WizardControl.Pages.Add(new XafWizardPage { Tag = id, Text = Application.FindModelView(id)?.Caption ?? View.Caption });
            }
            form.WizardControl.SelectedPageChanged += (s, e) => ShowPage(form.WizardControl.SelectedPage as XafWizardPage);
            form.WizardControl.FinishClick += (s, e) => Finish(form, e);
            form.WizardControl.CancelClick += (s, e) => Close(form);
            form.Shown += (s, e) => form.WizardControl.SelectedPage = form.WizardControl.Pages[0];
            return form;
        }

        /// <summary>
        /// A page shows the view its Tag names; the view is made when the page is first shown or
        /// the Tag changed.
        /// </summary>
        private void ShowPage(XafWizardPage page)
        {
            if (page != null && (page.View == null || page.View.Id != Convert.ToString(page.Tag)))
            {
                page.View = Application.CreateDetailView(View.ObjectSpace, Convert.ToString(page.Tag), false, View.CurrentObject);
            }
        }

        private void Finish(WizardForm form, CancelEventArgs e)
        {
            View.ObjectSpace.CommitChanges();
            Close(form);
        }

        private void Close(WizardForm form)
        {
            form.Close();
            (Frame as Window)?.Close();
        }
    }
}
