using System;
using System.Diagnostics;
using MilaRix.Utils;

namespace OmegaRemote
{
    public class LaunchedApplicationHelper
    {
        protected static string passPhrase = "PLACEHOLDER_PASSPHRASE";        // can be any string
        protected static string initVector = "PLACEHOLDER_IV16";    // must be 16 bytes
    }

    public class ApplicationLauncher
    {
        private static string passPhrase = "PLACEHOLDER_PASSPHRASE";        // can be any string
        private static string initVector = "PLACEHOLDER_IV16";    // must be 16 bytes
        // one server on the fixed port answers every launched application until its last token is removed
        private static AuthenticationServer server = new AuthenticationServer();

        /// <summary>
        /// Launches an application with a supplied user name and password which will allow
        /// you to remotely access server elements that may not be open to the user
        /// </summary>
        /// <param name="applicationpath">The full path to the executable</param>
        /// <param name="username">username to use to launch the application</param>
        /// <param name="password">password to use for launching application</param>
        public static void LaunchApplication(string applicationpath, string username, string password)
        {
            Guid token = TokenController.Instance.CreateToken(username, password, server);
            // pass the token through the command line
            RijndaelEnhanced Crypto = new RijndaelEnhanced(passPhrase, initVector);
            string arguments = "/token " + Crypto.Encrypt(token.ToString());
            server.OpenConnection();
            Process.Start(applicationpath, arguments);
        }
    }
}
