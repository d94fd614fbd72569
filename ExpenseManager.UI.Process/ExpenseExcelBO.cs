/*
 * Reads one worksheet's expense records through the data-access layer, fixing the column span to A
 * through D on the sheet info before reading its range.
 */
using System.Collections;
using ExpenseManager.Data;
using ExpenseManager.ExcelProcessor;

namespace ExpenseManager.UI.Process
{
    public class ExpenseExcelBO : IExcelFactory
    {
        public static ExpenseExcelBO GetInstance()
        {
            return new ExpenseExcelBO();
        }

        public Business.UploadResult GetExcelRecords(ExcelInfo eInfo)
        {
            eInfo.StartColumn = "A";
            eInfo.EndColumn = "D";
            var da = new ExpenseManagerDa(eInfo.FileName);
            return da.ReadFromXl(eInfo.Range);
        }

        public bool SaveRecords(IList excelrecordList)
        {
            return true;
        }
    }
}
