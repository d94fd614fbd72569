/*
 * Runs one upload from the command line, taking the workbook path then the upload folder, printing
 * each progress report and finally the saved file's path, and exiting with 0 on success and 1 on a
 * wrong argument count or any exception.
 */
using System;
using System.IO;
using ExpenseManager.UI.Process;

namespace ExpenseManagerApp
{
    /// <summary>
    /// Uploads one workbook: its stamped copy in the upload folder gets the report sheets, and the
    /// folder the HTML log.
    /// </summary>
    public static class Program
    {
        public static int Main(string[] args)
        {
            if (args.Length != 2)
            {
                Console.Error.WriteLine("usage: ExpenseManagerApp <workbook.xls> <upload folder>");
                return 1;
            }
            try
            {
                UploadHelper.UploadPath = args[1];
                // Each report prints as sheet name and percentage, such as "Jan: 50%".
                UploadHelper.OnProgress += (sender, progress) =>
                    Console.WriteLine(progress.CurrentSheetName + ": " + progress.CurrentPercentage + "%");
                var uploadHelper = UploadHelper.GetInstance();
                uploadHelper.ProcessExcel(args[0]);
                // SavedFileName is read after ProcessExcel returns, so the printed path is the
                // file that this run saved.
                Console.WriteLine(Path.Combine(UploadHelper.UploadPath, uploadHelper.SavedFileName));
                return 0;
            }
            catch (Exception exception)
            {
                Console.Error.WriteLine(exception.Message);
                return 1;
            }
        }
    }
}
