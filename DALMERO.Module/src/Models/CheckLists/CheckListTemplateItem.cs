/*
 * Persistent line of a checklist template, pointing at a checklist item with notes and a number of
 * days to complete, and linked back to its owning template. The back-reference is hidden from the
 * UI because the template's aggregated collection manages it.
 */
using System;
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using System.ComponentModel;

namespace DALMERO.Module.Models.CheckLists {
    public class CheckListTemplateItem : DevExpress.Persistent.BaseImpl.BaseObject {
        private CheckListTemplate template;

        public CheckListTemplateItem(Session session) : base(session) { }

        public CheckListItem Item {
            get {
                return (CheckListItem)base.GetPropertyValue("Item");
            }
            set {
                base.SetPropertyValue<CheckListItem>("Item", value );                
            }
        }

        public string Notes {
            get {
                return (string)base.GetPropertyValue("Notes");
            }
            set {
                base.SetPropertyValue<string>("Notes", value );
            }
        }

        /// <summary>
        /// Convert.ToInt32 turns a value that was never set into 0, so a new template item reads as
        /// zero days.
        /// </summary>
        public int DaysToComplete {
            get {
                return Convert.ToInt32(base.GetPropertyValue("DaysToComplete"));
            }
            set {
                base.SetPropertyValue<int>("DaysToComplete", value );                
            }
        }

        [Association("CheckListTemplate-CheckListTemplateItem", typeof(CheckListTemplate))]
        [Browsable(false)]
        public CheckListTemplate CheckListTemplate {
            get { return template; }
            set { SetPropertyValue("CheckListTemplate", ref template, value); }
        }
    }
}
