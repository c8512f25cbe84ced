/*
 * Links a filled-in ResponseSet to an activity session as one of its forms. The session side is an
 * aggregated collection, so forms are deleted together with their session.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;

using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.IntermediateObjects;
using DevExpress.Persistent.BaseImpl;
using LandaTec.Module.Models.ResponseSets;
using LandaTec.Module.Interfaces;


namespace DALMERO.Module.Models.Activities
{
    [VisibleInReports]
    public class ActivitySessionForm : BaseObject, IRequireFieldSetSource
    {
        /// <summary>
        /// Setting this property also places the form in that session's ActivitySessionForms
        /// collection, because both sides share one association name.
        /// </summary>
        [Association("ActivitySession-ActivitySessionForms")]
        public ActivitySession ActivitySession
        {
            get
            {
                return GetPropertyValue<ActivitySession>("ActivitySession");
            }
            set
            {
                SetPropertyValue("ActivitySession", value);
            }
        }

        public ResponseSet Responses
        {
            get
            {
                return GetPropertyValue<ResponseSet>("Responses");
            }
            set
            {
                SetPropertyValue("Responses", value);
            }
        }

        public ActivitySessionForm(Session session)
            : base(session)
        {        
        }
    }
}
