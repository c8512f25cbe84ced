namespace OmegaConfigurationServerUtils.OmegaUpdateService {
    using System.Data.Services.Client;
    using System.Data.Services.Common;
    using System.ComponentModel;
    using System;
    
    [EntitySetAttribute("ExternalClientSite")]
    [DataServiceKey("Oid")]
    public class ExternalClientSite : INotifyPropertyChanged {
        
        private System.Guid _Oid;
        
        private string _SiteID;
        
        private ExternalClientSiteConfiguration _Configuration;
        
        private System.Nullable<System.Guid> _DatabaseID;
        
        private System.Nullable<bool> _DevelopmentMode;
        
        private System.Collections.ObjectModel.Collection<ExternalClientSiteActivation> _ExternalClientSiteActivations = new System.Collections.ObjectModel.Collection<ExternalClientSiteActivation>();
        
        public System.Guid Oid {
            get {
                return this._Oid;
            }
            set {
                this._Oid = value;
                this.OnPropertyChanged("Oid");
            }
        }
        public string SiteID {
            get {
                return this._SiteID;
            }
            set {
                this._SiteID = value;
                this.OnPropertyChanged("SiteID");
            }
        }
        public ExternalClientSiteConfiguration Configuration {
            get {
                return this._Configuration;
            }
            set {
                this._Configuration = value;
                this.OnPropertyChanged("Configuration");
            }
        }
        public System.Nullable<System.Guid> DatabaseID {
            get {
                return this._DatabaseID;
            }
            set {
                this._DatabaseID = value;
                this.OnPropertyChanged("DatabaseID");
            }
        }
        public System.Nullable<bool> DevelopmentMode {
            get {
                return this._DevelopmentMode;
            }
            set {
                this._DevelopmentMode = value;
                this.OnPropertyChanged("DevelopmentMode");
            }
        }
        public System.Collections.ObjectModel.Collection<ExternalClientSiteActivation> ExternalClientSiteActivations {
            get {
                return this._ExternalClientSiteActivations;
            }
            set {
                this._ExternalClientSiteActivations = value;
                this.OnPropertyChanged("ExternalClientSiteActivations");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string property) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
    
    [EntitySetAttribute("ExternalClientSiteConfiguration")]
    [DataServiceKey("Oid")]
    public class ExternalClientSiteConfiguration : INotifyPropertyChanged {
        
        private System.Guid _Oid;
        
        private string _Data;
        
        private string _LastUpdatedBy;
        
        public System.Guid Oid {
            get {
                return this._Oid;
            }
            set {
                this._Oid = value;
                this.OnPropertyChanged("Oid");
            }
        }
        public string Data {
            get {
                return this._Data;
            }
            set {
                this._Data = value;
                this.OnPropertyChanged("Data");
            }
        }
        public string LastUpdatedBy {
            get {
                return this._LastUpdatedBy;
            }
            set {
                this._LastUpdatedBy = value;
                this.OnPropertyChanged("LastUpdatedBy");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string property) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
    
    [EntitySetAttribute("ExternalLicenseFile")]
    [DataServiceKey("Oid")]
    public class ExternalLicenseFile : INotifyPropertyChanged {
        
        private System.Guid _Oid;
        
        private ExternalClientSite _ClientSite;
        
        private System.Nullable<System.DateTime> _LastModifiedDate;
        
        private string _Data;
        
        public System.Guid Oid {
            get {
                return this._Oid;
            }
            set {
                this._Oid = value;
                this.OnPropertyChanged("Oid");
            }
        }
        public ExternalClientSite ClientSite {
            get {
                return this._ClientSite;
            }
            set {
                this._ClientSite = value;
                this.OnPropertyChanged("ClientSite");
            }
        }
        public System.Nullable<System.DateTime> LastModifiedDate {
            get {
                return this._LastModifiedDate;
            }
            set {
                this._LastModifiedDate = value;
                this.OnPropertyChanged("LastModifiedDate");
            }
        }
        public string Data {
            get {
                return this._Data;
            }
            set {
                this._Data = value;
                this.OnPropertyChanged("Data");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string property) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
    
    [EntitySetAttribute("ExternalClientSiteReportUpdate")]
    [DataServiceKey("Oid")]
    public class ExternalClientSiteReportUpdate : INotifyPropertyChanged {
        
        private System.Guid _Oid;
        
        private ExternalClientSite _ClientSite;
        
        private System.Nullable<System.DateTime> _LastModifiedDate;
        
        private ExternalReportUpdate _ReportUpdate;
        
        public System.Guid Oid {
            get {
                return this._Oid;
            }
            set {
                this._Oid = value;
                this.OnPropertyChanged("Oid");
            }
        }
        public ExternalClientSite ClientSite {
            get {
                return this._ClientSite;
            }
            set {
                this._ClientSite = value;
                this.OnPropertyChanged("ClientSite");
            }
        }
        public System.Nullable<System.DateTime> LastModifiedDate {
            get {
                return this._LastModifiedDate;
            }
            set {
                this._LastModifiedDate = value;
                this.OnPropertyChanged("LastModifiedDate");
            }
        }
        public ExternalReportUpdate ReportUpdate {
            get {
                return this._ReportUpdate;
            }
            set {
                this._ReportUpdate = value;
                this.OnPropertyChanged("ReportUpdate");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string property) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
    
    [EntitySetAttribute("ExternalReportUpdate")]
    [DataServiceKey("Oid")]
    public class ExternalReportUpdate : INotifyPropertyChanged {
        
        private System.Guid _Oid;
        
        private System.Nullable<System.Guid> _ReportID;
        
        private string _Data;
        
        private System.Nullable<System.DateTime> _LastModifiedDate;
        
        private string _ReportFormat;
        
        public System.Guid Oid {
            get {
                return this._Oid;
            }
            set {
                this._Oid = value;
                this.OnPropertyChanged("Oid");
            }
        }
        public System.Nullable<System.Guid> ReportID {
            get {
                return this._ReportID;
            }
            set {
                this._ReportID = value;
                this.OnPropertyChanged("ReportID");
            }
        }
        public string Data {
            get {
                return this._Data;
            }
            set {
                this._Data = value;
                this.OnPropertyChanged("Data");
            }
        }
        public System.Nullable<System.DateTime> LastModifiedDate {
            get {
                return this._LastModifiedDate;
            }
            set {
                this._LastModifiedDate = value;
                this.OnPropertyChanged("LastModifiedDate");
            }
        }
        public string ReportFormat {
            get {
                return this._ReportFormat;
            }
            set {
                this._ReportFormat = value;
                this.OnPropertyChanged("ReportFormat");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string property) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
    
    [EntitySetAttribute("ExternalProduct")]
    [DataServiceKey("Oid")]
    public class ExternalProduct : INotifyPropertyChanged {
        
        private System.Guid _Oid;
        
        private string _StaticID;
        
        public System.Guid Oid {
            get {
                return this._Oid;
            }
            set {
                this._Oid = value;
                this.OnPropertyChanged("Oid");
            }
        }
        public string StaticID {
            get {
                return this._StaticID;
            }
            set {
                this._StaticID = value;
                this.OnPropertyChanged("StaticID");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string property) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
    
    [EntitySetAttribute("ExternalProductUpdate")]
    [DataServiceKey("Oid")]
    public class ExternalProductUpdate : INotifyPropertyChanged {
        
        private System.Guid _Oid;
        
        private ExternalProduct _Product;
        
        private string _VersionNumber;
        
        private System.Nullable<System.DateTime> _CreatedDate;
        
        private string _ClickOnceDownloadURL;
        
        private string _InstallerDownloadURL;
        
        private string _ChangeLog;
        
        public System.Guid Oid {
            get {
                return this._Oid;
            }
            set {
                this._Oid = value;
                this.OnPropertyChanged("Oid");
            }
        }
        public ExternalProduct Product {
            get {
                return this._Product;
            }
            set {
                this._Product = value;
                this.OnPropertyChanged("Product");
            }
        }
        public string VersionNumber {
            get {
                return this._VersionNumber;
            }
            set {
                this._VersionNumber = value;
                this.OnPropertyChanged("VersionNumber");
            }
        }
        public System.Nullable<System.DateTime> CreatedDate {
            get {
                return this._CreatedDate;
            }
            set {
                this._CreatedDate = value;
                this.OnPropertyChanged("CreatedDate");
            }
        }
        public string ClickOnceDownloadURL {
            get {
                return this._ClickOnceDownloadURL;
            }
            set {
                this._ClickOnceDownloadURL = value;
                this.OnPropertyChanged("ClickOnceDownloadURL");
            }
        }
        public string InstallerDownloadURL {
            get {
                return this._InstallerDownloadURL;
            }
            set {
                this._InstallerDownloadURL = value;
                this.OnPropertyChanged("InstallerDownloadURL");
            }
        }
        public string ChangeLog {
            get {
                return this._ChangeLog;
            }
            set {
                this._ChangeLog = value;
                this.OnPropertyChanged("ChangeLog");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string property) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
    
    [EntitySetAttribute("ExternalUpdateScript")]
    [DataServiceKey("Oid")]
    public class ExternalUpdateScript : INotifyPropertyChanged {
        
        private System.Guid _Oid;
        
        private System.Nullable<System.DateTime> _CreatedDate;
        
        private System.Nullable<int> _Order;
        
        private ExternalProductUpdate _MinimumVersion;
        
        private string _Data;
        
        private string _UpdateID;
        
        private string _Description;
        
        public System.Guid Oid {
            get {
                return this._Oid;
            }
            set {
                this._Oid = value;
                this.OnPropertyChanged("Oid");
            }
        }
        public System.Nullable<System.DateTime> CreatedDate {
            get {
                return this._CreatedDate;
            }
            set {
                this._CreatedDate = value;
                this.OnPropertyChanged("CreatedDate");
            }
        }
        public System.Nullable<int> Order {
            get {
                return this._Order;
            }
            set {
                this._Order = value;
                this.OnPropertyChanged("Order");
            }
        }
        public ExternalProductUpdate MinimumVersion {
            get {
                return this._MinimumVersion;
            }
            set {
                this._MinimumVersion = value;
                this.OnPropertyChanged("MinimumVersion");
            }
        }
        public string Data {
            get {
                return this._Data;
            }
            set {
                this._Data = value;
                this.OnPropertyChanged("Data");
            }
        }
        public string UpdateID {
            get {
                return this._UpdateID;
            }
            set {
                this._UpdateID = value;
                this.OnPropertyChanged("UpdateID");
            }
        }
        public string Description {
            get {
                return this._Description;
            }
            set {
                this._Description = value;
                this.OnPropertyChanged("Description");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string property) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
    
    [EntitySetAttribute("ExternalClientSiteProductUpdate")]
    [DataServiceKey("Oid")]
    public class ExternalClientSiteProductUpdate : INotifyPropertyChanged {
        
        private System.Guid _Oid;
        
        private ExternalClientSite _ClientSite;
        
        private System.Nullable<System.DateTime> _LastModifiedDate;
        
        private ExternalProductUpdate _ProductUpdate;
        
        public System.Guid Oid {
            get {
                return this._Oid;
            }
            set {
                this._Oid = value;
                this.OnPropertyChanged("Oid");
            }
        }
        public ExternalClientSite ClientSite {
            get {
                return this._ClientSite;
            }
            set {
                this._ClientSite = value;
                this.OnPropertyChanged("ClientSite");
            }
        }
        public System.Nullable<System.DateTime> LastModifiedDate {
            get {
                return this._LastModifiedDate;
            }
            set {
                this._LastModifiedDate = value;
                this.OnPropertyChanged("LastModifiedDate");
            }
        }
        public ExternalProductUpdate ProductUpdate {
            get {
                return this._ProductUpdate;
            }
            set {
                this._ProductUpdate = value;
                this.OnPropertyChanged("ProductUpdate");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string property) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
    
    [EntitySetAttribute("ExternalClientSiteActivation")]
    [DataServiceKey("Oid")]
    public class ExternalClientSiteActivation : INotifyPropertyChanged {
        
        private System.Guid _Oid;
        
        private ExternalClientSite _ClientSite;
        
        private System.DateTime _ActivationDate;
        
        private string _VersionNumber;
        
        private string _ComputerName;
        
        private string _InternalIP;
        
        public System.Guid Oid {
            get {
                return this._Oid;
            }
            set {
                this._Oid = value;
                this.OnPropertyChanged("Oid");
            }
        }
        public ExternalClientSite ClientSite {
            get {
                return this._ClientSite;
            }
            set {
                this._ClientSite = value;
                this.OnPropertyChanged("ClientSite");
            }
        }
        public System.DateTime ActivationDate {
            get {
                return this._ActivationDate;
            }
            set {
                this._ActivationDate = value;
                this.OnPropertyChanged("ActivationDate");
            }
        }
        public string VersionNumber {
            get {
                return this._VersionNumber;
            }
            set {
                this._VersionNumber = value;
                this.OnPropertyChanged("VersionNumber");
            }
        }
        public string ComputerName {
            get {
                return this._ComputerName;
            }
            set {
                this._ComputerName = value;
                this.OnPropertyChanged("ComputerName");
            }
        }
        public string InternalIP {
            get {
                return this._InternalIP;
            }
            set {
                this._InternalIP = value;
                this.OnPropertyChanged("InternalIP");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        protected virtual void OnPropertyChanged(string property) {
            if ((this.PropertyChanged != null)) {
                this.PropertyChanged(this, new PropertyChangedEventArgs(property));
            }
        }
    }
}
