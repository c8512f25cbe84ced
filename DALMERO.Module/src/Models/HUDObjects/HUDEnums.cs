/*
 * Coded answer sets for HUD data fields. Every number is explicit, so a value stored as an integer
 * keeps its meaning only while each member keeps its number.
 */
namespace DALMERO.Module.Models.HUDObjects {
    /// <summary>
    /// Zero is Missing, which is the value any field of this type holds before it is set.
    /// </summary>
    public enum BenefitReason {
        Missing = 0,
        AllServicesFull = 1,
        ClientNotEligible = 2,
        AppliedDecisionPending = 3,
        ClientRefusedService = 4,
        ServiceDoesNotExist = 5,
        Unknown = 6
    }

    public enum BranchOfMilitary {
        Missing = 0,
        Army = 1,
        AirForce = 2,
        Navy = 3,
        Marines = 4,
        CoastGuard = 5,
        Other = 6,
        /// <summary>
        /// The two shared answers sit at 140 and 130, out of declared order, so sorting by number
        /// puts ClientRefused before ClientDoesNotKnow. The same two numbers recur in Destination
        /// and DischargeStatus.
        /// </summary>
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    public enum ClientLocation {
        Missing = 0,
        EmergencyShelter = 1,
        TransitionalHousing = 2,
        PHPermanentSupportiveHousing = 3,
        StreetOutreach = 4,
        Retired = 5,
        ServicesOnly = 6,
        Other = 7,
        SafeHaven = 8,
        PHHousingOnly = 9,
        PHHousingWithServices = 10,
        DayShelter = 11,
        HomelessnessPrevention = 12,
        PHRapidReHousing = 13,
        CoordinatedAssessment = 14
    }

    /// <summary>
    /// There is no Missing member here: zero is ProjectEntry, so an unset CollectionType, as on a
    /// new HUDParameters, means ProjectEntry. Member names also form the suffix of HUDObject detail
    /// view IDs, so renaming one breaks the view lookup.
    /// </summary>
    public enum CollectionType {
        ProjectEntry = 0,
        ProjectUpdate = 1,
        ProjectAnnualAssessment = 2,
        ProjectExit = 3,
        ProjectFollowUp = 4
    }

    public enum Destination {
        Missing = 0,
        Deceased = 1,
        EmergencyShelterIncludingHotelOrMotelPaidForWithEmergencyShelterVoucher = 2,
        FosterCareHomeOrFosterCareGroupHome = 3,
        HospitalOrOtherResidentialNonPsychiatricMedicalFacility = 4,
        HotelOrMotelPaidForWithoutEmergencyShelterVoucher = 5,
        JailPrisonOrJuvenileDetentionFacility = 6,
        LongTermCareFacilityOrNursingHome = 7,
        OwnedByClientNoOngoingHousingSubsidy = 8,
        OwnedByClientWithOngoingHousingSubsidy = 9,
        PermanentSupportiveHousingForFormerlyHomelessPersons = 10,
        PlaceNotMeantForHabitation = 11,
        PsychiatricHospitalOrOtherPsychiatricFacility = 12,
        RentalByClientNoOngoingHousingSubsidy = 13,
        RentalByClientWithOngoingHousingSubsidy = 14,
        RentalByClientWithVASHHousingSubsidy = 15,
        ResidentialProjectOrHalfwayHouseWithNoHomelessCriteria = 16,
        SafeHaven = 17,
        StayingOrLivingWithFamilyPermanentTenure = 18,
        StayingOrLivingWithFamilyTemporaryTenure = 19,
        StayingOrLivingWithFriendsPermanentTenure = 20,
        StayingOrLivingWithFriendsTemporaryTenure = 21,
        SubstanceAbuseTreatmentFacilityOrDetoxCenter = 22,
        TransitionalHousingForHomelessPersons = 23,
        Other = 24,
        /// <summary>
        /// Values 1 to 24 are the ordinary destinations. After the shared 140 and 130 answers, 131
        /// to 134 continue upward from 130, so a new member must avoid all of these numbers.
        /// </summary>
        ClientDoesNotKnow = 140,
        ClientRefused = 130,
        MovedFromOneHOPWAFundedProjectToHOPWAPH = 131,
        MovedFromOneHOPWAFundedProjectToHOPWATH = 132,
        RentalByClientWithGPDTIPHousingSubsidy = 133,
        NoExitInterviewCompleted = 134
    }

    public enum DischargeStatus {
        Missing = 0,
        Honorable = 1,
        GeneralUnderHonorableConditions = 2,
        OTH = 3,
        BadConduct = 4,
        Dishonorable = 5,
        Uncharacterized = 6,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    public enum FAServiceType {
        Missing = 0,
        RentalAssistance = 1,
        SecurityDeposits = 2,
        UtilityDeposits = 3,
        UtilityPayments = 4,
        MovingCostAssistance = 5,
        PurchaseOfEmergencySupplies = 6,
        Transportation = 7,
        ChildCare = 8,
        HOPWALongTermRental = 9,
        HOPWAShortTermRental = 10,
        MortgageAssistance = 11,
    }

    /// <summary>
    /// This set starts at zero with HUDCoC, so a default FederalProgram value is HUDCoC rather than
    /// an empty answer.
    /// </summary>
    public enum FederalProgram {
        HUDCoC = 0,
        HUDESG = 1,
        HUDRHSP = 2,
        HUDHOPWA = 3,
        HUDVASH = 4,
        HUDPATH = 5,
        HHSRHY = 6,
        VA = 7,
    }
}
