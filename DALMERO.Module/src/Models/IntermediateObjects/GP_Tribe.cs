/*
 * Links one GenericPerson to one Tribe per persisted XPO row, so several rows give a person
 * several tribes. Each property is an association end whose name must match the collection on the
 * other class.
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
    public class GP_Tribe : DevExpress.Persistent.BaseImpl.BaseObject
    {
        public GP_Tribe(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        /// <summary>
        /// Called only for new objects, not for rows loaded from storage.
        /// </summary>
        public override void AfterConstruction()
        {

            base.AfterConstruction();
        }
        

        [Association("GP_Tribe-Tribe")]
        public Tribe Tribe
        {
            get
            {
                // The key is the property name, and changing one without the other stops XPO from
                // finding the stored value.
                return GetPropertyValue<Tribe>("Tribe");
            }
            set
            {
                SetPropertyValue<Tribe>("Tribe", value);
            }
        }

        [Association("GP_Tribe-GenericPerson")]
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
    }
}
