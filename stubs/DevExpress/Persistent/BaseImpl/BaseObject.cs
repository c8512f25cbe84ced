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

        /// <summary>The value of the class's default property, where it names one.</summary>
        public override string ToString()
        {
            var attribute = (System.ComponentModel.DefaultPropertyAttribute)Attribute.GetCustomAttribute(GetType(), typeof(System.ComponentModel.DefaultPropertyAttribute), true);
            return attribute == null ? base.ToString() : Convert.ToString(Base.ReflectionHelper.GetMemberValue(this, attribute.Name));
        }
    }
}
