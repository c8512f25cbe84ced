/*
 * Records one RiskFactor for one GenericPerson per persisted row, which gives a many-to-many link
 * between the two through several rows. The association names must match the collections on
 * GenericPerson and RiskFactor, or XPO cannot pair the ends.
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
    public class GP_RiskFactor : DevExpress.Persistent.BaseImpl.BaseObject
    {
        public GP_RiskFactor(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        /// <summary>
        /// Runs only for newly created rows, not for loaded ones.
        /// </summary>
        public override void AfterConstruction()
        {

            base.AfterConstruction();
        }
        

        [Association("GP_RiskFactor-GenericPerson")]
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

        [Association("GP_RiskFactor-RiskFactor")]
        public RiskFactor RiskFactor
        {
            get
            {
                // The key must stay equal to the property name, because XPO stores and tracks the
                // reference under it.
                return GetPropertyValue<RiskFactor>("RiskFactor");
            }
            set
            {
                SetPropertyValue<RiskFactor>("RiskFactor", value);
            }
        }
    }


}
