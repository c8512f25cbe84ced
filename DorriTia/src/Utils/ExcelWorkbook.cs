/*
 * Wraps an NPOI HSSF (.xls) workbook behind 1-based rows and columns. In read mode the constructor
 * loads the file and nothing is ever written back; in any other mode it starts an empty workbook
 * that Close writes to the path. The current sheet and its header dictionary are shared state:
 * GoToSheet or CreateSheet sets both, and FindColumn, the cell methods, DeleteRow and
 * HighliteCurrentRow all act on that sheet, so one of the first two must be called before them and
 * Close last. The file also declares the delegate that carries status text for progress captions.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using DevExpress.ExpressApp;
using DevExpress.ExpressApp.Actions;
using System.Security.Principal;
using DevExpress.ExpressApp.Utils;
using DorriTia.Utils;
using MilaRix.Win.Utils;
using DorriTia.Models;
using MilaRix.Utils;
using DorriTia.Properties;
using DevExpress.ExpressApp.Model;
using DevExpress.ExpressApp.Win.Templates;
using DevExpress.ExpressApp.DC;
using DevExpress.Persistent.Base;
using DevExpress.ExpressApp.Win.Editors;
using DevExpress.XtraEditors;

namespace DorriTia.Utils
{
    /// <summary>
    /// Carries a status text; the controller shows it as the caption of the progress indicator.
    /// </summary>
    public delegate void BackupInfoEventHandler(object sender, string status);
}

namespace DorriTia.Utils
{
    /// <summary>
    /// An .xls workbook (read with FileAccess.Read, else written to the path on Close), addressed
    /// by sheet name and by 1-based rows and columns; row 1 of a sheet holds its column names. A
    /// column name "Member:Property" marks a lookup column: its cells are matched against
    /// Property of the referenced objects.
    /// </summary>
    public class ExcelWorkbook : IWorkbook
    {
        private readonly string path;
        private readonly FileAccess access;
        private readonly NPOI.HSSF.UserModel.HSSFWorkbook workbook;
        private NPOI.SS.UserModel.ISheet sheet;
        /// <summary>
        /// Maps each header name, lookup suffix removed, to its 1-based column; it is rebuilt on
        /// every sheet change and stays null until a sheet is selected.
        /// </summary>
        private Dictionary<string, int> columns;

        public ExcelWorkbook(string path, FileAccess access)
        {
            this.path = path;
            this.access = access;
            if (access == FileAccess.Read)
            {
                // The stream is disposed once the workbook is constructed, so the file is not held
                // open while the workbook is used.
                using (FileStream stream = File.OpenRead(path))
                {
                    workbook = new NPOI.HSSF.UserModel.HSSFWorkbook(stream);
                }
            }
            else
            {
                workbook = new NPOI.HSSF.UserModel.HSSFWorkbook();
            }
        }

        public List<string> GetSheetNames()
        {
            List<string> names = new List<string>();
            for (int i = 0; i < workbook.NumberOfSheets; i++)
            {
                names.Add(workbook.GetSheetName(i));
            }
            return names;
        }

        public void SortPagesAlphabetically()
        {
            // Moves each name to its sorted position in turn, e.g. sheets "b","a" become "a" at 0
            // and "b" at 1; List.Sort compares strings culture-sensitively.
            List<string> names = GetSheetNames();
            names.Sort();
            for (int i = 0; i < names.Count; i++)
            {
                workbook.SetSheetOrder(names[i], i);
            }
        }

        public void Close()
        {
            // File.Create replaces any existing file at the path.
            if (access != FileAccess.Read)
            {
                using (FileStream stream = File.Create(path))
                {
                    workbook.Write(stream);
                }
            }
            workbook.Close();
        }

        public void CreateSheet(string name)
        {
            // A new sheet has no header row, so the dictionary built next is empty.
            sheet = workbook.CreateSheet(name);
            CreateColumnDictionary();
        }

        /// <summary>
        /// Reads the current sheet's column names (row 1), lookup suffixes left out.
        /// </summary>
        public void CreateColumnDictionary()
        {
            columns = new Dictionary<string, int>();
            List<string> names = GetColumnNames(sheet.SheetName);
            for (int i = 0; i < names.Count; i++)
            {
                // "Customer:Name" is stored as "Customer"; with header "Id","Customer:Name" this
                // gives Id→1 and Customer→2. Blank names are skipped and the first of any
                // duplicates keeps its column.
                string name = names[i].Split(':')[0];
                if (name.Length > 0 && !columns.ContainsKey(name))
                {
                    columns.Add(name, i + 1);
                }
            }
        }

        public Dictionary<string, string> GetLookupColumns(string name)
        {
            Dictionary<string, string> lookups = new Dictionary<string, string>();
            foreach (string column in GetColumnNames(name))
            {
                string[] parts = column.Split(':');
                // Only names with exactly one colon count, so "A:B:C" is ignored, and a later
                // column with the same prefix overwrites an earlier one.
                if (parts.Length == 2)
                {
                    lookups[parts[0]] = parts[1];
                }
            }
            return lookups;
        }

        /// <summary>
        /// A sheet that does not exist is created when writing and left unselected when reading.
        /// </summary>
        public void GoToSheet(string name)
        {
            NPOI.SS.UserModel.ISheet found = workbook.GetSheet(name);
            // In read mode a missing sheet leaves sheet null, after which ReadCellValue returns
            // null and FindColumn returns 0.
            if (found == null && access != FileAccess.Read)
            {
                CreateSheet(name);
                return;
            }
            sheet = found;
            if (sheet != null)
            {
                CreateColumnDictionary();
            }
        }

        /// <summary>
        /// 0 when the current sheet has no such column; when writing, the column is added.
        /// </summary>
        public int FindColumn(string name)
        {
            int column;
            if (sheet == null)
            {
                return 0;
            }
            // When reading, a miss leaves column at TryGetValue's default 0. When writing, the new
            // column follows the highest in use, e.g. Id→1 and Name→3 give 4, and its name is
            // written into header row 1.
            if (!columns.TryGetValue(name, out column) && access != FileAccess.Read)
            {
                column = columns.Count == 0 ? 1 : columns.Values.Max() + 1;
                WriteCellValue(1, column, name);
                columns.Add(name, column);
            }
            return column;
        }

        public int MoveToNextFreeRow(int column, int startrow)
        {
            int row = startrow;
            // Convert.ToString turns null into an empty string, so the scan stops at the first
            // empty cell; a numeric 0 reads as "0" and counts as filled. With rows 2 and 3 filled
            // and startrow 2, it returns 4.
            while (!string.IsNullOrEmpty(Convert.ToString(ReadCellValue(row, column))))
            {
                row++;
            }
            return row;
        }

        public List<string> GetColumnNames(string name)
        {
            List<string> names = new List<string>();
            NPOI.SS.UserModel.ISheet named = workbook.GetSheet(name);
            // NPOI row index 0 is sheet row 1; a missing sheet or header row gives an empty list.
            NPOI.SS.UserModel.IRow header = named == null ? null : named.GetRow(0);
            if (header != null)
            {
                // LastCellNum is one past the last cell index; gaps add empty strings so list
                // positions stay aligned with column numbers.
                for (int i = 0; i < header.LastCellNum; i++)
                {
                    NPOI.SS.UserModel.ICell cell = header.GetCell(i);
                    names.Add(cell == null ? string.Empty : cell.ToString());
                }
            }
            return names;
        }

        public void DeleteRow(int row)
        {
            // A row that was never created is ignored.
            NPOI.SS.UserModel.IRow found = sheet.GetRow(row - 1);
            if (found != null)
            {
                sheet.RemoveRow(found);
            }
        }

        /// <summary>
        /// Text as text, numbers as double, booleans as bool; null for an empty cell.
        /// </summary>
        public object ReadCellValue(int row, int column)
        {
            NPOI.SS.UserModel.IRow found = sheet == null ? null : sheet.GetRow(row - 1);
            NPOI.SS.UserModel.ICell cell = found == null ? null : found.GetCell(column - 1);
            if (cell == null)
            {
                return null;
            }
            // Any other cell type, such as a formula or blank cell, reads as null.
            switch (cell.CellType)
            {
                case NPOI.SS.UserModel.CellType.Numeric:
                    return cell.NumericCellValue;
                case NPOI.SS.UserModel.CellType.Boolean:
                    return cell.BooleanCellValue;
                case NPOI.SS.UserModel.CellType.String:
                    return cell.StringCellValue;
                default:
                    return null;
            }
        }

        public void WriteCellValue(int row, int column, object value)
        {
            // The row and cell are created on demand, so writing works on an empty sheet.
            NPOI.SS.UserModel.IRow found = sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1);
            NPOI.SS.UserModel.ICell cell = found.GetCell(column - 1) ?? found.CreateCell(column - 1);
            // Only double and bool keep their type; an int 5 is stored as the text "5", and null
            // as an empty string.
            if (value is double)
            {
                cell.SetCellValue((double)value);
            }
            else if (value is bool)
            {
                cell.SetCellValue((bool)value);
            }
            else
            {
                cell.SetCellValue(Convert.ToString(value));
            }
        }

        public void HighliteCurrentRow(int row)
        {
            // Each call creates a new cell style with a solid yellow fill, applied as the row's
            // style.
            NPOI.SS.UserModel.ICellStyle style = workbook.CreateCellStyle();
            style.FillForegroundColor = NPOI.HSSF.Util.HSSFColor.Yellow.Index;
            style.FillPattern = NPOI.SS.UserModel.FillPattern.SolidForeground;
            NPOI.SS.UserModel.IRow found = sheet.GetRow(row - 1) ?? sheet.CreateRow(row - 1);
            found.RowStyle = style;
        }
    }
}
