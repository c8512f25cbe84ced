/*
 * Links one GenericPerson to one Race as a persisted XPO row, so a person can carry several races
 * through several rows. Both ends use association names that must match the collections on
 * GenericPerson and Race.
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
    public class GP_Race : DevExpress.Persistent.BaseImpl.BaseObject
    {
        public GP_Race(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        /// <summary>
        /// Called only for new objects, not for objects loaded from storage, so any default set
        /// here would not touch existing rows.
        /// </summary>
        public override void AfterConstruction()
        {

            base.AfterConstruction();
        }
        

        [Association("GP_Race-GenericPerson")]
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

        [Association("GP_Race-Race")]
        public Race Race
        {
            get
            {
                // Returns null until a Race is assigned, and nothing in this class requires one.
                return GetPropertyValue<Race>("Race");
            }
            set
            {
                SetPropertyValue<Race>("Race", value);
            }
        }
    }
}
