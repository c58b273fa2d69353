// Stand-in for Aspose.Cells (a paid library, not to be had here): only the members that
// ReportWeb_MVC's ExportExcel calls, in the old API it was written for (Styles.Add, settable
// Cell.Style). Workbooks are real Excel 97-2003 (.xls, BIFF8) files written through NPOI's HSSF.
using System;
using System.Collections.Generic;
using System.IO;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace Aspose.Cells
{
    public enum TextAlignmentType
    {
        General,
        Left,
        Center,
        Right
    }

    public enum BackgroundType
    {
        None,
        Solid
    }

    /// <summary>A workbook; a new one holds one empty sheet, "Sheet1".</summary>
    public class Workbook
    {
        internal readonly HSSFWorkbook Book = new HSSFWorkbook();

        public Workbook()
        {
            Styles = new StyleCollection(this);
            Worksheets = new WorksheetCollection(this);
            Worksheets.Add("Sheet1");
        }

        public StyleCollection Styles { get; private set; }

        public WorksheetCollection Worksheets { get; private set; }

        /// <summary>Writes the workbook as an .xls file.</summary>
        public void Save(string fileName)
        {
            using (FileStream stream = File.Create(fileName))
            {
                Book.Write(stream);
            }
        }
    }

    public class StyleCollection
    {
        private readonly Workbook workbook;
        private readonly List<Style> styles = new List<Style>();

        internal StyleCollection(Workbook workbook)
        {
            this.workbook = workbook;
        }

        /// <summary>Adds a style and returns its index.</summary>
        public int Add()
        {
            styles.Add(new Style(workbook.Book));
            return styles.Count - 1;
        }

        public Style this[int index]
        {
            get { return styles[index]; }
        }
    }

    /// <summary>A cell style; each setting goes straight to its HSSF cell style.</summary>
    public class Style
    {
        private readonly HSSFWorkbook book;
        private TextAlignmentType alignment;
        private System.Drawing.Color foregroundColor;
        private BackgroundType pattern;

        internal readonly ICellStyle CellStyle;

        internal Style(HSSFWorkbook book)
        {
            this.book = book;
            CellStyle = book.CreateCellStyle();
            IFont font = book.CreateFont();
            CellStyle.SetFont(font);
            Font = new Font(font);
        }

        public Font Font { get; private set; }

        public TextAlignmentType HorizontalAlignment
        {
            get { return alignment; }
            set
            {
                alignment = value;
                CellStyle.Alignment = value == TextAlignmentType.Center ? NPOI.SS.UserModel.HorizontalAlignment.Center
                    : value == TextAlignmentType.Left ? NPOI.SS.UserModel.HorizontalAlignment.Left
                    : value == TextAlignmentType.Right ? NPOI.SS.UserModel.HorizontalAlignment.Right
                    : NPOI.SS.UserModel.HorizontalAlignment.General;
            }
        }

        /// <summary>Fill colour: the nearest colour of the .xls palette.</summary>
        public System.Drawing.Color ForegroundColor
        {
            get { return foregroundColor; }
            set
            {
                foregroundColor = value;
                NPOI.HSSF.Util.HSSFColor color = book.GetCustomPalette().FindSimilarColor(value.R, value.G, value.B);
                CellStyle.FillForegroundColor = color.Indexed;
            }
        }

        public BackgroundType Pattern
        {
            get { return pattern; }
            set
            {
                pattern = value;
                CellStyle.FillPattern = value == BackgroundType.Solid ? FillPattern.SolidForeground : FillPattern.NoFill;
            }
        }
    }

    public class Font
    {
        private readonly IFont font;

        internal Font(IFont font)
        {
            this.font = font;
        }

        public bool IsBold
        {
            get { return font.IsBold; }
            set { font.IsBold = value; }
        }
    }

    public class WorksheetCollection
    {
        private readonly Workbook workbook;
        private readonly List<Worksheet> sheets = new List<Worksheet>();

        internal WorksheetCollection(Workbook workbook)
        {
            this.workbook = workbook;
        }

        public Worksheet this[int index]
        {
            get { return sheets[index]; }
        }

        /// <summary>The sheet of that name, or null.</summary>
        public Worksheet this[string name]
        {
            get { return sheets.Find(s => s.Sheet.SheetName == name); }
        }

        /// <summary>Adds a sheet of that name and returns its index.</summary>
        public int Add(string name)
        {
            sheets.Add(new Worksheet(workbook.Book.CreateSheet(name)));
            return sheets.Count - 1;
        }

        /// <summary>Removes every sheet.</summary>
        public void Clear()
        {
            while (workbook.Book.NumberOfSheets > 0)
            {
                workbook.Book.RemoveSheetAt(0);
            }
            sheets.Clear();
        }
    }

    public class Worksheet
    {
        internal readonly ISheet Sheet;

        internal Worksheet(ISheet sheet)
        {
            Sheet = sheet;
            Cells = new Cells(sheet);
        }

        public Cells Cells { get; private set; }

        /// <summary>Sets the column's width to fit the text of rows firstRow..lastRow.</summary>
        public void AutoFitColumn(int column, int firstRow, int lastRow)
        {
            // The width of "0" in the workbook's default font, as NPOI's own GetColumnWidth measures it.
            IFont defaultFont = Sheet.Workbook.GetFontAt(0);
            int charWidth;
            using (System.Drawing.Font font = new System.Drawing.Font(defaultFont.FontName, (float)defaultFont.FontHeightInPoints))
            using (System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(1, 1))
            using (System.Drawing.Graphics graphics = System.Drawing.Graphics.FromImage(bitmap))
            {
                graphics.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                charWidth = (int)graphics.MeasureString("0", font, int.MaxValue).Width;
            }
            DataFormatter formatter = new DataFormatter();
            double width = -1;
            for (int i = firstRow; i <= Math.Min(lastRow, Sheet.LastRowNum); i++)
            {
                IRow row = Sheet.GetRow(i);
                ICell cell = row == null ? null : row.GetCell(column);
                if (cell != null)
                {
                    width = Math.Max(width, SheetUtil.GetCellWidth(cell, charWidth, formatter, false));
                }
            }
            if (width > 0)
            {
                Sheet.SetColumnWidth(column, (int)Math.Min(255 * 256, width * 256));
            }
        }

        /// <summary>Freezes the rows above row and the columns left of column.</summary>
        public void FreezePanes(int row, int column, int freezedRows, int freezedColumns)
        {
            // This stub ignores freezedRows and freezedColumns, so both the split and the first
            // scrolled row and column sit at (row, column). In Aspose.Cells, those two arguments
            // set how many rows and columns stay visible in the frozen panes.
            Sheet.CreateFreezePane(column, row, column, row);
        }
    }

    public class Cells
    {
        private readonly ISheet sheet;
        private readonly Dictionary<long, Cell> cells = new Dictionary<long, Cell>();

        internal Cells(ISheet sheet)
        {
            this.sheet = sheet;
        }

        public Cell this[int row, int column]
        {
            get
            {
                long key = ((long)row << 16) | (uint)column;
                Cell cell;
                if (!cells.TryGetValue(key, out cell))
                {
                    IRow sheetRow = sheet.GetRow(row) ?? sheet.CreateRow(row);
                    cell = new Cell(sheetRow.GetCell(column) ?? sheetRow.CreateCell(column));
                    cells[key] = cell;
                }
                return cell;
            }
        }

        /// <summary>Merges totalRows x totalColumns cells from (firstRow, firstColumn).</summary>
        public void Merge(int firstRow, int firstColumn, int totalRows, int totalColumns)
        {
            if (totalRows * totalColumns > 1)
            {
                sheet.AddMergedRegion(new CellRangeAddress(firstRow, firstRow + totalRows - 1, firstColumn, firstColumn + totalColumns - 1));
            }
        }
    }

    public class Cell
    {
        private readonly ICell cell;
        private Style style;

        internal Cell(ICell cell)
        {
            this.cell = cell;
        }

        public void PutValue(string value)
        {
            cell.SetCellValue(value);
        }

        public Style Style
        {
            get { return style; }
            set
            {
                style = value;
                cell.CellStyle = value.CellStyle;
            }
        }
    }
}
