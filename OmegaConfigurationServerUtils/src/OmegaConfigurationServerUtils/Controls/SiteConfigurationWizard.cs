/*
 * Lays out in one column the site id, a multi-line connection string box that takes all spare
 * height, the all-users check box, and OK and Cancel. It then prefills these from the
 * configuration saved for the app. OK stays disabled until the connection string holds non-blank
 * text. The hosting dialog reads the trimmed values and IsPublic after it closes.
 */
using System;
using System.IO;
using System.Windows.Forms;
using MilaRix.Utils;
using OmegaConfigurationServerUtils.Utils;

namespace OmegaConfigurationServerUtils.Controls
{
    /// <summary>
    /// Asks for the site id and the database connection string, and whether the configuration is
    /// kept for all users of the computer; OK and Cancel close the hosting dialog.
    /// </summary>
    public class SiteConfigurationWizard : UserControl
    {
        private readonly TextBox txtSiteID = new TextBox { Name = "txtSiteID", Dock = DockStyle.Fill };
        private readonly TextBox txtConnectionString = new TextBox { Name = "txtConnectionString", Dock = DockStyle.Fill, Multiline = true, ScrollBars = ScrollBars.Vertical };
        private readonly CheckBox chkPublic = new CheckBox { Name = "chkPublic", Text = "Use this configuration for all users of this computer", AutoSize = true };
        /// <summary>
        /// Because each button carries a DialogResult, clicking it closes a modal hosting form with
        /// that result.
        /// </summary>
        private readonly Button btnOK = new Button { Name = "btnOK", Text = "OK", DialogResult = DialogResult.OK };
        private readonly Button btnCancel = new Button { Name = "btnCancel", Text = "Cancel", DialogResult = DialogResult.Cancel };

        public SiteConfigurationWizard(string app, string productId)
        {
            var layout = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 1, Padding = new Padding(12) };
            var buttons = new FlowLayoutPanel { FlowDirection = FlowDirection.RightToLeft, Dock = DockStyle.Fill, AutoSize = true };
            // A right-to-left flow puts the first control at the right, so Cancel sits rightmost
            // with OK to its left.
            buttons.Controls.AddRange(new Control[] { btnCancel, btnOK });
            layout.Controls.Add(new Label { Text = "Site ID", AutoSize = true });
            layout.Controls.Add(txtSiteID);
            layout.Controls.Add(new Label { Text = "Connection string", AutoSize = true });
            layout.Controls.Add(txtConnectionString);
            layout.Controls.Add(chkPublic);
            layout.Controls.Add(buttons);
            for (int i = 0; i < layout.Controls.Count; i++)
            {
                // Adds one row style per control, in the order the controls were added. Only the
                // connection string row takes a percentage, so it gets all the height the
                // auto-sized rows leave.
                layout.RowStyles.Add(layout.Controls[i] == txtConnectionString ? new RowStyle(SizeType.Percent, 100) : new RowStyle(SizeType.AutoSize));
            }
            Controls.Add(layout);

            // The handler is attached before the saved values load, so a loaded non-blank
            // connection string enables OK through it. Disabling OK first keeps it off when the
            // saved string is empty or loading fails. Text of only spaces counts as empty.
            txtConnectionString.TextChanged += (s, e) => btnOK.Enabled = txtConnectionString.Text.Trim().Length > 0;
            btnOK.Enabled = false;
            try
            {
                txtSiteID.Text = ProgramConfigurationHelper.GetSiteID(app);
                txtConnectionString.Text = ProgramConfigurationHelper.GetConnectionString(app);
                string userfile = ApplicationPathHelper.GetConnectionStringFilePath(app);
                // Checked only when the user file exists and its whole text exactly equals the
                // public proxy marker; any other content, or no file, leaves it unchecked.
                chkPublic.Checked = File.Exists(userfile) && File.ReadAllText(userfile) == ProgramConfigurationHelper.PUBLICPROXYSTRING;
            }
            catch (Exception)
            {
                // An unreadable configuration file starts the wizard empty.
            }
        }

        public string GetSiteID()
        {
            // Trimmed, so spaces the user typed around the value never reach the caller.
            return txtSiteID.Text.Trim();
        }

        public string GetConnectionString()
        {
            return txtConnectionString.Text.Trim();
        }

        public bool IsPublic
        {
            get { return chkPublic.Checked; }
        }
    }
}
