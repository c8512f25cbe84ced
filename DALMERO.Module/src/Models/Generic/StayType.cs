/*
 * Stores a named type of stay, linked many-to-many to funders through FunderStayType link objects.
 * Name is required, unique and indexed. Funder carries no Browsable(false), so the funder list
 * shows in the UI and can be edited from a stay type.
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
    public class StayType : BaseObject
    {
        public StayType(Session session) : base(session) { }

        private string _Name;
        [RuleUniqueValue]
        [Indexed]
        [RuleRequiredField]
        public string Name
        {
            get { return _Name; }
            set { SetPropertyValue("Name", ref _Name, value); }
        }

        /// <summary>
        /// Maps to the Funder member of each FunderStayType in FunderLinks, so adding a funder here
        /// creates a link object.
        /// </summary>
        [ManyToManyAlias("FunderLinks", "Funder")]
        public XPManyToManyAliasList<Funder> Funder
        {
            get { return (XPManyToManyAliasList<Funder>)GetList<Funder>("Funder"); }
        }


        [Association("FunderStayType-StayType", typeof(FunderStayType))]
        protected IList<FunderStayType> FunderLinks
        {
            get { return GetList<FunderStayType>("FunderLinks"); }
        }
    }
}
