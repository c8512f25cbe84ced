/*
 * Persists one pairing of an Outreach with a Topic, so an outreach can cover several topics and a
 * topic can appear in many outreaches. Each reference is an XPO association matched by name to a
 * member on the other class, kept in step by XPO.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Data.Filtering;

using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;

using DALMERO.Module.Models.Activities;
using DALMERO.Module.Models.Generic;

namespace DALMERO.Module.Models.IntermediateObjects
{
    public class OutreachTopic : BaseObject
    {
        public OutreachTopic(Session session) : base(session) { }


        [Association("OutreachTopic-Outreach")]
        public Outreach Outreach
        {
            get
            {
                return GetPropertyValue<Outreach>("Outreach");
            }
            set
            {
                SetPropertyValue<Outreach>("Outreach", value);
            }
        }

        [Association("OutreachTopic-Topic")]
        public Topic Topic
        {
            get
            {
                return GetPropertyValue<Topic>("Topic");
            }
            set
            {
                SetPropertyValue<Topic>("Topic", value);
            }
        }

    }
}
