/*
 * Persistent record owned by one GenericPerson, with four collections of link objects that attach
 * abusers, secondary victimization types, weapons and GP_Victimization entries. Each collection is
 * the one side of an association whose other end is declared on the link class.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.IntermediateObjects;

namespace DALMERO.Module.Models.Generic
{
    public class Victimization : BaseObject
    {
        public Victimization(Session session) : base(session) { }

        /// <summary>
        /// This reference and the GP_Victimization collection are separate associations. Setting
        /// GenericPerson therefore adds nothing to GP_Victimization and removes nothing from it.
        /// </summary>
        [Association("GenericPerson-Victimization")]
        public GenericPerson GenericPerson
        {
            get { return GetPropertyValue<GenericPerson>("GenericPerson"); }
            set { SetPropertyValue<GenericPerson>("GenericPerson", value); }
        }

        [Association("GP_Victimization-Victimization")]
        public XPCollection<GP_Victimization> GP_Victimization
        {
            get { return GetCollection<GP_Victimization>("GP_Victimization"); }
        }

        [Association("Victimization_Abuser-Victimization")]
        public XPCollection<Victimization_Abuser> Abusers
        {
            get { return GetCollection<Victimization_Abuser>("Abusers"); }
        }

        /// <summary>
        /// The link class carries a second association that ends at VictimizationType under a
        /// different string. Each end must match its own string.
        /// </summary>
        [Association("Victimization_SecondaryVictimizationType-Victimization")]
        public XPCollection<Victimization_SecondaryVictimizationType> SecondaryVictimizationTypes
        {
            get { return GetCollection<Victimization_SecondaryVictimizationType>("SecondaryVictimizationTypes"); }
        }

        [Association("Victimization_WeaponsUsed-Victimization")]
        public XPCollection<Victimization_WeaponsUsed> WeaponsUsed
        {
            get { return GetCollection<Victimization_WeaponsUsed>("WeaponsUsed"); }
        }
    }
}
