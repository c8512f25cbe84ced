/*
 * Finds or creates the default administrator user and role in the given object space, using the
 * user type from SecuritySystem and the role type from the application's SecurityStrategyComplex.
 * Initial settings go only to objects created here, so repeated runs leave existing accounts and
 * roles alone. Nothing is committed here; the caller's space does that.
 */
using System;
using OmegaSecurity.Models;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Security.Strategy;

namespace OmegaSecurity.Utils {
    public class SecurityUpdater
    {
        public static Type ApplicationUserType {
            get {
                return MilaRix.AppHelper.Application.Security.UserType;
            }
        }

        public static void CreateDefaultUsers(IObjectSpace space) {
            // Create administrator
            string adminusername  = "Administrator";
            string administratorsrolename = "Administrators";

            SecuritySystemUser adminUser = FindOrCreateUser(adminusername, space);
            // Only a new administrator gets the initial password, security preview and a forced
            // change on first logon; SetPassword runs the password rules and throws
            // InvalidPasswordException if they reject it.
            if(space.IsNewObject(adminUser)) {
                (adminUser as OmegaUser).SetPassword("ABC123!");
                (adminUser as OmegaUser).AllowSecurityPreview = true;
                adminUser.ChangePasswordOnFirstLogon = true;
            }
            SecuritySystemRole adminRole = FindOrCreateRole(administratorsrolename, space);
            // The administrator is added to the role only when the role is new, so an existing
            // role's membership is not touched.
            if(space.IsNewObject(adminRole)) {
                adminRole.CanEditModel = true;
                adminRole.IsAdministrative = true;
                adminUser.Roles.Add(adminRole);
            }
        }

        public static SecuritySystemUser FindOrCreateUser(String username, IObjectSpace space) {
            var user = (SecuritySystemUser)space.FindObject(SecuritySystem.UserType, new DevExpress.Data.Filtering.BinaryOperator("UserName", username));
            if(user == null) {
                user = (SecuritySystemUser)space.CreateObject(SecuritySystem.UserType);
                user.UserName = username;
                user.Save();
            }
            return user;
        }

        public static SecuritySystemRole FindOrCreateRole(String rolename, IObjectSpace space) {
            // The role type comes from the strategy's RoleType so the configured role class is the
            // one searched and created.
            Type currentRoleType = (MilaRix.AppHelper.Application.Security as DevExpress.ExpressApp.Security.SecurityStrategyComplex).RoleType;

            var role = (SecuritySystemRole)space.FindObject(currentRoleType, new DevExpress.Data.Filtering.BinaryOperator("Name", rolename));
            if(role == null) {
                role = (SecuritySystemRole)space.CreateObject(currentRoleType);
                role.Name = rolename;
                role.Save();
            }
            return role;
        }
    }
}
