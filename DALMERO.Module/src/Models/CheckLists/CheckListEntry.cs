/*
 * Persistent record of one checklist entry, holding its item, creation, due and completion times,
 * a completed flag and notes. New entries stamp their creation time once, and the save hook stamps
 * the completion time the first time the entry is saved as completed. The entry links back to its
 * owning list through a named association.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Model;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.CheckLists {
    public class CheckListEntry : BaseObject {
        private CheckList checkList;

        public CheckListEntry(Session session) : base(session) { }

        /// <summary>
        /// AfterConstruction runs only for objects created in code, not for objects loaded from the
        /// database, so CreatedDate keeps its stored value on reload.
        /// </summary>
        public override void AfterConstruction() {
            base.AfterConstruction();
            this.CreatedDate = DateTime.Now;
        }

        protected override void OnSaving() {
            // A completion date that was never set reads as DateTime.MinValue, because
            // Convert.ToDateTime turns a null stored value into it. So ticking Completed and
            // saving stamps the current time once, later saves keep that time, and clearing
            // Completed leaves the old stamp. CompletedDate is hidden from every view because this
            // hook fills it.
            if (this.Completed && (this.CompletedDate == DateTime.MinValue)) {
                this.CompletedDate = DateTime.Now;
            }

            base.OnSaving();
        }

        public CheckListItem Item {
            get {
                return (CheckListItem)base.GetPropertyValue("Item");
            }
            set {
                base.SetPropertyValue<CheckListItem>("Item", value );
            }
        }

        public DateTime CreatedDate {
            get {
                return Convert.ToDateTime(base.GetPropertyValue("CreatedDate"));
            }
            set {
                base.SetPropertyValue<DateTime>("CreatedDate", value );
            }
        }

        public DateTime DueDate {
            get {
                return Convert.ToDateTime(base.GetPropertyValue("DueDate"));
            }
            set {
                base.SetPropertyValue<DateTime>("DueDate", value );
            }
        }

        [VisibleInListView(false)]
        [VisibleInDetailView(false)]
        [VisibleInLookupListView(false)]
        public DateTime CompletedDate {
            get {
                return Convert.ToDateTime(base.GetPropertyValue("CompletedDate"));
            }
            set {
                base.SetPropertyValue<DateTime>("CompletedDate", value );
            }
        }

        public bool Completed {
            get {
                return Convert.ToBoolean(base.GetPropertyValue("Completed"));
            }
            set {
                base.SetPropertyValue<bool>("Completed", value );                
            }
        }

        /// <summary>
        /// Size(-1) maps Notes to an unlimited-length text column instead of a default-length
        /// string column.
        /// </summary>
        [Size(-1)]
        public string Notes {
            get {
                return (string)base.GetPropertyValue("Notes");
            }
            set {
                base.SetPropertyValue<string>("Notes", value );
            }
        }

        [Association("CheckList-CheckListEntry", typeof(CheckList))]
        public CheckList CheckList {
            get { return this.checkList; }
            set { base.SetPropertyValue("CheckList", ref checkList, value); }
        }
    }
}
