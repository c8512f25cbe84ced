/*
 * Lists the funding programs a record can name, each as a fixed integer code grouped by the agency
 * prefix in the member names.
 */
namespace DALMERO.Module.Models.HUDObjects
{
    /// <summary>
    /// Codes run in agency blocks: HUD-prefixed members take 1 to 8, HHS 9 to 11 and VA 12 to 19,
    /// so a test such as 12 &lt;= code &lt;= 19 picks out the VA programs; 20 and 21 come after all
    /// three blocks.
    /// </summary>
    public enum FundingSource
    {
        /// <summary>
        /// Zero is the enum's default, so a field never assigned reads as Missing.
        /// </summary>
        Missing = 0,
        HUDSupportiveHousingProgram = 1,
        HUDShelterPlusCare = 2,
        HUDSection8ModerateRehabilitationProgram = 3,
        HUDContinuumOfCareProgram = 4,
        HUDEmergencySolutionsGrantProgramIncludesEmergencyShelterGrantProgram = 5,
        HUDRuralHousingStabilityProgram = 6,
        HUDHousingOpportunitiesForPersonsWithAIDSHOPWA = 7,
        HUDVeteransAffairsSupportiveHousingVASHProgram = 8,
        HHSRunawayAndHomelessYouthPrograms = 9,
        HHSProjectsForAssistanceInTransitionFromHomelessnessPATH = 10,
        HHSHealthcareForTheHomeless = 11,
        VAGrantAndPerDiemProgram = 12,
        VASupportiveServicesForVeteranFamiliesSSVF = 13,
        VAHomelessnessPreventionDemonstrationProgram = 14,
        VAResidentialRehabilitationTreatmentProgramsRRTPDomiciliaryDOM = 15,
        VACompensatedWorkTherapyCWTTransitionalResidenceTR = 16,
        VAHealthCareForHomelessVeteransHCHVResidentialTreatmentProgram = 17,
        VAHealthCareForReEntryVeteransHCRV = 18,
        VAVACommunityContractEmergencyHousing = 19,
        NANotApplicable = 20,
        OtherIdentify = 21,
    }
}
