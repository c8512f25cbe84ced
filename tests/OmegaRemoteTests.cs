using System;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Threading;
using DALMERO.Module.Models.Staffing;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Security;
using MilaRix.Utils;
using OmegaRemote;
using OmegaRemote.IPC;
using OmegaRemote.Xaf;
using Xunit;

namespace Tests.Remote
{
    /// <summary>The launched program's side (no program of the shipment has it): reads the token from its command line and
    /// fetches its logon from the launcher over remoting.</summary>
    public class LaunchedProgram : LaunchedApplicationHelper
    {
        public static void FetchLogon()
        {
            string[] args = ((string)AppDomain.CurrentDomain.GetData("args")).Split(' ');
            var client = new AuthenticationClient();
            client.OpenConnection();
            client.ClientToken.TokenID = new Guid(new RijndaelEnhanced(passPhrase, initVector).Decrypt(args[1]));
            client.ClientToken.ValidateToken();
            AppDomain.CurrentDomain.SetData("logon", client.ClientToken.UserName + "/" + client.ClientToken.Password);
            AppDomain.CurrentDomain.SetData("token", client.ClientToken.TokenID);
            client.CloseConnection();
        }
    }

    public class Installer : MarshalByRefObject, IServiceInstaller
    {
        public string Install(string path, string hash) => AppDomain.CurrentDomain.FriendlyName + ":" + path + ":" + hash;
        public void RunProgram(string path, Process process) { }
    }

    public class OmegaRemoteTests
    {
        /// <summary>Runs a callback in a new application domain, which has its own remoting channels as another process would.</summary>
        static (object, object) RunElsewhere(CrossAppDomainDelegate callback, string name, object value, string result, string other = null)
        {
            var domain = AppDomain.CreateDomain("elsewhere", null, new AppDomainSetup { ApplicationBase = Path.GetDirectoryName(typeof(OmegaRemoteTests).Assembly.Location) });
            try
            {
                domain.SetData(name, value);
                domain.DoCallBack(callback);
                return (domain.GetData(result), other == null ? null : domain.GetData(other));
            }
            finally { AppDomain.Unload(domain); }
        }

        // The launcher starts a program with an encrypted token on its command line; the program fetches the user
        // name and password for it over TCP remoting.
        [Fact]
        public void LaunchedProgramFetchesItsLogonWithTheToken()
        {
            string dir = Path.Combine(Path.GetTempPath(), "launch-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            string program = Path.Combine(dir, "program.sh");
            File.WriteAllText(program, "#!/bin/sh\necho \"$@\" > \"$(dirname \"$0\")/args.tmp\" && mv \"$(dirname \"$0\")/args.tmp\" \"$(dirname \"$0\")/args.txt\"\n");
            Process.Start("chmod", "+x \"" + program + "\"").WaitForExit();
            string secondDir = Directory.CreateDirectory(Path.Combine(dir, "second")).FullName;
            File.Copy(program, Path.Combine(secondDir, "program.sh"));
            // The launcher's port is fixed (9955): while another run of the tests holds it, try again.
            for (int i = 0; ; i++)
                try { ApplicationLauncher.LaunchApplication(program, "caseworker", "Secret#1"); break; }
                catch (System.Net.Sockets.SocketException) when (i < 100) { Thread.Sleep(100); }
            // A second program launched while the first one's token is open is served on the same port.
            ApplicationLauncher.LaunchApplication(Path.Combine(secondDir, "program.sh"), "intake", "Secret#2");
            string args = Path.Combine(dir, "args.txt"), secondArgs = Path.Combine(secondDir, "args.txt");
            for (int i = 0; i < 200 && !(File.Exists(args) && File.Exists(secondArgs)); i++) Thread.Sleep(50);
            Assert.StartsWith("/token ", File.ReadAllText(args));
            var (logon, token) = RunElsewhere(LaunchedProgram.FetchLogon, "args", File.ReadAllText(args).Trim(), "logon", "token");
            Assert.Equal("caseworker/Secret#1", logon);
            // Removing a token closes the launcher's channel once no other token is open (on Mono, closing it inside a
            // remote call aborts that call).
            TokenController.Instance.RemoveToken((Guid)token);
            Assert.Null(TokenController.Instance.GetDetails((Guid)token));
            var (secondLogon, secondToken) = RunElsewhere(LaunchedProgram.FetchLogon, "args", File.ReadAllText(secondArgs).Trim(), "logon", "token");
            Assert.Equal("intake/Secret#2", secondLogon);
            TokenController.Instance.RemoveToken((Guid)secondToken);
            Directory.Delete(dir, true);
        }

        static void CallInstaller()
        {
            using (var client = new IPCClient((string)AppDomain.CurrentDomain.GetData("service")))
            {
                client.Connect();
                AppDomain.CurrentDomain.SetData("result", client.CreateInstance<IServiceInstaller>("Installer").Install("setup.exe", "abc"));
            }
        }

        // A named-pipe server offers a type; a client elsewhere gets the server's instance and calls it.
        [Fact]
        public void NamedPipeClientCallsTheServersInstance()
        {
            string service = "omega-" + Guid.NewGuid().ToString("N");
            var server = new IPCServer(service);
            server.Connect();
            try
            {
                server.RegisterType(typeof(Installer), "Installer");
                Assert.Equal(AppDomain.CurrentDomain.FriendlyName + ":setup.exe:abc", RunElsewhere(CallInstaller, "service", service, "result").Item1);
            }
            finally { server.Disconnect(); }
        }

        // A logon from outside the program creates the user, in the role Users, and logs on without asking.
        [Fact]
        public void LogonFromOutsideCreatesTheUser()
        {
            var app = new ProgramApplication();
            var authentication = new CustomAuthenticationStandard("outreach", "Secret#1", true);
            ((SecurityStrategy)app.Security).Authentication = authentication;
            Assert.False(authentication.AskLogonParametersViaUI);
            app.Logon();
            Assert.Equal("outreach", app.Security.UserName);
            var user = app.CreateObjectSpace().FindObject<Staff>(new BinaryOperator("UserName", "outreach"));
            Assert.True(user.ComparePassword("Secret#1"));
            Assert.Equal(new[] { "Users" }, user.Roles.Cast<StaffRole>().Select(r => r.Name));
        }

        // A logon from outside with another password stores it, so the next normal logon takes it.
        [Fact]
        public void LogonFromOutsideStoresAnExistingUsersNewPassword()
        {
            var app = new ProgramApplication();
            var authentication = ((SecurityStrategy)app.Security).Authentication;
            ((SecurityStrategy)app.Security).Authentication = new CustomAuthenticationStandard("Administrator", "Outside#2", true);
            app.Logon();
            app.LogOff();
            ((SecurityStrategy)app.Security).Authentication = authentication;
            app.LogOnAs("Administrator", "Outside#2");
            Assert.Equal("Administrator", app.Security.UserName);
        }
    }
}
