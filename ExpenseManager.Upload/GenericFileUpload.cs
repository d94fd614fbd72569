/*
 * An upload handler that accepts every file: its validation always succeeds and its message is
 * fixed.
 */
namespace ExpenseManager.Upload
{
    public class GenericFileUpload:FileUploadFactory
    {
        protected override bool ValidateFile()
        {
            _IsValid= true;
            return _IsValid;
        }


        public override string GetMessage()
        {
            return "Upload Success";
        }
    }
}
