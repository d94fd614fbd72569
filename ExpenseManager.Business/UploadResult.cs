/*
 * Records one sheet's upload: row counts by outcome, a success flag and message, start and end
 * times, and the paths of the source Excel file and its HTML log. FileName and ExcelFullPath share
 * storage, so setting FileName stores a full path that the getter cuts back to the bare file name.
 */
using System;
using System.Collections.Generic;
using System.IO;

namespace ExpenseManager.Business
{
  public class UploadResult
  {
    public int TotalRowCount { get; set; }
    public int DuplicateRowCount { get; set; }
    public int InvalidRowCount { get; set; }
    public int InsertedRowCount { get; set; }
    public int UpdateRowCount { get; set; }

    public bool IsSuccess { get; set; }
    public string Message { get; set; }
    public DateTime UploadStartTime { get; set; }
    public DateTime UploadEndTime { get; set; }
    public TimeSpan UploadDuration
    {
      get
      {
        return UploadEndTime - UploadStartTime;
      }
    }
    public string FileType { get; set; }
    public string SheetName { get; set; }
    public string LogSheetName { get; set; }
    public string FileName
    {
      get { return Path.GetFileName(ExcelFullPath); }
      set { ExcelFullPath = value; }
    }

    public string OrginalFileName { get; set; }

    public string ExcelFullPath { get; private set; }

    public string HtmlLogFileName
    {
      get
      {
        // The suffix is the start time's default string with slashes and colons removed, so the
        // name depends on the current culture's date format.
        return string.Format("Log{0}_{1}.html", Path.GetFileNameWithoutExtension(ExcelFullPath), this.UploadStartTime.ToString().Replace("/", string.Empty).Replace(":", string.Empty));
      }
    }

    public IList<Expense> UploadData { get; set; }
   
  }

}
