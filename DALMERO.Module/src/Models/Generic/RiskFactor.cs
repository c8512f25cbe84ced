/*
 * Stores a named risk factor tied to people many-to-many through GP_RiskFactor link objects. Name
 * must be present and unique, and it is indexed in the database.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DALMERO.Module.Models.IntermediateObjects;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class RiskFactor : BaseObject
    {
        public RiskFactor(Session session) : base(session) { }

        [RuleUniqueValue]
        [Indexed]
        [RuleRequiredField]
        public string Name
        {
            get { return GetPropertyValue<string>("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }

        /// <summary>
        /// Exposes the GenericPerson member of each link in Links, so adding a person here adds a
        /// link object. It is hidden from every view.
        /// </summary>
        [Browsable(false)]
        [ManyToManyAlias("Links", "GenericPerson")]
        public XPManyToManyAliasList<Clients.GenericPerson> GenericPerson
        {
            get { return (XPManyToManyAliasList<Clients.GenericPerson>)GetList<Clients.GenericPerson>("GenericPerson"); }
        }

        /// <summary>
        /// Being protected, the link list is reached from outside only through GenericPerson. Its
        /// association name must match the one declared on GP_RiskFactor.
        /// </summary>
        [Association("GP_RiskFactor-RiskFactor", typeof(GP_RiskFactor))]
        protected IList<GP_RiskFactor> Links
        {
            get { return GetList<GP_RiskFactor>("Links"); }
        }
    }
}
