// Stand-in for the framework: its drop-down editor around a Windows Forms combo box; only what the program calls.
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class ComboBoxEdit : BaseEdit
    {
        readonly ComboBox box = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };

        public ComboBoxEdit()
        {
            Controls.Add(box);
            Height = box.PreferredSize.Height;
            box.SelectionChangeCommitted += (s, e) => OnEditValueChanged();
            box.MouseWheel += (s, e) => { if (!Properties.AllowMouseWheel && e is HandledMouseEventArgs h) h.Handled = true; };
        }

        public RepositoryItemComboBox Properties { get; } = new RepositoryItemComboBox();
        public ComboBox.ObjectCollection Items => box.Items;
        public override object EditValue { get => box.SelectedItem; set => box.SelectedItem = value; }
    }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemComboBox : RepositoryItem
    {
        /// <summary>When cleared, the mouse wheel does not change the value.</summary>
        public bool AllowMouseWheel { get; set; } = true;
    }
}
