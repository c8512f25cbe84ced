/*
 * Persists one link between an AllegedAbuser and an Incident and stores facts about that pairing:
 * the relationship and free-text notes. The Incident end is named to match
 * Incident.Abuser_Incidents, so these records appear in that collection. The two references go
 * through XPO's stored-value slots, while Relationship and Notes keep private backing fields and
 * use the ref overload of SetPropertyValue, which still raises change notification.
 */
using System;

using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;

using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Incidents;
using DALMERO.Module.Models.Generic;

namespace DALMERO.Module.Models.IntermediateObjects
{
    public class Abuser_Incidents : BaseObject
    {
        public Abuser_Incidents(Session session) : base(session) { }

        [Association("AllegedAbuser-Abuser_Incidents")]
        public AllegedAbuser AllegedAbuser
        {
            get
            {
                return GetPropertyValue<AllegedAbuser>("AllegedAbuser");
            }
            set
            {
                SetPropertyValue<AllegedAbuser>("AllegedAbuser", value);
            }
        }

        [Association("Incident-Abuser_Incidents")]
        public Incident Incident
        {
            get
            {
                return GetPropertyValue<Incident>("Incident");
            }
            set
            {
                SetPropertyValue<Incident>("Incident", value);
            }
        }

        private AllegedAbuserRelationship _Relationship;
        public AllegedAbuserRelationship Relationship
        {
            get
            {
                return _Relationship;
            }
            set
            {
                SetPropertyValue<AllegedAbuserRelationship>("Relationship", ref _Relationship, value);
            }
        }

        /// <summary>
        /// Without a Size attribute this string gets XPO's default column length, unlike
        /// Incident.IncidentNotes, which is unlimited.
        /// </summary>
        private string _Notes;
        public string Notes
        {
            get
            {
                return _Notes;
            }
            set
            {
                SetPropertyValue<String>("Notes", ref _Notes, value);
            }
        }
    }
}
