using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.Base;
using OmegaSecurity.Models;

namespace OmegaSecurity.ViewControllers
{
    public partial class UnlockAccountVC : ViewController
    {
        public UnlockAccountVC()
        {
            InitializeComponent();
            RegisterActions(components);
            TargetObjectType = typeof(OmegaUser);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            // The action is shown only if the current user may write UserName on their own
            // OmegaUser record; the selected record is checked when it becomes current.
            actionUnlock.Active[Name] = SecuritySystem.IsGranted(new ClientPermissionRequest(typeof(OmegaUser), "UserName", View.ObjectSpace.GetObjectHandle(View.ObjectSpace.GetObject(DevExpress.ExpressApp.SecuritySystem.CurrentUser)), SecurityOperations.Write));
            // The enabled state follows the selected record.
            View.CurrentObjectChanged += new EventHandler(View_CurrentObjectChanged);
            
        }
        protected override void OnDeactivated()
        {
            View.CurrentObjectChanged -= new EventHandler(View_CurrentObjectChanged);
            base.OnDeactivated();
        }

        

        void View_CurrentObjectChanged(object sender, EventArgs e)
        {
            // Enabled only when the selected user's AccountLocked member reads as true and the
            // current user may write UserName on that record. The member is looked up by name.
            actionUnlock.Enabled[Name] = View.CurrentObject != null && Convert.ToBoolean(ReflectionHelper.GetMemberValue(View.CurrentObject, "AccountLocked"))
                && SecuritySystem.IsGranted(new ClientPermissionRequest(typeof(OmegaUser), "UserName", View.ObjectSpace.GetObjectHandle(View.CurrentObject), SecurityOperations.Write));

        }

        private void actionUnlock_Execute(object sender, SimpleActionExecuteEventArgs e)
        {
            // With no current object, nothing happens.
            if (View.CurrentObject != null)
            {
                (View.CurrentObject as OmegaUser).UnlockAccount();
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

    }
}
