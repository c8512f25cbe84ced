/*
 * Shows a Decimal or Integer report parameter as a WinForms NumericUpDown and reads the entered
 * number back.
 */
namespace LorveRel.Module.Win.Controls.Parameters {
    using LorveRel.Module.BusinessObjects;
    using System.Windows.Forms;

    internal class NumericParameterEditor : ParameterEditor {
        public NumericParameterEditor(SpreadsheetReportParameter parameter)
            : base(parameter) {
        }
        public override Control CreateControl() {
            Control = new NumericUpDown();
            (Control as NumericUpDown).DecimalPlaces = Parameter.ParameterType == SpreadsheetReportParameter.SpreadsheetReportParameterType.Integer ? 0 : 2;
            (Control as NumericUpDown).Maximum = int.MaxValue;
            (Control as NumericUpDown).Minimum = int.MinValue;
            (Control as NumericUpDown).Value = TryGetValue<decimal>();
            return Control;
        }
        public override object GetControlValueCore() {
            // Value is a decimal, even for Integer parameters.
            return (Control as NumericUpDown).Value;
        }
    }
}
