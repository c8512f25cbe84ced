/*
 * Holds the insurance, disability, domestic violence and veteran fields of a HUD record as
 * persisted properties on the partial HUDObject class. Every property here is hidden from list and
 * lookup list views, so it shows only in detail views. Each setter passes its own backing field to
 * SetPropertyValue, which stores the value and raises XPO change notification. Save checks come
 * from non-public bool properties marked RuleFromBoolProperty in the Save context. Six condition
 * questions require their "currently receiving services" follow-up once the condition is reported,
 * and the two military-service years must fall in 1900 to 2100 when VeteranStatus on the same
 * object is Yes.
 */
using System;

using System.Linq;


using DevExpress.Xpo;

using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;


using DevExpress.ExpressApp.ConditionalAppearance;

using DevExpress.ExpressApp.Model;

using DevExpress.ExpressApp;



using LorveRel.Module;

namespace DALMERO.Module.Models.HUDObjects
{
    public partial class HUDObject : BaseObject
    {
        #region InsuranceInformation
        #region PrivateInsurance
        /// <summary>
        /// Insurance answers use enumYesNo, a different enum from the YesNoResponse used by the
        /// disability questions, so values from one cannot be compared with or assigned to the
        /// other. No save rule ties the date and reason fields below to this answer, so they save
        /// whether the answer is yes or no.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceivePrivateInsurance
        {
            get { return _ReceivePrivateInsurance; }
            // XPO's SetPropertyValue compares the new value with the field, assigns it and raises
            // the property-changed notification, which keeps the object marked modified for its
            // session; every setter in this file follows this pattern.
            set { SetPropertyValue<enumYesNo>("ReceivePrivateInsurance", ref _ReceivePrivateInsurance, value); }
        }

        /// <summary>
        /// DateTime is a value type, so an unset date is never null and holds whatever the backing
        /// field starts with. Readers must treat that value as "no date" themselves.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime PrivateInsuranceDate
        {
            get { return _PrivateInsuranceDate; }
            set { SetPropertyValue<DateTime>("PrivateInsuranceDate", ref _PrivateInsuranceDate, value); }
        }

        /// <summary>
        /// Nothing here orders the end date against PrivateInsuranceDate, so an end date earlier
        /// than the start date saves without a validation error.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime PrivateInsuranceEndDate
        {
            get { return _PrivateInsuranceEndDate; }
            set { SetPropertyValue<DateTime>("PrivateInsuranceEndDate", ref _PrivateInsuranceEndDate, value); }
        }

        /// <summary>
        /// The reason is stored as a BenefitReason value next to the dates and is not checked
        /// against ReceivePrivateInsurance.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public BenefitReason PrivateInsuranceReason
        {
            get { return _PrivateInsuranceReason; }
            set { SetPropertyValue<BenefitReason>("PrivateInsuranceReason", ref _PrivateInsuranceReason, value); }
        }
        #endregion

        #region RyanWhiteInsurance
        /// <summary>
        /// The Ryan White group repeats the private insurance layout: an enumYesNo answer, a start
        /// date, an end date and a BenefitReason, all hidden from list views and with no save rule.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceiveRyanWhiteInsurance
        {
            get { return _ReceiveRyanWhiteInsurance; }
            set { SetPropertyValue<enumYesNo>("ReceiveRyanWhiteInsurance", ref _ReceiveRyanWhiteInsurance, value); }
        }

        /// <summary>
        /// Like the other insurance dates, this start date is independent of
        /// RyanWhiteInsuranceEndDate, and no rule compares them.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime RyanWhiteInsuranceDate
        {
            get { return _RyanWhiteInsuranceDate; }
            set { SetPropertyValue<DateTime>("RyanWhiteInsuranceDate", ref _RyanWhiteInsuranceDate, value); }
        }

        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime RyanWhiteInsuranceEndDate
        {
            get { return _RyanWhiteInsuranceEndDate; }
            set { SetPropertyValue<DateTime>("RyanWhiteInsuranceEndDate", ref _RyanWhiteInsuranceEndDate, value); }
        }

        [VisibleInListView(false), VisibleInLookupListView(false)]
        public BenefitReason RyanWhiteInsuranceReason
        {
            get { return _RyanWhiteInsuranceReason; }
            set { SetPropertyValue<BenefitReason>("RyanWhiteInsuranceReason", ref _RyanWhiteInsuranceReason, value); }
        }
        #endregion

        #region ADAPInsurance
        /// <summary>
        /// The ADAP group uses the same four-field layout as the other insurance sources. Keeping
        /// the property name string equal to the property name in each setter lets change
        /// notifications reach the right field.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceiveADAPInsurance
        {
            get { return _ReceiveADAPInsurance; }
            set { SetPropertyValue<enumYesNo>("ReceiveADAPInsurance", ref _ReceiveADAPInsurance, value); }
        }
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime ADAPInsuranceDate
        {
            get { return _ADAPInsuranceDate; }
            set { SetPropertyValue<DateTime>("ADAPInsuranceDate", ref _ADAPInsuranceDate, value); }
        }
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime ADAPInsuranceEndDate
        {
            get { return _ADAPInsuranceEndDate; }
            set { SetPropertyValue<DateTime>("ADAPInsuranceEndDate", ref _ADAPInsuranceEndDate, value); }
        }
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public BenefitReason ADAPInsuranceReason
        {
            get { return _ADAPInsuranceReason; }
            set { SetPropertyValue<BenefitReason>("ADAPInsuranceReason", ref _ADAPInsuranceReason, value); }
        }
        #endregion

        #region StateAdultsHealthInsurance
        /// <summary>
        /// The state adults health insurance group completes the four insurance sources. Each
        /// source is stored separately, so a record can report several sources at once.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceiveStateAdultsHealthInsurance
        {
            get { return _ReceiveStateAdultsHealthInsurance; }
            set { SetPropertyValue<enumYesNo>("ReceiveStateAdultsHealthInsurance", ref _ReceiveStateAdultsHealthInsurance, value); }
        }

        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime StateAdultsHealthInsuranceDate
        {
            get { return _StateAdultsHealthInsuranceDate; }
            set { SetPropertyValue<DateTime>("StateAdultsHealthInsuranceDate", ref _StateAdultsHealthInsuranceDate, value); }
        }

        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime StateAdultsHealthInsuranceEndDate
        {
            get { return _StateAdultsHealthInsuranceEndDate; }
            set { SetPropertyValue<DateTime>("StateAdultsHealthInsuranceEndDate", ref _StateAdultsHealthInsuranceEndDate, value); }
        }

        [VisibleInListView(false), VisibleInLookupListView(false)]
        public BenefitReason StateAdultsHealthInsuranceReason
        {
            get { return _StateAdultsHealthInsuranceReason; }
            set { SetPropertyValue<BenefitReason>("StateAdultsHealthInsuranceReason", ref _StateAdultsHealthInsuranceReason, value); }
        }
        #endregion
        #endregion

        #region Disability
        #region DisabilityInformation
        // EmploymentStatus is stored with the HUDEmploymentStatus type and carries no save rule or appearance
        // rule in this class.
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public HUDEmploymentStatus EmploymentStatus
        {
            get { return _EmploymentStatus; }
            set { SetPropertyValue<HUDEmploymentStatus>("EmploymentStatus", ref _EmploymentStatus, value); }
        }
        #endregion
        #region PhysicalDisability
        /// <summary>
        /// This is the condition question that drives
        /// ReceivingServicesForPhysicalDisabilitySelectedValid. Only YesNoResponse.Yes makes the
        /// follow-up required.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse PhysicalDisability
        {
            get { return _PhysicalDisability; }
            set { SetPropertyValue<YesNoResponse>("PhysicalDisability", ref _PhysicalDisability, value); }
        }
        /// <summary>
        /// This is the follow-up checked at save. Any value except YesNoResponse.Missing satisfies
        /// the rule, so an explicit No is accepted.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse CurrentlyReceivingServicesForPhysicalDisability
        {
            get { return _CurrentlyReceivingServicesForPhysicalDisability; }
            set { SetPropertyValue<YesNoResponse>("CurrentlyReceivingServicesForPhysicalDisability", ref _CurrentlyReceivingServicesForPhysicalDisability, value); }
        }
        /// <summary>
        /// In the Save context, XAF validation reads this property when the object is saved, and a
        /// false result blocks the save with the message shown. UsedProperties attaches the error
        /// to the follow-up field rather than to the condition field.
        /// </summary>
        [RuleFromBoolProperty("ReceivingServicesForPhysicalDisabilitySelectedValid", DefaultContexts.Save,
    "Currently Receiving Services for Physical Disability is required since a Physical Disability is chosen", UsedProperties = "CurrentlyReceivingServicesForPhysicalDisability")]
        bool ReceivingServicesForPhysicalDisabilitySelectedValid
        {
            get
            {
                // The condition must equal exactly Yes to require the follow-up. Other YesNoResponse
                // answers pass.
                if (PhysicalDisability == YesNoResponse.Yes)
                {
                    // Worked case: PhysicalDisability = Yes with the follow-up at Missing returns
                    // false and the save fails. If the follow-up is Yes or No, the check returns
                    // true. If PhysicalDisability is No, the check returns true whatever the
                    // follow-up holds.
                    if (CurrentlyReceivingServicesForPhysicalDisability != YesNoResponse.Missing)
                        return true;
                    else
                        return false;
                }
                else
                    return true;
            }
        }
        /// <summary>
        /// The during-project answer has no save rule, so it can stay unanswered even when the
        /// condition is Yes.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse ReceivedServicesForPhysicalDisabilityDuringProject
        {
            get { return _ReceivedServicesForPhysicalDisabilityDuringProject; }
            set { SetPropertyValue<YesNoResponse>("ReceivedServicesForPhysicalDisabilityDuringProject", ref _ReceivedServicesForPhysicalDisabilityDuringProject, value); }
        }
        #endregion
        #region DevelopmentalDisability
        /// <summary>
        /// This condition drives ReceivingServicesForDevelopmentalDisabilitySelectedValid and works
        /// the same way as the physical disability pair.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse DevelopmentalDisability
        {
            get { return _DevelopmentalDisability; }
            set { SetPropertyValue<YesNoResponse>("DevelopmentalDisability", ref _DevelopmentalDisability, value); }
        }
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse CurrentlyReceivingServicesForDevelopmentalDisability
        {
            get { return _CurrentlyReceivingServicesForDevelopmentalDisability; }
            set { SetPropertyValue<YesNoResponse>("CurrentlyReceivingServicesForDevelopmentalDisability", ref _CurrentlyReceivingServicesForDevelopmentalDisability, value); }
        }
        /// <summary>
        /// The rule id, the message and UsedProperties must all name the developmental follow-up. A
        /// copied rule that still names another field would attach its error to the wrong editor.
        /// </summary>
        [RuleFromBoolProperty("ReceivingServicesForDevelopmentalDisabilitySelectedValid", DefaultContexts.Save,
    "Currently Receiving Services for Developmental Disability is required since a Developmental Disability is chosen", UsedProperties = "CurrentlyReceivingServicesForDevelopmentalDisability")]
        bool ReceivingServicesForDevelopmentalDisabilitySelectedValid
        {
            get
            {
                // Only an exact Yes requires the follow-up. For example, DevelopmentalDisability =
                // No with the follow-up Missing still saves.
                if (DevelopmentalDisability == YesNoResponse.Yes)
                {
                    if (CurrentlyReceivingServicesForDevelopmentalDisability != YesNoResponse.Missing)
                        return true;
                    else
                        return false;
                }
                else
                    return true;
            }
        }
        /// <summary>
        /// This answer is optional at save, like every during-project field in this file.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse ReceivedServicesForDevelopmentalDisabilityDuringProject
        {
            get { return _ReceivedServicesForDevelopmentalDisabilityDuringProject; }
            set { SetPropertyValue<YesNoResponse>("ReceivedServicesForDevelopmentalDisabilityDuringProject", ref _ReceivedServicesForDevelopmentalDisabilityDuringProject, value); }
        }
        #endregion
        #region ChronicHealth
        /// <summary>
        /// The chronic health condition uses YesNoResponse and feeds
        /// ReceivingServicesForChronicHealthSelectedValid.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse ChronicHealth
        {
            get { return _ChronicHealth; }
            set { SetPropertyValue<YesNoResponse>("ChronicHealth", ref _ChronicHealth, value); }
        }
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse CurrentlyReceivingServicesForChronicHealth
        {
            get { return _CurrentlyReceivingServicesForChronicHealth; }
            set { SetPropertyValue<YesNoResponse>("CurrentlyReceivingServicesForChronicHealth", ref _CurrentlyReceivingServicesForChronicHealth, value); }
        }
        /// <summary>
        /// The save-time check pairs ChronicHealth with CurrentlyReceivingServicesForChronicHealth,
        /// and any error is shown on the follow-up field.
        /// </summary>
        [RuleFromBoolProperty("ReceivingServicesForChronicHealthSelectedValid", DefaultContexts.Save,
"Currently Receiving Services for Chronic Health is required since a Chronic Health Condition is chosen", UsedProperties = "CurrentlyReceivingServicesForChronicHealth")]
        bool ReceivingServicesForChronicHealthSelectedValid
        {
            get
            {
                // ChronicHealth = Yes with the follow-up Missing returns false and blocks the
                // save. Any other combination returns true.
                if (ChronicHealth == YesNoResponse.Yes)
                {
                    if (CurrentlyReceivingServicesForChronicHealth != YesNoResponse.Missing)
                        return true;
                    else
                        return false;
                }
                else
                    return true;
            }
        }
        /// <summary>
        /// There is no validation here, so this answer can differ from or contradict the
        /// currently-receiving answer.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse ReceivedServicesForChronicHealthDuringProject
        {
            get { return _ReceivedServicesForChronicHealthDuringProject; }
            set { SetPropertyValue<YesNoResponse>("ReceivedServicesForChronicHealthDuringProject", ref _ReceivedServicesForChronicHealthDuringProject, value); }
        }
        #endregion
        #region HIVAIDS
        /// <summary>
        /// The HIV/AIDS condition drives the HIV/AIDS follow-up check.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse HIVAIDS
        {
            get { return _HIVAIDS; }
            set { SetPropertyValue<YesNoResponse>("HIVAIDS", ref _HIVAIDS, value); }
        }
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse CurrentlyReceivingServicesForHIVAIDS
        {
            get { return _CurrentlyReceivingServicesForHIVAIDS; }
            set { SetPropertyValue<YesNoResponse>("CurrentlyReceivingServicesForHIVAIDS", ref _CurrentlyReceivingServicesForHIVAIDS, value); }
        }
        /// <summary>
        /// The rule is identified by the id string in the attribute, which differs in letter case
        /// from the property name below. Because the attribute sits on the property itself, the
        /// rule still reads this getter.
        /// </summary>
        [RuleFromBoolProperty("ReceivingServicesForHIVAIDSSelectedValid", DefaultContexts.Save,
"Currently Receiving Services for HIV / AIDS is required since an HIV / AIDS Condition is chosen", UsedProperties = "CurrentlyReceivingServicesForHIVAIDS")]
        bool ReceivingServicesForHIVAidsSelectedValid
        {
            get
            {
                // The check requires HIVAIDS = Yes and a follow-up other than Missing. For
                // example, Yes with Missing fails, and Yes with No passes.
                if (HIVAIDS == YesNoResponse.Yes)
                {
                    if (CurrentlyReceivingServicesForHIVAIDS != YesNoResponse.Missing)
                        return true;
                    else
                        return false;
                }
                else
                    return true;
            }
        }
        /// <summary>
        /// This answer is not validated.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse ReceivedServicesForHIVAIDSDuringProject
        {
            get { return _ReceivedServicesForHIVAIDSDuringProject; }
            set { SetPropertyValue<YesNoResponse>("ReceivedServicesForHIVAIDSDuringProject", ref _ReceivedServicesForHIVAIDSDuringProject, value); }
        }
        #endregion
        #region MentalHealth
        /// <summary>
        /// MentalHealth alone decides whether the mental health follow-up is required.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse MentalHealth
        {
            get { return _MentalHealth; }
            set { SetPropertyValue<YesNoResponse>("MentalHealth", ref _MentalHealth, value); }
        }
        /// <summary>
        /// The long-duration answer takes no part in ReceivingServicesForMentalHealthSelectedValid,
        /// so MentalHealth = Yes saves whatever this field holds, even Missing.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse MentalHealthExpectedToBeOfLongContinued
        {
            get { return _MentalHealthExpectedToBeOfLongContinued; }
            set { SetPropertyValue<YesNoResponse>("MentalHealthExpectedToBeOfLongContinued", ref _MentalHealthExpectedToBeOfLongContinued, value); }
        }
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse CurrentlyReceivingServicesForMentalHealth
        {
            get { return _CurrentlyReceivingServicesForMentalHealth; }
            set { SetPropertyValue<YesNoResponse>("CurrentlyReceivingServicesForMentalHealth", ref _CurrentlyReceivingServicesForMentalHealth, value); }
        }
        /// <summary>
        /// As with the other conditions, the message and highlight go to
        /// CurrentlyReceivingServicesForMentalHealth when the check fails.
        /// </summary>
        [RuleFromBoolProperty("ReceivingServicesForMentalHealthSelectedValid", DefaultContexts.Save,
"Currently Receiving Services for Mental Health is required since a Mental Health Condition is chosen", UsedProperties = "CurrentlyReceivingServicesForMentalHealth")]
        bool ReceivingServicesForMentalHealthSelectedValid
        {
            get
            {
                // Only MentalHealth = Yes with the follow-up at Missing fails the save.
                if (MentalHealth == YesNoResponse.Yes)
                {
                    if (CurrentlyReceivingServicesForMentalHealth != YesNoResponse.Missing)
                        return true;
                    else
                        return false;
                }
                else
                    return true;
            }
        }
        /// <summary>
        /// This answer is optional at save.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse ReceivedServicesForMentalHealthDuringProject
        {
            get { return _ReceivedServicesForMentalHealthDuringProject; }
            set { SetPropertyValue<YesNoResponse>("ReceivedServicesForMentalHealthDuringProject", ref _ReceivedServicesForMentalHealthDuringProject, value); }
        }
        #endregion
        #region SubstanceAbuse
        /// <summary>
        /// SubstanceAbuseCategory distinguishes alcohol, drug, or both. This lets a single field
        /// drive the follow-up rule without a separate yes/no answer.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public SubstanceAbuseCategory SubstanceAbuse
        {
            get { return _SubstanceAbuse; }
            set { SetPropertyValue<SubstanceAbuseCategory>("SubstanceAbuse", ref _SubstanceAbuse, value); }
        }
        /// <summary>
        /// The follow-up uses YesNoResponse like the other conditions.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse CurrentlyReceivingServicesForSubstanceAbuse
        {
            get { return _CurrentlyReceivingServicesForSubstanceAbuse; }
            set { SetPropertyValue<YesNoResponse>("CurrentlyReceivingServicesForSubstanceAbuse", ref _CurrentlyReceivingServicesForSubstanceAbuse, value); }
        }
        // Substance abuse uses SubstanceAbuseCategory rather tha YesNoResponse. The follow-up is required for
        // AlcoholAbuse, DrugAbuse or BothAlcoholAndDrugAbuse. Any other SubstanceAbuseCategory value skips the
        // check. If a new abuse category is added to SubstanceAbuseCategory, it must be added to this condition,
        // or that category will save without the follow-up.
        [RuleFromBoolProperty("ReceivingServicesForSubstanceAbuseSelectedValid", DefaultContexts.Save,
"Currently Receiving Services for Substance Abuse is required since a Substance Abuse Condition is chosen", UsedProperties = "CurrentlyReceivingServicesForSubstanceAbuse")]
        bool ReceivingServicesForSubstanceAbuseSelectedValid
        {
            get
            {
                // All three abuse values must be listed here because SubstanceAbuseCategory has no single Yes
                // value to test.
                if (SubstanceAbuse == SubstanceAbuseCategory.AlcoholAbuse || SubstanceAbuse == SubstanceAbuseCategory.BothAlcoholAndDrugAbuse || SubstanceAbuse == SubstanceAbuseCategory.DrugAbuse)
                {
                    // The follow-up is still a YesNoResponse, so DataNotCollected is the only value that
                    // fails.
                    if (CurrentlyReceivingServicesForSubstanceAbuse != YesNoResponse.Missing)
                        return true;
                    else
                        return false;
                }
                else
                    return true;
            }
        }
        /// <summary>
        /// This answer is not validated.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse ReceivedServicesForSubstanceAbuseDuringProject
        {
            get { return _ReceivedServicesForSubstanceAbuseDuringProject; }
            set { SetPropertyValue<YesNoResponse>("ReceivedServicesForSubstanceAbuseDuringProject", ref _ReceivedServicesForSubstanceAbuseDuringProject, value); }
        }
        #endregion
        #endregion

        #region DomesticViolenceHistory
        /// <summary>
        /// ImmediatePostData makes the editor write DVVictim to the object as soon as it changes,
        /// not when focus leaves. Views or rules that react to this value then update at once.
        /// </summary>
        [ImmediatePostData]
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse DVVictim
        {
            get { return _DVVictim; }
            set { SetPropertyValue<YesNoResponse>("DVVictim", ref _DVVictim, value); }
        }
        /// <summary>
        /// No save rule links this answer to DVVictim, so it can be set or left unanswered for any
        /// DVVictim value.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public TimeSinceDVExperience WhenDidDVExperienceOccur
        {
            get { return _WhenDidDVExperienceOccur; }
            set { SetPropertyValue<TimeSinceDVExperience>("WhenDidDVExperienceOccur", ref _WhenDidDVExperienceOccur, value); }
        }
        #endregion

        #region ProjectSpecificVeteranInformation
        /// <summary>
        /// The "0000" mask limits input to four digits, and "{0:0000}" pads the display. For
        /// example, 0 shows as 0000 and 987 shows as 0987.
        /// </summary>
        [ModelDefault("EditMask", "0000")]
        [ModelDefault("DisplayFormat", "{0:0000}")]
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public int YearEnteredMilitaryService
        {
            get { return _YearEnteredMilitaryService; }
            set { SetPropertyValue<int>("YearEnteredMilitaryService", ref _YearEnteredMilitaryService, value); }
        }
        /// <summary>
        /// This rule is Save-context only and reports its failure on YearEnteredMilitaryService.
        /// </summary>
        [RuleFromBoolProperty("YearEnteredMilitaryServiceRule", DefaultContexts.Save, CustomMessageTemplate = "Year entered military service must be between 1900 - 2100", UsedProperties = "YearEnteredMilitaryService")]
        protected bool YearEnteredMilitaryServiceCheck
        {
            get
            {
                // The year is checked only when VeteranStatus is exactly Yes. For any other
                // VeteranStatus value, including an out-of-range year such as 0, the object saves.
                if (VeteranStatus == YesNoResponse.Yes)
                {
                    // Both bounds are inclusive. For example, 1899 fails, 1900 and 2100 pass, and
                    // 2101 fails. When VeteranStatus is Yes, a year left at 0 fails.
                    if ((YearEnteredMilitaryService > 2100) || (YearEnteredMilitaryService < 1900))
                        return false;
                    else return true;
                }
                else return true;
            }
        }
        /// <summary>
        /// This field uses the same four-digit mask and padded display format as
        /// YearEnteredMilitaryService.
        /// </summary>
        [ModelDefault("EditMask", "0000")]
        [ModelDefault("DisplayFormat", "{0:0000}")]
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public int YearSeparatedFromMilitaryService
        {
            get { return _YearSeparatedFromMilitaryService; }
            set { SetPropertyValue<int>("YearSeparatedFromMilitaryService", ref _YearSeparatedFromMilitaryService, value); }
        }
        /// <summary>
        /// The separation year has its own rule id and message, so the two year errors are reported
        /// separately.
        /// </summary>
        [RuleFromBoolProperty("YearSeparatedFromMilitaryServiceRule", DefaultContexts.Save, CustomMessageTemplate = "Year separated from military service must be between 1900 - 2100", UsedProperties = "YearSeparatedFromMilitaryService")]
        protected bool YearSeparatedFromMilitaryServiceCheck
        {
            get
            {
                // This uses the same VeteranStatus gate as the entered-year check, so non-veterans
                // skip it.
                if (VeteranStatus == YesNoResponse.Yes)
                {
                    // The year is checked against its own range only, with inclusive bounds of
                    // 1900 and 2100. It is not compared with YearEnteredMilitaryService.
                    if ((YearSeparatedFromMilitaryService > 2100) || (YearSeparatedFromMilitaryService < 1900))
                        return false;
                    else return true;
                }
                else return true;
            }
        }
        #endregion
    }
}
