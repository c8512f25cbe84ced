/*
 * Stores a named filter expression string tied to a chosen object type, persisted through XPO and
 * linked to many QueryResult objects. The Expression editor takes its element type and criteria
 * options from TargetObjectType, which is kept as a type name. Description evaluates the number of
 * linked results at read time.
 */
#pragma warning disable 1591

namespace LorveRel.Module.BusinessObjects {
	using System;
	using System.Linq;
	using DevExpress.Xpo;
	using DevExpress.Data.Filtering;
	using DevExpress.Persistent.Base;
	using DevExpress.Persistent.BaseImpl;
	using DevExpress.Xpo.DB;
	using System.ComponentModel;
	using DevExpress.ExpressApp.Editors;
	using DevExpress.ExpressApp.ConditionalAppearance;
	using DevExpress.Utils;
	using DevExpress.ExpressApp.Utils;
	using System.Xml.Serialization;
	using DevExpress.ExpressApp;
	using DevExpress.ExpressApp.Core;
	using DevExpress.ExpressApp.Xpo;

   /// <summary>
   /// Description is the default display text, so lookups and captions show the name together with
   /// the live count of linked results.
   /// </summary>
   [DefaultProperty("Description")]
   [Appearance("TypeNotSet", Criteria = "TargetObjectType is null", TargetItems = "Expression", Enabled = false)]
   public class QueryExpression : AnalyticsBaseObject
   { 
      public QueryExpression() { }
      public QueryExpression(Session session) : base(session) { } 
      public override void AfterConstruction()
      {
         base.AfterConstruction();
      }

      private string _Name;
      [VisibleInLookupListView(true)]
      public string Name
      {
         get { return _Name; }
         set { SetPropertyValue<string>("Name", ref _Name, value); }
      }

      [VisibleInLookupListView(false)]
      [NonPersistent]
      public string Description
      {
         get
         {
            // Evaluate runs "QueryResult.Count()" against this object, so a Name of "Open" with
            // three linked results reads "Open (Attached to 3 Results)".
            return string.Format("{0} (Attached to {1} Results)", Name, Evaluate("QueryResult.Count()"));
         }
      }

      private string _Expression;
      [Size(SizeAttribute.Unlimited), EditorAlias("PopupExpressionPropertyEditor")]
      [ElementTypeProperty("TargetObjectType")]
      [CriteriaOptions("TargetObjectType")]
      public string Expression
      {
         get { return _Expression; }
         set { SetPropertyValue<string>("Expression", ref _Expression, value); }
      }

      private Type _TargetObjectType;
      /// <summary>
      /// TypeToStringConverter stores the Type as a string column; XmlIgnore drops it from XML
      /// output, where TargetObjectTypeName, which has no XmlIgnore, carries the type instead.
      /// </summary>
      [ValueConverter(typeof(TypeToStringConverter)), XmlIgnore()]
      [ImmediatePostData]
      public Type TargetObjectType
      {
         get { return _TargetObjectType; }
         set { SetPropertyValue<Type>("TargetObjectType", ref _TargetObjectType, value); }
      }
      [NonPersistent, Browsable(false)]
      public string TargetObjectTypeName
      {
         get { return TargetObjectType == null ? null : TargetObjectType.FullName; }
         // A null or empty name leaves the current type as it is rather than clearing it; any
         // other name is resolved through ReflectionHelper.GetType.
         set { TargetObjectType = string.IsNullOrEmpty(value) ? TargetObjectType : ReflectionHelper.GetType(value); }
      }

      /// <summary>
      /// This is the one side of the association whose other end is QueryResult.QueryExpression.
      /// </summary>
      [Association("QueryExpression-QueryResult", typeof(QueryResult)), XmlIgnore()]
      public XPCollection<QueryResult> QueryResult
      {
         get { return GetCollection<QueryResult>("QueryResult"); }
      }
   }
}
