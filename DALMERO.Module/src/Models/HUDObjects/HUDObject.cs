/*
 * Holds one persistent record of a client's identity, demographics, income, benefits, insurance,
 * disability, homelessness, veteran and exit answers, with a backing field for each answer.
 * Appearance rules on the class make groups of follow-up fields read-only in the editor until
 * their controlling answer allows them. When a new record is created, it is stamped with the staff
 * member who matches the logged-in user and with the configured default CoC code. Later, setting
 * the collection type or choosing a stay runs OnChanged, which copies dates, living situations and
 * person details from the stay into fields that are still empty or at their default value.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.ConditionalAppearance;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.Stays;
using MilaRix.Models;

namespace DALMERO.Module.Models.HUDObjects
{
	// Each Appearance rule sets Enabled = false on its TargetItems while its Criteria is true. For
	// example, ResidentialMoveInDate stays read-only until ResidentialMoveInDateInPermanentHousing
	// is 'Yes', and DueDate stays read-only until PregnancyStatus is 'Yes'. The health insurance
	// rule tests two values, so its fields open when the answer is either 'Yes' or 'No'. The
	// criteria name enum members as text and TargetItems names properties as text, so both must
	// keep matching the real member and property names.
	[Appearance("MoveInDate", Criteria = "ResidentialMoveInDateInPermanentHousing != 'Yes'",
	AppearanceItemType = "ViewItem", Enabled = false, TargetItems = "ResidentialMoveInDate")]

	[Appearance("IncomeSource", Criteria = "FinancialResources != 'Yes'",
	AppearanceItemType = "ViewItem", Enabled = false, TargetItems = "ReceivingEI,EIAmount,EIDate,EIEndDate,ReceivingUI,UIAmount,UIDate,UIEndDate,ReceivingSSI,SSIAmount,SSIDate,SSIEndDate,ReceivingSSDI,SSDIAmount,SSDIDate,SSDIEndDate,ReceivingVAService,VAServiceAmount,VAServiceDate,VAServiceEndDate,ReceivingVANonService,VANonServiceAmount,VANonServiceDate,VAServiceEndDate,ReceivingPrivateDisabilityInsurance,PrivateDisabilityInsuranceAmount,PrivateDisabilityInsuranceDate,PrivateDisabilityInsuranceEndDate,ReceivingWorkersCompensation,WorkersCompensationAmount,WorkersCompensationDate,WorkersCompensationEndDate,ReceivingTANF,TANFAmount,TANFDate,TANFEndDate,ReceivingGA,GAAmount,GADate,VANonServiceEndDate,ReceivingRetirementIncomeFromSS,RetirementIncomeFromSSAmount,RetirementIncomeFromSSDate,GAEndDate,ReceivingVeteransPension,VeteransPensionAmount,VeteransPensionDate,RetirementIncomeFromSSEndDate,ReceivingPensionFromFormerJob,PensionFromFormerJobAmount,PensionFromFormerJobDate,VeteransPensionEndDate,ReceivingChildSupport,ChildSupportAmount,ChildSupportDate,PensionFromFormerJobEndDate,ReceivingAlimonyOrOtherSpousalSupport,AlimonyOrOtherSpousalSupportAmount,AlimonyOrOtherSpousalSupportDate,ChildSupportEndDate,ReceivingOtherSource,OtherSourceDescription,OtherSourceAmount,OtherSourceDate,AlimonyOrOtherSpousalSupportEndDate,OtherSourceEndDate,ReceivingCaption,AmountCaption,StartDateCaption,EndDateCaption")]

	[Appearance("Pregnancy", Criteria = "PregnancyStatus != 'Yes'",
	AppearanceItemType = "ViewItem", Enabled = false, TargetItems = "DueDate")]

	[Appearance("EnteredFromHomelessDate", Criteria = "EnteringFromStreetsESorSH != 'Yes'",
	AppearanceItemType = "ViewItem", Enabled = false, TargetItems = "ApproximateDateStarted")]

	[Appearance("HousingAssessmentDispositionAppearance", Criteria = "HousingAssessmentDisposition != 'Other'",
	AppearanceItemType = "ViewItem", Enabled = false, TargetItems = "HousingAssessmentDispositionOther")]

	[Appearance("HealthInsurance", Criteria = "CoveredByHealthInsurance != 'Yes' && CoveredByHealthInsurance != 'No'",
	AppearanceItemType = "ViewItem", Enabled = false, TargetItems = "ReceiveMEDICAIDInsurance,MEDICAIDInsuranceDate,MEDICAIDInsuranceEndDate,MEDICAIDInsuranceReason,ReceiveMEDICAREInsurance,MEDICAREInsuranceDate,MEDICAREInsuranceEndDate,MEDICAREInsuranceReason,ReceiveStateChildrensHealthInsurance,StateChildrensHealthInsuranceDate,StateChildrensHealthInsuranceEndDate,StateChildrensHealthInsuranceReason,ReceiveVAInsurance,VAInsuranceDate,VAInsuranceEndDate,VAInsuranceReason,ReceiveEmployerInsurance,EmployerInsuranceDate,EmployerInsuranceEndDate,EmployerInsuranceReason,ReceiveCOBRAInsurance,COBRAInsuranceDate,COBRAInsuranceEndDate,COBRAInsuranceReason,ReceiveStateAdultsHealthInsurance,StateAdultsHealthInsuranceDate,StateAdultsHealthInsuranceEndDate,StateAdultsHealthInsuranceReason,ReceivePrivateInsurance,PrivateInsuranceDate,PrivateInsuranceEndDate,PrivateInsuranceReason")]

	[Appearance("OtherResidence", Criteria = "ResidencePriorToProjectEntry != 'Other'",
	AppearanceItemType = "ViewItem", Enabled = false, TargetItems = "OtherResidencePriorToProjectEntry")]

	[VisibleInReports(true)]
	[Appearance("VeteranInformation", Criteria = "VeteranStatus != 'Yes'",
	AppearanceItemType = "ViewItem", Enabled = false, TargetItems = "YearEnteredMilitaryService,YearSeparatedFromMilitaryService,ServedInATheaterOfOperations,TheaterOfOperations,BranchOfMilitary,DischargeStatus")]

	[Appearance("MultipleRaceAppearance", Criteria = "Race != 'MultipleRaces'",
	AppearanceItemType = "ViewItem", Enabled = false, TargetItems = "MultipleRaceSelection")]

	[Appearance("NonCashBenefits", Criteria = "NonCashBenefit != 'Yes'",
	AppearanceItemType = "ViewItem", Enabled = false, TargetItems = "OtherNonCashBenefitSource,ReceiveSNAPBenefit,SNAPBenefitDate,SNAPBenefitEndDate,SNAPBenefitReason,ReceiveWICBenefit,WICBenefitDate,WICBenefitEndDate,WICBenefitReason,ReceiveTANFChildBenefit,TANFChildBenefitDate,TANFChildBenefitEndDate,TANFChildBenefitReason,ReceiveTANFTransportBenefit,TANFTransportBenefitDate,TANFTransportBenefitEndDate,TANFTransportBenefitReason,ReceiveOtherTANFBenefit,OtherTANFBenefitDate,OtherTANFBenefitEndDate,OtherTANFBenefitReason,ReceiveSection8Benefit,Section8BenefitDate,Section8BenefitEndDate,Section8BenefitReason,ReceiveOtherSourceBenefit,OtherSourceBenefitDate,OtherSourceBenefitEndDate,OtherSourceBenefitReason,ReceiveTempRentalBenefit,TempRentalBenefitDate,TempRentalBenefitEndDate,TempRentalBenefitReason")]

	[Appearance("ChildWelfare", Criteria = "FormerlyAWardOfChildWelfare != 'Yes'",
	AppearanceItemType = "ViewItem", Enabled = false, TargetItems = "NumberOfYearsInChildWelfare,NumberOfMonthsInChildWelfare,")]

	[Appearance("JuvenileJustice", Criteria = "FormerlyAWardOfJuvenileJusticeSystem != 'Yes'",
	AppearanceItemType = "ViewItem", Enabled = false, TargetItems = "NumberOfYearsInJuvenileJusticeSystem,NumberOfMonthsInJuvenileJusticeSystem")]

	[Appearance("DomesticViolence", Criteria = "DVVictim != 'Yes'",
	AppearanceItemType = "ViewItem", Enabled = false, TargetItems = "WhenDidDVExperienceOccur")]

	[Appearance("OtherGender", Criteria = "Gender != 'Other'",
	AppearanceItemType = "ViewItem", Enabled = false, TargetItems = "OtherGender")]

	public partial class HUDObject : BaseObject
	{
		// These are backing fields for the persistent properties. The nullable enums
		// (FederalProgram, CollectionType, MultipleRaceSelection) can hold no value at all. The
		// other enums start at their zero member, and OnChanged treats that zero member as not yet
		// answered for the fields it pre-fills.
		private FederalProgram? _FederalProgram;
		private HUDAssignedCoCCode _HUDAssignedCoCCode;
		// Assigning this through its property drives InformationDate in OnChanged, but only when a
		// Stay is already set.
		private CollectionType? _CollectionType;
		// This is filled from Stay.AdmissionDate for a project entry and from Stay.DischargeDate
		// for a project exit.
		private DateTime _InformationDate;
		private DateTime _DateUpdated;
		// CreatedBy is set once in AfterConstruction. LastUpdatedBy is not assigned anywhere in
		// this file.
		private Staff _CreatedBy;
		private Staff _LastUpdatedBy;
		private String _FirstName;
		private DataCollectionStatus _FirstNameType;
		private String _MiddleName;
		private String _LastName;
		private DataCollectionStatus _LastNameType;
		private String _Suffix;
		private String _SSN;
		private SSNReportQuality _SSNType;
		// DateTime.MinValue, the default, means no date of birth yet. OnChanged fills the field
		// from the person only while it still holds that value.
		private DateTime _DateOfBirth;
		private DateOfBirthReportQuality _DateOfBirthType;
		private RaceCategory _Race;
		// This is only editable while Race is MultipleRaces, through the MultipleRaceAppearance
		// rule.
		private hudRaces? _MultipleRaceSelection;
		private DataCollectionStatus _RaceType;
		private EthnicityCategory _Ethnicity;
		private DataCollectionStatus _EthnicityType;
		private GenderCategory _Gender;
		private DataCollectionStatus _GenderType;
		private YesNoResponse _VeteranStatus;
		private YesNoResponse _DisablingCondition;
		private DataCollectionStatus _DisablingConditionType;
		private TypeOfResidence _ResidencePriorToProjectEntry;
		private DataCollectionStatus _ResidencePriorToProjectEntryType;
		private LengthOfStay _LengthOfStay;
		private Destination _Destination;
		private String _PersonalIdentificationNumber;
		private LengthOfTimeHomeless _LengthOfTimeOnStreetEmergencyShelterOrSafeHaven;
		private YesNoResponse _EnteringFromStreetsESorSH;
		private DateTime _ApproximateDateStarted;
		private String _ZipCodeOfLastPermanentAddress;
		private ZipCodeReportQuality _ZipCodeType;
		private HousingStatusCategory _HousingStatus;
		// Unless this is 'Yes', the IncomeSource rule disables all of the income fields that
		// follow.
		private YesNoResponse _FinancialResources;
		// Each income source uses four fields: a receiving flag, an amount, a start date and an
		// end date. The amounts are Decimal and have no range check here.
		private enumYesNo _ReceivingEI;
		private Decimal _EIAmount;
		private DateTime _EIDate;
		private DateTime _EIEndDate;
		private enumYesNo _ReceivingUI;
		private Decimal _UIAmount;
		private DateTime _UIEndDate;
		private DateTime _UIDate;
		private enumYesNo _ReceivingSSI;
		private Decimal _SSIAmount;
		private DateTime _SSIDate;
		private DateTime _SSIEndDate;
		private enumYesNo _ReceivingSSDI;
		private Decimal _SSDIAmount;
		private DateTime _SSDIDate;
		private DateTime _SSDIEndDate;
		// Each non-cash benefit and each insurance group uses a receive flag, a start date, an end
		// date and a BenefitReason.
		private enumYesNo _ReceiveWICBenefit;
		private DateTime _WICBenefitDate;
		private DateTime _WICBenefitEndDate;
		private BenefitReason _WICBenefitReason;
		private enumYesNo _ReceiveTANFChildBenefit;
		private DateTime _TANFChildBenefitDate;
		private DateTime _TANFChildBenefitEndDate;
		private BenefitReason _TANFChildBenefitReason;
		private enumYesNo _ReceiveTANFTransportBenefit;
		private DateTime _TANFTransportBenefitDate;
		private DateTime _TANFTransportBenefitEndDate;
		private BenefitReason _TANFTransportBenefitReason;
		private enumYesNo _ReceiveOtherTANFBenefit;
		private DateTime _OtherTANFBenefitDate;
		private DateTime _OtherTANFBenefitEndDate;
		private BenefitReason _OtherTANFBenefitReason;
		private enumYesNo _ReceiveSection8Benefit;
		private DateTime _Section8BenefitDate;
		private DateTime _Section8BenefitEndDate;
		private BenefitReason _Section8BenefitReason;
		private enumYesNo _ReceiveOtherSourceBenefit;
		private DateTime _OtherSourceBenefitDate;
		private DateTime _OtherSourceBenefitEndDate;
		private BenefitReason _OtherSourceBenefitReason;
		private String _OtherNonCashBenefitSource;
		private enumYesNo _ReceiveTempRentalBenefit;
		private DateTime _TempRentalBenefitDate;
		private DateTime _TempRentalBenefitEndDate;
		private BenefitReason _TempRentalBenefitReason;
		// This answer controls the HealthInsurance appearance rule, which unlocks the insurance
		// groups below for 'Yes' or 'No'.
		private YesNoResponse _CoveredByHealthInsurance;
		private enumYesNo _ReceiveMEDICAIDInsurance;
		private DateTime _MEDICAIDInsuranceDate;
		private DateTime _MEDICAIDInsuranceEndDate;
		private BenefitReason _MEDICAIDInsuranceReason;
		private enumYesNo _ReceiveMEDICAREInsurance;
		private DateTime _MEDICAREInsuranceDate;
		private DateTime _MEDICAREInsuranceEndDate;
		private BenefitReason _MEDICAREInsuranceReason;
		private enumYesNo _ReceiveStateChildrensHealthInsurance;
		private DateTime _StateChildrensHealthInsuranceDate;
		private DateTime _StateChildrensHealthInsuranceEndDate;
		private BenefitReason _StateChildrensHealthInsuranceReason;
		private enumYesNo _ReceiveVAInsurance;
		private DateTime _VAInsuranceDate;
		private DateTime _VAInsuranceEndDate;
		private BenefitReason _VAInsuranceReason;
		private enumYesNo _ReceiveEmployerInsurance;
		private DateTime _EmployerInsuranceDate;
		private DateTime _EmployerInsuranceEndDate;
		private BenefitReason _EmployerInsuranceReason;
		private enumYesNo _ReceiveCOBRAInsurance;
		private DateTime _COBRAInsuranceDate;
		private DateTime _COBRAInsuranceEndDate;
		private BenefitReason _COBRAInsuranceReason;
		private enumYesNo _ReceivePrivateInsurance;
		private DateTime _PrivateInsuranceDate;
		private DateTime _PrivateInsuranceEndDate;
		private BenefitReason _PrivateInsuranceReason;
		// The Ryan White and ADAP groups are not in the HealthInsurance rule's target list, so
		// that rule never disables them.
		private enumYesNo _ReceiveRyanWhiteInsurance;
		private DateTime _RyanWhiteInsuranceDate;
		private DateTime _RyanWhiteInsuranceEndDate;
		private BenefitReason _RyanWhiteInsuranceReason;
		private enumYesNo _ReceiveADAPInsurance;
		private DateTime _ADAPInsuranceDate;
		private DateTime _ADAPInsuranceEndDate;
		private BenefitReason _ADAPInsuranceReason;
		private enumYesNo _ReceiveStateAdultsHealthInsurance;
		private DateTime _StateAdultsHealthInsuranceDate;
		private DateTime _StateAdultsHealthInsuranceEndDate;
		private BenefitReason _StateAdultsHealthInsuranceReason;
		private HUDEmploymentStatus _EmploymentStatus;
		private YesNoResponse _PhysicalDisability;
		private YesNoResponse _CurrentlyReceivingServicesForPhysicalDisability;
		private YesNoResponse _ReceivedServicesForPhysicalDisabilityDuringProject;
		private YesNoResponse _DevelopmentalDisability;
		private YesNoResponse _CurrentlyReceivingServicesForDevelopmentalDisability;
		private YesNoResponse _ReceivedServicesForDevelopmentalDisabilityDuringProject;
		private YesNoResponse _ChronicHealth;
		private YesNoResponse _CurrentlyReceivingServicesForChronicHealth;
		private YesNoResponse _ReceivedServicesForChronicHealthDuringProject;
		private YesNoResponse _HIVAIDS;
		private YesNoResponse _CurrentlyReceivingServicesForHIVAIDS;
		private YesNoResponse _ReceivedServicesForHIVAIDSDuringProject;
		private YesNoResponse _MentalHealth;
		private YesNoResponse _MentalHealthExpectedToBeOfLongContinued;
		private YesNoResponse _CurrentlyReceivingServicesForMentalHealth;
		private YesNoResponse _ReceivedServicesForMentalHealthDuringProject;
		// Substance abuse uses its own SubstanceAbuseCategory type rather than the YesNoResponse
		// type used by the other conditions.
		private SubstanceAbuseCategory _SubstanceAbuse;
		private YesNoResponse _CurrentlyReceivingServicesForSubstanceAbuse;
		private YesNoResponse _ReceivedServicesForSubstanceAbuseDuringProject;
		private YesNoResponse _DVVictim;
		private TimeSinceDVExperience _WhenDidDVExperienceOccur;
		// The military service years are plain ints with no range or ordering check here. They are
		// editable only while VeteranStatus is 'Yes'.
		private int _YearEnteredMilitaryService;
		private int _YearSeparatedFromMilitaryService;
		private YesNo _ServedInATheaterOfOperations;
		private TheaterOfOperations _TheaterOfOperations;
		private BranchOfMilitary _BranchOfMilitary;
		private DischargeStatus _DischargeStatus;
		private DateTime _StartDateOfFinancialAssistance;
		private DateTime _EndDateOfFinancialAssistance;
		private FundingSource _FinancialAssistanceFundingSource;
		private FundingSourceOther _FinancialAssistanceFundingSourceOther;
		private FAServiceType _FinancialAssistanceServiceType;
		private Decimal _FinancialAssistanceAmount;
		private SexualOrientation _SexualOrientation;
		private LastGradeCompleted _LastGradeCompleted;
		private SchoolStatus _SchoolStatus;
		private GeneralHealthStatus _GeneralHealthStatus;
		private YesNo _PregnancyStatus;
		private DateTime _DueDate;
		private FundingSourcePriorToProject _FundingSourcePriorToProject;
		// The destination funding source reuses the FundingSourcePriorToProject enum, so both
		// fields offer the same choices.
		private FundingSourcePriorToProject _FundingSourceForDestination;
		private ReasonForLeaving _ReasonForLeaving;
		private ProjectTransition _ProjectTransition;
		private YesNo _FormerlyAWardOfChildWelfare;
		private NumberOfYearsInChildWelfare _NumberOfYearsInChildWelfare;
		private enumMonths _NumberOfMonthsInChildWelfare;
		private YesNo _FormerlyAWardOfJuvenileJusticeSystem;
		// Juvenile justice years reuse the NumberOfYearsInChildWelfare enum.
		private NumberOfYearsInChildWelfare _NumberOfYearsInJuvenileJusticeSystem;
		private enumMonths _NumberOfMonthsInJuvenileJusticeSystem;
		private enumYesNo _HouseholdDynamicsYouth;
		private enumYesNo _HouseholdDynamicsFamily;
		private enumYesNo _SexualOrientationYouth;
		private enumYesNo _SexualOrientationFamily;
		private enumYesNo _HousingIssuesYouth;
		private enumYesNo _HousingIssuesFamily;
		private enumYesNo _SchoolIssuesYouth;
		private enumYesNo _SchoolIssuesFamily;
		private enumYesNo _UnemploymentYouth;
		private enumYesNo _UnemploymentFamily;
		private enumYesNo _MentalHealthYouth;
		private enumYesNo _MentalHealthFamily;
		private enumYesNo _HealthIssuesYouth;
		private enumYesNo _HealthIssuesFamily;
		private enumYesNo _PhysicalDisabilityYouth;
		private enumYesNo _PhysicalDisabilityFamily;
		private enumYesNo _MentalDisabilityYouth;
		private enumYesNo _MentalDisabilityFamily;
		private enumYesNo _AbuseAndNeglectYouth;
		private enumYesNo _AbuseAndNeglectFamily;
		private enumYesNo _AlcoholOrDrugYouth;
		private enumYesNo _AlcoholOrDrugFamily;
		private enumYesNo _InsufficientIncomeYouth;
		private enumYesNo _InsufficientIncomeFamily;
		private enumYesNo _IncarceratedParentOfYouth;
		private IncarceratedParent _IncarceratedParent;
		private HUDReferralSource _ReferralSource;
		private TransitionalResponse _WrittenTransitionalAgreement;
		private TransitionalResponse _ReferralToAssistancePrograms;
		private TransitionalResponse _PlacementInStableHousing;
		private TransitionalResponse _MustBeTransportedToTempShelter;
		private TransitionalResponse _ExitCounseling;
		private TransitionalResponse _FurtherFollowUpTreatment;
		private TransitionalResponse _FollowUpMeetingsScheduled;
		private TransitionalResponse _ShelterAndResourcePackage;
		private TransitionalResponse _TransitionalOther;
		private ProjectCompletionStatus _ProjectCompletionStatus;
		private YesNoResponse _FamilyReunificationAchieved;
		private HealthStatusAssessment _PhysicalHealthStatus;
		private HealthStatusAssessment _DentalHealthStatus;
		private HealthStatusAssessment _MentalHealtStatus;
		private HousingCategory _HousingCategory;
		private HouseholdAMI _HouseholdIncome;
		private YesNoResponse _HistoryOfChronicHomelessness;
		private DateTime _FederalProgramFundingSourceOfProjectClientsEffectiveDate;
		private HUDReferralSource _FundingSourceForProjectClients;
		private String _GrantID;
		private YesNoResponse _WorstHousingSituation;
		// Name is rebuilt from FirstName and LastName every time a Stay is assigned.
		private String _Name;
		private NameType _NameType;
		private String _OtherGender;
		private String _OtherResidencePriorToProjectEntry;
		private YesNoResponse _ContinuouslyHomelessForAtLeastOneYear;
		private TimesHomeless _TimesHomelessInPastThreeYears;
		private MonthsHomeless _NumberOfMonthsHomelessInPastThreeYears;
		private int _NumberOfYearsContinuouslyHomeless;
		private YesNoResponse _StatusDocumented;
		private YesNoResponse _LongContinuedPhysicalDisability;
		private YesNoResponse _PhysicalDisabilityDocumentedOnFile;
		private YesNoResponse _DevelopmentalDisabilityToImpairIndependentLiving;
		private YesNoResponse _DevelopmentalDisabilityDocumentedOnFile;
		private YesNoResponse _ChronicHealthToImpairIndependentLiving;
		private YesNoResponse _ChronicHealthDocumentedOnFile;
		private YesNoResponse _HIVAIDSToImpairIndependentLiving;
		private YesNoResponse _HIVAIDSDocumentedOnFile;
		private YesNoResponse _MentalHealthDocumentedOnFile;
		private YesNoResponse _SubstanceAbuseToImpairIndependentLiving;
		private YesNoResponse _SubstanceAbuseDocumentedOnFile;
		// This answer unlocks ResidentialMoveInDate through the MoveInDate appearance rule.
		private YesNoResponse _ResidentialMoveInDateInPermanentHousing;
		private DateTime _ResidentialMoveInDate;
		private HousingAssessmentDisposition _HousingAssessmentDisposition;
		private String _HousingAssessmentDispositionOther;
		private HousingAssessmentAtExitSubsidy _HousingAssessmentAtExitSubsidy;
		private ClientLocation _ClientLocation;
		private RelationshipToHeadOfHousehold _RelationshipToHeadOfHousehold;
		private HousingAssessmentAtExit _HousingAssessmentAtExit;
		private HowConfirmed _MentalHealthHowConfirmed;
		private HowConfirmedWithNoOption _MentalHealthIfSMIHowConfirmed;
		private HowConfirmed _SubstanceAbuseHowConfirmed;
		private YesNoResponse _AreYouCurrentlyFleeing;
		private DateTime _DateOfContact;
		private LocationOfContact _LocationOfContact;
		private DateTime _DateOfEngagement;
		private DateTime _DateOfStatusDetermination;
		private enumYesNo _ClientBecameEnrolledInPATH;
		private YesNoResponse _ConnectionWithSOAR;
		private TimesHomelessV2 _NumberOfTimesHomeless;

		// XPO needs this session constructor to create or load the object within a unit of work.
		public HUDObject(Session session) : base(session) { }
		// AfterConstruction runs only for newly created objects, not for objects loaded from the
		// database. The defaults set here therefore never overwrite stored values.
		public override void AfterConstruction() {
			base.AfterConstruction();
			// This looks up the Staff whose UserName equals the current security user name. If no
			// staff record matches, CreatedBy is left unset.
			Staff s = Session.FindObject<Staff>(new BinaryOperator("UserName", MilaRix.AppHelper.Application.Security.UserName));
			if (s != null)
				CreatedBy = s;
			// The default CoC code is copied only when ProgramOptions has one configured.
			// Otherwise HUDAssignedCoCCode keeps its existing value.
			if (ApplicationOptions.GetInstance<Options.ProgramOptions>(base.Session).DefaultHUDAssignedCoCCode != null)
				HUDAssignedCoCCode = ApplicationOptions.GetInstance<Options.ProgramOptions>(base.Session).DefaultHUDAssignedCoCCode;
		}
		// Runs on every property change. The pre-fill work happens only when the changed property
		// is CollectionType or Stay.
		protected override void OnChanged(string propertyName, object oldValue, object newValue) {
			// Nothing is pre-filled while the object is being loaded or saved, so stored answers
			// are not replaced when a record is read back or committed.
			if (!IsLoading && !IsSaving) {
				// When CollectionType changes, InformationDate is copied from the stay only if
				// Stay is already assigned. If Stay is assigned afterwards, the Stay branch below
				// does not set InformationDate. Collection types other than ProjectEntry and
				// ProjectExit leave InformationDate unchanged.
				if (propertyName == "CollectionType" && newValue != null && Stay != null) {
					// newValue arrives boxed as object. Equals compares it by value with the enum
					// member, whereas == on object would compare references.
					if (newValue.Equals(HUDObjects.CollectionType.ProjectEntry))
						InformationDate = Stay.AdmissionDate;
					else if (newValue.Equals(HUDObjects.CollectionType.ProjectExit))
						InformationDate = Stay.DischargeDate;
				}
				// Assigning a Stay copies lookup names from the stay and its person into matching
				// enum fields through GetEnumCaption. Most of these copies happen only while the
				// target is still empty or at its default value, so answers the user has already
				// given survive choosing a different stay.
				if (propertyName == "Stay" && newValue != null) {
					var stay = newValue as Stays.Stay;
					// Destination is filled from the stay's EntryLivingSituation name, but only
					// while Destination is still at its zero member.
					if (stay.EntryLivingSituation != null && Destination == default(Destination))
						Destination = (Destination) GetEnumCaption(typeof(Destination), stay.EntryLivingSituation.Name);
					if (stay.PriorLivingSituation != null && ResidencePriorToProjectEntry == default(TypeOfResidence))
						ResidencePriorToProjectEntry = (TypeOfResidence) GetEnumCaption(typeof(TypeOfResidence), stay.PriorLivingSituation.Name);
					// The type is recomputed from ResidencePriorToProjectEntry on every Stay
					// assignment, even when the residence itself was not changed.
					ResidencePriorToProjectEntryType = GetConvertedValue<DataCollectionStatus>(ResidencePriorToProjectEntry);
					if (stay.HousingStatusAtAdmission != null && HousingStatus == default(HousingStatusCategory))
						HousingStatus = (HousingStatusCategory)GetEnumCaption(typeof(HousingStatusCategory), stay.HousingStatusAtAdmission.Name);
					// Unlike the guarded fields, ReferralSource, ReasonForLeaving and
					// ClientLocation are overwritten whenever the stay has a value. Picking
					// another stay replaces any user edits to these three fields.
					if (stay.ReferralSource != null)
						ReferralSource = (HUDReferralSource) GetEnumCaption(typeof (HUDReferralSource), stay.ReferralSource.Name);
					if (stay.ReasonForTermination != null)
						ReasonForLeaving = (ReasonForLeaving)GetEnumCaption(typeof(ReasonForLeaving), stay.ReasonForTermination.Name);
					if (stay.StayType != null)
						ClientLocation = (ClientLocation) GetEnumCaption(typeof (ClientLocation), stay.StayType.Name);
					// Person details come from the stay's GenericPerson. If the stay has no
					// person, none of the fields below change.
					var gp = stay.GenericPerson;
					if (gp != null) {
						// The ID uses PersonID.Number as text and falls back to "" when the person
						// has no PersonID.
						if (String.IsNullOrEmpty(PersonalIdentificationNumber))
							PersonalIdentificationNumber = gp.PersonID != null ?  gp.PersonID.Number.ToString() : "";
						if (String.IsNullOrEmpty(FirstName))
							FirstName = gp.FirstName;
						// FirstNameType becomes DataCollected when a first name is present.
						// Otherwise it keeps its previous value, whereas LastNameType below
						// becomes Missing when the last name is empty.
						FirstNameType = FirstName != null && FirstName != "" ? DataCollectionStatus.DataCollected : FirstNameType;
						if (String.IsNullOrEmpty(MiddleName))
							MiddleName = gp.MiddleName;
						if (String.IsNullOrEmpty(LastName))
							LastName = gp.LastName;
						LastNameType = (LastName != null && LastName != "" ? DataCollectionStatus.DataCollected : DataCollectionStatus.Missing);
						// Name is "First Last". For example, FirstName "Ana" with LastName null
						// gives "Ana ", which is reported as FullNameReported. Both names empty
						// give " ", which trims to empty and is reported as Missing.
						Name = String.Format("{0} {1}", FirstName, LastName);
						NameType = String.IsNullOrEmpty(Name.Trim()) ? NameType.Missing : NameType.FullNameReported;
						if (String.IsNullOrEmpty(ZipCodeOfLastPermanentAddress))
							ZipCodeOfLastPermanentAddress = gp.Address != null ? gp.Address.ZipCode : "";
						// ZipCodeType is recomputed on every Stay assignment. An empty zip code
						// gives Missing, and any non-empty value counts as reported.
						ZipCodeType = ZipCodeOfLastPermanentAddress != null && ZipCodeOfLastPermanentAddress != "" ? ZipCodeReportQuality.FullOrParitalZipCodeReported : ZipCodeReportQuality.Missing;
						// SSNType is set only when the SSN was empty and has just been copied. An
						// SSN that already existed keeps whatever type it had.
						if (String.IsNullOrEmpty(SSN)) {
							SSN = gp.SSNSIN;
							SSNType = SSN != null && SSN != "" ? SSNReportQuality.FullSSNReported : SSNReportQuality.Missing;
						}
						// The same pattern applies to the date of birth: it is copied and typed
						// only while DateOfBirth is still DateTime.MinValue. A person whose date
						// is also MinValue yields Missing.
						if (DateOfBirth == DateTime.MinValue) {
							DateOfBirth = gp.DateOfBirth;
							DateOfBirthType = DateOfBirth != DateTime.MinValue ? DateOfBirthReportQuality.FullDOBReported : DateOfBirthReportQuality.Missing;
						}
						// Race, Ethnicity, Gender and DisablingCondition are each copied only
						// while still at their zero member. Their status types are then re-derived
						// from the current value through GetConvertedValue on every Stay
						// assignment.
						if (gp.Race != null && Race == default(RaceCategory))
							Race = (RaceCategory) GetEnumCaption(typeof (RaceCategory), gp.Race.Name);
						RaceType = GetConvertedValue<DataCollectionStatus>(Race);
						if (gp.EthnicOrigin != null && Ethnicity == default(EthnicityCategory))
							Ethnicity = (EthnicityCategory) GetEnumCaption(typeof (EthnicityCategory), gp.EthnicOrigin.Name);
						EthnicityType = GetConvertedValue<DataCollectionStatus>(Ethnicity);
						if (gp.Gender != null && Gender == default(GenderCategory))
							Gender = (GenderCategory) GetEnumCaption(typeof (GenderCategory), gp.Gender.Name);
						GenderType = GetConvertedValue<DataCollectionStatus>(Gender);
						if (gp.Disability != null && DisablingCondition == default(YesNoResponse))
							DisablingCondition = (YesNoResponse) GetEnumCaption(typeof (YesNoResponse), gp.Disability.Name);
						DisablingConditionType = GetConvertedValue<DataCollectionStatus>(DisablingCondition);
						if (gp.SexualOrientation != null && SexualOrientation == default(SexualOrientation))
							SexualOrientation = (SexualOrientation)GetEnumCaption(typeof(SexualOrientation), gp.SexualOrientation.Name);
						GenderType = GetConvertedValue<DataCollectionStatus>(Gender);
						// EmploymentStatus and LastGradeCompleted are filled only while still at
						// their zero member, from the person's EmploymentStatus and
						// HighestEducationCompleted names.
						if (gp.EmploymentStatus != null && EmploymentStatus == default(HUDEmploymentStatus))
							EmploymentStatus = (HUDEmploymentStatus)GetEnumCaption(typeof(HUDEmploymentStatus), gp.EmploymentStatus.Name);
						if (gp.HighestEducationCompleted != null && LastGradeCompleted == default(LastGradeCompleted))
							LastGradeCompleted = (LastGradeCompleted)GetEnumCaption(typeof(LastGradeCompleted), gp.HighestEducationCompleted.Name);
					}
				}
			}
			// The base call runs for every property change, including changes skipped during
			// loading or saving. It comes after the pre-fill, so change notification still happens
			// for the original property.
			base.OnChanged(propertyName, oldValue, newValue);
		}
	}
}
