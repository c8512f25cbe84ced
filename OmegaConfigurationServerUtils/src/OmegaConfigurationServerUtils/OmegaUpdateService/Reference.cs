namespace OmegaConfigurationServerUtils.OmegaUpdateService {
    using System.Data.Services.Client;
    using System.Data.Services.Common;
    using System.ComponentModel;
    using System;
    
    
    /// <summary>
    /// There are no comments for AdminUser in the schema.
    /// </summary>
    [EntitySetAttribute("AdminUser")]
    [DataServiceKey("Oid")]
    public class AdminUser : INotifyPropertyChanged {
        
        /// <summary>
        /// Oid is the key named in DataServiceKey, so it must stay unique within the AdminUser set
        /// and match the service's key property name.
        /// </summary>
        private System.Guid _Oid;
        
        private System.Nullable<System.DateTime> _CreatedDate;
        
        private System.Nullable<System.DateTime> _LastModifiedDate;
        
        /// <summary>
        /// A null DeletedDate is the only state of this field that does not carry a deletion date;
        /// a deleted record is still an ordinary object here.
        /// </summary>
        private System.Nullable<System.DateTime> _DeletedDate;
        
        private string _UserName;
        
        /// <summary>
        /// Create a new AdminUser object.
        /// </summary>
        /// <param name="oid">Initial value of Oid.</param>
        public static AdminUser CreateAdminUser(System.Guid oid) {
            // Only the key is filled in; the dates and UserName stay null until set.
            AdminUser adminUser = new AdminUser();
            adminUser.Oid = oid;
            return adminUser;
        }
        /// <summary>
        /// There are no comments for Oid in the schema.
        /// </summary>
        public System.Guid Oid {
            get {
                return this._Oid;
            }
            set {
                // The key is stored and announced like any other property; the class itself never
                // blocks changing it after the object is tracked.
                this._Oid = value;
                this.OnPropertyChanged("Oid");
            }
        }
        /// <summary>
        /// There are no comments for CreatedDate in the schema.
        /// </summary>
        public System.Nullable<System.DateTime> CreatedDate {
            get {
                return this._CreatedDate;
            }
            set {
                // Every setter raises PropertyChanged even when the new value equals the old one,
                // so bound views refresh on each assignment.
                this._CreatedDate = value;
                this.OnPropertyChanged("CreatedDate");
            }
        }
        /// <summary>
        /// There are no comments for LastModifiedDate in the schema.
        /// </summary>
        public System.Nullable<System.DateTime> LastModifiedDate {
            get {
                return this._LastModifiedDate;
            }
            set {
                this._LastModifiedDate = value;
                this.OnPropertyChanged("LastModifiedDate");
            }
        }
        /// <summary>
        /// There are no comments for DeletedDate in the schema.
        /// </summary>
        public System.Nullable<System.DateTime> DeletedDate {
            get {
                return this._DeletedDate;
            }
            set {
                this._DeletedDate = value;
                this.OnPropertyChanged("DeletedDate");
            }
        }
        /// <summary>
        /// There are no comments for UserName in the schema.
        /// </summary>
        public string UserName {
            get {
                return this._UserName;
            }
            set {
                this._UserName = value;
                this.OnPropertyChanged("UserName");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raises the notification with the exact property name as a string; a renamed property
        /// whose string is not updated leaves bound views stale without any error.
        /// </summary>
        protected virtual void OnPropertyChanged(string property) {
            // The event is null when nothing is subscribed, so raising it unguarded would throw
            // NullReferenceException.
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
    /// <summary>
    /// There are no comments for ExternalClientSiteUpdateScript in the schema.
    /// </summary>
    [EntitySetAttribute("ExternalClientSiteUpdateScript")]
    [DataServiceKey("Oid")]
    public class ExternalClientSiteUpdateScript : INotifyPropertyChanged {
        
        private System.Guid _Oid;
        
        private System.Nullable<System.DateTime> _CreatedDate;
        
        private System.Nullable<System.DateTime> _LastModifiedDate;
        
        private System.Nullable<System.DateTime> _DeletedDate;
        
        /// <summary>
        /// Holds a reference to the related entity, not its key; assigning it here only updates
        /// this object and raises a notification.
        /// </summary>
        private ExternalUpdateScript _ExternalUpdateScript;
        
        /// <summary>
        /// May stay null when the link to the client site has not been loaded or set.
        /// </summary>
        private ExternalClientSite _ClientSite;
        
        /// <summary>
        /// Create a new ExternalClientSiteUpdateScript object.
        /// </summary>
        /// <param name="oid">Initial value of Oid.</param>
        public static ExternalClientSiteUpdateScript CreateExternalClientSiteUpdateScript(System.Guid oid) {
            // As with AdminUser, only the key is set; both links start null.
            ExternalClientSiteUpdateScript externalClientSiteUpdateScript = new ExternalClientSiteUpdateScript();
            externalClientSiteUpdateScript.Oid = oid;
            return externalClientSiteUpdateScript;
        }
        /// <summary>
        /// There are no comments for Oid in the schema.
        /// </summary>
        public System.Guid Oid {
            get {
                return this._Oid;
            }
            set {
                this._Oid = value;
                this.OnPropertyChanged("Oid");
            }
        }
        /// <summary>
        /// There are no comments for CreatedDate in the schema.
        /// </summary>
        public System.Nullable<System.DateTime> CreatedDate {
            get {
                return this._CreatedDate;
            }
            set {
                this._CreatedDate = value;
                this.OnPropertyChanged("CreatedDate");
            }
        }
        /// <summary>
        /// There are no comments for LastModifiedDate in the schema.
        /// </summary>
        public System.Nullable<System.DateTime> LastModifiedDate {
            get {
                return this._LastModifiedDate;
            }
            set {
                this._LastModifiedDate = value;
                this.OnPropertyChanged("LastModifiedDate");
            }
        }
        /// <summary>
        /// There are no comments for DeletedDate in the schema.
        /// </summary>
        public System.Nullable<System.DateTime> DeletedDate {
            get {
                return this._DeletedDate;
            }
            set {
                this._DeletedDate = value;
                this.OnPropertyChanged("DeletedDate");
            }
        }
        /// <summary>
        /// There are no comments for ExternalUpdateScript in the schema.
        /// </summary>
        public ExternalUpdateScript ExternalUpdateScript {
            get {
                return this._ExternalUpdateScript;
            }
            set {
                // Changing the reference does not by itself tell a DataServiceContext about the
                // new link; that needs a call on the context.
                this._ExternalUpdateScript = value;
                this.OnPropertyChanged("ExternalUpdateScript");
            }
        }
        /// <summary>
        /// There are no comments for ClientSite in the schema.
        /// </summary>
        public ExternalClientSite ClientSite {
            get {
                return this._ClientSite;
            }
            set {
                this._ClientSite = value;
                this.OnPropertyChanged("ClientSite");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Same notification rule as AdminUser: the string must match the property name or bound
        /// views miss the change.
        /// </summary>
        protected virtual void OnPropertyChanged(string property) {
            // Guards against raising the event with no subscribers.
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}
