/*
 * Persistent lookup value with a display Name and two separate collections of link objects, one
 * for entry and one for exit. A source's use at entry and at exit is therefore tracked
 * independently.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.IntermediateObjects;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class IncomeSource : BaseObject
    {
        public IncomeSource(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }

        /// <summary>
        /// Each association string must match the one on the link class's reference back to
        /// IncomeSource, or XPO cannot pair the two ends.
        /// </summary>
        [Association("GP_IncomeSourceAtEntry-IncomeSourceAtEntry")]
        public XPCollection<GP_IncomeSourceAtEntry> GenericPersonsAtEntry
        {
            get { return GetCollection<GP_IncomeSourceAtEntry>("GenericPersonsAtEntry"); }
        }

        [Association("GP_IncomeSourceAtExit-IncomeSourceAtExit")]
        public XPCollection<GP_IncomeSourceAtExit> GenericPersonsAtExit
        {
            get { return GetCollection<GP_IncomeSourceAtExit>("GenericPersonsAtExit"); }
        }
    }
}
