/*
 * Defines the PasswordRule checks used at password set and login. RulePasswordComplexity and
 * RulePasswordLength only test the password against the options. RulePreviousPasswords also
 * appends the new encrypted password to the user's PasswordHistory in the given space, so the
 * caller decides by committing whether it is remembered. RulePasswordExpiry throws while an
 * account is locked and unlocks one whose lock has run out. Each reads its settings through
 * ApplicationOptions.GetInstance on the space it is given.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Utils;
using DevExpress.Data.Filtering;
using OmegaSecurity.Models;
using MilaRix.Models;
using OmegaSecurity.Components;
using MilaRix.Utils;

namespace OmegaSecurity.Rules
{
    class RulePreviousPasswords : PasswordRule {
        public override bool CheckPassword(string password, string UserName, IObjectSpace space) {
            OmegaUser user = space.FindObject(SecuritySystem.UserType, new BinaryOperator("UserName", UserName)) as OmegaUser;
            var pwhis = space.FindObject<PasswordHistory>(new BinaryOperator("User", user));
            if(pwhis == null) {
                pwhis = space.CreateObject<PasswordHistory>();
                pwhis.User = user;
            }
            String prevpasswords = pwhis.StoredPasswords;

            string newpassword = PasswordEncryption.EncryptPassword(UserName, password);
            // History ends with ';', so Split yields a trailing empty entry: "a;b;" gives
            // ["a","b",""], and an empty history gives [""].
            String[] diffs = prevpasswords.Split(';');

            if(!ApplicationOptions.GetInstance<OmegaSecurityOptions>(space).DenyPasswordReuse) {
                // Example: history "a;b;c;" splits into 4 items; with PasswordsBeforeRepeat 2,
                // start = max(0, 4-1-2) = 1, so b, c and the empty tail are compared.
                int start = Math.Max(0, diffs.Length - 1 - ApplicationOptions.GetInstance<OmegaSecurityOptions>(space).PasswordsBeforeRepeat);
                for(int i = start; i < diffs.Length; i++) {
                    if(diffs[i] == newpassword) {
                        return false;
                    }
                }
            } else {
                // Otherwise every stored entry is compared.
                foreach(string tmpDiff in diffs) {
                    if(tmpDiff == newpassword) {
                        return false;
                    }
                }
            }

            // Appended only in this object space; it persists only if the caller commits.
            pwhis.StoredPasswords = pwhis.StoredPasswords + PasswordEncryption.EncryptPassword(UserName, password) + ";";

            return true;
        }
    }

    class RulePasswordComplexity : PasswordRule
    {
        List<String> complexitypatterns = new List<string>();
        public RulePasswordComplexity()
        {
            complexitypatterns.Add("[@#$%^&*()_+-]");
            complexitypatterns.Add("[a-z]");
            complexitypatterns.Add("[A-Z]");
            complexitypatterns.Add("[0-9]");
        }
        public override bool CheckPassword(string password, string UserName, IObjectSpace space)
        {
            var options = ApplicationOptions.GetInstance<OmegaSecurityOptions>(space);
            
            Boolean result = true;
            if (options.UsePasswordComplexity == true)
            {
                // A null password fails only here with complexity on; with it off this rule passes
                // any value.
                if (password == null)
                { return false; }
                else
                {
                    if (options.RequireNumbers)
                    {
                        result &= (new System.Text.RegularExpressions.Regex(@"[0-9]")).IsMatch(password);
                    }
                    if (options.RequireSpecialCharacters)
                    {
                        result &= (new System.Text.RegularExpressions.Regex(@"[!@#$%^&*()_+-]")).IsMatch(password);
                    }
                    if (options.RequireUpperAndLowerCaseCharacters)
                    {
                        // Both an upper-case and a lower-case letter must be present.
                        result &= (new System.Text.RegularExpressions.Regex(@"[A-Z]")).IsMatch(password) && (new System.Text.RegularExpressions.Regex(@"[a-z]")).IsMatch(password);
                    }
                }
            }
            return result;
        }
    }
    class RulePasswordLength : PasswordRule
    {
        public override bool CheckPassword(string password, string UserName, IObjectSpace space)
        {
            // A null password always fails this rule, whatever the options say.
            return ((password != null) 
                && (password.Length >= (ApplicationOptions.GetInstance<OmegaSecurityOptions>(space).MinimumPasswordLength)));
        }
    }
    class RulePasswordExpiry : PasswordRule
    {
        public override bool CheckPassword(string password, string UserName, IObjectSpace space)
        {
            bool result = true;

            OmegaUser user = space.FindObject(SecuritySystem.UserType, new BinaryOperator("UserName", UserName)) as OmegaUser;
            // Elapsed minutes are rounded by Convert.ToInt32. Example: duration 15, locked 10
            // minutes ago throws; locked 20 minutes ago falls through to unlock. A lock with no
            // timestamp counts as still in force.
            if (user.AccountLocked && (user.AccountLockedDateTime == null || System.Convert.ToInt32(DateTime.Now.Subtract(user.AccountLockedDateTime.Value).TotalMinutes) < ApplicationOptions.GetInstance<OmegaSecurityOptions>(space).AccountLockDuration))
            {
                throw new AuthenticationException(UserName, CaptionHelper.GetLocalizedText("Exceptions", "AccountLocked"));
            }
            else
            {
                //If lockout time has expired
                if (user.AccountLocked)
                {
                    // UnlockAccount saves and commits the user's session in this rule's object
                    // space.
                    user.UnlockAccount();
                }
            }
            return result;
        }
    }
    abstract class PasswordRule
    {
        /// <summary>
        /// Returns true when the password passes; implementations may also change objects in the
        /// space or throw.
        /// </summary>
        public abstract Boolean CheckPassword(string password, string UserName, IObjectSpace session);
    }
}
