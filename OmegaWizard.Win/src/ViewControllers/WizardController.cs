using System;
using System.ComponentModel;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.XtraWizard;

namespace OmegaWizard.Win.ViewControllers
{
    /// <summary>
    /// Runs a detail view shown in the "WizardDetailViewForm" context as a wizard: one page per
    /// view named in the view's WizardPages (the view itself when none is named), each showing
    /// the same object in the same object space. Finish saves and closes, Cancel closes.
    /// </summary>
    public class WizardController : ViewController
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
                if (wizardForm == null && View is DetailView && Frame != null && Frame.Context == WizardContext)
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
            NewObjectViewController newController = Frame.GetController<NewObjectViewController>();
            if (newController != null)
            {
                newController.NewObjectAction.Executed += NewObjectAction_Executed;
            }
        }

        protected override void OnDeactivated()
        {
            NewObjectViewController newController = Frame.GetController<NewObjectViewController>();
            if (newController != null)
            {
                newController.NewObjectAction.Executed -= NewObjectAction_Executed;
            }
            wizardForm = null;
            base.OnDeactivated();
        }

        /// <summary>
        /// A new object whose detail view names wizard pages is created in its wizard.
        /// </summary>
        private void NewObjectAction_Executed(object sender, ActionBaseEventArgs e)
        {
            OmegaWizard.Win.IModelWizardDetailView model = e.ShowViewParameters.CreatedView == null ? null : e.ShowViewParameters.CreatedView.Model as OmegaWizard.Win.IModelWizardDetailView;
            if (model != null && !string.IsNullOrEmpty(model.WizardPages))
            {
                e.ShowViewParameters.Context = WizardContext;
                e.ShowViewParameters.TargetWindow = TargetWindow.NewModalWindow;
            }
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
            form.WizardControl.SelectedPage = form.WizardControl.Pages[0];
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
