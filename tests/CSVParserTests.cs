/*
 * Checks CSVParser.IsValidCsv on three files: three rows of 47 tab-separated fields must pass,
 * while 10 fields and an empty file must fail.
 */
using System.IO;
using System.Linq;
using ExpenseManager.Upload;
using Xunit;

namespace ExpenseManager.Tests
{
    public class CSVParserTests
    {
        [Fact]
        public void IsValidCsvWants47Or48ColumnsAndARow()
        {
            // The file names are appended straight to this path, so it must end with a separator.
            var folder = TestWorkbook.NewFolder();
            File.WriteAllLines(folder + "export.txt", Enumerable.Repeat(string.Join("\t", Enumerable.Range(1, 47)), 3));
            File.WriteAllLines(folder + "short.txt", Enumerable.Repeat(string.Join("\t", Enumerable.Range(1, 10)), 3));
            File.WriteAllText(folder + "empty.txt", string.Empty);
            var parser = new CSVParser();

            Assert.True(parser.IsValidCsv(folder + "export.txt"));
            Assert.False(parser.IsValidCsv(folder + "short.txt"));
            Assert.False(parser.IsValidCsv(folder + "empty.txt"));
        }
    }
}
