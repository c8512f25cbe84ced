/*
 * Converts a string member to encrypted text for storage and decrypts it again on load. Null and
 * empty text pass through untouched, and any value that is not a string is treated as null.
 */
using System;
using DevExpress.Xpo.Metadata;
using MilaRix.Utils;

namespace OmegaFramework.Module.Attributes
{
    /// <summary>
    /// Stores a text member encrypted; an empty text is stored as it is.
    /// </summary>
    public class EncryptedValueConverter : ValueConverter
    {
        public override Type StorageType
        {
            get { return typeof(string); }
        }

        public override object ConvertToStorageType(object value)
        {
            string text = value as string;
            return string.IsNullOrEmpty(text) ? text : ConnectionStringHelper.EncryptEntireConnectionString(text);
        }

        public override object ConvertFromStorageType(object value)
        {
            string text = value as string;
            return string.IsNullOrEmpty(text) ? text : ConnectionStringHelper.DecryptEntireConnectionString(text);
        }
    }
}
