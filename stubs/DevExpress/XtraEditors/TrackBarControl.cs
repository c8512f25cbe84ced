// Stand-in for the framework: a track bar editor, holding only what the program calls.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class TrackBarControl : BaseEdit
    {
        readonly TrackBar bar = new TrackBar { Dock = DockStyle.Fill };

        public TrackBarControl()
        {
            Controls.Add(bar);
            bar.ValueChanged += (s, e) => { ValueChanged?.Invoke(this, e); OnEditValueChanged(); };
        }

        public event EventHandler ValueChanged;

        public int Value
        {
            get => bar.Value;
            set => bar.Value = value;
        }

        public override object EditValue
        {
            get => Value;
            set => Value = Convert.ToInt32(value);
        }
    }
}
