/*
 * Checks UploadHelper.ProcessExcel end to end against temporary workbooks, called with either a
 * saved file path or a file name plus bytes. The tests expect a saved copy named by SavedFileName
 * that holds a "<sheet>_Report" sheet for each expense sheet and a "Complete Report" sheet, along
 * with exactly one Log*.html file in the folder. UploadPath and OnProgress are static, so each
 * test first sets UploadPath to its own new temp folder and only then calls GetInstance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ExpenseManager.UI.Process;
using NPOI.SS.UserModel;
using Xunit;

namespace ExpenseManager.Tests
{
    public class UploadHelperTests
    {
        [Fact]
        public void ProcessExcelWritesReportSheetsLogAndBorders()
        {
            var folder = TestWorkbook.NewFolder();
            // Jan includes a row with no date, an all-blank row and Rent twice. The expected Jan
            // report sums Rent as 500 + 100 = 600, sorts rows by particulars, writes a missing
            // amount as 0 and totals debits as 620.5.
            var workbook = TestWorkbook.Create(folder + "expenses.xls",
                ("Jan", new[]
                {
                    TestWorkbook.Header,
                    new object[] { new DateTime(2024, 1, 5), "Rent", 500, null },
                    new object[] { null, "Mum's gift", 20.5, null },
                    new object[] { null, null, null, null },
                    new object[] { new DateTime(2024, 1, 9), "Rent", 100, null },
                    new object[] { new DateTime(2024, 1, 31), "Salary", null, 1000 },
                }),
                ("Feb", new[]
                {
                    TestWorkbook.Header,
                    new object[] { new DateTime(2024, 2, 5), "Rent", 500, null },
                    new object[] { new DateTime(2024, 2, 7), "Food", 30, null },
                }));
            var progress = new List<string>();
            // Each entry records the sheet name and the percentage, for example "Jan$ 50" after
            // the first of the two sheets.
            UploadHelper.ProgressHandler onProgress = (sender, args) => progress.Add(args.CurrentSheetName + " " + args.CurrentPercentage);
            UploadHelper.UploadPath = folder;
            UploadHelper.OnProgress += onProgress;
            var uploadHelper = UploadHelper.GetInstance();
            try
            {
                uploadHelper.ProcessExcel(workbook);
            }
            finally
            {
                // The handler is detached in finally because the event is static and would
                // otherwise still fire during later tests.
                UploadHelper.OnProgress -= onProgress;
            }

            Assert.Equal(new[] { "Jan$ 50", "Feb$ 100" }, progress);
            var saved = TestWorkbook.Open(folder + uploadHelper.SavedFileName);
            Assert.Equal(new[] { "Particulars|Debit|Credit", "Mum's gift|20.5|0", "Rent|600|0", "Salary|0|1000", "Total|620.5|1000" },
                TestWorkbook.Rows(saved, "Jan_Report"));
            Assert.Equal(new[] { "Particulars|Debit|Credit", "Food|30|0", "Rent|500|0", "Total|530|0" },
                TestWorkbook.Rows(saved, "Feb_Report"));
            // Across both months Rent is 500 + 100 + 500 = 1100, and the total debit is 1100 +
            // 20.5 + 30 = 1150.5.
            Assert.Equal(new[] { "Particulars|Debit|Credit", "Food|30|0", "Mum's gift|20.5|0", "Rent|1100|0", "Salary|0|1000", "Total|1150.5|1000" },
                TestWorkbook.Rows(saved, "Complete Report"));
            // Row index 5 is Salary, the last used row of Jan, and cell 3 is its Credit column,
            // where a thin bottom border is expected.
            Assert.Equal(BorderStyle.Thin, saved.GetSheet("Jan").GetRow(5).GetCell(3).CellStyle.BorderBottom);
            var log = File.ReadAllText(Assert.Single(Directory.GetFiles(folder, "Log*.html")));
            // A1:D6 covers the header plus five rows, yet the expected Total Rows is 4, one fewer
            // than those five rows, matching the single all-blank row in Jan.
            Assert.Contains("<td>Jan$A1:D6</td></tr>\n<tr><td><b>Total Rows :</b> : </td><td>4</td>", log);
            Assert.Contains("<td>Feb$A1:D3</td></tr>\n<tr><td><b>Total Rows :</b> : </td><td>2</td>", log);
        }

        [Fact]
        public void ProcessExcelWithoutExpenseSheetWritesTotalAndLog()
        {
            var folder = TestWorkbook.NewFolder();
            var workbook = TestWorkbook.Create(folder + "names.xls",
                ("Names", new[] { new object[] { "Name", "Amount" }, new object[] { "Rent", 5 } }));
            // Here the folder is given without its trailing separator, while the first test
            // includes it.
            UploadHelper.UploadPath = Path.TrimEndingDirectorySeparator(folder);
            var uploadHelper = UploadHelper.GetInstance();

            uploadHelper.ProcessExcel(workbook);

            Assert.Equal(new[] { "Particulars|Debit|Credit", "Total|0|0" },
                TestWorkbook.Rows(TestWorkbook.Open(folder + uploadHelper.SavedFileName), "Complete Report"));
            Assert.Single(Directory.GetFiles(folder, "Log*.html"));
        }

        [Fact]
        public void ProcessExcelFromBytesSavesStampedCopyWithReports()
        {
            var folder = TestWorkbook.NewFolder();
            // The source file lives in a different temp folder, and only its bytes reach
            // ProcessExcel.
            var bytes = File.ReadAllBytes(TestWorkbook.Create(TestWorkbook.NewFolder() + "source.xls",
                ("Mar", new[] { TestWorkbook.Header, new object[] { new DateTime(2024, 3, 1), "Rent", 5, null } })));
            UploadHelper.UploadPath = Path.TrimEndingDirectorySeparator(folder);
            var uploadHelper = UploadHelper.GetInstance();

            uploadHelper.ProcessExcel("march.xls", bytes);

            // The saved copy's name is expected to begin with the stem of the name that was passed
            // in.
            Assert.StartsWith("march", uploadHelper.SavedFileName);
            Assert.Equal(new[] { "Particulars|Debit|Credit", "Rent|5|0", "Total|5|0" },
                TestWorkbook.Rows(TestWorkbook.Open(folder + uploadHelper.SavedFileName), "Mar_Report"));
            Assert.Single(Directory.GetFiles(folder, "Log*.html"));
        }
    }
}
