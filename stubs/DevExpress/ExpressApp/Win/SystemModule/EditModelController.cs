// Stand-in for the framework: Edit Model in the main window, a small editor of the views' captions; only what the program calls.
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model;

namespace DevExpress.ExpressApp.Win.SystemModule
{
    public class EditModelController : WindowController
    {
        public EditModelController()
        {
            TargetWindowType = WindowType.Main;
            EditModelAction = new SimpleAction(this, "EditModel", "Tools") { Caption = "Edit Model", ImageName = "Action_EditModel" };
            EditModelAction.Execute += (s, e) => EditModel();
        }

        public SimpleAction EditModelAction { get; }

        /// <summary>Lists the views and lets the user change a view's caption; OK writes the changes to the model and saves it.</summary>
        void EditModel()
        {
            // Only view captions can be changed here, whereas XAF's Edit Model action opens the
            // Model Editor over the whole application model.
            var model = Application.Model;
            foreach (var modelClass in model.BOModel)
            {
                var _ = model.Views[modelClass.Name + "_ListView"];
                _ = model.Views[modelClass.Name + "_DetailView"];
            }
            var views = model.Views.OrderBy(v => v.Id).ToList();
            var captions = views.ToDictionary(v => v.Id, v => v.Caption);
            using (var form = new Form { Text = "Model Editor", ClientSize = new Size(520, 420), StartPosition = FormStartPosition.CenterParent, MinimizeBox = false })
            {
                var list = new ListBox { Dock = DockStyle.Fill, IntegralHeight = false };
                list.Items.AddRange(views.Select(v => (object)v.Id).ToArray());
                var caption = new TextBox { Dock = DockStyle.Fill, Enabled = false };
                var captionRow = new TableLayoutPanel { Dock = DockStyle.Top, ColumnCount = 2, AutoSize = true, Padding = new Padding(6) };
                captionRow.ColumnStyles.Add(new ColumnStyle(SizeType.AutoSize));
                captionRow.ColumnStyles.Add(new ColumnStyle(SizeType.Percent, 100));
                captionRow.Controls.Add(new Label { Text = "Caption:", AutoSize = true, Anchor = AnchorStyles.Left });
                captionRow.Controls.Add(caption);
                var buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, AutoSize = true, Padding = new Padding(6) };
                var cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
                var ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
                buttons.Controls.AddRange(new Control[] { cancel, ok });
                form.Controls.AddRange(new Control[] { list, captionRow, buttons });
                form.AcceptButton = ok;
                form.CancelButton = cancel;
                list.SelectedIndexChanged += (s, e) => { caption.Enabled = list.SelectedItem != null; caption.Text = list.SelectedItem == null ? "" : captions[(string)list.SelectedItem]; };
                caption.TextChanged += (s, e) => { if (list.SelectedItem != null) captions[(string)list.SelectedItem] = caption.Text; };
                if (form.ShowDialog(Window?.Template as Form) != DialogResult.OK) return;
            }
            foreach (var view in views.Where(v => v.Caption != captions[v.Id])) view.SetValue("Caption", captions[view.Id]);
            Application.SaveModelChanges();
        }
    }
}
