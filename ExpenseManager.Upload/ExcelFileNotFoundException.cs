/*
 * An exception type that carries an optional message to the base Exception and adds no other
 * behaviour.
 */
using System;

namespace ExpenseManager.Upload
{
    public class ExcelFileNotFoundException:Exception
    {
        public ExcelFileNotFoundException(string message)
            : base(message)
        {
        }
        public ExcelFileNotFoundException()
            : base()
        {
        }
    }
}
