/*
 * Builds a small picker in code: a drop-down of every query definition sorted by name, a drop-down
 * of the chosen definition's results, and a free-text format box, stacked top to bottom with OK
 * and Cancel under them. Choosing a definition refills the result list, and choosing a result
 * copies that result's display format into the box, where it can still be edited. The control owns
 * its own object space, which loads the definitions and lives until the control is disposed.
 * Callers read the three properties after the hosting form closes, and may preset them with
 * SetCurrentValue.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.XtraEditors;
using LorveRel.Module.BusinessObjects;
using LorveRel.Module.Utils;
using MilaRix;

namespace LorveRel.Module.Win.Controls
{
    /// <summary>
    /// Picks a query definition, one of its results and a display format; OK and Cancel close the
    /// hosting form with that result.
    /// </summary>
    public class XRQueryResultControl : XtraUserControl
    {
        /// <summary>
        /// Created for each control and disposed in Dispose. The listed definitions and results
        /// belong to it, so they stay usable as long as the control lives.
        /// </summary>
        private readonly IObjectSpace objectSpace = AppHelper.Application.CreateObjectSpace();
        private readonly ComboBox cmbDefinition = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", Width = 300 };
        private readonly ComboBox cmbResult = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, DisplayMember = "Name", Width = 300 };
        private readonly TextBox txtFormat = new TextBox { Width = 300 };

        public XRQueryResultControl()
        {
            Width = 330;
            Height = 220;
            FlowLayoutPanel panel = new FlowLayoutPanel { Dock = DockStyle.Fill, FlowDirection = FlowDirection.TopDown };
            panel.Controls.Add(new Label { Text = "Query Definition", AutoSize = true });
            panel.Controls.Add(cmbDefinition);
            panel.Controls.Add(new Label { Text = "Query Result", AutoSize = true });
            panel.Controls.Add(cmbResult);
            panel.Controls.Add(new Label { Text = "Format", AutoSize = true });
            panel.Controls.Add(txtFormat);
            panel.Controls.Add(DialogButtons.Create(this));
            Controls.Add(panel);
            cmbDefinition.Items.AddRange(objectSpace.GetObjects<QueryDefinition>().OrderBy(x => x.Name).ToArray());
            cmbDefinition.SelectedIndexChanged += (s, e) =>
            {
                // Cleared first, so a new definition never shows the results of the one before;
                // with no definition selected the list stays empty.
                cmbResult.Items.Clear();
                if (SelectedQueryDefinition != null)
                    cmbResult.Items.AddRange(SelectedQueryDefinition.Results.OrderBy(x => x.Name).ToArray());
            };
            // A cleared result selection empties the format box.
            cmbResult.SelectedIndexChanged += (s, e) => txtFormat.Text = SelectedQueryResult == null ? null : SelectedQueryResult.DisplayFormat;
        }

        public QueryDefinition SelectedQueryDefinition
        {
            get { return cmbDefinition.SelectedItem as QueryDefinition; }
        }

        public QueryResult SelectedQueryResult
        {
            get { return cmbResult.SelectedItem as QueryResult; }
        }

        public string FormatString
        {
            get { return txtFormat.Text; }
        }

        /// <summary>
        /// Order matters here. Selecting the definition first fires its handler, which fills the
        /// result list that the second lookup searches. An id with no match selects nothing. The
        /// format text is set last, so it overrides the display format copied from the selected
        /// result.
        /// </summary>
        public void SetCurrentValue(QueryResultDetails details)
        {
            cmbDefinition.SelectedItem = cmbDefinition.Items.Cast<QueryDefinition>().FirstOrDefault(x => x.GlobalID == details.DefinitionOid);
            cmbResult.SelectedItem = cmbResult.Items.Cast<QueryResult>().FirstOrDefault(x => x.GlobalID == details.ResultOid);
            txtFormat.Text = details.FormatString;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                objectSpace.Dispose();
            base.Dispose(disposing);
        }
    }

    /// <summary>
    /// OK and Cancel buttons that close the form hosting a selection control.
    /// </summary>
    internal static class DialogButtons
    {
        public static Control Create(Control owner)
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel { AutoSize = true };
            foreach (DialogResult result in new[] { DialogResult.OK, DialogResult.Cancel })
            {
                Button button = new Button { Text = result.ToString(), DialogResult = result };
                // The form is looked up at click time, so the panel only has to sit on a form once
                // it is shown. Each button also carries its DialogResult itself, and its text is
                // the enum name, OK or Cancel.
                button.Click += (s, e) => owner.FindForm().DialogResult = result;
                buttons.Controls.Add(button);
            }
            return buttons;
        }
    }
}
