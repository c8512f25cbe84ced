/*
 * Persistent record that references one Outreach. XPO pairs this reference with the Outreach
 * collection declared under the same association name, so each instance belongs to a single
 * Outreach.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Activities;

namespace DALMERO.Module.Models.Generic
{
    public class OutreachAudienceType : BaseObject
    {
        public OutreachAudienceType(Session session) : base(session) { }

        [Association("Outreach-OutreachAudienceType")]
        public Outreach Outreach
        {
            get { return GetPropertyValue<Outreach>("Outreach"); }
            set { SetPropertyValue<Outreach>("Outreach", value); }
        }
    }
}
