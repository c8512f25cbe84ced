using System.Linq;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using MilaRix.Utils;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;
using MilaRix;
using MilaRix.Interfaces;
using DevExpress.ExpressApp.Xpo;

namespace OmegaSecurity.Models
{
    /// <summary>
    /// This extended role is used to persist the additional security parameters if the permissions are explicitly defined for this role.
    /// </summary>
    [DefaultClassOptions, CreatableItem(false)]
    [NonPersistent]
    [ImageName("BO_Role")]
    [NavigationItem(false)]
    public abstract class OmegaRole : SecuritySystemRole, IDisableFeatures
    {
        private bool _AllowLaunchingApps;
        private bool _DisableResetPassword;
        /// <summary>
        /// Initializes a new instance of the OmegaRole class.
        /// </summary>
        /// <param name="session">An object implementing the Session interface, which represents an isolated layer in which object changes are tracked.</param>
        public OmegaRole(Session session)
            : base(session)
        {
        }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }
        /// <summary>
        /// Overriden: Ensures administrative roles have AllowLaunchingApps set.
        /// </summary>
        protected override void OnSaving()
        {
            // Administrative roles are forced to allow launching apps on every save, so clearing
            // the flag on such a role never sticks.
            if(IsAdministrative && !AllowLaunchingApps) {
                AllowLaunchingApps = true;
            }
            // The flag is set before base.OnSaving so the change is part of the same save.
            base.OnSaving();
        }
        /// <summary>
        /// Field-backed persistent flag; SetPropertyValue with the field raises change notification
        /// for the UI.
        /// </summary>
        public bool AllowLaunchingApps
        {
            get
            {
                return _AllowLaunchingApps;
            }
            set
            {
                SetPropertyValue("AllowLaunchingApps", ref _AllowLaunchingApps, value);
            }
        }
        /// <summary>
        /// Property used to disable users added into this role from being able to 
        /// customize the application layout
        /// </summary>
        public bool DisableCustomization
        {
            // Stored through the XPO value store without a backing field; reads false until set.
            get { return GetPropertyValue<bool>("DisableCustomization"); }
            set { SetPropertyValue("DisableCustomization",value); }
        }

        /// <summary>
        /// Property used to disable users added into this role from being able to 
        /// apply themselves with required fields and initial values.
        /// </summary>
        public bool DisableRequiredFieldsAndInitialValues
        {
            get { return GetPropertyValue<bool>("DisableRequiredFieldsAndInitialValues"); }
            set { SetPropertyValue("DisableRequiredFieldsAndInitialValues", value); }
        }

        /// <summary>
        /// Property used to disable the reset password functionality on the standard authentication
        /// login dialog for a user.
        /// </summary>
        public bool DisableResetPassword
        {
            get
            {
                return _DisableResetPassword;
            }
            set
            {
                // Field-backed like AllowLaunchingApps, so a value set here is saved with the
                // role.
                SetPropertyValue("DisableResetPassword", ref _DisableResetPassword, value);
            }
        }
    }
}
