/*
 * Holds the single settings record for the import/export wizard. GetInstance returns the first
 * stored item, or creates, fills and saves one, so callers share it. On creation and on every
 * load, LoadTypes syncs the ImportExportType rows with the session's class dictionary. ItemsToAdd
 * collects each eligible class into classTypes and returns those with no row yet, then
 * ItemsToRemove picks rows whose resolved Type is not in classTypes so they can be deleted. The
 * DataSource choice hides the connection string for Excel or the file paths for SQL Server, and
 * the matching fields are required only for that source.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.ExpressApp.Editors;

using DevExpress.Persistent.Validation;
using MilaRix.Attributes;
using DevExpress.Xpo.Metadata;

namespace DorriTia.Models {
    /// <summary>
    /// Criteria compare the enum's numeric value: 0 is Excel, which hides the connection string;
    /// the next rule uses 1 for SQLServer and hides both file paths.
    /// </summary>
    [Appearance("DataSourceTypeExcel", 
    AppearanceItemType = "ViewItem", 
    Context = "DetailView", 
    Criteria = "DataSource == 0", 
    Visibility = ViewItemVisibility.Hide, 
    TargetItems = "DataSourceConnectionString")]
    [Appearance("DataSourceTypeSQL", 
        AppearanceItemType = "ViewItem", 
        Context = "DetailView", 
        Criteria = "DataSource == 1", 
        Visibility = ViewItemVisibility.Hide, 
        TargetItems = "FilePath,BinaryDataPath")]
    public class ImportExportWizardItem : BaseObject {
        /// <summary>
        /// Member order fixes the stored values used by the appearance and validation criteria
        /// (Excel = 0, SQLServer = 1), so reordering or inserting members changes which fields show
        /// and which are required.
        /// </summary>
        public enum DataSourceType {
            Excel,
            SQLServer
        }
        /// <summary>
        /// Filled only by ItemsToAdd and never cleared; it lives in memory for this instance, and
        /// ItemsToRemove gives correct results only after ItemsToAdd has run.
        /// </summary>
        private List<Type> classTypes = new List<Type>();
        public ImportExportWizardItem(Session session) : base(session) { }
        public static ImportExportWizardItem GetInstance(IObjectSpace space) {
            // A null criterion matches any item, so the first stored one is returned however many
            // exist.
            ImportExportWizardItem inst = space.FindObject<ImportExportWizardItem>(null);
            if (inst == null) {
                inst = space.CreateObject<ImportExportWizardItem>();
                // A new object is not loaded, so OnLoaded does not fire; the class list is filled
                // here before the first save so the wizard opens with every eligible class
                // included.
                inst.LoadTypes();
                inst.Save();
            }
            return inst;
        }

        /// <summary>
        /// ItemsToAdd must run before ItemsToRemove because it fills classTypes. New rows get the
        /// class caption, the full type name, the namespace prefix and Include set to true.
        /// </summary>
        private void LoadTypes() {
            foreach (XPClassInfo ci in ItemsToAdd()) {
                ImportExportType item = new ImportExportType(Session);
                item.Name = CaptionHelper.GetClassCaption(ci.ClassType.FullName);
                item.TypeName = ci.ClassType.FullName;
                // LastIndexOf finds the final dot, so Sales.Data.Customer yields Sales.Data; a
                // name with no dot gives -1 and Substring throws ArgumentOutOfRangeException.
                item.AssemblyName = ci.ClassType.FullName.Substring(0, ci.ClassType.FullName.LastIndexOf('.'));
                item.Include = true;
                this.ImportExportType.Add(item);
            }

            // Deletes rows for classes that are no longer eligible or whose type cannot be
            // resolved; classTypes never holds null, so a row whose Type resolves to null is
            // always removed.
            Session.Delete(ItemsToRemove());
        }
        /// <summary>
        /// Resyncs on every load, so classes added to or removed from the model show up without a
        /// separate update step.
        /// </summary>
        protected override void OnLoaded() {
            base.OnLoaded();
            LoadTypes();
        }
        protected List<ImportExportType> ItemsToRemove()
        {
            List<ImportExportType> itemsToRemove = new List<ImportExportType>();
            foreach (ImportExportType importExport in this.ImportExportType)
            {
                if (!this.classTypes.Contains(importExport.Type))
                {
                    itemsToRemove.Add(importExport);
                }
            }
            return itemsToRemove;
        }

        private List<XPClassInfo> ItemsToAdd()
        {
            List<XPClassInfo> itemsToAdd = new List<XPClassInfo>();
            foreach (XPClassInfo ci in Session.Dictionary.Classes)
            {
                // A class qualifies only if it has a runtime type, its full name does not start
                // with DevExpress.Exp, it is not abstract and it is persistent.
                bool allow = (ci.ClassType != null && !ci.ClassType.FullName.StartsWith("DevExpress.Exp") && !ci.IsAbstract && ci.IsPersistent);
                AllowBackupAttribute backupAttribute = ci.FindAttributeInfo(typeof(AllowBackupAttribute)) as AllowBackupAttribute;
                // A missing AllowBackup attribute counts as allowed; only an attribute whose Allow
                // is false excludes the class.
                allow &= backupAttribute == null || backupAttribute.Allow;
                if (allow)
                {
                    classTypes.Add(ci.ClassType);
                }
                // Existence is checked by full type name across the whole session, not just in
                // this item's collection, so a matching row owned elsewhere also prevents a
                // duplicate.
                if (allow && Session.FindObject<ImportExportType>(new BinaryOperator("TypeName", ci.ClassType.FullName)) == null)
                {
                    itemsToAdd.Add(ci);
                }
            }
            return itemsToAdd;
        }
        protected override void OnSaving() {

            base.OnSaving();
        }
        public override void AfterConstruction() {
            base.AfterConstruction();
            // New items default to importing from Excel. The connection string is prefilled from
            // the session's own data-layer connection, so a SQL Server source targets the current
            // database unless changed.
            Operation = ImportExportOperation.Import;
            DataSource = DataSourceType.Excel;
            DataSourceConnectionString = this.Session.DataLayer.Connection.ConnectionString;
        }

        public ImportExportOperation Operation {
            get { return (ImportExportOperation)GetPropertyValue("Operation"); }
            set { SetPropertyValue("Operation", value); }
        }
        private DataSourceType _DataSource;
        /// <summary>
        /// Posts each change at once so the appearance rules above re-evaluate and swap the visible
        /// fields while the view is open.
        /// </summary>
        [ImmediatePostData]
        public DataSourceType DataSource		
        {
            get { return _DataSource; }
            set { SetPropertyValue<DataSourceType>("DataSource", ref _DataSource, value); }
        }
        private string _DataSourceConnectionString;
      
        /// <summary>
        /// Required only when DataSource is 1 (SQLServer); Size 500 widens the column for long
        /// connection strings.
        /// </summary>
        [RuleRequiredField("ImportExportWizardItem_CS",DefaultContexts.Save, TargetCriteria = "DataSource = 1")]
        [Size(500)]
        public string DataSourceConnectionString
        {
            get { return _DataSourceConnectionString; }
            set { SetPropertyValue<string>("DataSourceConnectionString", ref _DataSourceConnectionString, value); }
        }

        /// <summary>
        /// Required only for the Excel source, matching the appearance rule that hides it for SQL
        /// Server.
        /// </summary>
        [RuleRequiredField("ImportExportWizardItem_FilePath",DefaultContexts.Save,TargetCriteria = "DataSource = 0")]
        public string FilePath {
            get { return (string)GetPropertyValue("FilePath"); }
            set { SetPropertyValue("FilePath", value); }
        }
     
        public DateTime LastRun
        {
            get { return GetPropertyValue<DateTime>("LastRun"); }
            set { SetPropertyValue<DateTime>("LastRun", value); }
        }

        [RuleRequiredField("ImportExportWizardItem_BinaryDataPath", DefaultContexts.Save, TargetCriteria = "DataSource = 0")]
        public string BinaryDataPath {
            get { return GetPropertyValue<string>("BinaryDataPath"); }
            set { SetPropertyValue<string>("BinaryDataPath", value); }
        }
        /// <summary>
        /// Aggregated makes the type rows part of this item, so they are deleted along with it.
        /// </summary>
        [Association("ImportExportWizardItem-ImportExportType", typeof(ImportExportType))]
        [Aggregated]
        public XPCollection<ImportExportType> ImportExportType 
        {
            get { return GetCollection<ImportExportType>("ImportExportType"); }
        }
    }
}
