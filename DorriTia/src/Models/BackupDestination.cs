/*
 * Persistent record describing where and how a backup is sent. Four text fields (name, address,
 * server backup location and its map) must be filled before the object can be saved. The other
 * properties hold optional settings: a backup utility path, an email address, whether to delete
 * the original backup, and a shutdown flag with a start and end time. The first four use the
 * framework's keyed property storage, while the rest keep private backing fields that
 * SetPropertyValue updates so change notification still fires.
 */
using System;
using MilaRix;
using MilaRix.Attributes;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

namespace DorriTia.Models {
    public class BackupDestination : BaseObject, IBackupDestination  {
        public BackupDestination(Session session)
            : base(session) {
        }

        /// <summary>
        /// The Save-context rule blocks committing the object while Name is null or empty; the
        /// three string properties below follow the same pattern with their own rule ids.
        /// </summary>
        [RuleRequiredField("BackupDestination_Name", DefaultContexts.Save)]
        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }

        [RuleRequiredField("BackupDestination_Address", DefaultContexts.Save)]
        public string Address
        {
            get { return GetPropertyValue<string>("Address"); }
            set { SetPropertyValue<string>("Address", value); }
        }

        [RuleRequiredField("BackupDestination_ServerBackupDestination", DefaultContexts.Save)]
        public string ServerBackupLocation
        {
            get { return GetPropertyValue<string>("ServerBackupLocation"); }
            set { SetPropertyValue<string>("ServerBackupLocation", value); }
        }

        [RuleRequiredField("BackupDestination_ServerBackupLocationMap", DefaultContexts.Save)]
        public string ServerBackupLocationMap
        {
            get { return GetPropertyValue<string>("ServerBackupLocationMap"); }
            set { SetPropertyValue<string>("ServerBackupLocationMap", value); }
        }

        private string _BackupUtilityProgramPath;
        public string BackupUtilityProgramPath		
        {
            get { return _BackupUtilityProgramPath; }
            set { SetPropertyValue<string>("BackupUtilityProgramPath", ref _BackupUtilityProgramPath, value); }
        }

        private string _EmailAddress;
        public string EmailAddress		
        {
            get { return _EmailAddress; }
            set { SetPropertyValue<string>("EmailAddress", ref _EmailAddress, value); }
        }

        /// <summary>
        /// Value-type backing fields start at their defaults (false here, DateTime.MinValue for the
        /// two times below), since nothing assigns them on construction.
        /// </summary>
        private bool _DeleteOriginalBackup;
        public bool DeleteOriginalBackup		
        {
            get { return _DeleteOriginalBackup; }
            set { SetPropertyValue<bool>("DeleteOriginalBackup", ref _DeleteOriginalBackup, value); }
        }

        private bool _ShutDownComputerWhenComplete;
        public bool ShutDownComputerWhenComplete
        {
            get { return _ShutDownComputerWhenComplete; }
            set { SetPropertyValue<bool>("ShutDownComputerWhenComplete", ref _ShutDownComputerWhenComplete, value); 
            }
        }

        private DateTime _ShutDownStartTime;
        public DateTime ShutDownStartTime
        {
            get { return _ShutDownStartTime; }
            set { SetPropertyValue<DateTime>("ShutDownStartTime", ref _ShutDownStartTime, value); }
        }

        private DateTime _ShutDownEndTime;
        public DateTime ShutDownEndTime
        {
            get { return _ShutDownEndTime; }
            set { SetPropertyValue<DateTime>("ShutDownEndTime", ref _ShutDownEndTime, value); }
        }

        /// <summary>
        /// Explicit implementation, reachable only through an IBackupDestination reference; it
        /// forwards to the Oid that BaseObject assigns, so code holding only the interface can
        /// still identify the record.
        /// </summary>
        Guid IBackupDestination.Oid
        {
            get { return Oid; }
        }
    }
}
