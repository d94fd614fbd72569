/*
 * Selects the record reader for a worksheet's ExcelFormat; callers read records through the
 * returned IExcelFactory.
 */
using ExpenseManager.ExcelProcessor;

namespace ExpenseManager.UI.Process
{
    public class ExcelBaseBO
    {
        /// <summary>
        /// Returns null for any format other than Expense.
        /// </summary>
        public static IExcelFactory GetInstance(ExcelFormat excelFormat)
        {
            IExcelFactory instance = null;
            switch (excelFormat)
            {
                case ExcelFormat.ExpenseFormat:
                    // Each call builds a new reader, so no state is shared between sheets.
                    instance = new ExpenseExcelBO();
                    break;
            }
            return instance;

        }

    }
}
