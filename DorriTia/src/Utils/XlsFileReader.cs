using System;
using System.Collections.Generic;
using System.IO;
using DorriTia.Models;

namespace DorriTia.Utils
{
    /// <summary>
    /// Reads back what XlsFileWriter wrote: row by row of a type's sheet, each sheet keeping its
    /// own position (starting at its first row after the column names).
    /// </summary>
    public class XlsFileReader : IDisposable
    {
        private readonly ExcelWorkbook workbook;
        private readonly Dictionary<string, int> rows = new Dictionary<string, int>();
        private string sheet;

        public XlsFileReader(string path, ImportExportWizardItem.DataSourceType dataSourceType)
        {
            if (dataSourceType != ImportExportWizardItem.DataSourceType.Excel)
            {
                throw new NotSupportedException("Only Excel files can be read.");
            }
            workbook = new ExcelWorkbook(path, FileAccess.Read);
        }

        /// <summary>
        /// The current row of the type's sheet by column name; empty past its last row.
        /// </summary>
        public Dictionary<string, string> ReadLine(Type type)
        {
            sheet = XlsFileWriter.GetSheetName(type);
            if (!rows.ContainsKey(sheet))
            {
                rows.Add(sheet, 2);
            }
            Dictionary<string, string> values = new Dictionary<string, string>();
            workbook.GoToSheet(sheet);
            List<string> names = workbook.GetColumnNames(sheet);
            bool empty = true;
            for (int i = 0; i < names.Count; i++)
            {
                string value = Convert.ToString(workbook.ReadCellValue(rows[sheet], i + 1));
                empty &= value.Length == 0;
                values[names[i].Split(':')[0]] = value;
            }
            if (empty)
            {
                values.Clear();
            }
            return values;
        }

        public void MoveNextLine()
        {
            rows[sheet]++;
        }

        public void GoToFirstLine(Type type)
        {
            sheet = XlsFileWriter.GetSheetName(type);
            rows[sheet] = 2;
        }

        /// <summary>
        /// The property that the first of the named columns of the current sheet is looked up by,
        /// or null when none is a lookup column.
        /// </summary>
        public string GetColumnLookupString(string[] columns)
        {
            Dictionary<string, string> lookups = workbook.GetLookupColumns(sheet);
            foreach (string column in columns)
            {
                if (lookups.ContainsKey(column))
                {
                    return lookups[column];
                }
            }
            return null;
        }

        public void Dispose()
        {
            workbook.Close();
        }
    }
}
