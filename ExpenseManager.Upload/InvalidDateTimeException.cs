/*
 * An exception type that passes an optional message to the base Exception and adds nothing else.
 */
using System;

namespace ExpenseManager.Upload
{
    public class InvalidDateTimeException : Exception
    {
        public InvalidDateTimeException(string message)
            : base(message)
        {
        }
        public InvalidDateTimeException()
            : base()
        {
        }
    }
}
