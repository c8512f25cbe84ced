/*
 * Stores a named referral source that calls, stays and people can be linked to. Name is required,
 * unique and indexed, and XAF shows it as the record's caption. People are reached through
 * GP_ReferralSource link objects: GPLinks holds the links, and GenericPerson exposes the person at
 * the far end of each link.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DALMERO.Module.Models.Calls;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.IntermediateObjects;
using DALMERO.Module.Models.Stays;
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
    [ImageName("BO_Referral")]
    [DefaultProperty("Name")]
    public class ReferralSource : BaseObject
    {
        public ReferralSource(Session session) : base(session) { }

        /// <summary>
        /// Call and Calls are two separate associations to Call, told apart only by their names,
        /// and those names must match the ones used on the Call side.
        /// </summary>
        [Association("Call-ReferralSource", typeof(Call))]
        [Browsable(false)]
        public XPCollection<Call> Call
        {
            get { return GetCollection<Call>("Call"); }
        }

        [Association("Call-ReferralSources", typeof(Call))]
        [Browsable(false)]
        public XPCollection<Call> Calls
        {
            get { return GetCollection<Call>("Calls"); }
        }

        [Browsable(false)]
        [Association("Stay-ReferralSources", typeof(Stay))]
        public XPCollection<Stay> Stay
        {
            get { return GetCollection<Stay>("Stay"); }
        }

        /// <summary>
        /// Reads through each GP_ReferralSource in GPLinks to its GenericPerson member, so adding a
        /// person here creates a link object. It is hidden from the UI.
        /// </summary>
        [Browsable(false)]
        [ManyToManyAlias("GPLinks", "GenericPerson")]
        public XPManyToManyAliasList<GenericPerson> GenericPerson
        {
            get { return (XPManyToManyAliasList<GenericPerson>)GetList<GenericPerson>("GenericPerson"); }
        }

        [Association("GP_ReferralSource-ReferralSource", typeof(GP_ReferralSource))]
        protected IList<GP_ReferralSource> GPLinks
        {
            get { return GetList<GP_ReferralSource>("GPLinks"); }
        }

        [RuleRequiredField]
        [Indexed]
        [RuleUniqueValue]
        public string Name
        {
            get { return (string)GetPropertyValue("Name"); }
            set { SetPropertyValue<string>("Name", value); }
        }
    }
}
