/*
 * Declares numbered ExcelFormat codes and a contract for uploading by file name with a settable
 * validity flag.
 */
namespace ExpenseManager.Upload
{
    public enum ExcelFormat
    {
        Dsr = 1,
        Bsr = 2,
        Grn = 3,
        Capex = 4,
        Stn = 5
    }
    
    public interface IFileUploadFactory
    {
        string UploadFileName { get; set; }
        bool IsValid { get; set; }
        bool ValidateFile();
        void UploadFile(string fileName);
    }
}
