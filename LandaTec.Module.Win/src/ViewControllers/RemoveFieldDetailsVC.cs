/*
 * Deletes the FieldDetails rows selected in the field-set field-details list view, then refreshes
 * the view that owns this list's object space, so the parent view shows the change.
 */
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Actions;
using LandaTec.Module.Models.FieldSets;

namespace LandaTec.Module.Win.ViewControllers {
    public partial class RemoveFieldDetailsVC : DevExpress.ExpressApp.ViewController {
        public RemoveFieldDetailsVC() {
            InitializeComponent();
            RegisterActions(components);
        }

        private void actionRemoveSelectedQuestions_Execute(object sender, SimpleActionExecuteEventArgs e) {
            foreach (FieldDetails detail in (View as ListView).SelectedObjects) {
                detail.Delete();
            }
            (View.ObjectSpace.Owner as View).Refresh();
        }
    }
}
