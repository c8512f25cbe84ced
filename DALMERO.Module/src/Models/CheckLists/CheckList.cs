using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.CheckLists
{
    /// <summary>
    /// A stay's check list: the entries to complete.
    /// </summary>
    public class CheckList : BaseObject
    {
        public CheckList(Session session) : base(session) { }

        [Association("CheckList-CheckListEntry"), Aggregated]
        public XPCollection<CheckListEntry> CheckListEntries
        {
            get { return GetCollection<CheckListEntry>("CheckListEntries"); }
        }
    }
}
