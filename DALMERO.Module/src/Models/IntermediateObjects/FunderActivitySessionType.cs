/*
 * Persists one pairing of a Funder with an ActivitySessionType, so a funder can be tied to several
 * session types and a type to several funders. Each reference is an XPO association whose name
 * matches a member on the other class; XPO updates that side when the reference is set, and
 * deleting a record removes only that pairing.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;

using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Activities;

namespace DALMERO.Module.Models.IntermediateObjects
{
    public class FunderActivitySessionType : BaseObject
    {
        public FunderActivitySessionType(Session session) : base(session) { }

        [Association("FunderActivitySessionType-Funder")]
        public Funder Funder
        {
            get
            {
                return GetPropertyValue<Funder>("Funder");
            }
            set
            {
                SetPropertyValue<Funder>("Funder", value);
            }
        }

        [Association("FunderActivitySessionType-ActivitySessionType")]
        public ActivitySessionType ActivitySessionType
        {
            get
            {
                return GetPropertyValue<ActivitySessionType>("ActivitySessionType");
            }
            set
            {
                SetPropertyValue<ActivitySessionType>("ActivitySessionType", value);
            }
        }


    }
}
