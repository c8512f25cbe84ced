/*
 * Persists one saved analysis: a data type stored by full name, a dimension property list, linked
 * filter definitions and custom parameters that are combined into one criteria string, and delayed
 * pivot and chart layout blobs. The dimension list is kept in memory and flattened into a
 * separator-joined string in OnSaving; it is rebuilt from that string in OnLoaded and EndInit, or
 * re-extracted from the type when ObjectTypeName changes. Changes to filters, data type or
 * dimensions are announced through InfoChanged with a change type. CreateDataSource turns the
 * current data type and combined criteria into an XPCollection for the pivot and chart.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Threading;
using DevExpress.Data.Filtering;
using DevExpress.Data.PivotGrid;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using System.Xml.Serialization;
using DevExpress.ExpressApp.Utils;
using LorveRel.Module.Utils;
namespace LorveRel.Module.BusinessObjects {
    /// <summary>
    /// A saved analysis: data type, filters, dimension list and pivot/chart layout for one query.
    /// </summary>
    [NavigationItem(true)]
    [ImageName("BO_PivotChart")]
    [VisibleInReports(true)]
    [DefaultProperty("Name")]
    public class QueryDefinition : AnalyticsBaseObject, ISupportInitialize, IAnalysisInfoTestable, IAnalysisInfo {
        private string name;
        /// <summary>
        /// Holds the type's full name; DataType resolves it to a Type on each read.
        /// </summary>
        private string objectTypeName;
        /// <summary>
        /// Separator for the stored dimension list; a property name containing it would split on
        /// reload.
        /// </summary>
        private const string PropertiesSeparator = ";";
        /// <summary>
        /// Persisted copy of the dimension list; it matches the in-memory list only as of the last
        /// load or save.
        /// </summary>
        [Persistent("DimensionPropertiesString"), Size(-1), ObjectValidatorIgnoreIssue(typeof(ObjectValidatorLargeNonDelayedMember))]
        private string dimensionPropertiesString;
        /// <summary>
        /// Created inline, so it exists for both constructors; this in-memory list is what OnSaving
        /// writes out.
        /// </summary>
        private DimensionPropertiesList dimensionProperties = new DimensionPropertiesList();
        /// <summary>
        /// Created only in the Session constructor; BeginInit, EndInit and IsInitializing go
        /// through it.
        /// </summary>
        private InitializeIndicator initializeIndicator;
        private int _MaxRowsForDesigner;
        /// <summary>
        /// Backing delegate for InfoChanged, replaced as a whole by the add and remove accessors.
        /// </summary>
        private EventHandler<AnalysisInfoChangedEventEventArgs> infoChanged;

        public QueryDefinition() { }

        /// <summary>
        /// With no subscribers nothing is raised; otherwise every handler gets this object as
        /// sender and the change type.
        /// </summary>
        void OnAnalysisInfoChanged(AnalysisInfoChangeType changeType) {
            if (infoChanged != null)
                infoChanged(this, new AnalysisInfoChangedEventEventArgs(changeType));
        }
        /// <summary>
        /// Every list change is reported as a dimension change, whatever the edit was.
        /// </summary>
        void dimensionProperties_ListChanged(object sender, EventArgs e) {
            OnAnalysisInfoChanged(AnalysisInfoChangeType.DimensionPropertiesChanged);
        }
        /// <summary>
        /// The handler is detached while refilling so the per-item adds raise no change events; one
        /// reset signals the whole change.
        /// </summary>
        void LoadDimensionProperties(string[] properties) {
            // Removing a handler that was never attached, as on the first call, has no effect, so
            // this is fine to run every time.
            dimensionProperties.ListChanged -= new EventHandler(dimensionProperties_ListChanged);
            dimensionProperties.Clear();
            foreach(string property in properties)
            {
                dimensionProperties.Add(property);
            }
            // Reattached before ResetList so the single reset is heard; detaching first also keeps
            // the handler from being attached twice after repeated calls.
            dimensionProperties.ListChanged += new EventHandler(dimensionProperties_ListChanged);
            dimensionProperties.ResetList();
        }
        /// <summary>
        /// Dimensions are rebuilt from the stored string after load, and filter list changes are
        /// watched from then on.
        /// </summary>
        protected override void OnLoaded() {
            base.OnLoaded();
            UpdateDimensionProperties();
            // Subscribed once base loading has finished, so edits to the filter list from then on
            // refresh Criteria and raise FilterChanged.
            this.CriteriaCollection.CollectionChanged += new XPCollectionChangedEventHandler(CriteriaCollection_CollectionChanged);
        }
        /// <summary>
        /// Any change in linked filters also changes the combined Criteria, so both are reported.
        /// </summary>
        void CriteriaCollection_CollectionChanged(object sender, XPCollectionChangedEventArgs e)
        {
            this.OnChanged("Criteria");
            this.OnAnalysisInfoChanged(AnalysisInfoChangeType.FilterChanged);
        }
        /// <summary>
        /// Stored through the property bag, without a backing field, and unlimited in size.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        public string Notes
        {
            get { return GetPropertyValue<string>("Notes"); }
            set { SetPropertyValue<string>("Notes", value); }
        }
        /// <summary>
        /// An empty stored string keeps whatever list is already loaded.
        /// </summary>
        void UpdateDimensionProperties() {
            // RemoveEmptyEntries drops blank pieces, e.g. "Name;;Region;" reloads as just "Name"
            // and "Region".
            if(!string.IsNullOrEmpty(dimensionPropertiesString))
                LoadDimensionProperties(dimensionPropertiesString.Split(new string[] {PropertiesSeparator}, StringSplitOptions.RemoveEmptyEntries));
        }
        /// <summary>
        /// Detaches the list handler before disposal; base.Invalidate runs even if that throws.
        /// </summary>
        protected override void Invalidate(bool disposing) {
            try {
                if(disposing) {
                    dimensionProperties.ListChanged -= new EventHandler(dimensionProperties_ListChanged);
                }
            }
            finally {
                base.Invalidate(disposing);
            }
        }
        /// <summary>
        /// The list is flattened after base saving, e.g. "Name", "Region" become "Name;Region".
        /// </summary>
        protected override void OnSaving() {
            base.OnSaving();
            // An empty list is saved as an empty string, not null, so ObjectTypeName's null check
            // during loading does not treat it as unset.
            string[] properties = new string[dimensionProperties.Count];
            dimensionProperties.CopyTo(properties, 0);
            dimensionPropertiesString = string.Join(PropertiesSeparator, properties);
        }
        public QueryDefinition(Session session)
            : base(session) {
            initializeIndicator = new InitializeIndicator();
        }

        /// <summary>
        /// Change notification comes from SetPropertyValue; this is the default display property.
        /// </summary>
        public string Name
        {
            get { return name; }
            set { SetPropertyValue<string>("Name", ref name, value); }
        }

        /// <summary>
        /// Gives direct access to the parameters behind the CustomParamLinks link objects; they are
        /// also passed to the criteria combiner.
        /// </summary>
        [ManyToManyAlias("CustomParamLinks", "CustomParameter")]
        public DevExpress.Xpo.Helpers.XPManyToManyAliasList<CustomParameter> CustomParameter { get { return (DevExpress.Xpo.Helpers.XPManyToManyAliasList<CustomParameter>)GetList<CustomParameter>("CustomParameter"); } }

        /// <summary>
        /// Link objects for the many-to-many relation with CustomParameter; kept protected so
        /// callers use the alias list.
        /// </summary>
        [Association("QueryDefinitionCustomParameters-QueryDefinition", typeof(QueryDefinitionCustomParameters))]
        protected IList<QueryDefinitionCustomParameters> CustomParamLinks { get { return GetList<QueryDefinitionCustomParameters>("CustomParamLinks"); } }

        /// <summary>
        /// Computed from linked filters, AdditionalCriteria and custom parameters; empty while
        /// loading or saving so the computed text is neither loaded nor persisted as stored data.
        /// </summary>
        [Size(SizeAttribute.Unlimited), VisibleInListView(false), ObjectValidatorIgnoreIssue(typeof(ObjectValidatorLargeNonDelayedMember))]
        public string Criteria
        {
            get
            {
                if (IsLoading || IsSaving)
                    return String.Empty;
                // Linked parameters alone produce no criteria: with no filters and empty
                // AdditionalCriteria the result is empty even when parameters are linked.
                if (CriteriaCollection.Count == 0 && String.IsNullOrEmpty(AdditionalCriteria))
                    return String.Empty;
                else
                {
                    return CreateCombinedCriteriaOperator();
                }
            }
            // Assigned values are discarded; setting only announces a filter change.
            set {
                if ((!IsSaving) && (!IsLoading))
                {
                    OnAnalysisInfoChanged(AnalysisInfoChangeType.FilterChanged);
                }
            }
        }
        [Browsable(false)]
        public string ObjectTypeName {
            get { return objectTypeName; }
            // Outside loading, a new type replaces the dimension list with that type's properties;
            // during loading this happens only when no list was stored.
            set {
                // The name is stored first so DataType, derived from it, already returns the new
                // type for the extraction below.
                SetPropertyValue<string>("ObjectTypeName", ref objectTypeName, value);
                // SetPropertyValue's result is ignored, so outside loading even reassigning the
                // same name reloads the list and raises DataTypeChanged.
                if(!IsLoading) {
                    LoadDimensionProperties(DimensionPropertyExtractor.Instance.GetDimensionProperties(DataType));
                    OnAnalysisInfoChanged(AnalysisInfoChangeType.DataTypeChanged);
                }
                else if(dimensionPropertiesString == null)
                    LoadDimensionProperties(DimensionPropertyExtractor.Instance.GetDimensionProperties(DataType));
            }
        }
        [VisibleInListView(false)]
        public IAnalysisInfo Self {
            // Exposes this object as IAnalysisInfo; it holds no state of its own.
            get { return this; }
        }
        protected bool IsInitializing {
            // True between BeginInit and EndInit, as tracked by the indicator.
            get { return initializeIndicator.IsInitializing; }
        }
        /// <summary>
        /// Layout blobs are delayed so list views don't fetch them.
        /// </summary>
        [Delayed(true), DevExpress.Xpo.Persistent("ChartSettingsContent")]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public byte[] ChartSettingsContent {
            // The blob is read from the store on first access rather than with the object.
            get { return GetDelayedPropertyValue<byte[]>("ChartSettingsContent"); }
            set { SetDelayedPropertyValue<byte[]>("ChartSettingsContent", value); }
        }
        [Delayed(true), DevExpress.Xpo.Persistent("PivotGridSettingsContent")]
        [EditorBrowsable(EditorBrowsableState.Never), Browsable(false)]
        public byte[] PivotGridSettingsContent {
            get { return GetDelayedPropertyValue<byte[]>("PivotGridSettingsContent"); }
            set { SetDelayedPropertyValue<byte[]>("PivotGridSettingsContent", value); }
        }
        /// <summary>
        /// Data source for the pivot and chart; an empty Criteria string parses to no filter.
        /// </summary>
        public object CreateDataSource() {
            // While loading or saving Criteria reads as empty, so a data source built then has no
            // filter.
            return new XPCollection(Session, DataType, CriteriaOperator.Parse(Criteria));
        }
        [XmlIgnore]
        [NonPersistent, TypeConverter(typeof(LocalizedClassInfoTypeConverter)), ImmediatePostData]
        public Type DataType {
            get {
                // A null name gives a null type without a lookup; otherwise the name is resolved
                // again on every read, with no caching.
                if (objectTypeName == null) { return null; }
                return ReflectionHelper.GetType(objectTypeName);
            }
            set {
                // If applying the new name throws, the previous name is restored.
                string typeName = value == null ? null : value.FullName;
                string oldTypeName = ObjectTypeName;
                try
                {
                    // Assigning the current type again changes nothing, so the dimension list is
                    // not re-extracted.
                    if (typeName != objectTypeName)
                    {
                        ObjectTypeName = typeName;
                    }
                }
                catch (Exception)
                {
                    // The exception is swallowed; reassigning the old name reruns the
                    // ObjectTypeName setter and, outside loading, reloads that type's dimensions
                    // and raises DataTypeChanged again. An exception from this reassignment is not
                    // caught.
                    ObjectTypeName = oldTypeName;

                }
            }
        }

        /// <summary>
        /// Set to 100 for new objects in AfterConstruction; loaded objects keep their stored value.
        /// </summary>
        public int MaxRowsForDesigner
        {
            get { return _MaxRowsForDesigner; }
            set { SetPropertyValue<int>("MaxRowsForDesigner", ref _MaxRowsForDesigner, value); }
        }

        [Browsable(false), NonPersistent]
        public IList<string> DimensionProperties {
            // Returns the live list, not a copy; whatever it holds at save time is what OnSaving
            // flattens.
            get { return dimensionProperties; }
        }
        [Browsable(false), PersistentAlias("dimensionPropertiesString")]
        public string DimensionPropertiesString {
            // Read-only and reflects the last load or save, not unsaved edits to
            // DimensionProperties; the alias lets criteria refer to the stored column.
            get { return dimensionPropertiesString; }
        }
        /// <summary>
        /// Subscriptions use compare-exchange retry loops so concurrent add or remove never loses a
        /// handler.
        /// </summary>
        public event EventHandler<AnalysisInfoChangedEventEventArgs> InfoChanged {
            add {
                // Starts from a snapshot of the field; the loop below retries until the swap lands
                // on that same snapshot.
                EventHandler<AnalysisInfoChangedEventEventArgs> current = infoChanged;
                EventHandler<AnalysisInfoChangedEventEventArgs> previous;
                do {
                    previous = current;
                    EventHandler<AnalysisInfoChangedEventEventArgs> combined = (EventHandler<AnalysisInfoChangedEventEventArgs>)Delegate.Combine(previous, value);
                    // The swap only happens if the field still equals previous; if another thread
                    // changed it, current receives the new value and the handler is combined again
                    // onto that.
                    current = Interlocked.CompareExchange(ref infoChanged, combined, previous);
                } while (current != previous);
            }
            remove {
                EventHandler<AnalysisInfoChangedEventEventArgs> current = infoChanged;
                EventHandler<AnalysisInfoChangedEventEventArgs> previous;
                do {
                    previous = current;
                    // Removing a handler that is not subscribed leaves the list as it was;
                    // removing the last one leaves null, which OnAnalysisInfoChanged treats as no
                    // subscribers.
                    EventHandler<AnalysisInfoChangedEventEventArgs> reduced = (EventHandler<AnalysisInfoChangedEventEventArgs>)Delegate.Remove(previous, value);
                    current = Interlocked.CompareExchange(ref infoChanged, reduced, previous);
                } while (current != previous);
            }
        }

        /// <summary>
        /// Paired with EndInit; only the indicator's state changes here.
        /// </summary>
        public void BeginInit() {
            initializeIndicator.BeginInit();
        }
        /// <summary>
        /// After initialization, the stored dimension string is reapplied.
        /// </summary>
        public void EndInit() {
            // The indicator is closed before the list is rebuilt from the stored string, so
            // IsInitializing is already false by then.
            initializeIndicator.EndInit();
            UpdateDimensionProperties();
        }

        /// <summary>
        /// New queries show all headers and totals, and default to 100 designer rows.
        /// </summary>
        public override void AfterConstruction()
        {
            // The base setup runs first; the defaults below apply only to newly created objects,
            // not loaded ones.
            base.AfterConstruction();
            this.ShowColumnGrandTotal = true;
            this.ShowColumnHeaders = true;
            this.ShowDataHeaders = true;
            this.ShowFilterHeaders = true;
            this.ShowRowGrandTotal = true;
            this.ShowRowHeaders = true;
            this.MaxRowsForDesigner = 100;
            // Sort order follows existing count, e.g. 4 saved queries gives 50, placing the new
            // one last in steps of 10.
            this.SortOrder = (((int)this.Session.Evaluate(typeof(QueryDefinition), CriteriaOperator.Parse("Count"), null) * 10) + 10);
        }

        /// <summary>
        /// ImmediatePostData makes the view post changes to this flag at once; its five sibling
        /// flags below carry the same attribute.
        /// </summary>
        [ImmediatePostData]
        [VisibleInListView(false)]
        public bool ShowColumnHeaders
        {
            get { return _ShowColumnHeaders; }
            set { SetPropertyValue<bool>("ShowColumnHeaders", ref _ShowColumnHeaders, value); }
        }

        [VisibleInListView(false)]
        [ImmediatePostData]
        public bool ShowRowHeaders
        {
            get { return _ShowRowHeaders; }
            set { SetPropertyValue<bool>("ShowRowHeaders", ref _ShowRowHeaders, value); }
        }
        [ImmediatePostData]
        [VisibleInListView(false)]
        public bool ShowDataHeaders
        {
            get { return _ShowDataHeaders; }
            set { SetPropertyValue<bool>("ShowDataHeaders", ref _ShowDataHeaders, value); }
        }
        [ImmediatePostData]
        [VisibleInListView(false)]
        public bool ShowFilterHeaders
        {
            get { return _ShowFilterHeaders; }
            set { SetPropertyValue<bool>("ShowFilterHeaders", ref _ShowFilterHeaders, value); }
        }
        [VisibleInListView(false)]
        [ImmediatePostData]
        public bool ShowColumnGrandTotal
        {
            get { return _ShowColumnGrandTotal; }
            set { SetPropertyValue<bool>("ShowColumnGrandTotal", ref _ShowColumnGrandTotal, value); }
        }
        [ImmediatePostData]
        [VisibleInListView(false)]
        public bool ShowRowGrandTotal
        {
            get { return _ShowRowGrandTotal; }
            set { SetPropertyValue<bool>("ShowRowGrandTotal", ref _ShowRowGrandTotal, value); }
        }

        /// <summary>
        /// Offers results with the same data type or none.
        /// </summary>
        [DataSourceCriteria("[DataType] = '@This.DataType' OR [DataType] is null")]
        [ManyToManyAlias("ResultLinks", "QueryResult")]
        public DevExpress.Xpo.Helpers.XPManyToManyAliasList<QueryResult> Results { get { return (DevExpress.Xpo.Helpers.XPManyToManyAliasList<QueryResult>)GetList<QueryResult>("Results"); } }

        /// <summary>
        /// Link objects for the QueryResult relation; kept protected so callers use Results.
        /// </summary>
        [Association("QueryDefinitionQueryResults-QueryDefinition", typeof(QueryDefinitionQueryResults))]
        protected IList<QueryDefinitionQueryResults> ResultLinks { get { return GetList<QueryDefinitionQueryResults>("ResultLinks"); } }

        /// <summary>
        /// The linked filters, the free-text criteria and the custom parameters are all handed to
        /// the helper, whose string becomes the Criteria value.
        /// </summary>
        private string CreateCombinedCriteriaOperator()
        {
            return CriteriaCombiningHelper.CombineCriteria(this.CriteriaCollection, this.AdditionalCriteria, this.CustomParameter);
        }

        /// <summary>
        /// Filters must target this data type or have no target type.
        /// </summary>
        [Association("QueryDefinitions-Criteria", typeof(CriteriaDefinition)), DataSourceCriteria("[TargetObjectType] = '@This.DataType' OR [TargetObjectType] is null")]
        public XPCollection<CriteriaDefinition> CriteriaCollection { get { return GetCollection<CriteriaDefinition>("CriteriaCollection"); } }

        /// <summary>
        /// CriteriaOptions ties the popup criteria editor to the selected DataType, so the criteria
        /// it builds refer to that type's members.
        /// </summary>
        [Size(SizeAttribute.Unlimited), ObjectValidatorIgnoreIssue(typeof(ObjectValidatorLargeNonDelayedMember))]
        [CriteriaOptions("DataType")]
        [EditorAlias(DevExpress.ExpressApp.Editors.EditorAliases.PopupCriteriaPropertyEditor)]
        public string AdditionalCriteria
        {
            get { return _AdditionalCriteria; }
            set
            {
                SetPropertyValue<string>("AdditionalCriteria", ref _AdditionalCriteria, value);
                // SetPropertyValue's result is ignored, so FilterChanged is raised even when the
                // text is unchanged, but never while loading or saving.
                if ((!IsSaving) && (!IsLoading))
                {
                    OnAnalysisInfoChanged(AnalysisInfoChangeType.FilterChanged);
                }
            }
        }
        /// <summary>
        /// Plain stored reference, with change notification only.
        /// </summary>
        public QueryCategory Category
        {
            get { return _Category; }
            set { SetPropertyValue<QueryCategory>("Category", ref _Category, value); }
        }
        public int SortOrder
        {
            // New objects get an initial value from the saved-query count in AfterConstruction;
            // after that it is set like any other value.
            get { return _SortOrder; }
            set { SetPropertyValue<int>("SortOrder", ref _SortOrder, value); }
        }
        /// <summary>
        /// Backing fields for the display flags, filter text, category and sort order; the flags
        /// start true only through AfterConstruction.
        /// </summary>
        private bool _ShowColumnHeaders;
        private bool _ShowRowHeaders;
        private bool _ShowDataHeaders;
        private bool _ShowFilterHeaders;
        private bool _ShowColumnGrandTotal;
        private bool _ShowRowGrandTotal;
        private string _AdditionalCriteria;
        private QueryCategory _Category;
        private int _SortOrder;
    }
}
