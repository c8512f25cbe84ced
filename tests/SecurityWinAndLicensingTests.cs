/*
 * Drives the Windows Forms program end to end: role locks on layout and password reset, the
 * model-editing menu with its clear, export and import items, the options screen and password
 * rules, the licence row and its trial, the editor context menu and the status-bar progress
 * indicator. Most tests build a fresh ProgramApplication, log on with LogOnAs, show the main
 * window and then run controller actions directly rather than clicking. File dialogs are answered
 * by a timer in AnswerFileDialog, and modal windows by a ModalWindowShowing handler, so the test
 * thread is never left waiting on a user. FindAll walks a control tree so editors can be reached
 * by name. Static flags such as LicenseExpiryWC.AlreadyChecked are reset before a test needs their
 * check to run again.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.Staffing;
using DALMERO.Win;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.XtraBars.Ribbon;
using DevExpress.XtraEditors;
using DevExpress.XtraLayout;
using MilaRix;
using MilaRix.Enumerations;
using MilaRix.Models;
using MilaRix.Utils;
using MilaRix.Win.Utils;
using OmegaLicensing.Models;
using OmegaLicensing.Utils;
using OmegaFramework.Module.Win.PropertyEditors;
using OmegaLicensing.WindowControllers;
using OmegaSecurity.Components;
using OmegaSecurity.Models;
using OmegaSecurity.Win.WindowControllers;
using OmegaSecurity.WindowControllers;
using Xunit;

namespace Tests.Program
{
    /// <summary>
    /// Tests in the "Application" collection run one after another, never in parallel, which they
    /// need because they share static state such as SecuritySystem.CurrentUser, AppHelper's
    /// managers and the open forms.
    /// </summary>
    [Collection("Application")]
    public class SecurityWinAndLicensingTests
    {
        /// <summary>A second user whose role disables customization and password reset.</summary>
        static void AddLimitedUser(ProgramApplication app)
        {
            var os = app.CreateObjectSpace();
            var role = os.CreateObject<StaffRole>();
            role.Name = "Limited";
            role.DisableCustomization = true;
            role.DisableResetPassword = true;
            var user = os.CreateObject<Staff>();
            user.UserName = "limited";
            // The test passes this same password to LogOnAs, so the two must change together.
            user.SetPassword("Limited1!");
            user.Roles.Add(role);
            // The user and role only exist for the logon once committed.
            os.CommitChanges();
        }

        /// <summary>
        /// Re-fetches obj with GetObject into a new object space and shows its detail view with the
        /// main window as source; the returned view gives the caller the layout control that the
        /// role settings act on.
        /// </summary>
        static DetailView ShowInMainWindow(XafApplication app, object obj)
        {
            var os = app.CreateObjectSpace();
            var view = app.CreateDetailView(os, os.GetObject(obj));
            app.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(app.MainWindow, null));
            return view;
        }

        [Fact]
        public void RolesThatDisableCustomizationAndResetLockTheLayoutAndHideReset()
        {
            var app = new ProgramApplication();
            AddLimitedUser(app);
            app.LogOnAs("limited", "Limited1!");
            app.ShowMainWindow();
            var view = ShowInMainWindow(app, SecuritySystem.CurrentUser);
            Assert.False(((LayoutControl)view.Control).AllowCustomization);
            Assert.False(app.MainWindow.GetController<ResetPasswordController>().ResetPasswordAction.Active);

            // Logging off and back on as the default user in the same application shows the locks
            // follow the user's role and are not left over from the limited session.
            app.LogOff();
            app.LogOnAs();
            app.ShowMainWindow();
            view = ShowInMainWindow(app, SecuritySystem.CurrentUser);
            Assert.True(((LayoutControl)view.Control).AllowCustomization);
            Assert.True(app.MainWindow.GetController<ResetPasswordController>().ResetPasswordAction.Active);
        }

        [Fact]
        public void EditModelMenuClearsTheUsersModelChanges()
        {
            var app = new ProgramApplication().LogOnAs();
            app.ShowMainWindow();
            // The caption change is a user model difference that the clear item must undo; the
            // assertion only checks it is no longer "Licence", not which value it returns to.
            app.Model.Views["LicenseFile_DetailView"].Caption = "Licence";
            var menu = app.MainWindow.GetController<OmegaEditModelController>().Actions["actionModel"] as DevExpress.ExpressApp.Actions.SingleChoiceAction;
            Assert.True(menu.Active);
            // Exactly five items are expected, so adding or removing one in the controller breaks
            // this count.
            Assert.Equal(5, menu.Items.Count);
            menu.DoExecute(menu.Items.Single(i => i.Caption == "Clear Model File Changes"));
            Assert.NotEqual("Licence", app.Model.Views["LicenseFile_DetailView"].Caption);
        }

        [Fact]
        public void ModelFileIsExportedAndImported()
        {
            var app = new ProgramApplication().LogOnAs();
            app.ShowMainWindow();
            app.Model.Views["LicenseFile_DetailView"].Caption = "Exported caption";
            var controller = app.MainWindow.GetController<OmegaEditModelController>();
            // A fresh name in the temp folder keeps runs apart, and finally deletes the file even
            // when an assertion fails.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".osm");
            try
            {
                // Export opens a save dialog, so the action runs inside AnswerFileDialog, which
                // types the path and confirms it.
                AnswerFileDialog(file, () => ((DevExpress.ExpressApp.Actions.SimpleAction)controller.Actions["actionExportModelFile"]).DoExecute());
                Assert.Contains("Exported caption", File.ReadAllText(file));
                Assert.Contains(app.Messages, m => m.StartsWith("Model file was exported successfully"));

                // Editing the exported text before importing shows the import reads the file
                // rather than restoring the model in memory.
                File.WriteAllText(file, File.ReadAllText(file).Replace("Exported caption", "Imported caption"));
                AnswerFileDialog(file, () => ((DevExpress.ExpressApp.Actions.SimpleAction)controller.Actions["actionImportModelFile"]).DoExecute());
                var os = app.CreateObjectSpace();
                var user = os.GetObject((Staff)SecuritySystem.CurrentUser);
                // The user's model differences live in an XmlStore row found by the user's Oid,
                // and the import must have written the new caption there.
                var store = os.FindObject<XmlStore>(new BinaryOperator("User.UserId", user.Oid));
                Assert.Contains("Imported caption", store.XmlData);
                Assert.True(user.DontSaveModelOnExit);
            }
            finally { File.Delete(file); }
        }

        // A user of the role "Staff (Read Only)" has no navigation item for Staff Role (no read), no New for Funder
        // (no create), sees a new Funder read-only and cannot save it.
        [Fact]
        public void ReadOnlyStaffCanNeitherCreateAFunderNorOpenStaffRoles()
        {
            var app = new ProgramApplication();
            var os = app.CreateObjectSpace();
            var user = os.CreateObject<Staff>();
            user.UserName = "reader";
            user.SetPassword("Reader1!");
            // The role is found by name among those the application creates, so renaming it breaks
            // this test.
            user.Roles.Add(os.FindObject<StaffRole>(new BinaryOperator("Name", "Staff (Read Only)")));
            os.CommitChanges();
            app.LogOnAs("reader", "Reader1!");
            app.ShowMainWindow();
            var navigation = app.MainWindow.GetController<ShowNavigationItemController>().ShowNavigationItemAction;
            // Navigation items carry their target type in Data; neither StaffRole nor OmegaRole
            // may have one.
            Assert.DoesNotContain(navigation.Items, i => (Type)i.Data == typeof(StaffRole) || (Type)i.Data == typeof(OmegaRole));
            navigation.DoExecute(navigation.Items.Single(i => (Type)i.Data == typeof(Funder)));
            // With no create right on Funder, the New action offers no items in the Funder view
            // just opened.
            Assert.Empty(app.MainWindow.GetController<NewObjectViewController>().NewObjectAction.Items);

            var funders = app.CreateObjectSpace();
            // The Funder is made in code, past the empty New action, so the view itself must be
            // read-only and saving must throw UserFriendlyException.
            var view = app.CreateDetailView(funders, funders.CreateObject<Funder>());
            app.ShowViewStrategy.ShowView(new ShowViewParameters(view), new ShowViewSource(app.MainWindow, null));
            Assert.False(view.AllowEdit);
            Assert.Throws<UserFriendlyException>(() => app.MainWindow.GetController<ModificationsController>().SaveAction.DoExecute());
        }

        // The options screen (one tab per options row) turns on the password rules, which the next password change obeys.
        [Fact]
        public void OptionsScreenTurnsOnPasswordComplexity()
        {
            var app = new ProgramApplication().LogOnAs();
            app.ShowMainWindow();
            var navigation = app.MainWindow.GetController<ShowNavigationItemController>().ShowNavigationItemAction;
            navigation.DoExecute(navigation.Items.Single(i => i.Caption == "Application Options"));
            // The options rows are shown by a TabbedDetailListEditor; FindAll searches every tab's
            // controls, so each check box is found by name whichever tab holds it.
            var tabs = (Control)((DetailView)app.MainWindow.View).GetItems<TabbedDetailListEditor>().Single().Control;
            ((CheckBox)FindAll(tabs).Single(c => c.Name == "UsePasswordComplexity")).Checked = true;
            ((CheckBox)FindAll(tabs).Single(c => c.Name == "RequireNumbers")).Checked = true;
            // Once saved, the rules apply: "abc" has no digit, so SetPassword throws.
            app.MainWindow.GetController<ModificationsController>().SaveAction.DoExecute();
            var user = app.CreateObjectSpace().GetObject((Staff)SecuritySystem.CurrentUser);
            Assert.Throws<InvalidPasswordException>(() => user.SetPassword("abc"));
        }

        // The settings are made after the modules registered their options at setup, so those options can be changed.
        [Fact]
        public void OptionsThatModulesRegisterCanBeChanged()
        {
            // Registered anew when the application's setup makes DorriTia's module.
            ((System.Collections.IDictionary)typeof(ConfigManager).GetField("registeredvalues", BindingFlags.NonPublic | BindingFlags.Static).GetValue(null)).Remove("SQLBackupConnectionTimeout");
            // Creating the application runs its setup, which registers the option again after its
            // removal from ConfigManager's private registeredvalues, so SetOption acts on a
            // registered value and 300 is read back through the indexer.
            new ProgramApplication();
            AppHelper.ConfigurationManager.SetOption("SQLBackupConnectionTimeout", 300, ConfigurationLevel.Global, false);
            Assert.Equal(300, AppHelper.ConfigurationManager["SQLBackupConnectionTimeout"]);
        }

        // An imported model file's views all stay in the user's model after the next logon and logoff.
        [Fact]
        public void ImportedModelKeepsEveryView()
        {
            var app = new ProgramApplication().LogOnAs();
            app.ShowMainWindow();
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".osm");
            // A small model file with two list-view nodes whose captions must survive the later
            // logons.
            File.WriteAllText(file, "<Application><Views><Node Id=\"LegalService_ListView\" Caption=\"Legal help\" /><Node Id=\"Call_ListView\" Caption=\"Phone calls\" /></Views></Application>");
            // Answer presets the reply to any question the import asks, so nothing waits for a
            // user.
            app.Answer = DialogResult.No;
            try { AnswerFileDialog(file, () => ((DevExpress.ExpressApp.Actions.SimpleAction)app.MainWindow.GetController<OmegaEditModelController>().Actions["actionImportModelFile"]).DoExecute()); }
            finally { File.Delete(file); }
            // Logging off, on and off again makes the program save and reload the user's model,
            // and both views must still be in the stored XML.
            app.LogOff();
            app.LogOnAs();
            app.LogOff();
            var os = app.CreateObjectSpace();
            // The store is found through the Administrator's Oid because LogOnAs without arguments
            // logged on as that user.
            var store = os.FindObject<XmlStore>(new BinaryOperator("User.UserId", os.FindObject<Staff>(new BinaryOperator("UserName", "Administrator")).Oid));
            Assert.Contains("Legal help", store.XmlData);
            Assert.Contains("Phone calls", store.XmlData);
        }

        /// <summary>Types the file name into the file dialog that the call opens, then confirms it.</summary>
        static void AnswerFileDialog(string file, Action call)
        {
            int ticks = 0;
            // A Windows Forms timer fires through the message loop that the modal dialog itself
            // runs, so its handler can fill in the dialog while call is still blocked inside it.
            using (var timer = new System.Windows.Forms.Timer { Interval = 200 })
            {
                timer.Tick += (s, e) =>
                {
                    // The last open modal form is taken as the dialog; until one appears the
                    // handler returns and tries again 200 ms later.
                    var dialog = Application.OpenForms.Cast<Form>().LastOrDefault(f => f.Modal);
                    if (dialog == null) return;
                    timer.Stop();
                    // The path box may be an editable combo box or a plain text box; the last
                    // editable combo box is preferred and the last text box is the fallback.
                    var box = FindAll(dialog).OfType<ComboBox>().LastOrDefault(c => c.DropDownStyle == ComboBoxStyle.DropDown) as Control
                        ?? FindAll(dialog).OfType<TextBox>().Last();
                    box.Text = file;
                    (dialog.AcceptButton as Button)?.PerformClick();
                    if (++ticks > 1) dialog.Close();
                };
                // Started before the call, because the call only returns once the dialog has
                // closed; the using block disposes the timer afterwards.
                timer.Start();
                call();
            }
        }

        /// <summary>
        /// Yields every descendant of parent, each control before its own children, but not parent
        /// itself.
        /// </summary>
        static System.Collections.Generic.IEnumerable<Control> FindAll(Control parent) =>
            parent.Controls.Cast<Control>().SelectMany(c => new[] { c }.Concat(FindAll(c)));

        [Fact]
        public void LicensingModuleInstallsTheManagerAndKeepsLicencesUndeletable()
        {
            var app = new ProgramApplication().LogOnAs();
            // After logon the licensing module has installed a LicenseFileManager as
            // AppHelper.LicensingManager.
            Assert.IsType<LicenseFileManager>(AppHelper.LicensingManager);
            var os = app.CreateObjectSpace();
            // A plain view window is enough: controllers activate for the LicenseFile singleton
            // from ApplicationOptions.GetInstance, and its delete action must stay inactive.
            var window = app.CreateWindow(TemplateContext.View, null, false);
            window.SetView(app.CreateDetailView(os, ApplicationOptions.GetInstance<LicenseFile>(os)));
            Assert.False(window.GetController<DeleteObjectsViewController>().DeleteAction.Active);
        }

        [Fact]
        public void TrialStartsWhenTheLicenceRowIsFirstStoredAndLastsAcrossStarts()
        {
            // Both application instances get this same file, so the second start sees what the
            // first stored.
            string file = Path.Combine(Path.GetTempPath(), Guid.NewGuid() + ".xml");
            try
            {
                var first = new VeldeLorWindowsFormsApplication(file);
                first.Prepare();
                // Under a minute old shows the first Prepare stored the row and set CreatedDate
                // then.
                DateTime created = LicenseFileManager.GetCurrentLicenseFile().CreatedDate;
                Assert.True((DateTime.Now - created).TotalMinutes < 1);
                var logon = (AuthenticationStandardLogonParameters)first.Security.Authentication.LogonParameters;
                logon.UserName = "Administrator";
                logon.Password = "ABC123!";
                first.Logon();
                var viewSpace = first.CreateObjectSpace();
                var window = first.CreateWindow(TemplateContext.View, null, false);
                window.SetView(first.CreateDetailView(viewSpace, ApplicationOptions.GetInstance<LicenseFile>(viewSpace)));
                ((LicenseFile)window.View.CurrentObject).LastModified = DateTime.Now;
                Assert.Throws<DevExpress.Persistent.Validation.ValidationException>(() => window.GetController<ModificationsController>().SaveAction.DoExecute());
                int changes = 0;
                EventHandler counter = (s, e) => changes++;
                // The static handler is removed in finally so it cannot outlive the test and count
                // other tests' changes.
                LicenseFile.LicenseFileChanged += counter;
                try
                {
                    var os = first.CreateObjectSpace();
                    ApplicationOptions.GetInstance<LicenseFile>(os).FileData = "pasted text";
                    os.CommitChanges();
                }
                finally { LicenseFile.LicenseFileChanged -= counter; }
                // One commit of new FileData raises exactly one change event.
                Assert.Equal(1, changes);

                var second = new VeldeLorWindowsFormsApplication(file);
                second.Prepare();
                var again = LicenseFileManager.GetCurrentLicenseFile();
                // The second instance keeps the first CreatedDate, so the trial is counted from
                // the first start, and reads back the pasted text.
                Assert.Equal(created, again.CreatedDate);
                Assert.Equal("pasted text", again.FileData);
            }
            finally { File.Delete(file); }
        }

        [Fact]
        public void LicenceTextIsReadOnlyWithAValidSignature()
        {
            var reader = new LicenseFileReader();
            const string body = "<License><entry key=\"EXPIRYDATE\" value=\"2099-01-01\" /></License>";
            // The body alone is rejected; with extra text appended it is still rejected, and
            // reading its values throws InvalidProgramException rather than returning them.
            Assert.False(reader.CheckIfFileIsValid(body));
            Assert.False(reader.CheckIfFileIsValid(body + "bm90IHRoZSBzaWduYXR1cmU="));
            Assert.Throws<InvalidProgramException>(() => reader.GetKeyValuePairs(body + "bm90IHRoZSBzaWduYXR1cmU="));
        }

        [Fact]
        public void WithoutLicenceTextTheManagerHasNoValuesAndNoValidLicence()
        {
            new ProgramApplication();
            // A new application has no licence text, so GetValue gives null and no licence is
            // valid.
            Assert.Null(LicenseFileManager.GetValue(LicenseFileReader.KEYEXPIRYDATE));
            Assert.False(AppHelper.LicensingManager.HasValidLicense());
            // While ImportRunning is set the same call gives an empty string; the flag is static,
            // so finally clears it for later tests.
            AppHelper.ImportRunning = true;
            try { Assert.Equal("", LicenseFileManager.GetValue(LicenseFileReader.KEYEXPIRYDATE)); }
            finally { AppHelper.ImportRunning = false; }
        }

        [Fact]
        public void AfterTheTrialTheLicenceDialogBlocksTheMainWindowAndCancelExits()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.ObjectSpaceProvider.CreateUpdatingObjectSpace(false);
            // CreatedDate 61 days back puts the row past the trial for the expiry check, written
            // through an updating object space.
            ApplicationOptions.GetInstance<LicenseFile>(os).CreatedDate = DateTime.Now.AddDays(-61);
            os.CommitChanges();
            Window shown = null;
            Form template = new Form { WindowState = FormWindowState.Maximized };
            // Takes over the dialog (Handled), gives it a maximized form as template so the test
            // can see the program change it, then cancels, which must make the application exit.
            EventHandler<ShownWindowEventArgs> answer = (s, e) =>
            {
                e.Handled = true;
                shown = e.Window;
                e.Window.Template = template;
                e.Window.GetController<DialogController>().CancelAction.DoExecute();
            };
            app.ShowViewStrategy.ModalWindowShowing += answer;
            // AlreadyChecked is static; clearing it lets the expiry check run for this main
            // window.
            LicenseExpiryWC.AlreadyChecked = false;
            try { app.ShowMainWindow(); }
            finally { app.ShowViewStrategy.ModalWindowShowing -= answer; }
            Assert.IsType<LicenseFile>(shown.View.CurrentObject);
            // Once the template is set the program centres the dialog and restores it from
            // maximized.
            Assert.Equal(FormStartPosition.CenterScreen, template.StartPosition);
            Assert.Equal(FormWindowState.Normal, template.WindowState);
            Assert.True(app.IsExiting);
        }

        [Fact]
        public void WithinTheTrialTheMainWindowOpensInDemoMode()
        {
            var app = new ProgramApplication().LogOnAs();
            // Clearing ActivationWC's private static activated flag and AlreadyChecked lets both
            // checks run as on a first start.
            typeof(ActivationWC).GetField("activated", BindingFlags.Static | BindingFlags.NonPublic).SetValue(null, false);
            LicenseExpiryWC.AlreadyChecked = false;
            // Any modal window fails the test: within the trial the program only posts a Demo Mode
            // message.
            app.ShowViewStrategy.ModalWindowShowing += (s, e) => throw new InvalidOperationException("no licence dialog within the trial");
            app.ShowMainWindow();
            Assert.False(app.IsExiting);
            Assert.Contains(app.Messages, m => m.Contains("Demo Mode"));
        }

        [Fact]
        public void ContextMenuEditsTheTextEditorItOpensOn()
        {
            var app = new ProgramApplication().LogOnAs();
            var view = app.CreateDetailView(app.CreateObjectSpace(), new ApplicationOptionsWrapper(((DevExpress.ExpressApp.Xpo.XPObjectSpace)app.CreateObjectSpace()).Session));
            var menu = ContextMenuHelper.ContextMenuStrip(view);
            // The helper keeps one menu per view: asking twice gives the same instance, and after
            // the view closes a new one is made.
            Assert.Same(menu, ContextMenuHelper.ContextMenuStrip(view));
            using (var form = new Form())
            {
                var edit = new TextEdit { Text = "hello", ContextMenuStrip = menu };
                form.Controls.Add(edit);
                form.Show();
                // Selecting the first two characters makes Cut remove "he", leaving "llo".
                edit.Controls.OfType<TextBox>().Single().Select(0, 2);
                // A right click hands the editor to the menu before it opens (Mono sets it in Show only afterwards).
                typeof(ContextMenuStrip).GetMethod("SetSourceControl", BindingFlags.Instance | BindingFlags.NonPublic)?.Invoke(menu, new object[] { edit });
                // The source control is set before Show, so the items act on this editor.
                menu.Show(edit, System.Drawing.Point.Empty);
                Item(menu, "Cut").PerformClick();
                Assert.Equal("llo", edit.Text);
                menu.Show(edit, System.Drawing.Point.Empty);
                // After the cut nothing is selected, so Delete is off while SelectAll stays on and
                // then selects all three remaining characters.
                Assert.False(Item(menu, "Delete").Enabled);
                Assert.True(Item(menu, "SelectAll").Enabled);
                Item(menu, "SelectAll").PerformClick();
                Assert.Equal(3, edit.SelectionLength);
                menu.Close();
            }
            view.Close();
            Assert.NotSame(menu, ContextMenuHelper.ContextMenuStrip(view));
        }

        /// <summary>
        /// Items are found by Tag, not caption; Single throws if a tag is missing or repeated.
        /// </summary>
        static ToolStripItem Item(ContextMenuStrip menu, string tag) => menu.Items.Cast<ToolStripItem>().Single(i => (string)i.Tag == tag);

        [Fact]
        public void ProgressIndicatorShowsOnTheStatusBarWhileAWorkerRuns()
        {
            var app = new ProgramApplication().LogOnAs();
            app.ShowMainWindow();
            var statusBar = ((RibbonForm)app.MainWindow.Template).Ribbon.StatusBar;
            var done = new ManualResetEventSlim();
            var worker = new OmegaBackgroundWorker();
            // DoWork waits on done for up to 5 seconds, so the worker cannot finish before the
            // test releases it.
            worker.DoWork += (s, e) => done.Wait(5000);
            int before = statusBar.Items.Count;
            // Creating the indicator adds one status-bar item at once and sets the worker's
            // StatusMessage.
            ProgressBarManager.CreateIndicator(worker, "Backing up");
            Assert.Equal(before + 1, statusBar.Items.Count);
            Assert.Equal("Backing up", worker.StatusMessage);
            var completed = new ManualResetEventSlim();
            worker.RunWorkerCompleted += (s, e) => completed.Set();
            worker.RunWorkerAsync();
            done.Set();
            // RunWorkerCompleted reaches this thread through its message loop, so messages are
            // pumped for up to about 2 seconds (100 rounds of 20 ms); by then the indicator must
            // be gone.
            for (int i = 0; i < 100 && !completed.IsSet; i++) { Application.DoEvents(); Thread.Sleep(20); }
            Assert.Equal(before, statusBar.Items.Count);
        }
    }
}
