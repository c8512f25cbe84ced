/*
 * Defines the answer sets for client data-quality and assessment questions as integer-coded enums,
 * plus a flags enum for race combinations. Most sets share one numbering scheme: zero is Missing,
 * ordinary answers start at 1, members named ClientRefused are 130 and members named
 * ClientDoesNotKnow are 140. Codes of 131 and above are not shared that way and mean different
 * answers in different enums. System is imported for the Flags attribute on hudRaces.
 */
using System;


namespace DALMERO.Module.Models.HUDObjects
{
    /// <summary>
    /// A collected answer is coded 120 rather than 1, next to the 130 and 140 codes.
    /// </summary>
    public enum DataCollectionStatus
    {
        Missing = 0,
        DataCollected = 120,
        ClientRefused = 130,
        ClientDoesNotKnow = 140
    }

    /// <summary>
    /// Quality codes sit in the 130s: 131 full, 132 partial, 133 unknown or none, refusal 130;
    /// there is no 140 member here.
    /// </summary>
    public enum SSNReportQuality
    {
        Missing = 0,
        ClientRefused = 130,
        FullSSNReported = 131,
        PartialOrUnreliableSSNReported = 132,
        ClientDoesNotKnowOrDoesNotHaveSSN = 133
    }

    /// <summary>
    /// Date quality uses the 140s instead, 141 full and 142 approximate, beside 130 and 140.
    /// </summary>
    public enum DateOfBirthReportQuality
    {
        Missing = 0,
        ClientRefused = 130,
        ClientDoesNotKnow = 140,
        FullDOBReported = 141,
        ApproximateOrPartialDOBReported = 142
    }

    /// <summary>
    /// Declaration order is not value order: Enum.GetValues returns members sorted by value, so for
    /// this type it yields Missing, 1 to 5, ClientRefused 130, MultipleRaces 131, then
    /// ClientDoesNotKnow 140.
    /// </summary>
    public enum RaceCategory
    {
        Missing = 0,
        AmericanIndianOrAlaskaNative = 1,
        Asian = 2,
        BlackOrAfricanAmerican = 3,
        NativeHawaiianOrOtherPacificIslander = 4,
        White = 5,
        ClientDoesNotKnow = 140,
        ClientRefused = 130,
        MultipleRaces = 131
    }

    public enum EthnicityCategory
    {
        Missing = 0,
        NonHispanicNonLatino = 1,
        HispanicLatino = 2,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    public enum GenderCategory
    {
        Missing = 0,
        Female = 1,
        Male = 2,
        TransgenderMaleToFemale = 3,
        TransgenderFemaleToMale = 4,
        ClientDoesNotKnow = 140,
        ClientRefused = 130,
        /// <summary>
        /// Here 131 means Other, while in RaceCategory the same number means MultipleRaces, so a
        /// raw 131 cannot be read without knowing its enum.
        /// </summary>
        Other = 131
    }

    public enum YesNoResponse
    {
        Missing = 0,
        No = 1,
        Yes = 2,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    public enum LengthOfTimeHomeless
    {
        Missing = 0,
        LessThan1Year = 1,
        ConsecutivelyFor1Year = 2,
        AtLeast12MonthsOverThePast3Years = 3,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }


    public enum ZipCodeReportQuality
    {
        Missing = 0,
        FullOrParitalZipCodeReported = 1,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    public enum HousingStatusCategory
    {
        Missing = 0,
        Category1Homelessness = 1,
        Category2AtImminentRiskOfLosingHousing = 2,
        Category3HomelessOnlyUnderOtherFederalStatutes = 3,
        Category4FleeingDomesticViolence = 4,
        AtRiskOfHomelessness = 5,
        StablyHoused = 6,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    public enum SubstanceAbuseCategory
    {
        Missing = 0,
        No = 1,
        AlcoholAbuse = 2,
        DrugAbuse = 3,
        BothAlcoholAndDrugAbuse = 4,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    public enum HUDEmploymentStatus
    {
        Missing = 0,
        FullTime = 1,
        PartTime = 2,
        PartTimeLookingForFullTime = 3,
        SeasonalSporadic = 4,
        NotEmployedLookingForWork = 5,
        NotEmployedInSchool = 6,
        NotEmployedUnableToWork = 7,
        NotEmployedNotLookingForWork = 8,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    public enum TimeSinceDVExperience
    {
        Missing = 0,
        WithinThePastThreeMonths = 1,
        ThreeToSixMonthsAgo = 2,
        FromSixMonthsToOneYear = 3,
        MoreThanAYearAgo = 4,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    /// <summary>
    /// Refusal and unknown share the single code 6, not 130 or 140, so a numeric test for
    /// ClientRefused misses it.
    /// </summary>
    public enum SexualOrientationCategory
    {
        Missing = 0,
        Heterosexual = 1,
        Gay = 2,
        Lesbian = 3,
        Bisexual = 4,
        QuestioningUnsure = 5,
        ClientDoesNotKnowOrRefused = 6
    }

    /// <summary>
    /// Codes 1 to 6 rise with schooling, so level &gt;= GED works for real answers, but 130 and 140
    /// also compare greater and must be excluded first.
    /// </summary>
    public enum EducationLevel
    {
        Missing = 0,
        LessThanGrade5 = 1,
        Grades5Or6 = 2,
        Grades7Or8 = 3,
        Grades9Through12 = 4,
        GED = 5,
        SomeCollege = 6,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    public enum SchoolAttendanceStatus
    {
        Missing = 0,
        AttendingSchoolRegularly = 1,
        AttendingSchoolIrregularly = 2,
        GraduatedFromHighSchool = 3,
        ObtainedGED = 4,
        DroppedOut = 5,
        Suspended = 6,
        Expelled = 7,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    /// <summary>
    /// Lower codes mean better health, from Excellent 1 to Poor 5; 130 and 140 sort past Poor in
    /// any numeric comparison.
    /// </summary>
    public enum GeneralHealthRating
    {
        Missing = 0,
        Excellent = 1,
        VeryGood = 2,
        Good = 3,
        Fair = 4,
        Poor = 5,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    public enum AssistanceProgram
    {
        Missing = 0,
        HOPWA = 1,
        VA = 2,
        Other = 3,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    public enum ProjectExitReason
    {
        Missing = 0,
        LeftForAHousingOpportunityBeforeCompletingProject = 1,
        CompletedProject = 2,
        NonPaymentOfRentOccupancyCharge = 3,
        NonComplianceWithProject = 4,
        CriminalActivityDestructionOfPropertyViolence = 5,
        ReachedMaxTimeAllowedByProject = 6,
        NeedsCouldNotBeMetByProject = 7,
        DisagreementWithRulesPersons = 8,
        Death = 9,
        UnknownDisappeared = 10,
        Other = 11
    }


    public enum ProjectTransitionOutcome
    {
        Missing = 0,
        TransitionedToCaseManagementProject = 1,
        TransitionedToTreatmentProject = 2,
        TransitionedToAResidentialPlusTreatmentProject = 3,
        NoTransition = 4,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    public enum DurationInYears
    {
        Missing = 0,
        LessThanOneYear = 1,
        OneToThreeYears = 2,
        ThreeToFiveYears = 3,
        MoreThan5Years = 4
    }

    public enum HealthStatusAssessment
    {
        Missing = 0,
        Good = 1,
        NotGood = 2,
        NotKnown = 3
    }

    public enum HouseholdType
    {
        Missing = 0,
        UnknownHousehold = 1,
        HouseholdsWithoutChildren = 2,
        HouseholdsWithAtLeastOneAdultAndOneChild = 3,
        HouseholdsWithOnlyChildren = 4
    }


    /// <summary>
    /// Each race has its own bit, so several combine with |: Asian | White is 2 + 16 = 18, which
    /// ToString renders as "Asian, White"; with no zero member, an empty combination prints as "0".
    /// </summary>
    [Flags]
    public enum hudRaces
    {
        AmericanIndianOrAlaskaNative = 1,
        Asian = 2,
        BlackOrAfricanAmerican = 4,
        NativeHawaiianOrOtherPacificIslander = 8,
        White = 16
    }
}
