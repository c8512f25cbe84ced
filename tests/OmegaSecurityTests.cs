using System;
using System.Linq;
using System.Reflection;
using System.Threading;
using SystemInformation = System.Windows.Forms.SystemInformation;
using DALMERO.Module.Models.Staffing;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.ExpressApp.SystemModule;
using MilaRix;
using MilaRix.Enumerations;
using MilaRix.Models;
using OmegaSecurity.Components;
using OmegaSecurity.Models;
using OmegaSecurity.Utils;
using OmegaSecurity.ViewControllers;
using OmegaSecurity.WindowControllers;
using Xunit;
using static Tests.LandaTecJobs.LandaTecTests;

namespace Tests.OmegaSecurityJobs
{
    [Collection("Application")]
    public class OmegaSecurityTests
    {
        static Staff Find(IObjectSpace os, string userName) => os.FindObject<Staff>(new BinaryOperator("UserName", userName));

        static StaffRole FindRole(IObjectSpace os, string name) => os.FindObject<StaffRole>(new BinaryOperator("Name", name));

        static void SetOptions(XafApplication app, Action<IObjectSpace, OmegaSecurityOptions> set)
        {
            var os = app.CreateObjectSpace();
            set(os, ApplicationOptions.GetInstance<OmegaSecurityOptions>(os));
            os.CommitChanges();
        }

        /// <summary>A user (no password unless given) in the named roles, each role created if missing.</summary>
        static void AddUser(XafApplication app, string userName, string password = null, params string[] roles)
        {
            var os = app.CreateObjectSpace();
            var user = os.CreateObject<Staff>();
            user.UserName = userName;
            if (password != null) user.SetPassword(password);
            foreach (var name in roles)
            {
                var role = FindRole(os, name) ?? os.CreateObject<StaffRole>();
                role.Name = name;
                user.Roles.Add(role);
            }
            os.CommitChanges();
        }

        static void UseRemoteAuthentication(bool on) =>
            AppHelper.ConfigurationManager.SetOption("UseRemoteAuthentication", on, ConfigurationLevel.Global, false);

        static string WindowsUserName =>
            (string.IsNullOrEmpty(SystemInformation.UserDomainName) ? "Users" : SystemInformation.UserDomainName) + "\\" + SystemInformation.UserName;

        /// <summary>Runs an action whose modal popup is answered by the given handler.</summary>
        static void WithPopup(XafApplication app, Action<Window> answer, Action run)
        {
            EventHandler<ShownWindowEventArgs> handler = (s, e) => { e.Handled = true; answer(e.Window); };
            app.ShowViewStrategy.ModalWindowShowing += handler;
            try { run(); }
            finally { app.ShowViewStrategy.ModalWindowShowing -= handler; }
        }

        static void Accept(Window popup) => popup.GetController<DialogController>().AcceptAction.DoExecute();

        static void ChangeMyPassword(XafApplication app, Window window, string old, string fresh, string confirm) => WithPopup(app, popup =>
        {
            var parameters = (ChangePasswordParameters)popup.View.CurrentObject;
            parameters.OldPassword = old;
            parameters.NewPassword = fresh;
            parameters.ConfirmPassword = confirm;
            Accept(popup);
        }, () => window.GetController<ChangePasswordController>().ChangeMyPasswordAction.DoExecute());

        // The module puts its UserStore in place: log off writes LastLogoff and stores
        // the user's model, log on loads it again.
        [Fact]
        public void LogOffStoresTheUsersModelAndLogOnLoadsIt()
        {
            var app = new ProgramApplication().LogOnAs();
            app.Model.Views["OmegaSecurityOptions_DetailView"].Caption = "Team";
            var before = DateTime.Now;
            app.LogOff();
            Assert.True(Find(app.CreateObjectSpace(), "Administrator").LastLogoff >= before);
            ((ModelNode)app.Model).Undo();
            Assert.NotEqual("Team", app.Model.Views["OmegaSecurityOptions_DetailView"].Caption);
            app.LogOnAs();
            Assert.Equal("Team", app.Model.Views["OmegaSecurityOptions_DetailView"].Caption);
        }

        // For a user flagged DontSaveModelOnExit (as after a distribution) nothing is stored at
        // log off; the next log on clears the flag.
        [Fact]
        public void ModelIsNotStoredForAUserFlaggedDontSave()
        {
            var app = new ProgramApplication().LogOnAs();
            var os = app.CreateObjectSpace();
            Find(os, "Administrator").DontSaveModelOnExit = true;
            os.CommitChanges();
            app.Model.Views["OmegaSecurityOptions_DetailView"].Caption = "Team";
            app.LogOff();
            Assert.Null(app.CreateObjectSpace().FindObject<XmlStore>(null));
            app.LogOnAs();
            Assert.False(Find(app.CreateObjectSpace(), "Administrator").DontSaveModelOnExit);
        }

        // With remote authentication on, the Windows account logs on; the first of its domain
        // is created (shared password, role Administrators) and found again at the next log on.
        [Fact]
        public void RemoteLogonCreatesTheFirstWindowsUserOfItsDomain()
        {
            var app = new ProgramApplication();
            UseRemoteAuthentication(true);
            try
            {
                app.LogOnAs("Administrator", "ABC123!");
                var user = (Staff)SecuritySystem.CurrentUser;
                Assert.Equal(WindowsUserName, user.UserName);
                Assert.True(user.AllowRemoteConnections);
                Assert.Equal(new[] { "Administrators" }, user.Roles.Select(r => r.Name));
                Assert.Equal("Administrators", ApplicationOptions.GetInstance<OmegaSecurityOptions>(app.CreateObjectSpace()).AutoCreatedUserRole.Name);
                app.LogOff();
                app.LogOnAs();
                Assert.Equal(user.Oid, ((Staff)SecuritySystem.CurrentUser).Oid);
                Assert.Equal(2, app.CreateObjectSpace().GetObjects<Staff>().Count);
            }
            finally { UseRemoteAuthentication(false); }
        }

        // Once the domain has users, an unknown Windows account is refused unless
        // AutoCreateUsers is on, and then gets AutoCreatedUserRole; an account whose password isn't
        // the shared one is refused.
        [Fact]
        public void RemoteLogonInAKnownDomainNeedsAutoCreateUsersAndTheSharedPassword()
        {
            var app = new ProgramApplication();
            AddUser(app, WindowsUserName.Substring(0, WindowsUserName.IndexOf('\\') + 1) + "colleague", "secret", "Clerks");
            UseRemoteAuthentication(true);
            try
            {
                Assert.Throws<InvalidOperationException>(() => app.LogOnAs());
                SetOptions(app, (os, o) => { o.AutoCreateUsers = true; o.AutoCreatedUserRole = FindRole(os, "Clerks"); });
                app.LogOnAs();
                Assert.Equal(new[] { "Clerks" }, ((Staff)SecuritySystem.CurrentUser).Roles.Select(r => r.Name));
                app.LogOff();
                var space = app.CreateObjectSpace();
                Find(space, WindowsUserName).SetPassword("changed");
                space.CommitChanges();
                Assert.Throws<InvalidOperationException>(() => app.LogOnAs());
            }
            finally { UseRemoteAuthentication(false); }
        }

        // The logon dialog's name and password are checked against the stored SHA-512 hash;
        // a wrong password or an unknown name is refused.
        [Fact]
        public void StandardLogonChecksNameAndPassword()
        {
            var app = new ProgramApplication();
            Assert.Throws<AuthenticationException>(() => app.LogOnAs("Administrator", "abc123!"));
            Assert.Throws<AuthenticationException>(() => app.LogOnAs("Nobody", "ABC123!"));
            app.LogOnAs("Administrator", "ABC123!");
            Assert.Equal("Administrator", SecuritySystem.CurrentUserName);
        }

        // The logon dialog is skipped while remote authentication is on; when it is
        // asked for all the same (Left Shift, avoidRemoteAuth), the typed name and password are used.
        [Fact]
        public void LogonDialogIsSkippedForRemoteAuthenticationUnlessAskedFor()
        {
            var app = new ProgramApplication();
            var authentication = app.Security.Authentication;
            UseRemoteAuthentication(true);
            try
            {
                Assert.False(authentication.AskLogonParametersViaUI);
                RemoteAuthenticationStandard.avoidRemoteAuth = true;
                Assert.True(authentication.AskLogonParametersViaUI);
                app.LogOnAs("Administrator", "ABC123!");
                Assert.Equal("Administrator", SecuritySystem.CurrentUserName);
                RemoteAuthenticationStandard.avoidRemoteAuth = false;
                UseRemoteAuthentication(false);
                Assert.True(authentication.AskLogonParametersViaUI);
            }
            finally
            {
                RemoteAuthenticationStandard.avoidRemoteAuth = false;
                UseRemoteAuthentication(false);
            }
        }

        // With UsePasswordComplexity on, SetPassword applies the options' rules,
        // stores the hash and date of a password that passes, and refuses it again later.
        [Fact]
        public void SetPasswordKeepsToTheSecurityOptions()
        {
            var app = new ProgramApplication();
            SetOptions(app, (os, o) =>
            {
                o.UsePasswordComplexity = true;
                o.MinimumPasswordLength = 8;
                o.RequireNumbers = o.RequireSpecialCharacters = o.RequireUpperAndLowerCaseCharacters = true;
                o.DenyPasswordReuse = true;
            });
            var space = app.CreateObjectSpace();
            var admin = Find(space, "Administrator");
            Assert.Throws<InvalidPasswordException>(() => admin.SetPassword("abc"));
            admin.SetPassword("Winter#2024");
            space.CommitChanges();
            var stored = Find(app.CreateObjectSpace(), "Administrator");
            Assert.True(stored.ComparePassword("Winter#2024"));
            Assert.Equal(DateTime.Today, stored.PasswordSetDate);
            Assert.Throws<InvalidPasswordException>(() => stored.SetPassword("Winter#2024"));
        }

        // Without DenyPasswordReuse only the last PasswordsBeforeRepeat passwords are refused;
        // a password that another rule refuses doesn't enter the history.
        [Fact]
        public void PasswordHistoryRefusesTheRecentPasswordsOnly()
        {
            var app = new ProgramApplication();
            SetOptions(app, (os, o) => { o.UsePasswordComplexity = true; o.MinimumPasswordLength = 12; o.PasswordsBeforeRepeat = 1; });
            var admin = Find(app.CreateObjectSpace(), "Administrator");
            Assert.Throws<InvalidPasswordException>(() => admin.SetPassword("first"));
            SetOptions(app, (os, o) => o.MinimumPasswordLength = 0);
            admin.SetPassword("first");
            admin.SetPassword("second");
            Assert.Throws<InvalidPasswordException>(() => admin.SetPassword("second"));
            admin.SetPassword("first");
        }

        // Three wrong passwords on one user object lock the account; it stays locked, also for
        // logon, for AccountLockDuration minutes, then the next check unlocks it.
        [Fact]
        public void ThreeWrongPasswordsLockTheAccountForTheLockDuration()
        {
            var app = new ProgramApplication();
            SetOptions(app, (os, o) => o.AccountLockDuration = 5);
            var admin = Find(app.CreateObjectSpace(), "Administrator");
            for (int i = 0; i < 3; i++)
                Assert.False(admin.ComparePassword("wrong"));
            Assert.True(Find(app.CreateObjectSpace(), "Administrator").AccountLocked);
            Assert.Equal("This account is locked.", Assert.Throws<AuthenticationException>(() => admin.ComparePassword("ABC123!")).Message);
            Assert.Throws<AuthenticationException>(() => app.LogOnAs());
            var space = app.CreateObjectSpace();
            Find(space, "Administrator").AccountLockedDateTime = DateTime.Now.AddMinutes(-6);
            space.CommitChanges();
            app.LogOnAs();
            Assert.False(Find(app.CreateObjectSpace(), "Administrator").AccountLocked);
        }

        /// <summary>Starts the program and answers each of its logon and first-logon forms with the values given for its caption; the forms left unanswered are cancelled.</summary>
        static void StartAndAnswer(ProgramApplication app, Func<string, string[]> answer)
        {
            Drawing.OmegaDrawingTests.Drive(() =>
            {
                var form = System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().FirstOrDefault(f => (f.Text == "Log On" || f.Text == "Change Password") && f.Visible);
                var values = form == null ? null : answer(form.Text);
                if (values == null) { form?.Close(); if (app.MainWindow?.Template is System.Windows.Forms.Form main) main.Close(); return; }
                var editors = form.Controls.Find(form.Text == "Log On" ? "UserName" : "NewPassword", true).Concat(form.Controls.Find(form.Text == "Log On" ? "Password" : "ConfirmPassword", true)).ToList();
                for (int i = 0; i < values.Length; i++) editors[i].Text = values[i];
                form.AcceptButton.PerformClick();
            }, app.Start);
        }

        // Three wrong passwords in a row at the logon window lock the account; the right one
        // is then refused as locked.
        [Fact]
        public void ThreeWrongPasswordsAtTheLogonWindowLockTheAccount()
        {
            var app = new ProgramApplication();
            SetOptions(app, (os, o) => o.AccountLockDuration = 5);
            var passwords = new System.Collections.Generic.Queue<string>(new[] { "wrong", "wrong", "wrong", "ABC123!" });
            StartAndAnswer(app, caption => passwords.Count == 0 ? null : new[] { "Administrator", passwords.Dequeue() });
            Assert.True(Find(app.CreateObjectSpace(), "Administrator").AccountLocked);
            Assert.Equal("This account is locked.", app.Messages.Last());
        }

        // The first logon's new password keeps the password rules, and Change My
        // Password then takes it as the old one.
        [Fact]
        public void FirstLogonChangeKeepsTheRulesAndChangeMyPasswordTakesIt()
        {
            var app = new ProgramApplication();
            SetOptions(app, (os, o) => { o.UsePasswordComplexity = true; o.MinimumPasswordLength = 8; });
            var passwords = new System.Collections.Generic.Queue<string>(new[] { "abc", "Secret9!" });
            StartAndAnswer(app, caption => caption == "Log On" ? (passwords.Count == 2 ? new[] { "Administrator", "ABC123!" } : null)
                : passwords.Count == 0 ? null : Enumerable.Repeat(passwords.Dequeue(), 2).ToArray());
            Assert.Contains(new InvalidPasswordException().Message, app.Messages);
            app.LogOnAs("Administrator", "Secret9!");
            var os = app.CreateObjectSpace();
            var window = Show(app, app.CreateDetailView(os, Find(os, "Administrator")));
            ChangeMyPassword(app, window, "Secret9!", "Winter9!", "Winter9!");
            app.LogOnAs("Administrator", "Winter9!");
        }

        // Unlock Account is enabled for a locked user only and unlocks the selected one.
        [Fact]
        public void UnlockAccountUnlocksTheSelectedLockedUser()
        {
            var app = new ProgramApplication();
            AddUser(app, "jdoe");
            var setup = app.CreateObjectSpace();
            Find(setup, "jdoe").LockAccount();
            app.LogOnAs();
            var os = app.CreateObjectSpace();
            var list = app.CreateListView(os, typeof(Staff), true);
            var window = Show(app, list);
            var unlock = (SimpleAction)window.GetController<UnlockAccountVC>().Actions["actionUnlock"];
            list.SetSelection(new[] { Find(os, "Administrator") });
            Assert.False(unlock.Available);
            list.SetSelection(new[] { Find(os, "jdoe") });
            Assert.True(unlock.Available);
            unlock.DoExecute();
            Assert.False(Find(app.CreateObjectSpace(), "jdoe").AccountLocked);
        }

        // On a user's detail view, Change My Password sets the current user's new password;
        // Reset Password sets one and asks for a change at the next logon.
        [Fact]
        public void ChangeAndResetPasswordSetTheUsersPassword()
        {
            var app = new ProgramApplication();
            AddUser(app, "jdoe", "pw");
            app.LogOnAs("jdoe", "pw");
            var os = app.CreateObjectSpace();
            var window = Show(app, app.CreateDetailView(os, Find(os, "jdoe")));
            ChangeMyPassword(app, window, "pw", "Spring#1", "Spring#1");
            Assert.True(Find(app.CreateObjectSpace(), "jdoe").ComparePassword("Spring#1"));
            WithPopup(app, popup =>
            {
                ((ResetPasswordParameters)popup.View.CurrentObject).Password = "Summer#2";
                Accept(popup);
            }, () => window.GetController<ResetPasswordController>().ResetPasswordAction.DoExecute());
            var stored = Find(app.CreateObjectSpace(), "jdoe");
            Assert.True(stored.ComparePassword("Summer#2"));
            Assert.True(stored.ChangePasswordOnFirstLogon);
        }

        // Resetting another user's password leaves the current user's logon password as it is.
        [Fact]
        public void ResetPasswordOfAnotherUserKeepsTheOwnLogonPassword()
        {
            var app = new ProgramApplication();
            AddUser(app, "jdoe", "pw");
            app.LogOnAs();
            var os = app.CreateObjectSpace();
            var window = Show(app, app.CreateDetailView(os, Find(os, "jdoe")));
            WithPopup(app, popup =>
            {
                ((ResetPasswordParameters)popup.View.CurrentObject).Password = "Summer#2";
                Accept(popup);
            }, () => window.GetController<ResetPasswordController>().ResetPasswordAction.DoExecute());
            Assert.True(Find(app.CreateObjectSpace(), "jdoe").ComparePassword("Summer#2"));
            Assert.Equal("ABC123!", ((AuthenticationStandardLogonParameters)app.Security.Authentication.LogonParameters).Password);
        }

        // A wrong old password, a confirmation that differs, or a new password equal to the
        // old one is refused and the password stays.
        [Fact]
        public void ChangePasswordRefusesWrongOldDifferentConfirmationAndSamePassword()
        {
            var app = new ProgramApplication();
            AddUser(app, "jdoe", "pw");
            app.LogOnAs("jdoe", "pw");
            var os = app.CreateObjectSpace();
            var window = Show(app, app.CreateDetailView(os, Find(os, "jdoe")));
            foreach (var (old, fresh, confirm, id) in new[]
            {
                ("bad", "Spring#1", "Spring#1", SecurityExceptionId.OldPasswordIsWrong),
                ("pw", "Spring#1", "Spring#2", SecurityExceptionId.PasswordsAreDifferent),
                ("pw", "pw", "pw", SecurityExceptionId.NewPasswordIsEqualToOldPassword),
            })
            {
                var error = Assert.ThrowsAny<Exception>(() => ChangeMyPassword(app, window, old, fresh, confirm));
                Assert.StartsWith(SecurityExceptionLocalizer.GetExceptionMessage(id), error.Message);
            }
            Assert.True(Find(app.CreateObjectSpace(), "jdoe").ComparePassword("pw"));
        }

        // A saved administrative role always allows launching apps; other roles keep the flag
        // as set.
        [Fact]
        public void AdministrativeRolesAlwaysAllowLaunchingApps()
        {
            var app = new ProgramApplication();
            var os = app.CreateObjectSpace();
            FindRole(os, "Administrators").AllowLaunchingApps = false;
            os.CreateObject<StaffRole>().Name = "Clerks";
            os.CommitChanges();
            var stored = app.CreateObjectSpace();
            Assert.True(FindRole(stored, "Administrators").AllowLaunchingApps);
            Assert.False(FindRole(stored, "Clerks").AllowLaunchingApps);
        }

        // A new user allows remote connections and gets a copy of the stored model of
        // UseDefaultModelFrom; the Administrator can't be deleted.
        [Fact]
        public void NewUserGetsTheDefaultModelAndAdministratorCantBeDeleted()
        {
            var app = new ProgramApplication().LogOnAs();
            app.Model.Views["OmegaSecurityOptions_DetailView"].Caption = "Team";
            app.LogOff();
            var os = app.CreateObjectSpace();
            var admin = Find(os, "Administrator");
            ApplicationOptions.GetInstance<OmegaSecurityOptions>(os).UseDefaultModelFrom = admin;
            var user = os.CreateObject<Staff>();
            user.UserName = "jdoe";
            Assert.True(user.AllowRemoteConnections);
            os.CommitChanges();
            var copy = app.CreateObjectSpace().FindObject<XmlUser>(new BinaryOperator("UserId", user.Oid));
            Assert.Contains("Team", copy.Aspects.Single().XmlData);
            Assert.Throws<UserFriendlyException>(() => os.Delete(admin));
        }

        // The module updater seeds the Administrator (password ABC123!, change at first logon,
        // security preview) in the administrative role Administrators; a later update leaves an edited
        // administrator and its roles as they are.
        [Fact]
        public void UpdaterSeedsTheAdministratorOnceAndKeepsItsChanges()
        {
            var app = new ProgramApplication();
            var os = app.CreateObjectSpace();
            var admin = Find(os, "Administrator");
            Assert.True(admin.ComparePassword("ABC123!"));
            Assert.True(admin.ChangePasswordOnFirstLogon);
            Assert.True(admin.AllowSecurityPreview);
            var role = admin.Roles.Cast<StaffRole>().Single();
            Assert.Equal("Administrators", role.Name);
            Assert.True(role.IsAdministrative && role.CanEditModel);
            admin.SetPassword("Changed1");
            admin.ChangePasswordOnFirstLogon = false;
            admin.Roles.Remove(role);
            os.CommitChanges();
            app.UpdateDatabase();
            var stored = app.CreateObjectSpace();
            var again = stored.GetObjects<Staff>().Single();
            Assert.True(again.ComparePassword("Changed1"));
            Assert.False(again.ChangePasswordOnFirstLogon);
            Assert.Empty(again.Roles);
            Assert.Single(stored.GetObjects<StaffRole>(), r => r.Name == "Administrators");
        }

        static object IdleTimer() =>
            typeof(WindowLockoutController).GetField("timer", BindingFlags.Instance | BindingFlags.NonPublic).GetValue(WindowLockoutController.Instance);

        /// <summary>Whether the idle timer runs, once the worker that builds and starts it has had its turn.</summary>
        static bool IdleTimerRuns()
        {
            for (int i = 0; i < 500 && !(IdleTimer() is System.Timers.Timer running && running.Enabled); i++) Thread.Sleep(20);
            return IdleTimer() is System.Timers.Timer timer && timer.Enabled;
        }

        // Logging on with IdleMinutesBeforeLockout set arms the idle lock, logging
        // off stops it, and the next logon in the same process arms it again. (LockWorkStation itself
        // is Windows only.)
        [Fact]
        public void IdleLockIsArmedAtEveryLogon()
        {
            WindowLockoutController.Instance.Dispose();
            var app = new ProgramApplication();
            SetOptions(app, (os, o) => o.IdleMinutesBeforeLockout = 1);
            try
            {
                app.LogOnAs();
                Assert.True(IdleTimerRuns());
                app.LogOff();
                Assert.Null(IdleTimer());
                app.LogOnAs();
                Assert.True(IdleTimerRuns());
            }
            // Disposing keeps the limit it read, so later options updates don't arm it again.
            finally { WindowLockoutController.Instance.Dispose(); }
        }

        // A list shows only the objects that one of the read criteria of the user's roles for
        // the list's type allows.
        [Fact]
        public void ListsShowWhatTheReadCriteriaOfTheUsersRolesAllow()
        {
            var app = new ProgramApplication();
            AddUser(app, "asmith");
            var os = app.CreateObjectSpace();
            var role = os.CreateObject<StaffRole>();
            role.Name = "Clerks";
            var permission = os.CreateObject<SecuritySystemTypePermissionObject>();
            permission.TargetType = typeof(Staff);
            permission.AllowRead = true;
            role.TypePermissions.Add(permission);
            foreach (var (criteria, read) in new[] { ("UserName = 'jdoe'", true), ("UserName = 'Administrator'", true), ("UserName = 'asmith'", false) })
            {
                var rule = os.CreateObject<SecuritySystemObjectPermissionsObject>();
                rule.Criteria = criteria;
                rule.AllowRead = read;
                permission.ObjectPermissions.Add(rule);
            }
            var user = os.CreateObject<Staff>();
            user.UserName = "jdoe";
            user.Roles.Add(role);
            os.CommitChanges();
            app.LogOnAs("jdoe", "");
            var list = app.CreateListView(app.CreateObjectSpace(), typeof(Staff), true);
            Show(app, list);
            Assert.Equal(new[] { "Administrator", "jdoe" }, list.CollectionSource.List.Cast<Staff>().Select(s => s.UserName).OrderBy(n => n));
            // A read permission with empty criteria allows every object, so the list is not narrowed to the others.
            var more = app.CreateObjectSpace();
            var all = more.CreateObject<SecuritySystemObjectPermissionsObject>();
            all.AllowRead = true;
            more.GetObject(permission).ObjectPermissions.Add(all);
            more.CommitChanges();
            app.LogOnAs("jdoe", "");
            list = app.CreateListView(app.CreateObjectSpace(), typeof(Staff), true);
            Show(app, list);
            Assert.Equal(new[] { "Administrator", "asmith", "jdoe" }, list.CollectionSource.List.Cast<Staff>().Select(s => s.UserName).OrderBy(n => n));
        }

        // Distribute Model File stores the current user's model and copies the chosen source
        // user's model to the chosen users, who get it at their next logon.
        [Fact]
        public void DistributeModelCopiesAUsersModelToTheChosenUsers()
        {
            var app = new ProgramApplication();
            AddUser(app, "jdoe");
            app.LogOnAs();
            var main = app.ShowMainWindow();
            app.Model.Views["OmegaSecurityOptions_DetailView"].Caption = "Team";
            WithPopup(app, popup =>
            {
                var diffs = (AppliedModelDiffs)popup.View.CurrentObject;
                diffs.UseModelFrom = Find(popup.View.ObjectSpace, "Administrator");
                diffs.AddUser(Find(popup.View.ObjectSpace, "jdoe"));
                Accept(popup);
            }, () => main.GetController<ModelDifferencesWC>().DistributeModelAction.DoExecute());
            Assert.True(Find(app.CreateObjectSpace(), "jdoe").DontSaveModelOnExit);
            app.LogOff();
            ((ModelNode)app.Model).Undo();
            app.LogOnAs("jdoe", "");
            Assert.Equal("Team", app.Model.Views["OmegaSecurityOptions_DetailView"].Caption);
        }

        // A source user without a stored model (no model record, or one without a store for
        // the current aspect) is refused and nothing is distributed.
        [Fact]
        public void DistributingFromAUserWithoutAStoredModelIsRefused()
        {
            var app = new ProgramApplication();
            AddUser(app, "jdoe");
            AddUser(app, "asmith");
            AddUser(app, "bsmith");
            var setup = app.CreateObjectSpace();
            UserStore.CreateXMLUser(Find(setup, "bsmith"), setup);
            setup.CommitChanges();
            var main = app.LogOnAs().ShowMainWindow();
            foreach (var source in new[] { "jdoe", "bsmith" })
                Assert.Throws<UserFriendlyException>(() => WithPopup(app, popup =>
                {
                    var diffs = (AppliedModelDiffs)popup.View.CurrentObject;
                    diffs.UseModelFrom = Find(popup.View.ObjectSpace, source);
                    diffs.AddUser(Find(popup.View.ObjectSpace, "asmith"));
                    Accept(popup);
                }, () => main.GetController<ModelDifferencesWC>().DistributeModelAction.DoExecute()));
            Assert.False(Find(app.CreateObjectSpace(), "asmith").DontSaveModelOnExit);
        }

        // Add Users From Roles adds every user of the chosen roles to the distribution list,
        // each once.
        [Fact]
        public void AddUsersFromRolesAddsEachUserOfTheChosenRolesOnce()
        {
            var app = new ProgramApplication();
            AddUser(app, "jdoe", null, "Clerks");
            AddUser(app, "asmith", null, "Clerks");
            AddUser(app, "bsmith", null, "Drivers");
            app.LogOnAs();
            var os = app.CreateObjectSpace();
            var diffs = os.CreateObject<AppliedModelDiffs>();
            var detail = app.CreateDetailView(os, diffs);
            diffs.AddUser(Find(os, "jdoe"));
            var users = app.CreateListView("AppliedModelDiffs_Users_ListView",
                new PropertyCollectionSource(os, typeof(AppliedModelDiffs), diffs, detail.ObjectTypeInfo.FindMember("Users")), false);
            var frame = Show(app, users);
            WithPopup(app, popup =>
            {
                ((ListView)popup.View).SetSelection(new[] { FindRole(os, "Clerks"), FindRole(os, "Administrators") });
                Accept(popup);
            }, () => ((SimpleAction)frame.GetController<AddRolesToModelDiffsVC>().Actions["actionImportUsersFromRole"]).DoExecute());
            Assert.Equal(new[] { "Administrator", "asmith", "jdoe" }, diffs.Users.Select(u => u.User.UserName).OrderBy(n => n));
        }

        // Clear Model File Changes reverts the model to its defaults, also at the next logon.
        [Fact]
        public void ClearModelRevertsTheModelToItsDefaults()
        {
            var app = new ProgramApplication().LogOnAs();
            string caption = app.Model.Views["OmegaSecurityOptions_DetailView"].Caption;
            app.Model.Views["OmegaSecurityOptions_DetailView"].Caption = "Team";
            app.LogOff();
            var main = app.LogOnAs().ShowMainWindow();
            main.GetController<ModelDifferencesWC>().ClearModelAction.DoExecute();
            Assert.Equal(caption, app.Model.Views["OmegaSecurityOptions_DetailView"].Caption);
            app.LogOff();
            app.LogOnAs();
            Assert.Equal(caption, app.Model.Views["OmegaSecurityOptions_DetailView"].Caption);
        }

        // Preview Security As replaces the user's roles with the chosen one, saves and logs off
        // without a prompt.
        [Fact]
        public void PreviewSecurityReplacesTheRolesAndLogsOff()
        {
            var app = new ProgramApplication();
            AddUser(app, "jdoe", null, "Clerks");
            var main = app.LogOnAs().ShowMainWindow();
            var preview = (SingleChoiceAction)main.GetController<PreviewSecurityWC>().Actions["actionPreviewSecurity"];
            bool prompting = AppHelper.ExitWithoutPrompting;
            try
            {
                preview.DoExecute(preview.Items.Single(i => i.Caption == "Clerks"));
                Assert.False(app.IsLoggedOn);
                Assert.True(AppHelper.ExitWithoutPrompting);
                Assert.Equal(new[] { "Clerks" }, Find(app.CreateObjectSpace(), "Administrator").Roles.Select(r => r.Name));
            }
            finally { AppHelper.ExitWithoutPrompting = prompting; }
        }

        // The action is there only for users allowed security preview; Refresh Roles lists the
        // roles added since.
        [Fact]
        public void PreviewSecurityIsForAllowedUsersAndRefreshesItsRoles()
        {
            var app = new ProgramApplication();
            AddUser(app, "jdoe");
            var main = app.LogOnAs("jdoe", "").ShowMainWindow();
            Assert.False(main.GetController<PreviewSecurityWC>().Actions["actionPreviewSecurity"].Active);
            app.LogOff();
            main = app.LogOnAs().ShowMainWindow();
            var preview = (SingleChoiceAction)main.GetController<PreviewSecurityWC>().Actions["actionPreviewSecurity"];
            Assert.True(preview.Active);
            var os = app.CreateObjectSpace();
            os.CreateObject<StaffRole>().Name = "Drivers";
            os.CommitChanges();
            preview.DoExecute(preview.Items.Single(i => Equals(i.Data, Guid.Empty)));
            Assert.Contains(preview.Items, i => i.Caption == "Drivers");
            Assert.True(app.IsLoggedOn);
        }
    }
}
