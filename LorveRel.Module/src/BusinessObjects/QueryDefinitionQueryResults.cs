/*
 * Link object that joins one QueryDefinition to one QueryResult and forms the persistent row
 * behind that many-to-many relation.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using System.Xml.Serialization;

namespace LorveRel.Module.BusinessObjects {
    public class QueryDefinitionQueryResults : BaseObject
    {
        /// <summary>
        /// The parameterless constructor is internal, so code outside this assembly must create
        /// links with a Session.
        /// </summary>
        internal QueryDefinitionQueryResults()
            : base()
        {
            
        }
        public QueryDefinitionQueryResults(Session session)
            : base(session)
        {
            
        }
        /// <summary>
        /// The association name must match the collection declared on QueryDefinition for XPO to
        /// pair the two ends.
        /// </summary>
        [Association("QueryDefinitionQueryResults-QueryDefinition")]
        [XmlIgnore]
        public QueryDefinition QueryDefinition
        {
            get { return GetPropertyValue<QueryDefinition>("QueryDefinition"); }
            set { SetPropertyValue<QueryDefinition>("QueryDefinition", value); }
        }

        [Association("QueryDefinitionQueryResults-QueryResult")]
        [XmlIgnore]
        public QueryResult QueryResult
        {
            get { return GetPropertyValue<QueryResult>("QueryResult"); }
            set { SetPropertyValue<QueryResult>("QueryResult", value); }
        }

    }
}
