/*
 * A persistent options record, reached through ApplicationOptions' generic GetInstance, that
 * stores the installed version number and a database id. Its properties call SetPropertyValue with
 * their backing fields, so XPO sees each change and raises property notifications.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using MilaRix.Models;

namespace OmegaConfigurationServerUtils.Models
{
    /// <summary>
    /// Single-instance record of the installed version and of the database's activation id.
    /// </summary>
    public class UpgradeVersionInfo : ApplicationOptions
    {
        private string _VersionNumber;
        private Guid _DatabaseID;
        public UpgradeVersionInfo(Session session) : base(session) { }

        public static UpgradeVersionInfo GetInstance(IObjectSpace space)
        {
            // A typed shortcut to the base class's GetInstance for this type.
            return GetInstance<UpgradeVersionInfo>(space);
        }

        public string VersionNumber
        {
            get { return _VersionNumber; }
            set { SetPropertyValue("VersionNumber", ref _VersionNumber, value); }
        }

        public Guid DatabaseID
        {
            get { return _DatabaseID; }
            set { SetPropertyValue("DatabaseID", ref _DatabaseID, value); }
        }
    }
}
