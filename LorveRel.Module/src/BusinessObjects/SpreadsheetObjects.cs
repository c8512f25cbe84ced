/*
 * Defines the XPO-persisted records behind spreadsheet reports. A SpreadsheetReport holds the
 * spreadsheet bytes, version and date metadata and a SpreadsheetCategory, and it owns its
 * SpreadsheetReportParameter rows through the "SpreadsheetReport-Parameters" association. The
 * report keeps some state current by itself: OnChanged refreshes ModifiedDate when Data changes,
 * IncreaseVersionNumber moves the version and both dates together, and OnSaving gives a report its
 * ReportID on first save. A parameter gets a default SortOrder when it is attached to a report. A
 * parameter typed Other must carry binding details before validation passes.
 */
namespace LorveRel.Module.BusinessObjects
{
   using System;
   using System.ComponentModel;
   using System.Deployment.Application;
   using System.Windows.Forms;
   using System.Xml.Serialization;
   using DevExpress.ExpressApp;
   using DevExpress.ExpressApp.Editors;
   using DevExpress.ExpressApp.Utils;
   using DevExpress.ExpressApp.Xpo;
   using DevExpress.Persistent.Base;
   using DevExpress.Persistent.BaseImpl;
   using DevExpress.Persistent.Validation;
   using DevExpress.Xpo;
   using MilaRix.Enumerations;
   using MilaRix.Interfaces;

   /// <summary>
   /// Spreadsheet report whose content is held in Data, with a version number, category and typed
   /// parameters.
   /// </summary>
   [NavigationItem(true), ImageName("BO_Report"), VisibleInReports(true)]
   public class SpreadsheetReport : BaseObject, IReporting
   {
      public SpreadsheetReport(Session session) : base(session) { }
      /// <summary>
      /// XPO runs AfterConstruction only for objects newly created in code, not for ones loaded
      /// from the database, so these defaults never overwrite stored values.
      /// </summary>
      public override void AfterConstruction()
      {
         base.AfterConstruction();
         
         // ReportID starts empty, and OnSaving assigns a new Guid on the first save, so a saved
         // report always has a non-empty ID.
         this.ReportID = Guid.Empty;
         this.Favorite = ReportFavorite.NotSet;
      }

      private string _Name;
      /// <summary>
      /// Validation blocks a save when Name is empty or when another report already uses the same
      /// Name.
      /// </summary>
      [RuleUniqueValue(), RuleRequiredField()]
      public string Name
      {
         get { return _Name; }
         set { SetPropertyValue<string>("Name", ref _Name, value); }
      }

      /// <summary>
      /// Delayed: the bytes are loaded only when Data is read, so listing reports does not fetch
      /// the spreadsheet content.
      /// </summary>
      [Delayed()]
      [Browsable(false)]
      public byte[] Data
      {
         get { return GetDelayedPropertyValue<byte[]>("Data"); }
         set { SetDelayedPropertyValue<byte[]>("Data", value); }
      }

      /// <summary>
      /// Calling base first keeps XPO's own change handling ahead of this check. Setting
      /// ModifiedDate comes back into OnChanged under its own property name, which the Data test
      /// ignores, so it does not recurse.
      /// </summary>
      protected override void OnChanged(String propertyName, Object oldValue, Object newValue)
      {
         base.OnChanged(propertyName, oldValue, newValue);
         // Data changes outside load and save update ModifiedDate. For byte arrays, != compares
         // references, so assigning a new array with the same content still counts as a change.
         if (propertyName == "Data" && !IsLoading && !IsSaving && oldValue != newValue)
         {
            ModifiedDate = DateTime.Now;
         }
      }

      /// <summary>
      /// Aggregated: the parameters are deleted together with the report.
      /// </summary>
      [Aggregated]
      [Association("SpreadsheetReport-Parameters", typeof(SpreadsheetReportParameter))]
      public XPCollection<SpreadsheetReportParameter> Parameters
      {
         // Both ends use the same association name, so XPO keeps them in step: adding a parameter
         // here sets its SpreadsheetReport, and setting that property puts it in this collection.
         get { return GetCollection<SpreadsheetReportParameter>("Parameters"); }
      }

      private ReportFavorite _Favorite;
      public ReportFavorite Favorite
      {
         get { return _Favorite; }
         set { SetPropertyValue<ReportFavorite>("Favorite", ref _Favorite, value); }
      }

      private DateTime _DeletedDate;
      [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
      public DateTime DeletedDate
      {
         get { return _DeletedDate; }
         set { SetPropertyValue<DateTime>("DeletedDate", ref _DeletedDate, value); }
      }

      private DateTime _ModifiedDate;
      public DateTime ModifiedDate
      {
         get { return _ModifiedDate; }
         set { SetPropertyValue<DateTime>("ModifiedDate", ref _ModifiedDate, value); }
      }

      /// <summary>
      /// A dot-separated version string that IncreaseVersionNumber compares with the running
      /// application's version and bumps.
      /// </summary>
      private string _VersionNumber;
      public string VersionNumber
      {
         get { return _VersionNumber; }
         set { SetPropertyValue<string>("VersionNumber", ref _VersionNumber, value); }
      }
      private DateTime _VersionDate;
      public DateTime VersionDate
      {
         get { return _VersionDate; }
         set { SetPropertyValue<DateTime>("VersionDate", ref _VersionDate, value); }
      }

      private Guid _ReportID;
      [Browsable(false)]
      public Guid ReportID
      {
         get { return _ReportID; }
         set { SetPropertyValue<Guid>("ReportID", ref _ReportID, value); }
      }

      private bool _UpdateOnly;
      [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
      public bool UpdateOnly
      {
          get { return _UpdateOnly; }
          set { SetPropertyValue<bool>("UpdateOnly", ref _UpdateOnly, value); }
      }

      private SpreadsheetCategory _Category;
      public SpreadsheetCategory Category
      {
         get { return _Category; }
         set { SetPropertyValue<SpreadsheetCategory>("Category", ref _Category, value); }
      }

      private string _Description;
      [VisibleInListView(false), VisibleInLookupListView(false)]
      [Size(SizeAttribute.Unlimited)]
      public string Description
      {
         get { return _Description; }
         set { SetPropertyValue<string>("Description", ref _Description, value); }
      }

      public void IncreaseVersionNumber()
      {
         string currentVersion = string.Empty;

         // A ClickOnce-deployed copy reports its deployment version. Otherwise the Windows Forms
         // product version string of the running application is used.
         if (ApplicationDeployment.IsNetworkDeployed)
         {
            currentVersion = ApplicationDeployment.CurrentDeployment.CurrentVersion.ToString();
         }
         else
         {
            currentVersion = Application.ProductVersion;
         }

         if (string.IsNullOrEmpty(this.VersionNumber))
         {
            this.VersionNumber = currentVersion;
         }
         else
         {
            // A version without a dot or with a non-numeric last part throws here. The error is
            // swallowed and VersionNumber stays unchanged, but the dates below are still updated.
            try
            {
               // Everything before the last dot is compared. If either string has no dot,
               // LastIndexOf gives -1 and Substring(0, -1) throws, which lands in the empty catch.
               if (currentVersion.Substring(0, currentVersion.LastIndexOf('.')) == VersionNumber.Substring(0, VersionNumber.LastIndexOf('.')))
               {
                  int currentIncrement = Convert.ToInt32(VersionNumber.Substring(VersionNumber.LastIndexOf('.') + 1));
                  // Only the last part is rebuilt, and the prefix comes from VersionNumber. A last
                  // part of "07" converts to 7 and comes back as "8".
                  VersionNumber = VersionNumber.Substring(0, VersionNumber.LastIndexOf('.')) + "." + (currentIncrement + 1);
               }
               else
               {
                  VersionNumber = currentVersion;
               }
            }
            catch
            {
            }
         }

         // VersionDate and ModifiedDate get the same instant.
         this.VersionDate = DateTime.Now;
         this.ModifiedDate = VersionDate;
      }

      /// <summary>
      /// The ID is assigned before base.OnSaving runs, inside the same save, so a new report is
      /// stored with its ID already set.
      /// </summary>
      protected override void OnSaving()
      {
         if (this.ReportID == Guid.Empty)
         {
            this.ReportID = System.Guid.NewGuid();
         }

         base.OnSaving();
      }
   }

   /// <summary>
   /// Lookups and references show a category by its Name. The index speeds up searches on Name and
   /// the uniqueness check.
   /// </summary>
   [DefaultProperty("Name")]
   public class SpreadsheetCategory : BaseObject
   {
      private string _Name;
      [RuleUniqueValue(), RuleRequiredField()]
      [Indexed()]
      public string Name
      {
         get { return _Name; }
         set { SetPropertyValue<string>("Name", ref _Name, value); }
      }

      public SpreadsheetCategory(Session session) : base(session) { }

      public override void AfterConstruction()
      {
         base.AfterConstruction();
      }
   } 

   /// <summary>
   /// Only Other (99) requires ObjectType, DisplayMember and ValueMember; all other types pass with
   /// them empty. Any new type must stay below 99 to keep that exemption.
   /// </summary>
   [RuleCriteria("ParameterType < 99 OR (ParameterType = 99 AND ObjectType is not null AND DisplayMember is not null AND ValueMember is not null)", 
                CustomMessageTemplate = "You must add binding details when using 'Other' as the parameter type",
                UsedProperties = "ObjectType,DisplayMember,ValueMember",
                SkipNullOrEmptyValues = false)]
   public class SpreadsheetReportParameter : BaseObject, ICustomTypeDescriptor
   {
      public SpreadsheetReportParameter(Session session) : base(session) { }
      public override void AfterConstruction()
      {
         base.AfterConstruction();
      }

      private string _Name;
      [RuleRequiredField()]
      [Description("The identifier used in the GetParameter function")]
      [Category("Parameter Details")]
      public string Name
      {
         get { return _Name; }
         set { SetPropertyValue<string>("Name", ref _Name, value); }
      }

      
      private string _Description;
      [Category("Parameter Details")]
      [Description("The text displayed in the parameters panel")]
      public string Description
      {
         get { return _Description; }
         set { SetPropertyValue<string>("Description", ref _Description, value); }
      }

      /// <summary>
      /// Stored as integers, so changing the order or the explicit 99 changes the meaning of saved
      /// parameters and breaks the rule above.
      /// </summary>
      public enum SpreadsheetReportParameterType
      {
         String,
         Integer,
         DateTime,
         Boolean,
         Decimal,
         PredefinedList,
         Other = 99
      }

      /// <summary>
      /// ImmediatePostData writes the new type to the object as soon as the editor changes, not
      /// when focus leaves. The view and the Other rule therefore see the new value at once.
      /// </summary>
      private SpreadsheetReportParameterType _ParameterType;
      [Category("Parameter Details")]
      [Description("The type of parameter you are creating")]
      [ImmediatePostData()]
      public SpreadsheetReportParameterType ParameterType
      {
         get { return _ParameterType; }
         set { SetPropertyValue<SpreadsheetReportParameterType>("ParameterType", ref _ParameterType, value); }
      }

      /// <summary>
      /// XPO cannot store a Type column directly, so the converter persists it as a string.
      /// XmlIgnore keeps XmlSerializer away from this property.
      /// </summary>
      private Type _ObjectType;
      [Description("The object type you want to bind to")]
      [ValueConverter(typeof(TypeToStringConverter)), XmlIgnore()]
      [Category("Object Binding")]
      public Type ObjectType
      {
         get { return _ObjectType; }
         set { SetPropertyValue<Type>("ObjectType", ref _ObjectType, value); }
      }

      private string _DisplayMember;
      [Category("Object Binding")]
      [Description("The field to display when selecting an Object")]
      public string DisplayMember
      {
         get { return _DisplayMember; }
         set { SetPropertyValue<string>("DisplayMember", ref _DisplayMember, value); }
      }

      private string _ValueMember;
      [Description("The field to bind to when running the query")]
      [Category("Object Binding")]
      public string ValueMember
      {
         get { return _ValueMember; }
         set { SetPropertyValue<string>("ValueMember", ref _ValueMember, value); }
      }

      /// <summary>
      /// Unlimited size lets the semicolon-separated list grow past the default string column
      /// length.
      /// </summary>
      private string _CustomValues;
      [Category("Object Binding")]
      [Description("A custom list of value separated by a semicolon")]
      [Size(SizeAttribute.Unlimited)]
      public string CustomValues
      {
          get { return _CustomValues; }
          set { SetPropertyValue<string>("CustomValues", ref _CustomValues, value); }
      }

      /// <summary>
      /// A value of 0 marks a parameter with no order yet. The SpreadsheetReport setter replaces it
      /// with a default.
      /// </summary>
      private int _SortOrder;
      public int SortOrder
      {
          get { return _SortOrder; }
          set { SetPropertyValue<int>("SortOrder", ref _SortOrder, value); }
      }

      /// <summary>
      /// ReadOnly hides this reference from editing in property grids and views. The owner changes
      /// through the association, for example by adding the parameter to a report's Parameters.
      /// </summary>
      [Association("SpreadsheetReport-Parameters", typeof(SpreadsheetReport)), ReadOnly(true)]
      public SpreadsheetReport SpreadsheetReport
      {
         // No backing field is needed because XPO keeps the value itself, and SetPropertyValue
         // raises the change notification.
         get { return GetPropertyValue<SpreadsheetReport>("SpreadsheetReport"); }
         set
         {
            SetPropertyValue<SpreadsheetReport>("SpreadsheetReport", value);

            // Only a parameter still at SortOrder 0 gets a default, and only outside load or save.
            // The count is read after the association is set. Example: a report with 2 parameters
            // gives 30, leaving steps of 10.
            if (!IsSaving && !IsLoading && this.SortOrder == 0 && value != null)
            {
               this.SortOrder = (value.Parameters.Count * 10) + 10;
            }
         }
      }

      #region ICustomTypeDescriptor Members

      /// <summary>
      /// Every member passes true for noCustomTypeDesc, so TypeDescriptor describes this object by
      /// plain reflection instead of calling back into these methods, which would loop forever.
      /// </summary>
      AttributeCollection ICustomTypeDescriptor.GetAttributes() { return TypeDescriptor.GetAttributes(this, true); }
      string ICustomTypeDescriptor.GetClassName() { return TypeDescriptor.GetClassName(this, true); }
      string ICustomTypeDescriptor.GetComponentName() { return TypeDescriptor.GetComponentName(this, true); }
      TypeConverter ICustomTypeDescriptor.GetConverter() { return TypeDescriptor.GetConverter(this, true); }
      EventDescriptor ICustomTypeDescriptor.GetDefaultEvent() { return TypeDescriptor.GetDefaultEvent(this, true); }
      PropertyDescriptor ICustomTypeDescriptor.GetDefaultProperty() { return TypeDescriptor.GetDefaultProperty(this, true); }
      object ICustomTypeDescriptor.GetEditor(Type editorBaseType) { return TypeDescriptor.GetEditor(this, editorBaseType, true); }
      EventDescriptorCollection ICustomTypeDescriptor.GetEvents() { return TypeDescriptor.GetEvents(this, true); }
      EventDescriptorCollection ICustomTypeDescriptor.GetEvents(Attribute[] attributes) { return TypeDescriptor.GetEvents(this, attributes, true); }
      PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties() { return TypeDescriptor.GetProperties(this, true); }
      PropertyDescriptorCollection ICustomTypeDescriptor.GetProperties(Attribute[] attributes) { return TypeDescriptor.GetProperties(this, attributes, true); }
      /// <summary>
      /// Property descriptors read and write their values on the parameter itself.
      /// </summary>
      object ICustomTypeDescriptor.GetPropertyOwner(PropertyDescriptor pd) { return this; }

      #endregion ICustomTypeDescriptor Members
   }
}
