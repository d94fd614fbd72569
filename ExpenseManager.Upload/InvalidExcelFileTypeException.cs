/*
 * An exception type with an optional message passed to the base Exception and no extra data.
 */
using System;

namespace ExpenseManager.Upload
{
    public class InvalidExcelFileTypeException:Exception
    {
        public InvalidExcelFileTypeException(string message)
            : base(message)
        {
        }
        public InvalidExcelFileTypeException()
            : base()
        {
        }
    }
}
