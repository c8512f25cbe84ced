/*
 * Replaces the default password reset and password change handling on root OmegaUser detail views.
 * Activation subscribes to the custom events of the change and reset password controllers, and
 * deactivation removes the same handlers. Both handlers write the new password through a separate
 * object space and commit it. They update the logon parameters when the affected user is the
 * logged-on one, and reload the view's object when it has no unsaved edits. They then mark the
 * event handled so the built-in logic does not run.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using OmegaSecurity.Models;

namespace OmegaSecurity.ViewControllers
{
    public partial class ResetPasswordInterceptVC : ViewController
    {
        public ResetPasswordInterceptVC()
        {
            InitializeComponent();
            RegisterActions(components);

            this.TargetViewNesting = Nesting.Root;
            TargetViewType = DevExpress.ExpressApp.ViewType.DetailView;
            TargetObjectType = typeof(OmegaUser);
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            Frame.GetController<ChangePasswordController>().CustomChangePassword += new EventHandler<CustomChangePasswordEventArgs>(ResetPasswordInterceptVC_CustomChangePassword);
            Frame.GetController<ResetPasswordController>().CustomResetPassword += new EventHandler<CustomResetPasswordEventArgs>(ResetPasswordInterceptVC_CustomResetPassword);
            
        }

        void ResetPasswordInterceptVC_CustomResetPassword(object sender, CustomResetPasswordEventArgs e)
        {
            // A separate object space lets the password be committed without saving other unsaved
            // edits in the view.
            using (IObjectSpace os = Application.CreateObjectSpace(View.CurrentObject.GetType() ))
            {
                var user = (OmegaUser)os.GetObject(View.CurrentObject);
                user.SetPassword(e.ResetPasswordParameters.Password);
                // The reset user must choose a new password at the next logon.
                user.ChangePasswordOnFirstLogon = true;
                os.SetModified(user);
                os.CommitChanges();
                if (IsCurrentUser(View.ObjectSpace, View.CurrentObject))
                {
                    // Keeps the stored logon password in step when the logged-on user resets their
                    // own account.
                    SecurityModule.TryUpdateLogonParameters(e.ResetPasswordParameters.Password, null);
                }
                // Reloading only when the view has no unsaved edits shows the committed values
                // without discarding pending changes.
                if (!View.ObjectSpace.IsModified)
                {
                    View.ObjectSpace.ReloadObject(View.CurrentObject);
                }
            }
            e.Handled = true;
        }

        void ResetPasswordInterceptVC_CustomChangePassword(object sender, CustomChangePasswordEventArgs e)
        {
            using (IObjectSpace os = Application.CreateObjectSpace(SecuritySystem.CurrentUser != null ? SecuritySystem.CurrentUser.GetType() : null))
            {
                var currentUser = (OmegaUser)os.GetObject(SecuritySystem.CurrentUser);
                // The three checks run before anything is written, so any failure leaves the
                // password unchanged. Each check throws with the localized reason followed by a
                // request to retype.
                if (!currentUser.ComparePassword(e.ChangePasswordParameters.OldPassword))
                {
                    throw new Exception(SecurityExceptionLocalizer.GetExceptionMessage(SecurityExceptionId.OldPasswordIsWrong) + " " +
                        SecurityExceptionLocalizer.GetExceptionMessage(SecurityExceptionId.RetypeTheInformation));
                }
                if (e.ChangePasswordParameters.NewPassword != e.ChangePasswordParameters.ConfirmPassword)
                {
                    throw new Exception(SecurityExceptionLocalizer.GetExceptionMessage(SecurityExceptionId.PasswordsAreDifferent) + " " +
                        SecurityExceptionLocalizer.GetExceptionMessage(SecurityExceptionId.RetypeTheInformation));
                }
                if (currentUser.ComparePassword(e.ChangePasswordParameters.NewPassword))
                {
                    throw new Exception(SecurityExceptionLocalizer.GetExceptionMessage(SecurityExceptionId.NewPasswordIsEqualToOldPassword) + " " +
                        SecurityExceptionLocalizer.GetExceptionMessage(SecurityExceptionId.RetypeTheInformation));
                }
                currentUser.SetPassword(e.ChangePasswordParameters.NewPassword);
                os.SetModified(currentUser);
                os.CommitChanges();
                // The password changed here always belongs to the logged-on user, so the logon
                // parameters are updated without a check.
                SecurityModule.TryUpdateLogonParameters(e.ChangePasswordParameters.NewPassword, null);
                if (!View.ObjectSpace.IsModified)
                {
                    bool IsCurrentRecord = IsCurrentUser(View.ObjectSpace, View.CurrentObject);
                    if (IsCurrentRecord)
                    {
                        View.ObjectSpace.ReloadObject(View.CurrentObject);
                    }
                }

                e.Handled = true;


            }
        }

        /// <summary>
        /// Compares object handles taken from the same object space rather than references, since
        /// the view's object and SecuritySystem.CurrentUser may be different instances of one
        /// record. A null object or no logged-on user yields false.
        /// </summary>
        private bool IsCurrentUser(IObjectSpace objectSpace, object obj)
        {
            if (obj == null) return false;
            if (SecuritySystem.CurrentUser == null) return false;
            string currentUserHandle = objectSpace.GetObjectHandle(SecuritySystem.CurrentUser);
            string objHandle = objectSpace.GetObjectHandle(obj);
            return currentUserHandle == objHandle;
        }

        protected override void OnDeactivated()
        {
            // Removes the same handlers that OnActivated added, so a later activation does not
            // subscribe them twice.
            Frame.GetController<ChangePasswordController>().CustomChangePassword -= new EventHandler<CustomChangePasswordEventArgs>(ResetPasswordInterceptVC_CustomChangePassword);
            Frame.GetController<ResetPasswordController>().CustomResetPassword -= new EventHandler<CustomResetPasswordEventArgs>(ResetPasswordInterceptVC_CustomResetPassword);
            base.OnDeactivated();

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
