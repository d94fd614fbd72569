/*
 * Builds a one-sheet workbook and checks ExcelDataReader's preview calls (sheets, columns, header
 * line, first ten rows) and ReadXl over column ranges, also after the header row is moved.
 */
using System;
using System.Linq;
using ExpenseManager.ExcelProcessor;
using Xunit;

namespace ExpenseManager.Tests
{
    public class ExcelDataReaderTests
    {
        /// <summary>
        /// A sheet Jan of twelve expenses, three on each of four dates, with Debit 1 to 12.
        /// </summary>
        internal static string CreateJan()
        {
            // i / 3 is integer division, so i = 0 to 2 fall on January 1, 3 to 5 on January 2,
            // through January 4.
            var rows = Enumerable.Range(0, 12)
                .Select(i => new object[] { new DateTime(2024, 1, 1 + i / 3), "Item" + i, i + 1, null });
            return TestWorkbook.Create(TestWorkbook.NewFolder() + "jan.xls", ("Jan", new[] { TestWorkbook.Header }.Concat(rows).ToArray()));
        }

        [Fact]
        public void PreviewReadsSheetsColumnsRowsAndColumnRange()
        {
            var reader = new ExcelDataReader(CreateJan());

            Assert.Equal(new[] { "Jan$" }, reader.GetExcelSheets());
            Assert.Equal(new[] { "Date", "Particulars", "Debit", "Credit" }, reader.GetColumns("Jan$"));
            Assert.Equal(new[] { "Date,Particulars,Debit,Credit," }, reader.GetHeader("Jan$"));
            var firstRows = reader.GetFirstTenRows("Jan$");
            Assert.Equal(10, firstRows.Count);
            Assert.All(firstRows, row => Assert.EndsWith(",", row));
            // Row index 9 is i = 9: Item9, Debit 10, an empty Credit, then the trailing comma.
            Assert.EndsWith(",Item9,10,,", firstRows[9]);

            var columns = reader.ReadXl("A", "B", null);
            var particulars = 0;
            while (columns.Read())
                Assert.Equal("Item" + particulars++, columns[1]);
            Assert.Equal(2, columns.FieldCount);
            Assert.Equal(12, particulars);

            reader.HeaderRowNumber = 2;
            var fromRowTwo = reader.ReadXl("B", "B", null);
            Assert.True(fromRowTwo.Read());
            // With the second sheet row as header, the column is named Item0 and the first record
            // holds Item1.
            Assert.Equal("Item1", fromRowTwo["Item0"]);
            reader.Close();
        }
    }
}
