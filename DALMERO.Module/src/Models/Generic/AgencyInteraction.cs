/*
 * Persistent class that adds no properties of its own to BaseObject.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Generic
{
    public class AgencyInteraction : BaseObject
    {
        public AgencyInteraction(Session session) : base(session) { }
    }
}
