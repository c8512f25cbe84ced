/*
 * Intermediate link object behind the many-to-many between ActivitySession and SessionTopic;
 * ActivitySession.SessionTopic exposes these rows as a plain topic list through its
 * ManyToManyAlias.
 */
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;

namespace DALMERO.Module.Models.Activities
{
    public class ActivitySessionSessionTopics : BaseObject
    {
        /// <summary>
        /// Each property names the association used on the other class, so one row pairs one
        /// session with one topic.
        /// </summary>
        [Association("ActivitySessionSessionTopics-ActivitySession")]
        public ActivitySession ActivitySession
        {
            get
            {
                return GetPropertyValue<ActivitySession>("ActivitySession");
            }
            set
            {
                SetPropertyValue("ActivitySession", value);
            }
        }

        [Association("ActivitySessionSessionTopics-SessionTopic")]
        public SessionTopic SessionTopic
        {
            get
            {
                return GetPropertyValue<SessionTopic>("SessionTopic");
            }
            set
            {
                SetPropertyValue("SessionTopic", value);
            }
        }

        public ActivitySessionSessionTopics(Session session)
            : base(session)
        {
        }
    }
}
