/*
 * Gives each report parameter a DevExpress editor control for one value type. A subclass creates
 * its control preset from the value that CustomCriteriaParametersHelper holds under the
 * parameter's Name, and later reads the edited value back. Dispose drops the parameter and
 * disposes the created control.
 */
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors;
using DevExpress.XtraEditors.Controls;
using LorveRel.Module.BusinessObjects;

namespace LorveRel.Module.Win.Controls.Parameters
{
    abstract class ParameterEditor : IDisposable
    {
        public SpreadsheetReportParameter Parameter { get; private set; }

        public Control Control { get; internal set; }

        public ParameterEditor(SpreadsheetReportParameter parameter)
        {
            Parameter = parameter;
        }

        /// <summary>
        /// Creates the parameter editor. Sets Control and returns Control.
        /// </summary>
        public abstract Control CreateControl();

        public abstract object GetControlValueCore();

        /// <summary>
        /// Reads the stored value by parameter name. A missing value or one that cannot be
        /// converted gives default(T); for example, text "abc" requested as DateTime yields
        /// DateTime.MinValue.
        /// </summary>
        internal T TryGetValue<T>()
        {
            object value = LorveRel.Module.Utils.CustomCriteriaParametersHelper.Instance[Parameter.Name];
            if (value == null)
            {
                // default(T) will be null for string. For dates it's 01/01/0001.
                return default(T);
            }
            try
            {
                return (T)Convert.ChangeType(value, typeof(T));
            }
            catch
            {
                return default(T);
            }
        }

        public void Dispose()
        {
            Parameter = null;
            if (Control != null)
            {
                // Control is set only by CreateControl, so it may still be null here.
                Control.Dispose();
            }
            Control = null;
        }
    }

    class DateTimeParameterEditor : ParameterEditor
    {

        public DateTimeParameterEditor(SpreadsheetReportParameter parameter)
            : base(parameter) { }

        public override Control CreateControl()
        {
            Control = new DateEdit();
            (Control as DateEdit).EditValue = TryGetValue<DateTime>();
            return Control;
        }

        public override object GetControlValueCore()
        {
            // Returns the editor's DateTime even when the box was left empty.
            return (Control as DateEdit).DateTime;
        }
    }

    class StringParameterEditor : ParameterEditor
    {

        public StringParameterEditor(SpreadsheetReportParameter parameter)
            : base(parameter) { }

        public override Control CreateControl()
        {
            Control = new TextEdit();
            (Control as TextEdit).EditValue = TryGetValue<string>();
            return Control;
        }

        public override object GetControlValueCore()
        {
            // Blank text is returned as null, meaning no value was given.
            if (!string.IsNullOrEmpty((Control as TextEdit).Text))
            {
                return (Control as TextEdit).Text;
            }
            return null;
        }
    }
}
