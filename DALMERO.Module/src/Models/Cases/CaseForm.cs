/*
 * Persistent record, bound to a Session, with only BaseObject's inherited fields.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Cases
{
    public class CaseForm : BaseObject
    {
        public CaseForm(Session session) : base(session) { }
    }
}
