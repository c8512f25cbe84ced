/*
 * Backs up and restores one property's value as a file of its own. BackupObject serializes the
 * value with BinaryFormatter into a file named by a new GUID under the given folder, and returns
 * that name. RestoreObject later finds the name in the values dictionary, deserializes the file
 * through BinaryDataBinder and sets the property back. A failure to serialize or deserialize is
 * logged and turns into null.
 */
using System.IO;
using System.Reflection;
using DevExpress.Persistent.Base;
using System.Collections.Generic;
using DevExpress.Persistent.Base.General;
using System.Runtime.Serialization;
using System.Runtime.Serialization.Formatters.Binary;
using System;


namespace DorriTia.PropertyHandlers
{
    class BinaryDataPropertyHandler : IBackupRestorePropertyHandler
    {
        public string BackupObject(PropertyInfo info, object obj, string binarydatapath)
        {
            object value = ReflectionHelper.GetMemberValue(obj, info.Name);
            // A null value writes no file and returns null.
            if (value != null)
            {
                string fileName = System.Guid.NewGuid().ToString();
                string filePath = Path.Combine(binarydatapath, fileName);
                using (FileStream fs = new System.IO.FileStream(filePath, System.IO.FileMode.Create))
                {
                    using (System.IO.BinaryWriter bw = new System.IO.BinaryWriter(fs))
                    {
                        byte[] data = ObjectToByteArray(value);
                        if (data != null)
                        {
                            bw.Write(data);
                            // Only the GUID is returned, not the full path, so the restore step
                            // joins it with whatever folder it is given.
                            return fileName;
                        }
                    }
                }
            }
            return null;
        }

        public void RestoreObject(PropertyInfo info, Dictionary<string, string> values, object restored, string binaryDataPath)
        {
            // A missing key throws KeyNotFoundException, while a null or empty name leaves the
            // property unchanged.
            if (values[info.Name] != null && values[info.Name] != string.Empty)
            {
                // GetFileName keeps only the last part of the stored name, so for example "x\abc"
                // is looked up as abc directly inside binaryDataPath.
                string filePath = Path.Combine(binaryDataPath, Path.GetFileName(values[info.Name]));
                object deserialized = ByteArrayToObject(filePath);
                // When deserialization fails, the property is set to null.
                ReflectionHelper.SetMemberValue(restored, info.Name, deserialized);
            }
        }
        private byte[] ObjectToByteArray(object obj)
        {
            try
            {
                using (var ms = new MemoryStream())
                {
                    BinaryFormatter bf = new BinaryFormatter();
                    bf.Serialize(ms, obj);
                    return ms.ToArray();
                }
            }
            catch (Exception ex)
            {
                Tracing.Tracer.LogError(ex);
            }

            return null;
        }
        private object ByteArrayToObject(string filepath)
        { 
            try
            {
                using (StreamReader str = new StreamReader(filepath))
                {
                    BinaryFormatter bf = new BinaryFormatter { Binder = new BinaryDataBinder() };
                    object obj = bf.Deserialize(str.BaseStream);
                    return obj;
                }
            }
            catch (Exception ex)
            {
                Tracing.Tracer.LogError(ex);
            }

            return null;
        }

        /// <summary>
        /// Only the types that BackupObject writes, byte arrays and images, are read back.
        /// </summary>
        private class BinaryDataBinder : SerializationBinder
        {
            public override Type BindToType(string assemblyName, string typeName)
            {
                // An unresolvable name gives a null type, which is neither a byte array nor an
                // image, so it throws too. ByteArrayToObject then logs the failure and returns
                // null.
                Type type = Type.GetType(typeName + ", " + assemblyName);
                if (type != typeof(byte[]) && !typeof(System.Drawing.Image).IsAssignableFrom(type))
                    throw new SerializationException(typeName);
                return type;
            }
        }
    }
}
