/*
 * The exception the UploadPath setter throws, with its message, when the assigned directory does
 * not exist.
 */
using System;

namespace ExpenseManager.Upload
{
    public class PathNotFoundException : Exception
    {
        public PathNotFoundException(string message)
            : base(message)
        {
        }

        public PathNotFoundException()
            : base()
        {
        }
    }
}
