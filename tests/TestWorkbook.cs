/*
 * Builds small .xls workbooks with NPOI's HSSF classes for the upload tests and reads saved
 * workbooks back as text. Create writes each sheet's rows cell by cell to a file and returns its
 * path. Open loads any workbook file, and Rows flattens one sheet into pipe-joined strings that
 * tests compare with expected lists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using NPOI.HSSF.UserModel;
using NPOI.SS.UserModel;

namespace ExpenseManager.Tests
{
    /// <summary>
    /// Makes the .xls workbooks the tests upload, and reads back what the upload wrote.
    /// </summary>
    internal static class TestWorkbook
    {
        /// <summary>
        /// Column titles that the tests put as the first row of each expense sheet.
        /// </summary>
        internal static readonly object[] Header = { "Date", "Particulars", "Debit", "Credit" };

        internal static string NewFolder()
        {
            var folder = Path.Combine(Path.GetTempPath(), "expense-tests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(folder);
            // The trailing separator lets callers append a file name by plain string
            // concatenation, as in folder + "expenses.xls".
            return folder + Path.DirectorySeparatorChar;
        }

        /// <summary>
        /// A sheet per (name, rows); a null value leaves its cell blank.
        /// </summary>
        internal static string Create(string path, params (string Name, object[][] Rows)[] sheets)
        {
            var workbook = new HSSFWorkbook();
            var dateStyle = workbook.CreateCellStyle();
            // Every DateTime cell shares this one style, so its cells show as yyyy-mm-dd dates
            // instead of bare serial numbers.
            dateStyle.DataFormat = workbook.CreateDataFormat().GetFormat("yyyy-mm-dd");
            foreach (var sheet in sheets)
            {
                var worksheet = workbook.CreateSheet(sheet.Name);
                for (var r = 0; r < sheet.Rows.Length; r++)
                {
                    var row = worksheet.CreateRow(r);
                    for (var c = 0; c < sheet.Rows[r].Length; c++)
                    {
                        var value = sheet.Rows[r][c];
                        if (value is string text)
                            row.CreateCell(c).SetCellValue(text);
                        else if (value is DateTime date)
                        {
                            row.CreateCell(c).SetCellValue(date);
                            // The style is set after the value because it is the style, not the
                            // value, that marks the number as a date.
                            row.GetCell(c).CellStyle = dateStyle;
                        }
                        else if (value != null)
                            row.CreateCell(c).SetCellValue(Convert.ToDouble(value));
                    }
                }
            }
            using (var stream = File.Create(path))
                workbook.Write(stream);
            return path;
        }

        internal static IWorkbook Open(string path)
        {
            // The stream is closed once the factory has read the workbook, so the file is not left
            // locked.
            using (var stream = File.OpenRead(path))
                return WorkbookFactory.Create(stream);
        }

        /// <summary>
        /// Each row of a sheet as its cells' text joined by '|'.
        /// </summary>
        internal static List<string> Rows(IWorkbook workbook, string sheet)
        {
            // Only rows and cells that exist are listed, so a cell left blank in Create adds no
            // part to its row's string.
            return workbook.GetSheet(sheet).Cast<IRow>()
                .Select(row => string.Join("|", row.Cells.Select(cell => cell.ToString()))).ToList();
        }
    }
}
