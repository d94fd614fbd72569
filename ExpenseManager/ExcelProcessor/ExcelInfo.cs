using System;
using System.Linq;

namespace ExpenseManager.ExcelProcessor
{
    /// <summary>
    /// Describes one sheet found by the parser, with its header row and row count.
    /// </summary>
    public class ExcelInfo
    {
        private string GetRange()
        {
            // Built as sheet name, start column, header row, ':', end column, header row plus row
            // count; for example "Sheet1$" with A, 1, D and 50 rows gives "Sheet1$A1:D51".
            return string.Format("{0}{1}{2}:{3}{4}", this.SheetName, this.StartColumn, this.HeaderRow, this.EndColumn, this.HeaderRow + this.Count);
        }
        public string FileName { get; set; }

        public string SheetName { get; set; }

        /// <summary>
        /// "Sheet1$" becomes "Sheet1_Report".
        /// </summary>
        public string ReportSheetName { get { return SheetName.Replace("$", string.Empty) + "_Report"; } }

        public string StartColumn { get; set; }

        public string EndColumn { get; set; }

        public string Range { get { return GetRange(); } }

        public int Count { get; set; }

        public bool IsValid { get; set; }

        public string SelectQuery { get; set; }

        public ExcelFormat ExcelFormat { get; set; }

        public int HeaderRow { get; set; }

        public string UploadedFileName { get; set; }
    }
}
