/*
 * Converts objects to and from XML text with XmlSerializer, going through a MemoryStream and UTF-8
 * both ways, so that GetPrinters can turn a server reply into a SourceApplication.
 */
using System.Xml.Serialization;
using System.Xml;
using System.Xml.Schema;
using System.IO;

namespace PelreVia.Models
{
    public class Serializer
    {
        public static string Serialize(object obj)
        {
            XmlSerializer xml = new XmlSerializer(obj.GetType());
            using (MemoryStream stream = new MemoryStream())
            {
                xml.Serialize(stream, obj);
                // Rewind after writing, otherwise Read would start at the end and copy nothing.
                stream.Position = 0;
                byte[] xmlbytes = new byte[stream.Length];
                stream.Read(xmlbytes, 0, xmlbytes.Length);
                return LanguageHelper.ConvertToString(xmlbytes, 0, xmlbytes.Length);
            }
        }

        public static T Deserialize<T>(string obj)
        {
            XmlSerializer xml = new XmlSerializer(typeof(T));
            using (MemoryStream stream = new MemoryStream())
            {
                byte[] xmlbytes = LanguageHelper.ConvertToBytes(obj);
                stream.Write(xmlbytes, 0, xmlbytes.Length);
                stream.Position = 0;
                XmlReaderSettings settings = new XmlReaderSettings();
                // Input containing a DTD raises an exception instead of being parsed, and with no
                // resolver no external resource is fetched.
                settings.DtdProcessing = DtdProcessing.Prohibit;
                settings.XmlResolver = null;
                using (XmlReader reader = XmlReader.Create(stream, settings))
                {
                    object deserializedobj = xml.Deserialize(reader);
                    return (T)deserializedobj;
                }
            }
        }
    }
}
