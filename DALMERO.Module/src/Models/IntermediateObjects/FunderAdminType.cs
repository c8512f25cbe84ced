/*
 * Persists one pairing of a Funder with an AdministrativeTimeType, so either side can be linked to
 * many of the other. Both references are XPO associations named to match members on Funder and
 * AdministrativeTimeType; setting one also updates the other class's side, and deleting a record
 * breaks only that one pairing.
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
    public class FunderAdminType : BaseObject
    {
        public FunderAdminType(Session session) : base(session) { }

        [Association("FunderAdminType-Funder")]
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

        [Association("FunderAdminType-AdministrativeTimeType")]
        public AdministrativeTimeType AdministrativeTimeType
        {
            get
            {
                return GetPropertyValue<AdministrativeTimeType>("AdministrativeTimeType");
            }
            set
            {
                SetPropertyValue<AdministrativeTimeType>("AdministrativeTimeType", value);
            }
        }

    }
}
