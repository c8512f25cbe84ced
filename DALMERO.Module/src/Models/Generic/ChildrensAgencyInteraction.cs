/*
 * Persistent class that adds no properties of its own to BaseObject.
 */
using DevExpress.Xpo;
using DevExpress.Persistent.BaseImpl;

namespace DALMERO.Module.Models.Generic
{
    public class ChildrensAgencyInteraction : BaseObject
    {
        public ChildrensAgencyInteraction(Session session) : base(session) { }
    }
}
