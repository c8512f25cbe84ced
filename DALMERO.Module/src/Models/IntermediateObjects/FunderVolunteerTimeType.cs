/*
 * Persists one pairing of a Funder with a VolunteerTimeType, giving a many-to-many link between
 * funders and volunteer time types. Each reference is an XPO association whose name matches a
 * member on the other class, so setting it also updates that side, and deleting a record removes
 * only this pairing.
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
    public class FunderVolunteerTimeType : BaseObject
    {
        public FunderVolunteerTimeType(Session session) : base(session) { }

        [Association("FunderVolunteerTimeType-Funder")]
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

        [Association("FunderVolunteerTimeType-VolunteerTimeType")]
        public VolunteerTimeType VolunteerTimeType
        {
            get
            {
                return GetPropertyValue<VolunteerTimeType>("VolunteerTimeType");
            }
            set
            {
                SetPropertyValue<VolunteerTimeType>("VolunteerTimeType", value);
            }
        }

    }
}
