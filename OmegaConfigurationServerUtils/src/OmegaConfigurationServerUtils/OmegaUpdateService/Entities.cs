/*
 * Client-side entity types for the update service's data feed, one type per entity set, each keyed
 * by its Oid Guid. The data services client fills them from responses and sends them back when
 * changes are saved. Reference properties such as ClientSite, Product and ReportUpdate link one
 * entity to another. Nullable properties accept service values that may be missing. Together the
 * types cover sites and their configuration, licence files, products and product updates, report
 * updates, update scripts and site activations.
 */
namespace OmegaConfigurationServerUtils.OmegaUpdateService {
    using System.Data.Services.Common;

    /// <summary>
    /// EntitySetAttribute names the set the entity belongs to when the context tracks it, and
    /// DataServiceKey makes Oid its identity.
    /// </summary>
    [EntitySetAttribute("ExternalClientSite")]
    [DataServiceKey("Oid")]
    public class ExternalClientSite {
        public System.Guid Oid { get; set; }
        public string SiteID { get; set; }
        public ExternalClientSiteConfiguration Configuration { get; set; }
        /// <summary>
        /// Nullable, so a site may come back with no database id.
        /// </summary>
        public System.Guid? DatabaseID { get; set; }
        public bool? DevelopmentMode { get; set; }
        /// <summary>
        /// Starts as an empty collection, so a new site never has a null activation list.
        /// </summary>
        public System.Collections.ObjectModel.Collection<ExternalClientSiteActivation> ExternalClientSiteActivations { get; set; } = new System.Collections.ObjectModel.Collection<ExternalClientSiteActivation>();
    }

    [EntitySetAttribute("ExternalClientSiteConfiguration")]
    [DataServiceKey("Oid")]
    public class ExternalClientSiteConfiguration {
        public System.Guid Oid { get; set; }
        /// <summary>
        /// The configuration is carried as one opaque text value.
        /// </summary>
        public string Data { get; set; }
        public string LastUpdatedBy { get; set; }
    }

    [EntitySetAttribute("ExternalLicenseFile")]
    [DataServiceKey("Oid")]
    public class ExternalLicenseFile {
        public System.Guid Oid { get; set; }
        public ExternalClientSite ClientSite { get; set; }
        public System.DateTime? LastModifiedDate { get; set; }
        public string Data { get; set; }
    }

    [EntitySetAttribute("ExternalClientSiteReportUpdate")]
    [DataServiceKey("Oid")]
    public class ExternalClientSiteReportUpdate {
        public System.Guid Oid { get; set; }
        public ExternalClientSite ClientSite { get; set; }
        public System.DateTime? LastModifiedDate { get; set; }
        /// <summary>
        /// Points to the report update itself, so one report update can be linked to many sites
        /// through these records.
        /// </summary>
        public ExternalReportUpdate ReportUpdate { get; set; }
    }

    [EntitySetAttribute("ExternalReportUpdate")]
    [DataServiceKey("Oid")]
    public class ExternalReportUpdate {
        public System.Guid Oid { get; set; }
        public System.Guid? ReportID { get; set; }
        public string Data { get; set; }
        public System.DateTime? LastModifiedDate { get; set; }
        public string ReportFormat { get; set; }
    }

    [EntitySetAttribute("ExternalProduct")]
    [DataServiceKey("Oid")]
    public class ExternalProduct {
        public System.Guid Oid { get; set; }
        public string StaticID { get; set; }
    }

    [EntitySetAttribute("ExternalProductUpdate")]
    [DataServiceKey("Oid")]
    public class ExternalProductUpdate {
        public System.Guid Oid { get; set; }
        public ExternalProduct Product { get; set; }
        public string VersionNumber { get; set; }
        public System.DateTime? CreatedDate { get; set; }
        public string ClickOnceDownloadURL { get; set; }
        public string InstallerDownloadURL { get; set; }
        public string ChangeLog { get; set; }
    }

    [EntitySetAttribute("ExternalUpdateScript")]
    [DataServiceKey("Oid")]
    public class ExternalUpdateScript {
        public System.Guid Oid { get; set; }
        public System.DateTime? CreatedDate { get; set; }
        /// <summary>
        /// Nullable, so a script from the service may carry no order number.
        /// </summary>
        public int? Order { get; set; }
        /// <summary>
        /// A reference to a product update entity, not a version string.
        /// </summary>
        public ExternalProductUpdate MinimumVersion { get; set; }
        public string Data { get; set; }
        public string UpdateID { get; set; }
        public string Description { get; set; }
    }

    [EntitySetAttribute("ExternalClientSiteProductUpdate")]
    [DataServiceKey("Oid")]
    public class ExternalClientSiteProductUpdate {
        public System.Guid Oid { get; set; }
        public ExternalClientSite ClientSite { get; set; }
        public System.DateTime? LastModifiedDate { get; set; }
        /// <summary>
        /// Links a site to one product update, in the same way ExternalClientSiteReportUpdate links
        /// a site to a report update.
        /// </summary>
        public ExternalProductUpdate ProductUpdate { get; set; }
    }

    [EntitySetAttribute("ExternalClientSiteActivation")]
    [DataServiceKey("Oid")]
    public class ExternalClientSiteActivation {
        public System.Guid Oid { get; set; }
        public ExternalClientSite ClientSite { get; set; }
        /// <summary>
        /// Unlike the other dates, not nullable, so an activation always has a date; a new one
        /// holds DateTime.MinValue until it is set.
        /// </summary>
        public System.DateTime ActivationDate { get; set; }
        public string VersionNumber { get; set; }
        public string ComputerName { get; set; }
        public string InternalIP { get; set; }
    }
}
