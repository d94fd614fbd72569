/*
 * Writes an HTML upload log: a header from the first upload result, then one block per sheet
 * giving its name, row count and duration. The file is saved in the upload folder and its path is
 * returned.
 */
using System.Linq;
using System.Text;
using System.IO;
using System.Net;
using ExpenseManager.CommonUtils;

namespace ExpenseManager.Business
{
    public class UploadBugLogger
    {
        /// <summary>
        /// Placeholders 0, 1 and 2 take the sheet name, total rows and duration in GenerateLogFile.
        /// </summary>
        static string GetUploadLogHtmlFormat()
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(@"");
            sb.AppendLine("<tr><td><b>Sheet name :</b> : </td><td>{0}</td></tr>");
            sb.AppendLine("<tr><td><b>Total Rows :</b> : </td><td>{1}</td></tr>");
            sb.AppendLine("<tr><td><b>Upload Duration:</b> :</td><td> {2}</td></tr>");
            sb.AppendLine(@"");
            return sb.ToString();
        }

        public static string GenerateLogFile(GenericCollection<UploadResult> uploadResults, string uploadPath)
        {
            StringBuilder sb = new StringBuilder();
            sb.AppendLine(@"");
            sb.AppendLine(@"<table width='100%' border=1 cellspacing=0 cellpadding=0>");
            // Header values come only from the first result, so all results are taken to describe
            // one file; an empty collection makes First throw.
            sb.AppendLine("<tr><td><b>Actual File name :</b> : </td><td>" + WebUtility.HtmlEncode(uploadResults.First().OrginalFileName) + "</td></tr>");
            sb.AppendLine("<tr><td><b>Uploaded On  :</b> : </td><td>" + uploadResults.First().UploadStartTime + "</td></tr>");
            sb.AppendLine("<tr><td><b>Report Excel Name : </b> :</td><td>" + WebUtility.HtmlEncode(uploadPath + uploadResults.First().FileName) + "</td></tr>");
            // Aggregate appends one formatted block per result, in collection order, after the
            // header text.
            string resultHtmlFormat = sb + uploadResults.Aggregate(string.Empty, (current, uploadResult) => current + string.Format(GetUploadLogHtmlFormat(), WebUtility.HtmlEncode(uploadResult.SheetName), uploadResult.TotalRowCount, uploadResult.UploadDuration));
            resultHtmlFormat += "</table></body>";
            // The name comes from the first result's file name and start time.
            string htmlFile = Path.Combine(uploadPath, uploadResults.First().HtmlLogFileName);
            File.WriteAllText(htmlFile, resultHtmlFormat);
            return htmlFile;
        }


    }
}
