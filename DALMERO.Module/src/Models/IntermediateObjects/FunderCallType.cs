/*
 * Persists one pairing of a Funder with a CallType, giving a many-to-many link between funders and
 * call types. Each reference is an XPO association matched by name to a member on the other class,
 * so XPO keeps both sides in step when it is set; deleting the record removes just that pairing.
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
using DALMERO.Module.Models.Calls;

namespace DALMERO.Module.Models.IntermediateObjects
{
    public class FunderCallType : BaseObject
    {
        public FunderCallType(Session session) : base(session) { }

        [Association("FunderCallType-Funder")]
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

        [Association("FunderCallType-CallType")]
        public CallType CallType
        {
            get
            {
                return GetPropertyValue<CallType>("CallType");
            }
            set
            {
                SetPropertyValue<CallType>("CallType", value);
            }
        }

    }
}
