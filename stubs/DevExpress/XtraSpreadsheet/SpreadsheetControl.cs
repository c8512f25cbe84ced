// Stand-in for the framework: its spreadsheet control, a grid of the active worksheet's cells (their
// values; a typed text starting with "=" is a formula) over a workbook document; only what the
// program calls.
using System;
using System.Linq;
using System.Windows.Forms;
using DevExpress.Spreadsheet;
using DevExpress.XtraSpreadsheet.Export;
using DevExpress.XtraSpreadsheet.Menu;

namespace DevExpress.XtraSpreadsheet
{
    /// <summary>
    /// Only the cell menu kind exists here, unlike the library's SpreadsheetMenuType; the control
    /// is a plain grid over one worksheet, with no sheet tabs.
    /// </summary>
    public enum SpreadsheetMenuType { Cell }

    public class PopupMenuShowingEventArgs : EventArgs
    {
        public PopupMenuShowingEventArgs(SpreadsheetMenuType menuType, ContextMenuStrip menu) { MenuType = menuType; Menu = menu; }
        public SpreadsheetMenuType MenuType { get; }
        public ContextMenuStrip Menu { get; }
    }

    public delegate void PopupMenuShowingEventHandler(object sender, PopupMenuShowingEventArgs e);

    public class SpreadsheetCellEventArgs : EventArgs
    {
        public SpreadsheetCellEventArgs(Cell cell) { Cell = cell; }
        public Cell Cell { get; }
    }

    public class SpreadsheetCellValidatingEventArgs : SpreadsheetCellEventArgs
    {
        public SpreadsheetCellValidatingEventArgs(Cell cell) : base(cell) { }
    }

    public class SpreadsheetExportOptions { public CustomFunctionExportMode CustomFunctionExportMode { get; set; } }
    public class SpreadsheetControlOptions { public SpreadsheetExportOptions Export { get; } = new SpreadsheetExportOptions(); }

    public class SpreadsheetControl : UserControl
    {
        readonly DataGridView grid = new DataGridView { Dock = DockStyle.Fill, AllowUserToAddRows = false, SelectionMode = DataGridViewSelectionMode.CellSelect };
        int updating;

        public SpreadsheetControl()
        {
            Controls.Add(grid);
            grid.SelectionChanged += (s, e) => SelectionChanged?.Invoke(this, EventArgs.Empty);
            grid.CellBeginEdit += (s, e) => grid[e.ColumnIndex, e.RowIndex].Value = ActiveWorksheet[e.RowIndex, e.ColumnIndex].Formula ?? ActiveWorksheet[e.RowIndex, e.ColumnIndex].DisplayText;
            grid.CellEndEdit += (s, e) =>
            {
                var cell = ActiveWorksheet[e.RowIndex, e.ColumnIndex];
                var text = Convert.ToString(grid[e.ColumnIndex, e.RowIndex].Value);
                if (text.StartsWith("=")) cell.Formula = text; else cell.Value = text.Length == 0 ? null : text;
                CellEndEdit?.Invoke(this, new SpreadsheetCellValidatingEventArgs(cell));
                CellValueChanged?.Invoke(this, new SpreadsheetCellEventArgs(cell));
                ContentChanged?.Invoke(this, EventArgs.Empty);
                ShowSheet();
            };
            grid.CellMouseClick += (s, e) =>
            {
                if (e.Button != MouseButtons.Right || e.RowIndex < 0 || e.ColumnIndex < 0) return;
                grid.CurrentCell = grid[e.ColumnIndex, e.RowIndex];
                var menu = new ContextMenuStrip();
                PopupMenuShowing?.Invoke(this, new PopupMenuShowingEventArgs(SpreadsheetMenuType.Cell, menu));
                if (menu.Items.Count > 0) menu.Show(grid, grid.PointToClient(Cursor.Position));
            };
            ShowSheet();
        }

        public Workbook Document { get; } = new Workbook();
        /// <summary>
        /// Always the first worksheet; the library's ActiveWorksheet follows whichever sheet the
        /// user or code made active.
        /// </summary>
        public Worksheet ActiveWorksheet => Document.Worksheets[0];
        public SpreadsheetControlOptions Options { get; } = new SpreadsheetControlOptions();
        public Cell ActiveCell => ActiveWorksheet[grid.CurrentCell?.RowIndex ?? 0, grid.CurrentCell?.ColumnIndex ?? 0];

        public CellRange Selection
        {
            get
            {
                var cells = grid.SelectedCells.Cast<DataGridViewCell>().ToList();
                // Gives one rectangle bounding every selected cell, even for a scattered
                // selection, which the library's Selection keeps as separate areas.
                if (cells.Count == 0) return new CellRange(ActiveWorksheet, ActiveCell.RowIndex, ActiveCell.ColumnIndex, 1, 1);
                int top = cells.Min(c => c.RowIndex), left = cells.Min(c => c.ColumnIndex);
                return new CellRange(ActiveWorksheet, top, left, cells.Max(c => c.RowIndex) - top + 1, cells.Max(c => c.ColumnIndex) - left + 1);
            }
        }

        public event EventHandler SelectionChanged;
        public event EventHandler ContentChanged;
        public event PopupMenuShowingEventHandler PopupMenuShowing;
        public event EventHandler<SpreadsheetCellEventArgs> CellValueChanged;
        public event EventHandler<SpreadsheetCellValidatingEventArgs> CellEndEdit;

        public void LoadDocument(byte[] data, DocumentFormat format) { Document.LoadDocument(data, format); ShowSheet(); }
        public void LoadDocument(string fileName) { Document.LoadDocument(fileName); ShowSheet(); }
        public byte[] SaveDocument(DocumentFormat format) => Document.SaveDocument(format);

        /// <summary>Asks for a file and writes the workbook to it (formulas as their values if the export options say so).</summary>
        public void SaveDocumentAs()
        {
            // Offers only xlsx, where the library's dialog lists every format it can save.
            using (var dialog = new SaveFileDialog { Filter = "Excel Workbook (*.xlsx)|*.xlsx" })
                if (dialog.ShowDialog() == DialogResult.OK)
                    System.IO.File.WriteAllBytes(dialog.FileName, Document.SaveDocument(Options.Export.CustomFunctionExportMode == CustomFunctionExportMode.CopyCachedValuesAsConstant));
        }

        /// <summary>
        /// Does nothing here; the library's method unbinds that key combination from its command.
        /// </summary>
        public void RemoveShortcutKey(Keys key, Keys modifier) { }
        public void BeginUpdate() => updating++;
        public void EndUpdate() { if (--updating == 0) ShowSheet(); }
        public override void Refresh() { ShowSheet(); base.Refresh(); }

        void ShowSheet()
        {
            if (updating > 0) return;
            var sheet = ActiveWorksheet;
            // Column headings past Z read C26, C27 and so on, where the library goes on with AA,
            // AB.
            int columns = Math.Max(sheet.Columns.LastUsedIndex + 2, 8), rows = Math.Max(sheet.Rows.LastUsedIndex + 2, 20);
            // The grid grows and its cells are rewritten in place, so an edit ended by Enter can still move the current cell.
            for (int c = grid.Columns.Count; c < columns; c++) grid.Columns.Add("C" + c, c < 26 ? ((char)('A' + c)).ToString() : "C" + c);
            if (grid.Rows.Count < rows) grid.Rows.Add(rows - grid.Rows.Count);
            for (int r = 0; r < grid.Rows.Count; r++)
                for (int c = 0; c < grid.Columns.Count; c++) grid[c, r].Value = sheet[r, c].DisplayText;
        }
    }
}

namespace DevExpress.XtraSpreadsheet.Menu
{
    public class SpreadsheetMenuItem : ToolStripMenuItem
    {
        public SpreadsheetMenuItem(string caption) : base(caption) { }
    }
}

namespace DevExpress.XtraSpreadsheet.Export
{
    public enum CustomFunctionExportMode { EmbedFunctionToken, CopyCachedValuesAsConstant }
}
