/*
 * Persists a named room location as an XPO object whose Name lives in the base class's keyed
 * property store rather than in a backing field.
 */
namespace DALMERO.Module.Models.Activities {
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

	public class RoomResourceLocation : BaseObject {
		public RoomResourceLocation(Session session)
			: base(session) { }

		/// <summary>
		/// Indexed adds a database index on Name; nothing here requires the name to be set or
		/// unique.
		/// </summary>
		[Indexed]
		public string Name {
			get {
				return ((string)(GetPropertyValue("Name")));
			}
			set {
				SetPropertyValue<string>("Name", value);
			}
		}
	}

}
