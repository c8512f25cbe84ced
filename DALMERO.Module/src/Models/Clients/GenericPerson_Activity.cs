/*
 * Link record placing one GenericPerson in one ActivitySession, optionally tied to an Incident,
 * each through its own named XPO association. The three references are independent properties, so
 * any of them may be null. SplitActivity hands the work to the linked session, so the split itself
 * is defined there.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Activities;
using DALMERO.Module.Models.Incidents;

namespace DALMERO.Module.Models.Clients
{
    /// <summary>
    /// A client's place in an activity session.
    /// </summary>
    public class GenericPerson_Activity : BaseObject
    {
        public GenericPerson_Activity(Session session) : base(session) { }

        [Association("GenericPerson-GenericPerson_Activity")]
        public GenericPerson GenericPerson
        {
            get { return GetPropertyValue<GenericPerson>("GenericPerson"); }
            set { SetPropertyValue<GenericPerson>("GenericPerson", value); }
        }

        [Association("ActivitySession-GenericPerson_Activity")]
        public ActivitySession ActivitySession
        {
            get { return GetPropertyValue<ActivitySession>("ActivitySession"); }
            set { SetPropertyValue<ActivitySession>("ActivitySession", value); }
        }

        [Association("Incident-GenericPerson_Activity")]
        public Incident Incident
        {
            get { return GetPropertyValue<Incident>("Incident"); }
            set { SetPropertyValue<Incident>("Incident", value); }
        }

        /// <summary>
        /// Splits the session this client is on, one session per client.
        /// </summary>
        public void SplitActivity()
        {
            // A record with no session is left alone instead of throwing.
            if (ActivitySession != null)
                ActivitySession.SplitActivity();
        }
    }
}
