/*
 * Records one Weapon for one GenericPerson per persisted row. Weapon is also referenced by the
 * incident and victimization link classes under different association names, so each of the three
 * gets its own collection on Weapon and never mixes with the others.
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
    public class GP_WeaponsUsed : DevExpress.Persistent.BaseImpl.BaseObject
    {
        public GP_WeaponsUsed(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        /// <summary>
        /// XPO runs this only for newly created objects.
        /// </summary>
        public override void AfterConstruction()
        {

            base.AfterConstruction();
        }
        

        [Association("GP_WeaponsUsed-GenericPerson")]
        public GenericPerson GenericPerson
        {
            get
            {
                return GetPropertyValue<GenericPerson>("GenericPerson");
            }
            set
            {
                SetPropertyValue<GenericPerson>("GenericPerson", value);
            }
        }

        /// <summary>
        /// The association name ends in WeaponsUsed while the property and value key are Weapon,
        /// and the name must match the collection on Weapon.
        /// </summary>
        [Association("GP_WeaponsUsed-WeaponsUsed")]
        public Weapon Weapon
        {
            get
            {
                return GetPropertyValue<Weapon>("Weapon");
            }
            set
            {
                SetPropertyValue<Weapon>("Weapon", value);
            }
        }
    }


}
