/*
 * Records that a GenericPerson has a given Disability, one pair per persisted row, so a person
 * with three disabilities has three rows. Both properties are ends of XPO associations, so
 * assigning one through SetPropertyValue also updates the matching collection on the referenced
 * object.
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
    public class GP_Disabilities : DevExpress.Persistent.BaseImpl.BaseObject
    {
        public GP_Disabilities(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        /// <summary>
        /// Runs only when a new row is created, not when one is loaded, and adds nothing beyond the
        /// base setup.
        /// </summary>
        public override void AfterConstruction()
        {

            base.AfterConstruction();
        }
        

        [Association("GP_Disabilities-GenericPerson")]
        public GenericPerson GenericPerson
        {
            get
            {
                return GetPropertyValue<GenericPerson>("GenericPerson");
            }
            set
            {
                // SetPropertyValue marks the row as changed and raises the change notice, and a
                // plain field write would skip both.
                SetPropertyValue<GenericPerson>("GenericPerson", value);
            }
        }

        [Association("GP_Disabilities-Disability")]
        public Disability Disability
        {
            get
            {
                return GetPropertyValue<Disability>("Disability");
            }
            set
            {
                SetPropertyValue<Disability>("Disability", value);
            }
        }
    }


}
