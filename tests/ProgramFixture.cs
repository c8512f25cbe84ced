using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Windows.Forms;
using DALMERO.Win;
using DevExpress.ExpressApp.Security;
using MilaRix.Utils;

namespace Tests
{
    /// <summary>The program's own application over an in-memory store, started as Program.Main does; messages are recorded, not shown.</summary>
    public class ProgramApplication : VeldeLorWindowsFormsApplication
    {
        public readonly List<string> Messages = new List<string>();
        /// <summary>The button every question is answered with.</summary>
        public DialogResult Answer = DialogResult.OK;

        /// <summary>Without a data file the store is in memory only.</summary>
        public ProgramApplication(string dataFile = null) : base(WithoutEarlierProviders(dataFile)) { Prepare(); }

        /// <summary>Drops the update script providers that earlier applications' modules registered, as a new process of the program starts
        /// without them (each would run its scripts again, and the tests grow slower with every application).</summary>
        static string WithoutEarlierProviders(string dataFile)
        {
            ((IList)typeof(AutomaticUpdateScriptManager).GetField("providerList", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null)).Clear();
            return dataFile;
        }

        public override DialogResult GetUserChoice(string message, MessageBoxButtons buttons)
        {
            Messages.Add(message);
            return Answer;
        }

        /// <summary>Logs on as the given user (the seeded administrator by default).</summary>
        public ProgramApplication LogOnAs(string userName = "Administrator", string password = "ABC123!")
        {
            var parameters = (AuthenticationStandardLogonParameters)Security.Authentication.LogonParameters;
            parameters.UserName = userName;
            parameters.Password = password;
            Logon();
            return this;
        }
    }
}
