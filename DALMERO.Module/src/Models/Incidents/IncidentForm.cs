/*
 * Persists one form attached to an incident: a reference back to its Incident and a ResponseSet
 * holding the form's answers. The association name matches Incident.IncidentForms, which is
 * aggregated, so a form is deleted together with its incident.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;

using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.IntermediateObjects;

using LandaTec.Module.Models;
using LandaTec.Module.Interfaces;
using LandaTec.Module.Models.ResponseSets;

namespace DALMERO.Module.Models.Incidents {
    [VisibleInReports(true)]
    public class IncidentForm : BaseObject, IRequireFieldSetSource {
        public IncidentForm(Session session) : base(session) { }

        [Association("Incident-IncidentForms", typeof(Incident))]
        public Incident Incident {
            get { return GetPropertyValue<Incident>("Incident"); }
            set { SetPropertyValue<Incident>("Incident", value); }
        }

        /// <summary>
        /// A plain reference with no association or aggregation, so deleting the form leaves the
        /// ResponseSet in place.
        /// </summary>
        public ResponseSet Responses {
            get { return GetPropertyValue<ResponseSet>("Responses"); }
            set { SetPropertyValue<ResponseSet>("Responses", value); }
        }
    }
}
