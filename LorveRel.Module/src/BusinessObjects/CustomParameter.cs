/*
 * Holds a named text value that can be attached to many query definitions and many query results.
 * Each attachment is a link object, either QueryDefinitionCustomParameters or
 * QueryResultCustomParameters. The public alias lists expose the other end of those links, so
 * callers work with definitions and results directly while the protected lists hold the actual
 * links.
 */
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using System.Xml.Serialization;

namespace LorveRel.Module.BusinessObjects {
    public class CustomParameter : AnalyticsBaseObject
    {
        
        private string _Name;
        private string _Value;
        public CustomParameter()
            : base()
        {
            
        }
        public CustomParameter(Session session)
            : base(session)
        {
            
        }
        public string Name
        {
            get { return _Name; }
            set { SetPropertyValue<string>("Name", ref _Name, value); }
        }
        /// <summary>
        /// Size(-1) lets the value exceed the default string column length.
        /// </summary>
        [Size(-1)]
        public string Value
        {
            get { return _Value; }
            set { SetPropertyValue<string>("Value", ref _Value, value); }
        }
        /// <summary>
        /// Left out of XML like the other relation lists, so a serialized parameter carries none of
        /// these links.
        /// </summary>
        [XmlIgnore]
        [ManyToManyAlias("QueryDefinitionLinks", "QueryDefinition")]
        public DevExpress.Xpo.Helpers.XPManyToManyAliasList<QueryDefinition> QueryDefinition { get { return (DevExpress.Xpo.Helpers.XPManyToManyAliasList<QueryDefinition>)GetList<QueryDefinition>("QueryDefinition"); } }

        [Association("QueryDefinitionCustomParameters-CustomParameter", typeof(QueryDefinitionCustomParameters))]
        [XmlIgnore]
        protected IList<QueryDefinitionCustomParameters> QueryDefinitionLinks { get { return GetList<QueryDefinitionCustomParameters>("QueryDefinitionLinks"); } }

        [XmlIgnore]
        [ManyToManyAlias("QueryResultLinks", "QueryResult")]
        public DevExpress.Xpo.Helpers.XPManyToManyAliasList<QueryResult> QueryResult { get { return (DevExpress.Xpo.Helpers.XPManyToManyAliasList<QueryResult>)GetList<QueryResult>("QueryResult"); } }

        [Association("QueryResultCustomParameters-CustomParameter", typeof(QueryResultCustomParameters))]
        [XmlIgnore]
        protected IList<QueryResultCustomParameters> QueryResultLinks { get { return GetList<QueryResultCustomParameters>("QueryResultLinks"); } }

    }
}
