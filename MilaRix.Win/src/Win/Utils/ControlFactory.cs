/*
 * Builds a property editor for one member of a business object, bound to that object and with its
 * control created, for use outside a generated detail view. GenerateControl finds the object's
 * detail view model, reuses or adds the member's view item node, and points it at the class
 * member. It then picks the editor type through the shared calculator and instantiates it with the
 * object type and model. A popup handler makes a lookup's list accept a single click.
 */
using System;
using System.ComponentModel;

using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo.DB;
using DevExpress.ExpressApp.DetailViewProcessing;
using DevExpress.Xpo;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.ExpressApp.Model;

namespace MilaRix.Win.Utils {
    public class ControlFactory
    {
        /// <summary>
        /// One calculator instance is shared by all calls.
        /// </summary>
        static MemberEditorInfoCalculator detailViewEditorCalculator = new MemberEditorInfoCalculator();

        /// <summary>
        /// The editor the model gives the object's member, bound to the object, with its control
        /// created.
        /// </summary>
        public static ViewItem GenerateControl(object obj, string propertyName, XafApplication application, IObjectSpace space)
        {
            IModelDetailView view = (IModelDetailView)application.FindModelView(application.GetDetailViewId(obj.GetType()));
            // An existing node for the property is reused; otherwise one is added to the view
            // model, so later calls find it.
            IModelMemberViewItem model = view.GetNode(propertyName) as IModelMemberViewItem ?? view.AddNode<IModelMemberViewItem>(propertyName);
            model.PropertyName = propertyName;
            model.ModelMember = application.Model.BOModel.GetClass(obj.GetType()).AllMembers[propertyName];
            PropertyEditor editor = (PropertyEditor)Activator.CreateInstance(detailViewEditorCalculator.GetEditorType(model), obj.GetType(), model);
            // Setup runs before the object is assigned and the control created.
            if (editor is IComplexViewItem)
            {
                (editor as IComplexViewItem).Setup(space, application);
            }
            editor.CurrentObject = obj;
            editor.CreateControl();
            return editor;
        }

        private static void ResponseControlFactory_Popup(object sender, EventArgs e)
        {
            ILookupListEditor listView = ((sender as LookupEdit).PopupForm.ListView.Editor as ILookupListEditor);
            if (listView != null)
            {
                listView.ProcessSelectedItemBySingleClick = true;
            }
        }
    }
}
