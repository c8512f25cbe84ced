// Stand-in for the framework: the security strategy (logon through an authentication, current
// user, permission checks) and the password controllers.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Actions;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.Persistent.Base.Security;

namespace DevExpress.ExpressApp.Security
{
    public interface IPermissionRequest { }

    public static class SecurityOperations
    {
        public const string Read = "Read";
        public const string Write = "Write";
        public const string Create = "Create";
        public const string Delete = "Delete";
        public const string Navigate = "Navigate";
    }

    public class ClientPermissionRequest : IPermissionRequest
    {
        public ClientPermissionRequest(Type objectType, string memberName, object targetObjectHandle, string operation)
        {
            ObjectType = objectType; MemberName = memberName; TargetObjectHandle = targetObjectHandle; Operation = operation;
        }
        public Type ObjectType { get; }
        public string MemberName { get; }
        public object TargetObjectHandle { get; }
        public string Operation { get; }
    }

    public class ModelOperationPermissionRequest : IPermissionRequest { }

    public interface ISecurityUser { string UserName { get; } bool IsActive { get; } }
    public interface ISecurityRole { string Name { get; } }
    public interface ISecurityUserWithRoles : ISecurityUser { IList<ISecurityRole> Roles { get; } }

    public class AuthenticationException : Exception
    {
        public AuthenticationException(string userName, string message) : base(message) { UserName = userName; }
        public string UserName { get; }
    }

    public abstract class AuthenticationBase
    {
        public virtual object LogonParameters { get; set; }
        public virtual bool AskLogonParametersViaUI => true;
        public abstract object Authenticate(IObjectSpace objectSpace);
        public virtual void Logoff() { }
    }

    public class AuthenticationStandardLogonParameters : INotifyPropertyChanged
    {
        string userName, password;
        public string UserName { get => userName; set { userName = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("UserName")); } }
        [PasswordPropertyText(true)]
        public string Password { get => password; set { password = value; PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Password")); } }
        public event PropertyChangedEventHandler PropertyChanged;
    }

    /// <summary>Logon by user name and password against the user type's stored password.</summary>
    public class AuthenticationStandard : AuthenticationBase
    {
        public AuthenticationStandard() : this(null, typeof(AuthenticationStandardLogonParameters)) { }

        public AuthenticationStandard(Type userType, Type logonParametersType)
        {
            UserType = userType;
            LogonParametersType = logonParametersType ?? typeof(AuthenticationStandardLogonParameters);
            LogonParameters = Activator.CreateInstance(LogonParametersType);
        }

        public Type UserType { get; set; }
        public Type LogonParametersType { get; }

        public override object Authenticate(IObjectSpace objectSpace)
        {
            var parameters = (AuthenticationStandardLogonParameters)LogonParameters;
            if (string.IsNullOrEmpty(parameters.UserName))
                throw new ArgumentException(SecurityExceptionLocalizer.GetExceptionMessage(SecurityExceptionId.EmptyUserName));
            var user = objectSpace.FindObject(UserType, new BinaryOperator("UserName", parameters.UserName)) as IAuthenticationStandardUser;
            if (user == null || !user.ComparePassword(parameters.Password))
                throw new AuthenticationException(parameters.UserName, SecurityExceptionLocalizer.GetExceptionMessage(SecurityExceptionId.CannotLogonUser));
            return user;
        }
    }

    public interface ISecurityStrategyBase
    {
        Type UserType { get; }
        object User { get; }
        object UserId { get; }
        string UserName { get; }
        bool IsAuthenticated { get; }
        AuthenticationBase Authentication { get; }
        void Logon(IObjectSpace objectSpace);
        void Logoff();
        bool IsGranted(IPermissionRequest request);
    }

    public class SecurityStrategy : ISecurityStrategyBase
    {
        public SecurityStrategy(Type userType, AuthenticationBase authentication)
        {
            UserType = userType;
            Authentication = authentication;
            if (authentication is AuthenticationStandard standard && standard.UserType == null) standard.UserType = userType;
        }

        public Type UserType { get; set; }
        public AuthenticationBase Authentication { get; set; }
        public object User { get; private set; }
        public object UserId => (User as DevExpress.Xpo.PersistentBase)?.Key;
        public string UserName => (User as ISecurityUser)?.UserName;
        public bool IsAuthenticated => User != null;

        public void Logon(IObjectSpace objectSpace)
        {
            var user = Authentication.Authenticate(objectSpace);
            if (user is ISecurityUser securityUser && !securityUser.IsActive)
                throw new AuthenticationException(securityUser.UserName, SecurityExceptionLocalizer.GetExceptionMessage(SecurityExceptionId.CannotLogonUser));
            User = user;
        }

        public void Logoff()
        {
            Authentication.Logoff();
            User = null;
        }

        IEnumerable<SecuritySystemRole> Roles => (User as SecuritySystemUser)?.Roles.Cast<SecuritySystemRole>() ?? Enumerable.Empty<SecuritySystemRole>();

        /// <summary>Administrative roles may do everything; otherwise a role must allow the operation on the type.</summary>
        public bool IsGranted(IPermissionRequest request)
        {
            if (User == null) return true;
            if (Roles.Any(r => r.IsAdministrative)) return true;
            // Only type permissions decide here. A request's member name and target object are
            // ignored, and the Criteria of object permissions are never applied. XAF's complex
            // security strategy differs: it also grants or denies by member permissions and by
            // object permission criteria.
            switch (request)
            {
                case ModelOperationPermissionRequest _: return Roles.Any(r => r.CanEditModel);
                case ClientPermissionRequest client:
                    // Only stored classes are secured: a class outside the store answers as its stored descendants do, if it has any.
                    var typeInfo = DevExpress.ExpressApp.DC.XafTypesInfo.Instance.FindTypeInfo(client.ObjectType);
                    if (typeInfo?.IsPersistent != true)
                    {
                        var stored = typeInfo?.Descendants.Where(d => d.IsPersistent).ToList();
                        return stored == null || stored.Count == 0 || stored.Any(d => IsGranted(new ClientPermissionRequest(d.Type, client.MemberName, client.TargetObjectHandle, client.Operation)));
                    }
                    // In each role the permission of the nearest class (the type itself, else its closest base) decides.
                    return Roles.Select(r => r.TypePermissions.Where(p => p.TargetType != null && p.TargetType.IsAssignableFrom(client.ObjectType))
                        .OrderBy(p => p.TargetType, Comparer<Type>.Create((a, b) => a == b ? 0 : b.IsAssignableFrom(a) ? -1 : 1)).FirstOrDefault())
                        .Any(p => p != null && p.Allows(client.Operation));
                default: return false;
            }
        }
    }

    /// <summary>A root view's save is refused when its changes hold an object the user may not create, write or delete.</summary>
    public class SavePermissionsController : ViewController
    {
        public SavePermissionsController() { TargetViewNesting = Nesting.Root; }

        protected override void OnActivated()
        {
            base.OnActivated();
            View.ObjectSpace.Committing += CheckPermissions;
        }

        protected override void OnDeactivated()
        {
            View.ObjectSpace.Committing -= CheckPermissions;
            base.OnDeactivated();
        }

        void CheckPermissions(object sender, CancelEventArgs e)
        {
            if (!(View.ObjectSpace is DevExpress.ExpressApp.Xpo.XPObjectSpace objectSpace)) return;
            foreach (DevExpress.Xpo.PersistentBase obj in objectSpace.Session.GetObjectsToSave())
            {
                var operation = obj.IsDeleted ? SecurityOperations.Delete : objectSpace.IsNewObject(obj) ? SecurityOperations.Create : SecurityOperations.Write;
                if (!SecuritySystem.IsGranted(new ClientPermissionRequest(obj.GetType(), null, null, operation)))
                    throw new UserFriendlyException("Saving is prohibited: the " + operation + " permission for " + DevExpress.ExpressApp.Utils.CaptionHelper.GetClassCaption(obj.GetType().FullName) + " is not granted.");
            }
        }
    }

    public class SecurityStrategyComplex : SecurityStrategy
    {
        public SecurityStrategyComplex(Type userType, Type roleType, AuthenticationBase authentication) : base(userType, authentication) { RoleType = roleType; }
        public Type RoleType { get; set; }
    }

    public sealed class SecurityModule : ModuleBase
    {
        public static bool StrictSecurityStrategyBehavior { get; set; } = true;

        /// <summary>Keeps the logon parameters in step when the current user's password changes.</summary>
        public static void TryUpdateLogonParameters(string password, IObjectSpace objectSpace)
        {
            if (SecuritySystem.Instance?.Authentication?.LogonParameters is AuthenticationStandardLogonParameters parameters) parameters.Password = password;
        }
    }

    public enum SecurityExceptionId { OldPasswordIsWrong, RetypeTheInformation, PasswordsAreDifferent, NewPasswordIsEqualToOldPassword, EmptyUserName, CannotLogonUser }

    public class SecurityExceptionResourceLocalizer { }

    public static class ExceptionLocalizerTemplate<TLocalizer, TId>
    {
        /// <summary>
        /// The TLocalizer argument is ignored, and the text comes from the fixed English strings of
        /// SecurityExceptionLocalizer. XAF instead reads these exception messages through its
        /// localization resources, which the application model can override.
        /// </summary>
        public static string GetExceptionMessage(TId id) => SecurityExceptionLocalizer.Text(id.ToString());
    }

    public static class SecurityExceptionLocalizer
    {
        /// <summary>
        /// Fixed English texts stand in for XAF's localized messages. Any id not listed below,
        /// CannotLogonUser included, gets the logon failure text.
        /// </summary>
        internal static string Text(string id)
        {
            switch (id)
            {
                case "OldPasswordIsWrong": return "The old password is wrong.";
                case "RetypeTheInformation": return "Retype the information and try again.";
                case "PasswordsAreDifferent": return "The new password and its confirmation are different.";
                case "NewPasswordIsEqualToOldPassword": return "The new password is the same as the old one.";
                case "EmptyUserName": return "The user name is empty.";
                default: return "Cannot log on: the user name or the password is wrong.";
            }
        }
        public static string GetExceptionMessage(SecurityExceptionId id) => Text(id.ToString());
    }

    public class ChangePasswordParameters
    {
        [PasswordPropertyText(true)] public string OldPassword { get; set; }
        [PasswordPropertyText(true)] public string NewPassword { get; set; }
        [PasswordPropertyText(true)] public string ConfirmPassword { get; set; }
    }

    public class ResetPasswordParameters
    {
        [PasswordPropertyText(true)] public string Password { get; set; }
    }

    public class CustomChangePasswordEventArgs : HandledEventArgs
    {
        public CustomChangePasswordEventArgs(ChangePasswordParameters parameters) { ChangePasswordParameters = parameters; }
        public ChangePasswordParameters ChangePasswordParameters { get; }
    }

    public class CustomResetPasswordEventArgs : HandledEventArgs
    {
        public CustomResetPasswordEventArgs(ResetPasswordParameters parameters) { ResetPasswordParameters = parameters; }
        public ResetPasswordParameters ResetPasswordParameters { get; }
    }

    /// <summary>Change My Password, on the current user's detail view: asks the old and new passwords of the current user.</summary>
    public class ChangePasswordController : ViewController<DetailView>
    {
        public ChangePasswordController()
        {
            TargetObjectType = typeof(SecuritySystemUser);
            ChangeMyPasswordAction = new PopupWindowShowAction { Id = "ChangePasswordByUser", Caption = "Change My Password" };
            Actions.Add(ChangeMyPasswordAction);
            ChangeMyPasswordAction.CustomizePopupWindowParams += (s, e) => e.View = Application.CreateDetailView(new NonPersistentObjectSpace(), new ChangePasswordParameters());
            ChangeMyPasswordAction.Execute += (s, e) => ChangePassword((ChangePasswordParameters)e.PopupWindowViewCurrentObject);
        }

        public PopupWindowShowAction ChangeMyPasswordAction { get; }
        public event EventHandler<CustomChangePasswordEventArgs> CustomChangePassword;

        protected override void OnActivated()
        {
            base.OnActivated();
            ChangeMyPasswordAction.Active["CurrentUser"] = Equals(View.ObjectSpace.GetKeyValue(View.CurrentObject), SecuritySystem.CurrentUserId);
        }

        public void ChangePassword(ChangePasswordParameters parameters)
        {
            var args = new CustomChangePasswordEventArgs(parameters);
            CustomChangePassword?.Invoke(this, args);
            if (args.Handled) return;
            using (var objectSpace = Application.CreateObjectSpace())
            {
                var user = (IAuthenticationStandardUser)objectSpace.GetObject(SecuritySystem.CurrentUser);
                if (!user.ComparePassword(parameters.OldPassword)) throw new Exception(SecurityExceptionLocalizer.GetExceptionMessage(SecurityExceptionId.OldPasswordIsWrong));
                if (parameters.NewPassword != parameters.ConfirmPassword) throw new Exception(SecurityExceptionLocalizer.GetExceptionMessage(SecurityExceptionId.PasswordsAreDifferent));
                user.SetPassword(parameters.NewPassword);
                user.ChangePasswordOnFirstLogon = false;
                objectSpace.CommitChanges();
            }
        }
    }

    /// <summary>Reset Password: sets a new password for the user shown.</summary>
    public class ResetPasswordController : ViewController
    {
        public ResetPasswordController()
        {
            ResetPasswordAction = new PopupWindowShowAction { Id = "ResetPassword", Caption = "Reset Password", SelectionDependencyType = SelectionDependencyType.RequireSingleObject };
            Actions.Add(ResetPasswordAction);
            TargetObjectType = typeof(SecuritySystemUser);
            ResetPasswordAction.CustomizePopupWindowParams += (s, e) => e.View = Application.CreateDetailView(new NonPersistentObjectSpace(), new ResetPasswordParameters());
            ResetPasswordAction.Execute += (s, e) => ResetPassword((ResetPasswordParameters)e.PopupWindowViewCurrentObject);
        }

        public PopupWindowShowAction ResetPasswordAction { get; }
        public event EventHandler<CustomResetPasswordEventArgs> CustomResetPassword;

        public void ResetPassword(ResetPasswordParameters parameters)
        {
            var args = new CustomResetPasswordEventArgs(parameters);
            CustomResetPassword?.Invoke(this, args);
            if (args.Handled) return;
            using (var objectSpace = Application.CreateObjectSpace())
            {
                var user = (IAuthenticationStandardUser)objectSpace.GetObject(View.CurrentObject);
                user.SetPassword(parameters.Password);
                user.ChangePasswordOnFirstLogon = true;
                objectSpace.CommitChanges();
            }
        }
    }
}
