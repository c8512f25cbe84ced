// Stand-in for the framework: a check box editor, holding only what the program calls.
using System;
using System.Windows.Forms;
using DevExpress.XtraEditors.Controls;
using DevExpress.XtraEditors.Repository;

namespace DevExpress.XtraEditors
{
    public class CheckEdit : BaseEdit
    {
        readonly CheckBox box = new CheckBox { Dock = DockStyle.Fill };

        public CheckEdit()
        {
            Controls.Add(box);
            box.CheckedChanged += (s, e) => base.EditValue = box.Checked;
        }

        public RepositoryItemCheckEdit Properties { get; } = new RepositoryItemCheckEdit();
        /// <summary>One line high, so that a layout that sizes only its width shows it.</summary>
        protected override System.Drawing.Size DefaultSize => new System.Drawing.Size(100, 22);

        public override string Text
        {
            get => box.Text;
            set => box.Text = value;
        }

        public bool Checked
        {
            get => box.Checked;
            set => box.Checked = value;
        }

        public override object EditValue
        {
            get => base.EditValue;
            set { base.EditValue = value; box.Checked = value is bool b && b; }
        }
    }
}

namespace DevExpress.XtraEditors.Controls
{
    public enum CheckStyles { Standard, UserDefined }
}

namespace DevExpress.XtraEditors.Repository
{
    public class RepositoryItemCheckEdit
    {
        public CheckStyles CheckStyle { get; set; }
        public DevExpress.Utils.ImageCollection Images { get; set; }
        public int ImageIndexChecked { get; set; }
        public int ImageIndexUnchecked { get; set; }
        public int ImageIndexGrayed { get; set; }
    }
}
