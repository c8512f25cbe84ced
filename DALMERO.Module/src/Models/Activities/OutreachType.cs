/*
 * Persists a named kind of outreach together with its funders, linked through FunderOutreachType
 * records. Outreach narrows its funder and type lookups against the links kept here.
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
using System.Collections.Generic;
using System.ComponentModel;  

namespace DALMERO.Module.Models.Activities
{
    [DefaultProperty("Name")]
    public class OutreachType : BaseObject
    {
        string _Name;

        public OutreachType(Session session) : base(session) { }

        /// <summary>
        /// Stored in a backing field rather than XPO's property store. It is required, unique and
        /// indexed like the other lookup names.
        /// </summary>
        [RuleRequiredField]
        [RuleUniqueValue] 
        [Indexed]
        public string Name
        {
            get
            {
                return _Name;
            }
            set
            {
                SetPropertyValue("Name", ref _Name, value);
            }
        }
        [ManyToManyAlias("FunderLinks", "Funder")]
        public XPManyToManyAliasList<Funder> Funder
        {
            get { return (XPManyToManyAliasList<Funder>)GetList<Funder>("Funder"); }
        }

        /// <summary>
        /// Link records behind the Funder alias. The alias refers to this property by the string
        /// "FunderLinks".
        /// </summary>
        [Association("FunderOutreachType-OutreachType", typeof(FunderOutreachType))]
        protected IList<FunderOutreachType> FunderLinks { get { return GetList<FunderOutreachType>("FunderLinks"); } }
    }
}
