// Plain stand-in for Syncfusion XlsIO (Syncfusion.XlsIO): paid licence, not served here.
// A workbook keeps the text of its worksheets' cells; SaveAs hands them on to the Open XML SDK (DocumentFormat.OpenXml),
// which writes an Excel workbook (.xlsx): one worksheet of the same name each, text cells where they were set.
// AutofitColumns sizes columns, which the stand-in leaves to the spreadsheet: it changes nothing.
using System;
using System.Collections.Generic;
using System.Linq;
using DocumentFormat.OpenXml;
using DocumentFormat.OpenXml.Packaging;
using X = DocumentFormat.OpenXml.Spreadsheet;

namespace Syncfusion.XlsIO
{
    public interface IRange
    {
        string Text { get; set; }

        void AutofitColumns();
    }

    public interface IWorksheet
    {
        string Name { get; set; }

        IRanges Range { get; }
    }

    /// <summary>Cell access of a worksheet: by row and column (1-based) or by address ("A1").</summary>
    public interface IRanges
    {
        IRange this[int row, int column] { get; }

        IRange this[string address] { get; }
    }

    public interface IWorksheets
    {
        int Count { get; }

        IWorksheet this[int index] { get; }
    }

    public interface IWorkbook
    {
        IWorksheets Worksheets { get; }

        void SaveAs(string fileName);

        void Close();
    }

    public interface IWorkbooks
    {
        IWorkbook Create(int worksheetCount);
    }

    public interface IApplication
    {
        IWorkbooks Workbooks { get; }
    }

    public class ExcelEngine : IDisposable
    {
        private readonly Application excel = new Application();

        public IApplication Excel
        {
            get { return this.excel; }
        }

        public void Dispose()
        {
        }

        private sealed class Application : IApplication, IWorkbooks
        {
            public IWorkbooks Workbooks
            {
                get { return this; }
            }

            public IWorkbook Create(int worksheetCount)
            {
                return new Workbook(worksheetCount);
            }
        }

        private sealed class Workbook : IWorkbook, IWorksheets
        {
            private readonly List<Worksheet> sheets = new List<Worksheet>();

            public Workbook(int worksheetCount)
            {
                for (int i = 1; i <= worksheetCount; i++)
                {
                    this.sheets.Add(new Worksheet { Name = "Sheet" + i });
                }
            }

            public IWorksheets Worksheets
            {
                get { return this; }
            }

            public int Count
            {
                get { return this.sheets.Count; }
            }

            public IWorksheet this[int index]
            {
                get { return this.sheets[index]; }
            }

            public void SaveAs(string fileName)
            {
                using (SpreadsheetDocument document = SpreadsheetDocument.Create(fileName, SpreadsheetDocumentType.Workbook))
                {
                    WorkbookPart workbookPart = document.AddWorkbookPart();
                    workbookPart.Workbook = new X.Workbook();
                    X.Sheets sheets = workbookPart.Workbook.AppendChild(new X.Sheets());
                    uint sheetId = 1;
                    foreach (Worksheet sheet in this.sheets)
                    {
                        WorksheetPart worksheetPart = workbookPart.AddNewPart<WorksheetPart>();
                        worksheetPart.Worksheet = new X.Worksheet(sheet.ToSheetData());
                        sheets.Append(new X.Sheet { Id = workbookPart.GetIdOfPart(worksheetPart), SheetId = sheetId++, Name = sheet.Name });
                    }

                    workbookPart.Workbook.Save();
                }
            }

            public void Close()
            {
                this.sheets.Clear();
            }
        }

        private sealed class Worksheet : IWorksheet, IRanges
        {
            private readonly Dictionary<Tuple<int, int>, Cell> cells = new Dictionary<Tuple<int, int>, Cell>();

            public string Name { get; set; }

            public IRanges Range
            {
                get { return this; }
            }

            public IRange this[int row, int column]
            {
                get
                {
                    if (row < 1 || column < 1)
                    {
                        throw new ArgumentOutOfRangeException(row < 1 ? "row" : "column");
                    }

                    var key = Tuple.Create(row, column);
                    Cell cell;
                    if (!this.cells.TryGetValue(key, out cell))
                    {
                        cell = new Cell();
                        this.cells.Add(key, cell);
                    }

                    return cell;
                }
            }

            public IRange this[string address]
            {
                get
                {
                    int i = 0;
                    int column = 0;
                    while (i < address.Length && char.IsLetter(address[i]))
                    {
                        column = (column * 26) + (char.ToUpperInvariant(address[i]) - 'A' + 1);
                        i++;
                    }

                    return this[int.Parse(address.Substring(i)), column];
                }
            }

            /// <summary>The rows of the cells set, in order, each cell with its address ("B3") and its text.</summary>
            public X.SheetData ToSheetData()
            {
                var data = new X.SheetData();
                foreach (var row in this.cells.Where(c => !string.IsNullOrEmpty(c.Value.Text)).GroupBy(c => c.Key.Item1).OrderBy(r => r.Key))
                {
                    var line = new X.Row { RowIndex = (uint)row.Key };
                    foreach (var cell in row.OrderBy(c => c.Key.Item2))
                    {
                        line.Append(new X.Cell
                        {
                            CellReference = ColumnName(cell.Key.Item2) + row.Key,
                            DataType = X.CellValues.InlineString,
                            InlineString = new X.InlineString(new X.Text(cell.Value.Text))
                        });
                    }

                    data.Append(line);
                }

                return data;
            }

            private static string ColumnName(int column)
            {
                string name = string.Empty;
                for (; column > 0; column = (column - 1) / 26)
                {
                    name = (char)('A' + ((column - 1) % 26)) + name;
                }

                return name;
            }
        }

        private sealed class Cell : IRange
        {
            public string Text { get; set; }

            public void AutofitColumns()
            {
            }
        }
    }
}
