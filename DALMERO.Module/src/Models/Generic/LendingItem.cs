/*
 * Persistent record belonging to at most one Stay through the Stay-LendingItem association, and
 * carrying no other fields of its own.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Stays;

namespace DALMERO.Module.Models.Generic
{
    public class LendingItem : BaseObject
    {
        public LendingItem(Session session) : base(session) { }

        [Association("Stay-LendingItem")]
        public Stay Stay
        {
            get { return GetPropertyValue<Stay>("Stay"); }
            set { SetPropertyValue<Stay>("Stay", value); }
        }
    }
}
