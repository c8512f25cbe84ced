/*
 * Holds program-wide settings as one persistent object: defaults for name format, HUD CoC code and
 * checklist, two day counts, several switches, and a list of external apps. Every property keeps
 * its value under the string passed to GetPropertyValue and SetPropertyValue, so that string must
 * stay equal to the property name. SetPropertyValue also marks the object changed and raises
 * change notification, so edits are saved with the session.
 */
using DevExpress.Xpo;
using MilaRix.Models;
using DALMERO.Module.Models.CheckLists;
using DALMERO.Module.Models.Enumerations;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.IntermediateObjects;

namespace DALMERO.Module.Models.Options
{
    /// <summary>
    /// The program's options; one row, read through ApplicationOptions.GetInstance.
    /// </summary>
    public class ProgramOptions : ApplicationOptions
    {
        public ProgramOptions(Session session) : base(session) { }

        public NameFormat NameFormat
        {
            get { return GetPropertyValue<NameFormat>("NameFormat"); }
            set { SetPropertyValue<NameFormat>("NameFormat", value); }
        }

        public HUDAssignedCoCCode DefaultHUDAssignedCoCCode
        {
            get { return GetPropertyValue<HUDAssignedCoCCode>("DefaultHUDAssignedCoCCode"); }
            set { SetPropertyValue<HUDAssignedCoCCode>("DefaultHUDAssignedCoCCode", value); }
        }

        public CheckList DefaultCheckList
        {
            get { return GetPropertyValue<CheckList>("DefaultCheckList"); }
            set { SetPropertyValue<CheckList>("DefaultCheckList", value); }
        }

        /// <summary>
        /// Reads as 0 until set, because GetPropertyValue gives the type's default for an unset
        /// value.
        /// </summary>
        public int FollowUpDays
        {
            get { return GetPropertyValue<int>("FollowUpDays"); }
            set { SetPropertyValue<int>("FollowUpDays", value); }
        }

        /// <summary>
        /// Same rule as FollowUpDays: an unset value reads as 0.
        /// </summary>
        public int DaysUntilNotesAreLocked
        {
            get { return GetPropertyValue<int>("DaysUntilNotesAreLocked"); }
            set { SetPropertyValue<int>("DaysUntilNotesAreLocked", value); }
        }

        /// <summary>
        /// Each bool below reads false until set.
        /// </summary>
        public bool DisableCopyStayToChildren
        {
            get { return GetPropertyValue<bool>("DisableCopyStayToChildren"); }
            set { SetPropertyValue<bool>("DisableCopyStayToChildren", value); }
        }

        public bool DefaultLoggedOnStaffToActivity
        {
            get { return GetPropertyValue<bool>("DefaultLoggedOnStaffToActivity"); }
            set { SetPropertyValue<bool>("DefaultLoggedOnStaffToActivity", value); }
        }

        public bool AllowOnlyOnePersonPerActivity
        {
            get { return GetPropertyValue<bool>("AllowOnlyOnePersonPerActivity"); }
            set { SetPropertyValue<bool>("AllowOnlyOnePersonPerActivity", value); }
        }

        public bool DisableAutomaticNewCall
        {
            get { return GetPropertyValue<bool>("DisableAutomaticNewCall"); }
            set { SetPropertyValue<bool>("DisableAutomaticNewCall", value); }
        }

        /// <summary>
        /// Aggregated makes each ProgramOptionsExternalApps row part of these options, so it is
        /// deleted along with them. The association name must equal the one on the
        /// ProgramOptionsExternalApps side for XPO to pair the two ends. There is no setter, so
        /// entries are added to or removed from the returned collection itself.
        /// </summary>
        [Association("ProgramOptionsExternalApps"), Aggregated]
        public XPCollection<ProgramOptionsExternalApps> ExternalApps
        {
            get { return GetCollection<ProgramOptionsExternalApps>("ExternalApps"); }
        }
    }
}
