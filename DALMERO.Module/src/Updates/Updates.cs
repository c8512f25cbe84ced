/*
 * Database update scripts, each a class implementing IUpdateScript that exposes a fixed GUID
 * string as its id, a description and a creation date, and applies its change as raw SQL through
 * Session.ExecuteNonQuery. Run never lets an exception escape: it returns null on success and the
 * exception message on failure, and most scripts also log the exception through Tracing.Tracer
 * first. The two StaffRole scripts form a pair: the pre script copies role keys into a new
 * StaffRole table, and the post script registers the StaffRole type with XPO and points the
 * existing role rows at it. The other scripts move link-table rows, backfill empty columns or
 * resize text columns.
 */
using DevExpress.ExpressApp.Updating;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;

using DevExpress.Data.Filtering;
using System;
using System.Linq;
using System.Security.Cryptography;
using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.Activities;
using MilaRix.Interfaces.UpdateScripting;
using MilaRix;

namespace DALMERO.Module.Updates
{
    public class UpdateRoleToStaffRoleCodePreUpdate : IUpdateScript
    {
        public string UpdateID
        {
            get
            {
                return "3a831ff7-4f08-482e-be15-6650dc900ecf";
            }
        }

        public string UpdateDescription
        {
            get
            {
                return "Updating Role to StaffRole pre script";
            }
        }

        public DateTime CreatedDate
        {
            get
            {
                return new DateTime(2014, 12, 15);
            }
        }

        /// <summary>
        /// Returns null on success or the exception text on failure; unlike most scripts here, the
        /// error is not also logged.
        /// </summary>
        public string Run(Session session)
        {
            try
            {
                // SELECT INTO creates the StaffRole table, keeping each role's Oid and giving
                // every row 0 for the three flags; if a StaffRole table already exists the
                // statement fails and its message is returned.
                session.ExecuteNonQuery("select Oid, 0 as AllowLaunchingApps, 0 as DisableCustomization, 0 as DisableRequiredFieldsAndInitialValues into StaffRole from SecuritySystemRole");
                return null;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
    }

    public class UpdateRoleToStaffRoleCodePostUpdate : IUpdateScript
    {
        public string UpdateID
        {
            get
            {
                return "736b4f68-89ff-4d6f-b3dc-6cfa07037363";
            }
        }

        public string UpdateDescription
        {
            get
            {
                return "Updating Role to StaffRole post script";
            }
        }

        public DateTime CreatedDate
        {
            get
            {
                return new DateTime(2014, 12, 15);
            }
        }

        public string Run(Session session)
        {
            try
            {
                // Registers the StaffRole class in XPObjectType so the next statement can look up
                // its Oid; if this type name already has a row, that lookup returns more than one
                // value and the update fails.
                session.ExecuteNonQuery("insert into XPObjectType (TypeName, AssemblyName) values ('DALMERO.Module.Models.Staffing.StaffRole', 'DALMERO.Module')");
                // There is no WHERE clause, so every SecuritySystemRole row gets the StaffRole
                // type id; nothing in this method undoes the insert above if this statement fails.
                session.ExecuteNonQuery("update SecuritySystemRole set ObjectType = (select oid from XPObjectType where TypeName = 'DALMERO.Module.Models.Staffing.StaffRole')");
                return null;
            }
            catch (Exception e)
            {
                return e.Message;
            }
        }
    }

    public class CallReferralDestinationUpdateFix : IUpdateScript
    {
        public string UpdateID
        {
            get
            {
                return "a998ea50-dd39-4df9-8f73-9caddcf0bd60";
            }
        }

        public string UpdateDescription
        {
            get
            {
                return "Move CallReferralDestinations to XPManyToManyAlias";
            }
        }

        public DateTime CreatedDate
        {
            get
            {
                // The date is built from its parts, so it does not depend on the culture the
                // update runs in.
                return new DateTime(2015, 5, 7);
            }
        }

        public string Run(Session session)
        {
            try
            {
                // Copies every row of the old link table into CallReferralDestination, keeping
                // each link's Oid and mapping Calls to Call and ReferralDestinations to
                // ReferralDestination. Nothing checks for rows copied by an earlier run.
                session.ExecuteNonQuery(
                    @"
                        INSERT INTO CallReferralDestination (Oid, [Call], [ReferralDestination])
                        SELECT Oid, Calls, ReferralDestinations FROM ReferralDestinationReferralDestinations_CallCalls");
                return null;
            }
            catch (Exception e)
            {
                Tracing.Tracer.LogError(e);
                return e.Message;
            }
        }
    }

    public class SoftwareUpdatePermissionsUpdateFix : IUpdateScript
    {
        public string UpdateID
        {
            get
            {
                return "d17e6729-c288-4c00-a052-0b95b808a2b1";
            }
        }

        public string UpdateDescription
        {
            get
            {
                return "Set Software Update Permissions on Staff Members";
            }
        }

        public DateTime CreatedDate
        {
            get
            {
                return new DateTime(2016, 2, 2);
            }
        }

        public string Run(Session session)
        {
            try
            {
                // Sets UpdatePermissions to 2 on each Staff row whose user is linked to the role
                // named Administrators. The role lookup uses '=', so it matches no one when no
                // such role exists and raises an error if two roles share that name.
                session.ExecuteNonQuery(
                    @"UPDATE Staff SET UpdatePermissions = 2 WHERE Oid IN (SELECT Users FROM SecuritySystemUserUsers_SecuritySystemRoleRoles WHERE Roles = (SELECT Oid FROM SecuritySystemRole WHERE Name = 'Administrators'))");
                return null;
            }
            catch (Exception e)
            {
                Tracing.Tracer.LogError(e);
                return e.Message;
            }
        }
    }

    public class CallReasonPostUpdateFix : IUpdateScript
    {
        public string UpdateID
        {
            get
            {
                return "4fa498bd-6f37-4450-8faf-94ef94cbeab4";
            }
        }

        public string UpdateDescription
        {
            get
            {
                return "Move CallReason to XPManyToManyAlias";
            }
        }

        public DateTime CreatedDate
        {
            get
            {
                return new DateTime(2015, 1, 1);
            }
        }

        public string Run(Session session)
        {
            try
            {
                // Same move as the referral script: each old link row becomes a CallCallReason row
                // with the same Oid, Calls feeding Call and CallReasons feeding CallReason.
                session.ExecuteNonQuery(
                    @"
                        INSERT INTO CallCallReason (Oid, [Call], [CallReason])
                        SELECT Oid, Calls, CallReasons FROM CallReasonCallReasons_CallCalls");
                return null;
            }
            catch (Exception e)
            {
                Tracing.Tracer.LogError(e);
                return e.Message;
            }
        }
    }

    /// <summary>
    /// Declared internal, so only code inside this assembly can create this script.
    /// </summary>
    internal class UpdateStaffMemberToActivityPostUpdate : IUpdateScript
    {
        public string UpdateID
        {
            get
            {
                return "1b5e2d4f-d587-4bab-ab92-fc9069e80dda";
            }
        }

        public string UpdateDescription
        {
            get
            {
                return "Moved Staff Member from ActivitySession to Activity (the base class)";
            }
        }

        public DateTime CreatedDate
        {
            get
            {
                return new DateTime(2015, 2, 23);
            }
        }

        public string Run(Session session)
        {
            try
            {
                // Fills Activity.StaffMember from the ActivitySession row sharing its Oid, only
                // for rows not marked deleted (GCRecord null) whose StaffMember is still empty. An
                // Activity with no matching ActivitySession gets null and stays empty; filled rows
                // are skipped, so a second run changes nothing already set.
                session.ExecuteNonQuery(
                    @"UPDATE Activity set StaffMember = (select StaffMember from ActivitySession where Oid = Activity.Oid) where GCRecord is null AND StaffMember is null");
                return null;
            }
            catch (Exception e)
            {
                Tracing.Tracer.LogError(e);
                return e.Message;
            }
        }
    }

    internal class UpdateStaffFullName : IUpdateScript
    {
        public string UpdateID
        {
            get
            {
                return "951492DE-ADFB-4E20-87B1-6E67BF969D82";
            }
        }

        public string UpdateDescription
        {
            get
            {
                return "Staff FullName is now set to the UserName if FullName is null or empty";
            }
        }

        public DateTime CreatedDate
        {
            get
            {
                return new DateTime(2015, 2, 23);
            }
        }

        public string Run(Session session)
        {
            try
            {
                // Copies the user name of the SecuritySystemUser with the same Oid into FullName
                // where FullName is null or blank. LTRIM and RTRIM strip spaces only, so '   '
                // counts as blank but a value made only of tab characters does not.
                session.ExecuteNonQuery(
                    @"UPDATE Staff set FullName = (SELECT UserName FROM SecuritySystemUser WHERE Oid = Staff.Oid) WHERE FullName is null or RTRIM(LTRIM(FullName)) = ''");
                return null;
            }
            catch (Exception e)
            {
                Tracing.Tracer.LogError(e);
                return e.Message;
            }
        }
    }

    internal class UpdateSessionTopicListSize : IUpdateScript
    {
        public string UpdateID
        {
            get
            {
                return "B542F53D-137E-4FFF-B357-8E385B6632B2";
            }
        }

        public string UpdateDescription
        {
            get
            {
                return "Update Session Topic List Size";
            }
        }

        public DateTime CreatedDate
        {
            get
            {
                return new DateTime(2015, 8, 6);
            }
        }

        public string Run(Session session)
        {
            try
            {
                // Widens SessionTopicList to NVARCHAR(MAX), so existing text fits unchanged.
                session.ExecuteNonQuery(@"ALTER TABLE ActivitySession ALTER COLUMN SessionTopicList NVARCHAR(MAX)");
                return null;
            }
            catch (Exception e)
            {
                Tracing.Tracer.LogError(e);
                return e.Message;
            }
        }
    }

    internal class UpdateSurveyNameSize : IUpdateScript
    {
        public string UpdateID
        {
            get
            {
                return "61E3B4AF-AA30-4B33-A47D-65F0699F2FEC";
            }
        }

        public string UpdateDescription
        {
            get
            {
                return "Update Survey.Name field to 200 characters, instead of 100";
            }
        }

        public DateTime CreatedDate
        {
            get
            {
                return new DateTime(2015, 6, 3);
            }
        }

        public string Run(Session session)
        {
            try
            {
                // Resizes Survey.Name to nvarchar(200); if SQL Server rejects the change, its
                // message is logged and returned.
                session.ExecuteNonQuery(
                    @"
                        ALTER TABLE Survey ALTER COLUMN Name nvarchar(200)");
                return null;
            }
            catch (Exception e)
            {
                Tracing.Tracer.LogError(e);
                return e.Message;
            }
        }
    }

    internal class UpdateGenericPersonFullName : IUpdateScript
    {
        public string UpdateID
        {
            get
            {
                return "9eb4bb4e-7408-4b96-9f14-297c2400802a";
            }
        }

        public string UpdateDescription
        {
            get
            {
                return "Change the size of the GenericPerson Full Name field to 250";
            }
        }

        public DateTime CreatedDate
        {
            get
            {
                return new DateTime(2016, 02, 26);
            }
        }

        public string Run(Session session)
        {
            try
            {
                // Resizes GenericPerson.FullName to 250 characters; a rejected change, such as
                // stored names longer than that, comes back as the returned message.
                session.ExecuteNonQuery(
                    @"ALTER TABLE GenericPerson ALTER COLUMN FullName NVARCHAR(250)");
                return null;
            }
            catch (Exception e)
            {
                Tracing.Tracer.LogError(e);
                return e.Message;
            }
        }
    }

}
