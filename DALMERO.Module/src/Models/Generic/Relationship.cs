/*
 * Stores a named kind of relationship that people can be assigned to. Name is required, unique and
 * indexed, and it is the caption shown in lookups.
 */
using System.ComponentModel;
using DALMERO.Module.Models.Clients;
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class Relationship : BaseObject
    {
        public Relationship(Session session) : base(session) { }

        [RuleRequiredField]
        [Indexed]
        [RuleUniqueValue]
        public string Name
        {
            get { return (string)GetPropertyValue("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }

        /// <summary>
        /// Holds the people on the other end of this association, whose name must match the one on
        /// GenericPerson. The list is hidden only in detail views.
        /// </summary>
        [Association(@"GenericPerson-Relationship", typeof(GenericPerson))]
        [VisibleInDetailView(false)]
        public XPCollection<GenericPerson> GenericPerson
        {
            get { return GetCollection<GenericPerson>("GenericPerson"); }
        }
    }
}
