/*
 * Persists a customized layout node as unbounded text for the detail view named by DetailViewID,
 * and finds the FormType that refers back to it.
 */
using System;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;

namespace MilaRix.Models
{
    public class FormCustomization : BaseObject
    {
        public FormCustomization(Session session) : base(session) { }

        public String DetailViewID
        {
            get { return (String)GetPropertyValue("DetailViewID"); }
            set { SetPropertyValue("DetailViewID", value); }
        }

        [Size(SizeAttribute.Unlimited)]
        public String Node
        {
            get { return (String)GetPropertyValue("Node"); }
            set { SetPropertyValue("Node", value); }
        }

        public FormType GetFormType()
        {
            // FormType holds the reference, so the search runs over FormType by its
            // FormCustomization field and returns the first match or null.
            FormType type = base.Session.FindObject<FormType>(new BinaryOperator("FormCustomization", this));
            return type;
        }
    }
}
