/*
 * Stores a named topic, grouped under an optional TopicCategory and linked many-to-many to
 * outreach records through OutreachTopic link objects. Name is required, but unlike TopicCategory
 * and the other lookup types here it has no uniqueness rule. Two topics may therefore share a
 * name.
 */
using System.Collections.Generic;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DALMERO.Module.Models.Activities;
using DALMERO.Module.Models.IntermediateObjects;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using DevExpress.Persistent.BaseImpl;


namespace DALMERO.Module.Models.Generic
{
    [DefaultProperty("Name")]
    public class Topic : BaseObject
    {
        public Topic(Session session) : base(session) { }

        private string _Name;
        [Indexed]
        [RuleRequiredField]
        public string Name
        {
            get { return _Name; }
            set { SetPropertyValue("Name", ref _Name, value); }
        }

        private TopicCategory _TopicCategory;
        /// <summary>
        /// A plain reference with no association, so a category keeps no list of its topics.
        /// Leaving it null is allowed.
        /// </summary>
        public TopicCategory TopicCategory
        {
            get { return _TopicCategory; }
            set { SetPropertyValue("TopicCategory", ref _TopicCategory, value); }
        }

        /// <summary>
        /// Maps to the Outreach member of each OutreachTopic in OutreachLinks, so adding an
        /// outreach record here creates a link object.
        /// </summary>
        [ManyToManyAlias("OutreachLinks", "Outreach")]
        public XPManyToManyAliasList<Outreach> Outreach
        {
            get { return (XPManyToManyAliasList<Outreach>)GetList<Outreach>("Outreach"); }
        }

        [Association("OutreachTopic-Topic", typeof(OutreachTopic))]
        protected IList<OutreachTopic> OutreachLinks
        {
            get { return GetList<OutreachTopic>("OutreachLinks"); }
        }
    }
}
