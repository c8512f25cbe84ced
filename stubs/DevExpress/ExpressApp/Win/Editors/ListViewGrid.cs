// Stand-in for the framework: a list view's grid, one row per object of its collection source; only what the program calls.
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;

namespace DevExpress.ExpressApp.Win.Editors
{
    /// <summary>A read-only grid over ListView.CollectionSource.Collection; the selected rows are the view's selection.</summary>
    class ListViewGrid : DevExpress.XtraGrid.GridControl
    {
        readonly ListView view;
        readonly IMemberInfo[] members;

        public ListViewGrid(ListView view, Action openCurrentObject)
        {
            this.view = view;
            ReadOnly = true;
            MainView = new DevExpress.XtraGrid.Views.Grid.GridView();
            AllowUserToAddRows = AllowUserToDeleteRows = false;
            SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            RowHeadersVisible = false;
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill;
            members = MemberValues.VisibleMembers(view.ObjectTypeInfo, view.Model, true)
                .Where(m => !m.IsList && (MemberValues.IsSimple(m.MemberType) || MemberValues.IsReference(m.MemberType))).ToArray();
            foreach (var member in members)
                Columns.Add(member.Name, CaptionHelper.GetMemberCaption(view.ObjectTypeInfo.Type, member.Name));
            SelectionChanged += (s, e) => view.SetSelection(SelectedRows.Cast<DataGridViewRow>().OrderBy(r => r.Index).Select(r => r.Tag).ToList());
            CellDoubleClick += (s, e) => { if (e.RowIndex >= 0) openCurrentObject(); };
            view.CollectionSource.CollectionChanged += CollectionChanged;
            LoadRows();
        }

        void CollectionChanged(object sender, EventArgs e) => LoadRows();

        void LoadRows()
        {
            Rows.Clear();
            foreach (var obj in view.CollectionSource.Collection)
            {
                var row = new DataGridViewRow { Tag = obj };
                row.CreateCells(this, members.Select(m => (object)MemberValues.Format(MemberValues.Read(m, obj))).ToArray());
                Rows.Add(row);
            }
            if (Rows.Count == 0) view.SetSelection(null);
        }

        /// <summary>Shows the rows' current values again.</summary>
        public void ReadValues()
        {
            foreach (DataGridViewRow row in Rows)
                for (int i = 0; i < members.Length; i++) row.Cells[i].Value = MemberValues.Format(MemberValues.Read(members[i], row.Tag));
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing) view.CollectionSource.CollectionChanged -= CollectionChanged;
            base.Dispose(disposing);
        }
    }
}
