/*
 * Stores a session topic with a required name and an optional category, linked many-to-many to
 * activity sessions through an explicit link object. The protected SessionLinks association holds
 * the ActivitySessionSessionTopics rows, and the ActivitySession property exposes the sessions on
 * the far side of those rows as an alias list.
 */
namespace DALMERO.Module.Models.Activities {
	using System.Collections.Generic;
	using System.ComponentModel;
	using DevExpress.ExpressApp;
	using DevExpress.ExpressApp.DC;
	using DevExpress.Data.Filtering;
	using DevExpress.Persistent.Base;
	using DevExpress.Persistent.Base.General;
	using DevExpress.Persistent.Validation;
	using DevExpress.Xpo;
	using DevExpress.Xpo.DB;
	using DevExpress.Xpo.Helpers;
	using DevExpress.Persistent.BaseImpl;
	using DevExpress.ExpressApp.Model;
	using MilaRix.Attributes;

	public class SessionTopic : BaseObject {

		string _Name;
		SessionTopicCategory _Category;

		public SessionTopic(Session session)
			: base(session) { }

		[RuleRequiredField]
		[Indexed]
		public string Name {
			get {
				return this._Name;
			}
			set {
				// Passing the backing field by ref lets XPO compare the old and new values and
				// raise a change notification only when they differ.
				SetPropertyValue<string>("Name", ref _Name, value);
			}
		}

		public SessionTopicCategory Category {
			get {
				return this._Category;
			}
			set {
				SetPropertyValue<SessionTopicCategory>("Category", ref _Category, value);
			}
		}

		/// <summary>
		/// Each ActivitySessionSessionTopics row pairs this topic with one session.
		/// </summary>
		[Association("ActivitySessionSessionTopics-SessionTopic", typeof(ActivitySessionSessionTopics))]
		protected IList<ActivitySessionSessionTopics> SessionLinks {
			get { return GetList<ActivitySessionSessionTopics>("SessionLinks"); }
		}

		/// <summary>
		/// ManyToManyAlias reads through SessionLinks to each link's ActivitySession member; the
		/// list is hidden in detail, list and lookup views.
		/// </summary>
		[VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
		[ManyToManyAlias("SessionLinks", "ActivitySession")]
		public XPManyToManyAliasList<ActivitySession> ActivitySession {
			get {
				return (XPManyToManyAliasList<ActivitySession>)GetList<ActivitySession>("ActivitySession");
			}
		}
	}
}
