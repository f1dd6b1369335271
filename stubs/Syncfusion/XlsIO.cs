// Plain stand-in for Syncfusion XlsIO (Syncfusion.XlsIO): paid licence, not served here.
// A workbook keeps the text of its worksheets' cells; SaveAs writes them to the file as CSV text (one block of
// rows a worksheet, headed by the worksheet name when there are several). No real Excel workbook is written.
// AutofitColumns only sizes columns, which a text file has not: it changes nothing.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;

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
                var text = new StringBuilder();
                foreach (Worksheet sheet in this.sheets)
                {
                    if (this.sheets.Count > 1)
                    {
                        text.AppendLine(Quote(sheet.Name));
                    }

                    sheet.WriteCsv(text);
                }

                File.WriteAllText(fileName, text.ToString(), Encoding.UTF8);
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

            public void WriteCsv(StringBuilder text)
            {
                var filled = this.cells.Where(c => !string.IsNullOrEmpty(c.Value.Text)).Select(c => c.Key).ToList();
                if (filled.Count == 0)
                {
                    return;
                }

                int rows = filled.Max(k => k.Item1);
                int columns = filled.Max(k => k.Item2);
                for (int row = 1; row <= rows; row++)
                {
                    var line = new string[columns];
                    for (int column = 1; column <= columns; column++)
                    {
                        Cell cell;
                        line[column - 1] = this.cells.TryGetValue(Tuple.Create(row, column), out cell) ? Quote(cell.Text) : string.Empty;
                    }

                    text.AppendLine(string.Join(",", line));
                }
            }
        }

        private sealed class Cell : IRange
        {
            public string Text { get; set; }

            public void AutofitColumns()
            {
            }
        }

        private static string Quote(string value)
        {
            if (string.IsNullOrEmpty(value))
            {
                return string.Empty;
            }

            return value.IndexOfAny(new[] { ',', '"', '\r', '\n' }) < 0 ? value : "\"" + value.Replace("\"", "\"\"") + "\"";
        }
    }
}
