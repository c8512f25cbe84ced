/*
 * Stores a named tribe linked many-to-many to people through GP_Tribe link objects. Name is
 * required, unique and indexed.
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
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class Tribe : BaseObject
    {
        public Tribe(Session session) : base(session) { }

        [RuleRequiredField]
        [Indexed]
        [RuleUniqueValue]
        public string Name
        {
            get { return (string)GetPropertyValue("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }


        /// <summary>
        /// Hidden in list, lookup and detail views one by one rather than with Browsable(false). It
        /// reads the GenericPerson member of each link in Links, and adding a person creates a link
        /// object.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [ManyToManyAlias("Links", "GenericPerson")]
        public XPManyToManyAliasList<GenericPerson> GenericPerson
        {
            get { return (XPManyToManyAliasList<GenericPerson>)GetList<GenericPerson>("GenericPerson"); }
        }


        /// <summary>
        /// Its association name must match the one declared on GP_Tribe.
        /// </summary>
        [Association("GP_Tribe-Tribe", typeof(GP_Tribe))]
        protected IList<GP_Tribe> Links
        {
            get { return GetList<GP_Tribe>("Links"); }
        }

    }
}
