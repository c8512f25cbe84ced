/*
 * Tests for database backup and for import/export, driven through the program's windows, actions
 * and dialogs. Each test starts its own program instance, sometimes with a site configuration
 * naming a local SQL Server database. It then triggers backups, wizards or exports by running
 * actions. Where work finishes on a worker, the test pumps the Windows Forms message loop with
 * RunUntil until a message box appears. Native dialogs are answered from a timer through Answer
 * and Descendants. Results are checked in the folders, zip files and .xls workbooks that were
 * written.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Threading;
using System.Windows.Forms;
using BackupService;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Validation;
using DorriTia;
using DorriTia.Models;
using DorriTia.Utils;
using DorriTia.WindowControllers;
using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Models.FieldShortcuts;
using MilaRix;
using MilaRix.Utils;
using MilaRix.Win.Utils;
using OmegaConfigurationServerUtils.Utils;
using Xunit;

namespace Tests.DorriTiaJobs
{
    public class DorriTiaTests
    {
        /// <summary>
        /// Each call gets a folder under the temp path named by a fresh GUID, so tests never share
        /// files; callers delete it at the end.
        /// </summary>
        static string NewFolder()
        {
            string folder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            return folder;
        }

        /// <summary>The program with its main window, its site configuration naming a SQL Server database.</summary>
        static ProgramApplication StartWithDatabase()
        {
            // The application name gets a GUID suffix, so the connection-string file path derived
            // from it is unique to this run and no test reads another's configuration.
            var app = new ProgramApplication().LogOnAs();
            app.ApplicationName = "BackupTest" + Guid.NewGuid().ToString("N");
            string file = ApplicationPathHelper.GetConnectionStringFilePath(app.ApplicationName);
            Directory.CreateDirectory(Path.GetDirectoryName(file));
            File.WriteAllText(file, "<configuration><SiteID>SITE-1</SiteID><ConnectionString>" +
                ConnectionStringHelper.EncryptEntireConnectionString("Data Source=127.0.0.1;Initial Catalog=Cases;Integrated Security=True") + "</ConnectionString></configuration>");
            // Reading the file back through the configuration helper must decrypt to the plain
            // string written above, which confirms the encrypted round trip before the window
            // opens.
            Assert.Equal("Data Source=127.0.0.1;Initial Catalog=Cases;Integrated Security=True", ProgramConfigurationHelper.GetConnectionString(app.ApplicationName));
            app.ShowMainWindow();
            return app;
        }

        /// <summary>Runs the UI until done (closing message boxes, which are counted), at most 30 seconds.</summary>
        static List<string> RunUntil(Func<List<string>, bool> done)
        {
            // Titles of the message boxes closed so far; the done predicate sees this list on
            // every pass.
            var boxes = new List<string>();
            using (var timer = new System.Windows.Forms.Timer { Interval = 50 })
            {
                timer.Tick += (s, e) =>
                {
                    // Message boxes are recognised by a form type name containing "MessageBox".
                    // ToList copies the set first, because closing a form changes
                    // Application.OpenForms during the loop.
                    foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.GetType().Name.Contains("MessageBox")).ToList())
                    {
                        boxes.Add(form.Text);
                        form.Close();
                    }
                };
                timer.Start();
                // The timer ticks only while DoEvents pumps messages. 1500 passes with a 20 ms
                // sleep give at least 1500 × 20 = 30,000 ms, the 30-second limit.
                for (int i = 0; i < 1500 && !done(boxes); i++) { Application.DoEvents(); Thread.Sleep(20); }
            }
            // The predicate is checked once more, so running out of passes fails the test instead
            // of returning quietly.
            Assert.True(done(boxes));
            return boxes;
        }

        /// <summary>Runs the body with the Windows Forms context on this thread, as in the program's message loop, where workers report back.</summary>
        static void OnUiThread(Action body)
        {
            // Whatever the body does to the current synchronization context, the finally block
            // puts the saved one back for the next test on this thread.
            var old = SynchronizationContext.Current;
            try { body(); }
            finally { SynchronizationContext.SetSynchronizationContext(old); }
        }

        static int FreePort()
        {
            // Binding to port 0 lets the operating system pick an unused loopback port. The
            // listener is stopped at once so the backup server can bind that number.
            var probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            int port = ((IPEndPoint)probe.LocalEndpoint).Port;
            probe.Stop();
            return port;
        }

        static ImportExportType TypeToCopy(IObjectSpace os, Type type)
        {
            // The entry names the type by its full name and is marked Include, so the
            // import/export manager processes that type.
            var item = os.CreateObject<ImportExportType>();
            item.TypeName = type.FullName;
            item.Include = true;
            return item;
        }

        // An offsite backup is zipped, sent in parts to the backup service, joined there and checked.
        [Fact]
        public void OffsiteBackupIsSentToTheBackupService()
        {
            // Mono's web services client puts the web configuration system in place of the process's; it is put back after.
            var configSystem = typeof(System.Configuration.ConfigurationManager).GetField("configSystem", System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.NonPublic);
            // The static field's current value is saved, so the finally block below can restore it
            // even when the backup fails.
            object processConfiguration = configSystem.GetValue(null);
            try
            {
                Offsite();
            }
            finally { configSystem.SetValue(null, processConfiguration); }
        }

        static void Offsite()
        {
            OnUiThread(() =>
            {
                var app = StartWithDatabase();
                string folder = NewFolder();
                // The backup server listens on a free loopback port and stores what it receives in
                // a "server" subfolder; disposing it at the end of the block shuts it down.
                using (var server = new BackupServer(FreePort(), Path.Combine(folder, "server")))
                {
                    var os = app.CreateObjectSpace();
                    var destination = os.CreateObject<BackupDestination>();
                    destination.Name = "Offsite";
                    destination.Address = server.Url;
                    // The destination's two location fields both point at the temp folder, so the
                    // backup is written where this process can read it.
                    destination.ServerBackupLocation = destination.ServerBackupLocationMap = folder;
                    destination.EmailAddress = "admin@example.org";
                    os.CommitChanges();
                    var controller = app.MainWindow.GetController<BackupDatabaseWC>();
                    var action = (SingleChoiceAction)controller.Actions["actionOffsiteBackup"];
                    // At this point, before PerformBackup runs, the offsite entry of the action is
                    // expected to be disabled.
                    Assert.False(action.Items.Single(i => i.Data as string == "OFFSITE").Enabled);
                    controller.PerformBackup(destination, false);
                    // The completion message box comes only after a backup without error.
                    RunUntil(shown => shown.Count > 0);
                    // Exactly one transfer must have been closed by the server, so the parts were
                    // joined into one file.
                    Assert.Equal(1, server.Closed);
                    // The notice joins the destination's e-mail address with the zip name, which
                    // is "Backup_" followed by today's day, month and four-digit year separated by
                    // underscores.
                    Assert.Equal("admin@example.org: " + "Backup_" + DateTime.Now.ToString("dd_MM_yyyy") + ".zip received", server.Notices.Single());
                    // The joined zip must hold exactly one entry, the database backup, whose name
                    // ends in "_Cases.bak" after the catalog in the connection string.
                    using (var zip = Ionic.Zip.ZipFile.Read(Path.Combine(server.Folder, "Backup_" + DateTime.Now.ToString("dd_MM_yyyy") + ".zip")))
                        Assert.EndsWith("_Cases.bak", zip.Entries.Single().FileName);
                }
                Directory.Delete(folder, true);
            });
        }

        // A local backup writes the database to the folder and keeps the newest files only.
        [Fact]
        public void LocalBackupKeepsTheNewestFiles()
        {
            OnUiThread(() =>
            {
                var app = StartWithDatabase();
                string folder = NewFolder();
                // Two older backups are written 1.1 seconds apart, so their file times differ even
                // where timestamps are only stored to the second.
                foreach (var old in new[] { "1_Cases.bak", "2_Cases.bak" })
                {
                    File.WriteAllText(Path.Combine(folder, old), "old");
                    Thread.Sleep(1100);
                }
                // A file without the "_Cases.bak" ending tests that pruning only touches backup
                // files.
                File.WriteAllText(Path.Combine(folder, "notes.txt"), "kept");
                var os = app.CreateObjectSpace();
                var destination = os.CreateObject<LocalOnlyBackupDestination>();
                destination.Name = "Here";
                destination.ServerBackupLocation = destination.ServerBackupLocationMap = folder;
                // With at most two backups kept, the run must drop one of the three .bak files,
                // the oldest.
                destination.MaxBackupCount = 2;
                os.CommitChanges();
                app.MainWindow.GetController<BackupDatabaseWC>().PerformBackup(destination, false);
                Assert.Contains("Starting Backup", app.Messages);
                RunUntil(shown => shown.Count > 0);
                // 1_Cases.bak is the oldest and is removed. 2_Cases.bak, the new backup and
                // notes.txt remain, three files in all.
                var files = Directory.GetFiles(folder).Select(Path.GetFileName).OrderBy(f => f).ToList();
                Assert.Equal(3, files.Count);
                Assert.Contains("2_Cases.bak", files);
                Assert.Contains("notes.txt", files);
                // The new backup is the one .bak file that is not 2_Cases.bak.
                string backup = Path.Combine(folder, files.Single(f => f.EndsWith("_Cases.bak") && f != "2_Cases.bak"));
                // The backup file is read as XML, and its root element must be named Store.
                Assert.Equal("Store", System.Xml.Linq.XDocument.Load(backup).Root.Name.LocalName);
                // The file just written must restore into the same catalog, and RestoreDB must
                // report success.
                Assert.True(new SQLBackupRestoreUtil().RestoreDB("Data Source=127.0.0.1;Initial Catalog=Cases", backup, app));
                Directory.Delete(folder, true);
            });
        }

        // New asks for a destination in a dialog, which saves only with its required fields.
        [Fact]
        public void NewDestinationNeedsItsRequiredFields()
        {
            var app = new ProgramApplication().LogOnAs();
            app.ShowMainWindow();
            var action = (SingleChoiceAction)app.MainWindow.GetController<BackupDatabaseWC>().Actions["actionOffsiteBackup"];
            var newItem = action.Items.Single(i => i.Data as string == "OFFSITE").Items.Single(i => i.Data as string == "NEW");
            bool refused = false;
            // Handled stops the framework from showing the dialog; the handler fills in the new
            // destination and accepts it by hand instead.
            EventHandler<ShownWindowEventArgs> answer = (s, e) =>
            {
                e.Handled = true;
                var accept = e.Window.GetController<DialogController>().AcceptAction;
                var destination = (BackupDestination)e.Window.View.CurrentObject;
                destination.Name = "Offsite 2";
                // With only the name set, accepting must fail validation, and the dialog stays
                // open for the second try.
                try { accept.DoExecute(); } catch (ValidationException) { refused = true; }
                destination.Address = "http://127.0.0.1:1/BackupService.asmx";
                destination.ServerBackupLocation = destination.ServerBackupLocationMap = "/srv/backups";
                // With address and both locations filled in, the second accept saves, and no
                // exception escapes.
                accept.DoExecute();
            };
            app.ShowViewStrategy.ModalWindowShowing += answer;
            try { action.DoExecute(newItem); }
            finally { app.ShowViewStrategy.ModalWindowShowing -= answer; }
            Assert.True(refused);
            // The saved destination must be readable from a fresh object space, and the offsite
            // submenu must list it by name.
            Assert.Contains(app.CreateObjectSpace().GetObjects<BackupDestination>(), d => d.Name == "Offsite 2");
            Assert.Contains(action.Items.Single(i => i.Data as string == "OFFSITE").Items, i => i.Caption == "Offsite 2");
        }

        // New in the list of local destinations (Edit, a modal list) opens the new one in front of that list; saved, the list shows it.
        [Fact]
        public void NewInTheModalListOfDestinationsOpensInFrontOfIt()
        {
            var app = new ProgramApplication().LogOnAs();
            app.ShowMainWindow();
            var action = (SingleChoiceAction)app.MainWindow.GetController<BackupDatabaseWC>().Actions["actionOffsiteBackup"];
            var windows = new List<Window>();
            // Modal windows are recorded in the order they open: index 0 is the list opened by
            // Edit, index 1 is the detail opened by New.
            app.ShowViewStrategy.ModalWindowShowing += (s, e) => windows.Add(e.Window);
            // Each flag makes its step run only once, though the first delegate passed to Drive is
            // called again and again while the windows stay open.
            bool started = false, inFront = false;
            List<string> listed = null;
            Drawing.OmegaDrawingTests.Drive(() =>
            {
                // The first step waits until the list's form is visible, then schedules the New
                // action on it.
                if (!started && windows.Count == 1 && windows[0].Template is Form list && list.Visible)
                {
                    started = true;
                    var newAction = windows[0].GetController<NewObjectViewController>().NewObjectAction;
                    // Run from the list's message loop: the timer does not tick while its handler runs.
                    list.BeginInvoke((Action)(() =>
                    {
                        newAction.DoExecute(newAction.Items[0]);
                        // New has returned by now, after the detail window below was saved and
                        // closed, so the list's collection already holds the new destination.
                        listed = ((DevExpress.ExpressApp.ListView)windows[0].View).CollectionSource.List.Cast<LocalOnlyBackupDestination>().Select(d => d.Name).ToList();
                        list.Close();
                    }));
                }
                else if (!inFront && windows.Count == 2 && windows[1].Template is Form detail && detail.Visible)
                {
                    // The detail counts as in front of the list only if its form was shown
                    // modally.
                    inFront = detail.Modal;
                    var destination = (LocalOnlyBackupDestination)windows[1].View.CurrentObject;
                    destination.Name = "Here";
                    destination.ServerBackupLocation = "/srv/backups";
                    // Saving commits the new destination before the detail closes; without it, the
                    // list read in the first step would not contain "Here".
                    windows[1].GetController<ModificationsController>().SaveAction.DoExecute();
                    detail.Close();
                }
            }, () => action.DoExecute(action.Items.Single(i => i.Data as string == "LOCAL").Items.Single(i => i.Data as string == "EDIT")));
            Assert.True(inFront);
            Assert.Equal(new[] { "Here" }, listed);
        }

        // Objects exported to .xls come back in another database with new keys, references and links.
        [Fact]
        public void ExportedObjectsAreImportedWithNewKeysAndTheirLinks()
        {
            string folder = NewFolder();
            string file = Path.Combine(folder, "fieldsets.xls");
            var source = new ProgramApplication();
            var os = source.CreateObjectSpace();
            var set = Tests.LandaTecJobs.LandaTecTests.CreateFieldSet(os);
            Tests.LandaTecJobs.LandaTecTests.CreateShortcut(os, set);
            os.CommitChanges();
            var types = new[] { typeof(FieldSet), typeof(FieldDetails), typeof(Field), typeof(LandaTec.Module.Models.FieldSets.FieldTypes.FieldDecimal),
                typeof(LandaTec.Module.Models.FieldSets.FieldTypes.FieldDateTime), typeof(FieldShortcut) };
            // The audit settings, cleared while the manager runs, are back after it.
            DevExpress.Persistent.AuditTrail.AuditTrailService.Instance.Settings.Add(typeof(FieldSet));
            // Disposing the manager ends the export; only then is the audit setting checked.
            using (var manager = new AdvancedBackupRestoreManager(source))
                manager.PerformImportExport(types.Select(t => TypeToCopy(os, t)).ToList(), ImportExportOperation.Export, file, folder, ImportExportWizardItem.DataSourceType.Excel);
            // Remove returns true only if FieldSet is still in the audit settings, which shows the
            // manager put back what it cleared.
            Assert.True(DevExpress.Persistent.AuditTrail.AuditTrailService.Instance.Settings.Remove(typeof(FieldSet)));

            // A second program instance stands for the other database, so the import cannot find
            // the source objects already there.
            var target = new ProgramApplication();
            var tos = target.CreateObjectSpace();
            using (var manager = new AdvancedBackupRestoreManager(target))
                manager.PerformImportExport(types.Select(t => TypeToCopy(tos, t)).ToList(), ImportExportOperation.Import, file, folder, ImportExportWizardItem.DataSourceType.Excel);
            var copy = target.CreateObjectSpace().GetObjects<FieldSet>().Single();
            Assert.Equal("Intake", copy.Name);
            // The imported set has a key different from the source's, so keys are not copied.
            Assert.NotEqual(set.Oid, copy.Oid);
            // Ordering by Order must give Name, Income, Seen on, which shows the field details and
            // their fields were re-linked in order.
            Assert.Equal(new[] { "Name", "Income", "Seen on" }, copy.FieldDetails.OrderBy(d => d.Order).Select(d => d.Field.Text));
            Assert.True(copy.FieldDetails.Single(d => d.Field.Text == "Name").Required);
            Assert.IsType<LandaTec.Module.Models.FieldSets.FieldTypes.FieldDecimal>(copy.FieldDetails.Single(d => d.Field.Text == "Income").Field);
            // The shortcut's references to a field detail and to detail shortcuts must point at
            // the copied fields, not lose their targets.
            var copiedShortcut = copy.FieldShortcut.Single();
            Assert.Equal("Name", copiedShortcut.FieldDetails.Field.Text);
            Assert.Equal("Income", copiedShortcut.FieldDetailShortcuts.Single().Field.Text);
            // keymap.csv records each old key and its new key joined by a comma, one pair per
            // line.
            Assert.Contains(set.Oid + "," + copy.Oid, File.ReadAllLines(Path.Combine(folder, "keymap.csv")));
            Directory.Delete(folder, true);
        }

        // The import/export wizard, saved and closed, runs the export on a worker.
        [Fact]
        public void ImportExportWizardRunsTheExport()
        {
            OnUiThread(() =>
            {
                var app = new ProgramApplication().LogOnAs();
                app.ShowMainWindow();
                var os = app.CreateObjectSpace();
                Tests.LandaTecJobs.LandaTecTests.CreateFieldSet(os);
                os.CommitChanges();
                string folder = NewFolder();
                string file = Path.Combine(folder, "all.xls");
                Window wizard = null;
                // The handler keeps the wizard's window and marks the event handled, so the test
                // shows and drives the wizard form itself.
                app.ShowViewStrategy.ModalWindowShowing += (s, e) => { e.Handled = true; wizard = e.Window; };
                ((SimpleAction)app.MainWindow.GetController<BackupRestoreWC>().Actions["actionImportExport"]).DoExecute();
                var item = (ImportExportWizardItem)wizard.View.CurrentObject;
                var form = wizard.GetController<OmegaWizard.Win.ViewControllers.WizardController>().WizardForm;
                // The wizard must have exactly two pages, tagged with these names, in this order.
                Assert.Equal(new[] { "ImportExportWizardPage1", "ImportExportWizardPage2" }, form.WizardControl.Pages.Select(p => p.Tag));
                item.Operation = ImportExportOperation.Export;
                item.FilePath = file;
                item.BinaryDataPath = folder;
                // Only the FieldSet entry stays included, so the export writes that type alone.
                foreach (var type in item.ImportExportType) type.Include = type.Type == typeof(FieldSet);
                form.Show();
                Find(form, "btnNext").PerformClick();
                Assert.Equal("ImportExportWizardPage2", ((OmegaWizard.Win.ViewControllers.XafWizardPage)form.WizardControl.SelectedPage).View.Id);
                Find(form, "btnFinish").PerformClick();
                // The completion message box marks the end of the worker's export.
                RunUntil(shown => shown.Count > 0);
                var book = new ExcelWorkbook(file, FileAccess.Read);
                // Besides the FieldSet sheet, the export writes a RelationshipInfo sheet, and no
                // other.
                Assert.Equal(new[] { "FieldSet", "RelationshipInfo" }, book.GetSheetNames());
                book.Close();
                Directory.Delete(folder, true);
            });
        }

        /// <summary>
        /// Controls.Find with true searches every nested control, and Single fails unless exactly
        /// one button has that name.
        /// </summary>
        static Button Find(Control parent, string name) =>
            (Button)parent.Controls.Find(name, true).Single();

        // Select All and Deselect All include or leave out every type of the wizard.
        [Fact]
        public void SelectAllAndDeselectAllSetEveryType()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            var item = ImportExportWizardItem.GetInstance(os);
            var member = DevExpress.ExpressApp.DC.XafTypesInfo.Instance.FindTypeInfo(typeof(ImportExportWizardItem)).FindMember("ImportExportType");
            // The list view shows the item's ImportExportType collection through a property
            // collection source, the list the wizard embeds.
            var view = app.CreateListView("ImportExportWizardItem_ImportExportType_ListView", new PropertyCollectionSource(os, typeof(ImportExportWizardItem), item, member), false);
            var window = Tests.LandaTecJobs.LandaTecTests.Show(app, view);
            var controller = window.GetController<DorriTia.ViewControllers.ImportExportTypeListVC>();
            ((SimpleAction)controller.Actions["actionDeselectAll"]).DoExecute();
            Assert.True(item.ImportExportType.All(t => !t.Include));
            ((SimpleAction)controller.Actions["actionSelectAll"]).DoExecute();
            Assert.True(item.ImportExportType.All(t => t.Include));
            // New must be inactive on this list, so the types can only be switched on or off, not
            // added.
            Assert.False(window.GetController<NewObjectViewController>().NewObjectAction.Active);
        }

        // The wizard item lists every persistent type that may be backed up, once.
        [Fact]
        public void WizardItemListsTheTypesThatMayBeBackedUp()
        {
            var app = new ProgramApplication();
            var os = app.CreateObjectSpace();
            var types = ImportExportWizardItem.GetInstance(os).ImportExportType.Select(t => t.Type).ToList();
            Assert.Contains(typeof(FieldSet), types);
            Assert.Contains(typeof(BackupDestination), types);
            // ImportExportType, the entry type itself, is left out of its own list.
            Assert.DoesNotContain(typeof(ImportExportType), types);
            // Equal counts before and after Distinct show that no type is listed twice.
            Assert.Equal(types.Count, types.Distinct().Count());
            os.CommitChanges();
            // After committing, a new GetInstance in a fresh object space must return as many
            // entries as before, so a second call adds no duplicates.
            Assert.Equal(types.Count, ImportExportWizardItem.GetInstance(app.CreateObjectSpace()).ImportExportType.Count);
        }

        // The module seeds the backup servers' destination, registers its option and names its licence entry.
        [Fact]
        public void ModuleSeedsTheBackupServersAndItsOption()
        {
            var app = new ProgramApplication();
            Assert.Equal("Zalsato Backup Servers", app.CreateObjectSpace().GetObjects<BackupDestination>().Single().Name);
            // The option's value at user level must be 120.
            Assert.Equal(120, AppHelper.ConfigurationManager.GetOption("SQLBackupConnectionTimeout", MilaRix.Enumerations.ConfigurationLevel.User));
            // The module must name exactly one required entry, BACKUPSERVICE, holding a DateTime
            // value.
            var entry = app.Modules.OfType<DorriTiaModule>().Single().RequiredEntries().Single();
            Assert.Equal(("BACKUPSERVICE", typeof(DateTime)), (entry.Name, entry.ValueType));
        }

        // The type list (run with a debugger attached) writes each class and its members to a sheet.
        [Fact]
        public void TypeListWritesClassesAndMembers()
        {
            var app = new ProgramApplication().LogOnAs();
            app.ShowMainWindow();
            var controller = app.MainWindow.GetController<BackupRestoreWC>();
            // The type-list action is active exactly when a debugger is attached to this test
            // process.
            Assert.Equal(System.Diagnostics.Debugger.IsAttached, ((SimpleAction)controller.Actions["actionCreateTypeList"]).Active);
            string file = Path.Combine(NewFolder(), "types.xls");
            var handler = typeof(BackupRestoreWC).GetMethod("typelistworker_dowork", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic);
            // The worker's handler is private, so it is called through reflection. The
            // DoWorkEventArgs argument carries the target file path.
            handler.Invoke(controller, new object[] { new OmegaBackgroundWorker(), new System.ComponentModel.DoWorkEventArgs(file) });
            var book = new ExcelWorkbook(file, FileAccess.Read);
            book.GoToSheet("Sheet1");
            // The first 2000 rows of column 1 are read, and empty cells are dropped, leaving the
            // class and member names.
            var cells = Enumerable.Range(1, 2000).Select(r => Convert.ToString(book.ReadCellValue(r, 1))).Where(c => c.Length > 0).ToList();
            Assert.Contains("Field Set", cells);
            // The written names must already be in current-culture order.
            Assert.Equal(cells.OrderBy(c => c, StringComparer.CurrentCulture), cells);
            book.Close();
        }

        /// <summary>Clicks the editor's one button, answering the dialog that opens with the given file name; returns the dialog's kind.</summary>
        static string ChooseWith(DevExpress.XtraEditors.ButtonEdit edit, string path)
        {
            string dialog = null;
            using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
            {
                // The dialog opens modally inside the click, and its message loop makes this timer
                // tick. `?? dialog` keeps the last kind seen, since later ticks with no modal form
                // return null.
                timer.Tick += (s, e) => dialog = Answer(path) ?? dialog;
                timer.Start();
                // Button.OnClick is protected, so it is invoked by reflection on the one Button
                // found inside the editor; this call returns only after the dialog closes.
                typeof(Button).GetMethod("OnClick", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.NonPublic).Invoke(Descendants(edit).OfType<Button>().Single(), new object[] { EventArgs.Empty });
            }
            return dialog;
        }

        /// <summary>Answers the open dialog (if any) with the given file name and OK; returns its kind.</summary>
        static string Answer(string path)
        {
            string dialog = null;
            // ToList copies the modal forms first, because answering one closes it and changes
            // OpenForms.
            foreach (Form form in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
            {
                dialog = form.GetType().Name;
                var all = Descendants(form).ToList();
                // The last combo box with an editable text field is taken as the file-name box and
                // given the path.
                var name = all.OfType<ComboBox>().LastOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown);
                if (name != null) name.Text = path;
                var tree = all.OfType<TreeView>().FirstOrDefault();
                // Folder dialogs show a tree; selecting its first node gives them a selection
                // before OK.
                if (tree != null) tree.SelectedNode = tree.Nodes[0];
                // Ampersands mark mnemonics in captions, so they are removed before matching Save,
                // Open or OK.
                var ok = all.OfType<Button>().FirstOrDefault(b => new[] { "Save", "Open", "OK" }.Contains(b.Text.Replace("&", "")));
                if (ok != null) ok.PerformClick();
                else form.DialogResult = DialogResult.OK;
            }
            return dialog;
        }

        /// <summary>
        /// Depth-first and parent first: each child is yielded, then all of its own descendants,
        /// down the whole control tree.
        /// </summary>
        internal static IEnumerable<Control> Descendants(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(Descendants(c)));

        /// <summary>The import/export wizard (for an export) shown from the main window, and its first page.</summary>
        static (Form form, DetailView page) ShowImportExportWizard()
        {
            var app = new ProgramApplication().LogOnAs();
            app.ShowMainWindow();
            Window wizard = null;
            app.ShowViewStrategy.ModalWindowShowing += (s, e) => { e.Handled = true; wizard = e.Window; };
            ((SimpleAction)app.MainWindow.GetController<BackupRestoreWC>().Actions["actionImportExport"]).DoExecute();
            ((ImportExportWizardItem)wizard.View.CurrentObject).Operation = ImportExportOperation.Export;
            var form = wizard.GetController<OmegaWizard.Win.ViewControllers.WizardController>().WizardForm;
            form.Show();
            // The selected page is the wizard's first page; its view is the detail view holding
            // the editors.
            return (form, (DetailView)((OmegaWizard.Win.ViewControllers.XafWizardPage)form.WizardControl.SelectedPage).View);
        }

        /// <summary>
        /// Single fails unless exactly one property editor of type T is bound to the member, and
        /// its control must be a ButtonEdit.
        /// </summary>
        static DevExpress.XtraEditors.ButtonEdit Editor<T>(DetailView page, string member) =>
            (DevExpress.XtraEditors.ButtonEdit)page.GetItems<T>().Cast<DevExpress.ExpressApp.Editors.PropertyEditor>().Single(e => e.PropertyName == member).Control;

        // The file and folder fields of the import/export wizard are editors with a button, whose dialog's
        // choice fills the field.
        [Fact]
        public void FileAndFolderEditorsTakeTheChosenPath()
        {
            var (form, page) = ShowImportExportWizard();
            using (form)
            {
                var file = Editor<DorriTia.PropertyEditors.OpenFileDialogPropertyEditor>(page, "FilePath");
                // The file editor's control must be inside the page's control tree, so it is shown
                // on the page.
                Assert.True(Descendants((Control)page.Control).Contains(file));
                string folder = NewFolder();
                ChooseWith(file, Path.Combine(folder, "out.xls"));
                // Accepting the dialog must put the chosen path into the editor's value.
                Assert.Equal(Path.Combine(folder, "out.xls"), file.EditValue);
                var binary = Editor<DorriTia.PropertyEditors.FolderSelectionDialogPropertyEditor>(page, "BinaryDataPath");
                // The folder dialog's choice (its selected folder) is taken when it is accepted.
                Assert.Equal("DialogForm", ChooseWith(binary, folder));
                Assert.IsType<string>(binary.EditValue);
                Directory.Delete(folder, true);
            }
        }

        // A folder picked with the editor's button is kept when Select All runs on the wizard's type list.
        [Fact]
        public void PickedFolderIsKeptAfterSelectAll()
        {
            var (form, page) = ShowImportExportWizard();
            using (form)
            {
                var binary = Editor<DorriTia.PropertyEditors.FolderSelectionDialogPropertyEditor>(page, "BinaryDataPath");
                ChooseWith(binary, Path.GetTempPath());
                var picked = Assert.IsType<string>(binary.EditValue);
                // Select All is clicked through its toolbar item, as a user would, and not by
                // running the action directly.
                Descendants(form).OfType<ToolStrip>().SelectMany(t => t.Items.Find("actionSelectAll", false)).Single().PerformClick();
                // The picked folder must survive Select All, both in the editor and in the wizard
                // item's BinaryDataPath.
                Assert.Equal(new[] { picked, picked }, new[] { binary.EditValue, ((ImportExportWizardItem)page.CurrentObject).BinaryDataPath });
            }
        }

        // The selected field sets are exported to the .xls file chosen in the save dialog.
        [Fact]
        public void SelectedFieldSetsAreExported()
        {
            OnUiThread(() =>
            {
                var app = new ProgramApplication().LogOnAs();
                app.ShowMainWindow();
                var os = app.CreateObjectSpace();
                Tests.LandaTecJobs.LandaTecTests.CreateFieldSet(os);
                os.CreateObject<FieldSet>().Name = "Other";
                os.CommitChanges();
                var list = app.CreateListView(app.CreateObjectSpace(), typeof(FieldSet), true);
                var window = Tests.LandaTecJobs.LandaTecTests.Show(app, list);
                // Only the set named Intake is selected, so the export must leave out the set
                // named Other.
                list.SetSelection(list.CollectionSource.Collection.Cast<FieldSet>().Where(f => f.Name == "Intake").ToList());
                var action = (SingleChoiceAction)window.GetController<LandaTec.Module.Win.ViewControllers.ImportExportFieldSetsVC>().Actions["actionImportExportFieldSets"];
                string folder = NewFolder();
                string file = Path.Combine(folder, "sets.xls");
                using (var timer = new System.Windows.Forms.Timer { Interval = 100 })
                {
                    // The save dialog opens inside DoExecute, and each tick answers it with the
                    // target file. The timer is disposed once DoExecute returns.
                    timer.Tick += (s, e) => Answer(file);
                    timer.Start();
                    action.DoExecute(action.Items.Single(i => i.Data as string == "EXPORT"));
                }
                RunUntil(shown => shown.Count > 0);
                var book = new ExcelWorkbook(file, FileAccess.Read);
                book.GoToSheet("FieldSet");
                // Row 2 of the Name column holds Intake and row 3 is empty, so exactly one field
                // set was written.
                Assert.Equal("Intake", book.ReadCellValue(2, book.FindColumn("Name")));
                Assert.Null(book.ReadCellValue(3, book.FindColumn("Name")));
                book.Close();
                Directory.Delete(folder, true);
            });
        }
    }
}
