/*
 * Edits a string property with a ResponseCommentControl and writes every edit straight into the
 * property. CreateControlCore keeps the control in a field and hooks its EditValueChanged; that
 * handler assigns the new value and raises OnControlValueChanged so listeners see the change.
 * ReadValueCore copies the property back into the control.
 */
using System;
using LandaTec.Module.Win.CustomControls;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Model;

// For more examples on how to implement a PropertyEditor, please see:
// https://www.devexpress.com/Support/Center/p/E1689
namespace LandaTec.Module.Win.Editors
{
    [PropertyEditor(typeof(string), false)]
    public class CommentsPropertyEditor : DevExpress.ExpressApp.Editors.PropertyEditor
        {
        ResponseCommentControl control;
        public CommentsPropertyEditor(Type objectType, IModelMemberViewItem model)
        : base(objectType, model)
        {

        }

        protected override System.Object CreateControlCore()
        {
            control = new ResponseCommentControl();
            control.EditValueChanged += new EventHandler(control_EditValueChanged);
            return control;
        }

        void control_EditValueChanged(object sender, EventArgs e)
        {
            PropertyValue = (sender as DevExpress.XtraEditors.MemoEdit).EditValue;
            OnControlValueChanged();
            
        }

        protected override System.Object GetControlValueCore()
        {
            return control.EditValue;
        }

        protected override void ReadValueCore()
        {
            // There is no null check here, so this relies on CreateControlCore having run first.
            control.EditValue = PropertyValue;            
        }
    }

    }
