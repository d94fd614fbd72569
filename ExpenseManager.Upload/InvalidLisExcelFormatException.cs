/*
 * An exception type that only forwards an optional message to the base Exception, with no other
 * behaviour.
 */
using System;

namespace ExpenseManager.Upload
{
    public class InvalidLisExcelFormatException : Exception
    {
        public InvalidLisExcelFormatException(string message)
            : base(message)
        {
        }
        public InvalidLisExcelFormatException()
            : base()
        {
        }
    }
}
