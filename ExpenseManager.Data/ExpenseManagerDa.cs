/*
 * Reads expense rows from an Excel sheet and writes grouped expense totals back to a workbook,
 * using ExcelDataReader to run SQL-like text against the file. Each public method opens its own
 * reader on the path given to the constructor and closes it in a finally block, so calls share no
 * open connection. CreateExcelTable defines a sheet from the shape of a GroupExpense, and Insert
 * issues one statement per grouped expense.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using ExpenseManager.Business;
using ExpenseManager.CommonUtils;
using ExpenseManager.ExcelProcessor;

namespace ExpenseManager.Data
{
    public class ExpenseManagerDa
    {
        private readonly string _filePath;
        public ExpenseManagerDa(string filePath)
        {
            _filePath = filePath;
        }

        public UploadResult ReadFromXl(string sheetName)
        {
            var reader = new ExcelDataReader(_filePath, true);
            // Square brackets are stripped so the name cannot end the bracketed identifier early,
            // and a null name becomes empty; for example "Jan]x" is queried as [Janx].
            var safeSheetName = (sheetName ?? string.Empty).Replace("[", string.Empty).Replace("]", string.Empty);
            var xldReader = reader.ReadXl("select * from [" + safeSheetName + "]");
            var expenseList = new List<Expense>();
            var uploadResult = new UploadResult
                                   {
                                       UploadStartTime = DateTime.Now,
                                       SheetName = sheetName,
                                       FileType = "Expense",
                                   };

            int extractedRowCount=0;
            int blankRowCount = 0;
            try
            {
                while (xldReader.Read())
                {
                    // A row is loaded only when its second column (index 1) has text; other rows
                    // are counted as blank and skipped, so TotalRowCount equals the number of
                    // loaded records.
                    if (!string.IsNullOrEmpty(Convert.ToString(xldReader[1])))
                    {
                        extractedRowCount++;
                        expenseList.Add(DataLoader<Expense>.LoadRecord(xldReader));
                    }
                    else
                    {
                        blankRowCount++;
                    }
                }
            }
            finally
            {
                reader.Close();
            }
            // The result is filled only after the reader closes; if reading throws, the exception
            // propagates and no result is returned.
            uploadResult.UploadData = expenseList;
            uploadResult.TotalRowCount = extractedRowCount;
            uploadResult.UploadEndTime = DateTime.Now;
            return uploadResult;
        }

        public void CreateExcelTable(String sheetName)
        {
            var reader = new ExcelDataReader(_filePath, true);
            var expense = new GroupExpense();
            // The query text is built from an empty GroupExpense and the sheet name.
            var query = CommonUtil.CreateQuery(expense, sheetName);
            try
            {
                reader.ExecuteNonQuery(query, sheetName);
            }
            finally
            {
                reader.Close();
            }
        }

        public void Insert(IList<GroupExpense> expenses, String sheetName)
        {
            var expense = new GroupExpense();
            // The query is a format string built once; each expense's particulars and sums are
            // filled into it, so an empty list writes nothing.
            var query = CommonUtil.InsertQuery(expense, sheetName);
            var reader = new ExcelDataReader(_filePath, true);
            try
            {
                foreach (var exp in expenses)
                {
                    reader.ExecuteNonQuery(string.Format(query,
                                                         exp.Particulars.PrepareForExcel(),
                                                         exp.DebitSum.ToDecimalExcel(),
                                                         exp.CreditSum.ToDecimalExcel()), "Report");
                }
            }
            finally
            {
                reader.Close();
            }
            reader = null;
        }
    }
}
