/*
 * Persistent lookup value with a display Name and a collection of
 * Victimization_SecondaryVictimizationType link objects, through which one type can be attached to
 * many Victimization records.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class VictimizationType : BaseObject
    {
        public VictimizationType(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }

        /// <summary>
        /// This is the same link class that Victimization.SecondaryVictimizationTypes holds,
        /// reached here through its other association.
        /// </summary>
        [Association("Victimization_SecondaryVictimizationType-VictimizationType")]
        public XPCollection<DALMERO.Module.Models.IntermediateObjects.Victimization_SecondaryVictimizationType> Victimizations
        {
            get { return GetCollection<DALMERO.Module.Models.IntermediateObjects.Victimization_SecondaryVictimizationType>("Victimizations"); }
        }
    }
}
