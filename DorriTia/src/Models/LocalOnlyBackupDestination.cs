/*
 * Persistent record for a backup destination that stores a name, a server backup location and its
 * map, a backup utility path and a maximum backup count. Like BackupDestination, it exposes its
 * key through IBackupDestination. Unlike BackupDestination, it has no address, email or shutdown
 * settings and no required-field rules, so any field may be saved empty.
 */
using System;
using DevExpress.Xpo;
using MilaRix;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Data.Filtering;


namespace DorriTia.Models {
    public class LocalOnlyBackupDestination : BaseObject, IBackupDestination  {
        public LocalOnlyBackupDestination(Session session)
            : base(session) {
        }
        public override void AfterConstruction() 
        {       
            base.AfterConstruction();
        }

        private string _Name;		
        public string Name
        {
            get { return _Name; }
            set { SetPropertyValue<string>("Name", ref _Name, value); }
        }

        private string _ServerBackupLocation;				
        public string ServerBackupLocation
        {
            get { return _ServerBackupLocation; }
            set { SetPropertyValue<string>("ServerBackupLocation", ref _ServerBackupLocation, value); }
        }

        private string _ServerBackupLocationMap;		
        public string ServerBackupLocationMap		
        {
            get { return _ServerBackupLocationMap; }
            set { SetPropertyValue<string>("ServerBackupLocationMap", ref _ServerBackupLocationMap, value); }
        }

        private string _BackupUtilityProgramPath;		
        public string BackupUtilityProgramPath		
        {
            get { return _BackupUtilityProgramPath; }
            set { SetPropertyValue<string>("BackupUtilityProgramPath", ref _BackupUtilityProgramPath, value); }
        }

        /// <summary>
        /// Starts at 0 because AfterConstruction assigns nothing beyond the base behaviour.
        /// </summary>
        private int _MaxBackupCount;		
        public int MaxBackupCount
        {
            get { return _MaxBackupCount; }
            set { SetPropertyValue<int>("MaxBackupCount", ref _MaxBackupCount, value); }
        }

       

        /// <summary>
        /// Explicit implementation, reachable only through an IBackupDestination reference; it
        /// returns the BaseObject key.
        /// </summary>
        Guid IBackupDestination.Oid
        {
            get { return Oid; }
        }
    }
}
