/*
 * Stores a block of configuration XML at global, user or computer level. After each save, if the
 * record applies to the running user or machine, its XML is pushed into the shared ConfigManager
 * held by AppHelper, so the in-memory settings take up the change. UserName resolves a readable
 * name from UserID and caches it.
 */
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using MilaRix.Enumerations;
using System;

namespace MilaRix.Models
{
    [ImageName("ConfigOptions")]
    [DefaultClassOptions]
    public class ConfigurationOptionsPersistent : BaseObject
    {
        public ConfigurationOptionsPersistent(Session session) : base(session) { }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
        }

        protected override void OnSaved()
        {
            base.OnSaved();
            // The XML applies when the record is global, when it belongs to the current user
            // (compared as strings of the user id), or when it names this machine. Only the
            // machine name is lowered before comparison, so ComputerName must be stored in
            // lowercase to match.
            if ((this.Level == ConfigurationLevel.Global) || (this.UserID == Convert.ToString(SecuritySystem.CurrentUserId)) || this.ComputerName == Environment.MachineName.ToLower())
            {
                AppHelper.ConfigurationManager.LoadDifferenceValues(this.XmlData, this.Level);
            }
        }

        private ConfigurationLevel _Level;
        public ConfigurationLevel Level
        {
            get { return _Level; }
            set { SetPropertyValue("Level", ref _Level, value); }
        }

        private string _XmlData;
        [Size(-1)]
        public string XmlData
        {
            get { return _XmlData; }
            set { SetPropertyValue("XmlData", ref _XmlData, value); }
        }

        private string _ComputerName;
        public string ComputerName
        {
            get { return _ComputerName; }
            set { SetPropertyValue("ComputerName", ref _ComputerName, value); }
        }

        private string _UserID;
        public string UserID
        {
            get { return _UserID; }
            set { SetPropertyValue("UserID", ref _UserID, value); }
        }

        /// <summary>
        /// The display name is cached in its own persistent field, which UserName exposes through
        /// the alias.
        /// </summary>
        [Persistent("UserName")]
        private string userName;
        [PersistentAlias("userName")]
        public string UserName
        {
            get
            {
                // The name is resolved lazily, only when it is empty and a UserID exists. UserID
                // must parse as a Guid, or Guid.Parse throws. If no user has that key, null is
                // returned and the lookup repeats on the next read.
                if (String.IsNullOrEmpty(userName) && !String.IsNullOrEmpty(UserID))
                {
                    var user = this.Session.GetObjectByKey(SecuritySystem.UserType, Guid.Parse(UserID));
                    if (user != null)
                    {
                        userName = ReflectionHelper.GetObjectDisplayText(user);
                    }
                }
                return userName;
            }

            set { userName = value; }
        }


    }
}
