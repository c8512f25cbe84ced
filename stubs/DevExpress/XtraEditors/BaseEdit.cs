// Stand-in for the framework: the base of its editor controls, holding only what the program calls.
using System;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class BaseEdit : Control
    {
        object editValue;

        public event EventHandler EditValueChanged;

        public BaseEdit()
        {
            SetStyle(ControlStyles.SupportsTransparentBackColor, true);
        }

        public virtual object EditValue
        {
            get { return editValue; }
            set
            {
                if (Equals(editValue, value)) return;
                editValue = value;
                OnEditValueChanged();
            }
        }

        protected void OnEditValueChanged()
        {
            EditValueChanged?.Invoke(this, EventArgs.Empty);
        }

        public virtual void SelectAll() { }
    }
}
