/*
 * Keeps the additional-info response set of a detail view's current object in step with the field
 * set configured for that object's type, and passes that response set to embedded field-holder
 * controls. When view controllers activate and the object type implements ISupportAdditionalInfo,
 * it fills the response set and subscribes to current-object changes so filling repeats for each
 * new object. It then gives each FieldHolderControlDetailItem its model item from the lookup, the
 * response set, the application and the object space. Deactivation removes the subscription.
 */
using System;
using System.Collections.Generic;
using DevExpress.ExpressApp;
using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Win.CustomControls;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Model;
using LandaTec.Module.Models.ResponseSets;
using DevExpress.Data.Filtering;
using LandaTec.Module.Interfaces;
using LandaTec.Module.Utils;

namespace LandaTec.Module.Win.ViewControllers
{
    public partial class AdditionalInfoSourceVC : DevExpress.ExpressApp.ViewController
    {
        /// <summary>
        /// Maps a detail item Id to its model item; it is indexed by ControlDetailItem.Id when
        /// field-holder controls are set up, so each such item's Id must already be present as a
        /// key.
        /// </summary>
        Dictionary<string, IModelControlDetailItem> controlItemLookup = new Dictionary<string, IModelControlDetailItem>();
        public AdditionalInfoSourceVC()
        {
            InitializeComponent();
            RegisterActions(components);
            TargetViewType = ViewType.DetailView;
        }
        protected override void OnActivated()
        {
            base.OnActivated();
        }

        void View_CurrentObjectChanged(object sender, EventArgs e)
        {
            SetAdditionalInfo();
        }

        private void SetAdditionalInfo() {
            // The field set is matched on typeName equal to the view type's full name; when none
            // exists, no response set is built, but CreateControlDetailItems is still called with
            // null.
            AdditionalInfoFieldSet fieldset = View.ObjectSpace.FindObject<AdditionalInfoFieldSet>(new BinaryOperator("typeName", View.ObjectTypeInfo.Type.FullName));
            if (View.CurrentObject != null && fieldset != null) {
                ISupportAdditionalInfo infoHolder = View.CurrentObject as ISupportAdditionalInfo;
                ResponseSet set = infoHolder.AdditionalInfo;
                // The existing set is passed by ref so PopulateResponseSet can replace it, and the
                // result is then written back to the current object.
                ResponseSetGenerator.PopulateResponseSet(View.CurrentObject, fieldset.FieldSet, ref set);
                infoHolder.AdditionalInfo = set;
            }
            CreateControlDetailItems(fieldset);
        }
        protected override void OnDeactivated()
        {
            View.CurrentObjectChanged -= new EventHandler(View_CurrentObjectChanged);
            base.OnDeactivated();
        }
        protected override void OnViewControllersActivated()
        {
            base.OnViewControllersActivated();
            if (View.ObjectTypeInfo.Implements<ISupportAdditionalInfo>()) {
                SetAdditionalInfo();
                View.CurrentObjectChanged += new EventHandler(View_CurrentObjectChanged);
                foreach (ControlDetailItem item in (View as DetailView).GetItems<ControlDetailItem>())
                {
                    if (item.Control is FieldHolderControlDetailItem)
                    {
                        (item.Control as FieldHolderControlDetailItem).SetInfo(controlItemLookup[item.Id], (View.CurrentObject as ISupportAdditionalInfo).AdditionalInfo, Application, View.ObjectSpace);
                    }
                }
            }
        }
    }
}
