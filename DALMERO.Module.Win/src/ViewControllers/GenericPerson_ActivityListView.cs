using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Xpo;
using MilaRix.Models;
using System.ComponentModel;
using DALMERO.Module.Models.Activities;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Options;
using DALMERO.Module.Models.Staffing;

namespace DALMERO.Module.Win.ViewControllers
{
    public class GenericPerson_ActivityListView : ViewController
    {
        DetailView parentDetailView;
        private System.ComponentModel.IContainer components;
        /// <summary>
        /// Initializes a new instance of this controller
        /// </summary>
        public GenericPerson_ActivityListView()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            RegisterActions(components);

            TargetObjectType = typeof(GenericPerson_Activity);

            TargetViewType = ViewType.ListView;
            TypeOfView = typeof(ListView);
        }
        #region Methods
        /// <summary>
        /// Actions to perform when this controller is activated
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            // The custom New handler is attached only when the list is read-only; an editable list
            // keeps the standard New behaviour.
            if (View.AllowEdit == false)
            {
                this.Frame.GetController<NewObjectViewController>().NewObjectAction.Executing += new CancelEventHandler(NewObjectAction_Executing);
            }
        }
        /// <summary>
        /// Actions to perform when this controller is deactivated
        /// </summary>
        protected override void OnDeactivated()
        {
            this.Frame.GetController<NewObjectViewController>().NewObjectAction.Executing -= new CancelEventHandler(NewObjectAction_Executing);
            base.OnDeactivated();
        }
        private void DeleteAction_Executing(object sender, CancelEventArgs e)
        {
          
        }
        /// <summary>
        /// when user hits the + sign, a new record with its own activity session is created in a nested object space
        /// for the person of the parent detail view, added to the person's activity sessions and shown in a detail view
        /// </summary>
        void NewObjectAction_Executing(object sender, CancelEventArgs e)
        {
            // The parent detail view is the owner of the list's object space, which holds the
            // person the list belongs to.
            parentDetailView = (View as ListView).ObjectSpace.Owner as DetailView;
            // A session's list of people (its owner is no person) keeps the standard New.
            if (!(parentDetailView?.CurrentObject is GenericPerson)) return;
            e.Cancel = true;

            // A nested object space sends its changes to the parent space on commit, so the new
            // record is saved together with the person.
            IObjectSpace nestedObjectSpace = View.ObjectSpace.CreateNestedObjectSpace();
            GenericPerson_Activity newGP_A = nestedObjectSpace.CreateObject<GenericPerson_Activity>();
            newGP_A.ActivitySession = nestedObjectSpace.CreateObject<ActivitySession>();
            newGP_A.GenericPerson = nestedObjectSpace.GetObject<GenericPerson>(parentDetailView.CurrentObject as GenericPerson);
            // Adds the record to the person's collection inside the nested space so the list shows
            // it once the changes are committed.
            nestedObjectSpace.GetObject<GenericPerson>(parentDetailView.CurrentObject as GenericPerson).ActivitySessions.Add(newGP_A);
            if (ApplicationOptions.GetInstance<ProgramOptions>(nestedObjectSpace).DefaultLoggedOnStaffToActivity)
            {
                newGP_A.ActivitySession.StaffMember = nestedObjectSpace.GetObjectByKey<Staff>(SecuritySystem.CurrentUserId);
            }
            DetailView newView;

            // Uses the detail view set in the list view model when there is one, otherwise the
            // default detail view for the type.
            if ((View.Model as IModelListView).DetailView != null)
            {
                newView = Application.CreateDetailView(nestedObjectSpace, (View.Model as IModelListView).DetailView, true, newGP_A);
            }
            else
            {
                newView = Application.CreateDetailView(nestedObjectSpace, newGP_A);
            }
            
        
            
            // Show the created DetailView.
            ShowViewParameters showViewParameters = new ShowViewParameters(newView);
            Application.ShowViewStrategy.ShowView(showViewParameters, new ShowViewSource(Frame, null));
        }
        #endregion

        /// <summary>
        /// Disposes the components used by this controller.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
        }
        #endregion
    }
}
