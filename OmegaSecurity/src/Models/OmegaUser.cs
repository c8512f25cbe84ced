/*
 * Extends the security user with password policy, lockout and model seeding for new users.
 * SetPassword runs the PasswordRule list in a separate updating object space before storing the
 * encrypted password. ComparePassword first runs RulePasswordExpiry, which throws while a lock is
 * in force or unlocks an expired one, then compares encrypted values and locks the account after
 * three failures counted on this instance. OnSaving records whether the object was new so that
 * OnSaved can copy the template user's model differences into a fresh XmlUser through its own
 * UnitOfWork.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Security.Cryptography;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.Strategy;
using OmegaSecurity.Components;
using System.Linq.Expressions;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.Persistent.Validation;
using MilaRix.Interfaces;
using MilaRix;
using MilaRix.Models;
using OmegaSecurity.Rules;
using MilaRix.Utils;

namespace OmegaSecurity.Models
{
    /// <summary>
    /// User Class Implementation.
    /// </summary> 
    [DefaultProperty("UserName")]
    [ImageName("BO_User")]
    [NavigationItem(false)]
    [CreatableItem(false)]
    [NonPersistent]
    public abstract class OmegaUser : SecuritySystemUser
    {
        /// <summary>
        /// Every rule runs even after one fails, since results are combined with &amp;=; the
        /// history entry that RulePreviousPasswords appends is kept only when all rules pass,
        /// because the space is committed only then.
        /// </summary>
        private List<PasswordRule> rules = new List<PasswordRule>();
        /// <summary>
        /// Failed comparisons held only in memory on this instance; SetPassword resets it, a
        /// successful comparison does not.
        /// </summary>
        private int attemptcount = 0;
        /// <summary>
        /// Captured in OnSaving and read in OnSaved, since the object no longer counts as new once
        /// it has been saved.
        /// </summary>
        private bool newUser;
        private bool _AllowSecurityPreview;

        public OmegaUser(Session session)
            : base(session)
        {
            rules.Add(new RulePasswordComplexity());
            rules.Add(new RulePasswordLength());
            rules.Add(new RulePreviousPasswords());
        }

        protected override void OnSaving()
        {
            newUser = Session.IsNewObject(this);
            base.OnSaving();
        }

        protected override void OnSaved()
        {
            base.OnSaved();
            // A separate UnitOfWork on the same data layer keeps the model-difference objects
            // apart from the user's own session and commits them on their own.
            using(UnitOfWork UoW = new UnitOfWork(Session.DataLayer)) { 
                if(newUser && ApplicationOptions.GetInstance<OmegaSecurityOptions>(UoW).UseDefaultModelFrom != null) {
                    SecuritySystemUser defaultUser = ApplicationOptions.GetInstance<OmegaSecurityOptions>(UoW).UseDefaultModelFrom;
                    // XmlUser links a security user's Oid to stored model differences; without one
                    // for the template user there is nothing to copy.
                    XmlUser u = UoW.FindObject<XmlUser>(new BinaryOperator("UserId", defaultUser.Oid));
                    if(u != null) {
                        // Lets get the appropriate store
                        XmlStore store = UoW.FindObject<XmlStore>(new GroupOperator(
                            new BinaryOperator("User", u.Oid),
                            new BinaryOperator("Aspect", ((ModelApplicationBase)AppHelper.Application.Model).CurrentAspect)
                            ));
                        // We need to create our own object linking the user id to the user
                        XmlUser u2 = UoW.FindObject<XmlUser>(new BinaryOperator("UserId", this.Oid));
                        // An existing link for this user's Oid is reused so no second XmlUser is
                        // created for it.
                        if(u2 == null) {
                            u2 = new XmlUser(UoW);
                            u2.UserId = this.Oid;
                        }

                        if(store != null) {
                            // Only differences for the application's current aspect are copied; if
                            // the template has no store for that aspect, the new XmlUser is still
                            // committed without them.
                            UserStore.ApplyModelDifferences(store.XmlData, store.Aspect, u2);
                        }

                        UoW.CommitChanges();
                    }
                }
            }
        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // New users start with remote connections allowed.
            AllowRemoteConnections = true;
        }

        protected override void OnDeleting()
        {
            // The check is on the exact user name "Administrator", the account SecurityUpdater
            // creates.
            if (UserName == "Administrator")
            { throw new UserFriendlyException("You are not able to delete the Administrator account"); }
            else
            {
                base.OnDeleting();
            }
        }

        public bool AccountLocked
        {
            get { return Convert.ToBoolean(GetPropertyValue("AccountLocked")); }
            set { SetPropertyValue("AccountLocked", value); }
        }
        public DateTime? AccountLockedDateTime
        {
            get { return (DateTime?)GetPropertyValue("AccountLockedDateTime"); }
            set { SetPropertyValue<DateTime?>("AccountLockedDateTime", value); }
        }
        public DateTime PasswordSetDate
        {
            get { return Convert.ToDateTime(GetPropertyValue("PasswordSetDate")); }
            set { SetPropertyValue("PasswordSetDate", value); }
        }
        public bool AllowRemoteConnections
        {
            get { return GetPropertyValue<bool>("AllowRemoteConnections"); }
            set { SetPropertyValue<bool>("AllowRemoteConnections", value); }
        }
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public bool DontSaveModelOnExit
        {
            get { return GetPropertyValue<bool>("DontSaveModelOnExit"); }
            set { SetPropertyValue("DontSaveModelOnExit",value); }
        }
        public DateTime LastLogoff
        {
            get { return GetPropertyValue<DateTime>("LastLogoff"); }
            set { SetPropertyValue("LastLogoff", value); }
        }

        [Browsable(false)]
        public bool AllowSecurityPreview
        {
            get
            {
                return _AllowSecurityPreview;
            }
            set
            {
                SetPropertyValue("AllowSecurityPreview", ref _AllowSecurityPreview, value);
            }
        }

        public bool ComparePassword(string password)
        {
            if (this.CheckAccountIsActive(password) == false)
            { return false; }
            else
            {
                // A user with no stored password accepts a null or empty password.
                if (String.IsNullOrEmpty(password) && base.StoredPassword == null)
                { return true; }
                else
                {
                    // EncryptPassword gets the user name as well as the password, and its result
                    // must equal StoredPassword exactly.
                    Boolean status = (base.StoredPassword == (PasswordEncryption.EncryptPassword(base.UserName, password)));
                    if(!status) {
                        attemptcount++;
                        // Example: the third wrong password on this instance makes attemptcount 3
                        // and locks the account; each further miss on the same instance locks it
                        // again.
                        if(attemptcount >= 3) {
                            LockAccount();
                        }
                    }
                    return status;
                }
            }
        }

        /// <summary>
        /// Saves the lock state and commits the session's transaction at once rather than leaving
        /// it to an outer commit.
        /// </summary>
        public void LockAccount()
        {
            this.AccountLocked = true;
            this.AccountLockedDateTime = DateTime.Now;
            this.Save();
            this.Session.CommitTransaction();
        }
        /// <summary>
        /// Called by RulePasswordExpiry once the lock duration has passed.
        /// </summary>
        public void UnlockAccount()
        {
            this.AccountLocked = false;
            this.AccountLockedDateTime = null;
            this.Save();
            this.Session.CommitTransaction();
        }
        public void SetPassword(string password)
        {
            // The failure count is cleared even when the new password is then rejected.
            attemptcount = 0;
            if (CheckPasswordIsValid(password) == false)
            { throw new InvalidPasswordException(); }
            else
            {
                base.StoredPassword = PasswordEncryption.EncryptPassword(base.UserName, password);
                // Only the date is kept, so PasswordSetDate has day precision.
                this.PasswordSetDate = DateTime.Today;
            }
        }

        private Boolean CheckPasswordIsValid(string password)
        {
            Boolean result = true;
            // The rules query and create objects in their own updating object space, separate from
            // this user's session.
            using(IObjectSpace space = AppHelper.Application.ObjectSpaceProvider.CreateUpdatingObjectSpace(false)) {
                // With complexity off no rule runs, so neither length nor history is checked and
                // the result stays true.
                if(ApplicationOptions.GetInstance<OmegaSecurityOptions>(space).UsePasswordComplexity) {
                    foreach(PasswordRule rule in rules) {
                        result &= rule.CheckPassword(password, base.UserName, space);
                    }
                }
                // The history rule records the accepted password in this space.
                if(result) space.CommitChanges();
            }
            return result;
        }
        private Boolean CheckAccountIsActive(string password)
        {
            bool result = true;
            // RulePasswordExpiry may throw AuthenticationException; the using block still disposes
            // the space.
            using (IObjectSpace space = AppHelper.Application.CreateObjectSpace())
            {
                PasswordRule expirycheck = new RulePasswordExpiry();
                result = expirycheck.CheckPassword(password, base.UserName, space);
            }
            return result;
        }
        /// <summary>
        /// Returns the stored encrypted password as held in StoredPassword.
        /// </summary>
        public string GetSP()
        {
            return this.StoredPassword;
        }
    }
}
