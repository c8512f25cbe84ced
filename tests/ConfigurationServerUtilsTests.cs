/*
 * Tests for the site configuration wizard's file and for how the Windows Forms application keeps
 * its SQL Server database. The first test answers the wizard's forms from an Application.Idle
 * handler while RunSetupWizard blocks. It then checks what the file yields, both as written and
 * after its site id has been altered. The second test points DataDirectory at a fresh temporary
 * folder and starts two applications with the same connection string. The Application collection
 * keeps these tests from running in parallel with other tests in that collection.
 */
using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DALMERO.Module.Models.Staffing;
using DALMERO.Win;
using DevExpress.ExpressApp.Xpo;
using MilaRix.Utils;
using OmegaConfigurationServerUtils.Controls;
using OmegaConfigurationServerUtils.Utils;
using Xunit;

namespace Tests.ConfigurationServerUtilsJobs
{
    [Collection("Application")]
    public class ConfigurationServerUtilsTests
    {
        /// <summary>
        /// Depth-first search for a control by Name through all nested controls. It returns the
        /// first match in child order, or null when no control has that name.
        /// </summary>
        static Control Find(Control parent, string name) =>
            parent.Controls.Cast<Control>().Select(c => c.Name == name ? c : Find(c, name)).FirstOrDefault(c => c != null);

        // The wizard's answers are written to the config file and read back.
        [Fact]
        public void SiteWizardWritesConfigurationThatIsReadBack()
        {
            string app = "CfgTest" + Guid.NewGuid().ToString("N");
            const string connection = "Data Source=server;Initial Catalog=Cases;User ID=sa;Password=secret";
            int wizards = 0, questions = 0;
            // Idle fires while the modal wizard's message loop waits, so this handler fills in the
            // forms as they appear. Tag marks a wizard as already answered, so that each wizard is
            // filled and confirmed only once, and wizards counts how many were shown.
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
                // The first run writes a new file and reports Modified, while the second finds a
                // valid file, shows nothing and reports Unchanged. This is why exactly one wizard
                // and one question were answered.
                Assert.Equal(ProgramConfigurationHelper.RunWizardResult.Modified, ProgramConfigurationHelper.RunSetupWizard(app, "PRODUCT", false));
                // With a valid file the wizard is not shown again.
                Assert.Equal(ProgramConfigurationHelper.RunWizardResult.Unchanged, ProgramConfigurationHelper.RunSetupWizard(app, "PRODUCT", false));
                Application.Idle -= answer;
                Assert.Equal(1, wizards);
                Assert.Equal(1, questions);

                Assert.Equal(connection, ProgramConfigurationHelper.GetConnectionString(app));
                // The site id was entered as " site-42 " and is read back trimmed and in upper
                // case.
                Assert.Equal("SITE-42", ProgramConfigurationHelper.GetSiteID(app));
                string file = File.ReadAllText(ApplicationPathHelper.GetConnectionStringFilePath(app));
                // The password from the connection string does not appear in the file as plain
                // text.
                Assert.DoesNotContain("secret", file);

                // A file whose site id no longer matches its validation hash keeps the connection string but loses the site id.
                File.WriteAllText(ApplicationPathHelper.GetConnectionStringFilePath(app), file.Replace("SITE-42", "SITE-43"));
                Assert.Equal(connection, ProgramConfigurationHelper.GetConnectionString(app));
                Assert.Null(ProgramConfigurationHelper.GetSiteID(app));
            }
            finally
            {
                // The handler is removed again here in case an assertion failed before the earlier
                // removal. The app's folder is deleted so that no configuration outlives the test.
                Application.Idle -= answer;
                string folder = Path.GetDirectoryName(ApplicationPathHelper.GetConnectionStringFilePath(app));
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }
    

        // The start's connection string from the site configuration: the store serves the SQL Server database from a file named after it.
        [Fact]
        public void SqlServerDatabaseIsKeptInTheDataFolderUnderItsName()
        {
            // A fresh folder under the temp path becomes DataDirectory for this app domain, so the
            // database file lands where the test can look for it and delete it.
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            AppDomain.CurrentDomain.SetData("DataDirectory", folder);
            try
            {
                const string connection = "Data Source=.\\SQLEXPRESS;Initial Catalog=Cases;Integrated Security=True";
                var first = new VeldeLorWindowsFormsApplication { ConnectionString = connection };
                first.Prepare();
                // The file is named after the connection string's Initial Catalog, Cases.
                Assert.True(File.Exists(Path.Combine(folder, "Cases.xml")));
                Assert.IsType<System.Data.SqlClient.SqlConnection>(((XPObjectSpace)first.CreateObjectSpace()).Session.DataLayer.Connection);
                var administrator = DevExpress.Data.Filtering.CriteriaOperator.Parse("UserName = 'Administrator'");
                // The Administrator staff member must exist after the first Prepare.
                Guid seeded = first.CreateObjectSpace().FindObject<Staff>(administrator).Oid;
                var second = new VeldeLorWindowsFormsApplication { ConnectionString = connection };
                second.Prepare();
                // The second application finds the same Administrator Oid, so it reuses the stored
                // data rather than seeding a new record.
                Assert.Equal(seeded, second.CreateObjectSpace().FindObject<Staff>(administrator).Oid);
            }
            finally
            {
                // DataDirectory is reset so that later tests in the app domain do not resolve
                // paths into the deleted folder.
                AppDomain.CurrentDomain.SetData("DataDirectory", null);
                if (Directory.Exists(folder))
                    Directory.Delete(folder, true);
            }
        }
    }
}
