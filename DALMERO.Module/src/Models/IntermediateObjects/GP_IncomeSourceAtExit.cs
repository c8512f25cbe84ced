/*
 * Records which IncomeSource a GenericPerson had at exit, one pair per persisted row. Its
 * association names differ from the entry link class, so an income source recorded at exit never
 * shows up in the entry collections.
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
    public class GP_IncomeSourceAtExit : DevExpress.Persistent.BaseImpl.BaseObject
    {
        public GP_IncomeSourceAtExit(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        public override void AfterConstruction()
        {

            base.AfterConstruction();
        }
        

        /// <summary>
        /// The association name ends in GenericPerson, but the stored value is keyed by the
        /// property name GenericPersonAtExit, and the two must stay as they are.
        /// </summary>
        [Association("GP_IncomeSourceAtExit-GenericPerson")]
        public GenericPerson GenericPersonAtExit
        {
            get
            {
                return GetPropertyValue<GenericPerson>("GenericPersonAtExit");
            }
            set
            {
                SetPropertyValue<GenericPerson>("GenericPersonAtExit", value);
            }
        }

        /// <summary>
        /// Assigning here through SetPropertyValue also updates the matching collection on the
        /// IncomeSource when XPO syncs the association.
        /// </summary>
        [Association("GP_IncomeSourceAtExit-IncomeSourceAtExit")]
        public IncomeSource IncomeSourceAtExit
        {
            get
            {
                return GetPropertyValue<IncomeSource>("IncomeSourceAtExit");
            }
            set
            {
                SetPropertyValue<IncomeSource>("IncomeSourceAtExit", value);
            }
        }
    }
}
