/*
 * Defines the persistent record of one person's stay, built on XPO. A new stay gets owned
 * sub-objects, a checklist, its creator and possibly a service location in AfterConstruction. Each
 * save first saves the linked person, then writes the nights-away total and display name into
 * their fields before XPO stores the row, and afterwards refreshes dashboard statistics. The date
 * setters raise a change notice for the computed Nights, and setting a discharge date can fill in
 * a follow-up date from program options. Stays link one level deep through MasterStay and
 * AssociatedStays; lookup collections and appearance rules keep a master from also being
 * associated and exclude the same person's stays.
 */
using System;
using System.Linq;
using System.ComponentModel;
using System.Collections.Generic;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.ConditionalAppearance;
using OmegaAddresses.Models;
using OmegaDrawing.Models;
using OmegaPhones.Models;
using MilaRix.Models;
using DALMERO.Module.Models.Clients;
using DALMERO.Module.Models.Generic;
using DALMERO.Module.Models.Staffing;
using DALMERO.Module.Models.Options;
using DALMERO.Module.Models.Activities;
using DALMERO.Module.Models.CheckLists;
using DALMERO.Module.Models.HUDObjects;
using MilaRix;

namespace DALMERO.Module.Models.Stays {
	/// <summary>
	/// The two appearance rules lock one side of the master link once the other is in use.
	/// MasterStay is disabled while this stay has any associated stays, and AssociatedStays is
	/// disabled while this stay has a master, so a stay is never both a master and an associated
	/// stay.
	/// </summary>
	[DefaultProperty("Name")]
	[ImageName("Stay")]
	[NavigationItem(false)]
	[CreatableItem(false)]
	[DefaultClassOptions()]
	[Appearance("AssociatedStays", AppearanceItemType = "ViewItem", TargetItems = "MasterStay", Criteria = "[AssociatedStays][[Oid] Is Not Null].Count() > 0", Enabled = false)]
	[Appearance("MasterStays", AppearanceItemType = "ViewItem", TargetItems = "AssociatedStays", Criteria = "[MasterStay] Is Not Null", Enabled = false)]
	public class Stay : BaseObject {
		public Stay(Session session) : base(session) { }
		/// <summary>
		/// XPO runs this when a new stay is created in code, not when one is loaded from storage,
		/// so these defaults never overwrite stored values.
		/// </summary>
		public override void AfterConstruction() {
			base.AfterConstruction();
			this.AdditionalFields = new AdditionalFields(this.Session);
			this.AdmissionDate = DateTime.Now;
			// When a program-wide default checklist is set, the stay references that same object.
			// Otherwise each stay gets its own new, empty checklist.
			ProgramOptions options = ApplicationOptions.GetInstance<ProgramOptions>(this.Session);
			if (options.DefaultCheckList != null) {
				this.CheckList = options.DefaultCheckList;
			}
			else {
				this.CheckList = new CheckList(this.Session);
			}
			// Only takes effect if the person field is already filled when this runs; otherwise
			// ServiceLocation stays empty until it is set later.
			if (this.genericPerson != null && this.genericPerson.CurrentLocation != null) {
				this.ServiceLocation = this.genericPerson.CurrentLocation;
			}
			this.InjuryAnnotation = new DrawingObject(this.Session);
			this.AdditionalAddress = new GenericAddress(this.Session);
			// Looks up the Staff whose Oid equals the current security user id. If the user has no
			// Staff record, CreatedBy is left unset.
			var createdByStaff = ((Staff)(this.Session.FindObject(typeof(Staff), new BinaryOperator("Oid", MilaRix.AppHelper.Application.Security.UserId))));
			if (createdByStaff != null)
				this.CreatedBy = createdByStaff;
		}
		/// <summary>
		/// Order matters here: the person is saved, and the derived nights-away total and name are
		/// written to their fields before base.OnSaving, so the same save persists them. Deleted
		/// stays and stays without a person skip all three steps, which leaves the stored name and
		/// total unchanged.
		/// </summary>
		protected override void OnSaving() {
			if (!IsDeleted && this.GenericPerson != null) {
				this.genericPerson.Save();
				CalculateNightsAway();
				CalcName();
			}

			base.OnSaving();
		}

		protected override void OnSaved() {
			base.OnSaved();
			// Runs after each completed save, so the dashboard figures include this stay's
			// changes.
			WSDashboard.UpdateMyStats();
		}

		/// <summary>
		/// Read-only to callers. The value lives in the private field below, mapped to the Name
		/// column, and only CalcName changes it.
		/// </summary>
		[PersistentAlias("name")]
		public string Name {
			get { return name; }
		}
		[Persistent("Name")]
		string name;
		internal void CalcName() {
			// Combines the person's display text and the admission date with a hyphen between
			// them. Because this runs only from OnSaving, the name can lag behind edits until the
			// next save.
			this.name = ObjectFormatter.Format("{GenericPerson} - {AdmissionDate}", this);
		}

		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public bool HasRestrainingOrderOrPeaceBond {
			get { return GetPropertyValue<bool>("HasRestrainingOrderOrPeaceBond"); }
			set { SetPropertyValue("HasRestrainingOrderOrPeaceBond", value); }
		}

		/// <summary>
		/// Owned address, removed with the stay. Unlike AdditionalAddress it is not created in
		/// AfterConstruction, so it can be null on a new stay.
		/// </summary>
		[VisibleInDetailView(false)]
		[DevExpress.Xpo.Aggregated]
		[ExpandObjectMembers(ExpandObjectMembers.Never)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public GenericAddress ForwardingAddress {
			get { return GetPropertyValue<GenericAddress>("ForwardingAddress"); }
			set { SetPropertyValue("ForwardingAddress", value); }
		}



		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		[ExpandObjectMembers(ExpandObjectMembers.Never)]
		[DevExpress.Xpo.Aggregated()]
		public GenericAddress AdditionalAddress {
			get { return GetPropertyValue<GenericAddress>("AdditionalAddress"); }
			set { SetPropertyValue("AdditionalAddress", value); }
		}


		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public ProgramType Program {
			get { return GetPropertyValue<ProgramType>("Program"); }
			set { SetPropertyValue("Program", value); }
		}

		/// <summary>
		/// Funder and StayType filter each other's lookup. With no stay type chosen, every funder
		/// is offered; once one is chosen, only funders whose StayType collection contains it are
		/// offered. The StayType lookup mirrors this against the chosen Funder.
		/// </summary>
		Funder _Funder;
        [DataSourceCriteria("Iif('@This.StayType' == null, Oid is not null, StayType[Oid = '@This.StayType.Oid'])")]
		[VisibleInDetailView(false)]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
		public Funder Funder {
			get { return _Funder; }
			set { SetPropertyValue("Funder", ref _Funder, value); }
		}

		StayType _StayType;
        [DataSourceCriteria("Iif('@This.Funder' == null, Oid is not null, Funder[Oid = '@This.Funder.Oid'])")]
		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
        [VisibleInLookupListView(false)]
		public StayType StayType {
			get { return _StayType; }
			set { SetPropertyValue("StayType", ref _StayType, value); }
		}

		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public ActivitySessionStatus StayStatus {
			get { return (ActivitySessionStatus)GetPropertyValue("StayStatus"); }
			set { SetPropertyValue("StayStatus", value); }
		}

		[VisibleInDetailView(false)]
		[Association("Staff-Stay", typeof(Staff))]
        [VisibleInListView(false)]
        [VisibleInLookupListView(false)]
		public Staff CreatedBy {
			get { return (Staff)GetPropertyValue("CreatedBy"); }
			set { SetPropertyValue("CreatedBy", value); }
		}


		/// <summary>
		/// Aggregated, so attachments are deleted together with the stay; NonCloneable keeps them
		/// out of a cloned stay.
		/// </summary>
		[Aggregated]
		[Association("Stay-FileAttachment", typeof(FileAttachment))]
        [NonCloneable]
        [VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public XPCollection<FileAttachment> FileAttachments {
			get { return GetCollection<FileAttachment>("FileAttachments"); }
		}

		/// <summary>
		/// The lookup draws its choices from PersonFilter. With SelectNothing, it offers no people
		/// whenever PersonFilter returns null, which happens when there is no master stay or the
		/// master has no person.
		/// </summary>
		[Association("GenericPerson-Stay", typeof(GenericPerson))]
		[VisibleInDetailView(false)]
		[DataSourceProperty("PersonFilter", mode: DataSourcePropertyIsNullMode.SelectNothing)]
		public GenericPerson GenericPerson {
			get { return genericPerson; }
			set { SetPropertyValue("GenericPerson", ref genericPerson, value); }
		}
		GenericPerson genericPerson;
		XPCollection<GenericPerson> AvailablePeople;
		/// <summary>
		/// Built on first use while a master with a person exists. It holds every person in the
		/// session except the master's person, and later reads reuse it without rebuilding it.
		/// </summary>
		XPCollection<GenericPerson> PersonFilter {
			get {
				if (this.MasterStay != null && this.MasterStay.GenericPerson != null) {
					if (this.AvailablePeople == null) {
						this.AvailablePeople = new XPCollection<GenericPerson>(this.Session);
						this.AvailablePeople.Remove(this.MasterStay.GenericPerson);
					}
					return this.AvailablePeople;
				}
				return null;

			}

		}

		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public int Nights {
			// Counts whole days from midnight of the admission day to the discharge moment, or to
			// now while DischargeDate still holds DateTime.MinValue. Example: admitted at 22:00
			// and discharged at 10:00 two days later gives 2 days 10 hours, which floors to 2. An
			// admission in the future, or a negative span, returns 0.
			get {
				DateTime d = this.DischargeDate == DateTime.MinValue ? DateTime.Now : this.DischargeDate;
				if (this.AdmissionDate > DateTime.Now) return 0;
				int days = Convert.ToInt32(Math.Floor(d.Subtract(this.AdmissionDate.Date).TotalDays));
				if (days < 0) return 0;
				else return days;
			}
		}
		/// <summary>
		/// Stored copy of the CalculateNightsAway total. It is read-only here, so it changes only
		/// when the stay is saved.
		/// </summary>
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		[PersistentAlias("numberOfNightsAway")]
		public int NumberOfNightsAway { get { return numberOfNightsAway; } }
		[Persistent("NumberOfNightsAway")]
		int numberOfNightsAway = 0;

		[VisibleInListView(false)]
		[ModelDefault("EditMask", "hh:mm tt")]
		[ModelDefault("DisplayFormat", "{0: h:mm tt}")]
		[VisibleInLookupListView(false)]
		public DateTime AdmissionTime {
			get { return Convert.ToDateTime(GetPropertyValue("AdmissionDate")); }
			set {
				this.SetPropertyValue("AdmissionDate", value);
				this.OnChanged("Nights");
			}
		}

		[VisibleInListView(true)]
		[VisibleInLookupListView(true)]
		public DateTime AdmissionDate {
			get { return Convert.ToDateTime(GetPropertyValue("AdmissionDate")); }
			set {
				this.SetPropertyValue("AdmissionDate", value);
				this.OnChanged("Nights");
			}
		}

		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public ReferralSource ReferralSource {
			get { return (ReferralSource)GetPropertyValue("ReferralSource"); }
			set { SetPropertyValue("ReferralSource", value); }
		}

        [VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public ReferralSource SecondaryReferralSource {
			get { return (ReferralSource)GetPropertyValue("SecondaryReferralSource"); }
			set { SetPropertyValue("SecondaryReferralSource", value); }
		}

		/// <summary>
		/// Not aggregated, so referral sources are not deleted with the stay; this sits alongside
		/// the single ReferralSource and SecondaryReferralSource references.
		/// </summary>
		[NonCloneable()]
        [VisibleInDetailView(false)]
		[Association("Stay-ReferralSources", typeof(ReferralSource))]
		public XPCollection<ReferralSource> ReferralSources {
			get { return GetCollection<ReferralSource>("ReferralSources"); }
		}

		[Size(SizeAttribute.Unlimited)]
        
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public string AdmissionStatement {
			get { return (string)GetPropertyValue("AdmissionStatement"); }
			set { SetPropertyValue("AdmissionStatement", value); }
		}

		[Size(SizeAttribute.Unlimited)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public string InjuriesNoted {
			get { return (string)GetPropertyValue("InjuriesNoted"); }
			set { SetPropertyValue("InjuriesNoted", value); }
		}

        [VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public HousingStatus HousingStatusAtAdmission {
			get { return (HousingStatus)GetPropertyValue("HousingStatusAtAdmission"); }
			set { SetPropertyValue("HousingStatusAtAdmission", value); }
		}

		[VisibleInLookupListView(false)]
		[VisibleInListView(false)]
		public PoliceOfficer PoliceOfficer {
			get { return (PoliceOfficer)GetPropertyValue("PoliceOfficer"); }
			set { SetPropertyValue("PoliceOfficer", value); }
		}

		[VisibleInLookupListView(false)]
		[VisibleInListView(false)]
		public ServiceLocation ServiceLocation {
			get { return (ServiceLocation)GetPropertyValue("ServiceLocation"); }
			set { SetPropertyValue("ServiceLocation", value); }
		}

		[Size(SizeAttribute.Unlimited)]
		[VisibleInLookupListView(false)]
		[VisibleInListView(false)]
		public string ReadmissionNotes {
			get { return (string)GetPropertyValue("ReadmissionNotes"); }
			set { SetPropertyValue("ReadmissionNotes", value); }
		}

		/// <summary>
		/// Not aggregated, so lent items are kept when the stay is deleted.
		/// </summary>
		[Association("Stay-LendingItem", typeof(LendingItem))]
		[VisibleInLookupListView(false)]
		[VisibleInListView(false)]
		public XPCollection<LendingItem> LentItems {
			get {
				return GetCollection<LendingItem>("LentItems");
			}
		}

		/// <summary>
		/// Aggregated, excluded from cloning, and shown expanded in the detail view. The value may
		/// be the shared program default set in AfterConstruction, in which case other stays
		/// reference the same object.
		/// </summary>
		[Aggregated]
        [NonCloneable]
		[ExpandObjectMembers(ExpandObjectMembers.InDetailView)]
		[VisibleInLookupListView(false)]
		[VisibleInListView(false)]
		public CheckList CheckList {
			get { return (CheckList)GetPropertyValue("CheckList"); }
			set { SetPropertyValue("CheckList", value); }
		}

		/// <summary>
		/// Aggregated bed assignments are deleted with the stay and are not copied into clones.
		/// </summary>
		[Aggregated]
		[Association("Stay-StayBed", typeof(StayBed))]
		[NonCloneable]
		public XPCollection<StayBed> StayBeds {
			get {
				return GetCollection<StayBed>("StayBeds");
			}
		}

		[ModelDefault("EditMask", "hh:mm tt")]
        [ModelDefault("DisplayFormat", "{0: h:mm tt}")]
		[VisibleInLookupListView(false)]
		[VisibleInListView(false)]
		public DateTime DischargeTime {
			get { return Convert.ToDateTime(GetPropertyValue("DischargeDate")); }
			set {
				this.SetPropertyValue("DischargeDate", value);
				this.OnChanged("Nights");
			}
		}

		[VisibleInLookupListView(true)]
		[VisibleInListView(true)]
		public DateTime DischargeDate {
			get { return Convert.ToDateTime(GetPropertyValue("DischargeDate")); }
			set {
				this.SetPropertyValue("DischargeDate", value);
				this.OnChanged("Nights");
				// Nothing is defaulted while XPO loads or saves the object, so reading stored rows
				// never alters FollowupDate.
				if (IsLoading || IsSaving) return;
				// Fills FollowupDate only when a real discharge date is given, no follow-up date
				// exists yet, and FollowUpDays is positive. Example: with 30 follow-up days, a
				// follow-up is set 30 days after the discharge date. A later change to the
				// discharge date leaves that follow-up unchanged.
				if (value != DateTime.MinValue && this.FollowupDate == DateTime.MinValue) {
					int days = ApplicationOptions.GetInstance<ProgramOptions>(this.Session).FollowUpDays;
					if (days > 0) {
						this.FollowupDate = value.AddDays(days);
					}
				}
			}
		}

		[VisibleInLookupListView(false)]
		[VisibleInListView(false)]
		public HousingStatus HousingStatusAtDischarge {
			get { return (HousingStatus)GetPropertyValue("HousingStatusAtDischarge"); }
			set { SetPropertyValue("HousingStatusAtDischarge", value); }
		}

		[VisibleInLookupListView(false)]
		[VisibleInListView(false)]
		public DateTime FollowupDate {
			get { return Convert.ToDateTime(GetPropertyValue("FollowupDate")); }
			set { SetPropertyValue("FollowupDate", value); }
		}

		[VisibleInLookupListView(false)]
		[Aggregated]
		[ExpandObjectMembers(ExpandObjectMembers.Never)]
		[VisibleInListView(false)]
		public GenericPhone FollowupPhone {
			get { return (GenericPhone)GetPropertyValue("FollowupPhone"); }
			set { SetPropertyValue("FollowupPhone", value); }
		}

		[VisibleInLookupListView(false)]
		[VisibleInListView(false)]
		public bool FollowupComplete {
			get { return Convert.ToBoolean(GetPropertyValue("FollowupComplete")); }
			set { SetPropertyValue("FollowupComplete", value); }
		}

		[Size(SizeAttribute.Unlimited)]
		[VisibleInLookupListView(false)]
		[VisibleInListView(false)]
		public string DischargeDetails {
			get { return (string)GetPropertyValue("DischargeDetails"); }
			set { SetPropertyValue("DischargeDetails", value); }
		}


		/// <summary>
		/// Aggregated referral destinations are deleted with the stay and left out of clones.
		/// </summary>
		[Association("Stay-ReferralDestination", typeof(ReferralDestination))]
		[Aggregated]
		[NonCloneable]
		public XPCollection<ReferralDestination> ReferralDestinations {
			get { return GetCollection<ReferralDestination>("ReferralDestinations"); }
		}

		/// <summary>
		/// Created for every new stay in AfterConstruction and always expanded inline wherever it
		/// is shown.
		/// </summary>
		[Aggregated]
		[ExpandObjectMembers(ExpandObjectMembers.Always)]
		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public AdditionalFields AdditionalFields {
			get { return (AdditionalFields)GetPropertyValue("AdditionalFields"); }
			set { SetPropertyValue("AdditionalFields", value); }
		}

		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public int LengthOfStay {
			get {
				return 0;
			}

		}

		[VisibleInListView(false)]
		public DrawingObject InjuryAnnotation {
			get { return InjuryAnnotation_; }
			set { SetPropertyValue("InjuryAnnotation", ref InjuryAnnotation_, value); }
		}
		DrawingObject InjuryAnnotation_;

		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		[VisibleInDetailView(false)]
		public ReasonForTermination ReasonForTermination {
			get { return GetPropertyValue<ReasonForTermination>("ReasonForTermination"); }
			set { SetPropertyValue("ReasonForTermination", value); }

		}

		/// <summary>
		/// Aggregated, so each nights-away entry is removed with the stay. These entries feed
		/// CalculateNightsAway on every save.
		/// </summary>
		[Aggregated, Association("Stay-NightsAway", typeof(NightsAway))]
		[NonCloneable]
        [VisibleInDetailView(false)]
		public XPCollection<NightsAway> NightsAway {
			get { return GetCollection<NightsAway>("NightsAway"); }
		}


		/// <summary>
		/// Aggregated forms belong to this stay only and are left out of clones.
		/// </summary>
		[Association("Stay-StayForms", typeof(StayForm)), Aggregated]
		[NonCloneable]
		public XPCollection<StayForm> StayForms {
			get { return GetCollection<StayForm>("StayForms"); }
		}


		/// <summary>
		/// ImmediatePostData sends the choice back right away, so the class-level appearance rules
		/// re-evaluate while the user is still editing.
		/// </summary>
		[VisibleInListView(false)]
		[ImmediatePostData, DataSourceProperty("MasterStayOptions"), Association("MasterStay-AssociatedStays", typeof(Stay))]
		[NonCloneable]
        [VisibleInDetailView(false)]
		[VisibleInLookupListView(false)]
		public Stay MasterStay {
			get { return GetPropertyValue<Stay>("MasterStay"); }
			set {
				this.SetPropertyValue<Stay>("MasterStay", value);

			}
		}
		/// <summary>
		/// Candidates for MasterStay: stays other than this one, belonging to another person, and
		/// with no master of their own. Oid and GenericPerson are captured on first read, and the
		/// same collection is reused afterwards.
		/// </summary>
		[Browsable(false)]
		public XPCollection<Stay> MasterStayOptions {
			get {
				if (this.masterStayOptions == null) {
					BinaryOperator bo = new BinaryOperator("Oid", this.Oid, BinaryOperatorType.NotEqual);
					BinaryOperator bo1 = new BinaryOperator("GenericPerson", this.GenericPerson, BinaryOperatorType.NotEqual);
					NullOperator no = new NullOperator("MasterStay");
					this.masterStayOptions = new XPCollection<Stay>(this.Session, new GroupOperator(GroupOperatorType.And, bo, bo1, no));
				}
				return this.masterStayOptions;
			}
		}
		XPCollection<Stay> masterStayOptions;


		[DataSourceProperty("AssociatedStayOptions")]
		[Association("MasterStay-AssociatedStays", typeof(Stay))]
        [VisibleInDetailView(false)]
		[VisibleInLookupListView(false)]
		[NonCloneable]
		[VisibleInListView(false)]
		public XPCollection<Stay> AssociatedStays {
			get {
				return GetCollection<Stay>("AssociatedStays");
			}
		}
		/// <summary>
		/// Candidates for AssociatedStays: stays other than this one, of another person, that have
		/// no associated stays themselves, so a chosen stay is never already a master. Like
		/// MasterStayOptions, it is built once on first read.
		/// </summary>
		[Browsable(false)]
		public XPCollection<Stay> AssociatedStayOptions {
			get {
				if (this.associatedStayOptions == null) {
					BinaryOperator bo = new BinaryOperator("Oid", this.Oid, BinaryOperatorType.NotEqual);
					BinaryOperator bo1 = new BinaryOperator("GenericPerson", this.GenericPerson, BinaryOperatorType.NotEqual);
					CriteriaOperator bo2 = CriteriaOperator.Parse("AssociatedStays.Count() = 0");
					this.associatedStayOptions = new XPCollection<Stay>(this.Session, new GroupOperator(GroupOperatorType.And, bo, bo1, bo2));
				}
				return this.associatedStayOptions;
			}
		}
		XPCollection<Stay> associatedStayOptions;


        /// <summary>
        /// Aggregated HUD records are deleted with the stay and left out of clones.
        /// </summary>
        [VisibleInDetailView(false)]
        [VisibleInListView(false), VisibleInLookupListView(false), NonCloneable()]
        [Association("Stay-HUDObject"), Aggregated]
		public XPCollection<HUDObject> HUDObject {
			get {
				return GetCollection<HUDObject>("HUDObject");
			}
		}
		

		/// <summary>
		/// Resets the total first, so repeated saves recompute it instead of adding to it. Each
		/// entry counts calendar days between its departure and return dates and ignores the times:
		/// leaving at 21:00 and returning at 08:00 the next day adds 1. An entry whose return is
		/// not after its departure adds nothing.
		/// </summary>
		internal void CalculateNightsAway() {
			numberOfNightsAway = 0;
			foreach (NightsAway na in this.NightsAway) {
				if (na.DepartDateTime < na.ReturnDateTime)
					numberOfNightsAway += na.ReturnDateTime.Date.Subtract(na.DepartDateTime.Date).Days;
			}
		}

		/// <summary>
		/// The lookup lists only session types flagged ShowInStay.
		/// </summary>
		[DataSourceCriteria("ShowInStay = true")]
		[Association("ActivitySessionType-Stay", typeof(ActivitySessionType))]
		public ActivitySessionType SessionType {
			get { return GetPropertyValue<ActivitySessionType>("SessionType"); }
			set { SetPropertyValue("SessionType", value); }
		}

		/// <summary>
		/// These reporting fields and those that follow are hidden from every generated view. They
		/// are plain stored references or values with no logic attached in this class.
		/// </summary>
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		[VisibleInDetailView(false)]
		public Source Source {
			get { return GetPropertyValue<Source>("Source"); }
			set { SetPropertyValue("Source", value); }
		}

		[VisibleInLookupListView(false)]
		[VisibleInListView(false)]
		[VisibleInDetailView(false)]
		public HudClass HudClass {
			get { return GetPropertyValue<HudClass>("HudClass"); }
			set { SetPropertyValue("HudClass", value); }
		}

		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public HudDestination HudDestination {
			get { return GetPropertyValue<HudDestination>("HudDestination"); }
			set { SetPropertyValue("HudDestination", value); }
		}

		[VisibleInListView(false)]
		[VisibleInDetailView(false)]
		[VisibleInLookupListView(false)]
		public HighestEducationCompleted HighestEducationCompleted {
			get { return GetPropertyValue<HighestEducationCompleted>("HighestEducationCompleted"); }
			set { SetPropertyValue("HighestEducationCompleted", value); }
		}

		[VisibleInListView(false)]
		[VisibleInDetailView(false)]
		[VisibleInLookupListView(false)]
		public HudBenefit Benefits {
			get { return GetPropertyValue<HudBenefit>("Benefits"); }
			set { SetPropertyValue("Benefits", value); }
		}

		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public Employment Employment {
			get { return GetPropertyValue<Employment>("Employment"); }
			set { SetPropertyValue("Employment", value); }
		}

		[VisibleInListView(false)]
		[VisibleInDetailView(false)]
		[VisibleInLookupListView(false)]
		public decimal IndividualIncome {
			get { return GetPropertyValue<decimal>("IndividualIncome"); }
			set { SetPropertyValue("IndividualIncome", value); }
		}

		[VisibleInDetailView(false)]
		[VisibleInLookupListView(false)]
		[VisibleInListView(false)]
		public InsuranceCoverage InsuranceCoverage {
			get { return GetPropertyValue<InsuranceCoverage>("InsuranceCoverage"); }
			set { SetPropertyValue("InsuranceCoverage", value); }
		}

		[VisibleInDetailView(false)]
		[VisibleInLookupListView(false)]
		[VisibleInListView(false)]
		public LivingSituation EntryLivingSituation {
			get { return GetPropertyValue<LivingSituation>("EntryLivingSituation"); }
			set { SetPropertyValue("EntryLivingSituation", value); }
		}

		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public LivingSituation PriorLivingSituation {
			get { return GetPropertyValue<LivingSituation>("PriorLivingSituation"); }
			set { SetPropertyValue("PriorLivingSituation", value); }
		}

		/// <summary>
		/// Association without aggregation, so these supportive-service records are not deleted
		/// with the stay.
		/// </summary>
		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		[Association("Stay-HudSupportiveService")]
		public XPCollection<HudSupportiveService> HudSupportiveService {
			get { return GetCollection<HudSupportiveService>("HudSupportiveService"); }
		}
		[VisibleInDetailView(false)]
		[VisibleInListView(false)]
		[VisibleInLookupListView(false)]
		public LegalStatus LegalStatus {
			get { return (LegalStatus)GetPropertyValue("LegalStatus"); }
			set { SetPropertyValue("LegalStatus", value); }
		}

	}
}
