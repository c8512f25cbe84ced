/*
 * Persistent record of one absence during a Stay. It belongs to the Stay through the
 * Stay-NightsAway association and is bounded by a departure time and a return time.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Stays
{
    public class NightsAway : BaseObject
    {
        public NightsAway(Session session) : base(session) { }

        [Association("Stay-NightsAway")]
        public Stay Stay
        {
            get { return GetPropertyValue<Stay>("Stay"); }
            set { SetPropertyValue<Stay>("Stay", value); }
        }

        public DateTime DepartDateTime
        {
            get { return GetPropertyValue<DateTime>("DepartDateTime"); }
            set { SetPropertyValue<DateTime>("DepartDateTime", value); }
        }

        /// <summary>
        /// Nothing here checks that ReturnDateTime comes after DepartDateTime.
        /// </summary>
        public DateTime ReturnDateTime
        {
            get { return GetPropertyValue<DateTime>("ReturnDateTime"); }
            set { SetPropertyValue<DateTime>("ReturnDateTime", value); }
        }
    }
}
