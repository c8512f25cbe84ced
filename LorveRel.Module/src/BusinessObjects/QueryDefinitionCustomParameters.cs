/*
 * Link object for the many-to-many relation between custom parameters and query definitions. Each
 * instance joins one CustomParameter to one QueryDefinition, and the alias lists on those classes
 * read their far ends from these links.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using System.Xml.Serialization;

namespace LorveRel.Module.BusinessObjects {
    public class QueryDefinitionCustomParameters : BaseObject
    {
        public QueryDefinitionCustomParameters()
            : base()
        {
            
        }
        public QueryDefinitionCustomParameters(Session session)
            : base(session)
        {
            
        }
        /// <summary>
        /// Both references are XmlIgnore, so serializing a link writes neither end.
        /// </summary>
        [Association("QueryDefinitionCustomParameters-CustomParameter")]
        [XmlIgnore]
        public CustomParameter CustomParameter
        {
            get { return GetPropertyValue<CustomParameter>("CustomParameter"); }
            set { SetPropertyValue<CustomParameter>("CustomParameter", value); }
        }

        [Association("QueryDefinitionCustomParameters-QueryDefinition")]
        [XmlIgnore]
        public QueryDefinition QueryDefinition
        {
            get { return GetPropertyValue<QueryDefinition>("QueryDefinition"); }
            set { SetPropertyValue<QueryDefinition>("QueryDefinition", value); }
        }

    }
}
