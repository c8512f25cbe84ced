/*
 * Persistent definition of a checklist item, with an indexed name, a category hidden from the
 * generated views and a file attachment owned by the item. Every newly constructed item gets its
 * own fresh attachment object.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Model;
using DevExpress.Xpo.Metadata;
using DevExpress.ExpressApp.Utils;
using DevExpress.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;
using DevExpress.Persistent.Validation;
using System.ComponentModel;

namespace DALMERO.Module.Models.CheckLists {
    public class CheckListItem : BaseObject {
        private DALMERO.Module.Models.Generic.FileAttachment file;

        public CheckListItem(Session session) : base(session) { }

        public override void AfterConstruction() {
            base.AfterConstruction();
            // The attachment is created in the item's own session, so it belongs to the same
            // session and is saved along with the item.
            Attachment = new DALMERO.Module.Models.Generic.FileAttachment(this.Session);
        }

        [Indexed]
        public string Name {
            get {
                return (string)base.GetPropertyValue("Name");
            }
            set {
                base.SetPropertyValue<string>("Name", value );                
            }
        }

        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        public CheckListItemCategory Category {
            get {
                return (CheckListItemCategory)base.GetPropertyValue("Category");
            }
            set {
                base.SetPropertyValue<CheckListItemCategory>("Category", value);
            }
        }

        /// <summary>
        /// Aggregated makes the attachment part of the item, so it is deleted with the item.
        /// ExpandObjectMembers.Always shows the attachment's fields inline in the item's views.
        /// </summary>
        [ExpandObjectMembers(ExpandObjectMembers.Always)]
        [Aggregated]
        public DALMERO.Module.Models.Generic.FileAttachment Attachment {
            get {
                return file;
            }
            set {
                SetPropertyValue<DALMERO.Module.Models.Generic.FileAttachment>("Attachment", ref file, value);
            }
        }
    }
}
