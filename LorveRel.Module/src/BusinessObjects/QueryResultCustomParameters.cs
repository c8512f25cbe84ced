/*
 * Link record for the many-to-many relation between QueryResult and CustomParameter; each instance
 * pairs one of each. QueryResult.CustomParameter reads through these records via its
 * CustomParameterLinks list.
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
   using MilaRix.Interfaces;

   public class QueryResultCustomParameters : BaseObject { 
      public QueryResultCustomParameters() { }
      public QueryResultCustomParameters(Session session) : base(session) { } 

      /// <summary>
      /// The association name matches QueryResult.CustomParameterLinks, which makes this the many
      /// side of that list.
      /// </summary>
      [Association("QueryResultCustomParameters-QueryResult"), XmlIgnore()]
      public QueryResult QueryResult
      {
        get { return GetPropertyValue<QueryResult>("QueryResult"); }
        set { SetPropertyValue<QueryResult>("QueryResult", value); }
      }

      /// <summary>
      /// Pairs with an association of the same name on the CustomParameter side.
      /// </summary>
      [Association("QueryResultCustomParameters-CustomParameter"), XmlIgnore()]
      public CustomParameter CustomParameter
      {
         get { return GetPropertyValue<CustomParameter>("CustomParameter"); }
         set { SetPropertyValue<CustomParameter>("CustomParameter", value); }
      }
   }
}
