/*
 * Holds the application-wide security settings as one options object, which other code fetches
 * through ApplicationOptions.GetInstance<OmegaSecurityOptions>. The password rules read the
 * complexity switches, minimum length, reuse settings and lock duration from it, and a user's
 * first save reads UseDefaultModelFrom to seed that user's model differences. Some values have
 * explicit backing fields and others live only in the XPO property store, but every setter goes
 * through SetPropertyValue, so changes are tracked the same way.
 */
using System;
using DevExpress.Xpo;
using MilaRix.Models;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security.Strategy;
using MilaRix.Utils;
using DevExpress.ExpressApp.Security;

namespace OmegaSecurity.Models
{
    [ImageName("SecurityOptions")]
    public class OmegaSecurityOptions : ApplicationOptions
    {
        private int _IdleMinutesBeforeLockout;
        private SecuritySystemRole _AutoCreatedUserRole;
        private bool _AutoCreateUsers;
        private SecuritySystemUser _UseDefaultModelFrom;
        public OmegaSecurityOptions(Session session) : base(session) { }
        /// <summary>
        /// ImmediatePostData makes the UI post a change to this flag at once instead of waiting for
        /// the object to be saved.
        /// </summary>
        [ImmediatePostData]
        public bool UsePasswordComplexity {
            // Convert.ToBoolean turns a null stored value into false, so an unset option reads as
            // off.
            get { return Convert.ToBoolean(GetPropertyValue("UsePasswordComplexity")); }
            set { SetPropertyValue("UsePasswordComplexity", value); }
        }
        public Int32 MinimumPasswordLength
        {
            // Convert.ToInt32 of null gives 0, so an unset minimum lets RulePasswordLength accept
            // any non-null password.
            get { return Convert.ToInt32(GetPropertyValue("MinimumPasswordLength")); }
            set { SetPropertyValue("MinimumPasswordLength", value); }
        }
        public Boolean RequireSpecialCharacters
        {
            get { return Convert.ToBoolean(GetPropertyValue("RequireSpecialCharacters")); }
            set { SetPropertyValue("RequireSpecialCharacters", value); }
        }
        public Boolean RequireUpperAndLowerCaseCharacters
        {
            get { return Convert.ToBoolean(GetPropertyValue("RequireUpperAndLowerCaseCharacters")); }
            set { SetPropertyValue("RequireUpperAndLowerCaseCharacters", value); }
        }
        public Boolean RequireNumbers
        {
            get { return Convert.ToBoolean(GetPropertyValue("RequireNumbers")); }
            set { SetPropertyValue("RequireNumbers", value); }
        }
        public Boolean DenyPasswordReuse
        {
            get { return Convert.ToBoolean(GetPropertyValue("DenyPasswordReuse")); }
            set { SetPropertyValue("DenyPasswordReuse", value); }
        }
        /// <summary>
        /// Used only when DenyPasswordReuse is false; RulePreviousPasswords then compares the new
        /// password with about this many of the most recent history entries.
        /// </summary>
        public Int32 PasswordsBeforeRepeat
        {
            get { return Convert.ToInt32(GetPropertyValue("PasswordsBeforeRepeat")); }
            set { SetPropertyValue("PasswordsBeforeRepeat", value); }
        }
        /// <summary>
        /// Minutes a locked account stays locked; RulePasswordExpiry compares it with whole minutes
        /// elapsed since AccountLockedDateTime, so with 0 a timed lock is lifted at the next login
        /// check.
        /// </summary>
        public Int32 AccountLockDuration
        {
            get { return Convert.ToInt32(GetPropertyValue("AccountLockDuration")); }
            set { SetPropertyValue("AccountLockDuration", value); }
        }
        public Int32 IdleMinutesBeforeLockout
        {
            get
            {
                return _IdleMinutesBeforeLockout;
            }
            set
            {
                SetPropertyValue("IdleMinutesBeforeLockout", ref _IdleMinutesBeforeLockout, value);
            }
        }
        public SecuritySystemRole AutoCreatedUserRole
        {
            get
            {
                return _AutoCreatedUserRole;
            }
            set
            {
                SetPropertyValue("AutoCreatedUserRole", ref _AutoCreatedUserRole, value);
            }
        }
        public bool AutoCreateUsers
        {
            get
            {
                return _AutoCreateUsers;
            }
            set
            {
                SetPropertyValue("AutoCreateUsers", ref _AutoCreateUsers, value);
            }
        }
        /// <summary>
        /// When set, a newly saved OmegaUser copies this user's stored model differences for the
        /// current aspect (see OmegaUser.OnSaved).
        /// </summary>
        public SecuritySystemUser UseDefaultModelFrom
        {
            get
            {
                return _UseDefaultModelFrom;
            }
            set
            {
                SetPropertyValue("UseDefaultModelFrom", ref _UseDefaultModelFrom, value);
            }
        }
    }
}
