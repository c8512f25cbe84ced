/*
 * Seeds the security roles for this XAF application after each database schema update: one
 * administrative role and three staff roles whose per-type permissions come from hard-coded
 * tables. UpdateDatabaseAfterUpdateSchema first fills three exception lists through InitLists,
 * then creates the admin role if it is missing and hands each other role to CreateOrUpdateRole.
 * That method walks the role's type permission matrix, looks up each type's full name in the
 * role's list and calls ApplyDefaultPermissions, which copies either the matching entry or the
 * role-wide defaults onto the matrix item. The three lists are instance fields shared by these
 * methods, so InitLists has to run before any role is built.
 */
using System;
using System.Linq;
using DevExpress.Data.Filtering;
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Updating;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Security.Strategy;
using DevExpress.ExpressApp.Security.Strategy.PermissionMatrix;
using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.Clients;

namespace DALMERO.Module
{
    /// <summary>
    /// Runs as the module's database updater. The framework constructs it with the object space
    /// that every lookup, creation and commit below goes through, reached as ObjectSpace.
    /// </summary>
    public class Updater : ModuleUpdater
    {
        /// <summary>
        /// Adds no state of its own; both arguments go straight to ModuleUpdater, which exposes the
        /// object space used by the rest of the class.
        /// </summary>
        public Updater(IObjectSpace objectSpace, Version currentDBVersion) :
            base(objectSpace, currentDBVersion)
        {
        }

        /// <summary>
        /// Per-type exceptions for each role, keyed by full type name. They are filled by InitLists
        /// and read when a role is created or updated.
        /// </summary>
        List<DefaultPermissions> limitedPersmissions = new List<DefaultPermissions>();
        /// <summary>
        /// Exceptions for the read-only staff role. Its defaults already allow read and navigate,
        /// so most entries here keep reading but switch navigation off, and a few deny reading
        /// altogether.
        /// </summary>
        List<DefaultPermissions> readonlyPermissions = new List<DefaultPermissions>();
        /// <summary>
        /// Exceptions for the volunteer role. Because its defaults deny everything, a type reaches
        /// a volunteer only if it is listed here; every other type in the matrix ends up with all
        /// five flags false.
        /// </summary>
        List<DefaultPermissions> volunteerPermissions = new List<DefaultPermissions>();

        /// <summary>
        /// Framework hook that runs after the schema is brought up to date. It rebuilds the
        /// exception lists, makes sure the admin role exists and then creates or refreshes the
        /// three staff roles in turn, each ending in its own commit.
        /// </summary>
        public override void UpdateDatabaseAfterUpdateSchema()
        {
            // The base updater runs first, so its own data updates are in place before any role is
            // touched.
            base.UpdateDatabaseAfterUpdateSchema();

            // The lists start empty on each Updater instance; without this call every Find in
            // CreateOrUpdateRole would return null and each type would get only the role-wide
            // defaults.
            InitLists();

            // Role names are the only keys used to find existing roles, so changing one of these
            // strings makes the next run create a second role and leave the old one as it is.
            var adminRoleName = "Administrators (No Customization)";
            var limitedRoleName = "Staff (Limited)";
            var readonlyRoleName = "Staff (Read Only)";
            var volunteerRoleName = "Volunteer";

            // Limited and read-only staff share this baseline: read and navigate for any type not
            // named in their list, and no write, create or delete.
            var limitedDefaultPersissions = new DefaultPermissions() {  AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true };
            // Identical to the limited defaults; the two roles differ only through their exception
            // lists.
            var readonlyDefaultPersissions = new DefaultPermissions() { AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false , AllowNavigate = true };
            // Volunteers start with nothing at all, so an unlisted type is neither readable nor
            // shown in navigation for them.
            var volunteerDefaultPersissions = new DefaultPermissions() { AllowRead = false, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false };

            // Exact match on Name; a role renamed in the database is not found here, and a new one
            // with this name is created.
            var adminRole = ObjectSpace.FindObject<StaffRole>(new BinaryOperator("Name", adminRoleName));
            // An existing admin role is never changed by this code, so edits made to it afterwards
            // survive every update.
            if (adminRole == null)
            {
                // CreateObject only adds the role to the object space; it is stored when
                // CommitChanges runs below.
                adminRole = ObjectSpace.CreateObject<StaffRole>();
                adminRole.Name = adminRoleName;
                // The admin role gets no per-type entries. IsAdministrative gives it full access
                // through the security system, while CanEditModel and DisableCustomization set its
                // model editing options.
                adminRole.CanEditModel = true;
                adminRole.IsAdministrative = true;
                adminRole.DisableCustomization = true;
                // Saved and committed on its own before the staff roles, so a failure in a later
                // role does not undo the admin role.
                adminRole.Save();
                ObjectSpace.CommitChanges();
            }
            // Every staff role is built with the same flags: no model editing, customization
            // disabled, required fields and initial values disabled. These flags only take effect
            // when the role is first created.
            CreateOrUpdateRole(limitedRoleName, limitedPersmissions, limitedDefaultPersissions, false, true, true);
            CreateOrUpdateRole(readonlyRoleName, readonlyPermissions, readonlyDefaultPersissions, false, true, true);
            // Volunteer goes last. Each call commits separately, so an exception partway through
            // leaves the roles handled before it in place.
            CreateOrUpdateRole(volunteerRoleName, volunteerPermissions, volunteerDefaultPersissions, false, true, true);
        }

        /// <summary>
        /// Finds a role by name or creates it. A new role gets its flags and a full pass over its
        /// type permission matrix; an existing role keeps its flags and only has its items without
        /// a Source reset. outsideOfDefaultPermissions holds per-type exceptions matched by full
        /// type name, and roleDefaultPermissions covers every other type.
        /// </summary>
        private void CreateOrUpdateRole(string roleName, List<DefaultPermissions> outsideOfDefaultPermissions, DefaultPermissions roleDefaultPermissions, bool canEditModel, bool disableCustomization, bool disableRequiredFields)
        {           
            // Same exact-name lookup as for the admin role; a null result is what selects the
            // create branch.
            var role = ObjectSpace.FindObject<StaffRole>(new BinaryOperator("Name", roleName));
            if (role == null)
            {
                role = ObjectSpace.CreateObject<StaffRole>();
                role.Name = roleName;
                // These three flags are set only here, so on later runs canEditModel,
                // disableCustomization and disableRequiredFields have no effect on a role that
                // already exists.
                role.CanEditModel = canEditModel;
                role.DisableCustomization = disableCustomization;
                role.DisableRequiredFieldsAndInitialValues = disableRequiredFields;

                // Each matrix item stands for one type; each is given either its exception entry
                // or the defaults.
                foreach (var item in role.TypePermissionMatrix)
                {
                    // Find returns the first entry whose ObjectType equals the type's FullName, or
                    // null. The compare is an exact, case-sensitive string match, so a name
                    // matching no type in the matrix is never used. Example: for the limited role,
                    // Staff finds its entry (read only, no navigation), while
                    // VictimizationTypeCategory finds nothing and gets read plus navigate from the
                    // defaults.
                    var objectPermissions = outsideOfDefaultPermissions.Find(x => x.ObjectType == item.TargetType.FullName);

                    // role.TypePermissions is passed along so any type permission already stored
                    // for this type is taken off the role before the matrix item is set.
                    ApplyDefaultPermissions(role.TypePermissions, item, objectPermissions, roleDefaultPermissions);
                }

                // Save and commit persist the role together with the matrix changes made in the
                // loop.
                role.Save();
                ObjectSpace.CommitChanges();
                // The return keeps a newly built role from going through the refresh loop below.
                return;
            }

            // For a role that already exists, only matrix items whose Source is null are reset,
            // to their exception entry or, when there is none, to the role-wide defaults.
            foreach (var item in role.TypePermissionMatrix.Where(x => x.Source == null))
            {
                // Same exact full-name lookup as in the create branch, so an edited entry in the
                // lists takes effect on the next run for items without a Source.
                var objectPermissions = outsideOfDefaultPermissions.Find(x => x.ObjectType == item.TargetType.FullName);

                // Items with a Source are skipped by the filter, so permissions already stored for
                // a type keep whatever values they have, even where the lists now say otherwise.
                ApplyDefaultPermissions(role.TypePermissions, item, objectPermissions, roleDefaultPermissions);
            }

            // Commits once for the whole role after the loop.
            role.Save();
            ObjectSpace.CommitChanges();
        }

        /// <summary>
        /// Sets one matrix item's five flags for a role. It first removes any type permission in
        /// the role's collection that targets the same type, then copies the flags from the type's
        /// exception entry, or from the role defaults when there is none. For
        /// GenericPerson_Activity without delete rights it also adds an object permission that
        /// allows deleting objects not yet saved.
        /// </summary>
        private void ApplyDefaultPermissions(XPCollection<SecuritySystemTypePermissionObject> existingColleciton, TypePermissionMatrixItem item, DefaultPermissions objectPermissions, DefaultPermissions defaultRolePermissions)
        {
            // SingleOrDefault gives null when no stored permission targets this type and throws
            // InvalidOperationException when more than one does, which stops the update for this
            // role.
            var exist = existingColleciton.SingleOrDefault(x => x.TargetType == item.TargetType);
            if (exist != null)
            {
                // Only the role's link to the stored permission is removed here; the matrix item
                // is then set from perm below.
                existingColleciton.Remove(exist);
            }

            // An exception entry replaces the defaults as a whole: all five flags come from it,
            // never a mix of the two. Example: volunteer OutreachAudienceType has write false but
            // create and delete true, so a volunteer can add and remove those records but not edit
            // them.
            var perm = objectPermissions == null ? defaultRolePermissions : objectPermissions;

            // ObjectType serves only for the lookup; these five flags are what reach the matrix
            // item.
            item.AllowRead = perm.AllowRead;
            item.AllowWrite = perm.AllowWrite;
            item.AllowCreate = perm.AllowCreate;
            item.AllowDelete = perm.AllowDelete;
            // AllowNavigate is copied too, and it decides whether the type appears in navigation
            // for this role.
            item.AllowNavigate = perm.AllowNavigate;

            // Tested after the flags are copied, so it sees the final AllowDelete. None of the
            // three lists grants delete on GenericPerson_Activity and no role default does either,
            // so every staff role handled here gets the extra permission below.
            if (item.TargetType == typeof(GenericPerson_Activity) && !item.AllowDelete)
            {
                // IsNewObject([This]) is true only for objects not yet saved, so this grants
                // delete just for unsaved records, such as a row added and then discarded before
                // its first save.
                var criteriaEx = ObjectSpace.CreateObject<SecuritySystemObjectPermissionsObject>();
                criteriaEx.AllowDelete = true;
                criteriaEx.Criteria = "IsNewObject([This])";
                criteriaEx.Save();
                // CommitChanges commits every pending change in the object space, so during a new
                // role's matrix pass it also persists the role and the items changed before this
                // one.
                ObjectSpace.CommitChanges();

                // A fresh object permission is created on each call, so each pass over this type
                // attaches another one with the same criteria.
                item.ObjectPermissions.Add(criteriaEx);

                // Source is null for an item with no stored type permission; when one exists, the
                // object permission is added to it as well so the stored permission carries the
                // same rule.
                if (item.Source != null)
                {
                    // The same object permission instance goes into both collections.
                    item.Source.ObjectPermissions.Add(criteriaEx);
                }
            }
        }

        /// <summary>
        /// Fills the three exception lists. Each entry holds a full type name and five flags, and
        /// CreateOrUpdateRole finds it through an exact match on the type's FullName. Entries only
        /// append; nothing clears the lists, so each call adds a full set again, and because Find
        /// takes the first entry for a name, the earliest values win.
        /// </summary>
        public void InitLists()
        {
            // Limited staff entries. Most grant read, write and navigate with delete off; create
            // varies by type, as with Outreach here (create on) against AdditionalFields below
            // (create off).
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.Outreach", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.Activity", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            // AdditionalFields can be read and written but not created by limited staff, while the
            // numbered lookups that follow also allow create.
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFields", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFieldsLookup10", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFieldsLookup15", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFieldsLookup22", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            // Types from other assemblies are named by full string, so the lookup needs no
            // compile-time reference to them.
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "OmegaPhones.Models.GenericPhone", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "OmegaAddresses.Models.GenericAddress", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "OmegaAddresses.Models.GenericCity", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "OmegaAddresses.Models.GenericState", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "OmegaAddresses.Models.GenericCounty", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "OmegaAddresses.Models.GenericCountry", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFieldsInfo", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.Survey", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            // GenericPerson is editable but not creatable for limited staff, whereas Client below
            // allows create.
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Clients.GenericPerson", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.Victimization", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.Victimization_SecondaryVictimizationType", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Clients.AllegedAbuser", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Clients.Client", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Clients.ClientNumber", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Cases.Case", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            // Staff is readable but read-only and kept out of navigation for limited staff; the
            // same values appear for read-only staff and volunteers.
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Staffing.Staff", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Calls.Call", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.GP_Race", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.GP_SecondaryLanguage", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            // Same read-only, no-navigation values as Staff.
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Staffing.StaffProgramTypes", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.FunderStayType", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.FunderAdminType", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.FunderCallType", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.FunderOutreachType", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.FunderVolunteerTimeType", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.TrainingTimeType", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.FunderTrainingTimeType", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.FunderActivitySessionType", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Stays.Stay", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.FileAttachment", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.LegalServices.LegalService", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Incidents.Incident", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Incidents.IncidentForm", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            // Response sets can be edited but not created by limited staff, while the field set
            // types that follow are read-only and hidden from navigation.
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "LandaTec.Module.Models.ResponseSets.ResponseSet", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "LandaTec.Module.Models.FieldSets.FieldSet", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "LandaTec.Module.Models.FieldSets.FieldSetCategory", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "LandaTec.Module.Models.FieldSets.FieldDetails", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "LandaTec.Module.Models.FieldSets.Field", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.GP_WeaponsUsed", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.IN_WeaponsUsed", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.Victimization_WeaponsUsed", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Clients.Injury", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });

            // This is the type tested by typeof in ApplyDefaultPermissions; with AllowDelete false
            // here, the limited role also gets the unsaved-object delete permission for it.
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Clients.GenericPerson_Activity", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.ActivitySession", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.AdministrativeTime", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.AS_RoomResource", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.ActivitySessionForm", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.AS_ASType", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Cases.ManditoryCounseling", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Cases.SessionPayment", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.Abuser_Incidents", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.GP_Incidents", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.ReferralDestination", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.WaitingListEntry", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.CallReferralDestination", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            // Form types vary: StayForm here has create off, while CallForm below has create on.
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Stays.StayForm", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.HUDObjects.HUDObject", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.GP_ReferralSource", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.CallCallReason", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Calls.CallDateTime", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Calls.CallForm", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.Staff_ASCategory", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Cases.CaseNotes", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Clients.Child", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.ChildrensAgencyInteraction", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.SchoolInformation", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Cases.CaseForm", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AgencyInteraction", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.Victimization_Abuser", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.GP_Victimization", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Clients.PersonID", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Clients.HousingRequest", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.GP_IncomeSourceAtEntry", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.GP_IncomeSourceAtExit", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.ClinicalNote", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.Referral", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.Vehicle", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.GP_Vehicle", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.GP_Contact", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.GP_Disabilities", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.GP_Substance", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.GP_Tribe", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.GP_TOV", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Clients.GenericPersonProgramType", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Clients.ClientFundingAllocated", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Clients.ProvidedService", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.GP_RiskFactor", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Clients.ProtectionOrder", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.FinancialAssistanceProvided", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.OutreachAudienceType", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.OutreachTopic", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.VolunteerTime", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.TrainingTime", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            // Limited staff can read AdditionalInfoFieldSet but cannot edit it or reach it through
            // navigation; volunteers get write and create on the same type.
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "LandaTec.Module.Models.FieldSets.AdditionalInfoFieldSet", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            // All five flags false: limited staff cannot read this type at all, which is stricter
            // than their read-and-navigate default.
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "MilaRix.Models.ConfigurationOptionsPersistent", AllowRead = false, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.NonWorkingTime", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.ProgramOptionsExternalApps", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            // Fully denied, like the configuration options entry above.
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "OmegaFramework.Module.Models.ExternalApplication", AllowRead = false, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            // Limited staff get no access to role records, so they can neither see nor change
            // roles.
            limitedPersmissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Staffing.StaffRole", AllowRead = false, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });

            // Read-only staff entries. With defaults of read and navigate, a listed type that
            // keeps read true but sets navigate false stays readable while dropping out of
            // navigation. Example: VictimizationTypeCategory here gives read on and navigate off,
            // while an unlisted type such as Case keeps both on.
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.VictimizationTypeCategory", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            // Staff and StaffProgramTypes repeat the limited-role values, read without navigation.
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Staffing.Staff", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Staffing.StaffProgramTypes", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.OutreachType", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.TrainingTimeType", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.FunderTrainingTimeType", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "LandaTec.Module.Models.FieldSets.FieldSet", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "LandaTec.Module.Models.FieldSets.FieldSetCategory", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "LandaTec.Module.Models.FieldSets.FieldDetails", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "LandaTec.Module.Models.FieldSets.Field", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.SessionTopicCategory", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.ActivitySessionSessionTopics", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            // AdministrativeTime becomes read-only here, while limited staff and volunteers can
            // write and create it.
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.AdministrativeTime", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.CallReferralDestination", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.HUDAssignedCoCCode", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.IntermediateObjects.Staff_ASCategory", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            // The reverse of the usual entry: navigation stays on but read is off, so the type is
            // listed in navigation while its records cannot be read.
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.ClinicalNote", AllowRead = false, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            // The query and report types in this group are readable here without navigation and
            // cannot be changed.
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "LorveRel.Module.BusinessObjects.QueryDefinition", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "LorveRel.Module.BusinessObjects.CustomParameter", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "LorveRel.Module.BusinessObjects.ResultDefinitions", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "LorveRel.Module.BusinessObjects.SpreadsheetReport", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "LorveRel.Module.BusinessObjects.SpreadsheetReportParameter", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            // TrainingTime is read-only without navigation here; limited staff can write and
            // create it.
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.TrainingTime", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "LandaTec.Module.Models.FieldSets.AdditionalInfoFieldSet", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            // Like StaffRole below, this type is fully denied, overriding the read default.
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "MilaRix.Models.ConfigurationOptionsPersistent", AllowRead = false, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            readonlyPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Staffing.StaffRole", AllowRead = false, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });

            // Volunteer entries. Since the defaults deny everything, each line grants access;
            // Outreach, for example, gets read, write, create and navigate, with delete still off.
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.Outreach", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFields", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFieldsLookup1", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFieldsLookup3", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFieldsLookup4", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFieldsLookup5", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFieldsLookup6", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFieldsLookup9", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFieldsLookup10", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFieldsLookup11", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFieldsLookup13", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            // Unlike the neighbouring lookups, Lookup15 and Lookup22 let volunteers create
            // entries, though still not edit them.
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFieldsLookup15", AllowRead = true, AllowWrite = false, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFieldsLookup19", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFieldsLookup21", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFieldsLookup22", AllowRead = true, AllowWrite = false, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            // Volunteers can edit phones but not add them, while the address entry below allows
            // create.
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "OmegaPhones.Models.GenericPhone", AllowRead = true, AllowWrite = true, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "OmegaAddresses.Models.GenericAddress", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "OmegaAddresses.Models.GenericCity", AllowRead = true, AllowWrite = false, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "OmegaAddresses.Models.GenericState", AllowRead = true, AllowWrite = false, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "OmegaAddresses.Models.GenericCounty", AllowRead = true, AllowWrite = false, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "OmegaAddresses.Models.GenericCountry", AllowRead = true, AllowWrite = false, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            // One of two volunteer entries with delete on; the other is OutreachAudienceType.
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AdditionalFieldsInfo", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = true, AllowNavigate = true });
            // Listed even though the default already denies it, to give read access without
            // navigation.
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Staffing.Staff", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = false });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.AdministrativeTimeType", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.OutreachType", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.VolunteerTimeType", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            // Like VolunteerTime and NonWorkingTime, this gives volunteers read, write, create and
            // navigate without delete.
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.AdministrativeTime", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.OutreachAudienceType", AllowRead = true, AllowWrite = false, AllowCreate = true, AllowDelete = true, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AudienceType", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Generic.AudienceTypeCategory", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.VolunteerTime", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "LandaTec.Module.Models.FieldSets.AdditionalInfoFieldSet", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            // Navigate is on while read is off, so EventType has a navigation entry for volunteers
            // without readable records.
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "OmegaScheduler.Models.EventType", AllowRead = false, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.NonWorkingTime", AllowRead = true, AllowWrite = true, AllowCreate = true, AllowDelete = false, AllowNavigate = true });
            // NonWorkingTimeType is readable and navigable but not editable, matching the other
            // type lookups such as OutreachType.
            volunteerPermissions.Add(new DefaultPermissions() { ObjectType = "DALMERO.Module.Models.Activities.NonWorkingTimeType", AllowRead = true, AllowWrite = false, AllowCreate = false, AllowDelete = false, AllowNavigate = true });
        }
    }
}
