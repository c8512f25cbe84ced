/*
 * Persists one pairing of a Funder with a StayType, forming a many-to-many link between them. Each
 * reference is an XPO association whose name matches a member on the other class; setting it
 * updates that side too, and deleting the record removes only this pairing.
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
    public class FunderStayType : BaseObject
    {
        public FunderStayType(Session session) : base(session) { }

        [Association("FunderStayType-Funder")]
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

        [Association("FunderStayType-StayType")]
        public StayType StayType
        {
            get
            {
                return GetPropertyValue<StayType>("StayType");
            }
            set
            {
                SetPropertyValue<StayType>("StayType", value);
            }
        }

    }
}
