/*
 * Persists a named category of administrative time together with its funders, linked through
 * FunderAdminType records. AdministrativeTime uses the Funder list here to narrow its funder and
 * type lookups against each other.
 */
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using DevExpress.ExpressApp;  
using DevExpress.Xpo.DB; 
using DevExpress.Data.Filtering;  
using DevExpress.Persistent.Base;  
using DevExpress.Persistent.BaseImpl; 
using DevExpress.Persistent.Validation;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.IntermediateObjects;
using System.ComponentModel;
using System.Collections.Generic;

namespace DALMERO.Module.Models.Activities
{
    [DefaultProperty("Name")]
    public class AdministrativeTimeType : BaseObject
    {
        public AdministrativeTimeType(Session session) : base(session) { }

        /// <summary>
        /// A name is required and must be unique among types. It is also the default display
        /// property.
        /// </summary>
        [RuleUniqueValue]
        [Indexed]        
        [RuleRequiredField] 
        public string Name
        {
            get
            {
                return ((string)(GetPropertyValue("Name")));
            }
            set
            {
                SetPropertyValue<string>("Name", value);
            }
        }
        [ManyToManyAlias("FunderLinks", "Funder")]
        public XPManyToManyAliasList<Funder> Funder
        {
            get { return (XPManyToManyAliasList<Funder>)GetList<Funder>("Funder"); }
        }

        /// <summary>
        /// Backing links for the Funder alias. The alias attribute names this property by string,
        /// so it must keep the name FunderLinks.
        /// </summary>
        [Association("FunderAdminType-AdministrativeTimeType", typeof(FunderAdminType))]
        protected IList<FunderAdminType> FunderLinks { get { return GetList<FunderAdminType>("FunderLinks"); } }
    }
}
