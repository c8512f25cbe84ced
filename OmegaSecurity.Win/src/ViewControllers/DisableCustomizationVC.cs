/*
 * Turns off layout customization in detail views when any role of the current OmegaUser asks for
 * it. SetDisabled, called from the logon handler, computes one static flag that every controller
 * instance shares. Each instance applies that flag when its view's controls are created, so views
 * opened before SetDisabled runs are left unchanged.
 */
using System;
using System.ComponentModel;
using DevExpress.Utils;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;

using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Win;
using MilaRix.Interfaces;
using OmegaSecurity.Models;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.XtraLayout;

namespace OmegaSecurity.Win.ViewControllers
{
	public class DisableCustomizationVC : ViewController
	{
		private IContainer components;

        public DisableCustomizationVC()
		{
			InitializeComponent();
			RegisterActions(components);
            TargetViewType = ViewType.DetailView;
        }
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // While the flag is still null the layout is left alone, and views whose control is
            // not a LayoutControl are skipped.
            if (View != null && View.Control != null && View.Control is LayoutControl && disableCustomizations != null)
            {
                (View.Control as LayoutControl).AllowCustomization = !Convert.ToBoolean(disableCustomizations);
            }
        }
        private static bool? disableCustomizations = null;
        public static void SetDisabled()
        {
            // Reset to false first, so a flag set for an earlier user does not carry over to the
            // next logon. The loop stops at the first matching role.
            disableCustomizations = false;
            // The cast throws unless the current user is an OmegaUser; the logon handler only
            // calls this method for such users.
            foreach (SecuritySystemRole role in ((OmegaUser)SecuritySystem.CurrentUser).Roles)
            {
                if (role is IDisableFeatures && (role as IDisableFeatures).DisableCustomization)
                {
                    disableCustomizations = true;
                    break;
                }
            }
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
