/*
 * Holds the collection type and effective date chosen in the popup before a HUD record is made. It
 * also maps a collection type to its HUDObject detail view model.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Model;
using DALMERO.Module.Models.HUDObjects;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.ViewControllers {
    /// <summary>
    /// Not stored in the database; it exists only to back the popup's detail view.
    /// </summary>
    [NonPersistent]
    public class HUDParameters : BaseObject {
        public HUDParameters(Session session)
            : base(session) {
        }
        public override void AfterConstruction() {
            base.AfterConstruction();
            // CollectionType is left at zero, which is ProjectEntry, so only the date needs a
            // default.
            this.EffectiveDate = DateTime.Now;
        }
        private CollectionType _CollectionType;
        public CollectionType CollectionType {
            get { return _CollectionType; }
            set { SetPropertyValue<CollectionType>("CollectionType", ref _CollectionType, value); }
        }
        private DateTime _EffectiveDate;
        public DateTime EffectiveDate {
            get { return _EffectiveDate; }
            set { SetPropertyValue<DateTime>("EffectiveDate", ref _EffectiveDate, value); }
        }
        public static IModelDetailView GetViewModel(XafApplication application, CollectionType collectiontype) {
            // For example, ProjectExit gives HUDObject_DetailView_ProjectExit. A view with that ID
            // must exist in the application model.
            string modelname = "HUDObject_DetailView_" + collectiontype.ToString();
            return (IModelDetailView)application.Model.Views[modelname];
        }
    }
}
