/*
 * Holds the identity and metadata fields of a HUDObject, a persisted XPO record linked to a Stay
 * through the "Stay-HUDObject" association, and checks them before saving. OnSaving stamps the
 * update time and user. It then checks date order between the entry, exit and follow-up records of
 * one Stay, and rejects a second entry or exit record for that Stay. Private boolean properties
 * marked with RuleFromBoolProperty pair each identity value with its status field, so a value that
 * is present must be marked as collected and the reverse. Two helpers turn raw values into typed
 * or enum values.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Model.Core;
using DevExpress.ExpressApp.Model.NodeGenerators;
using DevExpress.ExpressApp.SystemModule;
using DevExpress.ExpressApp.Security;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.DC;
using DevExpress.Xpo.Metadata;
using DALMERO.Module.Models.Stays;
using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.Generic;

namespace DALMERO.Module.Models.HUDObjects
{
    public partial class HUDObject : BaseObject
    {
        #region auxiliary methods

        /// <summary>
        /// Converts any value through its string form with the TypeDescriptor converter for T. A
        /// null value returns default(T), which is null for a nullable T and the zero member for an
        /// enum. If conversion throws for any reason, it retries with the text "DataCollected". For
        /// example, GetConvertedValue&lt;DataCollectionStatus&gt;("xyz") returns
        /// DataCollectionStatus.DataCollected. For a T whose converter rejects that text, the
        /// second call throws out of the method.
        /// </summary>
        public static T GetConvertedValue<T>(object value)
        {
            // Returning early keeps value.ToString() from being called on null.
            if (value == null)
                return default(T);

            string temp = value.ToString();
            T ct = default(T);
            try
            {
                ct = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString(value.ToString());
            }
            catch
            {
                ct = (T)TypeDescriptor.GetConverter(typeof(T)).ConvertFromString("DataCollected");
            }

            return ct;
        }

        //Gets the enumeration member whose UI display caption (DevExpress) matches the given name.
        //For example, for GetEnumCaption(typeof(Races), "Asian") returns enum value Races.Asian
        private object GetEnumCaption(Type enumType, string name)
        {
            // Walks every member of enumType in declaration order and returns the first whose
            // display caption matches. If two members share a caption, the earlier one wins.
            foreach (object enumValue in Enum.GetValues(enumType))
            {
                // Both sides are upper-cased, so the match ignores case: "asian" and "ASIAN" both
                // match a caption "Asian". A null name throws a NullReferenceException here.
                if (CaptionHelper.GetDisplayText(enumValue).ToUpper() == name.ToUpper())
                    return enumValue;
            }

            // With no match the result is a boxed int 0, not a member of enumType, so callers that
            // cast or compare it must allow for that.
            return 0;
        }

        #endregion

        #region OnSaving

        /// <summary>
        /// XPO calls this just before the object is written. Each failed check throws a
        /// UserFriendlyException, which stops the save and shows the message to the user. The audit
        /// stamps are set first, so they are already on the object even when a later check rejects
        /// the save.
        /// </summary>
        protected override void OnSaving()
        {
            // DateUpdated is set on every save, using local time.
            DateUpdated = DateTime.Now;

            // Finds the Staff record whose UserName equals the current security user. If none
            // matches, LastUpdatedBy keeps its earlier value.
            Staff user = Session.FindObject<Staff>(new BinaryOperator("UserName", MilaRix.AppHelper.Application.Security.UserName));
            if (user != null)
            {
                LastUpdatedBy = user;
            }

            // For an exit record, finds a ProjectEntry record on the same Stay. The exit must not
            // be earlier than that entry.
            if (CollectionType == DALMERO.Module.Models.HUDObjects.CollectionType.ProjectExit && Stay != null)
            {
                BinaryOperator op1 = new BinaryOperator("Stay", Stay);
                BinaryOperator op2 = new BinaryOperator("CollectionType", DALMERO.Module.Models.HUDObjects.CollectionType.ProjectEntry);
                // FindObject returns a single match, so only one entry record is compared even if
                // several exist.
                HUDObject hudObject = Session.FindObject<HUDObject>(new GroupOperator(GroupOperatorType.And, op1, op2));

                // The comparison is strict, so an exit whose InformationDate equals the entry's
                // passes. If no entry record exists yet, the check is skipped.
                if (hudObject != null && this.InformationDate < hudObject.InformationDate)
                {
                    throw new UserFriendlyException("The project exit date must be after the project entry date");
                }
            }
            else if (CollectionType == DALMERO.Module.Models.HUDObjects.CollectionType.ProjectFollowUp && Stay != null)
            {
                // A follow-up record is checked only against the Stay's ProjectExit record, not
                // against its entry record.
                BinaryOperator op1 = new BinaryOperator("Stay", Stay);
                BinaryOperator op2 = new BinaryOperator("CollectionType", DALMERO.Module.Models.HUDObjects.CollectionType.ProjectExit);
                HUDObject hudObject = Session.FindObject<HUDObject>(new GroupOperator(GroupOperatorType.And, op1, op2));

                // A follow-up dated earlier than the exit is rejected. An equal time, or a Stay
                // with no exit record, passes.
                if (hudObject != null && this.InformationDate < hudObject.InformationDate)
                {
                    throw new UserFriendlyException("The project follow up date must be after the project exit date");
                }
            }

            // Only ProjectEntry and ProjectExit are limited to one record per Stay. Follow-up
            // records and other collection types can repeat.
            if (Stay != null && (CollectionType.Value == DALMERO.Module.Models.HUDObjects.CollectionType.ProjectEntry || CollectionType.Value == DALMERO.Module.Models.HUDObjects.CollectionType.ProjectExit))
            {
                BinaryOperator op1 = new BinaryOperator("Stay", Stay);
                BinaryOperator op2 = new BinaryOperator("CollectionType", CollectionType);
                // Leaves this object out by Oid, so saving an existing entry or exit record again
                // does not count it as its own duplicate.
                BinaryOperator op3 = new BinaryOperator("Oid", this.Oid, BinaryOperatorType.NotEqual);
                // Filters the Stay's HUDObject association collection with the combined criteria.
                // The using block disposes the filtered collection once it has been counted.
                using (XPCollection<HUDObject> hudObjects = new XPCollection<HUDObject>(this.Stay.HUDObject, new GroupOperator(GroupOperatorType.And, op1, op2, op3)))
                {
                    // Any other record with the same Stay and collection type blocks the save. For
                    // a ProjectExit the message reads "A Stay already has an existing
                    // ProjectExit".
                    if (hudObjects.Count > 0)
                    {
                        throw new UserFriendlyException("A Stay already has an existing " + CollectionType.ToString());
                    }
                }
            }

            // The base implementation runs only after every check has passed, because any throw
            // above ends the method first.
            base.OnSaving();
        }

        #endregion

        #region Concrete Fields

        #region Metadata Fields

        /// <summary>
        /// Hidden in list, detail and lookup views, so it can only be set in code. Being nullable,
        /// it can stay unset.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        public FederalProgram? FederalProgram
        {
            get { return _FederalProgram; }
            set { SetPropertyValue<FederalProgram?>("FederalProgram", ref _FederalProgram, value); }
        }

        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        public HUDAssignedCoCCode HUDAssignedCoCCode
        {
            get { return _HUDAssignedCoCCode; }
            set { SetPropertyValue<HUDAssignedCoCCode>("HUDAssignedCoCCode", ref _HUDAssignedCoCCode, value); }
        }

        #endregion

        /// <summary>
        /// One side of the "Stay-HUDObject" association, whose other side is Stay.HUDObject, the
        /// collection that the duplicate checks filter. The value is stored by XPO under the name
        /// "Stay" rather than in a field of this class.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [Association("Stay-HUDObject", typeof(Stay))]
        [VisibleInLookupListView(false)]
        public Stay Stay
        {
            get { return GetPropertyValue<Stay>("Stay"); }
            set { SetPropertyValue<Stay>("Stay", value); }
        }

        /// <summary>
        /// The value is required when validation runs. ImmediatePostData sends each change to the
        /// object right away, so rules and views that depend on the collection type update before
        /// the record is saved.
        /// </summary>
        [RuleRequiredField()]
        [ImmediatePostData()]
        public CollectionType? CollectionType
        {
            get { return _CollectionType; }
            set { SetPropertyValue<CollectionType?>("CollectionType", ref _CollectionType, value); }
        }

        /// <summary>
        /// The save-validation form of the one-entry, one-exit rule. Unlike OnSaving, it does not
        /// leave out this object. So it fails only when the Stay's collection holds more than one
        /// match: two ProjectEntry records give a count of 2 and return false, and one gives 1 and
        /// returns true.
        /// </summary>
        [RuleFromBoolProperty("CollectionTypeAlreadyExists", DefaultContexts.Save, "Collection Type selection is invalid because the same Collection Type already exists.", UsedProperties = "CollectionType")]
        private bool CollectionTypeAlreadyExists
        {
            get
            {
                // Stay or collection types other than entry and exit are not checked, and the rule
                // passes.
                if (Stay != null && (CollectionType == DALMERO.Module.Models.HUDObjects.CollectionType.ProjectEntry || CollectionType == DALMERO.Module.Models.HUDObjects.CollectionType.ProjectExit))
                {
                    BinaryOperator op1 = new BinaryOperator("Stay", Stay);
                    BinaryOperator op2 = new BinaryOperator("CollectionType", CollectionType);
                    using (XPCollection<HUDObject> hudObjects = new XPCollection<HUDObject>(Stay.HUDObject, new GroupOperator(GroupOperatorType.And, op1, op2)))
                    {
                        if (hudObjects.Count > 1)
                            return false;
                        else
                            return true;
                    }
                }

                return true;
            }
        }

        /// <summary>
        /// The "g" format and edit mask show and edit the value as a short date with a short time,
        /// following the current culture.
        /// </summary>
        [VisibleInLookupListView(false)]
        [RuleRequiredField()]
        [ModelDefault("DisplayFormat", "{0:g}")]
        [ModelDefault("EditMask", "g")]
        public DateTime InformationDate
        {
            get { return _InformationDate; }
            set { SetPropertyValue<DateTime>("InformationDate", ref _InformationDate, value); }
        }

        /// <summary>
        /// Overwritten with the current time by OnSaving on every save, so values edited in the UI
        /// do not last past a save.
        /// </summary>
        [VisibleInLookupListView(false)]
        [ModelDefault("DisplayFormat", "{0:g}")]
        [ModelDefault("EditMask", "g")]
        public DateTime DateUpdated
        {
            get { return _DateUpdated; }
            set { SetPropertyValue<DateTime>("DateUpdated", ref _DateUpdated, value); }
        }

        [VisibleInLookupListView(false)]
        public Staff CreatedBy
        {
            get { return _CreatedBy; }
            set { SetPropertyValue<Staff>("CreatedBy", ref _CreatedBy, value); }
        }

        [VisibleInLookupListView(false)]
        public Staff LastUpdatedBy
        {
            get { return _LastUpdatedBy; }
            set { SetPropertyValue<Staff>("LastUpdatedBy", ref _LastUpdatedBy, value); }
        }

        /// <summary>
        /// Unlimited size lets XPO store the note in a column with no length limit. Like Stay, it
        /// is stored by name and has no field in this class.
        /// </summary>
        [Size(SizeAttribute.Unlimited)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public string Note
        {
            get { return (string)GetPropertyValue("Note"); }
            set { SetPropertyValue<string>("Note", value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public string FirstName
        {
            get { return _FirstName; }
            set { SetPropertyValue<string>("FirstName", ref _FirstName, value); }
        }

        /// <summary>
        /// Records whether FirstName was collected. The two rules below tie its value to whether
        /// FirstName is empty.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public DataCollectionStatus FirstNameType
        {
            get { return _FirstNameType; }
            set { SetPropertyValue<DataCollectionStatus>("FirstNameType", ref _FirstNameType, value); }
        }

        /// <summary>
        /// Fails when no first name is entered but the status says DataCollected. UsedProperties
        /// puts the error on FirstNameType rather than on the name.
        /// </summary>
        [RuleFromBoolProperty("FirstNameNotEmptyValid", DefaultContexts.Save, "First Name Type selection is invalid since a First Name is not entered", UsedProperties = "FirstNameType")]
        private bool FirstNameNotEmptyValid
        {
            get
            {
                if (string.IsNullOrEmpty(this.FirstName) && this.FirstNameType == DataCollectionStatus.DataCollected)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// The reverse check: an entered first name requires DataCollected. Together with the rule
        /// above, a first name is present exactly when its status is DataCollected.
        /// </summary>
        [RuleFromBoolProperty("FirstNameEmptyValid", DefaultContexts.Save, "First Name Type selection is invalid since a First Name is entered", UsedProperties = "FirstNameType")]
        private bool FirstNameEmptyValid
        {
            get
            {
                if (!string.IsNullOrEmpty(this.FirstName) && this.FirstNameType != DataCollectionStatus.DataCollected)
                    return false;

                return true;
            }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public string MiddleName
        {
            get { return _MiddleName; }
            set { SetPropertyValue<string>("MiddleName", ref _MiddleName, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public string LastName
        {
            get { return _LastName; }
            set { SetPropertyValue<string>("LastName", ref _LastName, value); }
        }

        /// <summary>
        /// Pairs with LastName the same way that FirstNameType pairs with FirstName.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public DataCollectionStatus LastNameType
        {
            get { return _LastNameType; }
            set { SetPropertyValue<DataCollectionStatus>("LastNameType", ref _LastNameType, value); }
        }

        /// <summary>
        /// Fails when LastName is empty but LastNameType says DataCollected.
        /// </summary>
        [RuleFromBoolProperty("LastNameNotEmptyValid", DefaultContexts.Save, "Last Name Type selection is invalid since a Last Name is not entered", UsedProperties = "LastNameType")]
        private bool LastNameNotEmptyValid
        {
            get
            {
                if (string.IsNullOrEmpty(this.LastName) && this.LastNameType == DataCollectionStatus.DataCollected)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Fails when a last name is entered but LastNameType is anything other than DataCollected.
        /// </summary>
        [RuleFromBoolProperty("LastNameEmptyValid", DefaultContexts.Save, "Last Name Type selection is invalid since a Last Name is entered", UsedProperties = "LastNameType")]
        private bool LastNameEmptyValid
        {
            get
            {
                if (!string.IsNullOrEmpty(this.LastName) && this.LastNameType != DataCollectionStatus.DataCollected)
                    return false;

                return true;
            }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public string Suffix
        {
            get { return _Suffix; }
            set { SetPropertyValue<string>("Suffix", ref _Suffix, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public string SSN
        {
            get { return _SSN; }
            set { SetPropertyValue<string>("SSN", ref _SSN, value); }
        }

        /// <summary>
        /// For SSN, the "collected" states are FullSSNReported and PartialOrUnreliableSSNReported.
        /// Every other SSNReportQuality value counts as not collected.
        /// </summary>
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public SSNReportQuality SSNType
        {
            get { return _SSNType; }
            set { SetPropertyValue<SSNReportQuality>("SSNType", ref _SSNType, value); }
        }

        /// <summary>
        /// Fails when no SSN is entered but the type claims a full or partial SSN.
        /// </summary>
        [RuleFromBoolProperty("SSNNotEmptyValid", DefaultContexts.Save, "SSN Type selection is invalid since a SSN not entered", UsedProperties = "SSNType")]
        private bool SSNNotEmptyValid
        {
            get
            {
                if (string.IsNullOrEmpty(this.SSN) && (this.SSNType == SSNReportQuality.FullSSNReported || this.SSNType == SSNReportQuality.PartialOrUnreliableSSNReported))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Fails when an SSN is entered but the type is neither full nor partial. So an entered SSN
        /// must have one of those two types, and an empty SSN must have one of the other types.
        /// </summary>
        [RuleFromBoolProperty("SSNEmptyValid", DefaultContexts.Save, "SSN Type selection is invalid since a SSN is entered", UsedProperties = "SSNType")]
        private bool SSNEmptyValid
        {
            get
            {
                if (!string.IsNullOrEmpty(this.SSN) && !(this.SSNType == SSNReportQuality.FullSSNReported || this.SSNType == SSNReportQuality.PartialOrUnreliableSSNReported))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// DateOfBirth is not nullable, so an unset value stays at DateTime.MinValue. The rules
        /// below treat that value as "not entered".
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public DateTime DateOfBirth
        {
            get { return _DateOfBirth; }
            set { SetPropertyValue<DateTime>("DateOfBirth", ref _DateOfBirth, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DateOfBirthReportQuality DateOfBirthType
        {
            get { return _DateOfBirthType; }
            set { SetPropertyValue<DateOfBirthReportQuality>("DateOfBirthType", ref _DateOfBirthType, value); }
        }

        /// <summary>
        /// Fails when a date other than DateTime.MinValue is present but the type is neither
        /// FullDOBReported nor ApproximateOrPartialDOBReported.
        /// </summary>
        [RuleFromBoolProperty("DateOfBirthEnteredValid", DefaultContexts.Save, "Date of Birth Type selection is invalid since a Date of Birth is entered", UsedProperties = "DateOfBirthType")]
        private bool DateOfBirthEnteredValid
        {
            get
            {
                if (this.DateOfBirth != DateTime.MinValue && !(this.DateOfBirthType == DateOfBirthReportQuality.ApproximateOrPartialDOBReported || this.DateOfBirthType == DateOfBirthReportQuality.FullDOBReported))
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Fails when the date is still DateTime.MinValue but the type claims a full or approximate
        /// date of birth.
        /// </summary>
        [RuleFromBoolProperty("DateOfBirthEmptyValid", DefaultContexts.Save, "Date of Birth Type selection is invalid since a Date of Birth is not entered", UsedProperties = "DateOfBirthType")]
        private bool DateOfBirthEmptyValid
        {
            get
            {
                if (this.DateOfBirth == DateTime.MinValue && (this.DateOfBirthType == DateOfBirthReportQuality.ApproximateOrPartialDOBReported || this.DateOfBirthType == DateOfBirthReportQuality.FullDOBReported))
                    return false;

                return true;
            }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public RaceCategory Race
        {
            get { return _Race; }
            set { SetPropertyValue<RaceCategory>("Race", ref _Race, value); }
        }

        /// <summary>
        /// Hidden in every view, so it can only be read or set in code.
        /// </summary>
        [VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public hudRaces? MultipleRaceSelection
        {
            get { return _MultipleRaceSelection; }
            set { SetPropertyValue<hudRaces?>("MultipleRaceSelection", ref _MultipleRaceSelection, value); }
        }

        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
        public DataCollectionStatus RaceType
        {
            get { return _RaceType; }
            set { SetPropertyValue<DataCollectionStatus>("RaceType", ref _RaceType, value); }
        }

        /// <summary>
        /// Missing, ClientDoesNotKnow and ClientRefused count as "no race chosen". Any other
        /// RaceCategory value is a real choice and requires RaceType to be DataCollected.
        /// </summary>
        [RuleFromBoolProperty("RaceSelectedValid", DefaultContexts.Save, "Race Type selection is invalid since a Race is chosen", UsedProperties = "RaceType")]
        private bool RaceSelectedValid
        {
            get
            {
                if (this.Race != RaceCategory.Missing && this.Race != RaceCategory.ClientDoesNotKnow && this.Race != RaceCategory.ClientRefused && this.RaceType != DataCollectionStatus.DataCollected)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Fails when Race is Missing, ClientDoesNotKnow or ClientRefused but RaceType still says
        /// DataCollected.
        /// </summary>
        [RuleFromBoolProperty("RaceNotSelectedValid", DefaultContexts.Save, "Race Type selection is invalid since a Race is not chosen", UsedProperties = "RaceType")]
        private bool RaceNotSelectedValid
        {
            get
            {
                if ((this.Race == RaceCategory.Missing || this.Race == RaceCategory.ClientDoesNotKnow || this.Race == RaceCategory.ClientRefused) && this.RaceType == DataCollectionStatus.DataCollected)
                    return false;

                return true;
            }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public EthnicityCategory Ethnicity
        {
            get { return _Ethnicity; }
            set { SetPropertyValue<EthnicityCategory>("Ethnicity", ref _Ethnicity, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public DataCollectionStatus EthnicityType
        {
            get { return _EthnicityType; }
            set { SetPropertyValue<DataCollectionStatus>("EthnicityType", ref _EthnicityType, value); }
        }

        /// <summary>
        /// Uses the same three "not chosen" values as Race. A real ethnicity requires EthnicityType
        /// to be DataCollected.
        /// </summary>
        [RuleFromBoolProperty("EthnicitySelectedValid", DefaultContexts.Save, "Ethnicity Type selection is invalid since an Ethnicity is chosen", UsedProperties = "EthnicityType")]
        private bool EthnicitySelectedValid
        {
            get
            {
                if (this.Ethnicity != EthnicityCategory.Missing && this.Ethnicity != EthnicityCategory.ClientDoesNotKnow && this.Ethnicity != EthnicityCategory.ClientRefused && this.EthnicityType != DataCollectionStatus.DataCollected)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// Fails when Ethnicity is Missing, ClientDoesNotKnow or ClientRefused while EthnicityType
        /// is DataCollected.
        /// </summary>
        [RuleFromBoolProperty("EthnicityNotSelectedValid", DefaultContexts.Save, "Ethnicity Type selection is invalid since an Ethnicity is not chosen", UsedProperties = "EthnicityType")]
        private bool EthnicityNotSelectedValid
        {
            get
            {
                if ((this.Ethnicity == EthnicityCategory.Missing || this.Ethnicity == EthnicityCategory.ClientDoesNotKnow || this.Ethnicity == EthnicityCategory.ClientRefused) && this.EthnicityType == DataCollectionStatus.DataCollected)
                    return false;

                return true;
            }
        }

        /// <summary>
        /// ImmediatePostData sends a Gender change to the object as soon as it is made, so rules
        /// and views tied to it refresh without a save.
        /// </summary>
        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        [ImmediatePostData()]
        public GenderCategory Gender
        {
            get { return _Gender; }
            set { SetPropertyValue<GenderCategory>("Gender", ref _Gender, value); }
        }

        [VisibleInLookupListView(false)]
        [VisibleInListView(false)]
        public DataCollectionStatus GenderType
        {
            get { return _GenderType; }
            set { SetPropertyValue<DataCollectionStatus>("GenderType", ref _GenderType, value); }
        }

        /// <summary>
        /// A Gender other than Missing, ClientDoesNotKnow or ClientRefused requires GenderType to
        /// be DataCollected. For example, Missing with any GenderType passes this rule.
        /// </summary>
        [RuleFromBoolProperty("GenderSelectedValid", DefaultContexts.Save, "Gender Type selection is invalid since a Gender is chosen", UsedProperties = "GenderType")]
        private bool GenderSelectedValid
        {
            get
            {
                if (this.Gender != GenderCategory.Missing && this.Gender != GenderCategory.ClientDoesNotKnow && this.Gender != GenderCategory.ClientRefused && this.GenderType != DataCollectionStatus.DataCollected)
                    return false;

                return true;
            }
        }

        #endregion
    }
}
