/*
 * Stores one link between a staff member and a program type, one row per pair, so that the two
 * classes can relate many to many. Each association name pairs one end with the link collection on
 * the other class; the Staff end matches Staff.ProgramTypeLinks.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Activities;

namespace DALMERO.Module.Models.Staffing
{
    public class StaffProgramTypes : BaseObject
    {
        public StaffProgramTypes(Session session) : base(session) { }

        [Association("StaffProgramTypes-ProgramType")]
        public ProgramType ProgramType
        {
            get { return GetPropertyValue<ProgramType>("ProgramType"); }
            set { SetPropertyValue<ProgramType>("ProgramType", value); }
        }

        [Association("StaffProgramTypes-Staff")]
        public Staff Staff
        {
            get { return GetPropertyValue<Staff>("Staff"); }
            set { SetPropertyValue<Staff>("Staff", value); }
        }
    }
}
