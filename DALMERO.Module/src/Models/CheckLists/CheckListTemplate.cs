/*
 * Persistent named checklist template that owns its template items through an aggregated
 * one-to-many association, so the items are edited and deleted together with it.
 */
using DevExpress.Xpo;
using DevExpress.Data.Filtering;
using DevExpress.ExpressApp.Model;
using DevExpress.Xpo.Metadata;
using DevExpress.ExpressApp.Utils;
using DevExpress.Utils;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.CheckLists
{
    public class CheckListTemplate : BaseObject
    {
        public CheckListTemplate(Session session) : base(session) { }

        [Indexed]
        public string Name
        {
            get
            {
                return (string)base.GetPropertyValue("Name");
            }
            set
            {
                base.SetPropertyValue<string>("Name", value );                
            }
        }

        /// <summary>
        /// GetCollection returns the many side of the association that
        /// CheckListTemplateItem.CheckListTemplate names. Items added here get their template
        /// reference set.
        /// </summary>
        [Association("CheckListTemplate-CheckListTemplateItem", typeof(CheckListTemplateItem))]
        [Aggregated]
        public XPCollection<CheckListTemplateItem> CheckListTemplateItem
        {
            get
            {
                return GetCollection<CheckListTemplateItem>("CheckListTemplateItem");
            }
        }
    }
}
