/*
 * Link record for the many-to-many relation between QueryResult and CriteriaDefinition.
 * QueryResult.CriteriaCollection reads through these records, and those definitions feed the
 * combined Criteria text.
 */
#pragma warning disable 1591

namespace LorveRel.Module.BusinessObjects {
	using DevExpress.Xpo;
	using DevExpress.Data.Filtering;
	using DevExpress.Persistent.Base;
	using DevExpress.Persistent.BaseImpl;
	using DevExpress.Xpo.DB;
	using DevExpress.ExpressApp.Editors;
	using DevExpress.ExpressApp.ConditionalAppearance;
	using DevExpress.Utils;
	using DevExpress.ExpressApp.Utils;
	using System.Xml.Serialization;
	using DevExpress.ExpressApp;
	using DevExpress.ExpressApp.Xpo;

   public class ResultDefinitions : BaseObject { 
      public ResultDefinitions() { }
      public ResultDefinitions(Session session) : base(session) { } 

      /// <summary>
      /// Matches QueryResult.DefinitionLinks by association name.
      /// </summary>
      [Association("ResultDefinitions-QueryResult"), XmlIgnore()]
      public QueryResult QueryResult
      {
        get { return GetPropertyValue<QueryResult>("QueryResult"); }
        set { SetPropertyValue<QueryResult>("QueryResult", value); }
      }

      /// <summary>
      /// The other end of the link, paired with an association of the same name on the
      /// CriteriaDefinition side.
      /// </summary>
      [Association("ResultDefinitions-CriteriaDefinition"), XmlIgnore()]
      public CriteriaDefinition CriteriaDefinition
      {
         get { return GetPropertyValue<CriteriaDefinition>("CriteriaDefinition"); }
         set { SetPropertyValue<CriteriaDefinition>("CriteriaDefinition", value); }
      }
   }
}
