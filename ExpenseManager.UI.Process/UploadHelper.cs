using ExpenseManager.Business;
using ExpenseManager.CommonUtils;
using ExpenseManager.Data;
using ExpenseManager.ExcelProcessor;
using ExpenseManager.Upload;
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
// <summary>
// UploadHelper responsible for process excels uploaded by user
// process step includes
// 1) Generic Upload which will generate unique file name and store
// on a central location
// 2) Check if the excel's structure/format is valid
// 3) Enumerate each worksheet and copy all records
// 4) Write grouped reports of the records back to the excel
// </summary>
namespace ExpenseManager.UI.Process
{
    /// <summary>
    /// Coordinates one upload: copy the file under a unique name, read each valid sheet, then write
    /// per-sheet and overall reports back into the same workbook.
    /// </summary>
    public class UploadHelper
    {
        private const string MsgInvalidExcel = "Excel is not valid";
        private string _savedFilename;
        private string _actualUploadFileName;

        public delegate void ProgressHandler(object sender, ProgressEvent args);
        /// <summary>
        /// Static event, so every subscriber hears the progress of every instance; raise it only
        /// after a null check.
        /// </summary>
        public static event ProgressHandler OnProgress;

        public UploadHelper() { }

        public static UploadHelper GetInstance() { return new UploadHelper(); }

        public string SavedFileName { get { return _savedFilename; } }

        public string ActualUploadFileName { get { return _actualUploadFileName; } }

        public static string UploadPath { get; set; }

        /// <summary>
        /// Excel File is stored in file system with a filename extended
        /// by date and time, and its records are summarised into report sheets
        /// </summary>
        /// <param name="excelFileName">fullpath of excel file to extract</param>
        public void ProcessExcel(string excelFileName)
        {
            // The caller's name is kept separately because the saved copy's name differs from it.
            _actualUploadFileName = excelFileName;
            GenericUpload(excelFileName);
            ExcelUpload();
        }

        public void ProcessExcel(string excelFileName, Byte[] fileBytes)
        {
            _actualUploadFileName = excelFileName;
            GenericUpload(excelFileName, fileBytes);
            ExcelUpload();
        }

        private void ExcelUpload()
        {
            var excelFilePath = Path.Combine(UploadPath, _savedFilename);

            GenericCollection<UploadResult> uploadResults = new GenericCollection<UploadResult>();
            var excelParser = new ExcelParser(excelFilePath);
            var excelInfoList = excelParser.GetExcelInfo();
            List<Expense> allExpenses = new List<Expense>();

            int count = 0;
            foreach (ExcelInfo excelInfo in excelInfoList)
            {

                // Sheets that are invalid or have no rows are skipped, and they do not advance the
                // progress count.
                if (excelInfo.IsValid && excelInfo.Count > 0)
                {
                    // GetInstance returns null for any format other than Expense, so the next line
                    // would throw for such a sheet.
                    var iExcelFactory = ExcelBaseBO.GetInstance(excelInfo.ExcelFormat);
                    UploadResult uploadResult = iExcelFactory.GetExcelRecords(excelInfo);

                    ExpenseProcesHelper.GenerateGroupedReport(excelInfo.FileName, uploadResult.UploadData,
                                                              excelInfo);
                    if (UploadHelper.OnProgress != null)
                    {
                        // Value counts this sheet as done, so the last report reads 100 percent.
                        UploadHelper.OnProgress(this, new ProgressEvent() { Maximum = excelInfoList.Count,
                            Minimum = 0, Value = count + 1, CurrentSheetName = excelInfo.SheetName });
                    }

                    uploadResult.OrginalFileName = _actualUploadFileName;
                    uploadResult.FileName = excelFilePath;
                    allExpenses.AddRange(uploadResult.UploadData);
                    uploadResults.Add(uploadResult);
                    count++;
                }

            }

            // Runs even when no sheet was valid.
            ExpenseProcesHelper.GenerateCompleteReport(excelFilePath, allExpenses, excelInfoList.FirstOrDefault());

            // Ensures the log always has at least one entry, marking the workbook as invalid when
            // nothing was read.
            if (uploadResults.Count <= 0)
            {
                var uploadResult = new UploadResult
                    {
                        UploadStartTime = DateTime.Now,
                        FileName = excelFilePath,
                        UploadEndTime = DateTime.Now,
                        FileType = MsgInvalidExcel
                    };
                uploadResults.Add(uploadResult);
            }

            // insert event log
            UploadBugLogger.GenerateLogFile(uploadResults, UploadPath);
            
            // Borders are drawn last, after every report sheet has been written.
            ExpenseProcesHelper.DrawBorder(excelFilePath);
        }

        private void GenericUpload(string filename)
        {
            // The invariant-culture timestamp down to the millisecond makes the name unique; for
            // example "a.xls" at 03/15/2024 14:05:09.123 becomes "a03152024140509123.xls".
            var fullPath = Path.Combine(UploadPath, Path.GetFileNameWithoutExtension(filename) +
                           DateTime.Now.ToString("MMddyyyyHHmmssfff", CultureInfo.InvariantCulture) + Path.GetExtension(filename));

            File.Copy(filename,fullPath);

            _savedFilename = Path.GetFileName(fullPath);

        }

        private void GenericUpload(string filename, Byte[] fileBytes)
        {
            FileUploadFactory fileUpload = new GenericFileUpload();
            fileUpload.UploadPath = UploadPath;
            fileUpload.UploadFile(filename, fileBytes);

            _savedFilename = Path.GetFileName(fileUpload.FileName);

        }
    }

    public class ProgressEvent : EventArgs
    {
        /// <summary>
        /// Throws DivideByZeroException when Maximum is 0; Minimum is not used in the calculation.
        /// </summary>
        public int CurrentPercentage { get { return (100 * Value) / Maximum; } }
        public int Value { get; set; }
        public int Maximum { get; set; }
        public int Minimum { get; set; }

        public string CurrentSheetName { get; set; }
    }
}
