/*
 * Runs ExpenseProcesHelper over small Jan sheets: reading expenses, the grouped report that fills
 * blank dates, making a report table, and grouping debits by date.
 */
using System;
using System.Linq;
using ExpenseManager.ExcelProcessor;
using ExpenseManager.UI.Process;
using Xunit;

namespace ExpenseManager.Tests
{
    public class ExpenseProcesHelperTests
    {
        [Fact]
        public void GroupedReportSkipsBlankParticularsFillsDatesAndMayBeMadeTwice()
        {
            var workbook = TestWorkbook.Create(TestWorkbook.NewFolder() + "jan.xls", ("Jan", new[]
            {
                TestWorkbook.Header,
                new object[] { new DateTime(2024, 1, 5), "Rent", 500, null },
                new object[] { new DateTime(2024, 1, 6), null, 7, null },
                new object[] { null, "Food", 20, null },
            }));
            var expenses = ExpenseProcesHelper.GetExpenses(workbook, "Jan$").UploadData;
            // The row with a date but no Particulars is dropped; Food, which has no date, is kept.
            Assert.Equal(new[] { "Rent", "Food" }, expenses.Select(e => e.Particulars));

            ExpenseProcesHelper.GenerateGroupedReport(workbook, expenses, new ExcelInfo { SheetName = "Jan$" });
            // The report changes the list it is given: Food's blank date now equals Rent's.
            Assert.Equal(expenses[0].Date, expenses[1].Date);
            Assert.NotEqual(string.Empty, expenses[1].Date);

            ExpenseProcesHelper.CreateTable(workbook, "Jan_Report");
            Assert.Equal("Particulars|Debit|Credit", TestWorkbook.Rows(TestWorkbook.Open(workbook), "Jan_Report")[0]);
        }

        [Fact]
        public void GroupByDateSumsOneSheetsExpensesPerDate()
        {
            var expenses = ExpenseProcesHelper.GetExpenses(ExcelDataReaderTests.CreateJan(), "Jan$").UploadData;

            var byDate = ExpenseProcesHelper.GroupByDate(expenses);

            // With Debit 1 to 12 in threes, the sums are 1+2+3 = 6, 4+5+6 = 15, 7+8+9 = 24 and
            // 10+11+12 = 33.
            Assert.Equal(new[] { 6m, 15m, 24m, 33m }, byDate.Select(d => d.DebitSum));
            Assert.Equal(expenses.Select(e => e.Date).Distinct(), byDate.Select(d => d.Particulars));
        }
    }
}
