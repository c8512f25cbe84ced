/*
 * Persistent class that adds nothing of its own to BaseObject.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Generic
{
    public class Employment : BaseObject
    {
        public Employment(Session session) : base(session) { }
    }
}
