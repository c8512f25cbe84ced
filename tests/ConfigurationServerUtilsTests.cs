using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using MilaRix.Utils;
using OmegaConfigurationServerUtils.Controls;
using OmegaConfigurationServerUtils.Utils;
using Xunit;

namespace Tests.ConfigurationServerUtilsJobs
{
    public class ConfigurationServerUtilsTests
    {
        static Control Find(Control parent, string name) =>
            parent.Controls.Cast<Control>().Select(c => c.Name == name ? c : Find(c, name)).FirstOrDefault(c => c != null);

        // J016-01 then J016-02: the wizard's answers are written to the config file and read back.
        [Fact]
        public void SiteWizardWritesConfigurationThatIsReadBack()
        {
            string app = "CfgTest" + Guid.NewGuid().ToString("N");
            const string connection = "Data Source=server;Initial Catalog=Cases;User ID=sa;Password=secret";
            int wizards = 0, questions = 0;
            EventHandler answer = (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    var wizard = form.Controls.OfType<SiteConfigurationWizard>().FirstOrDefault();
                    if (wizard != null && wizard.Tag == null)
                    {
                        wizard.Tag = ++wizards;
                        Find(wizard, "txtSiteID").Text = " site-42 ";
                        Find(wizard, "txtConnectionString").Text = connection;
                        ((Button)Find(wizard, "btnOK")).PerformClick();
                    }
                    else if (form.Text == "Update" && form.DialogResult == DialogResult.None)
                    {
                        questions++;
                        // The question whether to update the online configuration: No.
                        form.DialogResult = DialogResult.No;
                    }
                }
            };
            Application.Idle += answer;
            try
            {
                Assert.Equal(ProgramConfigurationHelper.RunWizardResult.Modified, ProgramConfigurationHelper.RunSetupWizard(app, "PRODUCT", false));
                // With a valid file the wizard is not shown again.
                Assert.Equal(ProgramConfigurationHelper.RunWizardResult.Unchanged, ProgramConfigurationHelper.RunSetupWizard(app, "PRODUCT", false));
                Application.Idle -= answer;
                Assert.Equal(1, wizards);
                Assert.Equal(1, questions);

                Assert.Equal(connection, ProgramConfigurationHelper.GetConnectionString(app));
                Assert.Equal("SITE-42", ProgramConfigurationHelper.GetSiteID(app));
                string file = File.ReadAllText(ApplicationPathHelper.GetConnectionStringFilePath(app));
                Assert.DoesNotContain("secret", file);

                // A file whose site id no longer matches its validation hash keeps the connection string but loses the site id.
                File.WriteAllText(ApplicationPathHelper.GetConnectionStringFilePath(app), file.Replace("SITE-42", "SITE-43"));
                Assert.Equal(connection, ProgramConfigurationHelper.GetConnectionString(app));
                Assert.Null(ProgramConfigurationHelper.GetSiteID(app));
            }
            finally
            {
                Application.Idle -= answer;
                string folder = Path.GetDirectoryName(ApplicationPathHelper.GetConnectionStringFilePath(app));
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }
    }
}
