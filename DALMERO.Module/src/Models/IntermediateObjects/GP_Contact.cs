/*
 * Links one GenericPerson to one Contact as its own persisted XPO row, so several rows can tie a
 * person to many contacts and a contact to many persons. Each property is one end of an XPO
 * association, and its name must match the collection declared with the same association name on
 * the other class.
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
    /// <summary>
    /// Each row gets its own key from BaseObject, and nothing here stops two rows from holding the
    /// same pair.
    /// </summary>
    public class GP_Contact : DevExpress.Persistent.BaseImpl.BaseObject
    {
        public GP_Contact(DevExpress.Xpo.Session session)
            : base(session)
        {

        }
        public override void AfterConstruction()
        {

            // XPO calls this only for objects newly created in a Session, not for rows loaded from
            // the database.
            base.AfterConstruction();
        }
        


        [Association("GP_Contact-Contact")]
        public Contact Contact
        {
            get
            {
                // The string key must stay equal to the property name, because XPO tracks and
                // stores the value under it.
                return GetPropertyValue<Contact>("Contact");
            }
            set
            {
                SetPropertyValue<Contact>("Contact", value);
            }
        }

        [Association("GP_Contact-GenericPerson")]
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
