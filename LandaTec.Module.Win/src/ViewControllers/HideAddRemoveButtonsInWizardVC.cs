/*
 * Hides the link, unlink, next-object and previous-object actions in the two field-set list views
 * named below, once their controls have been created.
 */
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;

namespace LandaTec.Module.Win.ViewControllers {
    public partial class HideAddRemoveButtonsInWizardVC : DevExpress.ExpressApp.ViewController {
        public HideAddRemoveButtonsInWizardVC() {
            InitializeComponent();
            RegisterActions(components);
        }

        protected override void OnViewControlsCreated() {
            base.OnViewControlsCreated();
            // Matching is by exact view Id; using this controller's Name as the key in each Active
            // list keeps its reason separate from other controllers' reasons.
            if (View.Id == "FieldSet_AllFieldDetails_ListView" || View.Id == "FieldSet_FieldDetails_ListView") {
                Frame.GetController<LinkUnlinkController>().LinkAction.Active[Name] = false;
                Frame.GetController<LinkUnlinkController>().UnlinkAction.Active[Name] = false;

                Frame.GetController<RecordsNavigationController>().NextObjectAction.Active[Name] = false;
                Frame.GetController<RecordsNavigationController>().PreviousObjectAction.Active[Name] = false;
            }
        }
    }
}
