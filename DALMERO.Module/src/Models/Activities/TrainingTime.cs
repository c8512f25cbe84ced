/*
 * A persisted activity that links a funder with a training time type and rebuilds its subject from
 * the class caption and the type on every save. The two references narrow each other's lookup
 * choices, so picking one limits what the other can offer.
 */
using System.ComponentModel;

using MilaRix.Attributes;
using DALMERO.Module.Models.Generic;

using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Activities
{
    [AllowBackup(true)]
    [DefaultProperty("Subject")]
    [VisibleInReports(true)]
    [NavigationItem(false)]
    public class TrainingTime : Activity
    {
        private Funder _Funder;
        private TrainingTimeType _TrainingTimeType;

        public TrainingTime(Session session)
            : base(session)
        {

        }

        public override void AfterConstruction()
        {
            base.AfterConstruction();
            // This runs only for newly created objects, not when loading stored ones, so each new
            // record gets its own additional-fields object.
            AdditionalFields = new AdditionalFields(Session);
        }
        protected override void OnSaving()
        {
            base.OnSaving();
            // Subject is overwritten on every save, so any edit made to it directly is replaced.
            Subject = GetSubject();
        }

        private string GetSubject()
        {
            // A null type formats as empty text, which leaves the subject as the caption followed
            // by " - ".
            return string.Format("{0} - {1}", CaptionHelper.GetClassCaption(this.GetType().FullName), TrainingTimeType);
        }

        /// <summary>
        /// Hidden from every view. With no type chosen, all funders are offered; otherwise only
        /// funders whose type collection holds the chosen type.
        /// </summary>
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [DataSourceCriteria("Iif('@This.TrainingTimeType' == null, Oid is not null, TrainingTimeType[Oid = '@This.TrainingTimeType.Oid'])")]
        public Funder Funder
        {
            get { return _Funder; }
            set { SetPropertyValue("Funder", ref _Funder, value); }
        }

        /// <summary>
        /// The same filter, in reverse, applies to types through their funder collection.
        /// </summary>
        [DataSourceCriteria("Iif('@This.Funder' == null, Oid is not null, Funder[Oid = '@This.Funder.Oid'])")]
        public TrainingTimeType TrainingTimeType
        {
            get { return _TrainingTimeType; }
            set { SetPropertyValue("TrainingTimeType", ref _TrainingTimeType, value); }
        }
    }
}
