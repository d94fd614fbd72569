/*
 * Lists the workbook layouts the parser can recognize.
 */
namespace ExpenseManager.ExcelProcessor
{
    public enum ExcelFormat
    {
        ExpenseFormat = 1
    }
}
