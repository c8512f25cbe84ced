/*
 * Persistent XPO class adding no members to BaseObject.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Clients
{
    public class ProgramTypeForm : BaseObject
    {
        public ProgramTypeForm(Session session) : base(session) { }
    }
}
