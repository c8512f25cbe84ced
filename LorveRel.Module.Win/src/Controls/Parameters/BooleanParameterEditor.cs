/*
 * Supplies a True/False drop-down editor for a boolean report parameter, with an ellipsis button
 * that clears the choice so the parameter can be left unset. CreateControl must run before
 * GetControlValueCore, because GetControlValueCore reads the Control that CreateControl stores.
 */
namespace LorveRel.Module.Win.Controls.Parameters {
    using System;
    using System.Collections.Generic;
    using LorveRel.Module.BusinessObjects;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;

    internal class BooleanParameterEditor : ParameterEditor {
        public BooleanParameterEditor(SpreadsheetReportParameter parameter)
            : base(parameter) {
        }
        public override Control CreateControl() {
            ComboBoxEdit edit = new ComboBoxEdit();
            // Hiding the text box limits input to the two listed strings.
            edit.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            edit.Properties.Items.AddRange(new List<string> { bool.TrueString, bool.FalseString });
            edit.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
            edit.ButtonClick += edit_ButtonClick;
            Control = edit;
            (Control as ComboBoxEdit).EditValue = TryGetValue<bool>();
            return Control;
        }

        void edit_ButtonClick(object sender, ButtonPressedEventArgs e) {
            if(e.Button.Kind == ButtonPredefines.Ellipsis) {
                (sender as ComboBoxEdit).EditValue = null;
            }
        }

        public override object GetControlValueCore() {
            // An empty editor yields a null bool? rather than false, so an unset parameter stays
            // distinct from a false one.
            return (Control as ComboBoxEdit).EditValue != null ? Convert.ToBoolean((Control as ComboBoxEdit).EditValue) : (bool?)null;
        }
    }
}
