/*
 * Persistent XPO object carrying only the fields inherited from BaseObject.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Cases
{
    public class Case : BaseObject
    {
        public Case(Session session) : base(session) { }
    }
}
