using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Xpo;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Activities;
using DALMERO.Module.Models.Staffing;

namespace DALMERO.Module.Win.ViewControllers
{
    public class WorksheetVC : ViewController
    {
        private System.ComponentModel.IContainer components;

   public WorksheetVC()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            RegisterActions(components);
        }
        private void WorksheetVC_NewObjectCreated(object sender, EventArgs e)
        {
            // Gives each newly created worksheet row a fresh session of its own.
            if (View.CurrentObject != null && View.CurrentObject is GenericPerson_Activity)
            {
                (View.CurrentObject as GenericPerson_Activity).ActivitySession = View.ObjectSpace.CreateObject<ActivitySession>();
            }
        }

        private void DeleteAction_Executing(object sender, CancelEventArgs e)
        {
            foreach (GenericPerson_Activity activity in View.SelectedObjects)
            {
                // A session is deleted along with its last linked person only; a session shared by
                // several people is kept.
                if (activity.ActivitySession != null && activity.ActivitySession.GenericPerson.Count <= 1)
                {
                    activity.ActivitySession.Delete();
                }
            }
        }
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
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
