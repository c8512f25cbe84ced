/*
 * Copies persistent XPO objects between the database and a workbook or other data source through
 * XlsFileWriter and XlsFileReader. Export walks each selected type depth-first so that referenced
 * and associated types are written first, writes one row per object, and puts association
 * collection members on a shared relationship sheet. Import restores types in the same
 * dependency-first order, creates new objects and records each original Oid against its new key in
 * a mapping table. Reference values that cannot be resolved yet are postponed; after all types are
 * read, a second pass sets them and a third relinks collections from the relationship rows. Audit
 * trail saving and conflict checking are switched off from construction until Dispose, so
 * PerformImportExport should be followed by Dispose.
 */
using System;
using System.Data;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using DevExpress.ExpressApp.Utils;
using DevExpress.Xpo.Metadata;
using DevExpress.Data.Filtering;
using DevExpress.Xpo;
using DevExpress.Xpo.DB;
using DevExpress.Xpo.DB.Helpers;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Xpo;
using DevExpress.Persistent.AuditTrail;
using DevExpress.Persistent.Base;
using DevExpress.Persistent.Base.General;
using Ionic.Zip;
using MilaRix.Models;
using MilaRix;
using MilaRix.Utils;
using DorriTia.Utils;
using DorriTia.Models;
using DorriTia.PropertyHandlers;

namespace DorriTia.Utils
{
    /// <summary>
    /// Dispose must be called to put back the audit trail settings and
    /// ConflictChecker.AllowConflicts that the constructor changes.
    /// </summary>
    public class AdvancedBackupRestoreManager : IDisposable
    {
        XafApplication Application;
        XPObjectSpace objectSpace;
        /// <summary>
        /// Only one of Writer and Reader is created per run, chosen by the operation; the other
        /// stays null, which Dispose checks for.
        /// </summary>
        XlsFileWriter Writer;
        XlsFileReader Reader;
        /// <summary>
        /// Holds the type list given to PerformImportExport; FindTypeInfo searches only this list,
        /// so a type outside it is never backed up or restored.
        /// </summary>
        private List<ImportExportType> ieTypePool;
        private string binaryDataPath;
        private ImportExportWizardItem.DataSourceType dataSourceType;
        
        public event BackupInfoEventHandler InfoUpdated;

        /// <summary>
        /// Always reads the current object space, so after RecycleObjectSpace it returns the new
        /// session; objects fetched before a recycle belong to the old, disposed one.
        /// </summary>
        private DevExpress.Xpo.Session work { get { return objectSpace.Session; } }

        /// <summary>
        /// Pending changes are committed before the space is disposed so no restored row is lost;
        /// the new space gets a strong identity map, and GC.Collect and DoEvents keep memory down
        /// and the window responsive during long imports.
        /// </summary>
        private void RecycleObjectSpace()
        {

            objectSpace.CommitChanges();
            objectSpace.Dispose();
            objectSpace = Application.CreateObjectSpace() as XPObjectSpace;
            work.IdentityMapBehavior = IdentityMapBehavior.Strong;
            GC.Collect();
            System.Windows.Forms.Application.DoEvents();

        }

        /// <summary>
        /// Rows handled before the object space is recycled. RestoreTypeCore and
        /// RestoreRelationships test num &gt; 500, so the first recycle comes on row 501;
        /// RestorePostponedPropeties tests num &gt;= 500 and recycles on row 500.
        /// </summary>
        private int disposeRecords = 500;

        /// <summary>
        /// Maps each Oid read from the file, as a string, to the key of the object created for it.
        /// It is filled by RestoreTypeCore and read by every later import step, and it is also how
        /// a repeated Oid is detected.
        /// </summary>
        MappingTable mappingTable = new MappingTable();
        /// <summary>
        /// Every type visited in this run, whether included or not; checking it before recursing is
        /// what stops reference cycles from looping forever. It is never cleared, so a second run
        /// on the same manager skips these types.
        /// </summary>
        private List<TouchedType> TouchedTypes = new List<TouchedType>();
        /// <summary>
        /// Types whose Include flag is off; during backup, properties of these types are left out
        /// of every row.
        /// </summary>
        private List<Type> IgnoredTypes = new List<Type>();
        /// <summary>
        /// Type and property pairs to set in the second import pass. RestoreType adds to it without
        /// checking for repeats, while SetPropertyValue guards its additions through
        /// postponedPropertiesLookup.
        /// </summary>
        private List<PostponedProperty> postponedProperties = new List<PostponedProperty>();
        private List<string> postponedPropertiesLookup = new List<string>();
        /// <summary>
        /// Looked up by the exact property type, so only byte[] and Image properties reach
        /// BinaryDataPropertyHandler, which receives binaryDataPath.
        /// </summary>
        private Dictionary<Type, IBackupRestorePropertyHandler> propertyHandlers = new Dictionary<Type, IBackupRestorePropertyHandler>();
        /// <summary>
        /// Stays null when the service had no settings list, in which case Dispose adds nothing
        /// back.
        /// </summary>
        private List<Type> auditSettings;

        public AdvancedBackupRestoreManager(XafApplication application)
        {
            propertyHandlers.Add(typeof(byte[]), new BinaryDataPropertyHandler());
            propertyHandlers.Add(typeof(System.Drawing.Image), new BinaryDataPropertyHandler());

            // Audit trail saving is suppressed and its settings cleared for the lifetime of this
            // manager; Dispose detaches the handler and restores the settings again.
            AuditTrailService.Instance.SaveAuditTrailData += Instance_SaveAuditTrailData;
            if (AuditTrailService.Instance.Settings != null)
            {
                // The copy is taken before Clear so Dispose can add the same entries back.
                auditSettings = AuditTrailService.Instance.Settings.ToList();
                AuditTrailService.Instance.Settings.Clear();
            }
            
            Application = application;
            // Set back to false in Dispose.
            ConflictChecker.AllowConflicts = true;
            objectSpace = Application.CreateObjectSpace() as XPObjectSpace;
        }

        /// <summary>
        /// Raises InfoUpdated with a progress text; with no subscribers nothing happens.
        /// </summary>
        void UpdateStatus(string status)
        {
            if (InfoUpdated != null)
                InfoUpdated(this, status);
        }
        void Instance_SaveAuditTrailData(object sender, SaveAuditTrailDataEventArgs e)
        {
            e.Handled = true;
        }

        /// <summary>
        /// Runs with the settings of the wizard item in the current object space; for an Excel
        /// source the file path is passed on, otherwise the connection string takes its place.
        /// </summary>
        public void PerformImportExport()
        {
            ImportExportWizardItem item = ImportExportWizardItem.GetInstance(objectSpace);
            List<ImportExportType> types = new List<ImportExportType>();
            types.AddRange(item.ImportExportType);
            PerformImportExport(types, item.Operation, item.DataSource == ImportExportWizardItem.DataSourceType.Excel? item.FilePath : item.DataSourceConnectionString, item.BinaryDataPath, item.DataSource);
        }

        /// <summary>
        /// ImportRunning is raised only for an import but reset to false in the finally block for
        /// either operation. Import runs three passes in a fixed order, and the second and third
        /// need the mapping table complete, so they start only after every type has been read.
        /// </summary>
        public void PerformImportExport(List<ImportExportType> typelist, ImportExportOperation operation, string filepath, string binarydatapath, ImportExportWizardItem.DataSourceType dstype)
        {
            if (operation == ImportExportOperation.Import)
                AppHelper.ImportRunning = true;
            try
            {
                binaryDataPath = binarydatapath;
                dataSourceType = dstype;
                if (operation == ImportExportOperation.Import)
                {
                    Reader = new XlsFileReader(filepath, dstype);
                }
                else
                {
                    Writer = new XlsFileWriter(filepath, dstype);
                }
                ieTypePool = typelist;
                Tracer.LogText("Begin Import/Export");
                // Dependencies are pulled in by recursion, so a type can be processed before its
                // place in this list; a later entry that was already touched is skipped.
                foreach (ImportExportType item in typelist)
                {
                    if (operation == ImportExportOperation.Import)
                    {
                        RestoreType(item);
                    }
                    else
                    {
                        BackupType(item);
                    }
                }
                Tracer.LogText("Import/Export of Types Complete. Begin Import of Relationship Info if needed");
                if (operation == ImportExportOperation.Import)
                {
                    if (dstype == ImportExportWizardItem.DataSourceType.Excel)
                    {
                        // The key map and postponed list are written next to the source file only
                        // for file sources.
                        using (StreamWriter writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(filepath), "keymap.csv")))
                        {
                            OutputLookupMap(writer);
                        }
                        using (StreamWriter writer = new StreamWriter(Path.Combine(Path.GetDirectoryName(filepath), "postponedproperties.csv")))
                        {
                            OutputPostponedProperties(writer);
                        }
                    }
                    // Postponed properties are set before relationships; both look objects up
                    // through the mapping table built in the loop above.
                    RestorePostponedPropeties();
                    RestoreRelationships();
                }
                else if (operation == ImportExportOperation.Export)
                {
                    // Only an export finishes the workbook; an import leaves the reader to
                    // Dispose.
                    Writer.FinalizeWorkbook();
                }
            }
            finally
            {
                AppHelper.ImportRunning = false;
            }
        }

        private bool TouchedTypesContains(Type type)
        {
            return GetTouchedType(type) != null;
        }

        /// <summary>
        /// Linear search by exact type equality; returns null for a type not yet visited.
        /// </summary>
        private TouchedType GetTouchedType(Type type)
        {
            foreach (TouchedType item in TouchedTypes)
            {
                if (item.Type == type)
                    return item;
            }
            return null;
        }

        /// <summary>
        /// The type is marked touched before any recursion, so a cycle such as A referencing B and
        /// B referencing A ends at the second visit. Referenced object types and association
        /// element types are backed up before the type itself. FindTypeInfo returns null for types
        /// outside the pool, and the null check at the top turns those calls into no-ops.
        /// </summary>
        private void BackupType(ImportExportType type)
        {
            if (type != null && !TouchedTypesContains(type.Type))
            {
                TouchedTypes.Add(new TouchedType() { Type = type.Type });
                // An excluded type is remembered so BackupTypeCore omits properties of that type
                // from the rows of other types.
                if (!type.Include)
                {
                    IgnoredTypes.Add(type.Type);
                    return;
                }

                foreach (PropertyInfo info in type.Type.GetProperties())
                {
                    if (typeof(XPCustomObject).IsAssignableFrom(info.PropertyType) && !TouchedTypesContains(info.PropertyType))
                    {
                        BackupType(FindTypeInfo(info.PropertyType));
                    }
                    else if (typeof(XPBaseCollection).IsAssignableFrom(info.PropertyType))
                    {
                        AssociationAttribute[] attrs = info.GetCustomAttributes(typeof(AssociationAttribute), true) as AssociationAttribute[];
                        if (attrs.Length > 0)
                        {
                            // Only the first association attribute is used; an element type name
                            // that does not resolve is not followed.
                            Type collection = ReflectionHelper.GetType(attrs[0].ElementTypeName);
                            if (collection != null && !TouchedTypesContains(collection))
                            {
                                BackupType(FindTypeInfo(collection));
                            }
                        }
                    }
                }

                BackupTypeCore(type);
            }
        }

        /// <summary>
        /// Writes the type's header and then one line per object, with a column per property.
        /// Members of association collections are gathered while the rows are written and appended
        /// afterwards as RelationshipInfo rows.
        /// </summary>
        private void BackupTypeCore(ImportExportType type)
        {
            UpdateStatus(string.Format(CaptionHelper.GetLocalizedText("Messages", "BackingUpType"), CaptionHelper.GetClassCaption(type.Type.FullName)));
            List<RelationshipInfo> relationships = new List<RelationshipInfo>();

            // Non-persistent or abstract classes produce no output at all, not even a header.
            if (work.GetClassInfo(type.Type).IsPersistent == false || work.GetClassInfo(type.Type).IsAbstract)
                return;
            try
            {
                using (XPCollection objects = new XPCollection(work, type.Type))
                {
                    objects.CriteriaString = type.Criterion;
                    Writer.WriteObjectTypeInfo(type.Type);
                    foreach (object obj in objects)
                    {
                        // The collection of a base type also returns instances of derived types; a
                        // row is written only when the exact type matches, so a subclass instance
                        // appears only under its own type.
                        if (obj.GetType() != type.Type || !(obj is XPCustomObject))
                            continue;

                        foreach (PropertyInfo info in type.Type.GetProperties())
                        {
                            if (IgnoredTypes.Contains(info.PropertyType))
                                continue;

                            AssociationAttribute[] attrs = info.GetCustomAttributes(typeof(AssociationAttribute), true) as AssociationAttribute[];
                            // Plain properties become cells; a handled binary type is turned into
                            // a string by its handler, and any other value is passed to the writer
                            // as it is.
                            if (!typeof(XPBaseCollection).IsAssignableFrom(info.PropertyType))
                            {
                                if (propertyHandlers.ContainsKey(info.PropertyType))
                                {
                                    string val = propertyHandlers[info.PropertyType].BackupObject(info, obj, binaryDataPath);
                                    Writer.WritePropertyWithAlternateValue(info, val);
                                }
                                else
                                {
                                    Writer.WriteProperty(info, obj);
                                }
                                
                            }
                            else if (attrs.Length > 0 && ReflectionHelper.GetMemberValue(obj, info.Name) is XPBaseCollection && obj is XPCustomObject)
                            {
                                foreach (XPCustomObject item in (ReflectionHelper.GetMemberValue(obj, info.Name) as XPBaseCollection))
                                {
                                    relationships.Add(new RelationshipInfo(type.Type, info.Name,
                                        (obj as XPCustomObject).ClassInfo.KeyProperty.GetValue(obj),
                                        item.ClassInfo.KeyProperty.GetValue(item),
                                        item.GetType()));
                                }
                            }
                        }
                        // Ends the row for this object, whether or not any property was written.
                        Writer.MoveNextLine();
                    }
                }
            }
            catch (Exception e)
            {
                // Any exception ends the row loop for this type; its message is written into the
                // output as an alternate value, and relationships gathered so far are still
                // written below.
                Writer.WritePropertyWithAlternateValue(type.GetType().GetProperties()[0], e.Message);
            }

            if (relationships.Count > 0)
            {
                // Relationship rows of every type go to one sheet named after RelationshipInfo,
                // appended per type; each of its properties is written as a column.
                Writer.AppendToSheet(typeof(RelationshipInfo).Name, 1);

                foreach (RelationshipInfo info in relationships)
                {
                    foreach (PropertyInfo inf in info.GetType().GetProperties())
                    {
                        Writer.WriteProperty(inf, info);
                    }

                    Writer.MoveNextLine();
                }
            }
            
        }

        /// <summary>
        /// Restores the types a type depends on before the type itself. A reference whose type is
        /// outside the pool, or is touched but not yet Complete, is postponed. For example, if A
        /// references B and B references A, RestoreType(A) recurses into B, B finds A touched but
        /// incomplete and postpones B's reference to A, then B is restored, and A is restored with
        /// its reference to B resolved through the mapping table.
        /// </summary>
        private void RestoreType(ImportExportType type)
        {
            if (type != null && !TouchedTypesContains(type.Type))
            {
                TouchedTypes.Add(new TouchedType() { Type = type.Type });
                if (!type.Include)
                {
                    IgnoredTypes.Add(type.Type);
                    return;
                }

                foreach (PropertyInfo info in type.Type.GetProperties())
                {
                    if (typeof(XPCustomObject).IsAssignableFrom(info.PropertyType))
                    {
                        TouchedType touchedtype = GetTouchedType(info.PropertyType);
                        if (touchedtype == null)
                        {
                            ImportExportType foundinfo = FindTypeInfo(info.PropertyType);
                            if (foundinfo == null)
                            {
                                postponedProperties.Add(new PostponedProperty() { Type = type.Type, PropertyName = info.Name });
                            }
                            else
                            {
                                RestoreType(foundinfo);
                            }
                        }
                        else if (!touchedtype.Complete)
                        {
                            postponedProperties.Add(new PostponedProperty() { Type = type.Type, PropertyName = info.Name });
                        }
                    }
                    else if (typeof(XPBaseCollection).IsAssignableFrom(info.PropertyType))
                    {
                        AssociationAttribute[] attrs = info.GetCustomAttributes(typeof(AssociationAttribute), true) as AssociationAttribute[];
                        if (attrs.Length > 0)
                        {
                            Type collection = ReflectionHelper.GetType(attrs[0].ElementTypeName);
                            if (collection != null && !TouchedTypesContains(collection))
                            {
                                RestoreType(FindTypeInfo(collection));
                            }
                        }
                    }
                }
                // Complete is set after the dependencies but before the rows are read, so a type
                // that references itself has that property postponed by the check above.
                GetTouchedType(type.Type).Complete = true;
                RestoreTypeCore(type);
            }
        }

        /// <summary>
        /// Reads rows until ReadLine returns an empty dictionary. Each row creates an object, sets
        /// its plain properties, then fills nested members from dotted column names, saves and
        /// commits it, and records the Oid mapping. A failing row is logged and skipped, and the
        /// finally block always moves the reader forward so one bad row cannot stall the loop.
        /// </summary>
        private void RestoreTypeCore(ImportExportType type)
        {
            UpdateStatus(string.Format(CaptionHelper.GetLocalizedText("Messages", "RestoringType"), CaptionHelper.GetClassCaption(type.Type.FullName)));
            Dictionary<string, string> values = Reader.ReadLine(type.Type);

            int num = 0;
            while (values.Count > 0)
            {
                try
                {
                    num++;
                    if (num > disposeRecords)
                    {
                        RecycleObjectSpace();
                        num = 0;
                    }

                    XPCustomObject restored = null;
                    if (typeof(ApplicationOptions).IsAssignableFrom(type.Type))
                    {
                        // ApplicationOptions types are not created; the row's values are written
                        // onto the object GetInstance returns.
                        restored = ApplicationOptions.GetInstance(objectSpace, type.Type);
                    }
                    else
                    {
                        // The type needs a constructor taking a Session; if the result is not an
                        // XPCustomObject, restored is null and the row is only skipped.
                        restored = Activator.CreateInstance(type.Type, work) as XPCustomObject;
                    }
                    string origOid = null;
                    if (restored != null)
                    {
                        foreach (PropertyInfo info in type.Type.GetProperties())
                        {
                            if (!values.ContainsKey(info.Name))
                                continue;
                            // The file's Oid is never assigned; the new object keeps its own key,
                            // and the old value is kept only for the mapping made after saving.
                            if (info.Name == "Oid")
                            {
                                origOid = values[info.Name];
                                // we already have this item, this means not to save it
                                if (mappingTable.ContainsKey(origOid))
                                {
                                    restored.Delete();
                                    break;
                                }
                            }
                            else
                            {
                                if (propertyHandlers.ContainsKey(info.PropertyType))
                                {
                                    propertyHandlers[info.PropertyType].RestoreObject(info, values, restored, binaryDataPath);
                                }
                                else
                                {
                                    SetPropertyValue(info, values, restored, info.Name);
                                }

                            }
                        }

                        // Dotted keys address members of nested objects, and blank cells are
                        // skipped so no nested object is created for them. For "Address.City" =
                        // "Paris": pi is the Address property and temp becomes "City"; Address is
                        // read, or created with the row's session and assigned if null;
                        // nestedValues is then {"City": "Paris"} and is applied to that Address.
                        foreach (string key in values.Keys)
                        {
                            if(!key.Contains(".") || string.IsNullOrEmpty(values[key]))
                                continue;

                            PropertyInfo pi = null;
                            string temp = key;
                            Type leaftype = restored.GetType();
                            pi = null;
                            object objposition = restored;
                            while (temp.Contains("."))
                            {
                                pi = leaftype.GetProperty(temp.Substring(0, temp.IndexOf(".")));
                                temp = temp.Substring(temp.IndexOf(".") + 1);
                                object value = ReflectionHelper.GetMemberValue(objposition, pi.Name);
                                if (value == null)
                                {
                                    if (typeof(XPCustomObject).IsAssignableFrom(pi.PropertyType))
                                    {
                                        value = Activator.CreateInstance(pi.PropertyType, restored.Session);
                                    }
                                    else
                                    {
                                        // Non-persistent intermediate objects are built with their
                                        // parameterless constructor; the final value is only set
                                        // when the member holding it is an XPCustomObject.
                                        value = Activator.CreateInstance(pi.PropertyType);
                                    }
                                    ReflectionHelper.SetMemberValue(objposition, pi.Name, value);
                                }
                                objposition = value;
                                leaftype = pi.PropertyType;
                            }
                            Dictionary<string, string> nestedValues = new Dictionary<string, string>();
                            nestedValues.Add(temp, values[key]);
                            XPCustomObject memberobject = ReflectionHelper.GetMemberValue(restored, key.Substring(0, key.LastIndexOf("."))) as XPCustomObject;
                            // A failure setting the nested value is ignored so the row itself is
                            // still saved.
                            try
                            {
                                if (memberobject != null)
                                {
                                    SetPropertyValue(memberobject.GetType().GetProperty(temp, BindingFlags.Instance | BindingFlags.Public | BindingFlags.IgnoreCase), nestedValues, memberobject, key);
                                }

                            }
                            catch
                            {
                            }
                        }

                        // Saving and committing each row gives the new object its key before the
                        // mapping entry is made.
                        restored.Save();
                        objectSpace.CommitChanges();
                        if (origOid != null && !mappingTable.ContainsKey(origOid))
                        {
                            // Later steps turn mapped keys back into objects with new Guid(...),
                            // so the mapping only resolves for Guid keys.
                            mappingTable.AddItem(origOid, restored.ClassInfo.KeyProperty.GetValue(restored).ToString());
                        }
                    }
                }
                catch(Exception exc)
                {
                    Tracer.LogError(exc);
                }
                finally
                {
                    Reader.MoveNextLine();
                    values = Reader.ReadLine(type.Type);
                }
            }
        }

        /// <summary>
        /// A value that parses as a number is taken as an OLE Automation date, where 0 is midnight
        /// of the base day and 0.5 is noon of it. Otherwise the text is parsed with the current
        /// culture, and an unparsable value gives DateTime.MinValue.
        /// </summary>
        private DateTime GetDateTimeValue(string value)
        {
            double result = 0;
            DateTime dateresult = DateTime.MinValue;
            if (double.TryParse(value, out result))
            {
                return DateTime.FromOADate(result);
            }
            else
            {
                DateTime.TryParse(value, out dateresult);
                return dateresult;
            }
        }

        /// <summary>
        /// Groups the postponed entries by type, rewinds the reader to that type's first row and
        /// reads every row again. For each row it finds the restored object through the mapped Oid
        /// and sets all postponed properties of that type from the row.
        /// </summary>
        private void RestorePostponedPropeties()
        {
            Dictionary<Type, List<PostponedProperty>> reorder = new Dictionary<Type, List<PostponedProperty>>();
            foreach (PostponedProperty ppp in postponedProperties)
            {
                if (!reorder.ContainsKey(ppp.Type))
                {
                    reorder.Add(ppp.Type, new List<PostponedProperty>());
                }
                reorder[ppp.Type].Add(ppp);
            }
            foreach (Type type in reorder.Keys)
            {
                UpdateStatus(string.Format(CaptionHelper.GetLocalizedText("Messages", "PostponedProperties"), CaptionHelper.GetClassCaption(type.FullName)));
                Reader.GoToFirstLine(type);
                Dictionary<string, string> values = Reader.ReadLine(type);

                int num = 0;
                while (values != null && values.Count > 0)
                {
                    // Records whether the reader was already moved for this row, so an exception
                    // raised while saving or committing does not skip the next row as well.
                    bool advanced = false;
                    try
                    {
                        num++;
                        if (num >= disposeRecords)
                        {
                            RecycleObjectSpace();
                            num = 0;
                        }

                        // A row without an Oid column throws here and is skipped through the catch
                        // block.
                        string oid = values["Oid"];
                        string mapid = mappingTable.FindItem(oid);
                        XPCustomObject restored = null;
                        if (mapid != null)
                        {
                            // The new object is found in the current session by its mapped key,
                            // read as a Guid.
                            restored = (XPCustomObject)work.FindObject(type, new BinaryOperator("Oid", new Guid(mapid)));
                            foreach (PostponedProperty pp in reorder[type])
                            {
                                if (restored != null)
                                {
                                    // Entries are grouped by type, so pp.Type is the type whose
                                    // rows are being read.
                                    SetPropertyValue(pp.Type.GetProperty(pp.PropertyName), values, restored, pp.PropertyName);
                                }
                                else
                                {
                                    Tracer.LogText(string.Format("The {0} with oid {1} could not be found", type.Name, oid));
                                    Tracer.LogText(string.Format("Property: {0}, PropertyType: {1}", pp.PropertyName, pp.Type.FullName));
                                }
                            }
                        }
                        else
                        {
                            Tracer.LogText(string.Format("The {0} with oid {1} could not be found", type.Name, oid));
                        }

                        Reader.MoveNextLine();
                        values = Reader.ReadLine(type);
                        advanced = true;
                        if (restored != null)
                        {
                            restored.Save();
                        }
                        objectSpace.CommitChanges();
                    }
                    catch (Exception exc)
                    {
                        Tracer.LogError(exc);
                        if (!advanced)
                        {
                            Reader.MoveNextLine();
                            values = Reader.ReadLine(type);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Commits first so every restored object can be found. The relationship rows are read from
        /// the reader's current position, with no rewind. Each row is applied only when both keys
        /// are in the mapping table; rows missing either key are skipped without a log entry.
        /// </summary>
        private void RestoreRelationships()
        {
            objectSpace.CommitChanges();
            UpdateStatus(CaptionHelper.GetLocalizedText("Messages", "Relationships"));
            int num = 0;
            Dictionary<string, string> values = null;
            // The loop ends when ReadLine returns an empty dictionary; the finally block moves on
            // one row each time.
            while ((values = Reader.ReadLine(typeof(RelationshipInfo))).Count > 0)
            {
                try
                {
                    num++;
                    if (num > disposeRecords)
                    {
                        RecycleObjectSpace();
                        num = 0;
                    }
                    if (values["ClassType"] != null)
                    {
                        Type classtype = ReflectionHelper.GetType(values["ClassType"]);
                        string propertyname = values["PropertyName"];
                        string oid = values["Oid"];
                        string relatedoid = values["RelatedOid"];
                        string classmapid = mappingTable.TryFindItem(oid);
                        string relatedmapid = mappingTable.TryFindItem(relatedoid);
                        if (classmapid != null && relatedmapid != null)
                        {
                            object classobject = work.GetObjectByKey(classtype, new Guid(classmapid));
                            if (classobject != null)
                            {
                                string relatedtype = null;
                                AssociationAttribute[] attrs = classobject.GetType().GetProperty(propertyname.Trim()).GetCustomAttributes(typeof(AssociationAttribute), true) as AssociationAttribute[];
                                // The element type comes from the association attribute when there
                                // is one, otherwise from the RelatedType column written at export.
                                if (attrs.Length == 0)
                                {
                                    relatedtype = values["RelatedType"];
                                }
                                else
                                {
                                    relatedtype = attrs[0].ElementTypeName;
                                }
                                Type trueType = ReflectionHelper.GetType(relatedtype);
                                if (trueType != null)
                                {
                                    object relatedobject = work.GetObjectByKey(trueType, new Guid(relatedmapid));
                                    if (relatedobject != null)
                                    {

                                        List<object> items = new List<object>();
                                        items.Add(relatedobject);
                                        (ReflectionHelper.GetMemberValue(classobject, propertyname) as XPBaseCollection).BaseAddRange(items);
                                        (classobject as XPCustomObject).Save();
                                        objectSpace.CommitChanges();
                                    }
                                    else
                                    {
                                        Tracer.LogText(string.Format("TypeString: {0}, RelatedType: {1}, RelatedObject: {2}, PropertyName: {3}", relatedtype, trueType.FullName, relatedmapid, propertyname));
                                    }
                                }
                            }
                        }
                    }
                }
                catch (Exception exc)
                {
                    Tracer.LogError(exc);
                }
                finally
                {
                    Reader.MoveNextLine();
                }
            }
        }

        /// <summary>
        /// Linear search by exact type; the null returned for a type outside the pool is absorbed
        /// by the null checks in BackupType and RestoreType.
        /// </summary>
        private ImportExportType FindTypeInfo(Type type)
        {
            foreach (ImportExportType info in ieTypePool)
            {
                if (info.Type == type)
                    return info;
            }
            return null;
        }

        /// <summary>
        /// Undoes the constructor's changes: the audit handler is removed, the saved settings are
        /// added back, conflict checking is turned back on, and the last session is disposed.
        /// </summary>
        public void Dispose()
        {
            if (Reader != null)
            {
                Reader.Dispose();
            }
            if (Writer != null)
            {
                Writer.Dispose();
            }

            AuditTrailService.Instance.SaveAuditTrailData -= new SaveAuditTrailDataEventHandler(Instance_SaveAuditTrailData);
            if (auditSettings != null)
            {
                AuditTrailService.Instance.Settings.AddRange(auditSettings);
            }
            ConflictChecker.AllowConflicts = false;	
            work.Dispose();
        }

        /// <summary>
        /// A blank value for a type that has a method named TryParse, such as int or Guid, gives
        /// Activator.CreateInstance(type), which is 0 or Guid.Empty. Other values go through the
        /// type's TypeConverter; if conversion fails, for example "abc" as int, the error is logged
        /// and a default instance is returned instead.
        /// </summary>
        private static object Parse(object value, System.Type type)
        {
            if(string.IsNullOrWhiteSpace(Convert.ToString(value)))
            {
                if(type.GetMethods().Any(x=>x.Name == "TryParse"))
                {
                    return Activator.CreateInstance(type);
                }
            }
            try
            {
                return TypeDescriptor.GetConverter(type).ConvertFrom(value);
            }
            catch (Exception e)
            {
                Tracer.LogError(new InvalidOperationException(string.Format("Error parsing value: {0} as {1}", value, type.Name), e));
                return Activator.CreateInstance(type);
            }
        }

        /// <summary>
        /// Picks a conversion by property type and never rethrows: failures are logged with the
        /// property name and value. For a reference property, a mapped Oid is resolved to the new
        /// object. Otherwise the reader may name a column to match on, and the first object whose
        /// member equals the cell is used, or a new one is created with only that member set. With
        /// neither, the property is postponed.
        /// </summary>
        private void SetPropertyValue(PropertyInfo info, Dictionary<string, string> values, XPCustomObject restored, string propertyname)
        {
            if (!values.ContainsKey(info.Name))
                return;
            try
            {
                if (typeof(XPCustomObject).IsAssignableFrom(info.PropertyType))
                {
                    string oid = values[info.Name];
                    if (mappingTable.ContainsKey(oid))
                    {
                        string newoid = mappingTable.FindItem(oid);
                        object relatedobject = work.GetObjectByKey(info.PropertyType, new Guid(newoid));
                        ReflectionHelper.SetMemberValue(restored, info.Name, relatedobject);
                    }
                    else
                    {
                        // Both the property name and the full key are passed, so for a nested
                        // value the dotted key can also select the lookup column.
                        string lookupval = Reader.GetColumnLookupString(new string[] { info.Name, propertyname });
                        if (lookupval != null && values[info.Name] != null && values[info.Name] != "")
                        {
                            object toset = work.FindObject(PersistentCriteriaEvaluationBehavior.InTransaction, info.PropertyType, new BinaryOperator(lookupval, values[info.Name]));
                            if (toset == null)
                            {
                                toset = Activator.CreateInstance(info.PropertyType, work);
                                ReflectionHelper.SetMemberValue(toset, lookupval, values[info.Name]);
                            }
                            ReflectionHelper.SetMemberValue(restored, info.Name, toset);
                        }
                        else
                        {
                            // The type name and property name form a unique key, so each property
                            // is postponed once even when many rows need it.
                            string str = string.Format("{0}_{1}", restored.GetType().FullName, info.Name);
                            if (!postponedPropertiesLookup.Contains(str))
                            {
                                postponedProperties.Add(new PostponedProperty() { PropertyName = info.Name, Type = restored.GetType() });
                                postponedPropertiesLookup.Add(str);
                            }
                        }
                    }
                }
                else if (info.PropertyType == typeof(Type))
                {
                    ReflectionHelper.SetMemberValue(restored, info.Name, ReflectionHelper.GetType(values[info.Name]));
                }
                else if (info.PropertyType.IsEnum)
                {
                    // typeof(Nullable) is never assignable from an enum type, so a blank enum cell
                    // leaves the property unchanged.
                    if (!string.IsNullOrEmpty(Convert.ToString(values[info.Name])) || typeof(Nullable).IsAssignableFrom(info.PropertyType))
                    {
                        object addition = Enum.Parse(info.PropertyType, values[info.Name]);
                        ReflectionHelper.SetMemberValue(restored, info.Name, addition);
                    }
                }
                else if(info.PropertyType == typeof(DateTime))
                {
                    // A blank date cell leaves the property unchanged rather than setting
                    // DateTime.MinValue.
                    if (values[info.Name] != null && values[info.Name] != "")
                    {
                        ReflectionHelper.SetMemberValue(restored, info.Name, GetDateTimeValue(values[info.Name]));
                    }
                }
                else
                {
                    ReflectionHelper.SetMemberValue(restored, info.Name, Parse(values[info.Name], info.PropertyType));
                }
            }
            catch (Exception e)
            {
                Tracer.LogError(e);
                Tracer.LogText(string.Format("The {0} property on {1} cannot be set using the given value: {2}. See previous error for details.", info.Name, restored.GetType().Name, values.ContainsKey(info.Name) ? values[info.Name] : "No Value Available"));
            }
        }

        /// <summary>
        /// Writes one line per mapping, as the original Oid and the new key separated by a comma.
        /// </summary>
        private void OutputLookupMap(StreamWriter writer)
        {
            foreach (KeyValuePair<string, string> kvp in mappingTable.LookupTable)
            {
                writer.WriteLine(string.Format("{0},{1}", kvp.Key, kvp.Value));
            }
        }

        private void OutputPostponedProperties(StreamWriter writer)
        {
            foreach (PostponedProperty pp in postponedProperties)
            {
                // Type formats as its full name, followed by the property name.
                writer.WriteLine(string.Format("{0},{1}", pp.Type, pp.PropertyName));
            }
        }
    }
}
