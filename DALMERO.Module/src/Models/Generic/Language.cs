/*
 * Persistent lookup value with a display Name and a collection of GP_SecondaryLanguage link
 * objects. Through these links, every person record that lists this language is reachable from the
 * language.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.IntermediateObjects;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class Language : BaseObject
    {
        public Language(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }

        [Association("GP_SecondaryLanguage-SecondaryLanguage")]
        public XPCollection<GP_SecondaryLanguage> GenericPersons
        {
            get { return GetCollection<GP_SecondaryLanguage>("GenericPersons"); }
        }
    }
}
