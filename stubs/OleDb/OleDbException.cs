// Stand-in for the Jet OLE DB provider's error: every statement the stand-in cannot run fails
// with the provider's code -2147217900.
using System.Data.Common;

namespace System.Data.OleDb
{
    public sealed class OleDbException : DbException
    {
        internal OleDbException(string message)
            : base(message, -2147217900)
        {
        }
    }
}
