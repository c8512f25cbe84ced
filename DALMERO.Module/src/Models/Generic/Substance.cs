/*
 * Stores a named substance, linked many-to-many to people through GP_Substance link objects. Name
 * is required, unique and indexed, and the record is shown with its own icon.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.IntermediateObjects;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    [ImageName("BO_AbusedSubstances")]
    public class Substance : BaseObject
    {
        public Substance(Session session) : base(session) { }

        [Indexed]
        [RuleRequiredField]
        [RuleUniqueValue]
        public string Name
        {
            get { return (string)GetPropertyValue("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }

        /// <summary>
        /// Holds the link objects. Its association name must match the one declared on
        /// GP_Substance.
        /// </summary>
        [Association("GP_Substance-Substance", typeof(GP_Substance))]
        protected IList<GP_Substance> Links
        {
            get { return GetList<GP_Substance>("Links"); }
        }

        /// <summary>
        /// The list is named Person, while each link's member is GenericPerson. GetList must be
        /// passed the list's own name, Person, not the member name.
        /// </summary>
        [Browsable(false)]
        [ManyToManyAlias("Links", "GenericPerson")]
        public XPManyToManyAliasList<GenericPerson> Person
        {
            get { return (XPManyToManyAliasList<GenericPerson>)GetList<GenericPerson>("Person"); }
        }

    }
}
