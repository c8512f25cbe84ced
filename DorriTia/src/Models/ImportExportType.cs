/*
 * Stores one row of the import/export wizard's class list. Each row holds a class's display name,
 * the namespace part of its type name, the full type name, an Include flag and an optional filter
 * criterion. It belongs to one ImportExportWizardItem through a two-sided association. The wizard
 * item creates and deletes these rows, and Type turns the stored name back into a runtime Type.
 * The AllowBackup(false) mark makes the wizard's class scan skip this class itself.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using MilaRix.Attributes;

namespace DorriTia.Models
{
    [AllowBackup(false)]
    public class ImportExportType : BaseObject	
    {
        private string _AssemblyName;

        public ImportExportType(Session session) : base(session) { }

        protected override void OnSaving()
        {
            base.OnSaving();
            
        }

        public string Name
        {
            get { return (string)GetPropertyValue("Name"); }
            set { SetPropertyValue("Name", value); }
        }

        /// <summary>
        /// Filled by the wizard with everything before the last dot of the full type name, e.g.
        /// Sales.Data.Customer gives Sales.Data; 512 widens the column for long namespaces.
        /// </summary>
        [SizeAttribute(512)]
        public string AssemblyName		
        {
            get { return _AssemblyName; }
            set { SetPropertyValue<string>("AssemblyName", ref _AssemblyName, value); }
        }

        public bool Include
        {
            // Convert.ToBoolean maps an unset (null) stored value to false, so a row never saved
            // with a flag reads as excluded.
            get { return Convert.ToBoolean(GetPropertyValue("Include")); }
            set { SetPropertyValue("Include", value); }
        }
        [VisibleInListView(false), VisibleInLookupListView(false)]
        [DevExpress.ExpressApp.Editors.CriteriaOptions("Type")]
        public string Criterion {
            get { return GetPropertyValue<string>("Criterion"); }
            set { SetPropertyValue<string>("Criterion", value); }
        }

        [Browsable(false)]
        public string TypeName
        {
            get { return (string)GetPropertyValue("TypeName"); }
            set { SetPropertyValue("TypeName", value); }
        }
        [Browsable(false), NonPersistent()]
        public Type Type
        {
            get
            {
                try
                {
                    // A null TypeName yields null without a lookup; if the lookup throws, the
                    // error is logged and null is returned as well, so callers must expect null.
                    return TypeName == null ? null : ReflectionHelper.GetType(TypeName);
                }
                catch (Exception ex)
                {
                    Tracing.Tracer.LogError(ex);
                    return null;
                }
            }
        }

        /// <summary>
        /// Backing field for the many-side of the association whose one-side is
        /// ImportExportWizardItem.ImportExportType; setting it moves the row between items'
        /// collections.
        /// </summary>
        ImportExportWizardItem item;
        [Association("ImportExportWizardItem-ImportExportType", typeof(ImportExportWizardItem))]
        public ImportExportWizardItem Item
        {
            get { return item; }
            set { SetPropertyValue<ImportExportWizardItem>("Item", ref item, value); }
        }


    }
}
