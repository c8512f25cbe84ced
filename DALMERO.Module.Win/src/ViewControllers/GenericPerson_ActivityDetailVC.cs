using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Xpo;
using DALMERO.Module.Models.Clients;
using DevExpress.ExpressApp.Model;
using DALMERO.Module.Models.Staffing;
using MilaRix.Models;
using DALMERO.Module.Models.Options;
using DALMERO.Module.Models.Activities;
using DevExpress.ExpressApp.SystemModule;

namespace DALMERO.Module.Win.ViewControllers
{
    public class GenericPerson_ActivityDetailVC : ViewController
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Initializes a new instance of this controller
        /// </summary>
        public GenericPerson_ActivityDetailVC()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            RegisterActions(components);
            TargetObjectType = typeof(GenericPerson_Activity);
            TargetViewType = ViewType.DetailView;
            TypeOfView = typeof(DetailView);
        }
        #region Methods

        /// <summary>
        /// Actions to perform when this controller is activated
        /// </summary>
        protected override void OnActivated()
        {
            base.OnActivated();
            Frame.GetController<NewObjectViewController>().NewObjectAction.Executing+=new CancelEventHandler(NewObjectAction_Executing);
        }
        /// <summary>
        /// when user hits the + sign, a new record with its own activity session is created in a separate object space
        /// for the same person (it joins the person's activity sessions when that space is saved) and shown in a detail view
        /// </summary>
        void NewObjectAction_Executing(object sender, CancelEventArgs e)
        {
            // Cancelling the standard New action stops the default object creation; this handler
            // builds the record itself.
            e.Cancel = true;

            // The new record is built in its own object space, so it can be saved or discarded
            // apart from the view that is open.
            IObjectSpace nestedObjectSpace = Application.CreateObjectSpace();
            GenericPerson_Activity newGP_A = nestedObjectSpace.CreateObject<GenericPerson_Activity>();
            newGP_A.ActivitySession = nestedObjectSpace.CreateObject<ActivitySession>();
            // The person is reloaded into the new object space, because an object from another
            // space cannot be assigned there.
            newGP_A.GenericPerson = nestedObjectSpace.GetObject<GenericPerson>((View.CurrentObject as GenericPerson_Activity).GenericPerson);
            // When the program option is on, the session's staff member defaults to the logged-on
            // user, looked up by the current user id.
            if (ApplicationOptions.GetInstance<ProgramOptions>(nestedObjectSpace).DefaultLoggedOnStaffToActivity)
            {
                newGP_A.ActivitySession.StaffMember = nestedObjectSpace.GetObjectByKey<Staff>(SecuritySystem.CurrentUserId);
            }
           
            // Reuses the current detail view's model, so the new record opens with the same
            // layout.
            DetailView newView = Application.CreateDetailView(nestedObjectSpace,View.Model as IModelDetailView ,true, newGP_A);
            
        
            
            // Show the created DetailView.
            ShowViewParameters showViewParameters = new ShowViewParameters(newView);
            // Opens in the current window instead of a new one.
            showViewParameters.TargetWindow = TargetWindow.Current;
            
            
            Application.ShowViewStrategy.ShowView(showViewParameters, new ShowViewSource(Frame, null));
        }
        /// <summary>
        /// Actions to perform when this controller is deactivated
        /// </summary>
        protected override void OnDeactivated()
        {
            this.Frame.GetController<NewObjectViewController>().NewObjectAction.Executing -= new CancelEventHandler(NewObjectAction_Executing);
            // Unregister Event Handlers
            base.OnDeactivated();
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
