/*
 * Persists the named incident types that Incident.IncidentType refers to; the name is their
 * display text.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;

using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

namespace DALMERO.Module.Models.Incidents {
    [DefaultProperty("Name")]
    public class IncidentType : BaseObject {
        public IncidentType(Session session) : base(session) { }

        /// <summary>
        /// Validation rejects an empty name or one another type already uses; the index speeds
        /// searches but does not itself enforce uniqueness.
        /// </summary>
        [RuleRequiredField]
        [RuleUniqueValue]
        [Indexed]
        public string Name {
            get { return (string)GetPropertyValue("Name"); }
            set { SetPropertyValue("Name", value); }
        }
    }
}
