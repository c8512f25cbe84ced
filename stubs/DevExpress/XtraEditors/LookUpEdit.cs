// Stand-in for the framework: a drop-down of the rows of a data source, showing one member and
// giving another as its value; only what the program calls.
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Persistent.Base;
using DevExpress.XtraEditors.Controls;

namespace DevExpress.XtraEditors
{
    public class LookUpEdit : ButtonEdit
    {
        readonly ComboBox list = new ComboBox { Dock = DockStyle.Fill, DropDownStyle = ComboBoxStyle.DropDownList };
        object value;

        public LookUpEdit() : base(new RepositoryItemLookUpEdit())
        {
            Controls.Add(list);
            list.BringToFront();
            list.DropDown += (s, e) => Fill();
            list.SelectionChangeCommitted += (s, e) => EditValue = (list.SelectedItem as Row)?.Value;
        }

        public new RepositoryItemLookUpEdit Properties => (RepositoryItemLookUpEdit)base.Properties;

        public override object EditValue
        {
            get => value;
            set { if (Equals(this.value, value)) return; this.value = value; Fill(); OnEditValueChanged(); }
        }

        /// <summary>The rows of the data source, the one of the value selected.</summary>
        void Fill()
        {
            list.Items.Clear();
            foreach (var row in (Properties.DataSource as IEnumerable)?.Cast<object>() ?? Enumerable.Empty<object>())
                list.Items.Add(new Row(ReflectionHelper.GetMemberValue(row, Properties.ValueMember), ReflectionHelper.GetMemberValue(row, Properties.DisplayMember)));
            list.SelectedItem = list.Items.Cast<Row>().FirstOrDefault(r => Equals(r.Value, value));
        }

        class Row
        {
            readonly object text;
            public Row(object value, object text) { Value = value; this.text = text; }
            public object Value { get; }
            public override string ToString() => text?.ToString() ?? "";
        }
    }

    public class RepositoryItemLookUpEdit : RepositoryItemButtonEdit
    {
        public object DataSource { get; set; }
        public string DisplayMember { get; set; }
        public string ValueMember { get; set; }
        /// <summary>
        /// ShowHeader and Columns are only stored in this stub; DevExpress shows them as the header
        /// and columns of the drop-down.
        /// </summary>
        public bool ShowHeader { get; set; } = true;
        public List<LookUpColumnInfo> Columns { get; } = new List<LookUpColumnInfo>();
    }
}
