using Microsoft.Office.Interop.Excel;

namespace ExpenseManager.UI.Process
{
    /// <summary>
    /// Draws thin continuous borders around the used cells of every sheet of a workbook and fits
    /// its columns, through Excel's automation objects.
    /// </summary>
    public class ExcelBorder
    {
        public void DrawBorder(string filename)
        {
            var excelApplication = new Application();
            Workbook workbook = excelApplication.Workbooks.Open(filename);
            for (var index = 1; index <= workbook.Worksheets.Count; index++)
            {
                var worksheet = (_Worksheet)workbook.Worksheets[index];
                Range usedRange = worksheet.UsedRange;
                usedRange.Borders.LineStyle = XlLineStyle.xlContinuous;
                usedRange.Borders.Weight = XlBorderWeight.xlThin;
                usedRange.EntireColumn.AutoFit();
            }
            workbook.Save();
            workbook.Close(false);
            excelApplication.Quit();
        }
    }
}
