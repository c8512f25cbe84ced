// Stand-in for the framework: copies a persistent object into a new one; only what the program calls.
using System;
using System.Reflection;
using DevExpress.Xpo;
using DevExpress.Xpo.Metadata;

namespace DevExpress.Persistent.Base
{
    /// <summary>The member is left out when an object is cloned.</summary>
    [AttributeUsage(AttributeTargets.Property | AttributeTargets.Field)]
    public sealed class NonCloneableAttribute : Attribute { }

    public class Cloner
    {
        /// <summary>A new object of the target type in the source's session, holding the source's persistent values except its key and [NonCloneable] members.</summary>
        public object CloneTo(object source, Type targetType)
        {
            var session = ((PersistentBase)source).Session;
            var target = Activator.CreateInstance(targetType, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, new object[] { session }, null);
            var targetInfo = XPClassInfo.Get(targetType);
            foreach (var member in XPClassInfo.Get(source.GetType()).PersistentProperties)
            {
                if (member.IsKey || member.IsReadOnly || member.HasAttribute(typeof(NonCloneableAttribute))) continue;
                var to = targetInfo.FindMember(member.Name);
                if (to != null && to.IsPersistent && !to.IsReadOnly) to.SetValue(target, member.GetValue(source));
            }
            return target;
        }
    }
}
