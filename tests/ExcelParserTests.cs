/*
 * Checks that ExcelParser.GetExcelInfo keeps only the sheet whose header reads Date, Particulars,
 * Debit, Credit despite stray dots and line breaks, and that has rows under it.
 */
using ExpenseManager.ExcelProcessor;
using Xunit;

namespace ExpenseManager.Tests
{
    public class ExcelParserTests
    {
        [Fact]
        public void GetExcelInfoKeepsSheetsWithExpenseHeaderAndRows()
        {
            var workbook = TestWorkbook.Create(TestWorkbook.NewFolder() + "sheets.xls",
                ("Dotted", new[] { new object[] { "Date.", "Particulars", "Debit.", "Credit\n" }, new object[] { null, "Rent", 5, null } }),
                ("HeaderOnly", new[] { TestWorkbook.Header }),
                ("Other", new[] { new object[] { "Name", "Amount" }, new object[] { "Rent", 5 } }));

            var info = Assert.Single(new ExcelParser(workbook).GetExcelInfo());

            Assert.Equal("Dotted$", info.SheetName);
            // Count is the lone Rent row; the header is not counted.
            Assert.Equal(1, info.Count);
            Assert.Equal(ExcelFormat.ExpenseFormat, info.ExcelFormat);
        }
    }
}
