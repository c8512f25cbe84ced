/*
 * Defines the staff user as a persistent object that XPO ties to activity sessions, categories,
 * program types, clients, stays, incidents and legal services through named associations. It also
 * acts as a scheduler resource through IResource. The IResource members map onto Oid and FullName,
 * so a caption edited in the scheduler changes the stored name. CheckForConflict gathers the staff
 * member's linked activity sessions and hands them to ConflictChecker.
 */
using System.ComponentModel;
using DevExpress.Persistent.Base.General;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using MilaRix.Utils;
using OmegaSecurity.Models;
using DALMERO.Module.Models.Activities;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Incidents;
using DALMERO.Module.Models.IntermediateObjects;
using DALMERO.Module.Models.LegalServices;
using DALMERO.Module.Models.Stays;

namespace DALMERO.Module.Models.Staffing
{
    /// <summary>
    /// A staff member: the program's user, and a resource of the activities in the schedule.
    /// </summary>
    public class Staff : OmegaUser, IResource
    {
        public Staff(Session session) : base(session) { }

        /// <summary>
        /// Backing field for SetPropertyValue, which compares, assigns and raises change
        /// notification in one call.
        /// </summary>
        private string _FullName;
        public string FullName
        {
            get { return _FullName; }
            set { SetPropertyValue("FullName", ref _FullName, value); }
        }

        private bool _AllowEditOwnScheduleOnly;
        public bool AllowEditOwnScheduleOnly
        {
            get { return _AllowEditOwnScheduleOnly; }
            set { SetPropertyValue("AllowEditOwnScheduleOnly", ref _AllowEditOwnScheduleOnly, value); }
        }

        /// <summary>
        /// The key the schedule knows the staff member by.
        /// </summary>
        [Browsable(false)]
        public object Id
        {
            get { return Oid; }
        }

        /// <summary>
        /// An explicit implementation, so the caption is reached only through IResource; setting it
        /// renames the staff member.
        /// </summary>
        string IResource.Caption
        {
            get { return FullName; }
            set { FullName = value; }
        }

        /// <summary>
        /// Always 0; no per-staff color is stored.
        /// </summary>
        int IResource.OleColor
        {
            get { return 0; }
        }

        /// <summary>
        /// The program a new call of this staff member is for.
        /// </summary>
        public ProgramType ProgramType
        {
            get { return GetPropertyValue<ProgramType>("ProgramType"); }
            set { SetPropertyValue<ProgramType>("ProgramType", value); }
        }

        /// <summary>
        /// True when the activity overlaps another activity of this staff member.
        /// </summary>
        public bool CheckForConflict(Activity activity)
        {
            // When conflicts are allowed globally, this returns before any links are loaded.
            if (ConflictChecker.AllowConflicts) { return false; }
            // Passing false turns off loading, so the collection starts empty and no query fills
            // it; it holds only the sessions added below.
            XPCollection<Activity> activities = new XPCollection<Activity>(Session, false);
            // Goes through the link objects because the staff-to-session relation is stored as
            // ActivitySession_Staff rows, not as a direct collection.
            foreach (ActivitySession_Staff link in ActivityLinks) { activities.Add(link.ActivitySession); }
            return ConflictChecker.CheckForConflict(activity, activities, typeof(Activity));
        }

        [Association("ActivitySession_Staff-Staff", typeof(ActivitySession_Staff))]
        protected XPCollection<ActivitySession_Staff> ActivityLinks { get { return GetCollection<ActivitySession_Staff>("ActivityLinks"); } }

        /// <summary>
        /// An alias list over CategoryLinks: reading or changing it works through Staff_ASCategory
        /// link objects, so adding a category here creates a link row.
        /// </summary>
        [ManyToManyAlias("CategoryLinks", "ActivitySessionTypeCategory")]
        public XPManyToManyAliasList<ActivitySessionTypeCategory> ActivitySessionTypeCategory
        {
            get { return (XPManyToManyAliasList<ActivitySessionTypeCategory>)GetList<ActivitySessionTypeCategory>("ActivitySessionTypeCategory"); }
        }

        [Association("Staff_ASCategory-Staff", typeof(Staff_ASCategory))]
        protected XPCollection<Staff_ASCategory> CategoryLinks { get { return GetCollection<Staff_ASCategory>("CategoryLinks"); } }

        /// <summary>
        /// Program types are linked through StaffProgramTypes rows with no alias list, unlike
        /// categories. These links are kept apart from the single ProgramType property above.
        /// </summary>
        [Association("StaffProgramTypes-Staff", typeof(StaffProgramTypes))]
        protected XPCollection<StaffProgramTypes> ProgramTypeLinks { get { return GetCollection<StaffProgramTypes>("ProgramTypeLinks"); } }

        /// <summary>
        /// These association names must match those declared on GenericPerson, Stay, Incident and
        /// LegalService for XPO to join both ends.
        /// </summary>
        [Association("Staff-GenericPerson", typeof(GenericPerson))]
        public XPCollection<GenericPerson> Clients
        {
            get { return GetCollection<GenericPerson>("Clients"); }
        }

        [Association("Staff-Stay", typeof(Stay))]
        public XPCollection<Stay> Stays
        {
            get { return GetCollection<Stay>("Stays"); }
        }

        [Association("Incident-Staff", typeof(Incident))]
        public XPCollection<Incident> Incidents
        {
            get { return GetCollection<Incident>("Incidents"); }
        }

        [Association("LegalService-Staff", typeof(LegalService))]
        public XPCollection<LegalService> LegalServices
        {
            get { return GetCollection<LegalService>("LegalServices"); }
        }
    }
}
