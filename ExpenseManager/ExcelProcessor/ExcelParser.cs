/*
 * Finds the sheets of an .xls file that hold data under a recognized header. GetExcelInfo opens
 * one ExcelDataReader and keeps each sheet whose count query returns more than zero. It then
 * compares that sheet's header text against each column signature in ExcelColumns. A match records
 * the file name, header row and format, and only matched sheets are returned. The reader is closed
 * even when a step throws.
 */
using System;
using System.Collections.Generic;
using System.Data;

namespace ExpenseManager.ExcelProcessor
{
    public class ExcelParser
    {
        /// <summary>
        /// The sheet name is put inside the brackets, so this gives, for example, select count(*)
        /// from [Sheet1$].
        /// </summary>
        private const string CountQuery = "select count(*) from [{0}]";
        private readonly string _fileName;

        public ExcelParser(string fileName)
        {
            _fileName = fileName;
        }

        public List<ExcelInfo> GetExcelInfo()
        {
            var excelReader = new ExcelDataReader(_fileName);
            List<ExcelInfo> excelInfoList;
            try
            {
                excelInfoList = getSheetsWithRecords(excelReader);
                foreach (var eInfo in excelInfoList)
                {
                    // GetHeader yields a single string, so the inner loop runs once and HeaderRow
                    // is always 1 when a match is found.
                    var firstRow = excelReader.GetHeader(eInfo.SheetName);
                    foreach (var cinfo in ExcelColumns.GetExcelColumns())
                    {
                        var header = cinfo.Key;
                        var rowCount = 1;
                        foreach (var strVal in firstRow)
                        {

                            // The signature must appear as one contiguous piece, so
                            // "Date,Particulars,Debit,Credit,Balance," matches, but the same
                            // columns in another order do not.
                            if (RemoveFormatting(strVal).ToLower()
                                .IndexOf(RemoveFormatting(header).ToLower(), StringComparison.Ordinal) != -1)
                            {
                                eInfo.FileName = _fileName;
                                eInfo.HeaderRow = rowCount;
                                eInfo.ExcelFormat = cinfo.Value;
                                eInfo.IsValid = true;
                            }
                            rowCount++;
                        }
                    }
                }
            }
            finally
            {
                excelReader.Close();
            }
            // Sheets that hold records but have no matching header are dropped here.
            return excelInfoList.FindAll(eInfo => eInfo.IsValid);
        }

        /// <summary>
        /// For example "Sr.\nNo#" becomes "SrNo"; only leading and trailing whitespace is trimmed.
        /// </summary>
        private static string RemoveFormatting(string input)
        {
            return input.Replace("\n", string.Empty)
                .Replace("\r", string.Empty)
                .Replace("#", string.Empty)
                .Replace(".", string.Empty)
                .Trim();
        }


        /// <summary>
        /// Lists sheets whose row count query, which leaves out the header row, returns at least
        /// one, so a sheet holding only a header row or nothing is skipped.
        /// </summary>
        private List<ExcelInfo> getSheetsWithRecords(ExcelDataReader excelReader)
        {
            var exInfoList = new List<ExcelInfo>();

            foreach (string sheet in excelReader.GetExcelSheets())
            {
                // The sheet name is already in the text, so the @SheetName and {0} steps in ReadXl
                // leave the query unchanged.
                var countReader = excelReader.ReadXl(string.Format(CountQuery, sheet));
                if (countReader != null && countReader.FieldCount > 0 && countReader.Read())
                {
                    var count = Convert.ToInt32(countReader[0]);
                    if (count > 0)
                    {
                        var exInfo = new ExcelInfo { SheetName = sheet, Count = count };
                        exInfoList.Add(exInfo);
                    }
                }
                if (countReader != null) countReader.Close();
            }
            return exInfoList;
        }
    }

    internal class ExcelColumns
    {
        /// <summary>
        /// Maps each header signature, a comma-joined list of column names, to the format it
        /// identifies.
        /// </summary>
        internal static IDictionary<string, ExcelFormat> GetExcelColumns()
        {
            return new Dictionary<string, ExcelFormat>
            {
                {"Date,Particulars,Debit,Credit", ExcelFormat.ExpenseFormat}
            };
        }

        /// <summary>
        /// AppSettingsReader.GetValue throws when the key is absent, and that exception reaches the
        /// caller.
        /// </summary>
        public static string GetAppSetting(string key)
        {
            try
            {
                var appsettingReader = new System.Configuration.AppSettingsReader();
                return (string)appsettingReader.GetValue(key, typeof(string));
            }
            catch (Exception appsettingEx)
            {
                throw appsettingEx;
            }
        }

    }
}
