// Stand-in for the framework: its date, combo and spin editors around Windows Forms controls; only what the program calls.
using System;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    /// <summary>An editor around one inner control, whose mouse wheel its properties may turn off.</summary>
    public abstract class InnerControlEdit<TControl> : BaseEdit where TControl : Control, new()
    {
        protected InnerControlEdit()
        {
            Inner.Dock = DockStyle.Fill;
            Controls.Add(Inner);
            Height = Inner.PreferredSize.Height;
            Inner.MouseWheel += (s, e) => { if (!Properties.AllowMouseWheel && e is HandledMouseEventArgs h) h.Handled = true; };
        }

        protected TControl Inner { get; } = new TControl();
        public RepositoryItemValueEdit Properties { get; } = new RepositoryItemValueEdit();
    }

    public class DateEdit : InnerControlEdit<DateTimePicker>
    {
        public DateEdit() { Inner.ValueChanged += (s, e) => OnEditValueChanged(); }
        public override object EditValue { get => Inner.Value; set => Inner.Value = value is DateTime d && d >= Inner.MinDate ? d : DateTime.Today; }
    }

    public class ComboBoxEdit : InnerControlEdit<ComboBox>
    {
        public ComboBoxEdit() { Inner.DropDownStyle = ComboBoxStyle.DropDownList; Inner.SelectionChangeCommitted += (s, e) => OnEditValueChanged(); }
        public ComboBox.ObjectCollection Items => Inner.Items;
        public override object EditValue { get => Inner.SelectedItem; set => Inner.SelectedItem = value; }
    }

    public class SpinEdit : InnerControlEdit<NumericUpDown>
    {
        public SpinEdit() { Inner.Minimum = int.MinValue; Inner.Maximum = int.MaxValue; Inner.ValueChanged += (s, e) => OnEditValueChanged(); }
        public override object EditValue { get => (int)Inner.Value; set => Inner.Value = Convert.ToDecimal(value); }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemValueEdit : RepositoryItem
    {
        public bool AllowMouseWheel { get; set; } = true;
    }
}
