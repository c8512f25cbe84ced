/*
 * Links one GenericPerson to one Vehicle per persisted row, so a person can be tied to several
 * vehicles and a vehicle to several persons. Both ends are XPO associations whose names must match
 * the collections on GenericPerson and Vehicle.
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
    public class GP_Vehicle : DevExpress.Persistent.BaseImpl.BaseObject
    {
        public GP_Vehicle(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        /// <summary>
        /// Runs only when a new row is created, not when one is loaded.
        /// </summary>
        public override void AfterConstruction()
        {

            base.AfterConstruction();
        }
        

        [Association("GP_Vehicle-GenericPerson")]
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

        [Association("GP_Vehicle-Vehicle")]
        public Vehicle Vehicle
        {
            get
            {
                return GetPropertyValue<Vehicle>("Vehicle");
            }
            set
            {
                // Nothing here stops a second row from holding the same person and vehicle pair.
                SetPropertyValue<Vehicle>("Vehicle", value);
            }
        }
    }
}
