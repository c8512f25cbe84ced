/*
 * Persistent lookup value with a display Name and a collection of GP_Race link objects. Through
 * these links, one Race can be attached to many person records.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.IntermediateObjects;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class Race : BaseObject
    {
        public Race(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }

        [Association("GP_Race-Race")]
        public XPCollection<GP_Race> GenericPersons
        {
            get { return GetCollection<GP_Race>("GenericPersons"); }
        }
    }
}
