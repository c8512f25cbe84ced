/*
 * Links a GenericPerson to a Language used as a secondary language, one pair per persisted row.
 * The property is named SecondaryLanguage but typed Language, and its association name also says
 * SecondaryLanguage, so it pairs with a collection declared under that name on Language.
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
    public class GP_SecondaryLanguage : DevExpress.Persistent.BaseImpl.BaseObject
    {
        public GP_SecondaryLanguage(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        /// <summary>
        /// XPO calls this only when a new row is created, not when an existing row is loaded.
        /// </summary>
        public override void AfterConstruction()
        {

            base.AfterConstruction();
        }
        

        [Association("GP_SecondaryLanguage-GenericPerson")]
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
        /// The value key and the property name are both SecondaryLanguage, and they must stay in
        /// step for the value to be stored.
        /// </summary>
        [Association("GP_SecondaryLanguage-SecondaryLanguage")]
        public Language SecondaryLanguage
        {
            get
            {
                return GetPropertyValue<Language>("SecondaryLanguage");
            }
            set
            {
                SetPropertyValue<Language>("SecondaryLanguage", value);
            }
        }
    }


}
