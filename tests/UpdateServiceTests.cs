/*
 * Runs the configuration-server helper against a local update server that UpdateServiceFixture
 * starts in place of the online service. The fixture takes a free loopback port, copies the
 * server's Data.xml into a temp folder with its port rewritten, starts the server there and points
 * the OmegaUpdateServiceUrl app setting at it; Dispose stops the server, removes the setting and
 * deletes the folder. xUnit makes one fixture for all tests in UpdateServiceTests, so they share
 * one server and data file, and Rows reads that file back to check what the server wrote. Tests
 * that change site data reset what other tests read.
 */
using System;
using System.Configuration;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Windows.Forms;
using System.Xml.Linq;
using OmegaConfigurationServerUtils.Utils;
using OmegaUpdateService;
using Xunit;

namespace Tests.ConfigurationServerUtilsJobs
{
    /// <summary>The replacement for the online update service, on a free port with a copy of its data, and the OmegaUpdateServiceUrl setting pointing at it.</summary>
    public sealed class UpdateServiceFixture : IDisposable
    {
        /// <summary>
        /// A random folder name keeps runs apart; it holds the data copy and, in one test, the
        /// downloads.
        /// </summary>
        public readonly string Folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        public readonly string DataFile;
        readonly UpdateServer server;

        public UpdateServiceFixture()
        {
            // Binding to port 0 lets the system pick a free port, and the listener stops at once
            // so the server can bind the same port.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            Directory.CreateDirectory(Folder);
            DataFile = Path.Combine(Folder, "Data.xml");
            // The copy has the fixed port in its address replaced by the chosen one, so addresses
            // in the data point at this server.
            File.WriteAllText(DataFile, File.ReadAllText(Path.Combine(Path.GetDirectoryName(typeof(UpdateServer).Assembly.Location), "Data.xml")).Replace("127.0.0.1:8731", "127.0.0.1:" + port));
            server = new UpdateServer(DataFile);
            server.Start(port);
            // Removing before adding keeps a single OmegaUpdateServiceUrl entry even when one is
            // already present.
            Settings.Remove("OmegaUpdateServiceUrl");
            Settings.Add("OmegaUpdateServiceUrl", server.Prefix);
        }

        // Mono builds AppSettings anew from the loaded configuration at each read.
        static KeyValueConfigurationCollection Settings
        {
            get
            {
                // Reaches the loaded Configuration through ConfigurationManager's private
                // configSystem field and Configuration property; if either is absent GetField or
                // GetProperty returns null and this getter throws NullReferenceException.
                object system = typeof(ConfigurationManager).GetField("configSystem", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
                return ((Configuration)system.GetType().GetProperty("Configuration", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(system)).AppSettings.Settings;
            }
        }

        public void Dispose()
        {
            // Stops the server, then removes the setting, then deletes the folder with everything
            // under it.
            server.Dispose();
            Settings.Remove("OmegaUpdateServiceUrl");
            Directory.Delete(Folder, true);
        }
    }

    public class UpdateServiceTests : IClassFixture<UpdateServiceFixture>
    {
        readonly UpdateServiceFixture service;

        public UpdateServiceTests(UpdateServiceFixture service)
        {
            this.service = service;
        }

        /// <summary>
        /// Reloads the data file on each call and returns the root's child elements named set, so
        /// tests see rows the server has just written.
        /// </summary>
        XElement[] Rows(string set) => XElement.Load(service.DataFile).Elements(set).ToArray();

        [Fact]
        public void SiteConfigurationIsStoredOnlineAndReadBack()
        {
            // SITE-1 is a known site with no configuration yet, so it reads as an empty string; a
            // set value reads back exactly, and the row records the machine name followed by "|".
            Assert.True(ConfigurationServiceHelper.IsValidSiteID("SITE-1"));
            Assert.Equal("", ConfigurationServiceHelper.GetConfigFileBySiteID("SITE-1"));
            Assert.True(ConfigurationServiceHelper.SetConfigFileBySiteID("SITE-1", "<configuration><SiteID>SITE-1</SiteID></configuration>"));
            Assert.Equal("<configuration><SiteID>SITE-1</SiteID></configuration>", ConfigurationServiceHelper.GetConfigFileBySiteID("SITE-1"));
            Assert.StartsWith(Environment.MachineName + "|", (string)Rows("ExternalClientSiteConfiguration")[0].Attribute("LastUpdatedBy"));
            // A second site stays empty, as configurations are stored per site.
            Assert.Equal("", ConfigurationServiceHelper.GetConfigFileBySiteID("SITE-2"));
        }

        [Fact]
        public void WrongSiteIdIsRefused()
        {
            // An unknown site is refused in three ways: not valid, null rather than an empty file,
            // and false on set.
            Assert.False(ConfigurationServiceHelper.IsValidSiteID("SITE-9"));
            Assert.Null(ConfigurationServiceHelper.GetConfigFileBySiteID("SITE-9"));
            Assert.False(ConfigurationServiceHelper.SetConfigFileBySiteID("SITE-9", "text"));
        }

        // The replacement never hands out a licence file.
        [Fact]
        public void NoLicenceFileComesFromTheService()
        {
            Assert.Null(ConfigurationServiceHelper.GetLicenseFileBySiteID("SITE-1", DateTime.MinValue));
        }

        [Fact]
        public void ReportUpdatesAreTheSitesChangedReportsInOrder()
        {
            // From the earliest date both changed reports return, oldest change first; a later
            // start date leaves only the report changed after it.
            var all = ConfigurationServiceHelper.GetReportUpdates("SITE-1", DateTime.MinValue);
            Assert.Equal(new[] { "Clients by county", "Calls by month" }, all.Select(r => r.Data));
            Assert.Equal(new DateTime(2024, 3, 1), all[1].LastModified);
            Assert.Equal(new Guid("2b6f0a71-8e54-4c3b-a1d9-5c7e2f4b8a02"), all[1].ReportID);
            Assert.Equal(new[] { "Calls by month" }, ConfigurationServiceHelper.GetReportUpdates("SITE-1", new DateTime(2024, 2, 15)).Select(r => r.Data));
        }

        // Under a culture with another calendar: the default start is still 1 January 2000.
        [Fact]
        public void ReportUpdatesAreFoundUnderACultureWithAnotherCalendar()
        {
            var culture = System.Threading.Thread.CurrentThread.CurrentCulture;
            // The culture is set on this thread only and restored in finally, so later tests keep
            // their own.
            System.Threading.Thread.CurrentThread.CurrentCulture = new System.Globalization.CultureInfo("ar-SA");
            try
            {
                Assert.Equal(2, ConfigurationServiceHelper.GetReportUpdates("SITE-1", DateTime.MinValue).Count());
            }
            finally { System.Threading.Thread.CurrentThread.CurrentCulture = culture; }
        }

        // By order; a script whose minimum version is above the given one is left out.
        [Fact]
        public void ScriptUpdatesFollowTheirOrderAndMinimumVersion()
        {
            // S2 comes before S1 by their order; SITE-2 gets only S1 for the same product and
            // version.
            var scripts = ConfigurationServiceHelper.GetScriptUpdates("SITE-1", DateTime.MinValue, "DALMERO", "2.0.0.0");
            Assert.Equal(new[] { "S2", "S1" }, scripts.Select(s => s.ScriptID));
            Assert.Equal("UPDATE Staff SET Title = ''", scripts[0].ScriptContent);
            Assert.Equal(new[] { "S1" }, ConfigurationServiceHelper.GetScriptUpdates("SITE-2", DateTime.MinValue, "DALMERO", "2.0.0.0").Select(s => s.ScriptID));
        }

        // The running program (the test runner, version 2.9.3) skips 1.0; 4.0 has no download.
        [Fact]
        public void NextProductUpdateWithItsChangeLogUrlAndDate()
        {
            Assert.StartsWith("2.", Application.ProductVersion);
            Assert.Equal("3.0.0.0", ConfigurationServiceHelper.CheckForUpdate("SITE-1", DateTime.MinValue));
            Assert.Equal("Questionnaires and backups.", ConfigurationServiceHelper.GetChangeLog("SITE-1", DateTime.MinValue));
            Assert.EndsWith("/OmegaUpdateService.svc/Downloads/DALMERO-3.0.zip", ConfigurationServiceHelper.GetUpdateURL("SITE-1", DateTime.MinValue));
            Assert.Equal(new DateTime(2025, 2, 1), ConfigurationServiceHelper.GetUpgradeDateByVersionNumber("SITE-1", "3.0.0.0"));
            Assert.Null(ConfigurationServiceHelper.CheckForUpdate("SITE-1", new DateTime(2025, 3, 1)));
        }

        [Fact]
        public void UpdateIsDownloadedAndUnzippedToItsInstaller()
        {
            // The zip goes into the folder's Downloads so the server can serve it at the URL
            // GetUpdateURL returns.
            Directory.CreateDirectory(Path.Combine(service.Folder, "Downloads"));
            using (var zip = new Ionic.Zip.ZipFile())
            {
                zip.AddEntry("setup.msi", "installer");
                zip.Save(Path.Combine(service.Folder, "Downloads", "DALMERO-3.0.zip"));
            }
            // Mono's Windows Forms context marshals to the thread that first made one (an earlier test's): the download's end is left to the form.
            WindowsFormsSynchronizationContext.AutoInstall = false;
            // With no context on this thread and none installed on its own, the download finishes
            // without a form; AutoInstall is turned back on even if the call throws.
            System.Threading.SynchronizationContext.SetSynchronizationContext(null);
            string installer;
            try
            {
                // Given the update URL and null, DownloadFile fetches the zip and returns the path
                // of the file unpacked from it.
                installer = ConfigurationServiceHelper.DownloadFile(ConfigurationServiceHelper.GetUpdateURL("SITE-1", DateTime.MinValue), null);
            }
            finally
            {
                WindowsFormsSynchronizationContext.AutoInstall = true;
            }
            try
            {
                Assert.Equal("setup.msi", Path.GetFileName(installer));
                Assert.Equal("installer", File.ReadAllText(installer));
            }
            finally
            {
                // Removes the folder the installer was unpacked to and the zip the helper left in
                // the temp folder.
                Directory.Delete(Path.GetDirectoryName(installer), true);
                File.Delete(Path.Combine(Path.GetTempPath(), "DALMERO-3.0.zip"));
            }
        }

        // A configuration for all users is uploaded, not the user file's pointer to it.
        [Fact]
        public void PublicSiteConfigurationIsUploaded()
        {
            // A unique application name keeps this run's configuration files apart; the current
            // directory is restored in finally.
            string app = "CfgTest" + Guid.NewGuid().ToString("N"), current = Environment.CurrentDirectory;
            // Mono has no public documents folder: the public file goes below the current one.
            Environment.CurrentDirectory = service.Folder;
            // Runs on each idle of the message loop: the first time a site wizard appears it is
            // filled in and confirmed, with Tag marking it so it is not filled twice, and a form
            // titled "Update" is answered Yes.
            EventHandler answer = (sender, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    Control wizard = form.Controls.OfType<OmegaConfigurationServerUtils.Controls.SiteConfigurationWizard>().FirstOrDefault();
                    if (wizard != null && wizard.Tag == null)
                    {
                        wizard.Tag = true;
                        wizard.Controls.Find("txtSiteID", true)[0].Text = "SITE-2";
                        wizard.Controls.Find("txtConnectionString", true)[0].Text = "Data Source=server";
                        ((CheckBox)wizard.Controls.Find("chkPublic", true)[0]).Checked = true;
                        ((Button)wizard.Controls.Find("btnOK", true)[0]).PerformClick();
                    }
                    else if (form.Text == "Update")
                        form.DialogResult = DialogResult.Yes;
                }
            };
            Application.Idle += answer;
            try
            {
                // The wizard runs its own message loop, which raises Idle and so lets the handler
                // answer its forms.
                ProgramConfigurationHelper.RunSetupWizard(app, "PRODUCT", false);
                Assert.Contains("<SiteID>SITE-2</SiteID>", ConfigurationServiceHelper.GetConfigFileBySiteID("SITE-2"));
            }
            finally
            {
                Application.Idle -= answer;
                Environment.CurrentDirectory = current;
                // Emptying SITE-2's configuration keeps the per-site test, which expects it empty,
                // passing in any order.
                ConfigurationServiceHelper.SetConfigFileBySiteID("SITE-2", "");
                // Deletes the folder holding the connection-string file made for this application
                // name.
                Directory.Delete(Path.GetDirectoryName(MilaRix.Utils.ApplicationPathHelper.GetConnectionStringFilePath(app)), true);
            }
        }

        [Fact]
        public void DatabaseIsActivatedOnceAndActivationsAreRecorded()
        {
            Assert.False(ConfigurationServiceHelper.IsDevelopmentMode("SITE-1"));
            Assert.True(ConfigurationServiceHelper.IsDevelopmentMode("SITE-2"));
            Guid id = Guid.NewGuid();
            // A site's database is activated only once: a second ID is refused and the first is
            // the one the service returns.
            Assert.True(ConfigurationServiceHelper.ActivateDatabase("SITE-1", id));
            Assert.False(ConfigurationServiceHelper.ActivateDatabase("SITE-1", Guid.NewGuid()));
            Assert.Equal(id, ConfigurationServiceHelper.GetOnlineDatabaseID("SITE-1", Guid.Empty));

            // Activations are matched on site and computer name whatever the case: the second call
            // updates the single row, taking the new version and the new spelling of the name.
            Assert.True(ConfigurationServiceHelper.CreateActivation("SITE-1", "Agency", "pc-7", "2.0.0.0"));
            Assert.True(ConfigurationServiceHelper.CreateActivation("SITE-1", "Agency", "PC-7", "2.1.0.0"));
            var activation = Rows("ExternalClientSiteActivation").Single();
            Assert.Equal("2.1.0.0", (string)activation.Attribute("VersionNumber"));
            Assert.Equal("PC-7", (string)activation.Attribute("ComputerName"));
            Assert.Equal("00000000-0000-0000-0000-000000000001", (string)activation.Attribute("ClientSite"));
            // An unknown site cannot record an activation.
            Assert.False(ConfigurationServiceHelper.CreateActivation("SITE-9", "Agency", "PC-7", "2.1.0.0"));
        }
    }
}
