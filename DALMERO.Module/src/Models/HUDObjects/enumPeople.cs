/*
 * Declares small integer-coded answer sets for household, project-completion and
 * clinical-confirmation questions; in each, zero is Missing, which is also the value a C# enum
 * field holds before anything is assigned.
 */
namespace DALMERO.Module.Models.HUDObjects
{
    public enum ProjectCompletionStatus
    {
        Missing = 0,
        CompletedProject = 1,
        VoluntarilyDidNotCompleteBecauseOtherOpportunities = 2,
        VoluntarilyDidNotCompleteNoPlans = 3,
        YouthWasExpelled = 4
    }

    public enum RelationshipToHeadOfHousehold
    {
        Missing = 0,
        Self = 1,
        HeadOfHouseholdsChild = 2,
        HeadOfHouseholdsSpouseOrPartner = 3,
        HeadOfHouseholdsOtherRelationMember = 4,
        Other = 5
    }

    /// <summary>
    /// Codes 5 and 6 are separate members, not aliases of 1, so a check for WithoutASubsidy does
    /// not match WithoutAnOngoingSubsidy.
    /// </summary>
    public enum HousingAssessmentAtExitSubsidy
    {
        Missing = 0,
        WithoutASubsidy = 1,
        WithTheSubsidyTheyHadAtProjectEntry = 2,
        WithAnOnGoingSubsidyAcquiredSinceProjectEntry = 3,
        OnlyWithFinancialAssistanceOtherThanASubsidy = 4,
        WithAnOngoingSubsidy = 5,
        WithoutAnOngoingSubsidy = 6
    }

    public enum ReasonNotEnrolledInPath
    {
        Missing = 0,
        ClientWasFoundIneligibleForPATH = 1,
        ClientWasNotEnrolledForOtherReasons = 2
    }

    public enum HousingCategory
    {
        Missing = 0,
        ResidingInPermanentHousing = 1,
        HomelessAndScheduledToBecomeResidents = 2,
        ExitedPermanentHousing = 3,
        Other = 4
    }

    public enum HowConfirmed
    {
        Missing = 0,
        UnconfirmedPresumptiveOrSelfReport = 1,
        ConfirmedThroughAssessmentAndClinicalEvaluation = 2,
        CofirmedByPriorEvaluationOrClinicalRecords = 3
    }

    /// <summary>
    /// Shares codes 0 to 3 with HowConfirmed, so casting a HowConfirmed value to this type keeps
    /// its meaning; it adds the refusal and unknown codes 130 and 140 used across the other answer
    /// sets.
    /// </summary>
    public enum HowConfirmedWithNoOption
    {
        Missing = 0,
        UnconfirmedPresumptiveOrSelfReport = 1,
        ConfirmedThroughAssessmentAndClinicalEvaluation = 2,
        CofirmedByPriorEvaluationOrClinicalRecords = 3,
        ClientDoesNotKnow = 140,
        ClientRefused = 130
    }

    /// <summary>
    /// Codes 1 to 3 distinguish one parent, both parents and the only parent.
    /// </summary>
    public enum IncarceratedParent
    {
        Missing = 0,
        OneParent = 1,
        BothParents = 2,
        TheOnlyParent = 3
    }
}
