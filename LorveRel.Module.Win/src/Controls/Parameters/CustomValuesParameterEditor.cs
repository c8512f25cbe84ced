/*
 * Builds a drop-down limited to a parameter's predefined string values, pre-selects the stored
 * value, and returns the chosen string, or null after the ellipsis button clears it.
 */
namespace LorveRel.Module.Win.Controls.Parameters {
    using System;
    using System.Collections.Generic;
    using LorveRel.Module.BusinessObjects;
    using System.Windows.Forms;
    using DevExpress.XtraEditors;
    using DevExpress.XtraEditors.Controls;

    internal class CustomValuesParameterEditor : ParameterEditor {
        public CustomValuesParameterEditor(SpreadsheetReportParameter parameter)
            : base(parameter) {
        }
        public override Control CreateControl() {
            ComboBoxEdit edit = new ComboBoxEdit();
            edit.Properties.TextEditStyle = TextEditStyles.HideTextEditor;
            List<string> values = new List<string>();
            // A null or empty CustomValues leaves the list empty instead of reaching Split.
            if(!string.IsNullOrEmpty(Parameter.CustomValues)) {
                // Entries may be separated by semicolons or new lines, and empty pieces are
                // dropped, so "a;;b" gives the two items a and b.
                values.AddRange(Parameter.CustomValues.Split(new string[] { ";", Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries));
            }
            edit.Properties.Items.AddRange(values);
            edit.Properties.Buttons.Add(new EditorButton(ButtonPredefines.Ellipsis));
            edit.ButtonClick += edit_ButtonClick;
            Control = edit;
            (Control as ComboBoxEdit).EditValue = TryGetValue<string>();
            return Control;
        }

        void edit_ButtonClick(object sender, ButtonPressedEventArgs e) {
            if(e.Button.Kind == ButtonPredefines.Ellipsis) {
                (sender as ComboBoxEdit).EditValue = null;
            }
        }

        public override object GetControlValueCore() {
            // The value is returned without conversion: the selected item string, or null.
            return (Control as ComboBoxEdit).EditValue;
        }
    }
}
