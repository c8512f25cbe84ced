/*
 * Base class for the analytics business objects. Before each save it stamps a lasting GUID,
 * assigned only while the GUID is still empty, and records the local time of the save. Both values
 * are hidden from every view. Because the class is non-persistent, its fields are stored with each
 * derived class.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;


namespace LorveRel.Module.BusinessObjects {
    [NonPersistent]
    public abstract class AnalyticsBaseObject : BaseObject
    {

        private DateTime _LastModifiedOn;

        private Guid _GlobalID;

        public AnalyticsBaseObject()
            : base()
        {

        }
        public AnalyticsBaseObject(Session session)
            : base(session)
        {

        }
        public override void AfterConstruction()
        {
            base.AfterConstruction();

        }
        protected override void OnSaving()
        {
            // Guid.Empty means the object has never been given an identity, so the ID is set on
            // the first save and kept on every later save.
            if (this.GlobalID == Guid.Empty)
            {
                this.GlobalID = Guid.NewGuid();
            }
            this.LastModifiedOn = DateTime.Now;
            base.OnSaving();
        }

        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        public DateTime LastModifiedOn
        {
            get { return _LastModifiedOn; }
            set { SetPropertyValue<DateTime>("LastModifiedOn", ref _LastModifiedOn, value); }
        }

        [VisibleInListView(false),NonCloneable,VisibleInDetailView(false),VisibleInLookupListView(false)]
        public Guid GlobalID
        {
            get { return _GlobalID; }
            set { SetPropertyValue<Guid>("GlobalID", ref _GlobalID, value); }
        }
    }
}
