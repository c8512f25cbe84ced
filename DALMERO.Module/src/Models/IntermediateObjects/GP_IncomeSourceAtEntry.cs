/*
 * Records which IncomeSource a GenericPerson had at entry, one pair per persisted row. It is a
 * separate link class from the exit one, and its association names differ, so XPO keeps the entry
 * and exit lists on a person as distinct relations.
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
    public class GP_IncomeSourceAtEntry: DevExpress.Persistent.BaseImpl.BaseObject
    {
        public GP_IncomeSourceAtEntry(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        public override void AfterConstruction()
        {

            base.AfterConstruction();
        }
        

        /// <summary>
        /// The association name ends in IncomeSourceAtEntry, and the value key is the property
        /// name, so renaming either breaks the pairing with the other end.
        /// </summary>
        [Association("GP_IncomeSourceAtEntry-IncomeSourceAtEntry")]
        public IncomeSource IncomeSourceAtEntry
        {
            get
            {
                return GetPropertyValue<IncomeSource>("IncomeSourceAtEntry");
            }
            set
            {
                SetPropertyValue<IncomeSource>("IncomeSourceAtEntry", value);
            }
        }

        /// <summary>
        /// The association name says GenericPerson while the property is GenericPersonAtEntry, and
        /// the key passed to Get and SetPropertyValue follows the property name.
        /// </summary>
        [Association("GP_IncomeSourceAtEntry-GenericPerson")]
        public GenericPerson GenericPersonAtEntry
        {
            get
            {
                return GetPropertyValue<GenericPerson>("GenericPersonAtEntry");
            }
            set
            {
                SetPropertyValue<GenericPerson>("GenericPersonAtEntry", value);
            }
        }
    }


}
