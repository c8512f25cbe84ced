/*
 * String property editor for Windows Forms views that shows a button edit bound to the property.
 * Clicking the button opens a folder browser and writes the chosen path into the editor. The
 * control is created once and data-bound to the current object, and the click handler is removed
 * when the framework breaks links to the control. Reads and writes go through the ButtonEdit's
 * EditValue. The false in the PropertyEditor attribute keeps it from being the default string
 * editor, so it applies only where the model selects it.
 */
using System;
using System.Windows.Forms;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;

namespace DorriTia.PropertyEditors
{
    [PropertyEditor(typeof(String), false)]
    public class FolderSelectionDialogPropertyEditor : PropertyEditor
    {
        private ButtonEdit buttonEdit;

        public FolderSelectionDialogPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        protected override object CreateControlCore()
        {
            // The null check reuses the existing control on later calls; the binding captures the
            // CurrentObject present when the control is first built.
            if (buttonEdit == null)
            {
                buttonEdit = new ButtonEdit();
                buttonEdit.DataBindings.Add("EditValue", CurrentObject, PropertyName);
                buttonEdit.ButtonClick += buttonEdit_ButtonClick;
            }
            return buttonEdit;
        }

        void buttonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {
            using (FolderBrowserDialog dialog = new FolderBrowserDialog())           
            {    
                // A cancelled dialog leaves the current value untouched.
                if (dialog.ShowDialog() == DialogResult.OK)
                {
                    buttonEdit.EditValue = dialog.SelectedPath;
                }
            }
        }

        /// <summary>
        /// Unhooking the handler stops a detached control from opening dialogs for this editor.
        /// </summary>
        public override void BreakLinksToControl(bool unwireEventsOnly)
        {
            if (buttonEdit != null)
            {
                buttonEdit.ButtonClick -= buttonEdit_ButtonClick;
            }
            base.BreakLinksToControl(unwireEventsOnly);
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
        }

        protected override object GetControlValueCore()
        {
            return (Control as ButtonEdit).EditValue;
        }

        protected override void ReadValueCore()
        {
            (Control as ButtonEdit).EditValue = PropertyValue;
        }
    }
}
