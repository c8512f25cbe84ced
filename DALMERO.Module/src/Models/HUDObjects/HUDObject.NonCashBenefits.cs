/*
 * Holds the non-cash benefit and health-insurance answers of the persistent HUDObject. Each
 * benefit is a group of four properties: a yes/no receipt flag, a start date, an end date and a
 * BenefitReason. The insurance groups follow a single CoveredByHealthInsurance answer. Every
 * setter goes through XPO's SetPropertyValue, which writes the backing field and raises the
 * object's change notification only when the new value differs, so the session tracks the edit and
 * bound editors refresh. No property reads or checks another, so the groups share no state and can
 * be set in any order.
 */
using System;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Xpo;
using DevExpress.ExpressApp.ConditionalAppearance;

namespace DALMERO.Module.Models.HUDObjects {
    public partial class HUDObject {
        /// <summary>
        /// Hiding a property from list and lookup list views keeps it out of grids and lookup
        /// pickers. The value is still persisted and appears in the detail view. The same pair of
        /// attributes is repeated on every property below.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public enumYesNo ReceiveWICBenefit {
            // Returns the backing field unchanged. A flag that was never set reads as the enum
            // member whose value is zero, whichever member that is.
            get { return _ReceiveWICBenefit; }
            // The string passed must match the property name exactly, because XPO raises the
            // change notification under that name. If the property is renamed and the string is
            // left stale, editors bound to the property stop refreshing. When the new value equals
            // the old one, SetPropertyValue changes nothing and raises nothing.
            set { SetPropertyValue("ReceiveWICBenefit", ref _ReceiveWICBenefit, value); }
        }
        /// <summary>
        /// DateTime is a value type, so a start date that was never entered reads as
        /// DateTime.MinValue rather than null. Code that needs to detect "no date" must compare
        /// against that value.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime WICBenefitDate {
            get { return _WICBenefitDate; }
            set { SetPropertyValue("WICBenefitDate", ref _WICBenefitDate, value); }
        }
        /// <summary>
        /// Nothing checks this end date against WICBenefitDate. An end date earlier than the start
        /// date is stored as given.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime WICBenefitEndDate {
            get { return _WICBenefitEndDate; }
            set { SetPropertyValue("WICBenefitEndDate", ref _WICBenefitEndDate, value); }
        }
        /// <summary>
        /// The reason is stored independently of ReceiveWICBenefit. A reason can remain set while
        /// the flag says no, and clearing the flag does not reset it.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public BenefitReason WICBenefitReason {
            get { return _WICBenefitReason; }
            set { SetPropertyValue("WICBenefitReason", ref _WICBenefitReason, value); }
        }

        /// <summary>
        /// The TANF child benefit group repeats the WIC shape: flag, start date, end date, reason.
        /// When a benefit is added, all four properties should be copied together, each with its
        /// own backing field and its own name string in SetPropertyValue.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public enumYesNo ReceiveTANFChildBenefit {
            get { return _ReceiveTANFChildBenefit; }
            set { SetPropertyValue("ReceiveTANFChildBenefit", ref _ReceiveTANFChildBenefit, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime TANFChildBenefitDate {
            // A copy-pasted setter that still names a property from another group would notify
            // under that other property while writing this field. Each name string should be
            // checked against its property.
            get { return _TANFChildBenefitDate; }
            set { SetPropertyValue("TANFChildBenefitDate", ref _TANFChildBenefitDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime TANFChildBenefitEndDate {
            get { return _TANFChildBenefitEndDate; }
            set { SetPropertyValue("TANFChildBenefitEndDate", ref _TANFChildBenefitEndDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public BenefitReason TANFChildBenefitReason {
            get { return _TANFChildBenefitReason; }
            set { SetPropertyValue("TANFChildBenefitReason", ref _TANFChildBenefitReason, value); }
        }

        /// <summary>
        /// The TANF transport group has the same four-property shape. Its dates and reason are not
        /// cleared or validated when the flag changes.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public enumYesNo ReceiveTANFTransportBenefit {
            get { return _ReceiveTANFTransportBenefit; }
            set { SetPropertyValue("ReceiveTANFTransportBenefit", ref _ReceiveTANFTransportBenefit, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime TANFTransportBenefitDate {
            get { return _TANFTransportBenefitDate; }
            set { SetPropertyValue("TANFTransportBenefitDate", ref _TANFTransportBenefitDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime TANFTransportBenefitEndDate {
            // As in every group, start and end are separate fields with no ordering rule, so a
            // period can be open-ended by leaving this at its default value.
            get { return _TANFTransportBenefitEndDate; }
            set { SetPropertyValue("TANFTransportBenefitEndDate", ref _TANFTransportBenefitEndDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public BenefitReason TANFTransportBenefitReason {
            get { return _TANFTransportBenefitReason; }
            set { SetPropertyValue("TANFTransportBenefitReason", ref _TANFTransportBenefitReason, value); }
        }

        /// <summary>
        /// The other-TANF group has the same shape. It is separate from the other-source group
        /// further down and shares no fields with it.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public enumYesNo ReceiveOtherTANFBenefit {
            get { return _ReceiveOtherTANFBenefit; }
            set { SetPropertyValue("ReceiveOtherTANFBenefit", ref _ReceiveOtherTANFBenefit, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime OtherTANFBenefitDate {
            get { return _OtherTANFBenefitDate; }
            set { SetPropertyValue("OtherTANFBenefitDate", ref _OtherTANFBenefitDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime OtherTANFBenefitEndDate {
            get { return _OtherTANFBenefitEndDate; }
            set { SetPropertyValue("OtherTANFBenefitEndDate", ref _OtherTANFBenefitEndDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public BenefitReason OtherTANFBenefitReason {
            get { return _OtherTANFBenefitReason; }
            set { SetPropertyValue("OtherTANFBenefitReason", ref _OtherTANFBenefitReason, value); }
        }

        /// <summary>
        /// The Section8 group has the same four-property shape and the same independence between
        /// its flag, dates and reason.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public enumYesNo ReceiveSection8Benefit {
            get { return _ReceiveSection8Benefit; }
            set { SetPropertyValue("ReceiveSection8Benefit", ref _ReceiveSection8Benefit, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime Section8BenefitDate {
            get { return _Section8BenefitDate; }
            set { SetPropertyValue("Section8BenefitDate", ref _Section8BenefitDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime Section8BenefitEndDate {
            get { return _Section8BenefitEndDate; }
            set { SetPropertyValue("Section8BenefitEndDate", ref _Section8BenefitEndDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public BenefitReason Section8BenefitReason {
            get { return _Section8BenefitReason; }
            set { SetPropertyValue("Section8BenefitReason", ref _Section8BenefitReason, value); }
        }

        /// <summary>
        /// The other-source group keeps a flag, dates and reason like the groups above. The
        /// source's name is held separately in OtherNonCashBenefitSource below.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public enumYesNo ReceiveOtherSourceBenefit {
            get { return _ReceiveOtherSourceBenefit; }
            set { SetPropertyValue("ReceiveOtherSourceBenefit", ref _ReceiveOtherSourceBenefit, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime OtherSourceBenefitDate {
            get { return _OtherSourceBenefitDate; }
            set { SetPropertyValue("OtherSourceBenefitDate", ref _OtherSourceBenefitDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime OtherSourceBenefitEndDate {
            get { return _OtherSourceBenefitEndDate; }
            set { SetPropertyValue("OtherSourceBenefitEndDate", ref _OtherSourceBenefitEndDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public BenefitReason OtherSourceBenefitReason {
            get { return _OtherSourceBenefitReason; }
            set { SetPropertyValue("OtherSourceBenefitReason", ref _OtherSourceBenefitReason, value); }
        }

        /// <summary>
        /// This free-text property is also hidden in the detail view, unlike every other property
        /// here. Default views therefore never show it, though it is still persisted and can be set
        /// from code or surfaced through the application model.
        /// </summary>
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public string OtherNonCashBenefitSource {
            get { return _OtherNonCashBenefitSource; }
            // For a string, SetPropertyValue compares by value. Assigning an equal string raises
            // no change, while assigning null over an empty string does.
            set { SetPropertyValue("OtherNonCashBenefitSource", ref _OtherNonCashBenefitSource, value); }
        }
        /// <summary>
        /// The blank line below does not detach these attributes. They still apply to
        /// ReceiveTempRentalBenefit.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]

        public enumYesNo ReceiveTempRentalBenefit {
            get { return _ReceiveTempRentalBenefit; }
            set { SetPropertyValue("ReceiveTempRentalBenefit", ref _ReceiveTempRentalBenefit, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime TempRentalBenefitDate {
            // The temporary rental group has the same shape. Its start date also defaults to
            // DateTime.MinValue when untouched.
            get { return _TempRentalBenefitDate; }
            set { SetPropertyValue("TempRentalBenefitDate", ref _TempRentalBenefitDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime TempRentalBenefitEndDate {
            get { return _TempRentalBenefitEndDate; }
            set { SetPropertyValue("TempRentalBenefitEndDate", ref _TempRentalBenefitEndDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public BenefitReason TempRentalBenefitReason {
            get { return _TempRentalBenefitReason; }
            set { SetPropertyValue("TempRentalBenefitReason", ref _TempRentalBenefitReason, value); }
        }

        /// <summary>
        /// ImmediatePostData makes XAF write the editor's value to the object as soon as the user
        /// changes it, rather than when focus leaves the field. Appearance rules or controllers
        /// that depend on this answer can then react at once. This answer is typed YesNoResponse,
        /// while the per-benefit flags use enumYesNo. C# gives no implicit conversion between two
        /// enum types, so the two cannot be assigned to each other without a cast.
        /// </summary>
        [ImmediatePostData]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public YesNoResponse CoveredByHealthInsurance {
            // Nothing in this getter or setter touches the insurance groups below. Setting this to
            // no leaves their flags, dates and reasons as they were.
            get { return _CoveredByHealthInsurance; }
            set { SetPropertyValue("CoveredByHealthInsurance", ref _CoveredByHealthInsurance, value); }
        }
        /// <summary>
        /// The first insurance group uses the same four-property shape as the benefit groups: an
        /// enumYesNo flag, start and end dates, and a BenefitReason.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public enumYesNo ReceiveMEDICAIDInsurance {
            get { return _ReceiveMEDICAIDInsurance; }
            set { SetPropertyValue("ReceiveMEDICAIDInsurance", ref _ReceiveMEDICAIDInsurance, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime MEDICAIDInsuranceDate {
            get { return _MEDICAIDInsuranceDate; }
            set { SetPropertyValue("MEDICAIDInsuranceDate", ref _MEDICAIDInsuranceDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime MEDICAIDInsuranceEndDate {
            // An end date left at DateTime.MinValue and a real end date are told apart only by
            // comparing against that value. No nullable type marks the difference.
            get { return _MEDICAIDInsuranceEndDate; }
            set { SetPropertyValue("MEDICAIDInsuranceEndDate", ref _MEDICAIDInsuranceEndDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public BenefitReason MEDICAIDInsuranceReason {
            get { return _MEDICAIDInsuranceReason; }
            set { SetPropertyValue("MEDICAIDInsuranceReason", ref _MEDICAIDInsuranceReason, value); }
        }
        /// <summary>
        /// The Medicare group has the same shape and the same lack of cross-checks between flag,
        /// dates and reason.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public enumYesNo ReceiveMEDICAREInsurance {
            get { return _ReceiveMEDICAREInsurance; }
            set { SetPropertyValue("ReceiveMEDICAREInsurance", ref _ReceiveMEDICAREInsurance, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime MEDICAREInsuranceDate {
            get { return _MEDICAREInsuranceDate; }
            set { SetPropertyValue("MEDICAREInsuranceDate", ref _MEDICAREInsuranceDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime MEDICAREInsuranceEndDate {
            get { return _MEDICAREInsuranceEndDate; }
            set { SetPropertyValue("MEDICAREInsuranceEndDate", ref _MEDICAREInsuranceEndDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public BenefitReason MEDICAREInsuranceReason {
            get { return _MEDICAREInsuranceReason; }
            set { SetPropertyValue("MEDICAREInsuranceReason", ref _MEDICAREInsuranceReason, value); }
        }
        /// <summary>
        /// The state children's health insurance group follows the same pattern. Its long property
        /// names appear twice in each setter, once as the identifier and once as the string, and
        /// both must change together.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public enumYesNo ReceiveStateChildrensHealthInsurance {
            get { return _ReceiveStateChildrensHealthInsurance; }
            set { SetPropertyValue("ReceiveStateChildrensHealthInsurance", ref _ReceiveStateChildrensHealthInsurance, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime StateChildrensHealthInsuranceDate {
            get { return _StateChildrensHealthInsuranceDate; }
            set { SetPropertyValue("StateChildrensHealthInsuranceDate", ref _StateChildrensHealthInsuranceDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime StateChildrensHealthInsuranceEndDate {
            get { return _StateChildrensHealthInsuranceEndDate; }
            set { SetPropertyValue("StateChildrensHealthInsuranceEndDate", ref _StateChildrensHealthInsuranceEndDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public BenefitReason StateChildrensHealthInsuranceReason {
            get { return _StateChildrensHealthInsuranceReason; }
            set { SetPropertyValue("StateChildrensHealthInsuranceReason", ref _StateChildrensHealthInsuranceReason, value); }
        }
        /// <summary>
        /// The VA group has the same four-property shape. Its fields are independent of every other
        /// group.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public enumYesNo ReceiveVAInsurance {
            get { return _ReceiveVAInsurance; }
            set { SetPropertyValue("ReceiveVAInsurance", ref _ReceiveVAInsurance, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime VAInsuranceDate {
            get { return _VAInsuranceDate; }
            set { SetPropertyValue("VAInsuranceDate", ref _VAInsuranceDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime VAInsuranceEndDate {
            get { return _VAInsuranceEndDate; }
            set { SetPropertyValue("VAInsuranceEndDate", ref _VAInsuranceEndDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public BenefitReason VAInsuranceReason {
            get { return _VAInsuranceReason; }
            set { SetPropertyValue("VAInsuranceReason", ref _VAInsuranceReason, value); }
        }
        /// <summary>
        /// The employer group has the same shape. As in every other group, nothing requires dates
        /// or a reason when the flag is set.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public enumYesNo ReceiveEmployerInsurance {
            get { return _ReceiveEmployerInsurance; }
            set { SetPropertyValue("ReceiveEmployerInsurance", ref _ReceiveEmployerInsurance, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime EmployerInsuranceDate {
            get { return _EmployerInsuranceDate; }
            set { SetPropertyValue("EmployerInsuranceDate", ref _EmployerInsuranceDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime EmployerInsuranceEndDate {
            get { return _EmployerInsuranceEndDate; }
            set { SetPropertyValue("EmployerInsuranceEndDate", ref _EmployerInsuranceEndDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public BenefitReason EmployerInsuranceReason {
            get { return _EmployerInsuranceReason; }
            set { SetPropertyValue("EmployerInsuranceReason", ref _EmployerInsuranceReason, value); }
        }
        /// <summary>
        /// The COBRA group is the last group and has the same shape. Its end date is independent of
        /// both its start date and its flag.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public enumYesNo ReceiveCOBRAInsurance {
            get { return _ReceiveCOBRAInsurance; }
            set { SetPropertyValue("ReceiveCOBRAInsurance", ref _ReceiveCOBRAInsurance, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime COBRAInsuranceDate {
            get { return _COBRAInsuranceDate; }
            set { SetPropertyValue("COBRAInsuranceDate", ref _COBRAInsuranceDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime COBRAInsuranceEndDate {
            get { return _COBRAInsuranceEndDate; }
            set { SetPropertyValue("COBRAInsuranceEndDate", ref _COBRAInsuranceEndDate, value); }
        }
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public BenefitReason COBRAInsuranceReason {
            get { return _COBRAInsuranceReason; }
            set { SetPropertyValue("COBRAInsuranceReason", ref _COBRAInsuranceReason, value); }
        }
    }
}
