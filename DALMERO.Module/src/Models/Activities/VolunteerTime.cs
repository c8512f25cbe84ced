/*
 * Records volunteer time as a kind of Activity, tied to a funder and a volunteer time type whose
 * lookup lists filter each other. On creation it attaches a fresh AdditionalFields object, and on
 * every save it rebuilds Subject from the class caption and the chosen type, so a Subject typed by
 * hand is overwritten.
 */
namespace DALMERO.Module.Models.Activities {
	using System;
	using System.ComponentModel;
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
	using MilaRix.Attributes;
	using DevExpress.ExpressApp.Utils;
	using DALMERO.Module;
	using DALMERO.Module.Models.Generic;

	[VisibleInReports(true), DefaultProperty("Subject"), NavigationItem(false)]
	[AllowBackup(true)]
	public class VolunteerTime : Activity {

		Funder _Funder;
		VolunteerTimeType _VolunteerTimeType;
		int _AdditionalVolunteers;

		public VolunteerTime(Session session)
			: base(session) { }

		public override void AfterConstruction() {
			base.AfterConstruction();

			// Each new record gets its own AdditionalFields object, created in the same session as
			// this record.
			this.AdditionalFields = new AdditionalFields(this.Session);
		}

		protected override void OnSaving() {
			base.OnSaving();

			// Runs after base.OnSaving, so the generated Subject replaces whatever the base class
			// or the user set.
			this.Subject = GetSubject();
		}

		/// <summary>
		/// Example: with class caption "Volunteer Time" and a type whose string form is "Tutoring",
		/// the result is "Volunteer Time - Tutoring"; a null type leaves nothing after the dash.
		/// </summary>
		string GetSubject() {
			return String.Format("{0} - {1}",
				CaptionHelper.GetClassCaption(this.GetType().FullName),
				VolunteerTimeType);
		}

		[VisibleInDetailView(false)]
		[DataSourceCriteria("Iif('@This.VolunteerTimeType' == null, Oid is not null, VolunteerTimeType[Oid = '@This.VolunteerTimeType.Oid'])")]
		[VisibleInLookupListView(false), VisibleInListView(false)]
		public Funder Funder {
			get {
				return this._Funder;
			}
			set {
				SetPropertyValue<Funder>("Funder", ref _Funder, value);
			}

		}

		/// <summary>
		/// Mirror of the Funder filter: with a funder chosen, only types whose Funder collection
		/// includes that funder are listed.
		/// </summary>
		[DataSourceCriteria("Iif('@This.Funder' == null, Oid is not null, Funder[Oid = '@This.Funder.Oid'])")]
		public VolunteerTimeType VolunteerTimeType {
			get {
				return this._VolunteerTimeType;
			}
			set {
				SetPropertyValue<VolunteerTimeType>("VolunteerTimeType", ref _VolunteerTimeType, value);
			}
		}

		[VisibleInDetailView(false)]
		[VisibleInLookupListView(false), VisibleInListView(false)]
		public int AdditionalVolunteers {
			get {
				return this._AdditionalVolunteers;
			}
			set {
				SetPropertyValue<int>("AdditionalVolunteers", ref _AdditionalVolunteers, value);
			}
		}
	}
}
