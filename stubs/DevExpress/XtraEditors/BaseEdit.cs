// Stand-in for the framework: the base of its editor controls, holding only what the program calls.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class BaseEdit : Control
    {
        object editValue;

        public event EventHandler EditValueChanged;
        public event Controls.ChangingEventHandler EditValueChanging;

        public BaseEdit()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public virtual object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value) || !OnEditValueChanging(editValue, value)) return;
                OldEditValue = editValue;
                editValue = value;
                OnEditValueChanged();
            }
        }

        /// <summary>The value before the last change.</summary>
        public object OldEditValue { get; protected set; }

        /// <summary>Raises EditValueChanging; false when a handler cancels the change.</summary>
        protected bool OnEditValueChanging(object oldValue, object newValue)
        {
            var args = new Controls.ChangingEventArgs(oldValue, newValue);
            EditValueChanging?.Invoke(this, args);
            return !args.Cancel;
        }

        protected void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void SelectAll() { }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public delegate void ChangingEventHandler(object sender, ChangingEventArgs e);

    public class ChangingEventArgs : System.ComponentModel.CancelEventArgs
    {
        public ChangingEventArgs(object oldValue, object newValue) { OldValue = oldValue; NewValue = newValue; }
        public object OldValue { get; }
        public object NewValue { get; }
    }
}
