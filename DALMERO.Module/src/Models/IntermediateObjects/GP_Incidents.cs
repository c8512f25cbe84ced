/*
 * Pairs a GenericPerson with an Incident in one persisted row, so a person can appear in several
 * incidents and an incident can list several persons. The two association names must match the
 * collections declared on GenericPerson and Incident.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.Validation;
using MilaRix;
using DALMERO.Module.Models.Generic;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp;
using DevExpress.Xpo.DB;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Incidents;
using DALMERO.Module.Models.Staffing;
using DevExpress.ExpressApp.I18n;
using DevExpress.ExpressApp.Localization;



namespace DALMERO.Module.Models.IntermediateObjects
{
    public class GP_Incidents : DevExpress.Persistent.BaseImpl.BaseObject
    {
        /// <summary>
        /// The Session decides which unit of work loads and saves the row, and both referenced
        /// objects must belong to that same Session.
        /// </summary>
        public GP_Incidents(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        [Association("GP_Incidents-GenericPerson")]
        public GenericPerson GenericPerson
        {
            get
            {
                return GetPropertyValue<GenericPerson>("GenericPerson");
            }
            set
            {
                // No rule here requires either reference, so a row can be saved with one side
                // empty.
                SetPropertyValue<GenericPerson>("GenericPerson", value);
            }
        }

        [Association("GP_Incidents-Incident")]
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
    }

}
