/*
 * Stores a category for session topics whose name must be present and unique across all categories
 * for validation to pass.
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
	using MilaRix.Attributes;

	public class SessionTopicCategory : BaseObject {

		string _Name;

		public SessionTopicCategory(Session session)
			: base(session) { }

		/// <summary>
		/// The override only calls the base and sets no defaults.
		/// </summary>
		public override void AfterConstruction() {
			base.AfterConstruction();
		}

		/// <summary>
		/// Uniqueness is enforced by XAF validation; the Indexed attribute does not declare a
		/// unique index.
		/// </summary>
		[RuleRequiredField, RuleUniqueValue]
		[Indexed]
		public string Name {
			get {
				return this._Name;
			}
			set {
				SetPropertyValue<string>("Name", ref _Name, value);
			}
		}
	}
}
