/*
 * Turns parsed expense rows into summary sheets in the workbook. Blank dates are filled forward,
 * rows are summed per category, and a Total row is appended. The result is then written to a new
 * table in the workbook. CreateTable must run before Insert, because Insert writes into the sheet
 * that CreateTable made. The class keeps no fields, and each file operation opens its own
 * data-access object on the path.
 */
using System;
using ExpenseManager.Business;
using System.Collections.Generic;
using System.Linq;
using ExpenseManager.Data;
using ExpenseManager.ExcelProcessor;
namespace ExpenseManager.UI.Process
{
    public static class ExpenseProcesHelper
    {

        public static void GenerateGroupedReport(string filePath, IList<Expense> expenses, ExcelInfo eInfo)
       {
            // Dates are filled in place on the caller's Expense objects, so the upload's own
            // records change too.
            FillDate(expenses);
            var groupedReport = GroupByCategory(expenses);
            
            // The total is summed before it is appended, so it does not count itself; groups with
            // debits 10 and 25 give a Total debit of 35.
            var total = new GroupExpense { Particulars = "Total",
                CreditSum = groupedReport.Sum(x => x.CreditSum),
                DebitSum = groupedReport.Sum(x => x.DebitSum)
            };
            groupedReport.Add(total);

            CreateTable(filePath, eInfo.ReportSheetName);
            Insert(filePath,groupedReport, eInfo.ReportSheetName);
            
        }

        public static void GenerateCompleteReport(string filePath, IList<Expense> expenses, ExcelInfo eInfo)
        {
            FillDate(expenses);
            var groupedReport = GroupByCategory(expenses);

            var total = new GroupExpense
            {
                Particulars = "Total",
                CreditSum = groupedReport.Sum(x => x.CreditSum),
                DebitSum = groupedReport.Sum(x => x.DebitSum)
            };
            groupedReport.Add(total);

            // Uses a fixed sheet name and never reads eInfo, so a null eInfo passes through
            // harmlessly.
            CreateTable(filePath, "Complete Report");
            Insert(filePath, groupedReport, "Complete Report");

        }

        // rows with a blank date take the date of the previous row
        private static void FillDate(IList<Expense> expenses)
        {
            // Leading blank rows stay empty because nothing precedes them; dates "", "01", " ",
            // "02" become "", "01", "01", "02".
            var tempDate = string.Empty;
            foreach (Expense expense in expenses)
            {
                if (expense.Date.Trim() != string.Empty)
                {
                    tempDate = expense.Date;
                }
                expense.Date = tempDate;
            }
            
        }
        public static UploadResult GetExpenses(string filePath, string sheetName)
        {
            ExpenseManagerDa da = new ExpenseManagerDa(filePath);
            return da.ReadFromXl(sheetName);

        }
        

        /// <summary>
        /// Rows group on the exact Particulars text, so names that differ in case or spacing become
        /// separate rows.
        /// </summary>
        public static IList<GroupExpense> GroupByCategory(IList<Expense> expenses)
        {
            IEnumerable<GroupExpense> result = from e in expenses
                                               group e by e.Particulars into g
                                               select new GroupExpense { Particulars = g.Key, DebitSum = g.Sum(a => a.Debit), CreditSum = g.Sum(a => a.Credit) };

            return result.OrderBy(x=>x.Particulars).ToList();
        }

        public static void CreateTable(string filePath, string sheetname)
        {
            ExpenseManagerDa da = new ExpenseManagerDa(filePath);
            da.CreateExcelTable(sheetname);
        }
        public static void Insert(string filePath, IList<GroupExpense> expenses, string sheetname)
        {
            ExpenseManagerDa da = new ExpenseManagerDa(filePath);
            da.Insert(expenses,sheetname);
        }

        /// <summary>
        /// Puts the date text in Particulars so the same row shape and Insert can be reused; dates
        /// sort as strings, so "10/01" comes before "2/01".
        /// </summary>
        public static IList<GroupExpense> GroupByDate(IList<Expense> expenses)
        {
            IEnumerable<GroupExpense> result = from e in expenses
                                               group e by e.Date into g
                                               select new GroupExpense { Particulars = g.Key, DebitSum = g.Sum(a => a.Debit), CreditSum = g.Sum(a => a.Credit) };

            return result.OrderBy(x => x.Particulars).ToList();
        }

        public static void DrawBorder(string filename)
        {
            ExcelBorder excelBorder = new ExcelBorder();
            excelBorder.DrawBorder(filename);
        }

    }
}
