// Stand-in for the framework: converts a business class to its caption and back.
using System;
using System.ComponentModel;
using System.Globalization;
using DevExpress.Persistent.Base;

namespace DevExpress.ExpressApp.Utils
{
    public class LocalizedClassInfoTypeConverter : TypeConverter
    {
        public override bool CanConvertFrom(ITypeDescriptorContext context, Type sourceType) => sourceType == typeof(string);
        public override object ConvertFrom(ITypeDescriptorContext context, CultureInfo culture, object value) => ReflectionHelper.GetType((string)value);
        public override object ConvertTo(ITypeDescriptorContext context, CultureInfo culture, object value, Type destinationType) =>
            destinationType == typeof(string) && value is Type type ? CaptionHelper.GetClassCaption(type.FullName) : base.ConvertTo(context, culture, value, destinationType);
    }
}
