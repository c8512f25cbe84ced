/*
 * Holds one field of a QueryResult: a field name and a flag for grouping. Instances are owned by
 * their QueryResult through an aggregated association. QueryResult.UpdateFieldDescription lists
 * the non-grouped names first and the grouped ones after "Grouped by".
 */
#pragma warning disable 1591

namespace LorveRel.Module.BusinessObjects {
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
	using DevExpress.ExpressApp.Xpo;

   public class QueryResultField : BaseObject
   { 
      public QueryResultField() { }
      public QueryResultField(Session session) : base(session) { } 
      public override void AfterConstruction()
      {
         base.AfterConstruction();
      }

      private string _DisplayName;
      public string DisplayName
      {
        get { return _DisplayName; }
        set { SetPropertyValue<string>("DisplayName", ref _DisplayName, value); }
      }

      private string _FieldName;
      /// <summary>
      /// Unlimited size allows long field paths.
      /// </summary>
      [Size(SizeAttribute.Unlimited)]
      public string FieldName
      {
          get { return _FieldName; }
          set { SetPropertyValue<string>("FieldName", ref _FieldName, value); }
      }

      private bool _Group;
      /// <summary>
      /// When true, the field is listed after "Grouped by" in the owner's summary; when false, it
      /// is listed among the plain fields.
      /// </summary>
      public bool Group
      {
         get { return _Group; }
         set { SetPropertyValue<bool>("Group", ref _Group, value); }
      }

      /// <summary>
      /// Back reference to the owning result; XmlIgnore keeps it out of XML output.
      /// </summary>
      [Association("QueryResult-QueryFields", typeof(QueryResult)), XmlIgnore()]
      public QueryResult QueryResult
      {
          get { return GetPropertyValue<QueryResult>("QueryResult"); }
          set { SetPropertyValue<QueryResult>("QueryResult", value); }
      }
   }
}
