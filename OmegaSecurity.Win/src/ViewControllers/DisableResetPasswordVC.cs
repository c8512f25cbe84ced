/*
 * Hides the Reset Password action when any role of the current OmegaUser has DisableResetPassword
 * set. On activation the controller marks itself active only for views of OmegaUser or a derived
 * type. It then sets the Reset Password action's Active entry under its own Name key, which works
 * alongside the other keys that decide the action's visibility.
 */
using System;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;

using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win;
using OmegaSecurity.Models;
using DevExpress.ExpressApp.Security.Strategy;
using MilaRix.Interfaces;

namespace OmegaSecurity.Win.ViewControllers
{
    public class DisableResetPasswordVC : ViewController
    {
        private IContainer components;
        public DisableResetPasswordVC()
        {
            InitializeComponent();
        }
        protected override void OnActivated()
        {
            base.OnActivated();
            if (View != null && View.ObjectTypeInfo != null && typeof(OmegaUser).IsAssignableFrom(View.ObjectTypeInfo.Type))
            {
                Active[Name] = true;
            }
            else
            {
                Active[Name] = false;
            }
            // Runs for every view, even one where this controller just marked itself inactive. It
            // needs a ResetPasswordController in the frame and an OmegaUser as the current user.
            Frame.GetController<ResetPasswordController>().ResetPasswordAction.Active[Name] = !IsDisabled();
        }
        private bool IsDisabled()
        {
            // Returns true at the first role that implements IDisableFeatures with the flag set; a
            // user with no roles gets false.
            foreach (SecuritySystemRole role in ((OmegaUser)SecuritySystem.CurrentUser).Roles)
            {
                if (role is IDisableFeatures && (role as IDisableFeatures).DisableResetPassword)
                {
                    return true;
                }
            }
            return false;
        }
        protected override void OnDeactivated()
        {
            base.OnDeactivated();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
        private void InitializeComponent()
        {
            components = new System.ComponentModel.Container();
        }
    }
}
