/*
 * Records one Substance for one GenericPerson per persisted row, so a person's substances are the
 * set of rows that point to that person. Both properties are XPO association ends, and their names
 * must match the collections on the referenced classes.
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
    public class GP_Substance : DevExpress.Persistent.BaseImpl.BaseObject
    {
        public GP_Substance(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        /// <summary>
        /// Runs only for a row created new in a Session, not for one read from the database.
        /// </summary>
        public override void AfterConstruction()
        {

            base.AfterConstruction();
        }
        

        [Association("GP_Substance-GenericPerson")]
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

        [Association("GP_Substance-Substance")]
        public Substance Substance
        {
            get
            {
                // Null until a Substance is set, and no rule here requires one before saving.
                return GetPropertyValue<Substance>("Substance");
            }
            set
            {
                SetPropertyValue<Substance>("Substance", value);
            }
        }
    }


}
