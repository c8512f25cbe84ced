/*
 * Exercises a Windows Forms XAF application end to end with xUnit: a one-module App exposes a
 * single persistent note type and records prompts instead of showing message boxes. Each test
 * drives real forms through a callback paired with an action that starts the UI. The popup tests
 * share a helper that builds a new note's detail view with a dialog controller, then check the
 * accept and cancel paths against what reaches storage. The logon test seeds a user and walks a
 * failed sign-in, then a successful one, through to the main form.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Win;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using Xunit;

namespace Tests.Win
{
    public class WinNote : BaseObject
    {
        public WinNote(Session session) : base(session) { }
        /// <summary>
        /// Stored through XPO's property helpers under the name "Title", the same name the tests
        /// use to find its editor.
        /// </summary>
        public string Title { get => GetPropertyValue<string>("Title"); set => SetPropertyValue("Title", value); }
    }

    public class WinNoteModule : ModuleBase
    {
        /// <summary>
        /// Exporting WinNote from the module is what puts the note type into this application's
        /// model.
        /// </summary>
        protected override IEnumerable<Type> GetDeclaredExportedTypes() => new[] { typeof(WinNote) };
    }

    public class App : WinApplication
    {
        public List<string> Messages { get; } = new List<string>();

        public App()
        {
            Modules.Add(new WinNoteModule());
            // The cast selects the string overload; a null connection string is passed as is.
            ObjectSpaceProvider = new DevExpress.ExpressApp.Xpo.XPObjectSpaceProvider((string)null);
            Security = new SecurityStrategyComplex(typeof(SecuritySystemUser), typeof(SecuritySystemRole), new AuthenticationStandard());
            // Setup comes last, after modules, object space provider and security have all been
            // assigned.
            Setup();
        }

        /// <summary>Records the message instead of showing a message box.</summary>
        public override DialogResult GetUserChoice(string message, MessageBoxButtons buttons)
        {
            // Every prompt lands here, and answering OK lets the flow continue with no user
            // present.
            Messages.Add(message);
            return DialogResult.OK;
        }
    }

    public class WinApplicationTests
    {
        /// <summary>A detail view of a new note, to be shown as a modal popup with a dialog controller.</summary>
        static (App app, DialogController dialog, ShowViewParameters parameters) Popup()
        {
            var app = new App();
            var objectSpace = app.CreateObjectSpace();
            var note = objectSpace.CreateObject<WinNote>();
            note.Title = "draft";
            // Because the view opens in a new modal window, the form is operated from the driving
            // callback rather than after ShowView returns.
            var parameters = new ShowViewParameters(app.CreateDetailView(objectSpace, note)) { TargetWindow = TargetWindow.NewModalWindow };
            // The accept commits here rather than through SaveOnAccept, which validates (another part of the stand-in).
            var dialog = new DialogController { SaveOnAccept = false };
            // Changes are committed only on accept, so a cancelled dialog leaves nothing saved,
            // which the second test checks.
            dialog.Accepting += (s, e) => objectSpace.CommitChanges();
            parameters.Controllers.Add(dialog);
            return (app, dialog, parameters);
        }

        [Fact]
        public void OkOfAModalPopupWritesTheEditCommitsAndClosesTheForm()
        {
            var (app, dialog, parameters) = Popup();
            Form shown = null;
            Drawing.OmegaDrawingTests.Drive(() =>
            {
                shown = dialog.Window?.Template as Form;
                // The callback can run before the popup's template exists or is visible, so it
                // does nothing until both hold.
                if (shown == null || !shown.Visible) return;
                shown.Controls.Find("Title", true).Single().Text = "typed";
                shown.AcceptButton.PerformClick();
            }, () => app.ShowViewStrategy.ShowView(parameters, new ShowViewSource(null, null)));
            Assert.Empty(app.Messages);
            Assert.True(dialog.Accepted);
            Assert.True(shown.IsDisposed);
            // A fresh object space reads back from storage, showing that the typed value was
            // committed rather than only held in the popup's space.
            Assert.Equal("typed", app.CreateObjectSpace().GetObjects<WinNote>().Single().Title);
        }

        [Fact]
        public void ClosingAModalPopupWithTheXCancelsIt()
        {
            var (app, dialog, parameters) = Popup();
            bool cancelled = false;
            dialog.Cancelling += (s, e) => cancelled = true;
            // Closing through the form itself rather than a button is expected to raise Cancelling
            // and skip Accepting.
            Drawing.OmegaDrawingTests.Drive(() => { if (dialog.Window?.Template is Form form && form.Visible) form.Close(); },
                () => app.ShowViewStrategy.ShowView(parameters, new ShowViewSource(null, null)));
            Assert.True(cancelled);
            Assert.False(dialog.Accepted);
            // Nothing was committed, so the draft note never reaches storage.
            Assert.Empty(app.CreateObjectSpace().GetObjects<WinNote>());
        }

        [Fact]
        public void LogonFormRejectsAWrongPasswordThenLogsOnAndShowsTheMainForm()
        {
            var app = new App();
            using (var objectSpace = app.CreateObjectSpace())
            {
                var user = objectSpace.CreateObject<SecuritySystemUser>();
                user.UserName = "admin";
                user.SetPassword("secret");
                objectSpace.CommitChanges();
            }
            int attempts = 0;
            bool mainShown = false;
            Drawing.OmegaDrawingTests.Drive(() =>
            {
                var logon = Application.OpenForms.Cast<Form>().FirstOrDefault(f => f.Text == "Log On" && f.Visible);
                if (logon != null)
                {
                    logon.Controls.Find("UserName", true).Single().Text = "admin";
                    // The post-increment makes the first submission, with attempts at 0, send
                    // "wrong" and the second send "secret", leaving the count at 2.
                    logon.Controls.Find("Password", true).Single().Text = attempts++ == 0 ? "wrong" : "secret";
                    logon.AcceptButton.PerformClick();
                }
                else if (app.MainWindow?.Template is Form main && main.Visible)
                {
                    mainShown = true;
                    // Exit ends the started application once the main form has been seen.
                    app.Exit();
                }
            }, app.Start);
            Assert.Equal(2, attempts);
            // The wrong password is expected to produce exactly one recorded message.
            Assert.Single(app.Messages);
            Assert.Equal("admin", app.Security.UserName);
            Assert.True(mainShown);
        }
    }
}
