/*
 * Stores a named source whose name is required and unique among sources.
 */
namespace DALMERO.Module.Models.Activities {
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

	/// <summary>
	/// DefaultProperty makes Name the text shown when a Source appears in lookups and references.
	/// </summary>
	[DefaultProperty("Name")]
	public class Source : BaseObject {
		public Source(Session session)
			: base(session) { }

		/// <summary>
		/// Validation demands a non-empty Name not used by another Source.
		/// </summary>
		[Indexed, RuleUniqueValue, RuleRequiredField]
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
