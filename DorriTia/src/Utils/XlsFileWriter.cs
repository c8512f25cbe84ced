using System;
using System.IO;
using System.Reflection;
using DevExpress.Xpo;
using DorriTia.Models;

namespace DorriTia.Utils
{
    /// <summary>
    /// Writes objects to an .xls workbook: one sheet per type (named by XlsFileWriter.GetSheetName),
    /// one column per property, one row per object. A reference is written as the referenced
    /// object's key, a type as its full name, a date as its OLE Automation value.
    /// </summary>
    public class XlsFileWriter : IDisposable
    {
        private readonly ExcelWorkbook workbook;
        private int row;

        public XlsFileWriter(string path, ImportExportWizardItem.DataSourceType dataSourceType)
        {
            if (dataSourceType != ImportExportWizardItem.DataSourceType.Excel)
            {
                throw new NotSupportedException("Only Excel files can be written.");
            }
            workbook = new ExcelWorkbook(path, FileAccess.Write);
        }

        /// <summary>
        /// Sheet names are limited to 31 characters.
        /// </summary>
        public static string GetSheetName(Type type)
        {
            return type.Name.Length > 31 ? type.Name.Substring(0, 31) : type.Name;
        }

        public void WriteObjectTypeInfo(Type type)
        {
            workbook.GoToSheet(GetSheetName(type));
            row = 2;
        }

        /// <summary>
        /// Only properties that can be set again on import are written, and the key.
        /// </summary>
        public void WriteProperty(PropertyInfo info, object obj)
        {
            if ((!info.CanWrite && info.Name != "Oid") || info.GetIndexParameters().Length > 0)
            {
                return;
            }
            object value = info.GetValue(obj, null);
            if (value is PersistentBase)
            {
                value = ((PersistentBase)value).ClassInfo.KeyProperty.GetValue(value);
            }
            else if (value is Type)
            {
                value = ((Type)value).FullName;
            }
            else if (value is DateTime)
            {
                value = ((DateTime)value).ToOADate();
            }
            else if (value is bool || value is double)
            {
                value = Convert.ToString(value);
            }
            workbook.WriteCellValue(row, workbook.FindColumn(info.Name), value);
        }

        public void WritePropertyWithAlternateValue(PropertyInfo info, string value)
        {
            workbook.WriteCellValue(row, workbook.FindColumn(info.Name), value);
        }

        public void MoveNextLine()
        {
            row++;
        }

        /// <summary>
        /// Goes on writing after the last row of the sheet, judged by the given column.
        /// </summary>
        public void AppendToSheet(string sheet, int column)
        {
            workbook.GoToSheet(sheet);
            row = workbook.MoveToNextFreeRow(column, 2);
        }

        public void FinalizeWorkbook()
        {
            workbook.Close();
        }

        public void Dispose()
        {
        }
    }
}
