/*
 * Adds save-time validation rules and hidden persisted fields to the HUDObject partial class. Each
 * rule is a private bool property that DevExpress validation reads when the object is saved. A
 * false result blocks the save and flags the fields named in UsedProperties. Most rules share one
 * shape: a triggering answer, usually Yes, makes follow-up fields required, and without that
 * answer the rule passes. The rules only read current field values, so they can run in any order
 * and any number of times, while the public properties below store values through SetPropertyValue
 * into backing fields and stay hidden from list, detail and lookup views.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp.ConditionalAppearance;

namespace DALMERO.Module.Models.HUDObjects
{
    public partial class HUDObject : BaseObject
    {
        #region Properties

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
        /// <summary>
        /// This rule passes an empty message, unlike the homelessness and move-in rules. The two
        /// follow-ups in UsedProperties are the fields flagged when it fails, not
        /// PhysicalDisability itself.
        /// </summary>
        [RuleFromBoolProperty("PhysicalDisabilityRequired", DefaultContexts.Save, "", UsedProperties = "LongContinuedPhysicalDisability,PhysicalDisabilityDocumentedOnFile")]
        bool PhysicalDisabilityRequired
        {
            // Applies only when the disability answer is Yes. Both follow-ups must then be
            // something other than NotCollected. Any other main answer passes regardless of the
            // follow-ups.
            get { return !(PhysicalDisability == YesNoResponse.Yes) || (LongContinuedPhysicalDisability != YesNoResponse.Missing && PhysicalDisabilityDocumentedOnFile != YesNoResponse.Missing); }
        }
        #endregion
        #region Developmental Disability
        /// <summary>
        /// Example: DevelopmentalDisability Yes with the impairment answer filled in but
        /// DevelopmentalDisabilityDocumentedOnFile Missing returns false, so saving is blocked. A
        /// main answer other than Yes passes even with both follow-ups Missing.
        /// </summary>
        [RuleFromBoolProperty("DevelopmentalDisabilityRequired", DefaultContexts.Save, "", UsedProperties = "DevelopmentalDisabilityToImpairIndependentLiving,DevelopmentalDisabilityDocumentedOnFile")]
        bool DevelopmentalDisabilityRequired
        {
            get
            {
                // Same pattern as physical disability: both follow-ups are checked only after a
                // Yes answer.
                return !(DevelopmentalDisability == YesNoResponse.Yes) || (DevelopmentalDisabilityToImpairIndependentLiving != YesNoResponse.Missing &&
                    DevelopmentalDisabilityDocumentedOnFile != YesNoResponse.Missing);
            }
        }
        #endregion
        #region Chronic Health
        /// <summary>
        /// The main answer is compared with == against Yes, so only that exact member triggers the
        /// rule. Every other YesNoResponse value, including Missing itself, leaves the follow-ups
        /// optional.
        /// </summary>
        [RuleFromBoolProperty("ChronicHealthRequired", DefaultContexts.Save, "", UsedProperties = "ChronicHealthToImpairIndependentLiving,ChronicHealthDocumentedOnFile")]
        bool ChronicHealthRequired
        {
            // Both chronic-health follow-ups are required only after a Yes answer.
            get { return !(ChronicHealth == YesNoResponse.Yes) || (ChronicHealthToImpairIndependentLiving != YesNoResponse.Missing && ChronicHealthDocumentedOnFile != YesNoResponse.Missing); }
        }
        #endregion
        #region HIV/AIDS
        /// <summary>
        /// Only the two follow-ups are flagged when this rule fails. HIVAIDS itself is not listed
        /// in UsedProperties.
        /// </summary>
        [RuleFromBoolProperty("HIVAIDSRequired", DefaultContexts.Save, "", UsedProperties = "HIVAIDSToImpairIndependentLiving,HIVAIDSDocumentedOnFile")]
        bool HIVAIDSRequired
        {
            // Both HIV/AIDS follow-ups are required only after a Yes answer.
            get { return !(HIVAIDS == YesNoResponse.Yes) || (HIVAIDSToImpairIndependentLiving != YesNoResponse.Missing && HIVAIDSDocumentedOnFile != YesNoResponse.Missing); }
        }
        #endregion
        #region Mental Health
        /// <summary>
        /// MentalHealthHowConfirmed and MentalHealthIfSMIHowConfirmed, declared further down, are
        /// not part of this rule. Only the long-continued and documented answers are required after
        /// a Yes.
        /// </summary>
        [RuleFromBoolProperty("MentalHealthRequired", DefaultContexts.Save, "", UsedProperties = "MentalHealthExpectedToBeOfLongContinued,MentalHealthDocumentedOnFile")]
        bool MentalHealthRequired
        {
            // The long-continued follow-up here is MentalHealthExpectedToBeOfLongContinued,
            // declared with the main answers, not a separate ToImpair property.
            get { return !(MentalHealth == YesNoResponse.Yes) || (MentalHealthExpectedToBeOfLongContinued != YesNoResponse.Missing && MentalHealthDocumentedOnFile != YesNoResponse.Missing); }
        }
        #endregion
        #region Substance Abuse
        /// <summary>
        /// UsedProperties names all three follow-ups checked in the getter, so each is flagged when
        /// any one of them is Missing.
        /// </summary>
        [RuleFromBoolProperty("SubstanceAbuseRequired", DefaultContexts.Save, "", UsedProperties = "SubstanceAbuseToImpairIndependentLiving,SubstanceAbuseDocumentedOnFile,CurrentlyReceivingServicesForSubstanceAbuse")]
        bool SubstanceAbuseRequired
        {
            // Example: SubstanceAbuse DrugAbuse with ToImpair and DocumentedOnFile answered but
            // CurrentlyReceivingServicesForSubstanceAbuse Missing returns false.
            // SubstanceAbuseHowConfirmed is not checked here.
            get
            {
                // Three answers trigger the rule: alcohol, drug, or both. Each of them requires
                // all three follow-ups, including whether services are currently received. Every
                // other answer passes.
                return (SubstanceAbuse != SubstanceAbuseCategory.AlcoholAbuse && SubstanceAbuse != SubstanceAbuseCategory.BothAlcoholAndDrugAbuse && SubstanceAbuse != SubstanceAbuseCategory.DrugAbuse) ||
                    (SubstanceAbuseToImpairIndependentLiving != YesNoResponse.Missing && SubstanceAbuseDocumentedOnFile != YesNoResponse.Missing &&
                        CurrentlyReceivingServicesForSubstanceAbuse != YesNoResponse.Missing);
            }
        }
        #endregion

        #region PH
        /// <summary>
        /// Only ResidentialMoveInDate is flagged on failure, not the yes/no answer that triggers
        /// the rule.
        /// </summary>
        [RuleFromBoolProperty("MoveInDateRequired", DefaultContexts.Save, "Residential Move-In Date is required", UsedProperties = "ResidentialMoveInDate")]
        bool MoveInDateRequired
        {
            // Example: any answer other than Yes passes even with the date left at its default,
            // and a Yes passes once any other date is set.
            get
            {
                // DateTime.MinValue stands for "no date entered", because the non-nullable
                // ResidentialMoveInDate defaults to it. A Yes answer with that value blocks
                // saving.
                return !(ResidentialMoveInDateInPermanentHousing == YesNoResponse.Yes) || !(ResidentialMoveInDate == DateTime.MinValue);
            }
        }
        #endregion

        // Hidden from every view but still persisted. SetPropertyValue stores the value and raises
        // the change notification.
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public string HousingAssessmentDispositionOther
        {
            get { return _HousingAssessmentDispositionOther; }
            // Passing the backing field by ref lets XPO record the change, so the new value is
            // written on the next commit.
            set { SetPropertyValue("HousingAssessmentDispositionOther", ref _HousingAssessmentDispositionOther, value); }
        }

        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public HousingAssessmentAtExitSubsidy HousingAssessmentAtExitSubsidy
        {
            get { return _HousingAssessmentAtExitSubsidy; }
            set { SetPropertyValue("HousingAssessmentAtExitSubsidy", ref _HousingAssessmentAtExitSubsidy, value); }
        }

        /// <summary>
        /// CollectionType is written with its full namespace because inside this class the bare
        /// name means the nullable CollectionType property, whose type is not the enum itself, so
        /// CollectionType.ProjectEntry would not resolve to the enum member. A null CollectionType
        /// is not equal to ProjectEntry, so the rule passes.
        /// </summary>
        [RuleFromBoolProperty("ClientLocationRequired", DefaultContexts.Save, "Client Location is required", UsedProperties = "ClientLocation")]
        bool ClientLocationRequired
        {
            // Checked only for Entry collections; Exit, other types and null all pass. At Entry,
            // NotCollected blocks saving.
            get { return !(CollectionType == DALMERO.Module.Models.HUDObjects.CollectionType.ProjectEntry) || !(ClientLocation == ClientLocation.Missing); }
        }
        /// <summary>
        /// Here the property and its enum share both name and type, so ClientLocation.Missing in
        /// the rule above resolves to the enum member without qualification.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public ClientLocation ClientLocation
        {
            get { return _ClientLocation; }
            set { SetPropertyValue("ClientLocation", ref _ClientLocation, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        public RelationshipToHeadOfHousehold RelationshipToHeadOfHousehold
        {
            get { return _RelationshipToHeadOfHousehold; }
            set { SetPropertyValue("RelationshipToHeadOfHousehold", ref _RelationshipToHeadOfHousehold, value); }
        }

        [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
        public HousingAssessmentAtExit HousingAssessmentAtExit
        {
            get { return _HousingAssessmentAtExit; }
            set { SetPropertyValue("HousingAssessmentAtExit", ref _HousingAssessmentAtExit, value); }
        }

        #region Domestic Violence
        /// <summary>
        /// The rule ID DateOfDVRequired differs from the property name, and the ID is what
        /// validation reports. Example: DVVictim Yes, timing Missing and CollectionType ProjectExit
        /// returns true through the last test, so only entry records are blocked.
        /// </summary>
        [RuleFromBoolProperty("DateOfDVRequired", DefaultContexts.Save, "When Did DV Experience Occur is required", UsedProperties = "WhenDidDVExperienceOccur")]
        bool DomesticViolenceRequired
        {
            // Timing is required only when DVVictim is Yes and the collection type is Entry. Every
            // other collection type, including null, passes even when the timing is NotCollected.
            get { return !(DVVictim == YesNoResponse.Yes) || WhenDidDVExperienceOccur != TimeSinceDVExperience.Missing || CollectionType != DALMERO.Module.Models.HUDObjects.CollectionType.ProjectEntry; }
        }
        #endregion

        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public HowConfirmed MentalHealthHowConfirmed
        {
            get { return _MentalHealthHowConfirmed; }
            set { SetPropertyValue("MentalHealthHowConfirmed", ref _MentalHealthHowConfirmed, value); }
        }

        /// <summary>
        /// Uses HowConfirmedWithNoOption rather than HowConfirmed, the type of the mental-health
        /// and substance-abuse confirmation fields beside it.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public HowConfirmedWithNoOption MentalHealthIfSMIHowConfirmed
        {
            get { return _MentalHealthIfSMIHowConfirmed; }
            set { SetPropertyValue("MentalHealthIfSMIHowConfirmed", ref _MentalHealthIfSMIHowConfirmed, value); }
        }

        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public HowConfirmed SubstanceAbuseHowConfirmed
        {
            get { return _SubstanceAbuseHowConfirmed; }
            set { SetPropertyValue("SubstanceAbuseHowConfirmed", ref _SubstanceAbuseHowConfirmed, value); }
        }

        /// <summary>
        /// A YesNoResponse like DVVictim, but the domestic-violence rule does not read it, so any
        /// value saves.
        /// </summary>
        [VisibleInLookupListView(false), VisibleInListView(false), VisibleInDetailView(false)]
        public YesNoResponse AreYouCurrentlyFleeing
        {
            get { return _AreYouCurrentlyFleeing; }
            set { SetPropertyValue("AreYouCurrentlyFleeing", ref _AreYouCurrentlyFleeing, value); }
        }

        /// <summary>
        /// This DateTime is not nullable, so an unset value reads as DateTime.MinValue. That is the
        /// same default the move-in rule treats as no date.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public DateTime DateOfContact
        {
            get { return _DateOfContact; }
            set { SetPropertyValue("DateOfContact", ref _DateOfContact, value); }
        }

        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public LocationOfContact LocationOfContact
        {
            get { return _LocationOfContact; }
            set { SetPropertyValue("LocationOfContact", ref _LocationOfContact, value); }
        }

        /// <summary>
        /// The same DateTime.MinValue default applies here and to DateOfStatusDetermination when no
        /// date was ever set.
        /// </summary>
        [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
        public DateTime DateOfEngagement
        {
            get { return _DateOfEngagement; }
            set { SetPropertyValue("DateOfEngagement", ref _DateOfEngagement, value); }
        }

        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public DateTime DateOfStatusDetermination
        {
            get { return _DateOfStatusDetermination; }
            set { SetPropertyValue("DateOfStatusDetermination", ref _DateOfStatusDetermination, value); }
        }

        /// <summary>
        /// Typed enumYesNo, not YesNoResponse like the neighbouring yes/no answers, so
        /// YesNoResponse members cannot be compared with it directly.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
        public enumYesNo ClientBecameEnrolledInPATH
        {
            get { return _ClientBecameEnrolledInPATH; }
            set { SetPropertyValue("ClientBecameEnrolledInPATH", ref _ClientBecameEnrolledInPATH, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        public YesNoResponse ConnectionWithSOAR
        {
            get { return _ConnectionWithSOAR; }
            set { SetPropertyValue("ConnectionWithSOAR", ref _ConnectionWithSOAR, value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        public TimesHomelessV2 NumberOfTimesHomeless
        {
            get { return _NumberOfTimesHomeless; }
            set { SetPropertyValue("NumberOfTimesHomeless", ref _NumberOfTimesHomeless, value); }
        }
        #endregion
    }
}
