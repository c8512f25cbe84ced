/*
 * Persists a bookable room and reports whether an activity clashes with the room's bookings.
 * Bookings come from two sides: activity sessions linked through AS_RoomResource records, and
 * administrative time entries on a direct association. CheckForConflict gathers both into one
 * collection and hands it to ConflictChecker. AdministrativeTime.OnSaving calls it for each booked
 * room.
 */
using DevExpress.Xpo;
using DevExpress.ExpressApp;  
using DevExpress.Xpo.DB;  
using DevExpress.Data.Filtering;  
using DevExpress.Persistent.Base;  
using DevExpress.Persistent.BaseImpl;
using System.ComponentModel;
using MilaRix.Utils;
using DevExpress.Xpo.Helpers;
using System.Collections.Generic;
using DALMERO.Module.Models.IntermediateObjects;

namespace DALMERO.Module.Models.Activities
{
    [DefaultProperty("Name")]
    public class RoomResource : BaseObject
    {
        public RoomResource(Session session) : base(session) { }

        [Indexed]
        public string Name
        {
            get
            {
                return ((string)(GetPropertyValue("Name")));
            }
            set
            {
                SetPropertyValue<string>("Name", value);
            }
        }


        /// <summary>
        /// Returns false at once when ConflictChecker.AllowConflicts is set. Otherwise it collects
        /// sessions not marked NoShow plus every administrative time, and returns ConflictChecker's
        /// verdict for the given activity against them. E.g. a room with two sessions, one a
        /// no-show, and one administrative entry is checked against two bookings.
        /// </summary>
        public bool CheckForConflict(Activity activity)
        {
            bool returnValue = false;

            if (!ConflictChecker.AllowConflicts)
            {
                // The false argument keeps this collection from loading anything from the
                // database, so it holds only the objects added below. It is disposed at the end of
                // the using block.
                using (XPCollection<Activity> activities = new XPCollection<Activity>(this.Session, false))
                {
                    foreach (ActivitySession activitySession in ActivitySessions)
                    {
                        if (!activitySession.NoShow)
                            activities.Add((Activity)activitySession);
                    }

                    activities.AddRange(AdministrativeTimes);
               
                    returnValue = ConflictChecker.CheckForConflict(activity, activities, typeof(Activity));
                }
            }

            return returnValue;
        }

        /// <summary>
        /// Sessions read through each AS_RoomResource link in ActivityLinks. Browsable(false) hides
        /// the list from generated views.
        /// </summary>
        [ManyToManyAlias("ActivityLinks", "ActivitySession")]
        [Browsable(false)]
        public XPManyToManyAliasList<ActivitySession> ActivitySessions
        {
            get { return (XPManyToManyAliasList<ActivitySession>)GetList<ActivitySession>("ActivitySessions"); }
        }

        [Association("AS_RoomResource-RoomResource", typeof(AS_RoomResource))]
        protected IList<AS_RoomResource> ActivityLinks { get { return GetList<AS_RoomResource>("ActivityLinks"); } }

        /// <summary>
        /// Reverse side of AdministrativeTime.RoomResource. Every entry here is counted as a
        /// booking by CheckForConflict.
        /// </summary>
        [Association("AdministrativeTime-RoomResource", typeof(AdministrativeTime)),
        Browsable(false)]
        public XPCollection<AdministrativeTime> AdministrativeTimes
        {
            get
            {
                return GetCollection<AdministrativeTime>("AdministrativeTimes");
            }
        }
    }

}
