/*
 * Persists an outreach event as an Activity subclass with a county, outreach type, funder, three
 * outcome counts, audience types and topics. Funder and OutreachType filter each other's lookup
 * lists. Audience types are owned by the outreach, and topics come through OutreachTopic link
 * records. Subject is rebuilt from the class caption and the outreach type on each save, and new
 * records get a fresh AdditionalFields object.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Xpo.Helpers;
using DevExpress.ExpressApp;  
using DevExpress.Xpo.DB;  
using DevExpress.Data.Filtering;  
using DevExpress.Persistent.Base;  
using DevExpress.Persistent.BaseImpl; 
using DALMERO.Module.Models.Generic;
using OmegaAddresses.Models;
using System.ComponentModel;
using MilaRix.Attributes;
using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.IntermediateObjects;
using System.Collections.Generic;  
namespace DALMERO.Module.Models.Activities
{
    [VisibleInReports(true)]
    [DefaultProperty("Subject")]
    [AllowBackup(true)]
    [NavigationItem(false)]
    public class Outreach : Activity
    { 
        /// <summary>
        /// Backing fields for the properties below. Each setter goes through SetPropertyValue, so
        /// XPO tracks the change.
        /// </summary>
        GenericCounty _County;
        int _OutcomesGiven;
        int _OutcomesReturned;
        int _OutcomesMet;
        Funder _Funder;
        OutreachType _OutreachType;
        public Outreach(Session session)
            : base(session)
        {

        }
        public override void AfterConstruction()
        {
            base.AfterConstruction(); 
            AdditionalFields=new AdditionalFields(Session);
        }
        /// <summary>
        /// Here base.OnSaving runs first and Subject is assigned afterwards. Anything the base step
        /// does therefore sees the Subject from before this save.
        /// </summary>
        protected override void OnSaving()
        {
            base.OnSaving();
            Subject = GetSubject();
        }
        /// <summary>
        /// Gives "&lt;class caption&gt; - &lt;outreach type&gt;". With no type set, the part after
        /// the dash is empty.
        /// </summary>
        string GetSubject()
        {
            return String.Format("{0} - {1}", DevExpress.ExpressApp.Utils.CaptionHelper.GetClassCaption(GetType().FullName), OutreachType);
        }
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        public GenericCounty County
        {
            get { return _County; }
            set { SetPropertyValue("County", ref _County, value); }
        }
        /// <summary>
        /// Plain counts with no range check here. They start at 0 for a new outreach.
        /// </summary>
        public int OutcomesGiven
        {
            get { return _OutcomesGiven; }
            set { SetPropertyValue<int>("OutcomesGiven", ref _OutcomesGiven, value); }
        }
        public int OutcomesReturned
        {
            get { return _OutcomesReturned; }
            set { SetPropertyValue<int>("OutcomesReturned", ref _OutcomesReturned, value); }
        }
        public int OutcomesMet
        {
            get { return _OutcomesMet; }
            set { SetPropertyValue<int>("OutcomesMet", ref _OutcomesMet, value); }
        }
        /// <summary>
        /// With an outreach type chosen, only funders whose OutreachType collection holds it are
        /// listed. With none, 'Oid is not null' lets every funder through.
        /// </summary>
        [DataSourceCriteria("Iif('@This.OutreachType' == null, Oid is not null, OutreachType[Oid = '@This.OutreachType.Oid'])")]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public Funder Funder
        {
            get { return _Funder; }
            set { SetPropertyValue("Funder", ref _Funder, value); }
        }
        /// <summary>
        /// Mirror filter on the type lookup, keyed on the chosen funder.
        /// </summary>
        [DataSourceCriteria("Iif('@This.Funder' == null, Oid is not null, Funder[Oid = '@This.Funder.Oid'])")]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public OutreachType OutreachType
        {
            get { return _OutreachType; }
            set { SetPropertyValue("OutreachType", ref _OutreachType, value); }
        }
        /// <summary>
        /// Aggregated, so audience records belong to this outreach and are deleted with it.
        /// </summary>
        [Association("Outreach-OutreachAudienceType", typeof(OutreachAudienceType)),
        Aggregated]
        public XPCollection<OutreachAudienceType> OutreachAudienceType
        {
           get{return (XPCollection<OutreachAudienceType>)GetCollection <OutreachAudienceType>("OutreachAudienceType");}
        }

        /// <summary>
        /// Topics read through each OutreachTopic link in TopicLinks, which the alias names by
        /// string.
        /// </summary>
        [ManyToManyAlias(("TopicLinks"), ("Topic"))]
        public XPManyToManyAliasList<Topic> Topic
        {
            get
            {
                return (XPManyToManyAliasList<Topic>)GetList<Topic>("Topic");
            }
        }

        [Association("OutreachTopic-Outreach", typeof(OutreachTopic))]
        protected IList<OutreachTopic> TopicLinks
        {
            get { return GetList<OutreachTopic>("TopicLinks"); }
        }
    }

}
