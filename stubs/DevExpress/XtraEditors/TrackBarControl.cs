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
        /// <summary>As high as the bar with its ticks, so that a layout that sizes only its width shows it.</summary>
        protected override System.Drawing.Size DefaultSize => new System.Drawing.Size(200, 45);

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
