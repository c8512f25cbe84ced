/*
 * Keeps a person's place on a waiting list for an activity or program type, with dates, status
 * flags, dependent counts, referral targets and an optional originating call. A new entry is
 * stamped with the current local time and, when a Staff record matches the signed-in user name,
 * assigned to that staff member. Most scalar values live in the base class's keyed property store,
 * while Person and AssignedTo use backing fields; Person, ReferralDestinations and Call join
 * associations whose other ends sit on those classes.
 */
namespace DALMERO.Module.Models.Activities {
	using System;
	using DevExpress.ExpressApp;
	using DevExpress.ExpressApp.DC;
	using DevExpress.Data.Filtering;
	using DevExpress.Persistent.Base;
	using DevExpress.Persistent.Base.General;
	using DevExpress.Persistent.Validation;
	using DevExpress.Xpo;
	using DevExpress.Xpo.DB;
	using DevExpress.Persistent.BaseImpl;
	using DevExpress.ExpressApp.Model;
	using DALMERO.Module.Models.Clients;
	using DALMERO.Module.Models.Staffing;
	using DALMERO.Module.Models.Generic;
	using DALMERO.Module.Models.Calls;

	[ImageName("WaitingList")]
	public class WaitingListEntry : BaseObject {

		GenericPerson person;
		Staff _AssignedTo;

		public WaitingListEntry(Session session)
			: base(session) { }

		public override void AfterConstruction() {
			base.AfterConstruction();
			// DateTime.Now is local time, taken once at construction and not refreshed on save.
			CreatedDate = DateTime.Now;
			// Matches Staff.UserName against the current security user name; with no match
			// AssignedTo stays null, and with several matches FindObject yields just one.
			Staff s = Session.FindObject<Staff>(new BinaryOperator("UserName", MilaRix.AppHelper.Application.Security.UserName));
			if (s != null)
				this.AssignedTo = s;
			
		}

		/// <summary>
		/// The association name must match the one declared on GenericPerson; each entry belongs to
		/// at most one person.
		/// </summary>
		[Association("GenericPerson-WaitingListEntry")]
		public GenericPerson Person {
			get {
				return person;
			}
			set {
				SetPropertyValue<GenericPerson>("Person", ref person, value);
			}
		}

		public ActivitySessionType ActivityType {
			get {
				return ((ActivitySessionType)(GetPropertyValue("ActivityType")));
			}
			set {
				SetPropertyValue<ActivitySessionType>("ActivityType", value);
			}
		}

		public ProgramType ProgramType {
			get {
				return ((ProgramType)(GetPropertyValue("ProgramType")));
			}
			set {
				SetPropertyValue<ProgramType>("ProgramType", value);
			}
		}

		public string Restrictions {
			get {
				return ((string)(GetPropertyValue("Restrictions")));
			}
			set {
				SetPropertyValue<string>("Restrictions", value);
			}
		}

		public DateTime CreatedDate {
			get {
				// Convert.ToDateTime turns a null stored value into DateTime.MinValue, so an unset
				// date reads as that minimum instead of failing.
				return Convert.ToDateTime(GetPropertyValue("CreatedDate"));
			}
			set {
				SetPropertyValue<DateTime>("CreatedDate", value);
			}
		}

		/// <summary>
		/// Hidden in every view, so forms cannot edit it; it is filled in AfterConstruction.
		/// </summary>
		[VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
		public Staff AssignedTo {
			get {
				return _AssignedTo;
			}
			set {
				SetPropertyValue<Staff>("AssignedTo", ref _AssignedTo, value);
			}
		}

		public DateTime EarliestStartDate {
			get {
				return Convert.ToDateTime(GetPropertyValue("EarliestStartDate"));
			}
			set {
				SetPropertyValue<DateTime>("EarliestStartDate", value);
			}
		}

		public DateTime StopDate {
			get {
				return Convert.ToDateTime(GetPropertyValue("StopDate"));
			}
			set {
				SetPropertyValue<DateTime>("StopDate", value);
			}
		}

		public bool Fulfilled {
			get {
				// Convert.ToBoolean maps an unset value to false, so a new entry reads as not
				// fulfilled.
				return Convert.ToBoolean(GetPropertyValue("Fulfilled"));
			}
			set {
				SetPropertyValue<bool>("Fulfilled", value);
			}
		}

		public bool Withdrawn {
			get {
				return Convert.ToBoolean(GetPropertyValue("Withdrawn"));
			}
			set {
				SetPropertyValue<bool>("Withdrawn", value);
			}
		}

		[VisibleInLookupListView(false), VisibleInDetailView(false)]
		public bool Pending {
			get {
				return Convert.ToBoolean(GetPropertyValue("Pending"));
			}
			set {
				SetPropertyValue<bool>("Pending", value);
			}
		}

		public int TotalNumberOfDependents {
			get {
				return GetPropertyValue<int>("TotalNumberOfDependents");
			}
			set {
				SetPropertyValue<int>("TotalNumberOfDependents", value);
			}
		}

		public int NumberOfDependentsWithClient {
			get {
				return GetPropertyValue<int>("NumberOfDependentsWithClient");
			}
			set {
				SetPropertyValue<int>("NumberOfDependentsWithClient", value);
			}
		}

		/// <summary>
		/// A single destination reference, separate from the ReferralDestinations collection below.
		/// </summary>
		public ReferralDestination ReferralDestination {
			get {
				return GetPropertyValue<ReferralDestination>("ReferralDestination");
			}
			set {
				SetPropertyValue<ReferralDestination>("ReferralDestination", value);
			}
		}

		/// <summary>
		/// Collection end of the WaitingListEntry-ReferralDestination association, hidden in
		/// detail, list and lookup views.
		/// </summary>
		[Association("WaitingListEntry-ReferralDestination"), VisibleInListView(false), VisibleInDetailView(false), VisibleInLookupListView(false)]
		public XPCollection<ReferralDestination> ReferralDestinations {
			get {
				return GetCollection<ReferralDestination>("ReferralDestinations");
			}
		}

		/// <summary>
		/// Size(-1) stores Notes as unlimited-length text instead of the default column size.
		/// </summary>
		[Size(-1)]
		public string Notes {
			get {
				return ((string)(GetPropertyValue("Notes")));
			}
			set {
				SetPropertyValue<string>("Notes", value);
			}
		}

		/// <summary>
		/// Many entries can point to one Call through the Call-WaitingListEntry association; it is
		/// hidden from the detail view.
		/// </summary>
		[Association("Call-WaitingListEntry"), VisibleInDetailView(false)]
		public Call Call {
			get {
				return GetPropertyValue<Call>("Call");
			}
			set {
				SetPropertyValue<Call>("Call", value);
			}
		}
	}

}
