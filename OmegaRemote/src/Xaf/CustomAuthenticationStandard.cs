/*
 * Authenticates a XAF user either from credentials handed in by a launching process or from the
 * standard logon form. When built with a user id, the form is skipped and LogonParameters is
 * filled from that id and password. If fromOutsideApp was also set, Authenticate finds or creates
 * the OmegaUser, syncs its password and returns it. Otherwise Authenticate looks the user name up
 * in UserType, checks the password, and throws XAF's localized errors on failure. The generic
 * subclasses only pass a user type and a logon parameters type to the base constructor.
 */
using System;
using System.Linq;
using DevExpress.ExpressApp.Security;
using DevExpress.Persistent.Base.Security;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Localization;
using DevExpress.ExpressApp.Security.Strategy;
using OmegaSecurity.Models;
using DevExpress.Xpo;

namespace OmegaRemote.Xaf
{
    /// <summary>
    /// basic class inheriting from dev-express authentication
    /// </summary>
    public class CustomAuthenticationStandard : AuthenticationStandard
    {
        /// <summary>
        /// These are set only by the (Uid, Pass, fromOutsideApp) constructor; the other
        /// constructors leave uid null, which brings up the logon form.
        /// </summary>
        string uid;
        string pass;
        bool fromOutside;

        /// <summary>
        /// The same object is returned on every read of LogonParameters, so the values the form
        /// fills are the ones Authenticate later reads.
        /// </summary>
        AuthenticationStandardLogonParameters parameters = new AuthenticationStandardLogonParameters();
        public CustomAuthenticationStandard()
        {

        }
        public CustomAuthenticationStandard(string Uid, string Pass, bool fromOutsideApp)
        {
            uid = Uid;
            pass = Pass;
            fromOutside = fromOutsideApp;

        }
        public CustomAuthenticationStandard(Type userType, Type logonParametersType)
            : base(userType, logonParametersType)
        {

        }
        public override bool AskLogonParametersViaUI
        {
            get
            {
                return uid == null;

            }

        }

        public override object LogonParameters
        {
            get
            {
                // called when logging in to return a logon parameter
                if (uid != null)
                {
                    // While uid is set, each read overwrites whatever the form put in.
                    parameters.UserName = uid;
                    parameters.Password = pass;
                }
                return parameters;
            }
        }
        public override object Authenticate(IObjectSpace objectspace)
        {
            IObjectSpace os = objectspace;
            IAuthenticationStandardUser user;
            OmegaUser omegaUser;
            OmegaRole role;
            if (fromOutside)
            {
                user = os.FindObject<OmegaUser>(new BinaryOperator("UserName", uid));
                // A found user whose stored password differs gets pass saved instead, so on this
                // path the supplied password always replaces the stored one.
                if (user != null && !user.ComparePassword(pass))
                {
                    (user as OmegaUser).SetPassword(pass);
                    os.CommitChanges();
                }
                else if (user == null)
                {
                    // A missing user is created as SecuritySystem.UserType, and the cast requires
                    // that type to be OmegaUser.
                    omegaUser = (OmegaUser)os.CreateObject(SecuritySystem.UserType);
                    omegaUser.UserName = uid;
                    omegaUser.SetPassword(pass);
                    // New users join the Users role, which is created here if none exists; the
                    // role type comes from SecurityStrategyComplex.
                    role = os.FindObject<OmegaRole>(new BinaryOperator("Name", "Users"));
                    if (role == null)
                    {
                        role = (OmegaRole)os.CreateObject(((SecurityStrategyComplex)SecuritySystem.Instance).RoleType);
                        role.Name = "Users";
                    }
                    omegaUser.Roles.Add(role);
                    // The credentials come from outside, so the first-logon password change is
                    // turned off.
                    omegaUser.ChangePasswordOnFirstLogon = false;
                    omegaUser.Save();
                    os.CommitChanges();
                    user = omegaUser;
                }
                // On this path the user is returned once matched or created, without a
                // ComparePassword check against the stored password.
                return user;
            }

            // Reached only when fromOutside is false; an empty user name fails before any query
            // runs.
            if (String.IsNullOrEmpty(parameters.UserName))
            {
                throw new ArgumentException(ExceptionLocalizerTemplate<SecurityExceptionResourceLocalizer, SecurityExceptionId>.GetExceptionMessage(SecurityExceptionId.EmptyUserName));
            }
            // The "as" cast yields null for an object that is not an IAuthenticationStandardUser,
            // which is then treated like a missing user.
            user = os.FindObject(UserType, CriteriaOperator.Parse("UserName = ?", parameters.UserName)) as IAuthenticationStandardUser;

            // An unknown user and a wrong password both raise the same CannotLogonUser error.
            if (user == null || !user.ComparePassword(parameters.Password))
            {
                throw new AuthenticationException(parameters.UserName, ExceptionLocalizerTemplate<SecurityExceptionResourceLocalizer, SecurityExceptionId>.GetExceptionMessage(SecurityExceptionId.CannotLogonUser));
            }
            return user;
        }
    }


    /// <summary>
    /// Allows us to use our own authentication with a given user type and logon parameters type
    /// </summary>
    /// <typeparam name="UserType"></typeparam>
    /// <typeparam name="LogonParametersType"></typeparam>
    public class CustomAthenticationStandard<UserType, LogonParametersType> : CustomAuthenticationStandard
    {
        /// <summary>
        /// Passes the two generic type arguments to AuthenticationStandard's constructor through
        /// the base class.
        /// </summary>
        public CustomAthenticationStandard()
            : base(typeof(UserType), typeof(LogonParametersType))
        {
        }
    }

    /// <summary>
    /// Allows us to use our own custom authentication with xaf, this is a standard version
    /// of custom authentication
    /// </summary>
    /// <typeparam name="UserType"></typeparam>
    public class CustomAthenticationStandard<UserType> : CustomAthenticationStandard<UserType, AuthenticationStandardLogonParameters>
        where UserType : IAuthenticationStandardUser
    {
    }
}
