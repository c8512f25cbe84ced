// Stand-in for the framework: a drop-down list of items with buttons, holding only what the program calls.
using System.Collections;
using System.Collections.Generic;
using System.Windows.Forms;

namespace DevExpress.XtraEditors
{
    public class ComboBoxEdit : ButtonEdit
    {
        /// <summary>
        /// Only listed items can be picked in this stub, unlike DevExpress's ComboBoxEdit, which by
        /// default also takes typed text.
        /// </summary>
        readonly ComboBox list = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };

        public ComboBoxEdit() : base(new RepositoryItemComboBox())
        {
            Controls.Add(list);
            list.BringToFront();
            Properties.Items.Changed += () => { list.Items.Clear(); foreach (var item in Properties.Items) list.Items.Add(item); Show(); };
            list.SelectionChangeCommitted += (s, e) => EditValue = list.SelectedItem;
        }

        public new RepositoryItemComboBox Properties => (RepositoryItemComboBox)base.Properties;

        object value;
        public override object EditValue
        {
            get => value;
            set { if (Equals(this.value, value)) return; OldEditValue = this.value; this.value = value; Show(); OnEditValueChanged(); }
        }

        void Show() => list.SelectedItem = value != null && list.Items.Contains(value) ? value : null;
    }

    public class ComboBoxItemCollection : List<object>
    {
        internal event System.Action Changed;
        public new void Add(object item) { base.Add(item); Changed?.Invoke(); }
        public void AddRange(IEnumerable items) { foreach (var item in items) base.Add(item); Changed?.Invoke(); }
    }

    public class RepositoryItemComboBox : RepositoryItemButtonEdit
    {
        public ComboBoxItemCollection Items { get; } = new ComboBoxItemCollection();
    }
}
