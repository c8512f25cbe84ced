/*
 * Persistent record with no data of its own beyond its link to one Stay, made through the
 * Stay-HudSupportiveService association.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Stays
{
    public class HudSupportiveService : BaseObject
    {
        public HudSupportiveService(Session session) : base(session) { }

        [Association("Stay-HudSupportiveService")]
        public Stay Stay
        {
            get { return GetPropertyValue<Stay>("Stay"); }
            set { SetPropertyValue<Stay>("Stay", value); }
        }
    }
}
