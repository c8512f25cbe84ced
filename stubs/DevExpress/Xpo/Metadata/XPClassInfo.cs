// Stand-in for the framework: persistent class and member metadata, found by reflection.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Reflection;

namespace DevExpress.Xpo.Metadata
{
    public class XPDictionary
    {
        /// <summary>
        /// This map is static, so every XPDictionary in this stub shares one set of class infos,
        /// unlike XPO, where each dictionary keeps its own classes.
        /// </summary>
        static readonly Dictionary<Type, XPClassInfo> infos = new Dictionary<Type, XPClassInfo>();

        public XPClassInfo GetClassInfo(Type type) => XPClassInfo.Get(type);

        /// <summary>The persistent classes of every loaded assembly.</summary>
        public ICollection Classes =>
            AppDomain.CurrentDomain.GetAssemblies().Where(a => !a.IsDynamic && !a.GlobalAssemblyCache)
                .SelectMany(a => { try { return a.GetTypes(); } catch (ReflectionTypeLoadException e) { return e.Types.Where(t => t != null).ToArray(); } })
                .Where(XPClassInfo.IsPersistentType).Select(XPClassInfo.Get).ToList();

        internal static XPClassInfo Lookup(Type type)
        {
            lock (infos)
            {
                if (!infos.TryGetValue(type, out var info)) { info = new XPClassInfo(type); infos[type] = info; }
                return info;
            }
        }
    }

    public class XPClassInfo
    {
        List<XPMemberInfo> members;

        internal XPClassInfo(Type type) { ClassType = type; }

        public static XPClassInfo Get(Type type) => XPDictionary.Lookup(type);

        internal static bool IsPersistentTypeOrBase(Type type) => type != null && typeof(PersistentBase).IsAssignableFrom(type);

        internal static bool IsPersistentType(Type type) =>
            type != null && type.IsClass && typeof(PersistentBase).IsAssignableFrom(type) && !type.IsGenericTypeDefinition
            && type.Namespace != "DevExpress.Xpo" && type.Namespace != "DevExpress.Persistent.BaseImpl"
            && !type.IsDefined(typeof(NonPersistentAttribute), false);

        public Type ClassType { get; }
        public string FullName => ClassType.FullName;
        public bool IsAbstract => ClassType.IsAbstract;
        public bool IsPersistent => IsPersistentType(ClassType);
        /// <summary>
        /// This stub finds the key only by the member name Oid, unlike XPO, which uses the member
        /// that carries KeyAttribute.
        /// </summary>
        public XPMemberInfo KeyProperty => FindMember("Oid");
        public XPClassInfo BaseClass => typeof(PersistentBase).IsAssignableFrom(ClassType.BaseType) ? Get(ClassType.BaseType) : null;

        public Attribute FindAttributeInfo(Type attributeType) =>
            ClassType.GetCustomAttributes(attributeType, true).OfType<Attribute>().FirstOrDefault();

        public IList<XPMemberInfo> Members
        {
            get
            {
                if (members == null)
                {
                    var list = new List<XPMemberInfo>();
                    var seen = new HashSet<string>();
                    for (var t = ClassType; t != null && t != typeof(object); t = t.BaseType)
                    {
                        foreach (var m in t.GetMembers(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                        {
                            if (!(m is PropertyInfo) && !(m is FieldInfo)) continue;
                            if (m is PropertyInfo pi && pi.GetIndexParameters().Length > 0) continue;
                            if (m is FieldInfo && !m.IsDefined(typeof(PersistentAttribute), true)) continue;
                            if (m is PropertyInfo p2 && !(p2.GetGetMethod(true)?.IsPublic ?? false) && !m.IsDefined(typeof(PersistentAttribute), true) && !m.IsDefined(typeof(AssociationAttribute), true)) continue;
                            if (!seen.Add(m.Name)) continue;
                            list.Add(new XPMemberInfo(this, m));
                        }
                    }
                    members = list;
                }
                return members;
            }
        }

        public IEnumerable<XPMemberInfo> PersistentProperties => Members.Where(m => m.IsPersistent);
        public IEnumerable<XPMemberInfo> CollectionProperties => Members.Where(m => m.IsAssociationList || m.IsManyToManyAlias);
        public IEnumerable<XPMemberInfo> AssociationListProperties => Members.Where(m => m.IsAssociationList);

        public XPMemberInfo FindMember(string name) => Members.FirstOrDefault(m => m.Name == name);
        /// <summary>
        /// A missing member throws InvalidOperationException in this stub, unlike XPO, which throws
        /// PropertyMissingException.
        /// </summary>
        public XPMemberInfo GetMember(string name) => FindMember(name) ?? throw new InvalidOperationException($"{ClassType.Name} has no member {name}");

        public object CreateNewObject(Session session) => Activator.CreateInstance(ClassType, session);
        public override string ToString() => FullName;
    }

    public class XPMemberInfo
    {
        readonly PropertyInfo property;
        readonly FieldInfo field;
        XPMemberInfo associatedMember;
        bool associatedResolved;

        internal XPMemberInfo(XPClassInfo owner, MemberInfo member)
        {
            Owner = owner;
            property = member as PropertyInfo;
            field = member as FieldInfo;
            Member = member;
            MemberType = property?.PropertyType ?? field.FieldType;
            var association = (AssociationAttribute)member.GetCustomAttribute(typeof(AssociationAttribute), true);
            AssociationName = association?.Name;
            IsAggregated = member.IsDefined(typeof(AggregatedAttribute), true);
            IsDelayed = member.IsDefined(typeof(DelayedAttribute), true);
            var alias = (ManyToManyAliasAttribute)member.GetCustomAttribute(typeof(ManyToManyAliasAttribute), true);
            if (alias != null) { ManyToManyAlias = alias; IsManyToManyAlias = true; }
            var converter = (ValueConverterAttribute)member.GetCustomAttribute(typeof(ValueConverterAttribute), true);
            Converter = converter?.Converter;
            AliasExpression = ((PersistentAliasAttribute)member.GetCustomAttribute(typeof(PersistentAliasAttribute), true))?.AliasExpression;
            if (IsCollectionType(MemberType))
            {
                CollectionElementType = association?.ElementType ?? ElementTypeOf(MemberType);
                IsAssociationList = association != null && !IsManyToManyAlias;
            }
            else if (association != null && XPClassInfo.IsPersistentTypeOrBase(MemberType))
                IsAssociation = true;
            bool declaredPersistent = member.IsDefined(typeof(PersistentAttribute), true);
            bool nonPersistent = member.IsDefined(typeof(NonPersistentAttribute), true);
            bool frameworkBase = member.DeclaringType.Namespace == "DevExpress.Xpo" || member.DeclaringType.Namespace == "DevExpress.Persistent.BaseImpl";
            IsPersistent = !nonPersistent && AliasExpression == null && !IsCollectionType(MemberType) && !IsManyToManyAlias
                && (declaredPersistent || (property != null && property.CanWrite && property.CanRead))
                && (!frameworkBase || member.Name == "Oid" || declaredPersistent);
        }

        static bool IsCollectionType(Type t) => t != typeof(string) && t != typeof(byte[]) && typeof(IEnumerable).IsAssignableFrom(t);

        static Type ElementTypeOf(Type t)
        {
            for (var x = t; x != null; x = x.BaseType)
                if (x.IsGenericType && x.GetGenericArguments().Length == 1) return x.GetGenericArguments()[0];
            var list = t.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == typeof(IEnumerable<>));
            return list?.GetGenericArguments()[0] ?? typeof(object);
        }

        public XPClassInfo Owner { get; }
        public MemberInfo Member { get; }
        public string Name => Member.Name;
        public Type MemberType { get; }
        public bool IsPersistent { get; }
        public bool IsAssociation { get; }
        public bool IsAssociationList { get; }
        public bool IsManyToManyAlias { get; }
        internal ManyToManyAliasAttribute ManyToManyAlias { get; }
        public bool IsAggregated { get; }
        public bool IsDelayed { get; }
        public bool IsKey => Name == "Oid" && MemberType == typeof(Guid);
        public string AssociationName { get; }
        public string AliasExpression { get; }
        public bool IsAliased => AliasExpression != null;
        public Type CollectionElementType { get; }
        public ValueConverter Converter { get; }
        public bool IsReadOnly => property != null && !property.CanWrite;
        public bool IsPublic => property != null && (property.GetGetMethod()?.IsPublic ?? false);
        public bool IsReference => IsPersistent && XPClassInfo.IsPersistentTypeOrBase(MemberType);
        public bool IsManyToMany => IsAssociationList && GetAssociatedMember()?.IsAssociationList == true;
        public XPClassInfo ReferenceType => IsReference ? XPClassInfo.Get(MemberType) : null;
        public XPClassInfo CollectionElementClassInfo => CollectionElementType != null ? XPClassInfo.Get(CollectionElementType) : null;

        /// <summary>The other end of an association: the reference for a collection, the collection for a reference.</summary>
        public XPMemberInfo GetAssociatedMember()
        {
            if (!associatedResolved)
            {
                associatedResolved = true;
                var other = IsAssociationList ? CollectionElementType : IsAssociation ? MemberType : null;
                if (other != null)
                    associatedMember = XPClassInfo.Get(other).Members.FirstOrDefault(m => m.AssociationName == AssociationName && m != this && (m.IsAssociation || m.IsAssociationList));
            }
            return associatedMember;
        }

        public Attribute FindAttributeInfo(Type attributeType) => Member.GetCustomAttribute(attributeType, true);
        public bool HasAttribute(Type attributeType) => Member.IsDefined(attributeType, true);

        public object GetValue(object obj) => property != null ? property.GetValue(obj, null) : field.GetValue(obj);

        public void SetValue(object obj, object value)
        {
            var converted = DevExpress.Persistent.Base.ReflectionHelper.ConvertTo(value, MemberType);
            if (converted == null && MemberType.IsValueType && Nullable.GetUnderlyingType(MemberType) == null) converted = Activator.CreateInstance(MemberType);
            if (property != null) { if (property.CanWrite) property.SetValue(obj, converted, null); }
            else field.SetValue(obj, converted);
        }

        public override string ToString() => Name;
    }

    public abstract class ValueConverter
    {
        public abstract Type StorageType { get; }
        public abstract object ConvertToStorageType(object value);
        public abstract object ConvertFromStorageType(object value);
    }

    /// <summary>Stores an image as PNG bytes.</summary>
    public class ImageValueConverter : ValueConverter
    {
        public override Type StorageType => typeof(byte[]);

        public override object ConvertToStorageType(object value)
        {
            if (!(value is Image image)) return null;
            using (var stream = new MemoryStream()) { image.Save(stream, System.Drawing.Imaging.ImageFormat.Png); return stream.ToArray(); }
        }

        public override object ConvertFromStorageType(object value) =>
            value is byte[] bytes && bytes.Length > 0 ? Image.FromStream(new MemoryStream(bytes)) : null;
    }
}
