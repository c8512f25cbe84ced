/*
 * Defines integer-coded answers for housing outcomes, homelessness history, referrals and contact
 * details. Most sets put Missing at zero, ordinary answers from 1, and refusal and unknown at 130
 * and 140. enumYesNo is the exception, a bare two-value switch with no Missing member. Several
 * count-style sets are shifted by one so that zero can stay Missing.
 */
namespace DALMERO.Module.Models.HUDObjects
{
    public enum HousingAssessmentAtExit
    {
        Missing = 0,
        AbleToMaintainTheHousingTheyHadAtProjectEntry = 1,
        MovedToNewHousingUnit = 2,
        MovedInWithFamilyFriendsOnATemporaryBasis = 3,
        MovedInWithFamilyFriendsOnAPermanentBasis = 4,
        MovedToATransitionalOrTemporaryHousingFacility = 5,
        ClientBecameHomelessOrShelterOrPlaceUnfitForHumanHabitation = 6,
        ClientWentToJail = 7,
        ClientDied = 8,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    /// <summary>
    /// No is 0 and Yes is implicitly 1, so default(enumYesNo) is No; YesNoResponse uses No 1 and
    /// Yes 2, so casting enumYesNo.Yes to YesNoResponse gives No.
    /// </summary>
    public enum enumYesNo
    {
        No = 0,
        Yes
    }

    /// <summary>
    /// Unlike MonthsHomeless, each code equals its month count, from 1 to 11.
    /// </summary>
    public enum enumMonths
    {
        Missing = 0,
        OneMonth = 1,
        TwoMonths = 2,
        ThreeMonths = 3,
        FourMonths = 4,
        FiveMonths = 5,
        SixMonths = 6,
        SevenMonths = 7,
        EightMonths = 8,
        NineMonths = 9,
        TenMonths = 10,
        ElevenMonths = 11
    }

    public enum LocationOfContact
    {
        Missing = 0,
        PlaceNotMeantForHabitation = 1,
        ServiceSettingNonResidential = 2,
        ServiceSettingResidential = 3
    }

    /// <summary>
    /// Shares No 1, Yes 2 and refusal 130 with YesNoResponse but has no 140 member.
    /// </summary>
    public enum TransitionalResponse
    {
        Missing = 0,
        No = 1,
        Yes = 2,
        ClientRefused = 130
    }

    /// <summary>
    /// Ordinary sources run 1 to 36 without gaps; the refusal and unknown codes sit above them.
    /// </summary>
    public enum HUDReferralSource
    {
        Missing = 0,
        SelfReferral = 1,
        IndividualParentGuardian = 2,
        IndividualRelativeOrFriend = 3,
        IndividualOtherAdultOrYouth = 4,
        IndividualPartnerSpouse = 5,
        IndividualFosterParent = 6,
        OutreachProjectFYSB = 7,
        OutreachProjectOther = 8,
        TemporaryShelterFYSBBasicCenterProject = 9,
        TemporaryShelterOtherYouthOnlyEmergencyShelter = 10,
        TemporaryShelterEmergencyShelterForFamilies = 11,
        TemporaryShelterEmergencyShelterForIndividuals = 12,
        TemporaryShelterSafePlace = 13,
        TemporaryShelterOther = 14,
        ResidentialProjectFYSBTransitionalLivingProject = 15,
        ResidentialProjectOtherTransitionalLivingProject = 16,
        ResidentialProjectGroupHome = 17,
        ResidentialProjectIndependentLivingProject = 18,
        ResidentialProjectJobCorps = 19,
        ResidentialProjectDrugTreatmentCenter = 20,
        ResidentialProjectTreatmentCenter = 21,
        ResidentialProjectEducationalInstitute = 22,
        ResidentialProjectOtherAgencyProject = 23,
        ResidentialProjectOtherProject = 24,
        HotlineNationalRunawaySwitchboard = 25,
        HotlineOther = 26,
        OtherAgencyChildWelfareCPS = 27,
        OtherAgencyNonResidentialIndependentLivingProject = 28,
        OtherProjectOperatedByYourAgency = 29,
        OtherYouthServicesAgency = 30,
        JuvenileJustice = 31,
        LawEnforcementPolice = 32,
        ReligiousOrganization = 33,
        MentalHospital = 34,
        School = 35,
        OtherOrganization = 36,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    /// <summary>
    /// Codes are counts shifted by one so zero stays Missing: Zero is 1 and Four is 5, so count =
    /// code - 1 for Zero through Four.
    /// </summary>
    public enum TimesHomeless
    {
        Missing = 0,
        Zero = 1,
        One = 2,
        Two = 3,
        Three = 4,
        Four = 5,
        FourOrMore = 6,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    /// <summary>
    /// Same shift within the three-year window: NeverInThe3Years is 1 and OneTime 2, up to
    /// FourOrMoreTimes 5, so code - 1 gives the count, with 4 meaning four or more.
    /// </summary>
    public enum TimesHomelessV2
    {
        Missing = 0,
        NeverInThe3Years = 1,
        OneTime = 2,
        TwoTimes = 3,
        ThreeTimes = 4,
        FourOrMoreTimes = 5,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    /// <summary>
    /// Month counts are stored plus one: ZeroMonths is 1 and TwelveMonths is 13, so months = code -
    /// 1 up to 12, and 14 means longer than 12 months.
    /// </summary>
    public enum MonthsHomeless
    {
        Missing = 0,
        ZeroMonths = 1,
        OneMonth = 2,
        TwoMonths = 3,
        ThreeMonths = 4,
        FourMonths = 5,
        FiveMonths = 6,
        SixMonths = 7,
        SevenMonths = 8,
        EightMonths = 9,
        NineMonths = 10,
        TenMonths = 11,
        ElevenMonths = 12,
        TwelveMonths = 13,
        LongerThan12Months = 14,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    public enum HousingAssessmentDisposition
    {
        Missing = 0,
        ReferredToEmergencyShelter = 1,
        ReferredToTransitionalHousing = 2,
        ReferredToRapidReHousing = 3,
        ReferredToPermanentSupportiveHousing = 4,
        ReferredToHomelessnessPrevention = 5,
        ReferredToStreetOutreach = 6,
        ReferredToOtherContinuumProjectType = 7,
        ReferredToAHomlessnessDiversionProgram = 8,
        UnableToReferIneligibleForContinuumProjects = 9,
        UnableToReferContinuumServicesUnavailable = 10,
        ReferredToOtherCommunityProject = 11,
        ApplicantDeclinedReferral = 12,
        ApplicantTerminatedAssessmentPriorToCompletion = 13,
        Other = 14
    }

    /// <summary>
    /// Conflicts are numbered 1 to 8 in listed order, with refusal and unknown at 130 and 140.
    /// </summary>
    public enum TheaterOfOperations
    {
        Missing = 0,
        WorldWarII = 1,
        KoreanWar = 2,
        VietnamWar = 3,
        PersianGulfWar = 4,
        Afghanistan = 5,
        IraqOperationIraqiFreedom = 6,
        IraqOperationNewDawn = 7,
        OtherPeaceKeeping = 8,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }
}
