/*
 * Defines the answer lists used by HUD reporting fields and extends the persistent HUDObject with
 * save-time checks and fields for financial assistance, veteran details, demographics, pregnancy,
 * funding sources, exit reason and youth history. Every setter stores into its backing field
 * through XPO's SetPropertyValue, which records the change so the object is saved and bound
 * editors refresh. Three protected bool properties are evaluated by the XAF validation module on
 * save. Each one blocks the save when its summary answer is Yes but none of its detail answers is.
 * All public properties here are hidden from list and lookup views, so they appear only in detail
 * forms.
 */
using System;
using DevExpress.ExpressApp;
using DevExpress.Xpo;
using DevExpress.ExpressApp.DC;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.ConditionalAppearance;

namespace DALMERO.Module.Models.HUDObjects
{
    #region FinancialAssistance

    /// <summary>
    /// Members are numbered by position from 0, and XPO stores enum properties as those numbers by
    /// default. Inserting or reordering members therefore changes what already saved rows mean, so
    /// new answers belong at the end.
    /// </summary>
    public enum SexualOrientation { Heterosexual, Gay, Lesbian, Bisexual, Questioning, Other, ClientDoesntKnow, ClientRefusedToAnswer, DataUnavailable };

    /// <summary>
    /// Grades and degrees share one ordered list, and position gives each its stored number. For
    /// example, Nursery is 0, Elementary12thGrade is 12, College1styear is 13 and DataNotCollected
    /// is 25.
    /// </summary>
    public enum LastGradeCompleted { Nursery, Elementary1stGrade, Elementary2ndGrade, Elementary3rdGrade, Elementary4thGrade, Elementary5thGrade, Elementary6thGrade, Elementary7thGrade, Elementary8thGrade, Elementary9thGrade, Elementary10thGrade, Elementary11thGrade, Elementary12thGrade, College1styear, College2ndYear, College3rdYear, College4thYear, College5thYear, College6thYearormore, GraduateSchool, MasterDegree, SecondaryProgram, Associate, Bachelor, DoctroralDegree, DataNotCollected };

    /// <summary>
    /// The first member, CurrentlyAttendingSchool, has value 0, so it is what default(SchoolStatus)
    /// yields.
    /// </summary>
    public enum SchoolStatus { CurrentlyAttendingSchool, NotAttendedSinceEnteredHousingOrLostContact, GraduatedHighSchool, ObtainedGEDThroughCollegeProgram, ObtainedGED, DroppedOutOfSchool, DateNotCollected };

    /// <summary>
    /// Excellent is value 0 and DataNotCollected is 5. Code that compares health answers
    /// numerically depends on this order.
    /// </summary>
    public enum GeneralHealthStatus { Excellent, VeryGood, Good, Fair, Poor, DataNotCollected};

    /// <summary>
    /// Used by several questions below. Its first member, Yes, is value 0, so default(YesNo) is Yes
    /// rather than No or DateNotCollected. This is a separate type from the YesNoResponse and
    /// enumYesNo types that the validation checks read.
    /// </summary>
    public enum YesNo { Yes, No, DateNotCollected };

    /// <summary>
    /// Member names carry codes, but the stored values are positions. _1 through _31 are 0 to 30,
    /// _88 is 31 and _99 is 32, so (int)FundingSourcePriorToProject._88 gives 31, not 88. Both
    /// funding-source properties below use this list.
    /// </summary>
    public enum FundingSourcePriorToProject { _1, _2, _3, _4, _5, _6, _7, _8, _9, _10, _11, _12, _13, _14, _15, _16, _17, _18, _19, _20, _21, _22, _23, _24, _25, _26, _27, _28, _29, _30, _31, _88, _99 };

    /// <summary>
    /// Exit reasons are stored by position like the other lists, so Completedprogram is 0 and Death
    /// is 9.
    /// </summary>
    public enum ReasonForLeaving { Completedprogram, Voluntaryclientleftprogramincludingabandoned, Leftforhousingoppurtunitybeforecompletingprogram, NeededhigherLEVELOFCARE, NonCompliancewithrules, NonCompliancewithGrant, Non_projectSHELTER, Criminalactivity_DESTRUCTIONOFPROPERTY, Reacheddateunknown, Death, Otherunknown, Agencydecided_thatclientshouldNOTContinueInProject, Agencydecided_thatclientshouldNOTContinueInProject_GapInOutreachServices, Healthprevents, HousingunavailableDATENOTCOLLECTED };
    
    /// <summary>
    /// Three transition kinds, stored as 0, 1 and 2 in declaration order.
    /// </summary>
    public enum ProjectTransition { StandardRapidRehousing, homelessPreventionAssistance, RapidRehousingWithEmphasisRrre };

    /// <summary>
    /// Used for both the child welfare and the juvenile justice durations below, so a change here
    /// affects both. UnderOneYear is 0, and each whole year N from OneYear to TwentyFourYear has
    /// value N. MoreThenTwentyFourYear is 25 and DataNotCollected is 26.
    /// </summary>
    public enum NumberOfYearsInChildWelfare { UnderOneYear, OneYear, TwoYear, ThreeYear, FourYear, FiveYear, SixYear, SevenYear, EightYear, NineYear, TenYear, ElevenYear, TwelveYear, ThirteenYear, FourteenYear, FifteenYear, SixteenYear, SeventeenYear, EighteenYear, NineteenYear, TwentyYear, TwentyOneYear, TwentyTwoYear, TwentyThreeYear, TwentyFourYear, MoreThenTwentyFourYear, DataNotCollected };

    //Disposition
    public enum Disposition { PermanentSupportiveHousing, OtherProjecttypeSupportiveHousing, RapidReHousingProject, HomelessPreventionProject, PermanentHousingForHomelessPerson, HousingWithOtherPermanentHousingSupport, PermanentHousingWithoutSupport, TemporaryHousingForHomelessPerson, TemporaryHousingWithSupport, TemporaryHousingWithoutSupport, institutionalHousing, OtherHousing, Reunited, Others };
    #endregion

    public partial class HUDObject : BaseObject
    {
        /// <summary>
        /// On save, XAF's validation reads this property and reports the message if it is false.
        /// UsedProperties attaches the error to the FinancialResources editor rather than to this
        /// hidden property.
        /// </summary>
        [RuleFromBoolProperty("FinancialResourcesRule", DefaultContexts.Save, "Financial Resources selection is Yes, at least one Resource (below) must be set to Yes to continue.", UsedProperties = "FinancialResources")]
        protected bool FinancialResourcesCheck
        {
            get
            {
                // Passes whenever FinancialResources is anything but Yes. When it is Yes, at least
                // one of the sixteen Receiving properties must equal enumYesNo.Yes. Example:
                // FinancialResources = Yes with every source set to No returns false and stops the
                // save, while setting ReceivingSSI to Yes makes it true. A new income source must
                // be added to this expression before it can satisfy the rule.
                return
                    (this.FinancialResources != YesNoResponse.Yes) ||
                    ((this.FinancialResources == YesNoResponse.Yes) && (ReceivingEI == enumYesNo.Yes || ReceivingUI == enumYesNo.Yes || ReceivingSSI == enumYesNo.Yes || ReceivingSSDI == enumYesNo.Yes || ReceivingVAService == enumYesNo.Yes || ReceivingVANonService == enumYesNo.Yes || ReceivingWorkersCompensation == enumYesNo.Yes || ReceivingTANF == enumYesNo.Yes || ReceivingGA == enumYesNo.Yes || ReceivingRetirementIncomeFromSS == enumYesNo.Yes || ReceivingVeteransPension == enumYesNo.Yes || ReceivingPensionFromFormerJob == enumYesNo.Yes || ReceivingChildSupport == enumYesNo.Yes || ReceivingAlimonyOrOtherSpousalSupport == enumYesNo.Yes || ReceivingOtherSource == enumYesNo.Yes || ReceivingPrivateDisabilityInsurance==enumYesNo.Yes));
            }
               
        }

        /// <summary>
        /// Same pattern as the financial check, tied to the NonCashBenefit answer.
        /// </summary>
        [RuleFromBoolProperty("NonCashBenefitRule", DefaultContexts.Save, "Non-Cash Benefit selection is Yes, at least one Insurance (below) must be set to Yes to continue.", UsedProperties = "NonCashBenefit")]
        protected bool NonCashBenefitCheck
        {
            get
            {
                // True when NonCashBenefit is not Yes, or when any of the eight Receive...Benefit
                // fields is Yes. Example: NonCashBenefit = Yes with only ReceiveSection8Benefit =
                // Yes passes, but with all eight at No it fails and blocks the save.
                return
                    (this.NonCashBenefit != YesNoResponse.Yes) ||
                    ((this.NonCashBenefit == YesNoResponse.Yes) && (ReceiveSNAPBenefit == enumYesNo.Yes || ReceiveWICBenefit == enumYesNo.Yes || ReceiveTANFChildBenefit == enumYesNo.Yes || ReceiveOtherTANFBenefit == enumYesNo.Yes || ReceiveSection8Benefit == enumYesNo.Yes || ReceiveOtherSourceBenefit == enumYesNo.Yes || ReceiveTempRentalBenefit == enumYesNo.Yes || ReceiveTANFTransportBenefit == enumYesNo.Yes));
                                         
            }
        }

        /// <summary>
        /// Same pattern again, with the error shown on the CoveredByHealthInsurance editor.
        /// </summary>
        [RuleFromBoolProperty("CoveredByHealthInsuranceRule", DefaultContexts.Save, "Covered By Health Insurance selection is Yes, at least one Health Insurance (below) must be set to Yes to continue.", UsedProperties = "CoveredByHealthInsurance")]
        protected bool CoveredByHealthInsuranceCheck
        {
            get
            {
                // True when CoveredByHealthInsurance is not Yes, or when any of the ten
                // Receive...Insurance fields is Yes. Example: Yes with only
                // ReceiveMEDICAIDInsurance = Yes passes, and Yes with all ten at No fails.
                return
                    (this.CoveredByHealthInsurance != YesNoResponse.Yes) ||
                    ((this.CoveredByHealthInsurance == YesNoResponse.Yes) && (ReceiveMEDICAIDInsurance == enumYesNo.Yes || ReceiveMEDICAREInsurance == enumYesNo.Yes || ReceiveStateChildrensHealthInsurance == enumYesNo.Yes || ReceiveVAInsurance == enumYesNo.Yes || ReceiveEmployerInsurance == enumYesNo.Yes || ReceiveCOBRAInsurance == enumYesNo.Yes || ReceivePrivateInsurance == enumYesNo.Yes || ReceiveRyanWhiteInsurance == enumYesNo.Yes || ReceiveADAPInsurance == enumYesNo.Yes || ReceiveStateAdultsHealthInsurance == enumYesNo.Yes));

            }
        }

        #region veteran information

        /// <summary>
        /// Stored as a plain YesNo answer. No attribute here makes the theater, branch or discharge
        /// fields depend on it.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public YesNo ServedInATheaterOfOperations
        {
            get { return _ServedInATheaterOfOperations; }
            // SetPropertyValue compares the new value with the field, assigns it and raises the
            // change notification when it differs. That notification marks the object modified for
            // XPO and refreshes bound editors. Every setter in this class follows this pattern
            // with its own property name string, which must match the property for notifications
            // to reach the right editor.
            set { SetPropertyValue<YesNo>("ServedInATheaterOfOperations", ref _ServedInATheaterOfOperations, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public TheaterOfOperations TheaterOfOperations
        {
            get { return _TheaterOfOperations; }
            set { SetPropertyValue<TheaterOfOperations>("TheaterOfOperations", ref _TheaterOfOperations, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public BranchOfMilitary BranchOfMilitary
        {
            get { return _BranchOfMilitary; }
            set { SetPropertyValue<BranchOfMilitary>("BranchOfMilitary", ref _BranchOfMilitary, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public DischargeStatus DischargeStatus
        {
            get { return _DischargeStatus; }
            set { SetPropertyValue<DischargeStatus>("DischargeStatus", ref _DischargeStatus, value); }
        }
        #endregion

        /// <summary>
        /// Start and end dates are independent DateTime values, and no attribute here ties one to
        /// the other. default(DateTime) is DateTime.MinValue.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public DateTime StartDateOfFinancialAssistance
        {
            get { return _StartDateOfFinancialAssistance; }
            set { SetPropertyValue<DateTime>("StartDateOfFinancialAssistance", ref _StartDateOfFinancialAssistance, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public DateTime EndDateOfFinancialAssistance
        {
            get { return _EndDateOfFinancialAssistance; }
            set { SetPropertyValue<DateTime>("EndDateOfFinancialAssistance", ref _EndDateOfFinancialAssistance, value); }
        }

        /// <summary>
        /// The source and its Other variant are separate properties of different types, each saved
        /// on its own.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public FundingSource FinancialAssistanceFundingSource
        {
            get { return _FinancialAssistanceFundingSource; }
            set { SetPropertyValue<FundingSource>("FinancialAssistanceFundingSource", ref _FinancialAssistanceFundingSource, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public FundingSourceOther FinancialAssistanceFundingSourceOther
        {
            get { return _FinancialAssistanceFundingSourceOther; }
            set { SetPropertyValue<FundingSourceOther>("FinancialAssistanceFundingSourceOther", ref _FinancialAssistanceFundingSourceOther, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public FAServiceType FinancialAssistanceServiceType
        {
            get { return _FinancialAssistanceServiceType; }
            set { SetPropertyValue<FAServiceType>("FinancialAssistanceServiceType", ref _FinancialAssistanceServiceType, value); }
        }

        /// <summary>
        /// Stored as decimal, so currency amounts keep exact cents. No range or sign rule is
        /// attached here.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public decimal FinancialAssistanceAmount
        {
            get { return _FinancialAssistanceAmount; }
            set { SetPropertyValue<decimal>("FinancialAssistanceAmount", ref _FinancialAssistanceAmount, value); }
        }

        /// <summary>
        /// The property and its type share a name, and C# resolves which is meant from context.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public SexualOrientation SexualOrientation
        {
            get { return _SexualOrientation; }
            set { SetPropertyValue<SexualOrientation>("SexualOrientation", ref _SexualOrientation, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public LastGradeCompleted LastGradeCompleted
        {
            get { return _LastGradeCompleted; }
            set { SetPropertyValue<LastGradeCompleted>("LastGradeCompleted", ref _LastGradeCompleted, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public SchoolStatus SchoolStatus
        {
            get { return _SchoolStatus; }
            set { SetPropertyValue<SchoolStatus>("SchoolStatus", ref _SchoolStatus, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public GeneralHealthStatus GeneralHealthStatus
        {
            get { return _GeneralHealthStatus; }
            set { SetPropertyValue<GeneralHealthStatus>("GeneralHealthStatus", ref _GeneralHealthStatus, value); }
        }

        #region pregnancy
        /// <summary>
        /// ImmediatePostData makes the editor push the value to the object as soon as it changes.
        /// Criteria that read PregnancyStatus, such as the DueDate rule below, then see the new
        /// value without waiting for focus to leave.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [ImmediatePostData()]
        public YesNo PregnancyStatus
        {
            get { return _PregnancyStatus; }
            set { SetPropertyValue<YesNo>("PregnancyStatus", ref _PregnancyStatus, value); }
        }
        /// <summary>
        /// Required only while PregnancyStatus is Yes. With no context given, the rule runs on
        /// save, and a DueDate still at default(DateTime) counts as empty for the required check,
        /// so such a record cannot be saved until a date is entered.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [RuleRequiredField(TargetCriteria = "PregnancyStatus = 'Yes'")]
        public DateTime DueDate
        {
            get { return _DueDate; }
            set { SetPropertyValue<DateTime>("DueDate", ref _DueDate, value); }
        }
        #endregion

        #region Funding Source Prior to Project

        /// <summary>
        /// Values map through the positional numbering described on the enum, not through the
        /// digits in the member names.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public FundingSourcePriorToProject FundingSourcePriorToProject
        {
            get { return _FundingSourcePriorToProject; }
            set { SetPropertyValue<FundingSourcePriorToProject>("FundingSourcePriorToProject", ref _FundingSourcePriorToProject, value); }
        }
        #endregion

        #region Funding Source for Destination
        /// <summary>
        /// Uses the same list as the prior-to-project field, so identical codes store identical
        /// numbers in both columns.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public FundingSourcePriorToProject FundingSourceForDestination
        {
            get { return _FundingSourceForDestination; }
            set { SetPropertyValue<FundingSourcePriorToProject>("FundingSourceForDestination", ref _FundingSourceForDestination, value); }
        }
        #endregion

        #region Reason for leaving

        /// <summary>
        /// Stores one exit reason by its position in ReasonForLeaving.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public ReasonForLeaving ReasonForLeaving
        {
            get { return _ReasonForLeaving; }
            set { SetPropertyValue<ReasonForLeaving>("ReasonForLeaving", ref _ReasonForLeaving, value); }
        }
        /// <summary>
        /// These attributes still apply to ProjectTransition despite the blank line before the
        /// declaration.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]

        public ProjectTransition ProjectTransition
        {
            get { return _ProjectTransition; }
            set { SetPropertyValue<ProjectTransition>("ProjectTransition", ref _ProjectTransition, value); }
        }

        #endregion

        #region Youth - At Admission - Child Welfare

        /// <summary>
        /// Posted immediately, like PregnancyStatus, so the view refreshes as soon as the answer
        /// changes. No rule on the following years and months fields is declared here.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [ImmediatePostData()]
        public YesNo FormerlyAWardOfChildWelfare
        {

            get { return _FormerlyAWardOfChildWelfare; }
            set { SetPropertyValue<YesNo>("FormerlyAWardOfChildWelfare", ref _FormerlyAWardOfChildWelfare, value); }
        }

        /// <summary>
        /// Years and months are stored separately. A stay of two years and three months is TwoYear
        /// here plus the months field's own value.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
         public NumberOfYearsInChildWelfare NumberOfYearsInChildWelfare
        {
            get { return _NumberOfYearsInChildWelfare; }
            set { SetPropertyValue<NumberOfYearsInChildWelfare>("NumberOfYearsInChildWelfare", ref _NumberOfYearsInChildWelfare, value); }
        }
        
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumMonths NumberOfMonthsInChildWelfare
        {
            get { return _NumberOfMonthsInChildWelfare; }
            set { SetPropertyValue<enumMonths>("NumberOfMonthsInChildWelfare", ref _NumberOfMonthsInChildWelfare, value); }
        }

        #endregion

        #region Youth- At Admission - Juvenile Justice

        /// <summary>
        /// Mirrors the child welfare block: an immediately posted YesNo followed by separate years
        /// and months fields.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [ImmediatePostData()]
        public YesNo FormerlyAWardOfJuvenileJusticeSystem
        {

            get { return _FormerlyAWardOfJuvenileJusticeSystem; }
            set { SetPropertyValue<YesNo>("FormerlyAWardOfJuvenileJusticeSystem", ref _FormerlyAWardOfJuvenileJusticeSystem, value); }
        }

        /// <summary>
        /// Reuses the child welfare duration list, so juvenile justice years share its numbering;
        /// for example, ThreeYear is 3.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public NumberOfYearsInChildWelfare NumberOfYearsInJuvenileJusticeSystem
        {
            get { return _NumberOfYearsInJuvenileJusticeSystem; }
            set { SetPropertyValue<NumberOfYearsInChildWelfare>("NumberOfYearsInJuvenileJusticeSystem", ref _NumberOfYearsInJuvenileJusticeSystem, value); }
        }
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumMonths NumberOfMonthsInJuvenileJusticeSystem
        {
            get { return _NumberOfMonthsInJuvenileJusticeSystem; }
            set { SetPropertyValue<enumMonths>("NumberOfMonthsInJuvenileJusticeSystem", ref _NumberOfMonthsInJuvenileJusticeSystem, value); }
        }
        #endregion

        /// <summary>
        /// From here on, each issue is recorded twice, once for the youth and once for the family,
        /// as independent enumYesNo answers. No rule links a pair or requires either one.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo HouseholdDynamicsYouth
        {
            get { return _HouseholdDynamicsYouth; }
            set { SetPropertyValue<enumYesNo>("HouseholdDynamicsYouth", ref _HouseholdDynamicsYouth, value); }
        }
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo HouseholdDynamicsFamily
        {
            get { return _HouseholdDynamicsFamily; }
            set { SetPropertyValue<enumYesNo>("HouseholdDynamicsFamily", ref _HouseholdDynamicsFamily, value); }
        }
        /// <summary>
        /// These are Yes/No flags about sexual orientation as an issue. They are separate from the
        /// SexualOrientation property above, which stores the answer itself.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo SexualOrientationYouth
        {
            get { return _SexualOrientationYouth; }
            set { SetPropertyValue<enumYesNo>("SexualOrientationYouth", ref _SexualOrientationYouth, value); }
        }
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo SexualOrientationFamily
        {
            get { return _SexualOrientationFamily; }
            set { SetPropertyValue<enumYesNo>("SexualOrientationFamily", ref _SexualOrientationFamily, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo HousingIssuesYouth
        {
            get { return _HousingIssuesYouth; }
            set { SetPropertyValue<enumYesNo>("HousingIssuesYouth", ref _HousingIssuesYouth, value); }
        }
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo HousingIssuesFamily
        {
            get { return _HousingIssuesFamily; }
            set { SetPropertyValue<enumYesNo>("HousingIssuesFamily", ref _HousingIssuesFamily, value); }
        }
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo SchoolIssuesYouth
        {
            get { return _SchoolIssuesYouth; }
            set { SetPropertyValue<enumYesNo>("SchoolIssuesYouth", ref _SchoolIssuesYouth, value); }
        }
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo SchoolIssuesFamily
        {
            get { return _SchoolIssuesFamily; }
            set { SetPropertyValue<enumYesNo>("SchoolIssuesFamily", ref _SchoolIssuesFamily, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo UnemploymentYouth
        {
            get { return _UnemploymentYouth; }
            set { SetPropertyValue<enumYesNo>("UnemploymentYouth", ref _UnemploymentYouth, value); }
        }
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo UnemploymentFamily
        {
            get { return _UnemploymentFamily; }
            set { SetPropertyValue<enumYesNo>("UnemploymentFamily", ref _UnemploymentFamily, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo MentalHealthYouth
        {
            get { return _MentalHealthYouth; }
            set { SetPropertyValue<enumYesNo>("MentalHealthYouth", ref _MentalHealthYouth, value); }
        }
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo MentalHealthFamily
        {
            get { return _MentalHealthFamily; }
            set { SetPropertyValue<enumYesNo>("MentalHealthFamily", ref _MentalHealthFamily, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo HealthIssuesYouth
        {
            get { return _HealthIssuesYouth; }
            set { SetPropertyValue<enumYesNo>("HealthIssuesYouth", ref _HealthIssuesYouth, value); }
        }
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo HealthIssuesFamily
        {
            get { return _HealthIssuesFamily; }
            set { SetPropertyValue<enumYesNo>("HealthIssuesFamily", ref _HealthIssuesFamily, value); }
        }
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo PhysicalDisabilityYouth
        {
            get { return _PhysicalDisabilityYouth; }
            set { SetPropertyValue<enumYesNo>("PhysicalDisabilityYouth", ref _PhysicalDisabilityYouth, value); }
        }
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo PhysicalDisabilityFamily
        {
            get { return _PhysicalDisabilityFamily; }
            set { SetPropertyValue<enumYesNo>("PhysicalDisabilityFamily", ref _PhysicalDisabilityFamily, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo MentalDisabilityYouth
        {
            get { return _MentalDisabilityYouth; }
            set { SetPropertyValue<enumYesNo>("MentalDisabilityYouth", ref _MentalDisabilityYouth, value); }
        }
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo MentalDisabilityFamily
        {
            get { return _MentalDisabilityFamily; }
            set { SetPropertyValue<enumYesNo>("MentalDisabilityFamily", ref _MentalDisabilityFamily, value); }
        }

        /// <summary>
        /// Abuse and neglect follows the same youth/family pairing as the issues above.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo AbuseAndNeglectYouth
        {
            get { return _AbuseAndNeglectYouth; }
            set { SetPropertyValue<enumYesNo>("AbuseAndNeglectYouth", ref _AbuseAndNeglectYouth, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public enumYesNo AbuseAndNeglectFamily
        {
            get { return _AbuseAndNeglectFamily; }
            set { SetPropertyValue<enumYesNo>("AbuseAndNeglectFamily", ref _AbuseAndNeglectFamily, value); }
        }

        /// <summary>
        /// A single youth flag, following the same enumYesNo pattern with no rule attached.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo AlcoholOrDrugYouth
        {
            get { return _AlcoholOrDrugYouth; }
            set { SetPropertyValue<enumYesNo>("AlcoholOrDrugYouth", ref _AlcoholOrDrugYouth, value); }
        }
    }
}
