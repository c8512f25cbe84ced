using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Validation;
using System.Collections.Generic;
using LandaTec.Module.Interfaces;
using System.ComponentModel;
using LandaTec.Module.Models.FieldSets;
using LandaTec.Module.Models.ResponseSets;
using MilaRix.Enumerations;
using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.Generic;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.ConditionalAppearance;
using DevExpress.Persistent.BaseImpl;
using MilaRix.Utils;
using DevExpress.ExpressApp.Utils;
using DevExpress.Data.Filtering;

namespace DALMERO.Module.Models.Stays
{
    /// <summary>
    /// Bed occupied by a client.
    /// </summary>
    [DefaultProperty("Bed")]
    public class StayBed : BaseObject
    {
        /// <summary>
        /// Bed occupied by a client.
        /// </summary>
        public StayBed(Session session) : base(session) { }

        /// <summary>
        /// Checks if a bed has any conflicting areas before saving.
        /// </summary>
        protected override void OnSaving()
        {
            // Base saving logic runs first, so a conflict found below aborts the save after the
            // base work rather than skipping it.
            base.OnSaving();

            #region Verifying this occupation does not intervene with another(s)
            // The whole overlap check is bypassed while conflicts are allowed; overlapping stays
            // for the same bed can then be saved.
            if (!ConflictChecker.AllowConflicts)
            {
                // A stay with no start day (MinValue) is never checked, so it can be saved
                // regardless of other stays on the bed.
                if (this.StartDay > DateTime.MinValue)
                {
                    // An open stay (no end day) is treated as running through today, or through its
                    // start day if that is later; e.g. started on the 1st and still open on the
                    // 10th, it covers 1st to 10th.
                    DateTime end = this.EndDay == DateTime.MinValue ? (this.StartDay > DateTime.Today ? this.StartDay.Date : DateTime.Today).AddDays(1) : this.EndDay;
                    List<CriteriaOperator> ops = new List<CriteriaOperator>();

                    // Strict comparisons: a stay starting on this stay's end day, or ending on its
                    // start day, is not a conflict, so back-to-back stays may share a changeover
                    // day.
                    ops.Add(new BinaryOperator("StartDay", end, BinaryOperatorType.Less));
                    // Other stays with no end day are open-ended and overlap anything that ends
                    // after they start.
                    ops.Add(new GroupOperator(GroupOperatorType.Or,
                        new BinaryOperator("EndDay", this.StartDay, BinaryOperatorType.Greater),
                        new NullOperator("EndDay")));
                    // Excludes this record so an edit to an existing stay does not conflict with
                    // itself.
                    ops.Add(new BinaryOperator("Oid", this.Oid, BinaryOperatorType.NotEqual));
                    // Only stays on the same bed are compared; a null Bed matches other stays
                    // without a bed.
                    ops.Add(new BinaryOperator("Bed", this.Bed));


                    // The query runs in the same session, so unsaved objects in that session can
                    // take part in the check.
                    XPCollection<StayBed> conflictingItems = new XPCollection<StayBed>(Session, new GroupOperator(GroupOperatorType.And, ops.ToArray()));

                    try
                    {
                        if (conflictingItems.Count > 0)
                        {
                            // Throwing here cancels the save; the message names the bed via its
                            // default display text.
                            throw new InvalidOperationException(String.Format(CaptionHelper.GetLocalizedText("Messages", "ConflictDetected"),
                                this.Bed));
                        }
                    }
                    finally
                    {
                        // The collection is disposed even when the conflict exception is thrown.
                        conflictingItems.Dispose();
                    }
                }
            }
            #endregion
        }

        /// <summary>
        /// Bed occupied by a client
        /// </summary>
        public Bed Bed
        {
            get { return (Bed)GetPropertyValue("Bed"); }
            set { SetPropertyValue<Bed>("Bed", value); }
        }
        /// <summary>
        /// First day for the client in this bed.
        /// </summary>
        public DateTime StartDay
        {
            // Convert.ToDateTime turns a null stored value into DateTime.MinValue, which the
            // overlap check reads as "not set".
            get { return Convert.ToDateTime(GetPropertyValue("StartDay")); }
            set { SetPropertyValue<DateTime>("StartDay", value); }
        }
        /// <summary>
        /// Last day the client slept in this bed.
        /// </summary>
        public DateTime EndDay
        {
            // A null stored end day reads as MinValue, meaning the stay is still open.
            get { return Convert.ToDateTime(GetPropertyValue("EndDay")); }
            set { SetPropertyValue<DateTime>("EndDay", value); }
        }

        Stay stay;
        /// <summary>
        /// Stay this bed reservation is part of.
        /// </summary>
        [Association("Stay-StayBed", typeof(Stay))]
        public Stay Stay
        {
            get { return stay; }
            set { SetPropertyValue("Stay", ref stay, value); }
        }
    }
}
