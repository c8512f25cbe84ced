/*
 * Link record pairing one staff member with one activity, each through its own association. This
 * lets an activity list several staff and a staff member several activities.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;  
using DevExpress.Xpo.DB;  
using DevExpress.Data.Filtering;  
using DevExpress.Persistent.Base;  
using DevExpress.Persistent.BaseImpl;  
using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Calls;
using MilaRix.Utils;

namespace DALMERO.Module.Models.Activities
{
    [VisibleInReports(true)]
    public class ActivitySession_Staff : BaseObject 
    { 
        public ActivitySession_Staff(Session session) : base(session) { }

        /// <summary>
        /// Calls Save on the linked activity before the link's own save, so a new activity is
        /// persisted together with the link. With no activity set, only the link itself is saved.
        /// </summary>
        protected override void OnSaving()
        { 
 	        if(ActivitySession != null)
                ActivitySession.Save();
            base.OnSaving();
        }

        [Association("ActivitySession_Staff-Staff", typeof(Staff))]
        public Staff Staff
        {
            get { return GetPropertyValue<Staff>("Staff"); }
            set { SetPropertyValue<Staff>("Staff", value); }
        }

        /// <summary>
        /// Named ActivitySession but typed as Activity, so any Activity subclass can be attached.
        /// </summary>
        [Association("ActivitySession_Staff-ActivitySession", typeof(Activity))]
        public Activity ActivitySession        
        {
            get { return GetPropertyValue<Activity>("ActivitySession"); }
            set { SetPropertyValue<Activity>("ActivitySession", value); }
        }
    }

}
