/*
 * Persists one pairing of a GenericPerson with a Victimization, so a person can be linked to
 * several victimizations and a victimization to several people. Both references are XPO
 * associations named to match members on those classes; XPO updates the other side when either is
 * set, and deleting a record removes only that pairing.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;

using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Generic;

namespace DALMERO.Module.Models.IntermediateObjects
{
    public class GP_Victimization : BaseObject
    {
        public GP_Victimization(Session session) : base(session) { }


        [Association("GP_Victimization-GenericPerson")]
        public GenericPerson GenericPerson
        {
            get
            {
                return GetPropertyValue<GenericPerson>("GenericPerson");
            }
            set
            {
                SetPropertyValue<GenericPerson>("GenericPerson", value);
            }
        }

        [Association("GP_Victimization-Victimization")]
        public Victimization Victimization
        {
            get
            {
                return GetPropertyValue<Victimization>("Victimization");
            }
            set
            {
                SetPropertyValue<Victimization>("Victimization", value);
            }
        }

    }
}
