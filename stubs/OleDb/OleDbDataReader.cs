// Stand-in for the Jet OLE DB provider's data reader: reads forward through a query's rows.
namespace System.Data.OleDb
{
    public class OleDbDataReader
    {
        private readonly DataTable _table;
        private int _row = -1;

        internal OleDbDataReader(DataTable table)
        {
            _table = table;
        }

        public int FieldCount
        {
            get { return _table.Columns.Count; }
        }

        public object this[int ordinal]
        {
            get { return _table.Rows[_row][ordinal]; }
        }

        public object this[string name]
        {
            get { return _table.Rows[_row][name]; }
        }

        public bool Read()
        {
            return ++_row < _table.Rows.Count;
        }

        public void Close()
        {
        }
    }
}
