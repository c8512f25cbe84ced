using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Layout;
using DevExpress.ExpressApp.Model;
using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Win.CustomControls;

namespace LandaTec.Module.Win.ViewControllers
{
    public partial class AdditionalInfoSourceVC
    {
        /// <summary>
        /// One item per field of the additional-info field set, hosting a FieldHolderControlDetailItem;
        /// the item id is "AI_" followed by the field's Oid, which FieldHolderControlDetailItem reads
        /// back. Items already added are kept.
        /// </summary>
        private void CreateControlDetailItems(AdditionalInfoFieldSet fieldset)
        {
            if (fieldset == null || fieldset.FieldSet == null)
                return;
            foreach (FieldDetails details in fieldset.FieldSet.FieldDetails)
            {
                string id = "AI_" + details.Field.Oid;
                if (controlItemLookup.ContainsKey(id))
                    continue;
                IModelControlDetailItem model = View.Model.GetNode(id) as IModelControlDetailItem ?? View.Model.AddNode<IModelControlDetailItem>(id);
                ControlDetailItem item = new ControlDetailItem(id, new FieldHolderControlDetailItem());
                item.CreateControl();
                (View as DetailView).AddItem(item);
                controlItemLookup.Add(id, model);
            }
        }
    }
}
