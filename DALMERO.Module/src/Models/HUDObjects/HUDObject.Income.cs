/*
 * Adds the income and non-cash benefit fields to the persistent HUDObject class. Each income
 * source is a group made of a yes/no flag, a monthly amount, and start and end dates. These are
 * kept in backing fields and written through the ref overload of SetPropertyValue, which keeps
 * XPO's change tracking in step. TotalMonthlyIncome reads every amount on demand and adds them up,
 * so the groups share no state beyond those fields and need no call order. The non-cash section
 * records NonCashBenefit and the SNAP flag, dates and reason, none of which enter the sum.
 */
using System;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Editors;
using DevExpress.Persistent.Validation;
using LandaTec.Module;
using OmegaSecurity;
using DevExpress.ExpressApp.ConditionalAppearance;
using OmegaScheduler;
using System.Drawing.Imaging;
using System.Xml.Serialization;
using System.Reflection;
using OmegaDrawing;

namespace DALMERO.Module.Models.HUDObjects
{
    public partial class HUDObject : BaseObject
    {
        #region SSDI Properties

        /// <summary>
        /// The setter passes _SSDIEndDate by ref. Each property here must pass its own field;
        /// otherwise the write lands in another property's storage while the notification names
        /// this one.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime SSDIEndDate
        {
            // Reads straight from the backing field, so a value set earlier in the same session is
            // returned before it has been saved.
            get
            {
                return _SSDIEndDate;
            }
            set
            {
                SetPropertyValue<DateTime>("SSDIEndDate", ref _SSDIEndDate, value);
            }
        }
        /// <summary>
        /// Each income source follows the same four-part pattern: a Receiving yes/no flag, a
        /// monthly Amount, a start Date, and an EndDate. All of these are hidden from list and
        /// lookup views, so they appear only in the detail view. New sources should keep this
        /// shape, and their Amount must also be added to TotalMonthlyIncome.
        /// </summary>
        enumYesNo _ReceivingVAService;
        /// <summary>
        /// Setting this to No leaves VAServiceAmount and both VA service dates as they were. No
        /// setter in this class clears or adjusts another field.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceivingVAService
        {
            get
            {
                return _ReceivingVAService;
            }
            set
            {
                // SetPropertyValue stores the value, marks the object as modified, and raises the
                // change notification. Assigning the backing field directly would skip all of
                // that.
                SetPropertyValue<enumYesNo>("ReceivingVAService", ref _ReceivingVAService, value);
            }
        }

        /// <summary>
        /// Amounts are not checked for sign here. A negative value is stored as entered and lowers
        /// TotalMonthlyIncome.
        /// </summary>
        decimal _VAServiceAmount;
        /// <summary>
        /// decimal keeps amounts such as 0.10 and 0.20 exact, so their sum is 0.30 rather than the
        /// nearest binary double.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public decimal VAServiceAmount
        {
            get
            {
                return _VAServiceAmount;
            }
            set
            {
                SetPropertyValue<decimal>("VAServiceAmount", ref _VAServiceAmount, value);
            }
        }

        /// <summary>
        /// DateTime is a value type, so an unset date holds DateTime.MinValue rather than null.
        /// Code that reads these dates must treat MinValue as "not entered".
        /// </summary>
        DateTime _VAServiceDate;
        /// <summary>
        /// The time of day is kept along with the date, and nothing here truncates it, so two
        /// entries on the same day can differ by hours.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime VAServiceDate
        {
            get
            {
                return _VAServiceDate;
            }
            set
            {
                SetPropertyValue<DateTime>("VAServiceDate", ref _VAServiceDate, value);
            }
        }
        /// <summary>
        /// The end date is not checked against the start date here, so an end date earlier than the
        /// start date is accepted.
        /// </summary>
        DateTime _VAServiceEndDate;
        /// <summary>
        /// XPO maps each public read/write property to a column of the same name. Renaming one of
        /// these properties points it at a different column from the one that holds the stored
        /// values.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime VAServiceEndDate
        {
            get
            {
                return _VAServiceEndDate;
            }
            set
            {
                SetPropertyValue<DateTime>("VAServiceEndDate", ref _VAServiceEndDate, value);
            }
        }
        /// <summary>
        /// The VA non-service group repeats the VA service layout with its own four fields. Its
        /// amount is a separate addend from VAServiceAmount, so a person with entries in both
        /// groups contributes both amounts.
        /// </summary>
        enumYesNo _ReceivingVANonService;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceivingVANonService
        {
            get
            {
                return _ReceivingVANonService;
            }
            set
            {
                SetPropertyValue<enumYesNo>("ReceivingVANonService", ref _ReceivingVANonService, value);
            }
        }

        /// <summary>
        /// Example: with VAServiceAmount 300 and VANonServiceAmount 120, these two terms add 420 to
        /// TotalMonthlyIncome.
        /// </summary>
        decimal _VANonServiceAmount;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public decimal VANonServiceAmount
        {
            get
            {
                return _VANonServiceAmount;
            }
            set
            {
                SetPropertyValue<decimal>("VANonServiceAmount", ref _VANonServiceAmount, value);
            }
        }

        /// <summary>
        /// Start date of the VA non-service group. Like every date here, it is only stored; no
        /// computation in this class reads it.
        /// </summary>
        DateTime _VANonServiceDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime VANonServiceDate
        {
            get
            {
                return _VANonServiceDate;
            }
            set
            {
                SetPropertyValue<DateTime>("VANonServiceDate", ref _VANonServiceDate, value);
            }
        }
        DateTime _VANonServiceEndDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime VANonServiceEndDate
        {
            get
            {
                return _VANonServiceEndDate;
            }
            set
            {
                SetPropertyValue<DateTime>("VANonServiceEndDate", ref _VANonServiceEndDate, value);
            }
        }
        /// <summary>
        /// Private disability insurance group. The flag, amount and dates are independent
        /// properties, so the amount can be set while the flag has never been answered.
        /// </summary>
        enumYesNo _ReceivingPrivateDisabilityInsurance;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceivingPrivateDisabilityInsurance
        {
            get
            {
                return _ReceivingPrivateDisabilityInsurance;
            }
            set
            {
                SetPropertyValue<enumYesNo>("ReceivingPrivateDisabilityInsurance", ref _ReceivingPrivateDisabilityInsurance, value);
            }
        }

        /// <summary>
        /// An amount entered with more than two decimal places, such as 10.005, is stored as given.
        /// Nothing here rounds it to cents before it enters the total.
        /// </summary>
        decimal _PrivateDisabilityInsuranceAmount;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public decimal PrivateDisabilityInsuranceAmount
        {
            get
            {
                return _PrivateDisabilityInsuranceAmount;
            }
            set
            {
                SetPropertyValue<decimal>("PrivateDisabilityInsuranceAmount", ref _PrivateDisabilityInsuranceAmount, value);
            }
        }

        DateTime _PrivateDisabilityInsuranceDate;
        /// <summary>
        /// A date chosen in the detail view and one set from code go through the same setter. Both
        /// mark the object as modified and are written when the owning session commits.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime PrivateDisabilityInsuranceDate
        {
            get
            {
                return _PrivateDisabilityInsuranceDate;
            }
            set
            {
                SetPropertyValue<DateTime>("PrivateDisabilityInsuranceDate", ref _PrivateDisabilityInsuranceDate, value);
            }
        }
        DateTime _PrivateDisabilityInsuranceEndDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime PrivateDisabilityInsuranceEndDate
        {
            get
            {
                return _PrivateDisabilityInsuranceEndDate;
            }
            set
            {
                SetPropertyValue<DateTime>("PrivateDisabilityInsuranceEndDate", ref _PrivateDisabilityInsuranceEndDate, value);
            }
        }
        /// <summary>
        /// Workers compensation group. Like every flag here, it is stored as entered and read by
        /// nothing in this class, so it affects neither the total nor the other three fields.
        /// </summary>
        enumYesNo _ReceivingWorkersCompensation;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceivingWorkersCompensation
        {
            get
            {
                return _ReceivingWorkersCompensation;
            }
            set
            {
                SetPropertyValue<enumYesNo>("ReceivingWorkersCompensation", ref _ReceivingWorkersCompensation, value);
            }
        }

        /// <summary>
        /// No conversion happens on the way into TotalMonthlyIncome, so this must already be a
        /// monthly figure. A weekly 100 entered as 100 adds 100, not about 433.
        /// </summary>
        decimal _WorkersCompensationAmount;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public decimal WorkersCompensationAmount
        {
            get
            {
                return _WorkersCompensationAmount;
            }
            set
            {
                SetPropertyValue<decimal>("WorkersCompensationAmount", ref _WorkersCompensationAmount, value);
            }
        }

        /// <summary>
        /// Start and end dates of a group are separate columns, so clearing the start leaves the
        /// end date in place.
        /// </summary>
        DateTime _WorkersCompensationDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime WorkersCompensationDate
        {
            get
            {
                return _WorkersCompensationDate;
            }
            set
            {
                SetPropertyValue<DateTime>("WorkersCompensationDate", ref _WorkersCompensationDate, value);
            }
        }
        DateTime _WorkersCompensationEndDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime WorkersCompensationEndDate
        {
            get
            {
                return _WorkersCompensationEndDate;
            }
            set
            {
                SetPropertyValue<DateTime>("WorkersCompensationEndDate", ref _WorkersCompensationEndDate, value);
            }
        }
        /// <summary>
        /// To take TANF out of the total, TANFAmount itself must go to 0. With a total of 900 that
        /// includes a TANFAmount of 150, setting ReceivingTANF to No still leaves 900; zeroing the
        /// amount gives 750.
        /// </summary>
        enumYesNo _ReceivingTANF;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceivingTANF
        {
            get
            {
                return _ReceivingTANF;
            }
            set
            {
                SetPropertyValue<enumYesNo>("ReceivingTANF", ref _ReceivingTANF, value);
            }
        }

        decimal _TANFAmount;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public decimal TANFAmount
        {
            get
            {
                return _TANFAmount;
            }
            set
            {
                SetPropertyValue<decimal>("TANFAmount", ref _TANFAmount, value);
            }
        }

        DateTime _TANFDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime TANFDate
        {
            get
            {
                return _TANFDate;
            }
            set
            {
                SetPropertyValue<DateTime>("TANFDate", ref _TANFDate, value);
            }
        }
        /// <summary>
        /// To clear an end date, set it back to DateTime.MinValue, which is what an unentered date
        /// already holds, so readers treat the two alike.
        /// </summary>
        DateTime _TANFEndDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime TANFEndDate
        {
            get
            {
                return _TANFEndDate;
            }
            set
            {
                SetPropertyValue<DateTime>("TANFEndDate", ref _TANFEndDate, value);
            }
        }
        /// <summary>
        /// GA group. TotalMonthlyIncome names GAAmount directly, so renaming that property also
        /// requires changing the sum, or the build fails.
        /// </summary>
        enumYesNo _ReceivingGA;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceivingGA
        {
            get
            {
                return _ReceivingGA;
            }
            set
            {
                SetPropertyValue<enumYesNo>("ReceivingGA", ref _ReceivingGA, value);
            }
        }

        /// <summary>
        /// As a non-nullable decimal, this cannot tell an amount of 0 apart from one that was never
        /// entered.
        /// </summary>
        decimal _GAAmount;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public decimal GAAmount
        {
            get
            {
                return _GAAmount;
            }
            set
            {
                SetPropertyValue<decimal>("GAAmount", ref _GAAmount, value);
            }
        }

        DateTime _GADate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime GADate
        {
            get
            {
                return _GADate;
            }
            set
            {
                SetPropertyValue<DateTime>("GADate", ref _GADate, value);
            }
        }
        DateTime _GAEndDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime GAEndDate
        {
            get
            {
                return _GAEndDate;
            }
            set
            {
                SetPropertyValue<DateTime>("GAEndDate", ref _GAEndDate, value);
            }
        }
        /// <summary>
        /// Retirement income from SS is its own group, separate from the SSI and SSDI amounts. Each
        /// of those is a separate addend, so one payment entered in two groups is counted twice.
        /// </summary>
        enumYesNo _ReceivingRetirementIncomeFromSS;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceivingRetirementIncomeFromSS
        {
            get
            {
                return _ReceivingRetirementIncomeFromSS;
            }
            set
            {
                SetPropertyValue<enumYesNo>("ReceivingRetirementIncomeFromSS", ref _ReceivingRetirementIncomeFromSS, value);
            }
        }

        decimal _RetirementIncomeFromSSAmount;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public decimal RetirementIncomeFromSSAmount
        {
            get
            {
                return _RetirementIncomeFromSSAmount;
            }
            set
            {
                SetPropertyValue<decimal>("RetirementIncomeFromSSAmount", ref _RetirementIncomeFromSSAmount, value);
            }
        }

        DateTime _RetirementIncomeFromSSDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime RetirementIncomeFromSSDate
        {
            get
            {
                return _RetirementIncomeFromSSDate;
            }
            set
            {
                SetPropertyValue<DateTime>("RetirementIncomeFromSSDate", ref _RetirementIncomeFromSSDate, value);
            }
        }
        DateTime _RetirementIncomeFromSSEndDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime RetirementIncomeFromSSEndDate
        {
            get
            {
                return _RetirementIncomeFromSSEndDate;
            }
            set
            {
                SetPropertyValue<DateTime>("RetirementIncomeFromSSEndDate", ref _RetirementIncomeFromSSEndDate, value);
            }
        }
        /// <summary>
        /// Dropping either visibility attribute from a member would show it as a column in list
        /// views or in lookup lists respectively, while the rest of the group stays hidden.
        /// </summary>
        enumYesNo _ReceivingVeteransPension;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceivingVeteransPension
        {
            get
            {
                return _ReceivingVeteransPension;
            }
            set
            {
                SetPropertyValue<enumYesNo>("ReceivingVeteransPension", ref _ReceivingVeteransPension, value);
            }
        }

        /// <summary>
        /// With VeteransPensionAmount 900 and every other amount at 0, TotalMonthlyIncome returns
        /// 900. Adding a RetirementIncomeFromSSAmount of 600 makes it 1500.
        /// </summary>
        decimal _VeteransPensionAmount;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public decimal VeteransPensionAmount
        {
            get
            {
                return _VeteransPensionAmount;
            }
            set
            {
                SetPropertyValue<decimal>("VeteransPensionAmount", ref _VeteransPensionAmount, value);
            }
        }

        DateTime _VeteransPensionDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime VeteransPensionDate
        {
            get
            {
                return _VeteransPensionDate;
            }
            set
            {
                SetPropertyValue<DateTime>("VeteransPensionDate", ref _VeteransPensionDate, value);
            }
        }
        DateTime _VeteransPensionEndDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime VeteransPensionEndDate
        {
            get
            {
                return _VeteransPensionEndDate;
            }
            set
            {
                SetPropertyValue<DateTime>("VeteransPensionEndDate", ref _VeteransPensionEndDate, value);
            }
        }
        /// <summary>
        /// Nothing in this class requires an amount when the flag is Yes, so a Yes with
        /// PensionFromFormerJobAmount left at 0 adds nothing to the total.
        /// </summary>
        enumYesNo _ReceivingPensionFromFormerJob;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceivingPensionFromFormerJob
        {
            get
            {
                return _ReceivingPensionFromFormerJob;
            }
            set
            {
                SetPropertyValue<enumYesNo>("ReceivingPensionFromFormerJob", ref _ReceivingPensionFromFormerJob, value);
            }
        }

        decimal _PensionFromFormerJobAmount;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public decimal PensionFromFormerJobAmount
        {
            get
            {
                return _PensionFromFormerJobAmount;
            }
            set
            {
                SetPropertyValue<decimal>("PensionFromFormerJobAmount", ref _PensionFromFormerJobAmount, value);
            }
        }

        DateTime _PensionFromFormerJobDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime PensionFromFormerJobDate
        {
            get
            {
                return _PensionFromFormerJobDate;
            }
            set
            {
                SetPropertyValue<DateTime>("PensionFromFormerJobDate", ref _PensionFromFormerJobDate, value);
            }
        }
        DateTime _PensionFromFormerJobEndDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime PensionFromFormerJobEndDate
        {
            get
            {
                return _PensionFromFormerJobEndDate;
            }
            set
            {
                SetPropertyValue<DateTime>("PensionFromFormerJobEndDate", ref _PensionFromFormerJobEndDate, value);
            }
        }
        enumYesNo _ReceivingChildSupport;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceivingChildSupport
        {
            get
            {
                return _ReceivingChildSupport;
            }
            set
            {
                SetPropertyValue<enumYesNo>("ReceivingChildSupport", ref _ReceivingChildSupport, value);
            }
        }

        /// <summary>
        /// ChildSupportAmount 200 and AlimonyOrOtherSpousalSupportAmount 250 together add 450 to
        /// TotalMonthlyIncome. The sum does not separate support received for a child from the
        /// rest.
        /// </summary>
        decimal _ChildSupportAmount;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public decimal ChildSupportAmount
        {
            get
            {
                return _ChildSupportAmount;
            }
            set
            {
                SetPropertyValue<decimal>("ChildSupportAmount", ref _ChildSupportAmount, value);
            }
        }

        DateTime _ChildSupportDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime ChildSupportDate
        {
            get
            {
                return _ChildSupportDate;
            }
            set
            {
                SetPropertyValue<DateTime>("ChildSupportDate", ref _ChildSupportDate, value);
            }
        }
        DateTime _ChildSupportEndDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime ChildSupportEndDate
        {
            get
            {
                return _ChildSupportEndDate;
            }
            set
            {
                SetPropertyValue<DateTime>("ChildSupportEndDate", ref _ChildSupportEndDate, value);
            }
        }
        enumYesNo _ReceivingAlimonyOrOtherSpousalSupport;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceivingAlimonyOrOtherSpousalSupport
        {
            get
            {
                return _ReceivingAlimonyOrOtherSpousalSupport;
            }
            set
            {
                SetPropertyValue<enumYesNo>("ReceivingAlimonyOrOtherSpousalSupport", ref _ReceivingAlimonyOrOtherSpousalSupport, value);
            }
        }

        decimal _AlimonyOrOtherSpousalSupportAmount;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public decimal AlimonyOrOtherSpousalSupportAmount
        {
            get
            {
                return _AlimonyOrOtherSpousalSupportAmount;
            }
            set
            {
                SetPropertyValue<decimal>("AlimonyOrOtherSpousalSupportAmount", ref _AlimonyOrOtherSpousalSupportAmount, value);
            }
        }

        DateTime _AlimonyOrOtherSpousalSupportDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime AlimonyOrOtherSpousalSupportDate
        {
            get
            {
                return _AlimonyOrOtherSpousalSupportDate;
            }
            set
            {
                SetPropertyValue<DateTime>("AlimonyOrOtherSpousalSupportDate", ref _AlimonyOrOtherSpousalSupportDate, value);
            }
        }
        DateTime _AlimonyOrOtherSpousalSupportEndDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime AlimonyOrOtherSpousalSupportEndDate
        {
            get
            {
                return _AlimonyOrOtherSpousalSupportEndDate;
            }
            set
            {
                SetPropertyValue<DateTime>("AlimonyOrOtherSpousalSupportEndDate", ref _AlimonyOrOtherSpousalSupportEndDate, value);
            }
        }
        /// <summary>
        /// The "other source" group is the only one with a free-text description alongside its
        /// flag, amount and dates.
        /// </summary>
        enumYesNo _ReceivingOtherSource;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceivingOtherSource
        {
            get
            {
                return _ReceivingOtherSource;
            }
            set
            {
                SetPropertyValue<enumYesNo>("ReceivingOtherSource", ref _ReceivingOtherSource, value);
            }
        }

        /// <summary>
        /// This amount is included in TotalMonthlyIncome like every other source amount.
        /// </summary>
        decimal _OtherSourceAmount;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public decimal OtherSourceAmount
        {
            get
            {
                return _OtherSourceAmount;
            }
            set
            {
                SetPropertyValue<decimal>("OtherSourceAmount", ref _OtherSourceAmount, value);
            }
        }
        /// <summary>
        /// This may be null or empty when no description has been entered. Readers should not
        /// assume it has text just because ReceivingOtherSource is Yes.
        /// </summary>
        string _OtherSourceDescription;
        /// <summary>
        /// With no Size attribute, this column gets XPO's default string length, which limits how
        /// long a saved description can be.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public string OtherSourceDescription
        {
            get
            {
                return _OtherSourceDescription;
            }
            set
            {
                SetPropertyValue<string>("OtherSourceDescription", ref _OtherSourceDescription, value);
            }
        }

        DateTime _OtherSourceDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime OtherSourceDate
        {
            get
            {
                return _OtherSourceDate;
            }
            set
            {
                SetPropertyValue<DateTime>("OtherSourceDate", ref _OtherSourceDate, value);
            }
        }
        DateTime _OtherSourceEndDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime OtherSourceEndDate
        {
            get
            {
                return _OtherSourceEndDate;
            }
            set
            {
                SetPropertyValue<DateTime>("OtherSourceEndDate", ref _OtherSourceEndDate, value);
            }
        }

        /// <summary>
        /// Computed on every read. It has no setter, so nothing assigns it and it always reflects
        /// the current amount fields. It adds up every amount field whether or not the matching
        /// Receiving flag is Yes and whatever its dates are, so an amount left on a source marked
        /// No still counts toward the total.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public decimal TotalMonthlyIncome
        {
            // Because it has only a getter, this property gets no column from XPO. No amount
            // setter raises a notification under this name, so a bound editor showing the total
            // refreshes only when the view reloads it.
            get
            {
                // This is a plain decimal sum in field order. For example, an earned income amount
                // of 500 plus a child support amount of 200, with all other amounts at zero, gives
                // 700. Unset amounts default to 0 and add nothing. A sum beyond decimal's range
                // throws OverflowException rather than wrapping. A new income source must be added
                // here by hand, or it is left out of the total.
                return this.EIAmount + this.UIAmount + this.SSIAmount + this.SSDIAmount
                + this.VAServiceAmount + this.VANonServiceAmount + this.PrivateDisabilityInsuranceAmount + this.WorkersCompensationAmount + this.TANFAmount + this.GAAmount
                    + this.RetirementIncomeFromSSAmount + this.VeteransPensionAmount + this.PensionFromFormerJobAmount + this.ChildSupportAmount + this.AlimonyOrOtherSpousalSupportAmount + this.OtherSourceAmount;
            }
        }
        #endregion

        /// <summary>
        /// Typed YesNoResponse rather than the enumYesNo used by the other flags in this class, so
        /// code that copies or compares flags across the two sections handles different types.
        /// </summary>
        YesNoResponse _NonCashBenefit;

        /// <summary>
        /// ImmediatePostData makes the editor write the new value into the object as soon as the
        /// user changes it, instead of waiting for focus to leave. Anything that depends on
        /// NonCashBenefit, such as appearance rules or other editors, then updates at once.
        /// </summary>
        [ImmediatePostData]
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse NonCashBenefit
        {
            get
            {
                return _NonCashBenefit;
            }
            set
            {
                // The string passed to SetPropertyValue must match the property name exactly.
                // Change notifications and modified-state tracking are keyed on that name, so a
                // mismatch leaves listeners updating the wrong member.
                SetPropertyValue<YesNoResponse>("NonCashBenefit", ref _NonCashBenefit, value);
            }
        }
        /// <summary>
        /// Non-cash benefits are recorded separately from the income sources. Nothing here has an
        /// amount, and none of it feeds TotalMonthlyIncome.
        /// </summary>
        enumYesNo _ReceiveSNAPBenefit;
        /// <summary>
        /// The name starts with Receive rather than Receiving, so a search for the income flags by
        /// that prefix misses it. Unlike NonCashBenefit, it has no ImmediatePostData, so a new
        /// value reaches the object only when the editor posts it. Nothing here links it to
        /// NonCashBenefit, so the two can disagree.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceiveSNAPBenefit
        {
            get
            {
                return _ReceiveSNAPBenefit;
            }
            set
            {
                SetPropertyValue<enumYesNo>("ReceiveSNAPBenefit", ref _ReceiveSNAPBenefit, value);
            }
        }

        /// <summary>
        /// Like the income dates, this holds DateTime.MinValue until a date is entered.
        /// </summary>
        DateTime _SNAPBenefitDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime SNAPBenefitDate
        {
            get
            {
                return _SNAPBenefitDate;
            }
            set
            {
                SetPropertyValue<DateTime>("SNAPBenefitDate", ref _SNAPBenefitDate, value);
            }
        }
        /// <summary>
        /// This is not compared with SNAPBenefitDate, so the order of the two dates is not enforced
        /// here.
        /// </summary>
        DateTime _SNAPBenefitEndDate;
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime SNAPBenefitEndDate
        {
            get
            {
                return _SNAPBenefitEndDate;
            }
            set
            {
                SetPropertyValue<DateTime>("SNAPBenefitEndDate", ref _SNAPBenefitEndDate, value);
            }
        }
        /// <summary>
        /// This is stored with the other SNAP fields, but nothing in this class ties whether it is
        /// set to the value of ReceiveSNAPBenefit.
        /// </summary>
        BenefitReason _SNAPBenefitReason;
        /// <summary>
        /// The value is stored and returned as given. The setter checks it neither against any
        /// particular BenefitReason nor against the SNAP dates.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public BenefitReason SNAPBenefitReason
        {
            get
            {
                return _SNAPBenefitReason;
            }
            set
            {
                SetPropertyValue<BenefitReason>("SNAPBenefitReason", ref _SNAPBenefitReason, value);
            }
        }
    }
}
