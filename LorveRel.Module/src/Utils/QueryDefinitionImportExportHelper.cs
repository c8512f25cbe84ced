/*
 * Exports a QueryDefinition to an XML file with XmlSerializer and imports such a file back into
 * the database, matching existing records by their GlobalID. Import first deserializes the file
 * while XpoDefault.Session points at a temporary object space's session. It then walks the
 * deserialized graph in a second object space, where UpdateObject copies each public writable
 * property and list member onto a found or newly created counterpart, recursing into referenced
 * persistent objects. ImportItemsAlreadyExist runs the same lookups without committing, to list
 * which records an import would overwrite before ImportQueryDefinitions is called.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using System.Xml;
using System.Xml.Serialization;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.DC;
using DevExpress.ExpressApp.Utils;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Xpo;
using DevExpress.Persistent.Base;
using DevExpress.Data.Filtering;
using System.Data;
using System.Collections;
using LorveRel.Module.BusinessObjects;
using System.Reflection;

namespace LorveRel.Module.Utils
{
    public class QueryDefinitionImportExportHelper
    {
        /// <summary>
        /// Returns true once the file is written, or false after logging any exception; an existing
        /// file at filepath is overwritten.
        /// </summary>
        public static bool ExportQueryDefinition(LorveRel.Module.BusinessObjects.QueryDefinition definition, XafApplication application, string filepath)
        {
            try
            {
                // Reload refreshes the object from its data store so the XML holds the stored
                // state of the definition.
                definition.Reload();
                using (MemoryStream stream = new System.IO.MemoryStream())
                {
                    XmlSerializer serializer = new XmlSerializer(typeof(LorveRel.Module.BusinessObjects.QueryDefinition));
                    serializer.Serialize(stream, definition);
                    // The stream is rewound so the whole serialized output can be read into the
                    // buffer and decoded as UTF-8 text before writing.
                    stream.Position = 0;
                    Byte[] buffer = new Byte[stream.Length];
                    stream.Read(buffer, 0, buffer.Length);
                    StringBuilder data = new StringBuilder();
                    data.Append(Encoding.UTF8.GetString(buffer));
                    File.WriteAllText(filepath, data.ToString());
                }

                return true;
            }
            catch(Exception er)
            {
                Tracing.Tracer.LogError(er);
                return false;
            }
        }

        /// <summary>
        /// Builds the reader used by both import paths: a DTD anywhere in the file makes reading
        /// throw an XmlException, and with no resolver set no external resources are fetched.
        /// </summary>
        private static XmlReader CreateSafeReader(Stream stream)
        {
            XmlReaderSettings settings = new XmlReaderSettings();
            settings.DtdProcessing = DtdProcessing.Prohibit;
            settings.XmlResolver = null;
            return XmlReader.Create(stream, settings);
        }

        /// <summary>
        /// Returns one line per record that already exists in the database and would be overwritten
        /// by importing the file; an empty list means none. Exceptions from opening the file or
        /// deserializing are not caught here and reach the caller, though XpoDefault.Session is
        /// still cleared.
        /// </summary>
        public static List<string> ImportItemsAlreadyExist(string filepath, XafApplication application)
        {
            List<string> list = new List<string>();
            using (IObjectSpace space = application.CreateObjectSpace())
            {
                try
                {
                    using (System.IO.FileStream stream = new System.IO.FileStream(filepath, FileMode.Open))
                    {
                        // XPO objects that XmlSerializer builds through parameterless constructors
                        // attach to XpoDefault.Session, so it must point at a live session before
                        // Deserialize runs and is reset to null in finally.
                        XpoDefault.Session = (space as XPObjectSpace).Session;

                        XmlSerializer serializer = new XmlSerializer(typeof(LorveRel.Module.BusinessObjects.QueryDefinition));
                        LorveRel.Module.BusinessObjects.QueryDefinition Importedquerydefinition;
                        using (XmlReader reader = CreateSafeReader(stream))
                        {
                            Importedquerydefinition = serializer.Deserialize(reader) as LorveRel.Module.BusinessObjects.QueryDefinition;
                        }

                        if (Importedquerydefinition == null)
                        {
                            throw new InvalidOperationException("The XML Serializer did not deserialize the object into a Query Definition.");
                        }

                        // Lookups run in a second space and nothing is committed, so any values
                        // copied onto objects there are discarded when new_space is disposed.
                        using (IObjectSpace new_space = application.CreateObjectSpace())
                        {
                            LorveRel.Module.BusinessObjects.QueryDefinition existentdefinition = FindObjectByGlobalID<LorveRel.Module.BusinessObjects.QueryDefinition>(Importedquerydefinition.GlobalID, new_space);
                            if (existentdefinition == null)
                            {
                                existentdefinition = new_space.CreateObject<LorveRel.Module.BusinessObjects.QueryDefinition>();
                            }
                            else
                            {
                                // For example, an existing definition would add a line such as "-
                                // Query Definition with the name Sales\r\n", using the class
                                // caption and the object's display text.
                                list.Add(string.Format("- {0} with the name {1}\r\n", CaptionHelper.GetClassCaption(existentdefinition.GetType().FullName), CaptionHelper.GetDisplayText(existentdefinition)));
                            }

                            // The core receives a non-null target, so it skips its own top-level
                            // lookup and only reports objects referenced directly by the
                            // definition's properties.
                            list.AddRange(ImportItemsAlreadyExistCore(Importedquerydefinition, existentdefinition, new_space));
                        }
                    }
                }
                finally
                {
                    XpoDefault.Session = null;
                }
            }

            return list;
        }

        /// <summary>
        /// Walks the same members as UpdateObject but also reports each directly referenced
        /// persistent object that already exists in space. Objects reached deeper, through
        /// UpdateObject, and items of list properties are copied but not reported.
        /// </summary>
        private static List<string> ImportItemsAlreadyExistCore(object source, object target, IObjectSpace space)
        {
            List<string> list = new List<string>();

            if (target == null)
            {
                target = source is AnalyticsBaseObject ? FindObjectByGlobalID(source.GetType(), (source as AnalyticsBaseObject).GlobalID, space) : space.GetObject(source);

                if (target == null)
                {
                    target = space.CreateObject(source.GetType());
                }
            }
            ITypeInfo info = XafTypesInfo.Instance.FindTypeInfo(source.GetType());
            foreach (IMemberInfo memberInfo in info.Members)
            {
                if (memberInfo.IsProperty && memberInfo.IsPublic && !memberInfo.IsReferenceToOwner)
                {
                    if (memberInfo.FindAttribute<XmlIgnoreAttribute>() != null)
                        continue;

                    if (!memberInfo.IsReadOnly)
                    {
                        object value = memberInfo.GetValue(source);
                        if (value is XPBaseObject)
                        {
                            // AnalyticsBaseObject values are matched by GlobalID; other persistent
                            // objects are looked up through space.GetObject.
                            object obj = value is AnalyticsBaseObject ? FindObjectByGlobalID(value.GetType(), (value as AnalyticsBaseObject).GlobalID, space) : space.GetObject(value);
                            if (obj != null)
                            {
                                list.Add(string.Format("- {0} with the name {1}\r\n", CaptionHelper.GetClassCaption(value.GetType().FullName), CaptionHelper.GetDisplayText(value)));
                            }

                            if (obj == null)
                            {
                                obj = space.CreateObject(value.GetType());
                            }

                            UpdateObject(value, obj, space);
                            value = obj;
                        }
                        if (target == null)
                        {
                            target = space.CreateObject(source.GetType());
                        }

                            memberInfo.SetValue(target, value);
                    }
                    else if (memberInfo.IsList)
                    {
                        // Read-only list properties are filled item by item: each item is resolved
                        // or created through UpdateObject and added to the target's collection,
                        // and a failing item is skipped.
                        foreach (object item in memberInfo.GetValue(source) as IEnumerable)
                        {
                            try
                            {
                                object itemInSpace = UpdateObject(item, null, space);
                                (memberInfo.GetValue(target) as IList).Add(itemInSpace);
                            }
                            catch (Exception)
                            {
                            }
                        }
                    }
                }
            }

            return list;
        }

        /// <summary>
        /// Returns true after the imported definition and its referenced objects are committed, or
        /// false after logging any exception, including a file that is not a QueryDefinition.
        /// </summary>
        public static bool ImportQueryDefinitions(string filepath, XafApplication application)
        {            
            try
            {
                using (System.IO.FileStream stream = new System.IO.FileStream(filepath, FileMode.Open))
                {
                    using (IObjectSpace space = application.CreateObjectSpace())
                    {
                        try
                        {
                            XpoDefault.Session = (space as XPObjectSpace).Session;

                            XmlSerializer serializer = new XmlSerializer(typeof(LorveRel.Module.BusinessObjects.QueryDefinition));
                            LorveRel.Module.BusinessObjects.QueryDefinition Importedquerydefinition;
                            using (XmlReader reader = CreateSafeReader(stream))
                            {
                                Importedquerydefinition = serializer.Deserialize(reader) as LorveRel.Module.BusinessObjects.QueryDefinition;
                            }

                            if(Importedquerydefinition == null)
                            {
                                throw new InvalidOperationException("The XML Serializer did not deserialize the object into a Query Definition.");
                            }

                            // Matching and saving happen in new_space; the first space only
                            // supplies the session the deserialized objects live in.
                            using (IObjectSpace new_space = application.CreateObjectSpace())
                            {
                                LorveRel.Module.BusinessObjects.QueryDefinition existentdefinition = FindObjectByGlobalID<LorveRel.Module.BusinessObjects.QueryDefinition>(Importedquerydefinition.GlobalID, new_space);
                                if (existentdefinition == null)
                                {
                                    existentdefinition = new_space.CreateObject<LorveRel.Module.BusinessObjects.QueryDefinition>();
                                }

                                // The existing definition with the same GlobalID is overwritten in
                                // place; without one, a new definition is created and takes the
                                // imported GlobalID through the property copy.
                                UpdateObject(Importedquerydefinition, existentdefinition, new_space);
                                new_space.CommitChanges();
                            }
                        }
                        finally
                        {
                            XpoDefault.Session = null;
                        }
                    }
                }

                return true;
            }
            catch (Exception er)
            {
                Tracing.Tracer.LogError(er);
                return false;
            }
        }

        /// <summary>
        /// Returns the first object of type T whose GlobalID equals globalid, or null when none
        /// exists.
        /// </summary>
        private static T FindObjectByGlobalID<T>(Guid globalid, IObjectSpace space)
        {
            return (T)space.FindObject(typeof(T), new BinaryOperator("GlobalID", globalid));
        }

        private static object FindObjectByGlobalID(Type type, Guid globalid, IObjectSpace space)
        {
            return space.FindObject(type, new BinaryOperator("GlobalID", globalid));
        }

        /// <summary>
        /// Copies source onto target in space and returns target. With a null target it finds one
        /// by GlobalID (AnalyticsBaseObject) or space.GetObject, creating a new object if neither
        /// matches. For example, a reference to an AnalyticsBaseObject with GlobalID G becomes the
        /// stored object with G, updated from the file, or a new object when G is unknown.
        /// </summary>
        private static object UpdateObject(object source, object target, IObjectSpace space)
        {
            if (target == null)
            {
                target = source is AnalyticsBaseObject ? FindObjectByGlobalID(source.GetType(), (source as AnalyticsBaseObject).GlobalID, space) : space.GetObject(source);

                if (target == null)
                {
                    target = space.CreateObject(source.GetType());
                }
            }
            ITypeInfo info = XafTypesInfo.Instance.FindTypeInfo(source.GetType());
            foreach (IMemberInfo memberInfo in info.Members)
            {
                // Owner back-references and XmlIgnore members are skipped, which keeps the walk
                // from climbing back to a parent object.
                if (memberInfo.IsProperty && memberInfo.IsPublic && !memberInfo.IsReferenceToOwner)
                {
                    if (memberInfo.FindAttribute<XmlIgnoreAttribute>() != null)
                        continue;

                    if (!memberInfo.IsReadOnly)
                    {
                        object value = memberInfo.GetValue(source);
                        // Referenced persistent objects are replaced by their counterparts in
                        // space after being updated recursively, so the target never points at an
                        // object from the deserialization session.
                        if (value is XPBaseObject)
                        {
                            object obj = value is AnalyticsBaseObject ? FindObjectByGlobalID(value.GetType(), (value as AnalyticsBaseObject).GlobalID, space) : space.GetObject(value);

                            if (obj == null)
                            {
                                obj = space.CreateObject(value.GetType());
                            }

                            UpdateObject(value, obj, space);
                            value = obj;
                        }
                        if (target == null)
                        {
                            target = space.CreateObject(source.GetType());
                        }

                        memberInfo.SetValue(target, value);
                    }
                    else if (memberInfo.IsList)
                    {
                        // Each list item goes through UpdateObject with a null target, so items
                        // are matched or created in space before being added to the target's
                        // collection.
                        foreach (object item in memberInfo.GetValue(source) as IEnumerable)
                        {
                            try
                            {
                                object itemInSpace = UpdateObject(item, null, space);
                                (memberInfo.GetValue(target) as IList).Add(itemInSpace);
                            }
                            catch (Exception)
                            {
                                throw;
                            }
                        }
                    }
                }
            }
            // The returned object belongs to space; callers assign it or commit the space to keep
            // it.
            return target;
        }
    }
}
