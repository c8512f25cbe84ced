/*
 * Joins one GenericPerson to a ProgramType, with a status and a discharge reason for that
 * enrolment. The person, status and discharge reason are ends of named XPO associations, while
 * ProgramType is a plain persisted reference. Each value is stored under a string key that must
 * match its property name.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Activities;

namespace DALMERO.Module.Models.Clients
{
    public class GenericPersonProgramType : BaseObject
    {
        public GenericPersonProgramType(Session session) : base(session) { }

        [Association("GenericPerson-GenericPersonProgramType")]
        public GenericPerson GenericPerson
        {
            get { return GetPropertyValue<GenericPerson>("GenericPerson"); }
            set { SetPropertyValue<GenericPerson>("GenericPerson", value); }
        }

        /// <summary>
        /// Plain reference: without an Association attribute, XPO pairs it with no collection on
        /// the other side.
        /// </summary>
        public ProgramType ProgramType
        {
            get { return GetPropertyValue<ProgramType>("ProgramType"); }
            set { SetPropertyValue<ProgramType>("ProgramType", value); }
        }

        [Association("GenericPerson-GenericPersonProgramTypeStatus")]
        public ProgramTypeStatus Status
        {
            get { return GetPropertyValue<ProgramTypeStatus>("Status"); }
            set { SetPropertyValue<ProgramTypeStatus>("Status", value); }
        }

        [Association("GenericPerson-GenericPersonProgramTypeDischargeReason")]
        public ProgramTypeDischargeReason DischargeReason
        {
            get { return GetPropertyValue<ProgramTypeDischargeReason>("DischargeReason"); }
            set { SetPropertyValue<ProgramTypeDischargeReason>("DischargeReason", value); }
        }
    }
}
