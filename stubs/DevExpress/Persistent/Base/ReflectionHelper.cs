// Stand-in for the framework: reflection helpers (member paths, type lookup) that the program calls.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace DevExpress.Persistent.Base
{
    public static class ReflectionHelper
    {
        const BindingFlags Flags = BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic;

        public static Type GetType(string fullName)
        {
            if (string.IsNullOrEmpty(fullName)) return null;
            var type = Type.GetType(fullName, false);
            if (type != null) return type;
            foreach (var assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                type = assembly.GetType(fullName, false);
                if (type != null) return type;
            }
            return null;
        }

        public static MemberInfo FindMember(Type type, string name)
        {
            for (var t = type; t != null; t = t.BaseType)
            {
                var property = t.GetProperty(name, Flags | BindingFlags.DeclaredOnly);
                if (property != null && property.GetIndexParameters().Length == 0) return property;
                var field = t.GetField(name, Flags | BindingFlags.DeclaredOnly);
                if (field != null) return field;
            }
            return null;
        }

        /// <summary>Reads one member (property or field, any visibility) of the object; null when it has none.
        /// "&lt;Class&gt;Member" reads the member of an object of that class (or a subclass), null for others.</summary>
        public static object GetSingleMemberValue(object obj, string name)
        {
            if (obj == null) return null;
            if (name == "This") return obj;
            if (name.StartsWith("<") && name.IndexOf('>') > 0)
            {
                string cast = name.Substring(1, name.IndexOf('>') - 1);
                if (!ClassAndBases(obj.GetType()).Any(t => t.Name == cast || t.FullName == cast)) return null;
                name = name.Substring(name.IndexOf('>') + 1);
            }
            var member = FindMember(obj.GetType(), name);
            if (member is PropertyInfo property) return property.GetValue(obj, null);
            if (member is FieldInfo field) return field.GetValue(obj);
            return null;
        }

        static IEnumerable<Type> ClassAndBases(Type type)
        {
            for (var t = type; t != null; t = t.BaseType) yield return t;
        }

        public static object GetMemberValue(object obj, string path)
        {
            object current = obj;
            foreach (var part in path.Split('.'))
            {
                if (current == null) return null;
                current = GetSingleMemberValue(current, part);
            }
            return current;
        }

        public static void SetMemberValue(object obj, string path, object value)
        {
            int dot = path.LastIndexOf('.');
            if (dot >= 0)
            {
                obj = GetMemberValue(obj, path.Substring(0, dot));
                path = path.Substring(dot + 1);
            }
            if (obj == null) return;
            var member = FindMember(obj.GetType(), path);
            if (member is PropertyInfo property) property.SetValue(obj, ConvertTo(value, property.PropertyType), null);
            else if (member is FieldInfo field) field.SetValue(obj, ConvertTo(value, field.FieldType));
        }

        public static object ConvertTo(object value, Type type)
        {
            if (value == null || type.IsInstanceOfType(value)) return value;
            var target = Nullable.GetUnderlyingType(type) ?? type;
            if (target.IsEnum) return value is string s ? Enum.Parse(target, s) : Enum.ToObject(target, value);
            if (target == typeof(Guid)) return value is Guid ? value : new Guid(value.ToString());
            if (value is IConvertible) return Convert.ChangeType(value, target);
            return value;
        }

        public static DevExpress.ExpressApp.DC.ITypeInfo FindTypeInfoByName(string typeName) =>
            DevExpress.ExpressApp.DC.XafTypesInfo.Instance.FindTypeInfo(GetType(typeName));

        public static string GetObjectDisplayText(object obj)
        {
            if (obj == null) return string.Empty;
            var attribute = obj.GetType().GetCustomAttributes(typeof(System.ComponentModel.DefaultPropertyAttribute), true)
                .OfType<System.ComponentModel.DefaultPropertyAttribute>().FirstOrDefault();
            string name = attribute?.Name;
            if (name == null)
                foreach (var candidate in new[] { "Name", "UserName", "Caption", "Title" })
                    if (FindMember(obj.GetType(), candidate) != null) { name = candidate; break; }
            return Convert.ToString(name != null ? GetMemberValue(obj, name) : obj);
        }
    }
}
