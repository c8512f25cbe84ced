using System;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.ConditionalAppearance;

namespace DALMERO.Module.Models.HUDObjects
{
    // Each rule below disables its listed view items while the enabling answer is not given, so
    // follow-up fields cannot be edited until then. Criteria compare enum members by name, so
    // renaming a member such as Yes, Other or MultipleRaces silently stops that rule from
    // matching.
    [Appearance("MoveInDate", Criteria = "ResidentialMoveInDateInPermanentHousing != 'Yes'", AppearanceItemType = "ViewItem", TargetItems = "ResidentialMoveInDate", Enabled = false)]
    [Appearance("IncomeSource", Criteria = "FinancialResources != 'Yes'", AppearanceItemType = "ViewItem", TargetItems = "ReceivingEI,EIAmount,EIDate,EIEndDate," +
    "ReceivingUI,UIAmount,UIDate,UIEndDate," +
    "ReceivingSSI,SSIAmount,SSIDate,SSIEndDate," +
    "ReceivingSSDI,SSDIAmount,SSDIDate,SSDIEndDate," +
    "ReceivingVAService,VAServiceAmount,VAServiceDate,VAServiceEndDate," +
    "ReceivingVANonService,VANonServiceAmount,VANonServiceDate,VAServiceEndDate," +
    "ReceivingPrivateDisabilityInsurance,PrivateDisabilityInsuranceAmount,PrivateDisabilityInsuranceDate,PrivateDisabilityInsuranceEndDate," +
    "ReceivingWorkersCompensation,WorkersCompensationAmount,WorkersCompensationDate,WorkersCompensationEndDate," +
    "ReceivingTANF,TANFAmount,TANFDate,TANFEndDate," +
    "ReceivingGA,GAAmount,GADate,VANonServiceEndDate," +
    "ReceivingRetirementIncomeFromSS,RetirementIncomeFromSSAmount,RetirementIncomeFromSSDate,GAEndDate," +
    "ReceivingVeteransPension,VeteransPensionAmount,VeteransPensionDate,RetirementIncomeFromSSEndDate," +
    "ReceivingPensionFromFormerJob,PensionFromFormerJobAmount,PensionFromFormerJobDate,VeteransPensionEndDate," +
    "ReceivingChildSupport,ChildSupportAmount,ChildSupportDate,PensionFromFormerJobEndDate," +
    "ReceivingAlimonyOrOtherSpousalSupport,AlimonyOrOtherSpousalSupportAmount,AlimonyOrOtherSpousalSupportDate,ChildSupportEndDate," +
    "ReceivingOtherSource,OtherSourceDescription,OtherSourceAmount,OtherSourceDate,AlimonyOrOtherSpousalSupportEndDate,OtherSourceEndDate," +
    "ReceivingCaption,AmountCaption,StartDateCaption,EndDateCaption", Enabled = false)]
    [Appearance("Pregnancy", Criteria = "PregnancyStatus != 'Yes'", AppearanceItemType = "ViewItem", TargetItems = "DueDate", Enabled = false)]
    [Appearance("EnteredFromHomelessDate", Criteria = "EnteringFromStreetsESorSH != 'Yes'", AppearanceItemType = "ViewItem", TargetItems = "ApproximateDateStarted", Enabled = false)]
    [Appearance("HousingAssessmentDispositionAppearance", Criteria = "HousingAssessmentDisposition != 'Other'", AppearanceItemType = "ViewItem", TargetItems = "HousingAssessmentDispositionOther", Enabled = false)]
    [Appearance("HealthInsurance", Criteria = "CoveredByHealthInsurance != 'Yes' && CoveredByHealthInsurance != 'No'", AppearanceItemType = "ViewItem", TargetItems = "ReceiveMEDICAIDInsurance,MEDICAIDInsuranceDate,MEDICAIDInsuranceEndDate,MEDICAIDInsuranceReason," +
    "ReceiveMEDICAREInsurance,MEDICAREInsuranceDate,MEDICAREInsuranceEndDate,MEDICAREInsuranceReason," +
    "ReceiveStateChildrensHealthInsurance,StateChildrensHealthInsuranceDate,StateChildrensHealthInsuranceEndDate,StateChildrensHealthInsuranceReason," +
    "ReceiveVAInsurance,VAInsuranceDate,VAInsuranceEndDate,VAInsuranceReason," +
    "ReceiveEmployerInsurance,EmployerInsuranceDate,EmployerInsuranceEndDate,EmployerInsuranceReason," +
    "ReceiveCOBRAInsurance,COBRAInsuranceDate,COBRAInsuranceEndDate,COBRAInsuranceReason," +
    "ReceiveStateAdultsHealthInsurance,StateAdultsHealthInsuranceDate,StateAdultsHealthInsuranceEndDate,StateAdultsHealthInsuranceReason," +
    "ReceivePrivateInsurance,PrivateInsuranceDate,PrivateInsuranceEndDate,PrivateInsuranceReason", Enabled = false)]
    [Appearance("OtherResidence", Criteria = "ResidencePriorToProjectEntry != 'Other'", AppearanceItemType = "ViewItem", TargetItems = "OtherResidencePriorToProjectEntry", Enabled = false)]
    [VisibleInReports(true)]
    [Appearance("VeteranInformation", Criteria = "VeteranStatus != 'Yes'", AppearanceItemType = "ViewItem", TargetItems = "YearEnteredMilitaryService,YearSeparatedFromMilitaryService,ServedInATheaterOfOperations,TheaterOfOperations,BranchOfMilitary,DischargeStatus", Enabled = false)]
    [Appearance("MultipleRaceAppearance", Criteria = "Race != 'MultipleRaces'", AppearanceItemType = "ViewItem", TargetItems = "MultipleRaceSelection", Enabled = false)]
    [Appearance("NonCashBenefits", Criteria = "NonCashBenefit != 'Yes'", AppearanceItemType = "ViewItem", TargetItems = "OtherNonCashBenefitSource," +
    "ReceiveSNAPBenefit,SNAPBenefitDate,SNAPBenefitEndDate,SNAPBenefitReason," +
    "ReceiveWICBenefit,WICBenefitDate,WICBenefitEndDate,WICBenefitReason," +
    "ReceiveTANFChildBenefit,TANFChildBenefitDate,TANFChildBenefitEndDate,TANFChildBenefitReason," +
    "ReceiveTANFTransportBenefit,TANFTransportBenefitDate,TANFTransportBenefitEndDate,TANFTransportBenefitReason," +
    "ReceiveOtherTANFBenefit,OtherTANFBenefitDate,OtherTANFBenefitEndDate,OtherTANFBenefitReason," +
    "ReceiveSection8Benefit,Section8BenefitDate,Section8BenefitEndDate,Section8BenefitReason," +
    "ReceiveOtherSourceBenefit,OtherSourceBenefitDate,OtherSourceBenefitEndDate,OtherSourceBenefitReason," +
    "ReceiveTempRentalBenefit,TempRentalBenefitDate,TempRentalBenefitEndDate,TempRentalBenefitReason", Enabled = false)]
    [Appearance("ChildWelfare", Criteria = "FormerlyAWardOfChildWelfare != 'Yes'", AppearanceItemType = "ViewItem", TargetItems = "NumberOfYearsInChildWelfare,NumberOfMonthsInChildWelfare,", Enabled = false)]
    [Appearance("JuvenileJustice", Criteria = "FormerlyAWardOfJuvenileJusticeSystem != 'Yes'", AppearanceItemType = "ViewItem", TargetItems = "NumberOfYearsInJuvenileJusticeSystem,NumberOfMonthsInJuvenileJusticeSystem", Enabled = false)]
    [Appearance("DomesticViolence", Criteria = "DVVictim != 'Yes'", AppearanceItemType = "ViewItem", TargetItems = "WhenDidDVExperienceOccur", Enabled = false)]
    [Appearance("OtherGender", Criteria = "Gender != 'Other'", AppearanceItemType = "ViewItem", TargetItems = "OtherGender", Enabled = false)]
    public class HUDObject : BaseObject
    {
        #region Properties

        // Nullable: a null collection type is not Entry, so the Entry-only save rules for client
        // location and domestic-violence timing pass when it is unset.
        public CollectionType? CollectionType { get; set; }

        // These auto-properties do not go through SetPropertyValue, so assigning them raises no
        // property-change notification, unlike the backed properties further down.
        public enum7 PhysicalDisability { get; set; }
        public enum7 DevelopmentalDisability { get; set; }
        public enum7 ChronicHealth { get; set; }
        public enum7 HIVAIDS { get; set; }
        public enum7 MentalHealth { get; set; }
        public enum7 MentalHealthExpectedToBeOfLongContinued { get; set; }
        public enum11 SubstanceAbuse { get; set; }
        public enum7 CurrentlyReceivingServicesForSubstanceAbuse { get; set; }
        public enum7 DVVictim { get; set; }
        public enum13 WhenDidDVExperienceOccur { get; set; }
        public MonthsHomeless NumberOfMonthsHomelessInPastThreeYears { get; set; }
        // A plain int that starts at 0, so an untouched value counts as "no years" in the rule
        // below.
        public int NumberOfYearsContinuouslyHomeless { get; set; }
        // The rule passes whenever the getter returns true. UsedProperties names the field that is
        // flagged when saving is blocked.
        [RuleFromBoolProperty("YearsHomlessRequired", DefaultContexts.Save, "Number of years homeless is required because number of months homeless in past three years is " +
            "'Longer than 12 months'", UsedProperties = "NumberOfYearsContinuouslyHomeless")]
        bool YearsHomlessRequired
        {
            // Required only when the months answer is LongerThan12Months; any other months answer
            // passes. Example: LongerThan12Months with 0 years blocks saving, while 1 year or more
            // passes.
            get { return NumberOfYearsContinuouslyHomeless >= 1 || !(NumberOfMonthsHomelessInPastThreeYears == MonthsHomeless.LongerThan12Months); }
        }

        #region Physical Disability
        public enum7 LongContinuedPhysicalDisability { get; set; }
        public enum7 PhysicalDisabilityDocumentedOnFile { get; set; }
        [RuleFromBoolProperty("PhysicalDisabilityRequired", DefaultContexts.Save, "", UsedProperties = "LongContinuedPhysicalDisability,PhysicalDisabilityDocumentedOnFile")]
        bool PhysicalDisabilityRequired
        {
            // Applies only when the disability answer is Yes. Both follow-ups must then be
            // something other than NotCollected. Any other main answer passes regardless of the
            // follow-ups.
            get { return !(PhysicalDisability == enum7.Yes) || (LongContinuedPhysicalDisability != enum7.NotCollected && PhysicalDisabilityDocumentedOnFile != enum7.NotCollected); }
        }
        #endregion
        #region Developmental Disability
        public enum7 DevelopmentalDisabilityToImpairIndependentLiving { get; set; }
        public enum7 DevelopmentalDisabilityDocumentedOnFile { get; set; }
        [RuleFromBoolProperty("DevelopmentalDisabilityRequired", DefaultContexts.Save, "", UsedProperties = "DevelopmentalDisabilityToImpairIndependentLiving,DevelopmentalDisabilityDocumentedOnFile")]
        bool DevelopmentalDisabilityRequired
        {
            get
            {
                // Same pattern as physical disability: both follow-ups are checked only after a
                // Yes answer.
                return !(DevelopmentalDisability == enum7.Yes) || (DevelopmentalDisabilityToImpairIndependentLiving != enum7.NotCollected &&
                    DevelopmentalDisabilityDocumentedOnFile != enum7.NotCollected);
            }
        }
        #endregion
        #region Chronic Health
        public enum7 ChronicHealthToImpairIndependentLiving { get; set; }
        public enum7 ChronicHealthDocumentedOnFile { get; set; }
        [RuleFromBoolProperty("ChronicHealthRequired", DefaultContexts.Save, "", UsedProperties = "ChronicHealthToImpairIndependentLiving,ChronicHealthDocumentedOnFile")]
        bool ChronicHealthRequired
        {
            // Both chronic-health follow-ups are required only after a Yes answer.
            get { return !(ChronicHealth == enum7.Yes) || (ChronicHealthToImpairIndependentLiving != enum7.NotCollected && ChronicHealthDocumentedOnFile != enum7.NotCollected); }
        }
        #endregion
        #region HIV/AIDS
        public enum7 HIVAIDSToImpairIndependentLiving { get; set; }
        public enum7 HIVAIDSDocumentedOnFile { get; set; }
        [RuleFromBoolProperty("HIVAIDSRequired", DefaultContexts.Save, "", UsedProperties = "HIVAIDSToImpairIndependentLiving,HIVAIDSDocumentedOnFile")]
        bool HIVAIDSRequired
        {
            // Both HIV/AIDS follow-ups are required only after a Yes answer.
            get { return !(HIVAIDS == enum7.Yes) || (HIVAIDSToImpairIndependentLiving != enum7.NotCollected && HIVAIDSDocumentedOnFile != enum7.NotCollected); }
        }
        #endregion
        #region Mental Health
        public enum7 MentalHealthDocumentedOnFile { get; set; }
        [RuleFromBoolProperty("MentalHealthRequired", DefaultContexts.Save, "", UsedProperties = "MentalHealthExpectedToBeOfLongContinued,MentalHealthDocumentedOnFile")]
        bool MentalHealthRequired
        {
            // The long-continued follow-up here is MentalHealthExpectedToBeOfLongContinued,
            // declared with the main answers, not a separate ToImpair property.
            get { return !(MentalHealth == enum7.Yes) || (MentalHealthExpectedToBeOfLongContinued != enum7.NotCollected && MentalHealthDocumentedOnFile != enum7.NotCollected); }
        }
        #endregion
        #region Substance Abuse
        public enum7 SubstanceAbuseToImpairIndependentLiving { get; set; }
        public enum7 SubstanceAbuseDocumentedOnFile { get; set; }
        [RuleFromBoolProperty("SubstanceAbuseRequired", DefaultContexts.Save, "", UsedProperties = "SubstanceAbuseToImpairIndependentLiving,SubstanceAbuseDocumentedOnFile,CurrentlyReceivingServicesForSubstanceAbuse")]
        bool SubstanceAbuseRequired
        {
            get
            {
                // Three answers trigger the rule: alcohol, drug, or both. Each of them requires
                // all three follow-ups, including whether services are currently received. Every
                // other answer passes.
                return (SubstanceAbuse != enum11.AlcoholAbuse && SubstanceAbuse != enum11.BothAlcoholAndDrugAbuse && SubstanceAbuse != enum11.DrugAbuse) ||
                    (SubstanceAbuseToImpairIndependentLiving != enum7.NotCollected && SubstanceAbuseDocumentedOnFile != enum7.NotCollected &&
                        CurrentlyReceivingServicesForSubstanceAbuse != enum7.NotCollected);
            }
        }
        #endregion

        #region PH
        public enum7 ResidentialMoveInDateInPermanentHousing { get; set; }
        [RuleFromBoolProperty("MoveInDateRequired", DefaultContexts.Save, "Residential Move-In Date is required", UsedProperties = "ResidentialMoveInDate")]
        bool MoveInDateRequired
        {
            get
            {
                // DateTime.MinValue stands for "no date entered", because the non-nullable
                // ResidentialMoveInDate defaults to it. A Yes answer with that value blocks
                // saving.
                return !(ResidentialMoveInDateInPermanentHousing == enum7.Yes) || !(ResidentialMoveInDate == DateTime.MinValue);
            }
        }
        #endregion

        // Non-nullable, so an empty date is DateTime.MinValue; the move-in rule depends on that.
        public DateTime ResidentialMoveInDate { get; set; }

        string _HousingAssessmentDispositionOther;

        // Hidden from every view but still persisted. SetPropertyValue stores the value and raises
        // the change notification.
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public string HousingAssessmentDispositionOther
        {
            get { return _HousingAssessmentDispositionOther; }
            set { SetPropertyValue("HousingAssessmentDispositionOther", ref _HousingAssessmentDispositionOther, value); }
        }

        HousingAssessmentAtExitSubsidy _HousingAssessmentAtExitSubsidy;

        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public HousingAssessmentAtExitSubsidy HousingAssessmentAtExitSubsidy
        {
            get { return _HousingAssessmentAtExitSubsidy; }
            set { SetPropertyValue("HousingAssessmentAtExitSubsidy", ref _HousingAssessmentAtExitSubsidy, value); }
        }

        ClientLocation _ClientLocation;
        [RuleFromBoolProperty("ClientLocationRequired", DefaultContexts.Save, "Client Location is required", UsedProperties = "ClientLocation")]
        bool ClientLocationRequired
        {
            // Checked only for Entry collections; Exit, other types and null all pass. At Entry,
            // NotCollected blocks saving.
            get { return !(CollectionType == DALMERO.Module.Models.HUDObjects.CollectionType.Entry) || !(ClientLocation == ClientLocation.NotCollected); }
        }
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public ClientLocation ClientLocation
        {
            get { return _ClientLocation; }
            set { SetPropertyValue("ClientLocation", ref _ClientLocation, value); }
        }

        RelationshipToHeadOfHousehold _RelationshipToHeadOfHousehold;
        [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        public RelationshipToHeadOfHousehold RelationshipToHeadOfHousehold
        {
            get { return _RelationshipToHeadOfHousehold; }
            set { SetPropertyValue("RelationshipToHeadOfHousehold", ref _RelationshipToHeadOfHousehold, value); }
        }

        HousingAssessmentAtExit _HousingAssessmentAtExit;
        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public HousingAssessmentAtExit HousingAssessmentAtExit
        {
            get { return _HousingAssessmentAtExit; }
            set { SetPropertyValue("HousingAssessmentAtExit", ref _HousingAssessmentAtExit, value); }
        }

        #region Domestic Violence
        [RuleFromBoolProperty("DateOfDVRequired", DefaultContexts.Save, "When Did DV Experience Occur is required", UsedProperties = "WhenDidDVExperienceOccur")]
        bool DomesticViolenceRequired
        {
            // Timing is required only when DVVictim is Yes and the collection type is Entry. Every
            // other collection type, including null, passes even when the timing is NotCollected.
            get { return !(DVVictim == enum7.Yes) || WhenDidDVExperienceOccur != enum13.NotCollected || CollectionType != DALMERO.Module.Models.HUDObjects.CollectionType.Entry; }
        }
        #endregion

        HowConfirmed _MentalHealthHowConfirmed;
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public HowConfirmed MentalHealthHowConfirmed
        {
            get { return _MentalHealthHowConfirmed; }
            set { SetPropertyValue("MentalHealthHowConfirmed", ref _MentalHealthHowConfirmed, value); }
        }

        HowConfirmedWithNoOption _MentalHealthIfSMIHowConfirmed;
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public HowConfirmedWithNoOption MentalHealthIfSMIHowConfirmed
        {
            get { return _MentalHealthIfSMIHowConfirmed; }
            set { SetPropertyValue("MentalHealthIfSMIHowConfirmed", ref _MentalHealthIfSMIHowConfirmed, value); }
        }

        HowConfirmed _SubstanceAbuseHowConfirmed;
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public HowConfirmed SubstanceAbuseHowConfirmed
        {
            get { return _SubstanceAbuseHowConfirmed; }
            set { SetPropertyValue("SubstanceAbuseHowConfirmed", ref _SubstanceAbuseHowConfirmed, value); }
        }

        enum7 _AreYouCurrentlyFleeing;
        [VisibleInLookupListView(false), VisibleInListView(false), VisibleInDetailView(false)]
        public enum7 AreYouCurrentlyFleeing
        {
            get { return _AreYouCurrentlyFleeing; }
            set { SetPropertyValue("AreYouCurrentlyFleeing", ref _AreYouCurrentlyFleeing, value); }
        }

        DateTime _DateOfContact;
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public DateTime DateOfContact
        {
            get { return _DateOfContact; }
            set { SetPropertyValue("DateOfContact", ref _DateOfContact, value); }
        }

        LocationOfContact _LocationOfContact;
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public LocationOfContact LocationOfContact
        {
            get { return _LocationOfContact; }
            set { SetPropertyValue("LocationOfContact", ref _LocationOfContact, value); }
        }

        DateTime _DateOfEngagement;
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public DateTime DateOfEngagement
        {
            get { return _DateOfEngagement; }
            set { SetPropertyValue("DateOfEngagement", ref _DateOfEngagement, value); }
        }

        DateTime _DateOfStatusDetermination;
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public DateTime DateOfStatusDetermination
        {
            get { return _DateOfStatusDetermination; }
            set { SetPropertyValue("DateOfStatusDetermination", ref _DateOfStatusDetermination, value); }
        }

        enumYesNo _ClientBecameEnrolledInPATH;
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public enumYesNo ClientBecameEnrolledInPATH
        {
            get { return _ClientBecameEnrolledInPATH; }
            set { SetPropertyValue("ClientBecameEnrolledInPATH", ref _ClientBecameEnrolledInPATH, value); }
        }

        enum7 _ConnectionWithSOAR;
        [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        public enum7 ConnectionWithSOAR
        {
            get { return _ConnectionWithSOAR; }
            set { SetPropertyValue("ConnectionWithSOAR", ref _ConnectionWithSOAR, value); }
        }

        TimesHomelessV2 _NumberOfTimesHomeless;
        [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        public TimesHomelessV2 NumberOfTimesHomeless
        {
            get { return _NumberOfTimesHomeless; }
            set { SetPropertyValue("NumberOfTimesHomeless", ref _NumberOfTimesHomeless, value); }
        }
        #endregion
    }
}
