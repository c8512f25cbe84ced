// Stand-in for the framework: stores a Type as its full name.
using System;
using DevExpress.Persistent.Base;
using DevExpress.Xpo.Metadata;

namespace DevExpress.ExpressApp.Utils
{
    public class TypeToStringConverter : ValueConverter
    {
        public override Type StorageType => typeof(string);
        public override object ConvertToStorageType(object value) => (value as Type)?.FullName;
        public override object ConvertFromStorageType(object value) => value is string name && name.Length > 0 ? ReflectionHelper.GetType(name) : null;
    }
}
