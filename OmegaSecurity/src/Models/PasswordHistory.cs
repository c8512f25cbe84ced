/*
 * One record per user holding that user's previous encrypted passwords as a single
 * semicolon-terminated string, which RulePreviousPasswords splits and appends to.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.Strategy;

namespace OmegaSecurity.Models
{
    public class PasswordHistory : BaseObject
    {
        public PasswordHistory(Session session) : base(session) { }

        public SecuritySystemUser User
        {
            get { return (SecuritySystemUser)GetPropertyValue("User"); }
            set { SetPropertyValue("User", value); }
        }
        /// <summary>
        /// Unlimited size, since the list grows by one entry per accepted password.
        /// </summary>
        [Size(-1)]
        public String StoredPasswords
        {
            get { return (String)GetPropertyValue("StoredPasswords"); }
            set { SetPropertyValue("StoredPasswords", value); }
        }
        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // Starting from an empty string lets the rule split and append without a null check.
            StoredPasswords = "";
        }
    }
}
