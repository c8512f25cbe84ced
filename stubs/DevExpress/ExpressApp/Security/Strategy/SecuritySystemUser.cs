// Stand-in for the framework: the persistent user, role and permission classes of the security strategy.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Security.Cryptography;
using System.Text;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.Persistent.Base.Security;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;

namespace DevExpress.ExpressApp.Security.Strategy
{
    public class SecuritySystemUser : BaseObject, ISecurityUserWithRoles, IAuthenticationStandardUser
    {
        public SecuritySystemUser(Session session) : base(session) { }

        string userName;
        public string UserName { get => userName; set => SetPropertyValue("UserName", ref userName, value); }

        bool isActive = true;
        public bool IsActive { get => isActive; set => SetPropertyValue("IsActive", ref isActive, value); }

        bool changePasswordOnFirstLogon;
        public bool ChangePasswordOnFirstLogon { get => changePasswordOnFirstLogon; set => SetPropertyValue("ChangePasswordOnFirstLogon", ref changePasswordOnFirstLogon, value); }

        string storedPassword;
        [System.ComponentModel.Browsable(false), Size(SizeAttribute.Unlimited)]
        public string StoredPassword { get => storedPassword; set => SetPropertyValue("StoredPassword", ref storedPassword, value); }

        [Association("SecuritySystemUsers-SecuritySystemRoles")]
        public XPCollection<SecuritySystemRole> Roles => GetCollection<SecuritySystemRole>("Roles");

        IList<ISecurityRole> ISecurityUserWithRoles.Roles => Roles.Cast<ISecurityRole>().ToList();

        /// <summary>The stored password is a salted SHA-256 hash.</summary>
        public bool ComparePassword(string password)
        {
            if (string.IsNullOrEmpty(StoredPassword)) return string.IsNullOrEmpty(password);
            var parts = StoredPassword.Split('$');
            return parts.Length == 2 && Hash(parts[0], password) == parts[1];
        }

        public void SetPassword(string password)
        {
            var salt = Convert.ToBase64String(Guid.NewGuid().ToByteArray());
            StoredPassword = salt + "$" + Hash(salt, password);
        }

        /// <summary>Through the interface a user class's own SetPassword (with its rules) is called where it hides this one.</summary>
        void IAuthenticationStandardUser.SetPassword(string password) => ((dynamic)this).SetPassword(password);

        /// <summary>
        /// Stored passwords here use this stub's own salt$hash format with SHA-256. XAF's
        /// SecuritySystemUser hashes through its PasswordCryptographer instead, so a StoredPassword
        /// written by the framework will not match in ComparePassword.
        /// </summary>
        static string Hash(string salt, string password)
        {
            using (var sha = SHA256.Create()) return Convert.ToBase64String(sha.ComputeHash(Encoding.UTF8.GetBytes(salt + (password ?? ""))));
        }
    }

    public class SecuritySystemRole : BaseObject, ISecurityRole
    {
        public SecuritySystemRole(Session session) : base(session) { }

        string name;
        public string Name { get => name; set => SetPropertyValue("Name", ref name, value); }

        bool isAdministrative;
        public bool IsAdministrative { get => isAdministrative; set => SetPropertyValue("IsAdministrative", ref isAdministrative, value); }

        bool canEditModel;
        public bool CanEditModel { get => canEditModel; set => SetPropertyValue("CanEditModel", ref canEditModel, value); }

        [Association("SecuritySystemUsers-SecuritySystemRoles")]
        public XPCollection<SecuritySystemUser> Users => GetCollection<SecuritySystemUser>("Users");

        [Association("SecuritySystemRole-TypePermissions"), Aggregated]
        public XPCollection<SecuritySystemTypePermissionObject> TypePermissions => GetCollection<SecuritySystemTypePermissionObject>("TypePermissions");

        /// <summary>One item per persistent type, with the role's permission object for it where there is one.</summary>
        public IList<PermissionMatrix.TypePermissionMatrixItem> TypePermissionMatrix =>
            XafTypesInfo.Instance.PersistentTypes.Select(t => new PermissionMatrix.TypePermissionMatrixItem(this, t.Type, TypePermissions.FirstOrDefault(p => p.TargetType == t.Type))).ToList();
    }

    public class SecuritySystemTypePermissionObject : BaseObject
    {
        public SecuritySystemTypePermissionObject(Session session) : base(session) { }

        SecuritySystemRole owner;
        [Association("SecuritySystemRole-TypePermissions")]
        public SecuritySystemRole Owner { get => owner; set => SetPropertyValue("Owner", ref owner, value); }

        Type targetType;
        [ValueConverter(typeof(TypeToStringConverter))]
        public Type TargetType { get => targetType; set => SetPropertyValue("TargetType", ref targetType, value); }

        bool allowRead, allowWrite, allowCreate, allowDelete, allowNavigate;
        public bool AllowRead { get => allowRead; set => SetPropertyValue("AllowRead", ref allowRead, value); }
        public bool AllowWrite { get => allowWrite; set => SetPropertyValue("AllowWrite", ref allowWrite, value); }
        public bool AllowCreate { get => allowCreate; set => SetPropertyValue("AllowCreate", ref allowCreate, value); }
        public bool AllowDelete { get => allowDelete; set => SetPropertyValue("AllowDelete", ref allowDelete, value); }
        public bool AllowNavigate { get => allowNavigate; set => SetPropertyValue("AllowNavigate", ref allowNavigate, value); }

        [Association("TypePermission-ObjectPermissions"), Aggregated]
        public XPCollection<SecuritySystemObjectPermissionsObject> ObjectPermissions => GetCollection<SecuritySystemObjectPermissionsObject>("ObjectPermissions");

        internal bool Allows(string operation)
        {
            switch (operation)
            {
                case SecurityOperations.Read: return AllowRead;
                case SecurityOperations.Write: return AllowWrite;
                case SecurityOperations.Create: return AllowCreate;
                case SecurityOperations.Delete: return AllowDelete;
                case SecurityOperations.Navigate: return AllowNavigate;
                default: return false;
            }
        }
    }

    public class SecuritySystemObjectPermissionsObject : BaseObject
    {
        public SecuritySystemObjectPermissionsObject(Session session) : base(session) { }

        SecuritySystemTypePermissionObject owner;
        [Association("TypePermission-ObjectPermissions")]
        public SecuritySystemTypePermissionObject Owner { get => owner; set => SetPropertyValue("Owner", ref owner, value); }

        string criteria;
        [Size(SizeAttribute.Unlimited)]
        public string Criteria { get => criteria; set => SetPropertyValue("Criteria", ref criteria, value); }

        bool allowRead, allowWrite, allowDelete, allowNavigate;
        public bool AllowRead { get => allowRead; set => SetPropertyValue("AllowRead", ref allowRead, value); }
        public bool AllowWrite { get => allowWrite; set => SetPropertyValue("AllowWrite", ref allowWrite, value); }
        public bool AllowDelete { get => allowDelete; set => SetPropertyValue("AllowDelete", ref allowDelete, value); }
        public bool AllowNavigate { get => allowNavigate; set => SetPropertyValue("AllowNavigate", ref allowNavigate, value); }
    }
}

namespace DevExpress.ExpressApp.Security.Strategy.PermissionMatrix
{
    /// <summary>A type's rights in a role; setting a right gives the role a permission object for the type when it holds none.</summary>
    public class TypePermissionMatrixItem
    {
        readonly SecuritySystemRole role;
        public TypePermissionMatrixItem(SecuritySystemRole role, Type targetType, SecuritySystemTypePermissionObject source) { this.role = role; TargetType = targetType; Source = source; }
        public Type TargetType { get; }
        public SecuritySystemTypePermissionObject Source { get; private set; }
        SecuritySystemTypePermissionObject Target
        {
            get
            {
                if (Source == null || !role.TypePermissions.Contains(Source))
                {
                    Source = new SecuritySystemTypePermissionObject(role.Session) { TargetType = TargetType };
                    role.TypePermissions.Add(Source);
                }
                return Source;
            }
        }
        public bool AllowRead { get => Source?.AllowRead ?? false; set => Target.AllowRead = value; }
        public bool AllowWrite { get => Source?.AllowWrite ?? false; set => Target.AllowWrite = value; }
        public bool AllowCreate { get => Source?.AllowCreate ?? false; set => Target.AllowCreate = value; }
        public bool AllowDelete { get => Source?.AllowDelete ?? false; set => Target.AllowDelete = value; }
        public bool AllowNavigate { get => Source?.AllowNavigate ?? false; set => Target.AllowNavigate = value; }
        public IList<SecuritySystemObjectPermissionsObject> ObjectPermissions => Source?.ObjectPermissions.ToList() ?? new List<SecuritySystemObjectPermissionsObject>();
    }
}
