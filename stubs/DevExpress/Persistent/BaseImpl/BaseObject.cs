// Stand-in for the framework: the persistent base class keyed by a Guid Oid.
using System;
using DevExpress.Xpo;

namespace DevExpress.Persistent.BaseImpl
{
    [NonPersistent]
    public class BaseObject : XPCustomObject
    {
        public BaseObject(Session session) : base(session) { }
        public BaseObject() { }

        [Persistent, System.ComponentModel.Browsable(false)]
        public Guid Oid => Key;
    }
}
