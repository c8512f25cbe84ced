/*
 * Stores a named type of victimization, linked many-to-many to people through GP_TOV link objects.
 * Name is required, unique and indexed.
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
    public class TypeOfVictimization : BaseObject
    {
        public TypeOfVictimization(Session session) : base(session) { }

        [RuleUniqueValue]
        [RuleRequiredField]
        [Indexed]
        public string Name
        {
            get { return GetPropertyValue<string>("Name"); ; }
            set { SetPropertyValue<string>("Name", value); }
        }

        /// <summary>
        /// Hidden from the UI. It reads the GenericPerson member of each GP_TOV in Links, and
        /// adding a person here creates a link object.
        /// </summary>
        [Browsable(false)]
        [ManyToManyAlias("Links", "GenericPerson")]
        public XPManyToManyAliasList<GenericPerson> GenericPerson
        {
            get { return (XPManyToManyAliasList<GenericPerson>)GetList<GenericPerson>("GenericPerson"); }
        }

        /// <summary>
        /// Protected, so outside code reaches the links only through GenericPerson. The name must
        /// match the association declared on GP_TOV.
        /// </summary>
        [Association("GP_TOV-TypeOfVictimization", typeof(GP_TOV))]
        protected IList<GP_TOV> Links
        {
            get { return GetList<GP_TOV>("Links"); }
        }
    }
}
