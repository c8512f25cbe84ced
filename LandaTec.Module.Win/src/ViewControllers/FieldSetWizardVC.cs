/*
 * Fills in a FieldSet's response set from the wizard provided by WizardController. On activation
 * it attaches a Next-click handler to that controller's wizard form. When Next is clicked on the
 * page whose view Id is "FieldSetWizardPage4", it hands the current FieldSet's response set by ref
 * to ResponseSetGenerator.PopulateResponseSet and stores the result back on the FieldSet.
 */
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using OmegaWizard.Win.ViewControllers;
using DevExpress.XtraWizard;

namespace LandaTec.Module.Win.ViewControllers
    {
    public class FieldSetWizardVC : ViewController
        {
        private IContainer components;

        public FieldSetWizardVC()
            {
            InitializeComponent();
            RegisterActions(components);
            }

        /// <summary>
        /// Handlers are attached only when a wizard form exists, once however often the controller
        /// activates.
        /// </summary>
        protected override void OnActivated()
            {
            base.OnActivated();
            if (Frame.GetController<WizardController>().WizardForm != null)
                {
                // Removing a freshly created delegate works because delegates with the same target
                // and method compare equal.
                Frame.GetController<WizardController>().WizardForm.WizardControl.NextClick -= new WizardCommandButtonClickEventHandler(WizardControl_NextClick);
                Frame.GetController<WizardController>().WizardForm.WizardControl.NextClick += new WizardCommandButtonClickEventHandler(WizardControl_NextClick);
                }
            }


        private void WizardControl_NextClick(object sender, WizardCommandButtonClickEventArgs e)
            {
            // Pages that are not XafWizardPage give null and are ignored.
            XafWizardPage page = e.Page as XafWizardPage;
            //If moving into the Review Page
            if (page != null && page.View != null && page.View.Id == "FieldSetWizardPage4" && View!=null)
                {
                // Any other current object is left untouched.
                if (View.CurrentObject is LandaTec.Module.Models.FieldSets.FieldSet)

                    {
                    LandaTec.Module.Models.FieldSets.FieldSet fs = View.CurrentObject as LandaTec.Module.Models.FieldSets.FieldSet;
                    //create the response set from the questions
                    LandaTec.Module.Models.ResponseSets.ResponseSet responses = fs.ResponseSet;
                    // The same FieldSet is passed as both first arguments. The ref parameter lets
                    // the generator hand back a different ResponseSet instance.
                    LandaTec.Module.Utils.ResponseSetGenerator.PopulateResponseSet(fs, fs,ref responses );
                    // Whatever instance came back is stored, so a replaced set is kept.
                    fs.ResponseSet = responses; 
                    }
                }
            }

        protected override void Dispose(bool disposing)
            {
            if (disposing && components != null)
                {
                components.Dispose();
                }
            base.Dispose(disposing);
            }

        private void InitializeComponent()
            {
            components = new Container();
            }
        }
    }
