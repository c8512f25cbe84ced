/*
 * A filled-in instance of a FieldSet. It owns its Responses, sorted by Order on load, and keeps a
 * creation time, a layout string and a loose link to any BaseObject stored as a type full name
 * plus an Oid. AttachedObject resolves that link by querying the session. Valid combines every
 * response's Valid, and a save rule checks the responses against Valid = true.
 */
using System;
using System.ComponentModel;
using DevExpress.Xpo;
using DevExpress.ExpressApp;
using DevExpress.Data.Filtering;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using LandaTec.Module.Models.FieldSets;

namespace LandaTec.Module.Models.ResponseSets {
    [DefaultProperty("FieldSet")]
    [VisibleInReports]
    public class ResponseSet : BaseObject{
        public ResponseSet(Session session) : base(session) { }
        /// <summary>
        /// Runs only for sets read from storage; a new set's Response collection gets no sorting
        /// from here.
        /// </summary>
        protected override void OnLoaded() {
            base.OnLoaded();
            Response.Sorting.Add(new DevExpress.Xpo.SortProperty("Order", DevExpress.Xpo.DB.SortingDirection.Ascending));
        }
        /// <summary>
        /// Stamped once, in local time, when the object is created.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            DateCreated = DateTime.Now;
        }
        public FieldSet FieldSet {
            get { return GetPropertyValue<FieldSet>("FieldSet"); }
            set { SetPropertyValue<FieldSet>("FieldSet", value); }
        }

        /// <summary>
        /// Backs AttachedObjectType in the AttachedObjectTypeName column.
        /// </summary>
        [Persistent("AttachedObjectTypeName")]
        private string attachedObjectTypeName;

        /// <summary>
        /// The alias lets criteria on AttachedObjectType map to the stored name; the setter writes
        /// FullName or null.
        /// </summary>
        [PersistentAlias("attachedObjectTypeName")]
        public Type AttachedObjectType {
            get { return ReflectionHelper.GetType(attachedObjectTypeName); }
            set { attachedObjectTypeName = value == null ? null : value.FullName; }
        }

        [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        public Guid AttachedObjectOid {
            get { return GetPropertyValue<Guid>("AttachedObjectOid"); }
            set { SetPropertyValue<Guid>("AttachedObjectOid", value); }
        }

        [VisibleInDetailView(false), VisibleInListView(false), VisibleInLookupListView(false)]
        public BaseObject AttachedObject {
            // Looks up an object of the stored type whose Oid equals AttachedObjectOid. It returns
            // null when the type does not resolve, when nothing matches, or when the match is not
            // a BaseObject.
            get {
                if (AttachedObjectType != null) {
                    return Session.FindObject(AttachedObjectType, new BinaryOperator("Oid", AttachedObjectOid)) as BaseObject;
                }
                return null;
            }
        }

        /// <summary>
        /// Aggregated, so responses are deleted with their set; the save rule's criteria targets
        /// Response's Valid property.
        /// </summary>
        [RuleCriteria("ResponseSet_Responses_Rule", DefaultContexts.Save, "Valid = true")]
        [Association("ResponseSet-Response"),Aggregated]
        public XPCollection<Response> Response {
            get { return GetCollection<Response>("Response"); }
        }

        public DateTime DateCreated  {
            get { return GetPropertyValue<DateTime>("DateCreated"); }
            set { SetPropertyValue<DateTime>("DateCreated", value); }
        }
        [Browsable(false)]
        [Size(SizeAttribute.Unlimited)]
        public string Layout {
            get { return GetPropertyValue<string>("Layout"); }
            set { SetPropertyValue<string>("Layout", value); }
        }
        /// <summary>
        /// Indicates that the response from the collection is valid (when the filter property is true for each response in the collection, and the 'Answer' property isn't null)
        /// </summary>
        [Browsable(false)]
        [NonPersistent]
        public bool Valid {
            // Every response is checked, because &= does not short-circuit. An empty collection
            // gives true, and three responses with one invalid give false.
            get {
                Boolean valid = true;
                foreach (Response response in Response) {
                    valid &= response.Valid;
                }
                return valid;
            }
        }
    }
}
