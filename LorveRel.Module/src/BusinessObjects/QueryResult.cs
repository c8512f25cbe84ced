/*
 * Defines a persistent query result: which data type it reads, how its filter is built, which
 * fields it lists or groups by and how its value is shown. The filter text joins the linked
 * CriteriaDefinition objects, the free-text AdditionalCriteria and the linked custom parameters
 * through CriteriaCombiningHelper. CalculateResult builds a view for a given QueryDefinition and
 * writes the non-persistent Value and QueryTime. Before each save a text summary of the fields is
 * rebuilt and stored. The many-to-many lists are read through the link objects ResultDefinitions,
 * QueryResultCustomParameters and QueryDefinitionQueryResults.
 */
#pragma warning disable 1591

namespace LorveRel.Module.BusinessObjects {
	using System;
	using System.Linq;
	using DevExpress.Xpo;
	using DevExpress.Xpo.Helpers;
	using DevExpress.Data.Filtering;
	using DevExpress.Persistent.Base;
	using DevExpress.Persistent.BaseImpl;
	using DevExpress.Xpo.DB;
	using System.Collections.Generic;
	using DevExpress.ExpressApp.Editors;
	using System.ComponentModel;
	using DevExpress.ExpressApp.ConditionalAppearance;
	using DevExpress.Utils;
	using DevExpress.ExpressApp.Utils;
	using LorveRel.Module.Utils;
	using System.Xml.Serialization;
	using DevExpress.ExpressApp;
	using DevExpress.ExpressApp.Xpo;
   using System.Text.RegularExpressions;

   [ImageName("Action_Grand_Totals_Column")]
   [Appearance("QueryResultType", TargetItems = "Expression,QueryExpression", Criteria = "ResultType = 1", Visibility = ViewItemVisibility.Show)]
   public class QueryResult : AnalyticsBaseObject
   { 
      public QueryResult() { }
      public QueryResult(Session session) : base(session) { } 
      public override void AfterConstruction()
      {
         base.AfterConstruction();
      }

      protected override void OnSaving()
      {
         // The summary is rebuilt before the base save so that the stored description matches the
         // QueryFields as they are being saved.
         UpdateFieldDescription();
         base.OnSaving();
      }

      /// <summary>
      /// Lists non-grouped field names first, then grouped ones after " Grouped by ". Fields A and
      /// B plain and C grouped, on a type named Order, give "A, B,  Grouped by C, ", which trims to
      /// "Based on Order (A, B,  Grouped by C)".
      /// </summary>
      public void UpdateFieldDescription()
      {
         string fieldDesc = "";
         string fieldGrp = "";
         foreach (var item in QueryFields.Where(x => x.Group == false))
         {
            fieldDesc += item.FieldName + ", ";
         }
         foreach (var item in QueryFields.Where(x => x.Group == true))
         {
            fieldGrp += item.FieldName + ", ";
         }
         if (!string.IsNullOrEmpty(fieldGrp))
         {
            fieldDesc += " Grouped by " + fieldGrp;
         }
         // Writes the backing field directly, so no property-change notification is raised; a null
         // DataType shows as "Unknown".
         this._QueryFieldDescription = string.Format("Based on {0} ({1})", DataType == null ? "Unknown" : DataType.Name, fieldDesc.Trim(' ', ','));
      }

      private string _Name;
      public string Name
      {
         get { return _Name; }
         set { SetPropertyValue<string>("Name", ref _Name, value); }
      }

      [Size(SizeAttribute.Unlimited)]
      [VisibleInListView(false)]
      [ObjectValidatorIgnoreIssue(typeof(ObjectValidatorLargeNonDelayedMember))]
      [CriteriaOptions("DataType")]
      public string Criteria
      {
         get
         {
            // During loading or saving this returns empty rather than combining the linked
            // criteria.
            if (IsLoading || IsSaving)
            {
               return string.Empty;
            }
            else if (CriteriaCollection.Count == 0 && string.IsNullOrEmpty(AdditionalCriteria))
            {
               return string.Empty;
            }
            else
            {
               return CreateCombinedCriteriaOperator();
            }
         }
      }

      [ManyToManyAlias("CustomParameterLinks", "CustomParameter")]
      public XPManyToManyAliasList<CustomParameter> CustomParameter
      {
         // The alias list reads CustomParameter objects through the CustomParameterLinks link
         // records.
         get { return (XPManyToManyAliasList<CustomParameter>)GetList<CustomParameter>("CustomParameter"); }
      }
      [Association("QueryResultCustomParameters-QueryResult", typeof(QueryResultCustomParameters))]
      protected IList<QueryResultCustomParameters> CustomParameterLinks
      {
         get { return GetList<QueryResultCustomParameters>("CustomParameterLinks"); }
      }

      private string _StrDataType;
      [Browsable(false)]
      public string StrDataType
      {
         get { return _StrDataType; }
         set { SetPropertyValue<string>("StrDataType", ref _StrDataType, value); }
      }

      [XmlIgnore(), NonPersistent(), TypeConverter(typeof(LocalizedClassInfoTypeConverter)), ImmediatePostData()]
      public Type DataType
      {
         // The type is resolved from the stored name on every read; a null or empty name gives
         // null.
         get { return string.IsNullOrEmpty(StrDataType) ? null : ReflectionHelper.GetType(StrDataType); }
         // Only the FullName string is kept, so StrDataType is the persisted form of the type.
         set { StrDataType = (value == null) ? null : value.FullName; }
      }

      [ImmediatePostData]
      [Association("QueryExpression-QueryResult", typeof(QueryExpression))]
      [DataSourceCriteria("[TargetObjectType] = '@This.DataType' OR [TargetObjectType] is null")]
      public QueryExpression QueryExpression
      {
         get { return GetPropertyValue<QueryExpression>("QueryExpression"); }
         set { SetPropertyValue<QueryExpression>("QueryExpression", value); }
      }

      [ManyToManyAlias("DefinitionLinks", "CriteriaDefinition")]
      [DataSourceCriteria("[TargetObjectType] = '@This.DataType' OR [TargetObjectType] is null")]
      public XPManyToManyAliasList<CriteriaDefinition> CriteriaCollection
      {
         get { return (XPManyToManyAliasList<CriteriaDefinition>)GetList<CriteriaDefinition>("CriteriaCollection"); }
      }
      [Association("ResultDefinitions-QueryResult", typeof(ResultDefinitions))]
      protected IList<ResultDefinitions> DefinitionLinks
      {
         get { return GetList<ResultDefinitions>("DefinitionLinks"); }
      }

      private string _AdditionalCriteria;
      [Size(SizeAttribute.Unlimited), EditorAlias("PopupCriteriaPropertyEditor")]
      [ObjectValidatorIgnoreIssue(typeof(ObjectValidatorLargeNonDelayedMember))]
      [CriteriaOptions("DataType")]
      public string AdditionalCriteria
      {
          get { return _AdditionalCriteria; }
          set { SetPropertyValue<string>("AdditionalCriteria", ref _AdditionalCriteria, value); }
      }

      private string _Value;
      /// <summary>
      /// Not persisted; CalculateResult fills this together with QueryTime.
      /// </summary>
      [NonPersistent]
      public string Value
      {
          get { return _Value; }
          set { SetPropertyValue<string>("Value", ref _Value, value); }
      }

      private TimeSpan _QueryTime;
      [NonPersistent]
      public TimeSpan QueryTime
      {
          get { return _QueryTime; }
          set { SetPropertyValue<TimeSpan>("QueryTime", ref _QueryTime, value); }
      }

      [XmlIgnore()]
      [NonPersistent()]
      public QueryResult Self
      {
          get { return this; }
      }

      [ManyToManyAlias("QueryDefinitionLinks", "QueryDefinition")]
      [NonCloneable()]
      [XmlIgnore()]
      public XPManyToManyAliasList<QueryDefinition> QueryDefinitions
      {
         get { return (XPManyToManyAliasList<QueryDefinition>)GetList<QueryDefinition>("QueryDefinitions"); }
      }
      [Association("QueryDefinitionQueryResults-QueryResult", typeof(QueryDefinitionQueryResults)), XmlIgnore()]
      protected IList<QueryDefinitionQueryResults> QueryDefinitionLinks
      {
         get { return GetList<QueryDefinitionQueryResults>("QueryDefinitionLinks"); }
      }

      private QueryResultType _ResultType;
      [ImmediatePostData]
      public QueryResultType ResultType
      {
          get { return _ResultType; }
          set { SetPropertyValue<QueryResultType>("ResultType", ref _ResultType, value); }
      }

      private QueryResultValueType _ValueType;
      public QueryResultValueType ValueType
      {
          get { return _ValueType; }
          set { SetPropertyValue<QueryResultValueType>("ValueType", ref _ValueType, value); }
      }

      private string _DisplayFormat;
      public string DisplayFormat
      {
          get { return _DisplayFormat; }
          set { SetPropertyValue<string>("DisplayFormat", ref _DisplayFormat, value); }
      }

      /// <summary>
      /// Exposes the private persisted field read-only, under a name that criteria can refer to.
      /// </summary>
      [PersistentAlias("_QueryFieldDescription")]
      public string QueryFieldDescription {
         get { return(_QueryFieldDescription); }
      }

      /// <summary>
      /// Aggregated makes the fields part of this result, so they are owned by it and edited with
      /// it.
      /// </summary>
      [Aggregated]
      [Association("QueryResult-QueryFields", typeof(QueryResultField))]
      public XPCollection<QueryResultField> QueryFields
      {
         get { return GetCollection<QueryResultField>("QueryFields"); }
      }

      [Size(SizeAttribute.Unlimited)]
      [Persistent("QueryFieldDescription")]
      private string _QueryFieldDescription;

      /// <summary>
      /// Details are filled from the definition and this result, then a view is built in the
      /// definition's session. The view is disposed when the block ends.
      /// </summary>
      public void CalculateResult(QueryDefinition definition)
      {
         QueryResultDetails details = new QueryResultDetails();
         details.PopulateDetails(definition, this);

         using (var view = QueryResultHelper.CreateView(definition.Session, details))
         {
            // The timing starts after the view is created, so QueryTime covers only GetTextValue.
            DateTime now = DateTime.Now;

            // Whether any QueryFields exist is passed on to the helper along with the result type
            // and display format.
            Value = QueryResultHelper.GetTextValue(ResultType, 
                                                   view, 
                                                   QueryFields.Count > 0,
                                                   DisplayFormat);

            QueryTime = DateTime.Now.Subtract(now);
         }
      }

      private string CreateCombinedCriteriaOperator()
      {
         return CriteriaCombiningHelper.CombineCriteria(CriteriaCollection, AdditionalCriteria, this.CustomParameter);
      }
   }
}
