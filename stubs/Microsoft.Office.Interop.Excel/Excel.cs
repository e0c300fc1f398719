// Stand-in for Microsoft.Office.Interop.Excel: the members frmEntryMouMap101 calls, handing on to NPOI
// (HSSF for the .xls it writes; NPOI's WorkbookFactory for the .xls/.xlsx it reads). No Excel runs.
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace Microsoft.Office.Interop.Excel
{
    public enum XlFileFormat { xlExcel8 = 56 }

    public enum XlSaveAsAccessMode { xlNoChange = 1 }

    public class Application
    {
        public bool Visible { get; set; }
        public bool DisplayAlerts { get; set; }
        public Workbooks Workbooks { get; } = new Workbooks();
        /// <summary>
        /// Does nothing; the real Quit ends the Excel process, and here there is no process to end.
        /// </summary>
        public void Quit() { }
    }

    public class Workbooks
    {
        // A new workbook with one empty sheet.
        public Workbook Add(object Template)
        {
            IWorkbook book = new HSSFWorkbook();
            book.CreateSheet("Sheet1");
            return new Workbook(book);
        }

        public Workbook Open(string Filename)
        {
            using (FileStream file = File.OpenRead(Filename))
                return new Workbook(WorkbookFactory.Create(file));
        }
    }

    public interface _Workbook
    {
        void SaveAs(string Filename, XlFileFormat FileFormat, XlSaveAsAccessMode AccessMode);
        void Close();
    }

    public class Workbook : _Workbook
    {
        private readonly IWorkbook book;

        internal Workbook(IWorkbook book) { this.book = book; }

        public object ActiveSheet => new Worksheet(book.GetSheetAt(book.ActiveSheetIndex));

        public Sheets Sheets => new Sheets(book);

        // xlExcel8 is the .xls (BIFF8) format, which HSSF writes.
        public void SaveAs(string Filename, XlFileFormat FileFormat, XlSaveAsAccessMode AccessMode)
        {
            // FileFormat and AccessMode are ignored and the workbook is written in the form NPOI
            // holds it, so a workbook opened from .xlsx is saved as .xlsx content even under an
            // .xls name, where Excel would convert it to .xls.
            using (FileStream file = File.Create(Filename))
                book.Write(file);
        }

        public void Close() { book.Close(); }
    }

    public class Sheets
    {
        private readonly IWorkbook book;

        internal Sheets(IWorkbook book) { this.book = book; }

        // 1-based, as in Excel.
        public Worksheet this[int Index] => new Worksheet(book.GetSheetAt(Index - 1));
    }

    public interface _Worksheet
    {
        string Name { get; set; }
        Range Cells { get; }
        Range UsedRange { get; }
    }

    public class Worksheet : _Worksheet
    {
        private readonly ISheet sheet;

        internal Worksheet(ISheet sheet) { this.sheet = sheet; }

        public string Name
        {
            get { return sheet.SheetName; }
            set { sheet.Workbook.SetSheetName(sheet.Workbook.GetSheetIndex(sheet), value); }
        }

        public Range Cells => new Range(sheet, 0, 0, 65536, 256);

        // From the first to the last row and column holding cells (A1 alone when the sheet is empty).
        public Range UsedRange
        {
            get
            {
                int firstCol = int.MaxValue, endCol = 0, rows = 0;
                foreach (IRow row in sheet)
                {
                    rows++;
                    if (row.FirstCellNum < 0) continue;
                    if (row.FirstCellNum < firstCol) firstCol = row.FirstCellNum;
                    if (row.LastCellNum > endCol) endCol = row.LastCellNum;
                }
                if (rows == 0 || endCol == 0) return new Range(sheet, 0, 0, 1, 1);
                return new Range(sheet, sheet.FirstRowNum, firstCol, sheet.LastRowNum - sheet.FirstRowNum + 1, endCol - firstCol);
            }
        }
    }

    public class Range
    {
        private readonly ISheet sheet;
        private readonly int top, left, rows, cols;
        private object value;

        internal Range(ISheet sheet, int top, int left, int rows, int cols)
        {
            this.sheet = sheet; this.top = top; this.left = left; this.rows = rows; this.cols = cols;
        }

        // A value on its way into a cell: `Cells[r, c] = "text"`.
        public static implicit operator Range(string text)
        {
            return new Range(null, 0, 0, 1, 1) { value = text };
        }

        // 1-based, relative to the range's first cell.
        public Range this[int RowIndex, int ColumnIndex]
        {
            get { return new Range(sheet, top + RowIndex - 1, left + ColumnIndex - 1, 1, 1); }
            set { this[RowIndex, ColumnIndex].Value2 = value.Value2; }
        }

        public Range Cells => this;

        public Range Rows => new Range(sheet, top, left, rows, 1);

        public int Count => rows * cols;

        // The first cell's value: double, string, bool, or null when empty.
        public object Value2
        {
            get
            {
                if (sheet == null) return value;
                ICell cell = sheet.GetRow(top)?.GetCell(left);
                if (cell == null) return null;
                CellType type = cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
                switch (type)
                {
                    case CellType.Numeric: return cell.NumericCellValue;
                    case CellType.String: return cell.StringCellValue;
                    case CellType.Boolean: return cell.BooleanCellValue;
                    default: return null;
                }
            }
            set
            {
                IRow row = sheet.GetRow(top) ?? sheet.CreateRow(top);
                ICell cell = row.GetCell(left) ?? row.CreateCell(left);
                // Every non-null value is stored as text through ToString, so a number written
                // here reads back as a string; Excel stores a number assigned to Value2 as a
                // number.
                if (value == null) cell.SetCellType(CellType.Blank);
                else cell.SetCellValue(value.ToString());
            }
        }
    }
}
