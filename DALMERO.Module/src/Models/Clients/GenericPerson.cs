/*
 * Defines the persistent client record that XPO stores: personal, demographic, health and
 * employment fields, plus owned collections and many-to-many lists linking the person to stays,
 * activities, incidents, legal services and lookup values. Most scalar properties keep their
 * values in XPO's property store through GetPropertyValue and SetPropertyValue, while a few use
 * private backing fields. AfterConstruction gives each new record its own address, phone, ID and
 * additional-fields child objects. OnSaving recomputes the stored FullName and Age columns and
 * fills MainVictimization before the base save runs. Family grouping links people to a head:
 * FamilyMembers resolves to the topmost head's collection, and AvailableClients supplies the
 * people who may be chosen as a head.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;

using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.Activities;
using DALMERO.Module.Models.IntermediateObjects;
using DALMERO.Module.Models.Incidents;
using DALMERO.Module.Models.LegalServices;
using DALMERO.Module.Models.Stays;
using DALMERO.Module.Models.Enumerations;
using DALMERO.Module.Models.Options;
using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.Calls;

using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using DevExpress.Persistent.Validation;
using DevExpress.ExpressApp;
using DevExpress.Xpo.Metadata;
using DevExpress.Xpo.Helpers;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Editors;
using DevExpress.ExpressApp.Filtering;
using DevExpress.Persistent.BaseImpl;

using OmegaPhones.Models;
using OmegaAddresses.Models;

using MilaRix.Utils;
using MilaRix.Models;
using MilaRix.Attributes;
using System.Drawing;
using DALMERO.Module.Models.HUDObjects;
using OmegaFramework.Module.Attributes;

namespace DALMERO.Module.Models.Clients {

  /// <summary>
  /// Wherever XAF shows a record as text it uses FullName, and the class takes part in search. Most
  /// members below hide themselves from list and lookup views through visibility attributes, so
  /// only the few without them appear in those grids by default.
  /// </summary>
  [AllowBackup(false)]
  [DefaultProperty("FullName")]
  [ImageName("Women")]
  [NavigationItem(true)]
  [VisibleInReports(true)]
  [SearchClassOptions(SearchMemberMode.Include)]
  public class GenericPerson : BaseObject {

    #region Constructors
    /// <summary>
    /// Default constructor required for Xpo persistence
    /// </summary>
    /// <param name="session">Xpo Session</param>
    public GenericPerson (Session session) : base(session) { }
    /// <summary>
    /// Called only once when the object is first created, before it is ever saved.
    /// </summary>
    public override void AfterConstruction() {
      // The base class initializes first, then each owned child is created in this person's
      // Session so it is committed or discarded together with the person. This runs only for
      // brand-new objects, never when an existing record is loaded.
      base.AfterConstruction();
      // AdditionalFields, both addresses, both phone objects and PersonID are each marked
      // Aggregated below, so these instances belong to this person alone.
      AdditionalFields = new AdditionalFields(Session);
      EmergencyContactAddress = new GenericAddress(Session);
      Address = new GenericAddress(Session);
      EmergencyContactPhoneNumbers = new GenericPhone(Session);
      PhoneNumbers = new GenericPhone(Session);
      PersonID = new PersonID(Session);
      EmployerAddress = new GenericAddress(Session);
    }

    /// <summary>
    /// Runs just before the object is written. FullName and Age have no setters, so this is the
    /// only place their stored columns get current values.
    /// </summary>
    protected override void OnSaving() {
      // Both values are rebuilt from FirstName, LastName and DateOfBirth on every save. An edit to
      // those fields shows up in FullName and Age only after the next save.
      CalculateFullName();
      CalculateAge();
      // Picks a default only when none is chosen. For example, a person with two primary
      // victimizations and no MainVictimization gets the first one in collection order. A
      // MainVictimization that is already set is left alone, even if other entries were added.
      if ((PrimaryVictimizations.Count > 0) && (MainVictimization == null)) {
        MainVictimization = PrimaryVictimizations[0];
      }
      
      // The base save runs last, so it sees the derived columns already filled in.
      base.OnSaving();
    }
    #endregion

    #region Nightweb mapping
    /// <summary>
    /// Field-backed properties such as this use SetPropertyValue with a ref, which stores the value
    /// and raises a change notification only when the new value differs from the old one.
    /// </summary>
    private UrbanRural _UrbanRural;
    [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
    public UrbanRural UrbanRural {
      get { return _UrbanRural; }
      set { SetPropertyValue("UrbanRural", ref _UrbanRural, value); }
    }

    private Victimization _MainVictimization;
    /// <summary>
    /// The lookup editor offers only this person's PrimaryVictimizations. SelectAll means that if
    /// that data source ever returns null, every Victimization is offered instead.
    /// </summary>
    [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
    [DataSourceProperty("PrimaryVictimizations", DevExpress.Persistent.Base.DataSourcePropertyIsNullMode.SelectAll)]
    public Victimization MainVictimization {
      get { return _MainVictimization; }
      set { SetPropertyValue("MainVictimization", ref _MainVictimization, value); }
    }

    /// <summary>
    /// FullName is read-only and returns the private fullname field. The PersistentAlias lets
    /// criteria, sorting and search on FullName resolve to that field's column. A new, unsaved
    /// record reads "" until CalculateFullName runs during saving.
    /// </summary>
    [PersistentAlias("fullname")]
    [SearchMemberOptions(SearchMemberMode.Include)]
    [Size(250)]
    [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
    [ValueConverter(typeof(EncryptedValueConverter))]
    public string FullName {
      get { return fullname; }
    }

    /// <summary>
    /// The field is stored in the "FullName" column with an index for lookups. The "" initializer
    /// means a new object has an empty name rather than null before its first save.
    /// </summary>
    [Persistent("FullName")]
    [Indexed]
    string fullname = "";

    /// <summary>
    /// Age is text, not a number. It holds whole years as digits, a localized month count for
    /// infants, or "", depending on CalculateAge. Because it is stored, it reflects the date of the
    /// last save, not today.
    /// </summary>
    [PersistentAlias("age")]
    [VisibleInLookupListView(false)]
    public string Age {
      get { return age; }
    }

    [Persistent("Age")]
    string age;

    /// <summary>
    /// The EstimatedAge setter sets this to true. Nothing in this class clears it when DateOfBirth
    /// is entered directly.
    /// </summary>
    private bool _DateOfBirthEstimated;
    [VisibleInListView(false), VisibleInLookupListView(false)]
    public bool DateOfBirthEstimated {
      get { return _DateOfBirthEstimated; }
      set { SetPropertyValue("DateOfBirthEstimated", ref _DateOfBirthEstimated, value); }
    }

    /// <summary>
    /// Aggregated: these victimizations are owned by this person and are deleted with it. The
    /// association name must match the one on the Victimization side for XPO to pair the two ends.
    /// </summary>
    [Aggregated, Association("GenericPerson-Victimization", typeof(Victimization))]
    [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
    public XPCollection<Victimization> PrimaryVictimizations {
      get { return GetCollection<Victimization>("PrimaryVictimizations"); }
    }

    /// <summary>
    /// This is the many-to-many alias pattern that repeats below. The public list is a view over
    /// the protected SecondaryVictimizationLinks collection, where each GP_Victimization link
    /// object holds one Victimization. Adding to or removing from this list creates or deletes link
    /// objects.
    /// </summary>
    [ManyToManyAlias("SecondaryVictimizationLinks", "Victimization")]
    [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
    public XPManyToManyAliasList<Victimization> SecondaryVictimizations {
      get { return GetList<Victimization>("SecondaryVictimizations"); }
    }

    /// <summary>
    /// The link collection stays protected so callers work only through the alias list. Its
    /// association name pairs it with the reference on GP_Victimization.
    /// </summary>
    [Association("GP_Victimization-GenericPerson", typeof(GP_Victimization))]
    protected IList<GP_Victimization> SecondaryVictimizationLinks {
      get { return GetList<GP_Victimization>("SecondaryVictimizationLinks"); }
    }

    /// <summary>
    /// Nights, TotalNightsToDate and TotalNights are exposed through getters only, so this class
    /// never changes them. Their values are whatever the stored columns hold.
    /// </summary>
    [Persistent("Nights")]
    int nights;
    [PersistentAlias("nights")]
    [VisibleInListView(false), VisibleInLookupListView(false)]
    public int Nights {
      get { return nights; }
    }

    [Persistent("TotalNightsToDate")]
    int totalNightsToDate;
    [PersistentAlias("totalNightsToDate")]
    [VisibleInListView(false), VisibleInLookupListView(false)]
    public int TotalNightsToDate {
      get { return totalNightsToDate; }
    }

    [Persistent("TotalNights")]
    int totalNights;
    [PersistentAlias("totalNights")]
    [VisibleInListView(false), VisibleInLookupListView(false)]
    public int TotalNights {
      get { return totalNights; }
    }
    #endregion

    #region Person info
    /// <summary>
    /// Returns true when the given activity conflicts with a session this person already attends.
    /// If ConflictChecker.AllowConflicts is on, it returns false at once without gathering
    /// anything.
    /// </summary>
    public bool CheckForConflict(Activity activity) {
      if (ConflictChecker.AllowConflicts) { return false; }
      // The false argument disables loading, so the collection starts empty and holds only the
      // sessions added below, not every ActivitySession in the database.
      XPCollection<ActivitySession> sessions = new XPCollection<ActivitySession>(Session, false);
      // Each GenericPerson_Activity link contributes its ActivitySession. A person linked to three
      // sessions yields a three-item collection.
      foreach (GenericPerson_Activity gpActivity in ActivitySessions) { sessions.Add(gpActivity.ActivitySession); }
      // The comparison itself is done by ConflictChecker. This method only supplies the activity,
      // the person's sessions and the Activity type.
      return ConflictChecker.CheckForConflict(activity, sessions, typeof(Activity));
    }


    /// <summary>
    /// The owned identifier object created in AfterConstruction. NonCloneable keeps it out of a
    /// cloned person, so a copy does not take over this ID.
    /// </summary>
    [NonCloneable]
    [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
    public PersonID PersonID {
      get { return (PersonID)GetPropertyValue("PersonID"); }
      set { SetPropertyValue("PersonID", value); }
    }

    [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
    public string PaperPersonID {
      get { return GetPropertyValue<string>("PaperPersonID"); }
      set { SetPropertyValue("PaperPersonID", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public string FileID {
      get { return GetPropertyValue<string>("FileID"); }
      set { SetPropertyValue("FileID", value); }
    }

    /// <summary>
    /// PrimaryCounselor is one end of the Staff-GenericPerson association, so the person also
    /// appears in that staff member's related collection. SecondaryCounselor below is a plain
    /// reference with no association.
    /// </summary>
    [Association("Staff-GenericPerson", typeof(Staff))]
    [VisibleInListView(false), VisibleInLookupListView(false)]
    public Staff PrimaryCounselor {
      get { return (Staff)GetPropertyValue("PrimaryCounselor"); }
      set { SetPropertyValue("PrimaryCounselor", value);
      }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public Staff SecondaryCounselor {
      get { return (Staff)GetPropertyValue("SecondaryCounselor"); }
      set { SetPropertyValue("SecondaryCounselor", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public string LengthOfRelationship {
      get { return GetPropertyValue<string>("LengthOfRelationship"); }
      set { SetPropertyValue("LengthOfRelationship", value); }
    }

    /// <summary>
    /// Owned requests are deleted with the person and are skipped when the person is cloned. The
    /// same Aggregated plus NonCloneable pairing recurs on most collections below.
    /// </summary>
    [Aggregated, Association("GenericPerson-HousingRequest", typeof(HousingRequest))]
    [NonCloneable()]
    public XPCollection<HousingRequest> HousingRequest {
      get { return GetCollection<HousingRequest>("HousingRequest"); }
    }
    #endregion
    #region PersonalDetail
    /// <summary>
    /// Name parts are stored through EncryptedValueConverter. FirstName and LastName also feed
    /// CalculateFullName, so changing them changes the stored FullName on the next save.
    /// </summary>
    [ValueConverter(typeof(EncryptedValueConverter))]
    public string LastName {
      get { return (string)GetPropertyValue("LastName"); }
      set { SetPropertyValue("LastName", value); }
    }

    [ValueConverter(typeof(EncryptedValueConverter))]
    public string FirstName {
      get { return (string)GetPropertyValue("FirstName"); }
      set { SetPropertyValue("FirstName", value); }
    }

    [ValueConverter(typeof(EncryptedValueConverter))]
    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public string MiddleName {
      get { return (string)GetPropertyValue("MiddleName"); }
      set { SetPropertyValue("MiddleName", value); }
    }

    [ValueConverter(typeof(EncryptedValueConverter))]
    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public string PreferredName {
      get { return (string)GetPropertyValue("PreferredName"); }
      set { SetPropertyValue("PreferredName", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public string AlternateNames {
      get { return (string)GetPropertyValue("AlternateNames"); }
      set { SetPropertyValue("AlternateNames", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public string PreviousLastName {
      get { return (string)GetPropertyValue("PreviousLastName"); }
      set { SetPropertyValue("PreviousLastName", value); }
    }

    /// <summary>
    /// Convert.ToDateTime turns an unset (null) value into DateTime.MinValue. That value is the "no
    /// date" marker tested by EstimatedAge and CalculateAge.
    /// </summary>
    public DateTime DateOfBirth {
      get { return Convert.ToDateTime(GetPropertyValue("DateOfBirth")); }
      set { SetPropertyValue("DateOfBirth", value); }
    }

    /// <summary>
    /// EstimatedAge is not stored. Reading it derives years from DateOfBirth, and writing it
    /// rewrites DateOfBirth.
    /// </summary>
    [NonPersistent]
    [VisibleInListView(false), VisibleInLookupListView(false), NonCloneable()]
    public int EstimatedAge {
      get {
        // The cast applies to TotalDays before the division, so this is integer division by 365
        // that drops the remainder. For example, 3,660 days gives 10. Leap days are not counted,
        // so about 10,957 days (roughly 30 years) gives 30.
        if (DateOfBirth != DateTime.MinValue) {
          return (int)DateTime.Now.Subtract(DateOfBirth).TotalDays / 365;
        }
        else return 0;
      }
      set {
        // Writes are ignored while the object is loading or saving, so DateOfBirth and the
        // estimated flag change only through an edit made at other times.
        if (!IsLoading && !IsSaving) {
          // A negative entry is clamped to 0, which sets DateOfBirth to today.
          if (value < 0) value = 0;
          // For example, entering 40 sets DateOfBirth to today's date forty years back, and marks
          // it as estimated. Reading the property back gives about 14,610 days / 365 = 40.
          DateOfBirth = DateTime.Today.AddYears(value * -1);
          DateOfBirthEstimated = true;
        }
      }
    }

    /// <summary>
    /// The alias is true when at least one stay was admitted on or before now and either has no
    /// discharge date or is discharged no earlier than now. For example, a stay admitted last week
    /// with no discharge gives true, and one discharged yesterday gives false. As a
    /// PersistentAlias, the expression can also be used in criteria.
    /// </summary>
    [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
    [PersistentAlias("Stays[AdmissionDate <= LocalDateTimeNow() AND (DischargeDate is null OR DischargeDate >= LocalDateTimeNow())].Count() > 0")]
    public bool InShelter {
      // EvaluateAlias computes the alias expression against this object in memory.
      // Convert.ToBoolean turns a null result into false.
      get { return Convert.ToBoolean(EvaluateAlias("InShelter")); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public string SSNSIN {
      get { return (string)GetPropertyValue("SSNSIN"); }
      set { SetPropertyValue("SSNSIN", value); }
    }

    public Gender Gender {
      get { return (Gender)GetPropertyValue("Gender"); }
      set { SetPropertyValue("Gender", value); }
    }

    /// <summary>
    /// Gets home address
    /// </summary>
    [SearchMemberOptions(SearchMemberMode.Exclude)]
    [Aggregated, ExpandObjectMembers(ExpandObjectMembers.Never)]
    [VisibleInListView(false), VisibleInLookupListView(false)]
    public GenericAddress Address {
      // The home address is an owned child created in AfterConstruction. It is excluded from
      // search and shown as a separate object rather than having its fields flattened into the
      // person's views.
      get { return (GenericAddress)GetPropertyValue("Address"); }
      set { SetPropertyValue("Address", value); }
    }
    /// <summary>
    /// Gets the phone number.
    /// </summary>
    [SearchMemberOptions(SearchMemberMode.Exclude)]
    [Aggregated, ExpandObjectMembers(ExpandObjectMembers.Never)]
    [VisibleInListView(false), VisibleInLookupListView(false)]
    public GenericPhone PhoneNumbers {
      // The owned phone object from AfterConstruction, excluded from search and kept as a separate
      // object like Address.
      get { return (GenericPhone)GetPropertyValue("PhoneNumbers"); }
      set { SetPropertyValue("PhoneNumbers", value); }
    }

    [VisibleInLookupListView(false)]
    public Language PrimaryLanguage {
      get { return (Language)GetPropertyValue("PrimaryLanguage"); }
      set { SetPropertyValue("PrimaryLanguage", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public Language LanguageOfService {
      get { return (Language)GetPropertyValue("LanguageOfService"); }
      set { SetPropertyValue("LanguageOfService", value); }
    }

    [VisibleInLookupListView(false), VisibleInListView(false)]
    public MaritalStatus MaritalStatus {
      get { return (MaritalStatus)GetPropertyValue("MaritalStatus"); }
      set { SetPropertyValue("MaritalStatus", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public Status Status {
      get { return (Status)GetPropertyValue("Status"); }
      set { SetPropertyValue("Status", value); }
    }

    [VisibleInLookupListView(false), VisibleInListView(false)]
    public string Employer {
      get { return (string)GetPropertyValue("Employer"); }
      set { SetPropertyValue("Employer", value); }
    }

    [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
    public Employment Employment {
      get { return GetPropertyValue<Employment>("Employment"); }
      set { SetPropertyValue("Employment", value); }
    }

    [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
    public EmploymentStatus EmploymentStatus {
      get { return (EmploymentStatus)GetPropertyValue("EmploymentStatus"); }
      set { SetPropertyValue("EmploymentStatus", value); }
    }

    [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
    public EmploymentType EmploymentType {
      get { return (EmploymentType)GetPropertyValue("EmploymentType"); }
      set { SetPropertyValue("EmploymentType", value); }
    }

    /// <summary>
    /// The employer address is a third owned GenericAddress, separate from Address and
    /// EmergencyContactAddress, so editing one never changes the others.
    /// </summary>
    [Aggregated, ExpandObjectMembers(ExpandObjectMembers.Never), VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public GenericAddress EmployerAddress {
      get { return (GenericAddress)GetPropertyValue("EmployerAddress"); }
      set { SetPropertyValue("EmployerAddress", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public ImmigrationStatus ImmigrationStatus {
      get { return (ImmigrationStatus)GetPropertyValue("ImmigrationStatus"); }
      set { SetPropertyValue("ImmigrationStatus", value); }
    }

    [VisibleInLookupListView(false), VisibleInListView(false)]
    public DateTime LandingDate {
      get { return Convert.ToDateTime(GetPropertyValue("LandingDate")); }
      set { SetPropertyValue("LandingDate", value); }
    }

    [VisibleInLookupListView(false), VisibleInListView(false)]
    public DateTime ArrivalDate {
      get { return Convert.ToDateTime(GetPropertyValue("ArrivalDate")); }
      set { SetPropertyValue("ArrivalDate", value); }
    }

    /// <summary>
    /// Convert.ToBoolean reads an unset value as false. The other boolean flags that use it behave
    /// the same way.
    /// </summary>
    [VisibleInListView(false), VisibleInLookupListView(false)]
    public bool MilitaryAffiliation {
      get { return Convert.ToBoolean(GetPropertyValue("MilitaryAffiliation")); }
      set { SetPropertyValue("MilitaryAffiliation", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public bool PersonActive {
      get { return Convert.ToBoolean(GetPropertyValue("PersonActive")); }
      set { SetPropertyValue("PersonActive", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public Community Community {
      get { return (Community)GetPropertyValue("Community"); }
      set { SetPropertyValue("Community", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public NativeStatus NativeStatus {
      get { return (NativeStatus)GetPropertyValue("NativeStatus"); }
      set { SetPropertyValue("NativeStatus", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public string EmergencyContactName {
      get { return (string)GetPropertyValue("EmergencyContactName"); }
      set { SetPropertyValue("EmergencyContactName", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public Relationship EmergencyContactRelationship {
      get { return (Relationship)GetPropertyValue("EmergencyContactRelationship"); }
      set { SetPropertyValue("EmergencyContactRelationship", value); }
    }

    /// <summary>
    /// The emergency contact's address and phone numbers are owned objects created in
    /// AfterConstruction, just like the person's own.
    /// </summary>
    [Aggregated, ExpandObjectMembers(ExpandObjectMembers.Never), VisibleInListView(false), VisibleInLookupListView(false)]
    public GenericAddress EmergencyContactAddress {
      get { return (GenericAddress)GetPropertyValue("EmergencyContactAddress"); }
      set { SetPropertyValue("EmergencyContactAddress", value); }
    }

    [Aggregated, ExpandObjectMembers(ExpandObjectMembers.Never), VisibleInListView(false), VisibleInLookupListView(false)]
    public GenericPhone EmergencyContactPhoneNumbers {
      get { return (GenericPhone)GetPropertyValue("EmergencyContactPhoneNumbers"); }
      set { SetPropertyValue("EmergencyContactPhoneNumbers", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public bool EmergencyContactAbleToSendCorresponsence {
      get { return GetPropertyValue<bool>("EmergencyContactAbleToSendCorresponsence"); }
      set { SetPropertyValue("EmergencyContactAbleToSendCorresponsence", value); }
    }

    [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
    public DateTime EmergencyContactDate {
      get { return GetPropertyValue<DateTime>("EmergencyContactDate"); }
      set { SetPropertyValue("EmergencyContactDate", value); }
    }

    /// <summary>
    /// Delayed means the photo is fetched from the database only when this property is first read,
    /// so loading lists of people does not pull images. ImageValueConverter maps the Image to and
    /// from its stored form.
    /// </summary>
    [ValueConverter(typeof(ImageValueConverter))]
    [DelayedAttribute]
    [VisibleInListView(false), VisibleInLookupListView(false)]
    public Image ClientPhoto {
      get { return (Image)GetPropertyValue("ClientPhoto"); }
      set { SetPropertyValue("ClientPhoto", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public DateTime ClientPhotoDateTaken {
      get { return GetPropertyValue<DateTime>("ClientPhotoDateTaken"); }
      set { SetPropertyValue("ClientPhotoDateTaken", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public string Weight {
      get { return (string)GetPropertyValue("Weight"); }
      set { SetPropertyValue("Weight", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public string Height {
      get { return (string)GetPropertyValue("Height"); }
      set { SetPropertyValue("Height", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public bool Glasses {
      get { return Convert.ToBoolean(GetPropertyValue("Glasses")); }
      set { SetPropertyValue("Glasses", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public LivingSituation LivingSituation {
      get { return GetPropertyValue<LivingSituation>("LivingSituation"); }
      set { SetPropertyValue("LivingSituation", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public bool ContactLenses {
      get { return Convert.ToBoolean(GetPropertyValue("ContactLenses")); }
      set { SetPropertyValue("ContactLenses", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public Build Build {
      get { return (Build)GetPropertyValue("Build"); }
      set { SetPropertyValue("Build", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public EthnicOrigin EthnicOrigin {
      get { return (EthnicOrigin)GetPropertyValue("EthnicOrigin"); }
      set { SetPropertyValue("EthnicOrigin", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public EyeColor EyeColor {
      get { return (EyeColor)GetPropertyValue("EyeColor"); }
      set { SetPropertyValue("EyeColor", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public HairColor HairColor {
      get { return (HairColor)GetPropertyValue("HairColor"); }
      set { SetPropertyValue("HairColor", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public FacialHair FacialHair {
      get { return (FacialHair)GetPropertyValue("FacialHair"); }
      set { SetPropertyValue("FacialHair", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public Complexion Complexion {
      get { return (Complexion)GetPropertyValue("Complexion"); }
      set { SetPropertyValue("Complexion", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public HairStyle HairStyle {
      get { return (HairStyle)GetPropertyValue("HairStyle"); }
      set { SetPropertyValue("HairStyle", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public HairLength HairLength {
      get { return (HairLength)GetPropertyValue("HairLength"); }
      set { SetPropertyValue("HairLength", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public HandDominanceType HandDominance {
      get { return (HandDominanceType)GetPropertyValue("HandDominance"); }
      set { SetPropertyValue("HandDominance", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    [Size(SizeAttribute.Unlimited)]
    public string DistinguishingMarks {
      get { return (string)GetPropertyValue("DistinguishingMarks"); }
      set { SetPropertyValue("DistinguishingMarks", value); }
    }

    /// <summary>
    /// Income sources at entry and at exit use separate link classes. The same IncomeSource can
    /// therefore appear in either list or both, independently.
    /// </summary>
    [Association("GP_IncomeSourceAtEntry-GenericPerson", typeof(GP_IncomeSourceAtEntry))]
    protected IList<GP_IncomeSourceAtEntry> EntryLinks {
      get { return GetList<GP_IncomeSourceAtEntry>("EntryLinks"); }
    }

    [ManyToManyAlias("EntryLinks", "IncomeSourceAtEntry")]
    public XPManyToManyAliasList<IncomeSource> IncomeSourceAtEntry {
      get { return GetList<IncomeSource>("IncomeSourceAtEntry"); }
    }

    [Association("GP_IncomeSourceAtExit-GenericPerson", typeof(GP_IncomeSourceAtExit))]
    protected IList<GP_IncomeSourceAtExit> ExitLinks {
      get { return GetList<GP_IncomeSourceAtExit>("ExitLinks"); }
    }

    [ManyToManyAlias("ExitLinks", "IncomeSourceAtExit")]
    public XPManyToManyAliasList<IncomeSource> IncomeSourceAtExit {
      get { return GetList<IncomeSource>("IncomeSourceAtExit"); }
    }

    /// <summary>
    /// The "c2" mask and format show the value as currency with two decimals in the current
    /// culture. Convert.ToDecimal turns an unset value into 0.
    /// </summary>
    [VisibleInListView(false), VisibleInLookupListView(false)]
    [DevExpress.ExpressApp.Model.ModelDefault("EditMask", "c2"), DevExpress.ExpressApp.Model.ModelDefault("DisplayFormat", "{0:c2}")]
    public decimal FamilyIncome {
      get { return Convert.ToDecimal(GetPropertyValue("FamilyIncome")); }
      set { SetPropertyValue("FamilyIncome", value); }
    }

    /// <summary>
    /// DefaultSessionType and DefaultProgramType have no visibility attributes, so they appear in
    /// every view kind.
    /// </summary>
    public ActivitySessionType DefaultSessionType {
      get { return (ActivitySessionType)GetPropertyValue("DefaultSessionType"); }
      set { SetPropertyValue("DefaultSessionType", value); }
    }

    public ProgramType DefaultProgramType {
      get { return (ProgramType)GetPropertyValue("DefaultProgramType"); }
      set { SetPropertyValue("DefaultProgramType", value); }
    }

    /// <summary>
    /// DoNotAdmit and DoNotAdmitUntil are stored separately. Nothing in this class ties the flag to
    /// the date or clears it when the date passes.
    /// </summary>
    [VisibleInLookupListView(false)]
    public bool DoNotAdmit {
      get { return GetPropertyValue<bool>("DoNotAdmit"); }
      set { SetPropertyValue("DoNotAdmit", value); }
    }

    [VisibleInLookupListView(false), VisibleInListView(false)]
    public DateTime DoNotAdmitUntil {
      get { return GetPropertyValue<DateTime>("DoNotAdmitUntil"); }
      set { SetPropertyValue("DoNotAdmitUntil", value); }
    }

    /// <summary>
    /// FileAttachments, ClinicalNotes, Surveys, PersonHealthCareProviders and Referral are each
    /// owned collections that are deleted with the person and left out of clones.
    /// </summary>
    [Aggregated, Association("GenericPerson-FileAttachment", typeof(FileAttachment)), NonCloneable()]
    public XPCollection<FileAttachment> FileAttachments {
      get { return GetCollection<FileAttachment>("FileAttachments"); }
    }
    [Aggregated, Association("GenericPerson-ClinicalNote", typeof(ClinicalNote)), NonCloneable()]
    public XPCollection<ClinicalNote> ClinicalNotes {
      get { return GetCollection<ClinicalNote>("ClinicalNotes"); }
    }

    [Aggregated, Association("GenericPerson-Survey", typeof(Survey)), NonCloneable()]
    public XPCollection<Survey> Surveys {
      get { return GetCollection<Survey>("Surveys"); }
    }

    [Aggregated, Association("GenericPerson-PersonHealthCareProvider", typeof(PersonHealthCareProvider)), NonCloneable()]
    public XPCollection<PersonHealthCareProvider> PersonHealthCareProviders {
      get { return GetCollection<PersonHealthCareProvider>("PersonHealthCareProviders"); }
    }

    [Aggregated, Association("GenericPerson-Referral", typeof(Referral)), NonCloneable()]
    public XPCollection<Referral> Referral {
      get { return GetCollection<Referral>("Referral"); }
    }
    /// <summary>
    /// The extra-fields object is created in AfterConstruction and owned by the person. Delayed
    /// defers loading it until it is first read.
    /// </summary>
    [Aggregated, VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    [ExpandObjectMembers(ExpandObjectMembers.Never)]
    [Delayed]
    public AdditionalFields AdditionalFields {
      get { return (AdditionalFields)GetPropertyValue("AdditionalFields"); }
      set { SetPropertyValue("AdditionalFields", value); }
    }

    /// <summary>
    /// Vehicles is a many-to-many list over GP_Vehicle link objects and is left out of clones.
    /// VehicleLinks below is its backing collection.
    /// </summary>
    [NonCloneable()]
    [ManyToManyAlias("VehicleLinks", "Vehicle")]
    public XPManyToManyAliasList<Vehicle> Vehicles {
      get { return GetList<Vehicle>("Vehicles"); }
    }

    [Association("GP_Vehicle-GenericPerson", typeof(GP_Vehicle))]
    protected IList<GP_Vehicle> VehicleLinks {
      get { return GetList<GP_Vehicle>("VehicleLinks"); }
    }
    [Association("GenericPerson-InsuranceCoverage", typeof(InsuranceCoverage)), Aggregated, NonCloneable()]
    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public XPCollection<InsuranceCoverage> InsuranceCoverages {
      get { return GetCollection<InsuranceCoverage>("InsuranceCoverages"); }
    }

    #endregion
    #region Activites
    /// <summary>
    /// These GenericPerson_Activity link objects tie the person to activity sessions.
    /// CheckForConflict walks them to collect the person's current sessions.
    /// </summary>
    [NonCloneable()]
    [Aggregated]
    [Association("GenericPerson-GenericPerson_Activity", typeof(GenericPerson_Activity))]
    public XPCollection<GenericPerson_Activity> ActivitySessions {
      get { return GetCollection<GenericPerson_Activity>("ActivitySessions"); }
    }
    #endregion
    #region Incidents and legal services
    /// <summary>
    /// Incidents owned by this person are deleted with it. The separate IncidentLinks list further
    /// down shares Incident objects through link records instead.
    /// </summary>
    [Aggregated, Association("GenericPerson-Incident", typeof(Incident)), NonCloneable()]
    public XPCollection<Incident> Incidents {
      get { return GetCollection<Incident>("Incidents"); }
    }

    [Aggregated]
    [Association("GenericPerson-LegalService", typeof(LegalService)), NonCloneable()]
    public XPCollection<LegalService> LegalServices {
      get { return GetCollection<LegalService>("LegalServices"); }
    }

    /// <summary>
    /// A second association to LegalService under its own name. It lets a LegalService refer to
    /// people in two roles without the two collections mixing.
    /// </summary>
    [Association("GenericPerson-LegalServiceOtherPersonInvolved", typeof(LegalService)), Aggregated, NonCloneable()]
    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public XPCollection<LegalService> LegalServicesOtherPersonInvolved {
      get { return GetCollection<LegalService>("LegalServicesOtherPersonInvolved"); }
    }
    #endregion

    #region Other
    /// <summary>
    /// Secondary languages are a many-to-many list over LanguageLinks, independent of the single
    /// PrimaryLanguage and LanguageOfService references above.
    /// </summary>
    [ManyToManyAlias("LanguageLinks", "SecondaryLanguage")]
    public XPManyToManyAliasList<Language> SecondaryLanguage {
      get { return GetList<Language>("SecondaryLanguage"); }
    }

    [Association("GP_SecondaryLanguage-GenericPerson", typeof(GP_SecondaryLanguage))]
    protected IList<GP_SecondaryLanguage> LanguageLinks {
      get { return GetList<GP_SecondaryLanguage>("LanguageLinks"); }
    }

    [Association("GP_Contact-GenericPerson", typeof(GP_Contact))]
    protected IList<GP_Contact> ContactLinks {
      get { return GetList<GP_Contact>("ContactLinks"); }
    }

    [ManyToManyAlias("ContactLinks", "Contact")]
    public XPManyToManyAliasList<Contact> Contact {
      get { return GetList<Contact>("Contact"); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public ServiceLocation CurrentLocation {
      get { return (ServiceLocation)GetPropertyValue("CurrentLocation"); }
      set { SetPropertyValue("CurrentLocation", value); }
    }

    /// <summary>
    /// The single Disability reference and the Disabilities list are stored separately. Setting one
    /// does not change the other.
    /// </summary>
    [VisibleInListView(false), VisibleInLookupListView(false)]
    public Disability Disability {
      get { return (Disability)GetPropertyValue("Disability"); }
      set { SetPropertyValue("Disability", value); }
    }

    [Association("GP_Disabilities-GenericPerson", typeof(GP_Disabilities))]
    protected IList<GP_Disabilities> DisabilityLinks {
      get { return GetList<GP_Disabilities>("DisabilityLinks"); }
    }

    [ManyToManyAlias("DisabilityLinks", "Disability")]
    public XPManyToManyAliasList<Disability> Disabilities {
      get { return GetList<Disability>("Disabilities"); }
    }

    /// <summary>
    /// A String value representing the type of subclassed object stored in the XPO database
    /// </summary>
    [Persistent()]
    [Indexed()]
    [VisibleInDetailView(false), VisibleInLookupListView(false)]
    public virtual PersonType PersonType {
      // A getter-only value marked Persistent, so XPO writes it to an indexed column when saving.
      // Subclasses override it to store their own kind, which lets queries filter people by type.
      // Base records store PersonType.Client.
      get { return PersonType.Client; }
    }
    /// <summary>
    /// Substances are a many-to-many list backed by GP_Substance links. AbusedSubstancesNote holds
    /// free text about them.
    /// </summary>
    [ManyToManyAlias("SubstanceLinks", "Substance")]
    public XPManyToManyAliasList<Substance> AbusedSubstances {
      get { return GetList<Substance>("AbusedSubstances"); }
    }

    [Association("GP_Substance-GenericPerson", typeof(GP_Substance))]
    protected IList<GP_Substance> SubstanceLinks {
      get { return GetList<GP_Substance>("SubstanceLinks"); }
    }

    [ManyToManyAlias("WeaponLinks", "Weapon")]
    public XPManyToManyAliasList<Weapon> WeaponsUsed {
      get { return GetList<Weapon>("WeaponsUsed"); }
    }

    [Association("GP_WeaponsUsed-GenericPerson", typeof(GP_WeaponsUsed))]
    protected IList<GP_WeaponsUsed> WeaponLinks {
      get { return GetList<GP_WeaponsUsed>("WeaponLinks"); }
    }

    /// <summary>
    /// Waiting-list entries are owned by the person and not cloned.
    /// </summary>
    [Association("GenericPerson-WaitingListEntry", typeof(WaitingListEntry)), Aggregated, NonCloneable()]
    public XPCollection<WaitingListEntry> WaitingListEntry {
      get { return GetCollection<WaitingListEntry>("WaitingListEntry"); }
    }

    [VisibleInDetailView(false), VisibleInLookupListView(false), VisibleInListView(false)]
    public ClientType ClientType {
      get { return (ClientType)GetPropertyValue("ClientType"); }
      set { SetPropertyValue("ClientType", value); }
    }

    [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
    public Generic.SexualOrientation SexualOrientation {
      get { return (Generic.SexualOrientation)GetPropertyValue("SexualOrientation"); }
      set { SetPropertyValue("SexualOrientation", value); }
    }

    /// <summary>
    /// The single Race reference and the Races list are kept separately, the same way as Tribe and
    /// Tribes below.
    /// </summary>
    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public Race Race {
      get { return (Race)GetPropertyValue("Race"); }
      set { SetPropertyValue("Race", value); }
    }

    [ManyToManyAlias("RaceLinks", "Race")]
    public XPManyToManyAliasList<Race> Races {
      get { return GetList<Race>("Races"); }
    }

    [Association("GP_Race-GenericPerson", typeof(GP_Race))]
    protected IList<GP_Race> RaceLinks {
      get { return GetList<GP_Race>("RaceLinks"); }
    }
    [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
    public Tribe Tribe {
      get { return (Tribe)GetPropertyValue("Tribe"); }
      set { SetPropertyValue("Tribe", value); }
    }

    /// <summary>
    /// Victimization types are a hidden many-to-many list over GP_TOV links, separate from the
    /// Victimization collections above.
    /// </summary>
    [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
    [ManyToManyAlias("TOVLinks", "TypeOfVictimization")]
    public XPManyToManyAliasList<TypeOfVictimization> TypeOfVictimization {
      get { return GetList<TypeOfVictimization>("TypeOfVictimization"); }
    }

    [Association("GP_TOV-GenericPerson", typeof(GP_TOV))]
    protected IList<GP_TOV> TOVLinks {
      get { return GetList<GP_TOV>("TOVLinks"); }
    }

    [Association("GP_Tribe-GenericPerson", typeof(GP_Tribe))]
    protected IList<GP_Tribe> TribeLinks {
      get { return GetList<GP_Tribe>("TribeLinks"); }
    }
    [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
    [ManyToManyAlias("TribeLinks", "Tribe")]
    public XPManyToManyAliasList<Tribe> Tribes {
      get { return GetList<Tribe>("Tribes"); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public bool HasSafetyPlan {
      get { return Convert.ToBoolean(GetPropertyValue("HasSafetyPlan")); }
      set { SetPropertyValue("HasSafetyPlan", value); }
    }

    /// <summary>
    /// HousingStatus is a stored reference like the others. Its setter only stores the value.
    /// </summary>
    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public HousingStatus HousingStatus {
      get { return (HousingStatus)GetPropertyValue("HousingStatus"); }
      set {
        SetPropertyValue("HousingStatus", value);
      }
    }

    [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
    public string RestrainingOrder {
      get { return (string)GetPropertyValue("RestrainingOrder"); }
      set { SetPropertyValue("RestrainingOrder", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public IncomeSource IncomeSource {
      get { return (IncomeSource)GetPropertyValue("IncomeSource"); }
      set { SetPropertyValue("IncomeSource", value); }
    }

    [Size(SizeAttribute.Unlimited)]
    public string Notes {
      get { return GetPropertyValue<string>("Notes"); }
      set { SetPropertyValue("Notes", value); }
    }

    [Size(SizeAttribute.Unlimited)]
    public string AbusedSubstancesNote {
      get { return GetPropertyValue<string>("AbusedSubstancesNote"); }
      set { SetPropertyValue("AbusedSubstancesNote", value); }
    }

    /// <summary>
    /// Owned per-person program records, distinct from the single DefaultProgramType reference.
    /// </summary>
    [Aggregated, Association("GenericPerson-GenericPersonProgramType", typeof(GenericPersonProgramType)), NonCloneable()]
    public XPCollection<GenericPersonProgramType> ProgramType {
      get { return GetCollection<GenericPersonProgramType>("ProgramType"); }
    }
    [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
    public HighestEducationCompleted HighestEducationCompleted {
      get { return GetPropertyValue<HighestEducationCompleted>("HighestEducationCompleted"); }
      set { SetPropertyValue("HighestEducationCompleted", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public decimal IndividualIncome {
      get { return GetPropertyValue<decimal>("IndividualIncome"); }
      set { SetPropertyValue("IndividualIncome", value); }
    }

    /// <summary>
    /// Funding rows show in list views but are hidden from the detail view.
    /// </summary>
    [Association("GenericPerson-ClientFundingAllocated", typeof(ClientFundingAllocated)), Aggregated, NonCloneable()]
    [VisibleInDetailView(false)]
    public XPCollection<ClientFundingAllocated> ClientFundingAllocated {
      get { return GetCollection<ClientFundingAllocated>("ClientFundingAllocated"); }
    }

    [Aggregated, Association("GenericPerson-ProvidedService", typeof(ProvidedService))]
    [NonCloneable()]
    [VisibleInDetailView(false)]
    public XPCollection<ProvidedService> ProvidedService {
      get { return GetCollection<ProvidedService>("ProvidedService"); }
    }

    /// <summary>
    /// RecentIndex is not persistent, so it is never saved and starts at 0 each time an object
    /// instance is created or loaded.
    /// </summary>
    [Browsable(false)]
    [NonPersistent]
    public int RecentIndex { get; set; }

    /// <summary>
    /// Returns FullName under the name Name and is hidden from the UI. Like FullName, it is empty
    /// until the first save.
    /// </summary>
    [Browsable(false)]
    public string Name {
      get { return FullName; }
    }

    [VisibleInListView(false), VisibleInLookupListView(false)]
    public string EmailAddress {
      get { return GetPropertyValue<string>("EmailAddress"); }
      set { SetPropertyValue("EmailAddress", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public bool DoNotContact {
      get { return GetPropertyValue<bool>("DoNotContact"); }
      set { SetPropertyValue("DoNotContact", value); }
    }

    [VisibleInLookupListView(false), VisibleInListView(false)]
    public string HealthCardNumber {
      get { return GetPropertyValue<string>("HealthCardNumber"); }
      set { SetPropertyValue("HealthCardNumber", value); }
    }

    /// <summary>
    /// An unlimited size maps to a memo-style column, so long text is not cut to the default string
    /// length. The other unlimited fields work the same way.
    /// </summary>
    [Size(SizeAttribute.Unlimited)]
    [VisibleInLookupListView(false), VisibleInListView(false)]
    public string MedicationsAllergiesConditions {
      get {
        return GetPropertyValue<string>("MedicationsAllergiesConditions");
      }
      set {
        SetPropertyValue("MedicationsAllergiesConditions", value);
      }
    }

    [Size(SizeAttribute.Unlimited)]
    [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
    public string MentalHealthHistoryNote {
      get { return GetPropertyValue<string>("MentalHealthHistoryNote"); }
      set { SetPropertyValue("MentalHealthHistoryNote", value); }
    }

    [VisibleInLookupListView(false), VisibleInListView(false)]
    public string CommunicableDiseaseInfo {
      get { return GetPropertyValue<string>("CommunicableDiseaseInfo"); }
      set { SetPropertyValue("CommunicableDiseaseInfo", value); }
    }

    #endregion

    #region Stay Information
    /// <summary>
    /// The owned stays are the data that InShelter's alias filters, so adding or discharging a stay
    /// changes that result.
    /// </summary>
    [NonCloneable()]
    [Aggregated]
    [Association("GenericPerson-Stay", typeof(Stay))]
    public XPCollection<Stay> Stays {
      get { return GetCollection<Stay>("Stays"); }
    }
    #endregion
    #region Calls
    /// <summary>
    /// Calls are not Aggregated, unlike most collections here, so they are not treated as owned by
    /// the person.
    /// </summary>
    [NonCloneable()]
    [Association("GenericPerson-Call", typeof(Call))]
    public XPCollection<Call> Calls {
      get { return GetCollection<Call>("Calls"); }
    }
    #endregion
    #region internal Methods
    /// <summary>
    /// Reads ProgramOptions on each call to choose the format. With FirstNameThenLastName,
    /// FirstName "F" and LastName null give "F " trimmed to "F". Otherwise, "{LastName},
    /// {FirstName}" gives "L, F", and the delimiter is dropped when an entry is empty, so LastName
    /// "L" alone gives "L".
    /// </summary>
    internal void CalculateFullName() {
      if (ApplicationOptions.GetInstance<ProgramOptions>(Session).NameFormat == NameFormat.FirstNameThenLastName)
        fullname = string.Format("{0} {1}", FirstName, LastName).Trim();
      else
        fullname = ObjectFormatter.Format("{LastName}, {FirstName}", this, EmptyEntriesMode.RemoveDelimiterWhenEntryIsEmpty);
    }

    /// <summary>
    /// Risk factors are a many-to-many list over GP_RiskFactor links that appears in list views but
    /// is hidden from the detail view.
    /// </summary>
    [VisibleInDetailView(false)]
    [ManyToManyAlias("RiskLinks", "RiskFactor")]
    public XPManyToManyAliasList<RiskFactor> RiskFactor {
      get { return GetList<RiskFactor>("RiskFactor"); }
    }

    [Association("GP_RiskFactor-GenericPerson", typeof(GP_RiskFactor))]
    protected IList<GP_RiskFactor> RiskLinks {
      get { return GetList<GP_RiskFactor>("RiskLinks"); }
    }

    /// <summary>
    /// One primary referral source is kept as a reference, and any others go in the
    /// SecondaryReferralSource list backed by ReferralLinks.
    /// </summary>
    [VisibleInLookupListView(false), VisibleInListView(false), VisibleInDetailView(false)]
    public ReferralSource PrimaryReferralSource {
      get { return GetPropertyValue<ReferralSource>("PrimaryReferralSource"); }
      set { SetPropertyValue("PrimaryReferralSource", value); }
    }
    [VisibleInLookupListView(false), VisibleInListView(false), VisibleInDetailView(false)]
    [ManyToManyAlias("ReferralLinks", "ReferralSource")]
    public XPManyToManyAliasList<ReferralSource> SecondaryReferralSource {
      get { return GetList<ReferralSource>("SecondaryReferralSource"); }
    }

    [Association("GP_ReferralSource-GenericPerson", typeof(GP_ReferralSource))]
    protected IList<GP_ReferralSource> ReferralLinks {
      get { return GetList<GP_ReferralSource>("ReferralLinks"); }
    }

    /// <summary>
    /// Injuries are owned by the person, deleted with it and not cloned.
    /// </summary>
    [Association("GenericPerson-Injury", typeof(Injury)), Aggregated, NonCloneable()]
    [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
    public XPCollection<Injury> Injury {
      get { return GetCollection<Injury>("Injury"); }
    }

    /// <summary>
    /// This association is not aggregated. The Relationship type is also used for
    /// EmergencyContactRelationship and RelationshipToFamilyHead.
    /// </summary>
    [Association("GenericPerson-Relationship", typeof(Relationship))]
    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public XPCollection<Relationship> Relationships {
      get { return GetCollection<Relationship>("Relationships"); }
    }
    /// <summary>
    /// Produces the stored Age text: whole years when the person is at least a year old, otherwise
    /// a localized month count.
    /// </summary>
    internal void CalculateAge() {
      // An unset date (MinValue), today's date or a future date all give "" and stop here.
      if (DateOfBirth == DateTime.MinValue || DateOfBirth >= DateTime.Today) {
        age = "";
        return;
      }
      // Yesterday's time minus the birth date's ticks yields an elapsed span expressed as a
      // DateTime that counts from year 1, January 1. Year - 1 is therefore the number of full
      // years and Month - 1 the number of full months. For example, a span of 399 days lands in
      // year 2, which gives 1 year.
      DateTime Days = DateTime.Now.AddDays(-1).Subtract(new TimeSpan(DateOfBirth.Ticks));
      // One or more full years are stored as digits only, for example "1", with no month part.
      if (Days.Year - 1 > 0) {
        age = Convert.ToString(Days.Year - 1);
        return;
      }
      // Under a year, the month count is used. A span of 99 days lands in April of year 1, so
      // Month - 1 = 3, which gives "3" followed by the localized "Months" text.
      if ((Days.Year - 1) == 0) {
        age = string.Format("{0} {1}", Days.Month - 1, CaptionHelper.GetLocalizedText("Texts", "Months"));
      }
    }

    /// <summary>
    /// A self-reference to another GenericPerson that is one end of the FamilyHead-FamilyMembers
    /// association. Its lookup is limited to AvailableClients, meaning people with no head or who
    /// are their own head.
    /// </summary>
    [VisibleInDetailView(false), Association("FamilyHead-FamilyMembers", typeof(GenericPerson))]
    [VisibleInListView(false), VisibleInLookupListView(false), DataSourceProperty("AvailableClients")]
    public GenericPerson FamilyHead {
      get { return GetPropertyValue<GenericPerson>("FamilyHead"); }
      set { SetPropertyValue("FamilyHead", value); }
    }

    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    [Association("FamilyHead-FamilyMembers", typeof(GenericPerson))]
    public XPCollection<GenericPerson> FamilyMembers {
      // A person whose head is someone else returns the head's collection, so every member of a
      // family sees and edits the same list. The chain of heads is followed to its end, so a
      // head that has a head of its own passes that one's list on. Only a head, or a person with
      // no head, exposes its own association collection.
      get {
        // The walk starts at this person. The seen set records each person already passed.
        GenericPerson head = this;
        HashSet<GenericPerson> seen = new HashSet<GenericPerson>();
        // The loop stops at a person with no head, at one who is their own head, or when seen.Add
        // fails because a person repeats. For example, A headed by B headed by C returns C's
        // collection. A cycle in which A's head is B and B's head is A stops back at A and returns
        // A's.
        while ((head.FamilyHead != null) && (head.FamilyHead != head) && seen.Add(head)) {
          head = head.FamilyHead;
        }
        // The collection is read from the final head, not from this person.
        return head.GetCollection<GenericPerson>("FamilyMembers");
      }
    }

    [VisibleInLookupListView(false), VisibleInDetailView(false), VisibleInListView(false)]
    public Relationship RelationshipToFamilyHead {
      get { return (Relationship)GetPropertyValue("RelationshipToFamilyHead"); }
      set { SetPropertyValue("RelationshipToFamilyHead", value); }
    }

    /// <summary>
    /// A nullable yes/no: null means unanswered, which is distinct from an explicit No. Veteran
    /// below works the same way.
    /// </summary>
    private enumYesNo? _LimitedEnglishProficiency;
    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public enumYesNo? LimitedEnglishProficiency {
      get { return _LimitedEnglishProficiency; }
      set { SetPropertyValue("LimitedEnglishProficiency", ref _LimitedEnglishProficiency, value); }
    }

    /// <summary>
    /// An unset intake date reads as DateTime.MinValue, since the backing field is a non-nullable
    /// DateTime.
    /// </summary>
    private DateTime _IntakeDate;
    [VisibleInDetailView(false), VisibleInLookupListView(false), VisibleInListView(false)]
    public DateTime IntakeDate {
      get { return _IntakeDate; }
      set { SetPropertyValue("IntakeDate", ref _IntakeDate, value); }
    }

    private string _EmailRestrictions;
    [VisibleInDetailView(false), VisibleInLookupListView(false), VisibleInListView(false)]
    public string EmailRestrictions {
      get { return _EmailRestrictions; }
      set { SetPropertyValue("EmailRestrictions", ref _EmailRestrictions, value); }
    }

    private enumYesNo? _Veteran;
    [VisibleInListView(false), VisibleInLookupListView(false), VisibleInDetailView(false)]
    public enumYesNo? Veteran {
      get { return _Veteran; }
      set { SetPropertyValue("Veteran", ref _Veteran, value); }
    }

    /// <summary>
    /// Protection orders are owned by the person and deleted with it. Unlike most owned collections
    /// here, this one carries no NonCloneable attribute.
    /// </summary>
    [Association("GenericPerson-ProtectionOrder", typeof(ProtectionOrder)), Aggregated]
    public XPCollection<ProtectionOrder> ProtectionOrder {
      get { return GetCollection<ProtectionOrder>("ProtectionOrder"); }
    }

    /// <summary>
    /// Caches the lookup list for FamilyHead on this object instance.
    /// </summary>
    [VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
    XPCollection<GenericPerson> availableClients;

    [Browsable(false)]
    public XPCollection<GenericPerson> AvailableClients {
      get {
        // The list is built on the first read only, and later reads return the same instance.
        // Heads assigned afterwards in other records are not reflected until a new instance is
        // loaded.
        if (availableClients == null) {
          // The loading collection brings in every GenericPerson in this Session. The using block
          // disposes it after filtering, while the person objects themselves stay in the Session.
          using (XPCollection<GenericPerson> gps = new XPCollection<GenericPerson>(Session)) {
            
            // With loading disabled, the cached collection holds only the people added in the loop
            // below.
            availableClients = new XPCollection<GenericPerson>(Session, false);
            foreach (GenericPerson gp in gps) {
              // A person is kept when they have no head or are their own head. For example,
              // someone whose FamilyHead is another person is left out, so a member is never
              // offered as a head.
              if ((gp.FamilyHead == null) || (gp.FamilyHead == gp)) availableClients.Add(gp);
            }
          }
        }
        return availableClients;
      }
    }

    /// <summary>
    /// Incidents shared with other people through GP_Incidents link objects. This list appears in
    /// list views but not the detail view, and is separate from the owned Incidents collection.
    /// </summary>
    [VisibleInDetailView(false)]
    [ManyToManyAlias("PrivateIncidentLinks", "Incident")]
    public XPManyToManyAliasList<Incident> IncidentLinks {
      get { return GetList<Incident>("IncidentLinks"); }
    }

    [Association("GP_Incidents-GenericPerson", typeof(GP_Incidents))]
    protected IList<GP_Incidents> PrivateIncidentLinks {
      get { return GetList<GP_Incidents>("PrivateIncidentLinks"); }
    }

    /// <summary>
    /// Financial assistance records are owned by the person and deleted with it.
    /// </summary>
    [Association("GenericPerson-FinancialAssistanceProvided", typeof(FinancialAssistanceProvided)), Aggregated]
    public XPCollection<FinancialAssistanceProvided> FinancialAssistanceProvided {
      get { return GetCollection<FinancialAssistanceProvided>("FinancialAssistanceProvided"); }
    }
    #endregion
  }
}
