// Stand-in for the framework: a date editor around a DateTimePicker; only what the program calls.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class DateEdit : BaseEdit
    {
        readonly DateTimePicker picker = new DateTimePicker { Dock = DockStyle.Fill, Format = DateTimePickerFormat.Short };

        public DateEdit()
        {
            Controls.Add(picker);
            picker.ValueChanged += (s, e) => EditValue = picker.Value;
        }

        public override object EditValue
        {
            get => base.EditValue;
            set
            {
                base.EditValue = value;
                // A null value leaves the picker on its last date; DevExpress's DateEdit shows it
                // empty.
                if (value is DateTime date && date >= picker.MinDate && date <= picker.MaxDate && picker.Value != date) picker.Value = date;
            }
        }

        protected override System.Drawing.Size DefaultSize => new System.Drawing.Size(150, picker.PreferredHeight);

        public DateTime DateTime { get => EditValue as DateTime? ?? DateTime.MinValue; set => EditValue = value; }
    }
}
