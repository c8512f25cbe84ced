// Stand-in for the framework's spreadsheet document: worksheets of cells that hold a value or a
// formula. Full calculation evaluates the formulas that call a custom function of the workbook (the
// other formulas keep their values); .xlsx files are read and written through EPPlus.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using DevExpress.Spreadsheet.Functions;
using OfficeOpenXml;

namespace DevExpress.Spreadsheet
{
    public enum DocumentFormat { Undefined, Xlsx }

    public class Cell
    {
        string formula;
        object value;

        internal Cell(Worksheet worksheet, int rowIndex, int columnIndex) { Worksheet = worksheet; RowIndex = rowIndex; ColumnIndex = columnIndex; }

        public Worksheet Worksheet { get; }
        public int RowIndex { get; }
        public int ColumnIndex { get; }
        public bool HasFormula => formula != null;
        public string Formula { get => formula; set => formula = string.IsNullOrEmpty(value) ? null : value.StartsWith("=") ? value : "=" + value; }
        public object Value { get => value; set { this.value = value; formula = null; } }
        internal void SetCalculated(object result) => value = result;
        /// <summary>
        /// The value is only converted with the current culture; the cell's number format is not
        /// applied, as it is in the DevExpress spreadsheet.
        /// </summary>
        public string DisplayText => Convert.ToString(value, CultureInfo.CurrentCulture);
    }

    /// <summary>A rectangle of cells, by rows.</summary>
    public class CellRange
    {
        readonly Worksheet sheet;
        readonly int top, left;

        public CellRange(Worksheet sheet, int top, int left, int rowCount, int columnCount) { this.sheet = sheet; this.top = top; this.left = left; RowCount = rowCount; ColumnCount = columnCount; }

        public int RowCount { get; }
        public int ColumnCount { get; }
        public Cell this[int index] => sheet[top + index / ColumnCount, left + index % ColumnCount];
    }

    public class LineCollection
    {
        readonly Func<int> lastUsed;
        internal LineCollection(Func<int> lastUsed) { this.lastUsed = lastUsed; }
        public int LastUsedIndex => lastUsed();
    }

    public class Worksheet
    {
        internal readonly Dictionary<(int, int), Cell> Cells = new Dictionary<(int, int), Cell>();

        internal Worksheet(Workbook workbook, string name)
        {
            Workbook = workbook; Name = name;
            Rows = new LineCollection(() => Used.Select(c => c.RowIndex).DefaultIfEmpty(-1).Max());
            Columns = new LineCollection(() => Used.Select(c => c.ColumnIndex).DefaultIfEmpty(-1).Max());
        }

        IEnumerable<Cell> Used => Cells.Values.Where(c => c.HasFormula || c.Value != null);
        public Workbook Workbook { get; }
        public string Name { get; set; }
        public LineCollection Rows { get; }
        public LineCollection Columns { get; }

        public Cell this[int row, int column]
        {
            get
            {
                if (!Cells.TryGetValue((row, column), out var cell)) Cells[(row, column)] = cell = new Cell(this, row, column);
                return cell;
            }
        }
    }

    public class WorksheetCollection : IEnumerable<Worksheet>
    {
        readonly List<Worksheet> sheets = new List<Worksheet>();
        readonly Workbook workbook;
        internal WorksheetCollection(Workbook workbook) { this.workbook = workbook; }
        public Worksheet this[int index] => sheets[index];
        public int Count => sheets.Count;
        public Worksheet Add(string name) { var sheet = new Worksheet(workbook, name); sheets.Add(sheet); return sheet; }
        internal void Clear() => sheets.Clear();
        public IEnumerator<Worksheet> GetEnumerator() => sheets.GetEnumerator();
        IEnumerator IEnumerable.GetEnumerator() => GetEnumerator();
    }

    public class CustomFunctionCollection : List<ICustomFunction> { }

    public class Workbook
    {
        public Workbook()
        {
            Worksheets = new WorksheetCollection(this);
            Worksheets.Add("Sheet1");
        }

        public WorksheetCollection Worksheets { get; }
        public CustomFunctionCollection CustomFunctions { get; } = new CustomFunctionCollection();

        /// <summary>Evaluates every formula that calls one of the workbook's custom functions.</summary>
        public void CalculateFull()
        {
            // The DevExpress spreadsheet recalculates every formula. Here only a formula whose
            // text starts with a custom function's name right after "=" is evaluated, and its
            // function always gets an empty argument list. All other formulas keep the values they
            // were loaded or set with.
            foreach (var sheet in Worksheets)
                foreach (var cell in sheet.Cells.Values.Where(c => c.HasFormula).ToList())
                {
                    int open = cell.Formula.IndexOf('(');
                    var function = open < 0 ? null : CustomFunctions.FirstOrDefault(f => string.Equals(f.Name, cell.Formula.Substring(1, open - 1).Trim(), StringComparison.OrdinalIgnoreCase));
                    if (function != null)
                        cell.SetCalculated(function.Evaluate(new List<ParameterValue>(), new EvaluationContext(sheet, cell.RowIndex, cell.ColumnIndex))?.Value);
                }
        }

        /// <summary>
        /// The file is always read as .xlsx whatever its extension, unlike the DevExpress
        /// spreadsheet, which picks the format from the file name.
        /// </summary>
        public void LoadDocument(string fileName) => LoadDocument(File.ReadAllBytes(fileName), DocumentFormat.Xlsx);

        /// <summary>
        /// The format argument is ignored, and the bytes are always read as .xlsx.
        /// </summary>
        public void LoadDocument(byte[] data, DocumentFormat format)
        {
            Worksheets.Clear();
            using (var package = new ExcelPackage(new MemoryStream(data)))
                foreach (var source in package.Workbook.Worksheets)
                {
                    var sheet = Worksheets.Add(source.Name);
                    if (source.Dimension == null) continue;
                    foreach (var cell in source.Cells[source.Dimension.Address])
                    {
                        var target = sheet[cell.Start.Row - 1, cell.Start.Column - 1];
                        if (!string.IsNullOrEmpty(cell.Formula)) { target.Formula = cell.Formula; target.SetCalculated(cell.Value); }
                        else target.Value = cell.Value;
                    }
                }
            if (Worksheets.Count == 0) Worksheets.Add("Sheet1");
        }

        /// <summary>The workbook as a file; with cachedValuesOnly the formulas are written as their values.</summary>
        public byte[] SaveDocument(DocumentFormat format) => SaveDocument(false);

        internal byte[] SaveDocument(bool cachedValuesOnly)
        {
            using (var package = new ExcelPackage())
            {
                foreach (var sheet in Worksheets)
                {
                    var target = package.Workbook.Worksheets.Add(sheet.Name);
                    foreach (var cell in sheet.Cells.Values)
                    {
                        var range = target.Cells[cell.RowIndex + 1, cell.ColumnIndex + 1];
                        if (cell.Value != null) range.Value = cell.Value;
                        if (cell.HasFormula && !cachedValuesOnly) range.Formula = cell.Formula.Substring(1);
                    }
                }
                return package.GetAsByteArray();
            }
        }
    }
}
