/*
 * Tests the shared MilaRix library: options singletons, layered settings, automatic update
 * scripts, log folder cleanup, connection string encryption, database backups, event conflicts,
 * criteria functions, check images, the text context menu, form customizations, the
 * single-instance mutex and the remote support request. The types at the top are helpers.
 * TestOptions is an options singleton with one persisted number, Meeting an event for conflict
 * checks, Scripts a provider of two Script objects that record each run in a static list, and
 * TodayFunction a criteria function with a fixed result. Many tests change static state such as
 * AppHelper settings, registered options, providers and event handlers, which is why the class
 * sits in the Application test collection.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using MilaRix;
using MilaRix.Enumerations;
using MilaRix.Interfaces.UpdateScripting;
using MilaRix.Models;
using MilaRix.Utils;
using MilaRix.Win.Utils;
using Xunit;

namespace Tests.MilaRixJobs
{
    /// <summary>
    /// An ApplicationOptions subclass with one integer; SetPropertyValue records each change so the
    /// value is saved on commit.
    /// </summary>
    public class TestOptions : ApplicationOptions
    {
        public TestOptions(Session session) : base(session) { }
        int limit;
        public int Limit { get => limit; set => SetPropertyValue("Limit", ref limit, value); }
    }

    /// <summary>
    /// An event object for the conflict checks; StartOn and EndOn go through SetPropertyValue so
    /// their changes are tracked, and they are what the conflict test moves.
    /// </summary>
    public class Meeting : BaseObject, IEvent
    {
        public Meeting(Session session) : base(session) { }
        DateTime startOn, endOn;
        public DateTime StartOn { get => startOn; set => SetPropertyValue("StartOn", ref startOn, value); }
        public DateTime EndOn { get => endOn; set => SetPropertyValue("EndOn", ref endOn, value); }
        /// <summary>
        /// The appointment id is the object's Oid, given through an explicit interface member.
        /// </summary>
        object IEvent.AppointmentId => Oid;
        public string Subject { get; set; }
        public string Description { get; set; }
        public bool AllDay { get; set; }
        public string Location { get; set; }
        public int Label { get; set; }
        public int Status { get; set; }
        public int Type { get; set; }
        public string ResourceId { get; set; }
    }

    public class Script : IUpdateScript
    {
        /// <summary>
        /// Ran is static and shared by every Script, so the test clears it before running updates.
        /// </summary>
        public static List<string> Ran = new List<string>();
        public string UpdateID { get; set; }
        public string UpdateDescription => "test " + UpdateID;
        public DateTime CreatedDate { get; set; }
        public string Run(Session session) { Ran.Add(UpdateID); return null; }
    }

    public class Scripts : IUpdateScriptProvider
    {
        /// <summary>
        /// No pre-update scripts. Update scripts are listed newest first and kept only if created
        /// after createdDate; with a date between the two, only second is returned, and the
        /// expected first-then-second run order shows RunUpdates sorts them.
        /// </summary>
        public IList<IUpdateScript> GetPreUpdateScripts(DateTime createdDate) => new List<IUpdateScript>();
        public IList<IUpdateScript> GetUpdateScripts(DateTime createdDate) => new IUpdateScript[]
        {
            new Script { UpdateID = "second", CreatedDate = new DateTime(2020, 2, 1) },
            new Script { UpdateID = "first", CreatedDate = new DateTime(2020, 1, 1) },
        }.Where(s => s.CreatedDate > createdDate).ToList();
    }

    /// <summary>
    /// Ignores its operands and always returns the same date, so criteria using TestToday() give
    /// repeatable results; ResultType tells the evaluator it yields a DateTime.
    /// </summary>
    public class TodayFunction : ICustomFunctionOperator
    {
        public string Name => "TestToday";
        public object Evaluate(params object[] operands) => new DateTime(2024, 5, 1);
        public Type ResultType(params Type[] operands) => typeof(DateTime);
    }

    [Collection("Application")]
    public class MilaRixTests
    {
        [Fact]
        public void OptionsSingletonIsCreatedOnceAndListedByTheWrapper()
        {
            var app = new TestApplication(new TestModule());
            // Backup menus of other tests' main windows re-check the licence on every update; none here.
            AppHelper.LicensingManager = null;
            int updates = 0;
            // Counts raises of the static ApplicationOptionsUpdated event; the handler is removed
            // in finally so it does not outlive the test.
            EventHandler handler = (s, e) => updates++;
            ApplicationOptions.ApplicationOptionsUpdated += handler;
            try
            {
                var os = app.CreateObjectSpace();
                var options = ApplicationOptions.GetInstance<TestOptions>(os);
                options.Limit = 5;
                os.CommitChanges();
                // A second GetInstance in a fresh object space must load the same row rather than
                // create another.
                var again = ApplicationOptions.GetInstance<TestOptions>(app.CreateObjectSpace());
                Assert.Equal(options.Oid, again.Oid);
                Assert.Equal(5, again.Limit);
                // The count of two is what creating, changing, committing and re-reading raise
                // together; the test does not pin which step raises each.
                Assert.Equal(2, updates);
                // The wrapper works over a plain XPO session and must list exactly this one
                // options row.
                var wrapper = new ApplicationOptionsWrapper(((XPObjectSpace)app.CreateObjectSpace()).Session);
                Assert.Equal(options.Oid, wrapper.Options.Cast<ApplicationOptions>().Single().Oid);
            }
            finally { ApplicationOptions.ApplicationOptionsUpdated -= handler; }
        }

        [Fact]
        public void SettingsResolveUserOverGlobalOverDefaultAndHonourPriority()
        {
            // Registration is static and gives each option its default, red and 1.
            ConfigManager.RegisterOption("TestColour", "red", false);
            ConfigManager.RegisterOption("TestSize", 1, false);
            var app = new TestApplication(new TestModule());
            var manager = new ConfigManager();
            AppHelper.ConfigurationManager = manager;
            Assert.Equal("red", manager["TestColour"]);
            // The Global blue is set with true as its last argument; the reload below shows it
            // beats the User green.
            manager.SetOption("TestColour", "blue", ConfigurationLevel.Global, true);
            manager.SetOption("TestColour", "green", ConfigurationLevel.User, false);
            manager.SetOption("TestSize", 3, ConfigurationLevel.Global, false);
            manager.SetOption("TestSize", 7, ConfigurationLevel.User, false);
            // Where no level has priority, the User 7 beats the Global 3.
            Assert.Equal(7, manager["TestSize"]);
            // GetXmlData writes a single level as XML, so the Global text holds TestSize at 3.
            string global = manager.GetXmlData(ConfigurationLevel.Global);
            Assert.Contains("value=\"3\"", global);

            var os = app.CreateObjectSpace();
            // A Global settings row stored in the database is what LoadGlobalConfiguration reads
            // back.
            var row = os.CreateObject<ConfigurationOptionsPersistent>();
            row.Level = ConfigurationLevel.Global;
            row.XmlData = global;
            os.CommitChanges();
            var fresh = new ConfigManager();
            fresh.LoadGlobalConfiguration(app.CreateObjectSpace());
            // The User differences are replayed from the first manager's User XML.
            fresh.LoadDifferenceValues(manager.GetXmlData(ConfigurationLevel.User), ConfigurationLevel.User);
            // Blue wins because of its Global priority, while TestSize still resolves to the User
            // 7.
            Assert.Equal("blue", fresh["TestColour"]);
            Assert.Equal(7, fresh["TestSize"]);
            // Read at Computer level, TestSize gives 3 rather than the User 7.
            Assert.Equal(3, manager.GetOption("TestSize", ConfigurationLevel.Computer));
            // A priority set after flattening keeps the level's own value, not the resolved one.
            manager.FlattenConfigFile();
            manager.SetPriority("TestSize", ConfigurationLevel.Global, true);
            Assert.Contains("value=\"3\" priority=\"True\"", manager.GetXmlData(ConfigurationLevel.Global));
        }

        [Fact]
        public void SavingAGlobalSettingsRowReloadsTheLiveSettings()
        {
            ConfigManager.RegisterOption("TestTimeout", 30, true);
            var app = new TestApplication(new TestModule());
            AppHelper.ConfigurationManager = new ConfigManager();
            var os = app.CreateObjectSpace();
            var row = os.CreateObject<ConfigurationOptionsPersistent>();
            row.Level = ConfigurationLevel.Global;
            // One add element with key, value, priority, globalonly and type attributes sets
            // TestTimeout to 90.
            row.XmlData = "<appSettings><add key=\"TestTimeout\" value=\"90\" priority=\"False\" globalonly=\"True\" type=\"System.Int32\" /></appSettings>";
            // Committing a Global row reloads the live manager without any further call, so 90
            // replaces the default 30.
            os.CommitChanges();
            Assert.Equal(90, AppHelper.ConfigurationManager["TestTimeout"]);
            // Settings absent from the row read false and zero.
            Assert.False(AppHelper.UseFlatStyle);
            Assert.Equal(0, AppHelper.DaysToKeepLogFiles);
        }

        [Fact]
        public void UpdateScriptsRunOnceInDateOrder()
        {
            var app = new TestApplication(new TestModule());
            // The provider is registered statically, and Ran is cleared afterwards so only this
            // run is counted.
            AutomaticUpdateScriptManager.RegisterUpdateScriptProvider(new Scripts());
            Script.Ran.Clear();
            // With both scripts pending they run oldest first.
            AutomaticUpdateScriptManager.RunUpdates(app.CreateObjectSpace());
            Assert.Equal(new[] { "first", "second" }, Script.Ran);
            // A second run adds nothing, and the latest logged RunOn equals the newer script's
            // CreatedDate.
            AutomaticUpdateScriptManager.RunUpdates(app.CreateObjectSpace());
            Assert.Equal(2, Script.Ran.Count);
            var log = app.CreateObjectSpace().GetObjects<AutomaticUpdateScript>();
            Assert.Equal(new DateTime(2020, 2, 1), log.Max(l => l.RunOn));
        }

        [Fact]
        public void OldLogFoldersAreCleanedUp()
        {
            // A unique application name keeps these folders apart from other runs.
            string app = "Tests" + Guid.NewGuid().ToString("N");
            string today = ApplicationPathHelper.GetTraceLogDirectory(app);
            // A sibling folder named old is made beside today's trace folder and dated ten days
            // back.
            string old = Path.Combine(Path.GetDirectoryName(today), "old");
            Directory.CreateDirectory(old);
            Directory.SetLastWriteTime(old, DateTime.Today.AddDays(-10));
            // Keeping 7 days removes the ten-day-old folder and leaves today's.
            ApplicationPathHelper.CleanupPreviousLogFiles(app, 7);
            Assert.False(Directory.Exists(old));
            Assert.True(Directory.Exists(today));
            // The whole folder tree made for this application name is removed afterwards.
            Directory.Delete(Path.Combine(ApplicationPathHelper.RootDirectory, app), true);
        }

        [Fact]
        public void ConnectionStringPasswordsAreEncryptedAndRead()
        {
            // The %TESTDBHOST% placeholder is expanded from this environment variable when the
            // string is read.
            Environment.SetEnvironmentVariable("TESTDBHOST", "dbhost");
            const string plain = "Data Source=%TESTDBHOST%;Initial Catalog=Cases;User Id=app;Password=s3cret";
            // Only the password is encrypted, marked by a +++ prefix, and its plain text must not
            // remain.
            string encrypted = ConnectionStringHelper.GetEncryptedString(plain);
            Assert.DoesNotContain("s3cret", encrypted);
            Assert.Contains("Password=+++", encrypted);
            // Reading decrypts the password and expands the variable, giving the plain string with
            // the host filled in.
            Assert.Equal(plain.Replace("%TESTDBHOST%", "dbhost"), ConnectionStringHelper.GetConnectionString(encrypted));
            // The whole-string encryption must round-trip any text.
            Assert.Equal("whole text", ConnectionStringHelper.DecryptEntireConnectionString(ConnectionStringHelper.EncryptEntireConnectionString("whole text")));
        }

        [Fact]
        public void BackupUtilityFollowsTheDatabaseKind()
        {
            // An SQL Server style string gets the SQL utility, and an in-memory XPO provider gets
            // none.
            Assert.IsType<SQLBackupRestoreUtil>(DBBackupRestoreFactory.GetBackupUtil("Data Source=.;Initial Catalog=Cases;Integrated Security=True"));
            Assert.Null(DBBackupRestoreFactory.GetBackupUtil("XpoProvider=InMemoryDataStore"));
            string path = "/tmp";
            // path is in and out: given a folder, BackupDB replaces it with the file path, which
            // ends in _Cases.bak after the catalog Cases.
            Assert.True(new SQLBackupRestoreUtil().BackupDB("Data Source=.;Initial Catalog=Cases", ref path, null));
            Assert.EndsWith("_Cases.bak", path);

            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            string dump = folder;
            // The MySQL backup runs the mysqldump executable; dump changes from the folder to the
            // written file, which must contain the clients table.
            Assert.True(new MySQLBackupRestoreUtil().BackupDB("XpoProvider=MySql;Server=localhost;User Id=backup;Password=backup-test;Database=cases", ref dump, "mysqldump"));
            Assert.Contains("CREATE TABLE `clients`", File.ReadAllText(dump));
            Directory.Delete(folder, true);
        }

        [Fact]
        public void OverlappingEventsConflict()
        {
            var app = new TestApplication(new TestModule());
            var os = app.CreateObjectSpace();
            var session = ((XPObjectSpace)os).Session;
            var a = os.CreateObject<Meeting>();
            a.StartOn = new DateTime(2024, 1, 1, 9, 0, 0); a.EndOn = a.StartOn.AddHours(1);
            var b = os.CreateObject<Meeting>();
            // b starts exactly when a ends, and touching intervals do not conflict.
            b.StartOn = a.EndOn; b.EndOn = b.StartOn.AddHours(1);
            os.CommitChanges();
            var candidates = new XPCollection<Meeting>(session);
            Assert.False(ConflictChecker.CheckForConflict(b, candidates, typeof(Meeting)));
            // Moving b to start 30 minutes into a's hour makes them overlap.
            b.StartOn = a.StartOn.AddMinutes(30);
            os.CommitChanges();
            Assert.True(ConflictChecker.CheckForConflict(b, new XPCollection<Meeting>(session), typeof(Meeting)));
            // A CheckIgnoreConflict handler returning true for Meeting suppresses the conflict; it
            // is removed in finally because the event is static.
            ConflictCheckerHelper ignore = t => t == typeof(Meeting);
            ConflictChecker.CheckIgnoreConflict += ignore;
            try { Assert.False(ConflictChecker.CheckForConflict(b, new XPCollection<Meeting>(session), typeof(Meeting))); }
            finally { ConflictChecker.CheckIgnoreConflict -= ignore; }
        }

        [Fact]
        public void RegisteredCriteriaFunctionsAreEvaluated()
        {
            // Registering the same function twice must not throw.
            CustomCriteriaFunction.Register(typeof(TodayFunction));
            CustomCriteriaFunction.Register(typeof(TodayFunction));
            // ExpressionEvaluator checks the criteria against plain objects; TestToday() gives its
            // fixed date, so a later StartOn fits and an earlier one does not.
            var fits = new DevExpress.Data.Filtering.Helpers.ExpressionEvaluator(CriteriaOperator.Parse("StartOn >= TestToday()"));
            Assert.True(fits.Fit(new { StartOn = new DateTime(2024, 6, 1) }));
            Assert.False(fits.Fit(new { StartOn = new DateTime(2024, 4, 1) }));
        }

        [Fact]
        public void CheckImagesAreTintedAndChecked()
        {
            var unchecked_ = (Bitmap)CheckImageHelper.CreateCheckImage(false, Color.Red);
            var checked_ = (Bitmap)CheckImageHelper.CreateCheckImage(true, Color.Red);
            // A pixel at mid-width, three rows down, must carry the tint, with red above green.
            Color inside = unchecked_.GetPixel(unchecked_.Width / 2, 3);
            Assert.True(inside.R > inside.G);
            // The checked and unchecked images must differ at the pixel (5, 8).
            Assert.NotEqual(unchecked_.GetPixel(5, 8), checked_.GetPixel(5, 8));
        }

        // Delete takes out the selected text and keeps the rest.
        [Fact]
        public void ContextMenuDeleteKeepsTheUnselectedText()
        {
            var app = new TestApplication(new TestModule());
            var os = app.CreateObjectSpace();
            // The options detail view is needed only to build the menu.
            var view = app.CreateDetailView(os, ApplicationOptions.GetInstance<TestOptions>(os));
            var menu = ContextMenuHelper.ContextMenuStrip(view);
            using (var form = new System.Windows.Forms.Form())
            {
                var edit = new DevExpress.XtraEditors.TextEdit { Text = "hello world", ContextMenuStrip = menu };
                form.Controls.Add(edit);
                form.Show();
                // Select(5, 6) selects the space and world, characters 5 to 10, so deleting leaves
                // hello.
                edit.Controls.OfType<System.Windows.Forms.TextBox>().Single().Select(5, 6);
                // SetSourceControl is non-public; calling it makes the edit the menu's source
                // control, as a right click would, and the ?. skips the call if the method is not
                // found.
                typeof(System.Windows.Forms.ContextMenuStrip).GetMethod("SetSourceControl", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic)?.Invoke(menu, new object[] { edit });
                menu.Show(edit, Point.Empty);
                // The Delete item is found by its Tag rather than its text.
                menu.Items.Cast<System.Windows.Forms.ToolStripItem>().Single(i => (string)i.Tag == "Delete").PerformClick();
                Assert.Equal("hello", edit.Text);
                menu.Close();
            }
            view.Close();
        }

        [Fact]
        public void FormCustomizationFindsItsFormType()
        {
            var app = new TestApplication(new TestModule());
            var os = app.CreateObjectSpace();
            var layout = os.CreateObject<FormCustomization>();
            layout.DetailViewID = "Case_DetailView";
            // No FormType points at a new customization yet, so there is no form type.
            Assert.Null(layout.GetFormType());
            var type = os.CreateObject<FormType>();
            type.Name = "Intake";
            // The link runs from FormType to the customization, and GetFormType follows it back.
            type.FormCustomization = layout;
            os.CommitChanges();
            var loaded = app.CreateObjectSpace().FindObject<FormCustomization>(new BinaryOperator("DetailViewID", "Case_DetailView"));
            Assert.Equal("Intake", loaded.GetFormType().Name);
        }

        [Fact]
        public void SecondInstanceExitsUnlessAskedNotTo()
        {
            // A unique name keeps the mutex apart from other runs.
            var first = new TestApplication(new TestModule()) { ApplicationName = "MutexTest" + Guid.NewGuid() };
            // The first instance takes the mutex and does not exit.
            MutexHelper.CheckMutex(new string[0], first);
            Assert.Equal(0, first.ExitCount);
            var second = new TestApplication(new TestModule()) { ApplicationName = first.ApplicationName };
            // The /nomutex argument lets a second instance run while the mutex is held.
            MutexHelper.CheckMutex(new[] { "/nomutex" }, second);
            Assert.Equal(0, second.ExitCount);
            // Without it the second instance exits once, as ExitCount shows.
            MutexHelper.CheckMutex(new string[0], second);
            Assert.Equal(1, second.ExitCount);
        }

        [Fact]
        public void RemoteSupportSessionIsRequestedAndItsReplyChecked()
        {
            // Random.Next excludes its upper bound, so the port falls from 20000 to 39999.
            int port = new Random().Next(20000, 40000);
            var listener = new HttpListener();
            listener.Prefixes.Add($"http://127.0.0.1:{port}/");
            listener.Start();
            string query = null;
            // The listener answers one request, records its path and query, and replies with a
            // body the helper rejects.
            var server = Task.Run(() =>
            {
                var context = listener.GetContext();
                query = context.Request.Url.PathAndQuery;
                var reply = System.Text.Encoding.UTF8.GetBytes(".elsewhere.invalid/app");
                context.Response.OutputStream.Write(reply, 0, reply.Length);
                context.Response.Close();
            });
            var helper = new ScreenConnectHelper { SiteURL = $"http://127.0.0.1:{port}", HostApplicationURL = "http://127.0.0.1" };
            // The reply is not accepted, so the session call throws InvalidOperationException.
            try { Assert.Throws<InvalidOperationException>(() => helper.CreateAndJoinCodeSessionAsHost("1234", "staff")); }
            finally { server.Wait(5000); listener.Stop(); }
            // The session tag and the user go out as the Tag and User query parameters.
            Assert.Equal("/CreateSession.ashx?Tag=1234&User=staff", query);
        }
    }
}
