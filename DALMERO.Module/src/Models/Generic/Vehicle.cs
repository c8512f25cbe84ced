/*
 * Persistent record with no fields of its own. It exposes the GP_Vehicle link objects that point
 * back to it through the GP_Vehicle-Vehicle association.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.IntermediateObjects;

namespace DALMERO.Module.Models.Generic
{
    public class Vehicle : BaseObject
    {
        public Vehicle(Session session) : base(session) { }

        [Association("GP_Vehicle-Vehicle")]
        public XPCollection<GP_Vehicle> GenericPersons
        {
            get { return GetCollection<GP_Vehicle>("GenericPersons"); }
        }
    }
}
