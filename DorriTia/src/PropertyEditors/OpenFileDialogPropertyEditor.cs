/*
 * String property editor for Windows Forms views that shows a button edit bound to the property
 * and fills it with a path picked from a file dialog. When the current object is an
 * ImportExportWizardItem set to Export, the button opens a save dialog so a new file name can be
 * entered. Every other case opens an open dialog. The control's Enabled state follows AllowEdit
 * both at creation and whenever AllowEdit changes. The click handler is unhooked when links break,
 * and Dispose releases the control and clears the field.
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
    public class OpenFileDialogPropertyEditor : PropertyEditor
    {
        private ButtonEdit buttonEdit;

        public OpenFileDialogPropertyEditor(Type objectType, IModelMemberViewItem model) : base(objectType, model) { }

        protected override object CreateControlCore()
        {
            if (buttonEdit == null)
            {
                buttonEdit = new ButtonEdit();
                buttonEdit.DataBindings.Add("EditValue", CurrentObject, PropertyName);
                // Disabling the whole control blocks both typing and the dialog button when
                // editing is not allowed.
                buttonEdit.Enabled = (bool)AllowEdit;
                buttonEdit.ButtonClick += buttonEdit_ButtonClick;
      
            }
            return buttonEdit;
        }

        void buttonEdit_ButtonClick(object sender, ButtonPressedEventArgs e)
        {

            bool open = true;
            // Any other object type, or an Import operation, keeps open true and shows the open
            // dialog.
            if (CurrentObject is DorriTia.Models.ImportExportWizardItem && (CurrentObject as DorriTia.Models.ImportExportWizardItem).Operation == DorriTia.Models.ImportExportOperation.Export)
            {
                open = false;
            }
            if (open)
            {
                using (OpenFileDialog dialog = new OpenFileDialog())
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        // A cancelled dialog leaves the current value untouched; the save branch
                        // below behaves the same.
                        buttonEdit.EditValue = dialog.FileName;
                    }
                }
            }
            else
            {
                using (SaveFileDialog dialog = new SaveFileDialog())
                {
                    if (dialog.ShowDialog() == DialogResult.OK)
                    {
                        buttonEdit.EditValue = dialog.FileName;
                    }
                }
            }
        }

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
            if (buttonEdit != null)
            {
                buttonEdit.Dispose();
            }
            // Clearing the field means a later CreateControlCore builds a fresh control instead of
            // returning a disposed one.
            buttonEdit = null;
            base.Dispose(disposing);
        }

        protected override void OnAllowEditChanged()
        {
            base.OnAllowEditChanged();
            // Before the control exists there is nothing to update; CreateControlCore applies
            // AllowEdit when it builds the control.
            if (Control != null)
            {
                (Control as ButtonEdit).Enabled = (bool)AllowEdit;
            }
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
