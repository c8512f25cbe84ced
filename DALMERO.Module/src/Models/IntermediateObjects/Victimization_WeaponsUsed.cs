/*
 * Links one Victimization to one Weapon per persisted row, so a victimization can list several
 * weapons. Its association names start with Victimization_WeaponsUsed, which keeps these links
 * apart from the person and incident weapon links on Weapon.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.Validation;
using MilaRix;
using DALMERO.Module.Models.Generic;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp;
using DevExpress.Xpo.DB;
using DALMERO.Module.Models.Clients;
using DevExpress.ExpressApp.I18n;
using DevExpress.ExpressApp.Localization;


namespace DALMERO.Module.Models.IntermediateObjects
{
    public class Victimization_WeaponsUsed : DevExpress.Persistent.BaseImpl.BaseObject
    {
        /// <summary>
        /// Both referenced objects must come from the same Session as this row.
        /// </summary>
        public Victimization_WeaponsUsed(DevExpress.Xpo.Session session)
            : base(session)
        {

        }

        [Association("Victimization_WeaponsUsed-Victimization")]
        public Victimization Victimization
        {
            get
            {
                return GetPropertyValue<Victimization>("Victimization");
            }
            set
            {
                SetPropertyValue<Victimization>("Victimization", value);
            }
        }

        [Association("Victimization_WeaponsUsed-Weapon")]
        public Weapon Weapon
        {
            get
            {
                return GetPropertyValue<Weapon>("Weapon");
            }
            set
            {
                // SetPropertyValue records the change and lets XPO update the collection on the
                // Weapon side.
                SetPropertyValue<Weapon>("Weapon", value);
            }
        }
    }


}
