/*
 * Contract for loading the records an ExcelInfo describes and for saving a list of them.
 */
using System.Collections;
using ExpenseManager.Business;

namespace ExpenseManager.ExcelProcessor
{
    public interface IExcelFactory
    {
        UploadResult GetExcelRecords(ExcelInfo eInfo);

        bool SaveRecords(IList excelList);
    }
}
