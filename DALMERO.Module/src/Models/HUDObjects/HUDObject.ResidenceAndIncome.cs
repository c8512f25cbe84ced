/*
 * Holds the residence, disability, exit, zip code and income fields of a HUD client record,
 * together with the save-time validation rules that keep them consistent. Each rule is a private
 * bool property that XAF checks on save: a false result breaks the rule and reports its message
 * against the property named in UsedProperties. Most rules pair a response with a second value.
 * Examples are an answer with its DataCollectionStatus, a zip code with its quality flag, and an
 * income flag with its amount. A change to one value in a pair can therefore break a rule that
 * reads the other. Setters all go through SetPropertyValue, so XPO sees each change.
 */
namespace DALMERO.Module.Models.HUDObjects {
    using System;
    using DevExpress.ExpressApp.ConditionalAppearance;
    using DevExpress.Persistent.Base;
    using DevExpress.Persistent.Validation;
    using DevExpress.Xpo;
    using DevExpress.Persistent.BaseImpl;

    public partial class HUDObject : BaseObject {
        /// <summary>
        /// Fails only when Gender is one of the three non-answers and GenderType still claims
        /// DataCollected. The error is shown on GenderType, not Gender.
        /// </summary>
        [RuleFromBoolProperty("GenderNotSelectedValid", DefaultContexts.Save, "Gender Type selection is invalid since a Gender is not chosen", UsedProperties = "GenderType")]
        bool GenderNotSelectedValid {
            get {
                // Example: Gender = ClientRefused with GenderType = DataCollected returns false.
                // The same Gender with any other GenderType passes. No case here requires
                // DataCollected for a real gender answer.
                if ((this.Gender == GenderCategory.Missing || this.Gender == GenderCategory.ClientDoesNotKnow || this.Gender == GenderCategory.ClientRefused) && (this.GenderType == DataCollectionStatus.DataCollected)) {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// ImmediatePostData makes the editor commit the value as soon as it changes, so appearance
        /// and validation that depend on it update without leaving the field.
        /// </summary>
        [ImmediatePostData]
        [VisibleInLookupListView(false), VisibleInListView(false)]
        public YesNoResponse VeteranStatus {
            get { return this._VeteranStatus; }
            // SetPropertyValue stores into the backing field and raises the XPO change
            // notification, which marks the object as modified for the next save.
            set { SetPropertyValue<YesNoResponse>("VeteranStatus", ref this._VeteranStatus, value); }
        }

        /// <summary>
        /// Posted immediately because two rules below read it together with DisablingConditionType,
        /// and the user should see the effect of a change before saving.
        /// </summary>
        [ImmediatePostData]
        [VisibleInLookupListView(false), VisibleInListView(false)]
        public YesNoResponse DisablingCondition {
            get { return this._DisablingCondition; }
            set { SetPropertyValue<YesNoResponse>("DisablingCondition", ref this._DisablingCondition, value); }
        }


        /// <summary>
        /// Not posted immediately. Whether a given value is allowed depends wholly on
        /// DisablingCondition, as enforced by the two rules that follow.
        /// </summary>
        [VisibleInLookupListView(false), VisibleInListView(false)]
        public DataCollectionStatus DisablingConditionType {
            get { return this._DisablingConditionType; }
            set { SetPropertyValue<DataCollectionStatus>("DisablingConditionType", ref this._DisablingConditionType, value); }
        }

        /// <summary>
        /// This rule is the converse of DisablingConditionNotSelectedValid. A real answer requires
        /// DataCollected, and a NotNull, ClientDoesNotKnow or ClientRefused answer forbids it.
        /// Together the two rules make DisablingConditionType exactly track whether a substantive
        /// answer was given. If a value is added to YesNoResponse, check whether it belongs in the excluded
        /// set of both rules.
        /// </summary>
        [RuleFromBoolProperty("DisablingConditionSelectedValid", DefaultContexts.Save, "Disabling Condition Type selection is invalid since a Disabling Condition is chosen", UsedProperties = "DisablingConditionType")]
        bool DisablingConditionSelectedValid {
            get {
                // Example: any DisablingCondition outside Missing, ClientDoesNotKnow and
                // ClientRefused, paired with a type other than DataCollected, returns false. A
                // ClientRefused condition never fails here, whatever the type.
                if ((this.DisablingCondition != YesNoResponse.Missing && this.DisablingCondition != YesNoResponse.ClientDoesNotKnow && this.DisablingCondition != YesNoResponse.ClientRefused) && (this.DisablingConditionType != DataCollectionStatus.DataCollected)) {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Handles the opposite case: a non-answer must not be marked DataCollected. The rule id
        /// contains a space, unlike the property name, and is kept as written.
        /// </summary>
        [RuleFromBoolProperty("Disabling ConditionNotSelectedValid", DefaultContexts.Save, "Disabling Condition Type selection is invalid since a Disabling Condition is not chosen", UsedProperties = "DisablingConditionType")]
        bool DisablingConditionNotSelectedValid {
            get {
                // Example: DisablingCondition = Missing with type DataCollected returns false.
                // Missing with any other status passes. Combined with the rule above, every
                // combination is covered and exactly one status outcome is allowed per answer
                // group.
                if ((this.DisablingCondition == YesNoResponse.Missing || this.DisablingCondition == YesNoResponse.ClientDoesNotKnow || this.DisablingCondition == YesNoResponse.ClientRefused) && (this.DisablingConditionType == DataCollectionStatus.DataCollected)) {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Posted immediately so the paired ResidencePriorToProjectEntryType rules can react to the
        /// change in the form.
        /// </summary>
        [ImmediatePostData]
        [VisibleInLookupListView(false), VisibleInListView(false)]
        public TypeOfResidence ResidencePriorToProjectEntry {
            get { return this._ResidencePriorToProjectEntry; }
            set { SetPropertyValue<TypeOfResidence>("ResidencePriorToProjectEntry", ref this._ResidencePriorToProjectEntry, value); }
        }

        /// <summary>
        /// Its allowed value follows ResidencePriorToProjectEntry through the two residence rules:
        /// DataCollected for a real answer, anything else for a non-answer.
        /// </summary>
        [VisibleInLookupListView(false), VisibleInListView(false)]
        public DataCollectionStatus ResidencePriorToProjectEntryType {
            get { return this._ResidencePriorToProjectEntryType; }
            set { SetPropertyValue<DataCollectionStatus>("ResidencePriorToProjectEntryType", ref this._ResidencePriorToProjectEntryType, value); }
        }

        /// <summary>
        /// This rule applies the same test as DisablingConditionSelectedValid, to the residence
        /// answer and its type.
        /// </summary>
        [RuleFromBoolProperty("ResidencePriorToProjectEntrySelectedValid", DefaultContexts.Save, "Residence Prior To Project Entry Type selection is invalid since a Residence Prior To Project Entry is chosen", UsedProperties = "ResidencePriorToProjectEntryType")]
        bool ResidencePriorToProjectEntrySelectedValid {
            get {
                // The fully qualified TypeOfResidence names refer to the same enum as the short
                // name in the first comparison, so all three tests compare against one type.
                if ((this.ResidencePriorToProjectEntry != TypeOfResidence.Missing && this.ResidencePriorToProjectEntry != Module.Models.HUDObjects.TypeOfResidence.ClientDoesNotKnow && this.ResidencePriorToProjectEntry != Module.Models.HUDObjects.TypeOfResidence.ClientRefused) && (this.ResidencePriorToProjectEntryType != DataCollectionStatus.DataCollected)) {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Example: ResidencePriorToProjectEntry = ClientDoesNotKnow with type DataCollected
        /// returns false. If a new non-answer value is added to TypeOfResidence, it has to appear
        /// in this rule and in the rule above, or the pair will contradict each other.
        /// </summary>
        [RuleFromBoolProperty("ResidencePriorToProjectEntryNotSelectedValid", DefaultContexts.Save, "Residence Prior To Project Entry Type selection is invalid since a Residence Prior To Project Entry is not chosen", UsedProperties = "ResidencePriorToProjectEntryType")]
        bool ResidencePriorToProjectEntryNotSelectedValid {
            get {
                if ((this.ResidencePriorToProjectEntry == TypeOfResidence.Missing || this.ResidencePriorToProjectEntry == Module.Models.HUDObjects.TypeOfResidence.ClientDoesNotKnow || this.ResidencePriorToProjectEntry == Module.Models.HUDObjects.TypeOfResidence.ClientRefused) && (this.ResidencePriorToProjectEntryType == DataCollectionStatus.DataCollected)) {
                    return false;
                }
                return true;
            }
        }

        [VisibleInLookupListView(false), VisibleInListView(false)]
        public LengthOfStay LengthOfStay {
            get { return this._LengthOfStay; }
            set { SetPropertyValue<LengthOfStay>("LengthOfStay", ref this._LengthOfStay, value); }
        }

        /// <summary>
        /// Destination has no status companion. Its only check is the exit-time requirement in
        /// ExitDestinationRequired.
        /// </summary>
        [VisibleInLookupListView(false), VisibleInListView(false)]
        public Destination Destination {
            get { return this._Destination; }
            set { SetPropertyValue<Destination>("Destination", ref this._Destination, value); }
        }

        /// <summary>
        /// ResultType Information makes this a notice only, so a false result is reported but does
        /// not block the save.
        /// </summary>
        [RuleFromBoolProperty("DomesticViolenceSuggested", DefaultContexts.Save, "Domestic Violence Victim/Survivor should be filled in for adults and Head of Household", UsedProperties = "DVVictim", ResultType = ValidationResultType.Information)]
        bool DomesticViolenceSuggested {
            // Only a ProjectEntry record with DVVictim still Missing produces the notice. At exit,
            // or with any DVVictim answer including the non-answers, it returns true.
            get { if (this.DVVictim == YesNoResponse.Missing && this.CollectionType == Module.Models.HUDObjects.CollectionType.ProjectEntry) { return false; } else { return true; } }
        }

        /// <summary>
        /// The rule id is DestinationIsRequired while the property is ExitDestinationRequired, so
        /// both names are needed when searching for this rule.
        /// </summary>
        [RuleFromBoolProperty("DestinationIsRequired", DefaultContexts.Save, "Destination is required", UsedProperties = "Destination")]
        bool ExitDestinationRequired {
            get {
                // All three conditions must hold to fail. A ProjectExit record with Destination
                // Missing but an InformationDate before the fixed cutoff passes, and entry records
                // never fail whatever their destination.
                if (this.CollectionType == Module.Models.HUDObjects.CollectionType.ProjectExit && this.Destination == Module.Models.HUDObjects.Destination.Missing && this.InformationDate >= new DateTime(2015, 10, 1)) { return false; } else { return true; }
            }
        }

        /// <summary>
        /// UsedProperties names only the flag, so the error is shown on ReceivingEI even though the
        /// amount is what made it fail.
        /// </summary>
        [RuleFromBoolProperty("EICheck", DefaultContexts.Save, "Client should be receiving this funding since the amount is greater than 0", UsedProperties = "ReceivingEI")]
        bool EICheck {
            get {
                // Any nonzero amount fails while ReceivingEI is No, including a negative one,
                // even though the message speaks of "greater than 0". An amount of exactly zero
                // passes whatever the flag is, and a Yes flag never fails this check. The income
                // checks below all follow this same pattern, each pairing its own flag with its own
                // amount.
                if (this.ReceivingEI == enumYesNo.No && this.EIAmount != Decimal.Zero) { return false; } else { return true; }
            }
        }

        [RuleFromBoolProperty("UICheck", DefaultContexts.Save, "Client should be receiving this funding since the amount is greater than 0", UsedProperties = "ReceivingUI")]
        bool UICheck {
            get {
                // Any nonzero UIAmount is rejected while ReceivingUI is No.
                if (this.ReceivingUI == enumYesNo.No && this.UIAmount != Decimal.Zero) { return false; } else { return true; }
            }
        }

        [RuleFromBoolProperty("SSICheck", DefaultContexts.Save, "Client should be receiving this funding since the amount is greater than 0", UsedProperties = "ReceivingSSI")]
        bool SSICheck {
            get {
                // Any nonzero SSIAmount is rejected while ReceivingSSI is No.
                if (this.ReceivingSSI == enumYesNo.No && this.SSIAmount != Decimal.Zero) { return false; } else { return true; }
            }
        }

        [RuleFromBoolProperty("SSDICheck", DefaultContexts.Save, "Client should be receiving this funding since the amount is greater than 0", UsedProperties = "ReceivingSSDI")]
        bool SSDICheck {
            get {
                // Any nonzero SSDIAmount is rejected while ReceivingSSDI is No.
                if (this.ReceivingSSDI == enumYesNo.No && this.SSDIAmount != Decimal.Zero) { return false; } else { return true; }
            }
        }

        [RuleFromBoolProperty("VAServiceCheck", DefaultContexts.Save, "Client should be receiving this funding since the amount is greater than 0", UsedProperties = "ReceivingVAService")]
        bool VAServiceCheck {
            get {
                // Same flag-and-amount test, here between ReceivingVAService and VAServiceAmount.
                if (this.ReceivingVAService == enumYesNo.No && this.VAServiceAmount != Decimal.Zero) { return false; } else { return true; }
            }
        }

        [RuleFromBoolProperty("VANonServiceCheck", DefaultContexts.Save, "Client should be receiving this funding since the amount is greater than 0", UsedProperties = "ReceivingVANonService")]
        bool VANonServiceCheck {
            get {
                // Rejects a nonzero VANonServiceAmount while ReceivingVANonService is No.
                if (this.ReceivingVANonService == enumYesNo.No && this.VANonServiceAmount != Decimal.Zero) { return false; } else { return true; }
            }
        }

        [RuleFromBoolProperty("PrivateDisabilityInsuranceCheck", DefaultContexts.Save, "Client should be receiving this funding since the amount is greater than 0", UsedProperties = "ReceivingPrivateDisabilityInsurance")]
        bool PrivateDisabilityInsuranceCheck {
            get {
                // Rejects a nonzero PrivateDisabilityInsuranceAmount while the matching flag is
                // No.
                if (this.ReceivingPrivateDisabilityInsurance == enumYesNo.No && this.PrivateDisabilityInsuranceAmount != Decimal.Zero) { return false; } else { return true; }
            }
        }

        [RuleFromBoolProperty("WorkersCompensationCheck", DefaultContexts.Save, "Client should be receiving this funding since the amount is greater than 0", UsedProperties = "ReceivingWorkersCompensation")]
        bool WorkersCompensationCheck {
            get {
                // Rejects a nonzero WorkersCompensationAmount while ReceivingWorkersCompensation
                // is No.
                if (this.ReceivingWorkersCompensation == enumYesNo.No && this.WorkersCompensationAmount != Decimal.Zero) { return false; } else { return true; }
            }
        }

        [RuleFromBoolProperty("TANFCheck", DefaultContexts.Save, "Client should be receiving this funding since the amount is greater than 0", UsedProperties = "ReceivingTANF")]
        bool TANFCheck {
            get {
                // Rejects a nonzero TANFAmount while ReceivingTANF is No.
                if (this.ReceivingTANF == enumYesNo.No && this.TANFAmount != Decimal.Zero) { return false; } else { return true; }
            }
        }

        [RuleFromBoolProperty("GACheck", DefaultContexts.Save, "Client should be receiving this funding since the amount is greater than 0", UsedProperties = "ReceivingGA")]
        bool GACheck {
            get {
                // Rejects a nonzero GAAmount while ReceivingGA is No.
                if (this.ReceivingGA == enumYesNo.No && this.GAAmount != Decimal.Zero) { return false; } else { return true; }
            }
        }

        [RuleFromBoolProperty("RetirementIncomeFromSSCheck", DefaultContexts.Save, "Client should be receiving this funding since the amount is greater than 0", UsedProperties = "ReceivingRetirementIncomeFromSS")]
        bool RetirementIncomeFromSSCheck {
            get {
                // Rejects a nonzero RetirementIncomeFromSSAmount while the matching flag is No.
                if (this.ReceivingRetirementIncomeFromSS == enumYesNo.No && this.RetirementIncomeFromSSAmount != Decimal.Zero) { return false; } else { return true; }
            }
        }

        [RuleFromBoolProperty("VeteransPensionCheck", DefaultContexts.Save, "Client should be receiving this funding since the amount is greater than 0", UsedProperties = "ReceivingVeteransPension")]
        bool VeteransPensionCheck {
            get {
                // Rejects a nonzero VeteransPensionAmount while ReceivingVeteransPension is No.
                if (this.ReceivingVeteransPension == enumYesNo.No && this.VeteransPensionAmount != Decimal.Zero) { return false; } else { return true; }
            }
        }

        [RuleFromBoolProperty("PensionFromFormerJobCheck", DefaultContexts.Save, "Client should be receiving this funding since the amount is greater than 0", UsedProperties = "ReceivingPensionFromFormerJob")]
        bool PensionFromFormerJobCheck {
            get {
                // Rejects a nonzero PensionFromFormerJobAmount while ReceivingPensionFromFormerJob
                // is No.
                if (this.ReceivingPensionFromFormerJob == enumYesNo.No && this.PensionFromFormerJobAmount != Decimal.Zero) { return false; } else { return true; }
            }
        }

        [RuleFromBoolProperty("ChildSupportCheck", DefaultContexts.Save, "Client should be receiving this funding since the amount is greater than 0", UsedProperties = "ReceivingChildSupport")]
        bool ChildSupportCheck {
            get {
                // Rejects a nonzero ChildSupportAmount while ReceivingChildSupport is No.
                if (this.ReceivingChildSupport == enumYesNo.No && this.ChildSupportAmount != Decimal.Zero) { return false; } else { return true; }
            }
        }

        [RuleFromBoolProperty("AlimonyOrOtherSpousalSupportCheck", DefaultContexts.Save, "Client should be receiving this funding since the amount is greater than 0", UsedProperties = "ReceivingAlimonyOrOtherSpousalSupport")]
        bool AlimonyOrOtherSpousalSupportCheck {
            get {
                // Rejects a nonzero AlimonyOrOtherSpousalSupportAmount while the matching flag is
                // No.
                if (this.ReceivingAlimonyOrOtherSpousalSupport == enumYesNo.No && this.AlimonyOrOtherSpousalSupportAmount != Decimal.Zero) { return false; } else { return true; }
            }
        }


        [RuleFromBoolProperty("OtherSourceCheck", DefaultContexts.Save, "Client should be receiving this funding since the amount is greater than 0", UsedProperties = "ReceivingOtherSource")]
        bool OtherSourceCheck {
            get {
                // OtherSourceAmount has to be zero whenever ReceivingOtherSource is No.
                if (this.ReceivingOtherSource == enumYesNo.No && this.OtherSourceAmount != Decimal.Zero) { return false; } else { return true; }
            }
        }


        /// <summary>
        /// Plain string with no format or length rule in this file. Null and empty are both
        /// accepted on save.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public string PersonalIdentificationNumber {
            get { return this._PersonalIdentificationNumber; }
            set { SetPropertyValue<string>("PersonalIdentificationNumber", ref this._PersonalIdentificationNumber, value); }
        }

        /// <summary>
        /// Stored as a LengthOfTimeHomeless category rather than a count, and no rule in this file
        /// ties it to ApproximateDateStarted.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public LengthOfTimeHomeless LengthOfTimeOnStreetEmergencyShelterOrSafeHaven {
            get { return this._LengthOfTimeOnStreetEmergencyShelterOrSafeHaven; }
            set { SetPropertyValue<LengthOfTimeHomeless>("LengthOfTimeOnStreetEmergencyShelterOrSafeHaven", ref this._LengthOfTimeOnStreetEmergencyShelterOrSafeHaven, value); }
        }

        /// <summary>
        /// Not posted immediately and not read by any rule in this file.
        /// </summary>
        [VisibleInLookupListView(false), VisibleInListView(false)]
        public YesNoResponse EnteringFromStreetsESorSH {
            get { return this._EnteringFromStreetsESorSH; }
            set { SetPropertyValue<YesNoResponse>("EnteringFromStreetsESorSH", ref this._EnteringFromStreetsESorSH, value); }
        }

        /// <summary>
        /// A non-nullable DateTime, so a record that never sets it holds default(DateTime) rather
        /// than null.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public DateTime ApproximateDateStarted {
            get { return this._ApproximateDateStarted; }
            set { SetPropertyValue<DateTime>("ApproximateDateStarted", ref this._ApproximateDateStarted, value); }
        }

        /// <summary>
        /// Read by both zip rules below through String.IsNullOrEmpty, so null and an empty string
        /// are treated the same.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public string ZipCodeOfLastPermanentAddress {
            get { return this._ZipCodeOfLastPermanentAddress; }
            set { SetPropertyValue<string>("ZipCodeOfLastPermanentAddress", ref this._ZipCodeOfLastPermanentAddress, value); }
        }

        /// <summary>
        /// Must be FullOrParitalZipCodeReported exactly when a zip code is present. The two rules
        /// below enforce one direction each.
        /// </summary>
        [VisibleInLookupListView(false), VisibleInListView(false)]
        public ZipCodeReportQuality ZipCodeType {
            get { return this._ZipCodeType; }
            set { SetPropertyValue<ZipCodeReportQuality>("ZipCodeType", ref this._ZipCodeType, value); }
        }

        /// <summary>
        /// Covers the empty-zip side: claiming a full or partial zip without one is rejected.
        /// </summary>
        [RuleFromBoolProperty("ZipCodeNotEmptyValid", DefaultContexts.Save, "ZipCode Type selection is invalid since a Zip Code not entered", UsedProperties = "ZipCodeType")]
        bool ZipCodeNotEmptyValid {
            get {
                // Example: ZipCodeOfLastPermanentAddress = null with type
                // FullOrParitalZipCodeReported returns false. The same null zip with any other
                // quality value passes.
                if (String.IsNullOrEmpty(this.ZipCodeOfLastPermanentAddress) && (this.ZipCodeType == ZipCodeReportQuality.FullOrParitalZipCodeReported)) {
                    return false;
                }
                return true;
            }
        }

        /// <summary>
        /// Covers the non-empty side: once any text is entered, the quality must say a zip was
        /// reported.
        /// </summary>
        [RuleFromBoolProperty("ZipCodeEmptyValid", DefaultContexts.Save, "ZipCode Type selection is invalid since a Zip Code is entered", UsedProperties = "ZipCodeType")]
        bool ZipCodeEmptyValid {
            get {
                // Example: a zip of " " is not empty for IsNullOrEmpty, so a single space with any
                // other quality fails. That space with FullOrParitalZipCodeReported passes, since
                // neither rule checks the zip's content.
                if (!String.IsNullOrEmpty(this.ZipCodeOfLastPermanentAddress) && (this.ZipCodeType != ZipCodeReportQuality.FullOrParitalZipCodeReported)) {
                    return false;
                }
                return true;
            }
        }


        /// <summary>
        /// No rule in this file reads HousingStatus.
        /// </summary>
        [VisibleInLookupListView(false), VisibleInListView(false)]
        public HousingStatusCategory HousingStatus {
            get { return this._HousingStatus; }
            set { SetPropertyValue<HousingStatusCategory>("HousingStatus", ref this._HousingStatus, value); }
        }

        /// <summary>
        /// Posted immediately so that anything depending on this overall answer updates as soon as
        /// it changes. The per-source Receiving flags below are separate properties and are not
        /// checked against it here.
        /// </summary>
        [ImmediatePostData]
        [VisibleInLookupListView(false), VisibleInListView(false)]
        public YesNoResponse FinancialResources {
            get { return this._FinancialResources; }
            set { SetPropertyValue<YesNoResponse>("FinancialResources", ref this._FinancialResources, value); }
        }

        /// <summary>
        /// Paired with EIAmount by EICheck, where only the value No restricts the amount.
        /// </summary>
        [VisibleInLookupListView(false), VisibleInListView(false)]
        public enumYesNo ReceivingEI {
            get { return this._ReceivingEI; }
            set { SetPropertyValue<enumYesNo>("ReceivingEI", ref this._ReceivingEI, value); }
        }

        /// <summary>
        /// A decimal field starts at zero, so a new record with ReceivingEI = No passes EICheck
        /// until an amount is typed in.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public decimal EIAmount {
            get { return this._EIAmount; }
            set { SetPropertyValue<decimal>("EIAmount", ref this._EIAmount, value); }
        }

        /// <summary>
        /// Neither EIDate nor EIEndDate takes part in any rule in this file, so their order is not
        /// enforced here.
        /// </summary>
        [VisibleInLookupListView(false), VisibleInListView(false)]
        public System.DateTime EIDate {
            get { return this._EIDate; }
            set { SetPropertyValue<System.DateTime>("EIDate", ref this._EIDate, value); }
        }

        [VisibleInListView(false), VisibleInLookupListView(false)]
        public System.DateTime EIEndDate {
            get { return this._EIEndDate; }
            set { SetPropertyValue<System.DateTime>("EIEndDate", ref this._EIEndDate, value); }
        }

        [VisibleInLookupListView(false), VisibleInListView(false)]
        public enumYesNo ReceivingUI {
            get { return this._ReceivingUI; }
            set { SetPropertyValue<enumYesNo>("ReceivingUI", ref this._ReceivingUI, value); }
        }

        [VisibleInListView(false), VisibleInLookupListView(false)]
        public decimal UIAmount {
            get { return this._UIAmount; }
            set { SetPropertyValue<decimal>("UIAmount", ref this._UIAmount, value); }
        }

        /// <summary>
        /// Declared before UIDate. Declaration order has no effect on storage or on the checks.
        /// </summary>
        [VisibleInLookupListView(false), VisibleInListView(false)]
        public System.DateTime UIEndDate {
            get { return this._UIEndDate; }
            set { SetPropertyValue<System.DateTime>("UIEndDate", ref this._UIEndDate, value); }
        }

        [VisibleInListView(false), VisibleInLookupListView(false)]
        public System.DateTime UIDate {
            get { return this._UIDate; }
            set { SetPropertyValue<System.DateTime>("UIDate", ref this._UIDate, value); }
        }

        /// <summary>
        /// Paired with SSIAmount by SSICheck.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceivingSSI {
            get { return this._ReceivingSSI; }
            set { SetPropertyValue<enumYesNo>("ReceivingSSI", ref this._ReceivingSSI, value); }
        }

        /// <summary>
        /// Only a value other than zero can fail SSICheck, and only while ReceivingSSI is No.
        /// </summary>
        [VisibleInLookupListView(false), VisibleInListView(false)]
        public decimal SSIAmount {
            get { return this._SSIAmount; }
            set { SetPropertyValue<decimal>("SSIAmount", ref this._SSIAmount, value); }
        }

        [VisibleInListView(false), VisibleInLookupListView(false)]
        public System.DateTime SSIDate {
            get { return this._SSIDate; }
            set { SetPropertyValue<System.DateTime>("SSIDate", ref this._SSIDate, value); }
        }

        [VisibleInListView(false), VisibleInLookupListView(false)]
        public System.DateTime SSIEndDate {
            get { return this._SSIEndDate; }
            set { SetPropertyValue<System.DateTime>("SSIEndDate", ref this._SSIEndDate, value); }
        }

        /// <summary>
        /// Paired with SSDIAmount by SSDICheck.
        /// </summary>
        [VisibleInListView(false), VisibleInLookupListView(false)]
        public enumYesNo ReceivingSSDI {
            get { return this._ReceivingSSDI; }
            set { SetPropertyValue<enumYesNo>("ReceivingSSDI", ref this._ReceivingSSDI, value); }
        }

        [VisibleInLookupListView(false), VisibleInListView(false)]
        public decimal SSDIAmount {
            get { return this._SSDIAmount; }
            set { SetPropertyValue<decimal>("SSDIAmount", ref this._SSDIAmount, value); }
        }

        /// <summary>
        /// Like the other income dates, SSDIDate is stored but not checked by any rule in this
        /// file.
        /// </summary>
        [VisibleInLookupListView(false), VisibleInListView(false)]
        public System.DateTime SSDIDate {
            get { return this._SSDIDate; }
            set { SetPropertyValue<System.DateTime>("SSDIDate", ref this._SSDIDate, value); }
        }

    }
}
