/*
 * Name-captioned contact record that also lists the GP_Contact link objects pointing at it, tying
 * contacts to generic persons many-to-many through those links.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.IntermediateObjects;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class Contact : BaseObject
    {
        public Contact(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }

        /// <summary>
        /// Collection end of "GP_Contact-Contact"; entries are link objects, each leading on to one
        /// person.
        /// </summary>
        [Association("GP_Contact-Contact")]
        public XPCollection<GP_Contact> GenericPersons
        {
            get { return GetCollection<GP_Contact>("GenericPersons"); }
        }
    }
}
