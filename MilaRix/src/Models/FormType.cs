/*
 * Named form type that can point to one FormCustomization and records its parent object type as a
 * string. Both of those fields are hidden from the UI, and Name is the default display property.
 */
using System;
using DevExpress.Persistent.BaseImpl;
using System.ComponentModel;
using DevExpress.Xpo;


namespace MilaRix.Models
{
    [DefaultProperty("Name")]
    public class FormType : BaseObject
    {
        public FormType(Session session) : base(session) { }
        public String Name
        {
            get { return (String)GetPropertyValue("Name"); }
            set { SetPropertyValue("Name", value); }
        }

        [Browsable(false)]
        public String ParentObjectType
        {
            get { return (String)GetPropertyValue("ParentObjectType"); }
            set { SetPropertyValue("ParentObjectType", value); }
        }


        /// <summary>
        /// FormCustomization.GetFormType searches on this reference to find its form type.
        /// </summary>
        [Browsable(false)]
        public FormCustomization FormCustomization
        {
            get { return (FormCustomization)GetPropertyValue("FormCustomization"); }
            set { SetPropertyValue("FormCustomization", value); }
        }

    }
}
