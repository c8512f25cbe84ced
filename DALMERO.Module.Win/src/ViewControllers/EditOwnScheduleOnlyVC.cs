/*
 * Limits editing of activity detail views. When the logged-on staff member has the
 * own-schedule-only flag, an activity can be edited only if that staff member is one of its
 * resources. The result is worked out on activation and again on each change of current object,
 * and written to this controller's entry in the view's AllowEdit list.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Data.Filtering;

using DALMERO.Module.Models.Staffing;
using DevExpress.Security;
using DevExpress.ExpressApp.SystemModule;
using MilaRix;
using DevExpress.ExpressApp.Security;
using DALMERO.Module.Models.Activities;


namespace DALMERO.Module.Win.ViewControllers
{
    public class EditOwnScheduleOnlyVC : ViewController<DetailView>
    {
        private System.ComponentModel.IContainer components;

        /// <summary>
        /// Initializes a new instance of this controller
        /// </summary>
        public EditOwnScheduleOnlyVC()
        {
            InitializeComponent();

            // Target required Views (via the TargetXXX properties) and create their Actions.
            RegisterActions(components);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            if (View != null && View.ObjectTypeInfo != null)
            {
                if (typeof(Activity).IsAssignableFrom(View.ObjectTypeInfo.Type))
                {
                    // The entry is keyed by this controller's Name, so it is set and changed apart
                    // from entries that other code adds to the same list.
                    View.AllowEdit[this.Name] = AllowEdit();
                    View.CurrentObjectChanged += new EventHandler(View_CurrentObjectChanged);
                }
            }
        }
        protected override void OnDeactivated()
        {
            // This runs even when OnActivated did not subscribe, as for non-activity views;
            // removing a handler that was never added does nothing.
            View.CurrentObjectChanged -= new EventHandler(View_CurrentObjectChanged);
            base.OnDeactivated();
        }


        void View_CurrentObjectChanged(object sender, EventArgs e)
        {
            View.AllowEdit[this.Name] = AllowEdit();
        }
        /// <summary>
        /// The result falls back to true when no Staff matches the user name, the flag is off,
        /// there is no current object or the activity has no resources. Example: flag on, resources
        /// A and B, the user's staff is C, so no Oid matches and the result is false; if the user
        /// is A, the result is true.
        /// </summary>
        bool AllowEdit()
        {

            if (View != null && View.ObjectTypeInfo != null)
            {
                if (typeof(Activity).IsAssignableFrom(View.ObjectTypeInfo.Type))
                {
                    Staff s = View.ObjectSpace.FindObject<Staff>(new BinaryOperator("UserName", AppHelper.Application.Security.UserName));
                    if (s!=null && s.AllowEditOwnScheduleOnly && View.CurrentObject != null && ((View.CurrentObject as Activity).Resources).Count > 0)
                    {
                        foreach (Staff ss in (View.CurrentObject as Activity).Resources)
                        {
                            if (ss != null && ss.Oid == s.Oid) { return true; }
                        }
                    }
                    else
                    {
                        return true;
                    }
                }
            }
            return false;
        }
        /// <summary>
        /// Disposes the components used by this controller.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // InitializeComponent here builds no container, so components stays null and only the
            // base disposal runs.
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
