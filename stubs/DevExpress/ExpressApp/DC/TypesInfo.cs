// Stand-in for the framework: type and member information found by reflection.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using DevExpress.Persistent.Base;
using DevExpress.Xpo.Metadata;

namespace DevExpress.ExpressApp.DC
{
    public interface ITypeInfo
    {
        Type Type { get; }
        string Name { get; }
        string FullName { get; }
        bool IsPersistent { get; }
        bool IsAbstract { get; }
        ITypeInfo Base { get; }
        IMemberInfo KeyMember { get; }
        IEnumerable<IMemberInfo> Members { get; }
        IEnumerable<IMemberInfo> OwnMembers { get; }
        IMemberInfo FindMember(string name);
        bool Implements<T>();
        bool IsAssignableFrom(ITypeInfo typeInfo);
        T FindAttribute<T>() where T : Attribute;
        IEnumerable<ITypeInfo> Descendants { get; }
    }

    public interface IMemberInfo
    {
        string Name { get; }
        Type MemberType { get; }
        ITypeInfo MemberTypeInfo { get; }
        ITypeInfo Owner { get; }
        bool IsProperty { get; }
        bool IsPublic { get; }
        bool IsReadOnly { get; }
        bool IsPersistent { get; }
        bool IsList { get; }
        bool IsReferenceToOwner { get; }
        bool IsAssociation { get; }
        bool IsAggregated { get; }
        bool IsVisible { get; }
        ITypeInfo ListElementTypeInfo { get; }
        Type ListElementType { get; }
        T FindAttribute<T>() where T : Attribute;
        object GetValue(object obj);
        void SetValue(object obj, object value);
    }

    public class XafTypesInfo
    {
        readonly Dictionary<Type, TypeInfo> infos = new Dictionary<Type, TypeInfo>();

        public static XafTypesInfo Instance { get; } = new XafTypesInfo();

        public ITypeInfo FindTypeInfo(Type type)
        {
            if (type == null) return null;
            lock (infos)
            {
                if (!infos.TryGetValue(type, out var info)) { info = new TypeInfo(type); infos[type] = info; }
                return info;
            }
        }

        public ITypeInfo FindTypeInfo(string fullName) => FindTypeInfo(ReflectionHelper.GetType(fullName));

        public IEnumerable<ITypeInfo> PersistentTypes => ((IEnumerable<XPClassInfo>)new XPDictionary().Classes.Cast<XPClassInfo>()).Select(c => FindTypeInfo(c.ClassType));

        sealed class TypeInfo : ITypeInfo
        {
            List<IMemberInfo> members;
            public TypeInfo(Type type) { Type = type; }
            public Type Type { get; }
            public string Name => Type.Name;
            public string FullName => Type.FullName;
            public bool IsPersistent => XPClassInfo.IsPersistentType(Type);
            public bool IsAbstract => Type.IsAbstract;
            public ITypeInfo Base => Instance.FindTypeInfo(Type.BaseType);
            /// <summary>
            /// In this stub the key is always the member named Oid. The framework takes the key
            /// member that the persistence layer declares for the class.
            /// </summary>
            public IMemberInfo KeyMember => FindMember("Oid");
            /// <summary>
            /// In this stub the members are only public instance properties without index
            /// parameters, found by reflection once and cached. The framework also lists members
            /// that the types info adds at run time, and this interface has no way to add them.
            /// </summary>
            public IEnumerable<IMemberInfo> Members => members ?? (members = Type.GetProperties(BindingFlags.Instance | BindingFlags.Public)
                .Where(p => p.GetIndexParameters().Length == 0).GroupBy(p => p.Name).Select(g => (IMemberInfo)new MemberInfo(this, g.First())).ToList());
            public IEnumerable<IMemberInfo> OwnMembers => Members.Where(m => ((MemberInfo)m).Property.DeclaringType == Type);
            public IMemberInfo FindMember(string name)
            {
                int dot = name.IndexOf('.');
                if (dot < 0) return Members.FirstOrDefault(m => m.Name == name);
                var first = FindMember(name.Substring(0, dot));
                var rest = first?.MemberTypeInfo.FindMember(name.Substring(dot + 1));
                return rest == null ? null : new PathMemberInfo(this, name, first, rest);
            }
            public bool Implements<T>() => typeof(T).IsAssignableFrom(Type);
            public bool IsAssignableFrom(ITypeInfo typeInfo) => Type.IsAssignableFrom(typeInfo.Type);
            public T FindAttribute<T>() where T : Attribute => Type.GetCustomAttributes(typeof(T), true).OfType<T>().FirstOrDefault();
            public IEnumerable<ITypeInfo> Descendants => Instance.PersistentTypes.Where(t => t.Type != Type && Type.IsAssignableFrom(t.Type));
            public override string ToString() => FullName;
        }

        /// <summary>A member reached through a reference ("CheckList.Entries"): read and written from the path's start.</summary>
        sealed class PathMemberInfo : IMemberInfo
        {
            readonly IMemberInfo first, rest;
            public PathMemberInfo(ITypeInfo owner, string name, IMemberInfo first, IMemberInfo rest) { Owner = owner; Name = name; this.first = first; this.rest = rest; }
            public string Name { get; }
            public ITypeInfo Owner { get; }
            public Type MemberType => rest.MemberType;
            public ITypeInfo MemberTypeInfo => rest.MemberTypeInfo;
            public bool IsProperty => true;
            public bool IsPublic => rest.IsPublic;
            public bool IsReadOnly => rest.IsReadOnly;
            public bool IsPersistent => false;
            public bool IsList => rest.IsList;
            public bool IsReferenceToOwner => false;
            public bool IsAssociation => false;
            public bool IsAggregated => false;
            public bool IsVisible => rest.IsVisible;
            public ITypeInfo ListElementTypeInfo => rest.ListElementTypeInfo;
            public Type ListElementType => rest.ListElementType;
            public T FindAttribute<T>() where T : Attribute => rest.FindAttribute<T>();
            public object GetValue(object obj) { var owner = first.GetValue(obj); return owner == null ? null : rest.GetValue(owner); }
            public void SetValue(object obj, object value) { var owner = first.GetValue(obj); if (owner != null) rest.SetValue(owner, value); }
            public override string ToString() => Name;
        }

        sealed class MemberInfo : IMemberInfo
        {
            public readonly PropertyInfo Property;
            public MemberInfo(ITypeInfo owner, PropertyInfo property) { Owner = owner; Property = property; }
            XPMemberInfo Xpo => typeof(DevExpress.Xpo.PersistentBase).IsAssignableFrom(Owner.Type) ? XPClassInfo.Get(Owner.Type).FindMember(Name) : null;
            public string Name => Property.Name;
            public Type MemberType => Property.PropertyType;
            public ITypeInfo MemberTypeInfo => Instance.FindTypeInfo(MemberType);
            public ITypeInfo Owner { get; }
            public bool IsProperty => true;
            public bool IsPublic => Property.GetGetMethod() != null;
            public bool IsReadOnly => !Property.CanWrite || Property.GetSetMethod() == null;
            public bool IsPersistent => Xpo?.IsPersistent ?? false;
            public bool IsList => MemberType != typeof(string) && typeof(System.Collections.IEnumerable).IsAssignableFrom(MemberType) && MemberType != typeof(byte[]);
            public bool IsAssociation => Xpo != null && (Xpo.IsAssociation || Xpo.IsAssociationList);
            public bool IsReferenceToOwner => Xpo != null && Xpo.IsAssociation;
            public bool IsAggregated => Xpo?.IsAggregated ?? false;
            public bool IsVisible => FindAttribute<System.ComponentModel.BrowsableAttribute>()?.Browsable ?? true;
            public Type ListElementType => IsList ? (Xpo?.CollectionElementType ?? MemberType.GetGenericArguments().FirstOrDefault()) : null;
            public ITypeInfo ListElementTypeInfo => Instance.FindTypeInfo(ListElementType);
            public T FindAttribute<T>() where T : Attribute => (T)Attribute.GetCustomAttribute(Property, typeof(T), true);
            public object GetValue(object obj) => Property.GetValue(obj, null);
            public void SetValue(object obj, object value) { if (Property.CanWrite) Property.SetValue(obj, ReflectionHelper.ConvertTo(value, MemberType), null); }
            public override string ToString() => Name;
        }
    }
}
