/*
 * A persistent record with no members of its own beyond those BaseObject provides.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Options
{
    public class ShelterStatistics : BaseObject
    {
        public ShelterStatistics(Session session) : base(session) { }
    }
}
