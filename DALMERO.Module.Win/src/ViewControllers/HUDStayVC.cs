/*
 * Keeps a stay from having two HUD records with the project entry or project exit collection type.
 * Once the detail view's controls exist, the value-changed events of the Stay and CollectionType
 * editors are hooked. Each change queries other HUD records with the same stay and collection
 * type. A match sets the editor back to its old value and raises a user-facing error.
 */
using System;
using System.ComponentModel;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DALMERO.Module.Models.HUDObjects;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.Persistent.BaseImpl;
using DevExpress.XtraEditors;
using DevExpress.ExpressApp.Editors;


namespace DALMERO.Module.Win.ViewControllers
{
    public class HUDStayVC : ViewController
    {
        private System.ComponentModel.IContainer components;

        public HUDStayVC()
        {
            InitializeComponent();
            // Target required Views (via the TargetXXX properties) and create their Actions.
            RegisterActions(components);
            // No object type is set, so this runs for every detail view; the handler returns early
            // when the current object is not a HUDObject.
            TargetViewType = ViewType.DetailView;
        }

        #region Methods
        protected override void OnViewControlsCreated()
        {
            base.OnViewControlsCreated();
            // Both editors share one handler, which tells them apart by the sender's editor type
            // and property name.
            foreach (PropertyEditor editor in (View as DetailView).GetItems<PropertyEditor>())
            {
                if (editor.PropertyName == "Stay")
                {
                    editor.ControlValueChanged += new EventHandler(editor_ControlValueChanged);
                }
                else if (editor.PropertyName == "CollectionType")
                {
                    editor.ControlValueChanged += new EventHandler(editor_ControlValueChanged);
                }
            }
        }
        void editor_ControlValueChanged(object sender, EventArgs e)
        {
            HUDObject hudObj = View.CurrentObject as HUDObject;
            if (hudObj == null) { return; }
            
            // The collection-type check needs a stay to compare against; with no stay picked yet,
            // a changed collection type is not checked.
            if (sender is DevExpress.ExpressApp.Win.Editors.EnumPropertyEditor && (sender as DevExpress.ExpressApp.Win.Editors.EnumPropertyEditor).PropertyName == "CollectionType" && hudObj.Stay != null)
            {
                EnumPropertyEditor enumPropEditor = sender as EnumPropertyEditor;
                // Only the project entry and exit collection types must be unique per stay; any
                // other value may repeat.
                if (enumPropEditor.Control.EditValue != null &&(enumPropEditor.Control.EditValue.Equals(CollectionType.ProjectEntry) || enumPropEditor.Control.EditValue.Equals(CollectionType.ProjectExit)))
                {
                    BinaryOperator critOp1 = new BinaryOperator("Stay", hudObj.Stay);
                    BinaryOperator critOp2 = new BinaryOperator("CollectionType", enumPropEditor.Control.EditValue);
                    // Leaves out the record itself, so setting a record to the collection type it
                    // already holds does not count as a clash.
                    BinaryOperator critOp3 = new BinaryOperator("Oid", hudObj.Oid, BinaryOperatorType.NotEqual);
                    // Example: stay S already has record R1 as ProjectEntry; choosing ProjectEntry
                    // on R2 with stay S finds R1, so the count is 1 and the change is refused.
                    using (XPCollection<HUDObject> propobjects = new XPCollection<HUDObject>(hudObj.Stay.HUDObject, new GroupOperator(GroupOperatorType.And, critOp1, critOp2, critOp3)))
                    {
                        if (propobjects.Count > 0)
                        {
                            // The message is built before the revert, since it names the newly
                            // chosen value read from the editor.
                            string error = "This stay already has an existing " + enumPropEditor.Control.EditValue;
                            enumPropEditor.Control.EditValue = enumPropEditor.Control.OldEditValue;
                            // The editor value is reset before the throw, so the control shows the
                            // previous value when the error appears.
                            throw new UserFriendlyException(error);
                        }
                    }
                }
            }
            else if (sender is DevExpress.ExpressApp.Win.Editors.LookupPropertyEditor && (sender as DevExpress.ExpressApp.Win.Editors.LookupPropertyEditor).PropertyName == "Stay")
            {
                LookupPropertyEditor lookupEditor = sender as LookupPropertyEditor;
                // Here the check runs on the stay just picked, and only when the record's current
                // collection type is entry or exit; other types may share a stay freely.
                if (lookupEditor.Control.EditValue != null && (hudObj.CollectionType.Equals(CollectionType.ProjectEntry) || hudObj.CollectionType.Equals(CollectionType.ProjectExit)))
                {
                    BinaryOperator critOp1 = new BinaryOperator("Stay", lookupEditor.Control.EditValue);
                    BinaryOperator critOp2 = new BinaryOperator("CollectionType", hudObj.CollectionType);
                    BinaryOperator critOp3 = new BinaryOperator("Oid", hudObj.Oid, BinaryOperatorType.NotEqual);
                    // Uses the record's own session, since the stay being checked is the value
                    // just picked in the editor.
                    using (XPCollection<HUDObject> propobjects = new XPCollection<HUDObject>(hudObj.Session, new GroupOperator(GroupOperatorType.And, critOp1, critOp2, critOp3)))
                    {
                        if (propobjects.Count > 0)
                        {
                            string error = "This stay already has an existing " + hudObj.CollectionType;
                            lookupEditor.Control.EditValue = lookupEditor.Control.OldEditValue;
                            throw new UserFriendlyException(error);
                        }
                    }
                }
            }

        }
        #endregion

        /// <summary>
        /// Disposes the components used by this controller.
        /// </summary>
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
        }
        #endregion
    }
}
