using System.ComponentModel;
using DevExpress.Xpo;
using OmegaSecurity.Models;

namespace DALMERO.Module.Models.Staffing
{
    /// <summary>
    /// A staff member: the program's user, and a resource of the activities in the schedule.
    /// </summary>
    public class Staff : OmegaUser
    {
        public Staff(Session session) : base(session) { }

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
    }
}
