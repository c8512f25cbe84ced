/*
 * Holds a set of persisted answer properties on the XPO business object HUDObject. Each property
 * is backed by a private field and written through XPO's SetPropertyValue, which reports changes
 * and marks the object as modified until it is saved. Many answer types are shared across several
 * properties, so editing one of those types changes every answer that uses it. All properties are
 * hidden from list and lookup list views, and from Name onward they are also hidden from detail
 * views. No setter validates or links values, so related answers can be set independently and in
 * any order.
 */
namespace DALMERO.Module.Models.HUDObjects
{
    using System;
    using DevExpress.ExpressApp.ConditionalAppearance;
    using DevExpress.Persistent.Base;
    using DevExpress.Persistent.BaseImpl;
    using DevExpress.Xpo;

    public partial class HUDObject : BaseObject
    {
        /// <summary>
        /// Every setter in this class follows one pattern. SetPropertyValue compares the new value
        /// with the backing field, assigns it through the ref argument and reports the change under
        /// the name given with nameof, which is how XAF editors and appearance rules learn that the
        /// value moved. enumYesNo is a different type from the YesNoResponse used further down, so
        /// values of the two cannot be assigned to each other without an explicit conversion.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public enumYesNo AlcoholOrDrugFamily
        {
            get { return _AlcoholOrDrugFamily; }
            // When a property type such as enumYesNo is an enum, XPO stores it as its underlying
            // integer by default. Reordering or renumbering its members would therefore change the
            // meaning of values already saved for every property of that type.
            set { SetPropertyValue<enumYesNo>(nameof(AlcoholOrDrugFamily), ref _AlcoholOrDrugFamily, value); }
        }

        /// <summary>
        /// InsufficientIncomeYouth and InsufficientIncomeFamily are separate answers of the same
        /// type, and setting one never changes the other.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public enumYesNo InsufficientIncomeYouth
        {
            get { return _InsufficientIncomeYouth; }
            set { SetPropertyValue<enumYesNo>(nameof(InsufficientIncomeYouth), ref _InsufficientIncomeYouth, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public enumYesNo InsufficientIncomeFamily
        {
            get { return _InsufficientIncomeFamily; }
            set { SetPropertyValue<enumYesNo>(nameof(InsufficientIncomeFamily), ref _InsufficientIncomeFamily, value); }
        }

        /// <summary>
        /// IncarceratedParentOfYouth and the IncarceratedParent property that follows are separate
        /// fields. Neither setter reads or resets the other, so changing this answer leaves any
        /// earlier IncarceratedParent value in place.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public enumYesNo IncarceratedParentOfYouth
        {
            get { return _IncarceratedParentOfYouth; }
            set { SetPropertyValue<enumYesNo>(nameof(IncarceratedParentOfYouth), ref _IncarceratedParentOfYouth, value); }
        }

        /// <summary>
        /// XPO maps each persistent property to a column named after the property by default.
        /// Renaming a property such as this one would point it at a new column instead of the data
        /// already stored.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public IncarceratedParent IncarceratedParent
        {
            get { return _IncarceratedParent; }
            set { SetPropertyValue<IncarceratedParent>(nameof(IncarceratedParent), ref _IncarceratedParent, value); }
        }

        /// <summary>
        /// HUDReferralSource is also the type of FundingSourceForProjectClients further down, so a
        /// change to that type changes what both properties can hold.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public HUDReferralSource ReferralSource
        {
            get { return _ReferralSource; }
            set { SetPropertyValue<HUDReferralSource>(nameof(ReferralSource), ref _ReferralSource, value); }
        }

        /// <summary>
        /// The nine consecutive properties from WrittenTransitionalAgreement through
        /// TransitionalOther all use TransitionalResponse. They are stored as independent values
        /// and set one by one, with no shared validation.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public TransitionalResponse WrittenTransitionalAgreement
        {
            get { return _WrittenTransitionalAgreement; }
            set { SetPropertyValue<TransitionalResponse>(nameof(WrittenTransitionalAgreement), ref _WrittenTransitionalAgreement, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public TransitionalResponse ReferralToAssistancePrograms
        {
            get { return _ReferralToAssistancePrograms; }
            set { SetPropertyValue<TransitionalResponse>(nameof(ReferralToAssistancePrograms), ref _ReferralToAssistancePrograms, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public TransitionalResponse PlacementInStableHousing
        {
            get { return _PlacementInStableHousing; }
            set { SetPropertyValue<TransitionalResponse>(nameof(PlacementInStableHousing), ref _PlacementInStableHousing, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public TransitionalResponse MustBeTransportedToTempShelter
        {
            get { return _MustBeTransportedToTempShelter; }
            set { SetPropertyValue<TransitionalResponse>(nameof(MustBeTransportedToTempShelter), ref _MustBeTransportedToTempShelter, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public TransitionalResponse ExitCounseling
        {
            get { return _ExitCounseling; }
            set { SetPropertyValue<TransitionalResponse>(nameof(ExitCounseling), ref _ExitCounseling, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public TransitionalResponse FurtherFollowUpTreatment
        {
            get { return _FurtherFollowUpTreatment; }
            set { SetPropertyValue<TransitionalResponse>(nameof(FurtherFollowUpTreatment), ref _FurtherFollowUpTreatment, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public TransitionalResponse FollowUpMeetingsScheduled
        {
            get { return _FollowUpMeetingsScheduled; }
            set { SetPropertyValue<TransitionalResponse>(nameof(FollowUpMeetingsScheduled), ref _FollowUpMeetingsScheduled, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public TransitionalResponse ShelterAndResourcePackage
        {
            get { return _ShelterAndResourcePackage; }
            set { SetPropertyValue<TransitionalResponse>(nameof(ShelterAndResourcePackage), ref _ShelterAndResourcePackage, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public TransitionalResponse TransitionalOther
        {
            get { return _TransitionalOther; }
            set { SetPropertyValue<TransitionalResponse>(nameof(TransitionalOther), ref _TransitionalOther, value); }
        }

        /// <summary>
        /// Until something assigns it, the backing field holds default(ProjectCompletionStatus),
        /// the value zero under C# field initialization.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public ProjectCompletionStatus ProjectCompletionStatus
        {
            get { return _ProjectCompletionStatus; }
            set { SetPropertyValue<ProjectCompletionStatus>(nameof(ProjectCompletionStatus), ref _ProjectCompletionStatus, value); }
        }

        // YesNoResponse is also the type of several yes/no style fields below; any appearance criteria
        // comparing such a field with 'Yes' depend on YesNoResponse keeping a member of that exact name.
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public YesNoResponse FamilyReunificationAchieved
        {
            get { return _FamilyReunificationAchieved; }
            // Assigning the value this property already holds makes SetPropertyValue see no
            // difference, so no change is reported.
            set { SetPropertyValue<YesNoResponse>(nameof(FamilyReunificationAchieved), ref _FamilyReunificationAchieved, value); }
        }

        // Physical, dental and mental health status all use HealthStatusAssessment, so a change to that enum
        // changes all three answers together.
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public HealthStatusAssessment PhysicalHealthStatus
        {
            get { return _PhysicalHealthStatus; }
            set { SetPropertyValue<HealthStatusAssessment>(nameof(PhysicalHealthStatus), ref _PhysicalHealthStatus, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public HealthStatusAssessment DentalHealthStatus
        {
            get { return _DentalHealthStatus; }
            set { SetPropertyValue<HealthStatusAssessment>(nameof(DentalHealthStatus), ref _DentalHealthStatus, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public HealthStatusAssessment MentalHealtStatus
        {
            // The nameof argument keeps the reported change name equal to the property name
            // MentalHealtStatus. Criteria, model entries or code that refer to this member by
            // string must use that exact spelling.
            get { return _MentalHealtStatus; }
            set { SetPropertyValue<HealthStatusAssessment>(nameof(MentalHealtStatus), ref _MentalHealtStatus, value); }
        }

        /// <summary>
        /// As with IncarceratedParent, the property and its type share the name HousingCategory.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public HousingCategory HousingCategory
        {
            get { return _HousingCategory; }
            set { SetPropertyValue<HousingCategory>(nameof(HousingCategory), ref _HousingCategory, value); }
        }

        /// <summary>
        /// HouseholdIncome is typed HouseholdAMI, so it holds whatever that type allows. The setter
        /// applies no arithmetic or range check.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public HouseholdAMI HouseholdIncome
        {
            get { return _HouseholdIncome; }
            set { SetPropertyValue<HouseholdAMI>(nameof(HouseholdIncome), ref _HouseholdIncome, value); }
        }

        /// <summary>
        /// HistoryOfChronicHomelessness and the later ContinuouslyHomelessForAtLeastOneYear both
        /// take YesNoResponse but are stored separately. Only this one is left visible in detail
        /// views by its attributes.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public YesNoResponse HistoryOfChronicHomelessness
        {
            get { return _HistoryOfChronicHomelessness; }
            set { SetPropertyValue<YesNoResponse>(nameof(HistoryOfChronicHomelessness), ref _HistoryOfChronicHomelessness, value); }
        }

        /// <summary>
        /// This is a non-nullable DateTime, so an unassigned value is DateTime.MinValue rather than
        /// null. Code that tests for "no date" has to compare with that value, and the same holds
        /// for ResidentialMoveInDate.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateTime FederalProgramFundingSourceOfProjectClientsEffectiveDate
        {
            get { return _FederalProgramFundingSourceOfProjectClientsEffectiveDate; }
            set { SetPropertyValue<DateTime>(nameof(FederalProgramFundingSourceOfProjectClientsEffectiveDate), ref _FederalProgramFundingSourceOfProjectClientsEffectiveDate, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public HUDReferralSource FundingSourceForProjectClients
        {
            get { return _FundingSourceForProjectClients; }
            set { SetPropertyValue<HUDReferralSource>(nameof(FundingSourceForProjectClients), ref _FundingSourceForProjectClients, value); }
        }

        /// <summary>
        /// GrantID is stored exactly as assigned, including null or an empty string. The setter
        /// trims nothing and checks no format. With no Size attribute, XPO applies its default
        /// string length to the column.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public string GrantID
        {
            get { return _GrantID; }
            set { SetPropertyValue<string>(nameof(GrantID), ref _GrantID, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public YesNoResponse WorstHousingSituation
        {
            get { return _WorstHousingSituation; }
            set { SetPropertyValue<YesNoResponse>(nameof(WorstHousingSituation), ref _WorstHousingSituation, value); }
        }

        /// <summary>
        /// From this property on, VisibleInDetailView(false) is added, so these members appear in
        /// no default list, lookup or detail view. They still persist and can be read and written
        /// from code, or made visible through the application model.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public string Name
        {
            get { return _Name; }
            set { SetPropertyValue<string>(nameof(Name), ref _Name, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public NameType NameType
        {
            get { return _NameType; }
            set { SetPropertyValue<NameType>(nameof(NameType), ref _NameType, value); }
        }

        /// <summary>
        /// OtherGender and OtherResidencePriorToProjectEntry are free text stored as given. Nothing
        /// here ties them to a particular choice in another property.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public string OtherGender
        {
            get { return _OtherGender; }
            set { SetPropertyValue<string>(nameof(OtherGender), ref _OtherGender, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public string OtherResidencePriorToProjectEntry
        {
            get { return _OtherResidencePriorToProjectEntry; }
            set { SetPropertyValue<string>(nameof(OtherResidencePriorToProjectEntry), ref _OtherResidencePriorToProjectEntry, value); }
        }

        /// <summary>
        /// ContinuouslyHomelessForAtLeastOneYear, TimesHomelessInPastThreeYears,
        /// NumberOfMonthsHomelessInPastThreeYears and NumberOfYearsContinuouslyHomeless are set
        /// independently. Nothing here checks that the counts agree with the yes/no answer.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public YesNoResponse ContinuouslyHomelessForAtLeastOneYear
        {
            get { return _ContinuouslyHomelessForAtLeastOneYear; }
            set { SetPropertyValue<YesNoResponse>(nameof(ContinuouslyHomelessForAtLeastOneYear), ref _ContinuouslyHomelessForAtLeastOneYear, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public TimesHomeless TimesHomelessInPastThreeYears
        {
            get { return _TimesHomelessInPastThreeYears; }
            set { SetPropertyValue<TimesHomeless>(nameof(TimesHomelessInPastThreeYears), ref _TimesHomelessInPastThreeYears, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public MonthsHomeless NumberOfMonthsHomelessInPastThreeYears
        {
            get { return _NumberOfMonthsHomelessInPastThreeYears; }
            set { SetPropertyValue<MonthsHomeless>(nameof(NumberOfMonthsHomelessInPastThreeYears), ref _NumberOfMonthsHomelessInPastThreeYears, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public int NumberOfYearsContinuouslyHomeless
        {
            get { return _NumberOfYearsContinuouslyHomeless; }
            // The setter passes the value straight to SetPropertyValue, so any int is accepted,
            // including zero and negative numbers. A new object holds 0 until assigned, and that
            // cannot be told apart from an explicit zero.
            set { SetPropertyValue<int>(nameof(NumberOfYearsContinuouslyHomeless), ref _NumberOfYearsContinuouslyHomeless, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public YesNoResponse StatusDocumented
        {
            get { return _StatusDocumented; }
            set { SetPropertyValue<YesNoResponse>(nameof(StatusDocumented), ref _StatusDocumented, value); }
        }

        /// <summary>
        /// Most properties from here on come in pairs: a condition answer followed by a matching
        /// DocumentedOnFile answer. The setters do not link them, so a documented answer can be
        /// stored whatever the condition answer says.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public YesNoResponse LongContinuedPhysicalDisability
        {
            get { return _LongContinuedPhysicalDisability; }
            set { SetPropertyValue<YesNoResponse>(nameof(LongContinuedPhysicalDisability), ref _LongContinuedPhysicalDisability, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public YesNoResponse PhysicalDisabilityDocumentedOnFile
        {
            get { return _PhysicalDisabilityDocumentedOnFile; }
            set { SetPropertyValue<YesNoResponse>(nameof(PhysicalDisabilityDocumentedOnFile), ref _PhysicalDisabilityDocumentedOnFile, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public YesNoResponse DevelopmentalDisabilityToImpairIndependentLiving
        {
            get { return _DevelopmentalDisabilityToImpairIndependentLiving; }
            set { SetPropertyValue<YesNoResponse>(nameof(DevelopmentalDisabilityToImpairIndependentLiving), ref _DevelopmentalDisabilityToImpairIndependentLiving, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public YesNoResponse DevelopmentalDisabilityDocumentedOnFile
        {
            get { return _DevelopmentalDisabilityDocumentedOnFile; }
            set { SetPropertyValue<YesNoResponse>(nameof(DevelopmentalDisabilityDocumentedOnFile), ref _DevelopmentalDisabilityDocumentedOnFile, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public YesNoResponse ChronicHealthToImpairIndependentLiving
        {
            get { return _ChronicHealthToImpairIndependentLiving; }
            set { SetPropertyValue<YesNoResponse>(nameof(ChronicHealthToImpairIndependentLiving), ref _ChronicHealthToImpairIndependentLiving, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public YesNoResponse ChronicHealthDocumentedOnFile
        {
            get { return _ChronicHealthDocumentedOnFile; }
            set { SetPropertyValue<YesNoResponse>(nameof(ChronicHealthDocumentedOnFile), ref _ChronicHealthDocumentedOnFile, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public YesNoResponse HIVAIDSToImpairIndependentLiving
        {
            get { return _HIVAIDSToImpairIndependentLiving; }
            set { SetPropertyValue<YesNoResponse>(nameof(HIVAIDSToImpairIndependentLiving), ref _HIVAIDSToImpairIndependentLiving, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public YesNoResponse HIVAIDSDocumentedOnFile
        {
            get { return _HIVAIDSDocumentedOnFile; }
            set { SetPropertyValue<YesNoResponse>(nameof(HIVAIDSDocumentedOnFile), ref _HIVAIDSDocumentedOnFile, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public YesNoResponse MentalHealthDocumentedOnFile
        {
            get { return _MentalHealthDocumentedOnFile; }
            set { SetPropertyValue<YesNoResponse>(nameof(MentalHealthDocumentedOnFile), ref _MentalHealthDocumentedOnFile, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public YesNoResponse SubstanceAbuseToImpairIndependentLiving
        {
            get { return _SubstanceAbuseToImpairIndependentLiving; }
            set { SetPropertyValue<YesNoResponse>(nameof(SubstanceAbuseToImpairIndependentLiving), ref _SubstanceAbuseToImpairIndependentLiving, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public YesNoResponse SubstanceAbuseDocumentedOnFile
        {
            get { return _SubstanceAbuseDocumentedOnFile; }
            set { SetPropertyValue<YesNoResponse>(nameof(SubstanceAbuseDocumentedOnFile), ref _SubstanceAbuseDocumentedOnFile, value); }
        }

        /// <summary>
        /// ImmediatePostData makes an XAF editor for this property push each change to the object
        /// at once, so dependent views and appearance rules refresh immediately. Because the
        /// property is hidden in every default view, this only takes effect where the application
        /// model makes it visible.
        /// </summary>
        [ImmediatePostData()]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public YesNoResponse ResidentialMoveInDateInPermanentHousing
        {
            get { return _ResidentialMoveInDateInPermanentHousing; }
            set { SetPropertyValue<YesNoResponse>(nameof(ResidentialMoveInDateInPermanentHousing), ref _ResidentialMoveInDateInPermanentHousing, value); }
        }

        /// <summary>
        /// ResidentialMoveInDate has no ImmediatePostData of its own, and its setter has no link to
        /// the answer above. A date can be stored whatever that answer holds, and an unset date
        /// stays DateTime.MinValue.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public DateTime ResidentialMoveInDate
        {
            get { return _ResidentialMoveInDate; }
            set { SetPropertyValue<DateTime>(nameof(ResidentialMoveInDate), ref _ResidentialMoveInDate, value); }
        }

        /// <summary>
        /// HousingAssessmentDisposition keeps whatever value it is given, like the other
        /// detail-view-hidden members. The class enforces no order between it and the other
        /// assessment answers.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        [VisibleInDetailView(false)]
        public HousingAssessmentDisposition HousingAssessmentDisposition
        {
            get { return _HousingAssessmentDisposition; }
            set { SetPropertyValue<HousingAssessmentDisposition>(nameof(HousingAssessmentDisposition), ref _HousingAssessmentDisposition, value); }
        }
    }
}
