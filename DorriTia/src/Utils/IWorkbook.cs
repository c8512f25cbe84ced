/*
 * Contract for a spreadsheet workbook: listing, sorting, creating and selecting sheets, finding
 * columns and free rows, and reading, writing, deleting and highlighting rows.
 */
using System.Collections.Generic;

namespace DorriTia.Utils
{
    public interface IWorkbook
    {
        List<string> GetSheetNames();
        void SortPagesAlphabetically();
        void Close();
        void CreateSheet(string name);
        void CreateColumnDictionary();
        Dictionary<string, string> GetLookupColumns(string name);
        void GoToSheet(string name);
        int FindColumn(string name);
        int MoveToNextFreeRow(int column, int startrow);
        List<string> GetColumnNames(string sheet);
        void DeleteRow(int row);
        object ReadCellValue(int row, int column);
        void WriteCellValue(int row, int column, object value);
        void HighliteCurrentRow(int row);
    }
}
