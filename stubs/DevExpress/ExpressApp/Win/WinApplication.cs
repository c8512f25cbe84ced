// Stand-in for the framework: the Windows Forms application (logon dialogs, main form, message loop); only what the program calls.
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.Persistent.Base.Security;
using DevExpress.Persistent.Validation;

namespace DevExpress.ExpressApp.Win
{
    /// <summary>No splash screen is shown; callers only ask whether one is up.</summary>
    public class SplashScreen
    {
        public bool IsStarted => false;
    }

    public class WinApplication : XafApplication
    {
        MainForm mainForm;
        bool exitRequested, logOffRequested;

        public WinApplication() { ShowViewStrategy = new WinShowViewStrategy(this); }

        public SplashScreen SplashScreen { get; set; } = new SplashScreen();

        protected internal override object CreateViewControl(View view) =>
            view is DetailView detail ? new Editors.ObjectEditorPanel(detail.CurrentObject, detail.ObjectSpace, detail.AllowEdit, detail)
            : view is ListView list ? list.Editor?.Control ?? new Editors.ListViewGrid(list, () => { }) : null;

        protected internal override object CreateNestedFrameControl(NestedFrame frame) => new NestedFrameTemplate(this, frame);

        /// <summary>Logs on (asking through a dialog when the authentication wants it), then runs the main form until exit.</summary>
        public void Start()
        {
            try { System.Windows.Forms.Application.SetUnhandledExceptionMode(UnhandledExceptionMode.CatchException); }
            catch (InvalidOperationException) { }
            System.Windows.Forms.Application.ThreadException -= OnThreadException;
            System.Windows.Forms.Application.ThreadException += OnThreadException;
            try
            {
                if (Model == null) Setup();
                do
                {
                    logOffRequested = false;
                    if (exitRequested) return;
                    if (!LogonViaUI()) { Exit(); return; }
                    if (exitRequested) return;
                    ShowMainWindow();
                    var form = mainForm;
                    if (exitRequested || form == null) { form?.Dispose(); return; }
                    System.Windows.Forms.Application.Run(form);
                } while (logOffRequested && !exitRequested);
            }
            finally { System.Windows.Forms.Application.ThreadException -= OnThreadException; }
        }

        /// <summary>Asks the user through a message box.</summary>
        public virtual DialogResult GetUserChoice(string message, MessageBoxButtons buttons)
        {
            var owner = Form.ActiveForm ?? mainForm;
            return KeepFocus(owner, () => owner != null && owner.Visible
                ? MessageBox.Show(owner, message, Title ?? ApplicationName ?? "", buttons)
                : MessageBox.Show(message, Title ?? ApplicationName ?? "", buttons));
        }

        /// <summary>Shows a modal dialog, then gives the keyboard focus back to the owner's control that had it: without a window
        /// manager (as under Xvfb) the focus is otherwise lost when the dialog closes, and keys reach no window.</summary>
        internal static T KeepFocus<T>(Form owner, Func<T> showDialog)
        {
            Control focused = owner;
            while (focused is ContainerControl container && container.ActiveControl != null) focused = container.ActiveControl;
            var result = showDialog();
            if (focused != null && !focused.IsDisposed && focused.CanFocus) focused.Focus();
            return result;
        }

        /// <summary>Lists the broken rules in a message box; with a warning among them OK goes on with the save and Cancel stops it.</summary>
        protected internal override bool ShowValidationResults(List<(ValidationResultType ResultType, string Message)> results)
        {
            var warning = results.Any(r => r.ResultType == ValidationResultType.Warning);
            var message = (warning ? "Data validation warning:" : "Data validation information:") + string.Concat(results.Select(r => Environment.NewLine + " - " + r.Message));
            if (!warning) { GetUserChoice(message, MessageBoxButtons.OK); return true; }
            return GetUserChoice(message + Environment.NewLine + "Save anyway?", MessageBoxButtons.OKCancel) == DialogResult.OK;
        }

        protected override object CreateMainWindowTemplate(Window window) => mainForm = new MainForm(this, window);

        public override Window ShowMainWindow()
        {
            var window = base.ShowMainWindow();
            mainForm?.ShowStartView();
            return window;
        }

        public override void Exit()
        {
            exitRequested = true;
            CloseMainForm();
            base.Exit();
        }

        /// <summary>Logs off, closes the main form and (inside Start) asks for a logon again.</summary>
        public override void LogOff()
        {
            base.LogOff();
            if (IsLoggedOn) return;
            logOffRequested = true;
            CloseMainForm();
        }

        void CloseMainForm()
        {
            var form = mainForm;
            mainForm = null;
            if (form != null && !form.IsDisposed) form.Close();
        }

        /// <summary>The user closed the main form: the application ends.</summary>
        internal void MainFormClosing(MainForm form)
        {
            if (form != mainForm) return;
            mainForm = null;
            exitRequested = true;
            base.Exit();
        }

        bool LogonViaUI()
        {
            var authentication = Security?.Authentication;
            bool ask = authentication != null && authentication.AskLogonParametersViaUI;
            // The attempts of one logon window share an object space.
            LogonObjectSpace = CreateObjectSpace();
            try
            {
                while (true)
                {
                    if (ask && !ObjectEditForm.Edit("Log On", authentication.LogonParameters)) return false;
                    try { Logon(); }
                    catch (Exception e)
                    {
                        ShowError(e);
                        if (ask) continue;
                        return false;
                    }
                    if (ChangePasswordOnFirstLogon()) return true;
                    base.LogOff();
                    if (!ask) return false;
                }
            }
            finally
            {
                LogonObjectSpace.Dispose();
                LogonObjectSpace = null;
            }
        }

        /// <summary>A user who must change the password gives a new one before the main window opens.</summary>
        bool ChangePasswordOnFirstLogon()
        {
            if (!(Security?.User is IAuthenticationStandardUser user) || !user.ChangePasswordOnFirstLogon) return true;
            var parameters = new NewPasswordParameters();
            while (true)
            {
                if (!ObjectEditForm.Edit("Change Password", parameters)) return false;
                try
                {
                    if (string.IsNullOrEmpty(parameters.NewPassword)) throw new UserFriendlyException("The new password is empty.");
                    if (parameters.NewPassword != parameters.ConfirmPassword)
                        throw new UserFriendlyException(SecurityExceptionLocalizer.GetExceptionMessage(SecurityExceptionId.PasswordsAreDifferent));
                    using (var objectSpace = CreateObjectSpace())
                    {
                        var current = (IAuthenticationStandardUser)objectSpace.GetObject(Security.User);
                        current.SetPassword(parameters.NewPassword);
                        current.ChangePasswordOnFirstLogon = false;
                        objectSpace.CommitChanges();
                        SecurityModule.TryUpdateLogonParameters(parameters.NewPassword, objectSpace);
                    }
                    return true;
                }
                catch (Exception e) { ShowError(e); }
            }
        }

        class NewPasswordParameters
        {
            [PasswordPropertyText(true)] public string NewPassword { get; set; }
            [PasswordPropertyText(true)] public string ConfirmPassword { get; set; }
        }

        /// <summary>Shows an exception's message instead of letting it end the program.</summary>
        internal void ShowError(Exception e)
        {
            while ((e is TargetInvocationException || e is AggregateException) && e.InnerException != null) e = e.InnerException;
            GetUserChoice(e.Message, MessageBoxButtons.OK);
        }

        void OnThreadException(object sender, System.Threading.ThreadExceptionEventArgs e) => ShowError(e.Exception);
    }
}
