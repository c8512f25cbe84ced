/*
 * Name-captioned lookup record that also lists the GP_Disabilities link objects pointing at it,
 * relating disabilities to generic persons many-to-many.
 */
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;
using DALMERO.Module.Models.IntermediateObjects;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class Disability : BaseObject
    {
        public Disability(Session session) : base(session) { }

        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }

        /// <summary>
        /// Collection end of "GP_Disabilities-Disability"; it holds link objects, not persons, so
        /// each entry must be followed to reach a person.
        /// </summary>
        [Association("GP_Disabilities-Disability")]
        public XPCollection<GP_Disabilities> GenericPersons
        {
            get { return GetCollection<GP_Disabilities>("GenericPersons"); }
        }
    }
}
