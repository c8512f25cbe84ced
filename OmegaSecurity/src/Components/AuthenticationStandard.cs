/*
 * Authenticates application users in one of two ways: from the current Windows account when the
 * UseRemoteAuthentication setting is on, or from a typed user name and password. The
 * AskLogonParametersViaUI getter stores its decision in a field that Authenticate reads
 * afterwards. If the getter has not run yet, the field is null, which Convert.ToBoolean reads as
 * false, so the Windows-account path is taken. PasswordEncryption turns a user name and password
 * into a SHA-512 hex digest, and InvalidPasswordException supplies a localized message.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Windows.Input;
using DevExpress.ExpressApp.Security;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base;
using System.Windows.Forms;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.Data.Filtering;
using System.Collections;
using OmegaSecurity.Models;
using MilaRix.Models;
using MilaRix;

namespace OmegaSecurity.Components {

public class InvalidPasswordException : Exception
{
   
    /// <summary>
    /// The text comes from the "Exceptions" localization group under the key
    /// "InvalidPasswordException", whatever text the exception was built with.
    /// </summary>
    public override string Message
    {
        get { return CaptionHelper.GetLocalizedText("Exceptions","InvalidPasswordException"); }
        
    }

}
internal sealed class PasswordEncryption
{
    /// <summary>
    /// Used to encrypt password to be stored in database. Note: Concatenation of username with password is intentional.
    /// </summary>
    public static string EncryptPassword(string username, string password)
    {
        // The 64 hash bytes each become two lowercase hex digits, so the result is always 128
        // characters long; for example, the byte 0x0A adds "0a".
        string Result = string.Empty;
        byte[] Buffer;
        byte[] Buff3r = Encoding.Default.GetBytes(username+password);
        System.Security.Cryptography.SHA512 shaM = new System.Security.Cryptography.SHA512Managed();
        try
        {
            Buffer = shaM.ComputeHash(Buff3r);
            foreach (byte b in Buffer)
            {
                Result += string.Format("{0:x2}", b);
            }
        }
        finally
        {
            if (shaM != null) ((IDisposable)shaM).Dispose();
        }
        return Result;
    }
}

    /// <summary>
    /// Remote authentication support
    /// </summary>
    public class RemoteAuthenticationStandard : AuthenticationStandard
    {
        /// <summary>
        /// Static, so it is shared by every instance; when true, it forces the logon window even
        /// while remote authentication is configured.
        /// </summary>
        public static bool avoidRemoteAuth= false;
        bool? askLogonParametersViaUI = null;
        public RemoteAuthenticationStandard() : base() { }
        public RemoteAuthenticationStandard(Type userType, Type logonParametersType) : base(userType, logonParametersType) { }
        /// <summary>
        /// Authenticate is used to identify the user opening the app on a network. 
        /// Remote authentication is done via the Windows account of the current user.
        /// </summary>
        /// <param name="objectSpace">The IObjectSpace to check against</param>
        /// <returns>the authenticated user</returns>
        public override object Authenticate(IObjectSpace objectSpace)
        {
            bool UseSecAccount = Convert.ToBoolean(AppHelper.ConfigurationManager["UseRemoteAuthentication"]);
            // The Windows-account path is taken only when the setting is on and the last
            // AskLogonParametersViaUI call did not ask for the logon window.
            if (UseSecAccount && !Convert.ToBoolean(askLogonParametersViaUI))
            {
                //in case user is already present    
                string userStr = string.Format(@"{0}\{1}", string.IsNullOrEmpty(SystemInformation.UserDomainName) ?
                    "Users" : SystemInformation.UserDomainName, SystemInformation.UserName);
                SecuritySystemUser user = objectSpace.FindObject<SecuritySystemUser>(new BinaryOperator(
                    "UserName", userStr));
                if (user == null){
                    IList users = objectSpace.CreateCollection(
                        UserType, new BinaryOperator(
                        "UserName", userStr.Substring(0, userStr.IndexOf(@"\")) + "%", BinaryOperatorType.Like));
                  // A new user is created only if no user from that domain exists yet or
                  // AutoCreateUsers is enabled; otherwise logon fails with the exception below.
                  if (users.Count == 0 || ApplicationOptions.GetInstance<OmegaSecurityOptions>(objectSpace).AutoCreateUsers)
                    {
                        user = objectSpace.CreateObject(UserType) as SecuritySystemUser;
                        // Every user created here gets the same fixed password, which the
                        // existing-user branch later checks to recognise accounts made by this
                        // path.
                        user.UserName = userStr;
                        (user as OmegaUser).AllowRemoteConnections = true;
                        (user as OmegaUser).SetPassword("REMOTE_USER_PASSWORD");
                        OmegaSecurityOptions modOptions = ApplicationOptions.GetInstance<OmegaSecurityOptions>(objectSpace);
                        if (modOptions.AutoCreatedUserRole != null)
                        {
                            user.Roles.Add(modOptions.AutoCreatedUserRole);
                        }
                        else
                        {
                            //reuses the Administrators role for the auto created users
                            SecuritySystemRole Role = objectSpace.FindObject<SecuritySystemRole>(new BinaryOperator("Name", "Administrators"));
                            Role.IsAdministrative = true;
                            user.Roles.Add(Role);
                            // Saving the role in the options means later auto-created users take
                            // the branch that adds AutoCreatedUserRole.
                            modOptions.AutoCreatedUserRole = Role;
                        }
                        user.Save();
                        bool remoteAuthFlag = SecurityModule.StrictSecurityStrategyBehavior;
                        // Strict security behaviour is switched off only for this commit, because
                        // no user is logged on yet, and the earlier value is put back afterwards.
                        SecurityModule.StrictSecurityStrategyBehavior = false;
                        objectSpace.CommitChanges();
                        SecurityModule.StrictSecurityStrategyBehavior = remoteAuthFlag;
                    }
                    else
                    {
                        throw new InvalidOperationException("This user has not been created and Auto Create Users is set to false in Security Options. Please log in as an administrator first and modify this setting before logging in again.");
                    }
                }
                else
                {
                    // An existing account is accepted only if its password equals the fixed one
                    // given at creation, which shows it was made by this path.
                    if (!(user as OmegaUser).ComparePassword("REMOTE_USER_PASSWORD"))
                    {
                        throw new InvalidOperationException("This user is not setup for remote authentication");
                    }
                }
                return user;
            }
            else
            {
                // This path looks the user up by the name typed into the logon parameters.
                SecuritySystemUser user = objectSpace.FindObject<SecuritySystemUser>(
                    new BinaryOperator("UserName",
                    (LogonParameters as AuthenticationStandardLogonParameters).UserName));
                if (user != null)
                {
                    if (!(user as OmegaUser).ComparePassword((LogonParameters as AuthenticationStandardLogonParameters).Password))
                    {
                        // On a password mismatch, the decision goes to the base
                        // AuthenticationStandard check instead of failing here.
                        return base.Authenticate(objectSpace);
                    }
                    return user;
                }
                else
                {
                    return base.Authenticate(objectSpace);
                }
            }
        }

        public override bool AskLogonParametersViaUI
        {
            get {
                // The logon window is requested when remote authentication is off, when Left Shift
                // is held down, or when avoidRemoteAuth is set; the result is also cached for
                // Authenticate.
                askLogonParametersViaUI = !Convert.ToBoolean(AppHelper.ConfigurationManager["UseRemoteAuthentication"])
                    || Keyboard.IsKeyDown(Key.LeftShift) || (Convert.ToBoolean(AppHelper.ConfigurationManager["UseRemoteAuthentication"]) && avoidRemoteAuth == true);
                return askLogonParametersViaUI.Value;
            }
        }
    }

}
