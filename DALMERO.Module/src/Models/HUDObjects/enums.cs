/*
 * Defines integer-coded answers for length of stay, name quality, household income band and prior
 * residence, following the same scheme as the other answer sets: zero is Missing, ordinary answers
 * start at 1, and refusal and unknown are 130 and 140.
 */
namespace DALMERO.Module.Models.HUDObjects
{
    public enum LengthOfStay
    {
        Missing = 0,
        OneWeekOrless = 1,
        MoreThanOneWeekButLessThanOneMonth = 2,
        OneToThreeMonths = 3,
        MoreThanThreeMonthsButLessThanOneYear = 4,
        OneYearOrLonger = 5,
        ClientDoesNotKnow = 140,
        ClientRefused = 130,
        /// <summary>
        /// TwoDaysToOneWeek is coded 131, above the refusal codes, so numeric order no longer
        /// follows duration: a test like stay &lt;= OneWeekOrless leaves it out.
        /// </summary>
        TwoDaysToOneWeek = 131
    }


    public enum NameType
    {
        Missing = 0,
        FullNameReported = 1,
        PartialStreetNameOrCodeNameReported = 2,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }
    /// <summary>
    /// Bands rise with the percentage: 1 below thirty, 2 thirty to fifty, 3 above fifty.
    /// </summary>
    public enum HouseholdAMI
    {
        Missing = 0,
        LessThanThirtyPercent = 1,
        ThirtyToFiftyPercent = 2,
        GreaterThanFiftyPercent = 3
    }
    public enum TypeOfResidence
    {
        Missing = 0,
        EmergencyShelterIncludingHotelOrMotelPaidForWithEmergencyShelterVoucher = 1,
        FosterCareHomeOrFosterCareGroupHome = 2,
        HospitalOrOtherResidentialNonPsychiatricMedicalFacility = 3,
        HotelOrMotelPaidForWithoutEmergencyShelterVoucher = 4,
        JailPrisonOrJuvenileDetentionFacility = 5,
        LongTermCareFacilityOrNursingHome = 6,
        OwnedByClientNoOngoingHousingSubsidy = 7,
        OwnedByClientWithOngoingHousingSubsidy = 8,
        PermanentHousingForFormerlyHomelessPersons = 9,
        PlaceNotMeantForHabitation = 10,
        PsychiatricHospitalOrOtherPsychiatricFacility = 11,
        RentalByClientNoOngoingHousingSubsidy = 12,
        RentalByClientWithOngoingHousingSubsidy = 13,
        ResidentialProjectOrHalfwayHouseWithNoHomelessCriteria = 14,
        SafeHaven = 15,
        StayingOrLivingInAFamilyMembersRoomApartmentOrHouse = 16,
        StayingOrLivingInAFriendsRoomApartmentOrHouse = 17,
        SubstanceAbuseTreatmentFacilityyOrDetoxCenter = 18,
        TransitionalHousingForHomelessPersons = 19,
        Other = 20,
        ClientDoesNotKnow = 140,
        ClientRefused = 130,
        /// <summary>
        /// The subsidy-specific rentals take 131 and 132, past the refusal codes, so a range check
        /// on 1 to 20 omits them even though they are rentals like code 13.
        /// </summary>
        RentalByClientWithVASHSubsidy = 131,
        RentalByClientWithGPDTIPSubsidy = 132
    }

   
}
