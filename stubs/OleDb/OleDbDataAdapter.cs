// Stand-in for the Jet OLE DB provider's data adapter: fills a DataSet's table "Table" from a
// SELECT.
namespace System.Data.OleDb
{
    public class OleDbDataAdapter
    {
        private readonly OleDbCommand _selectCommand;

        public OleDbDataAdapter(string selectCommandText, OleDbConnection selectConnection)
            : this(new OleDbCommand(selectCommandText, selectConnection))
        {
        }

        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            _selectCommand = selectCommand;
        }

        /// <summary>
        /// Adds the table's columns, no rows; a Fill after it adds the rows to the same table.
        /// </summary>
        public DataTable[] FillSchema(DataSet dataSet, SchemaType schemaType)
        {
            dataSet.Merge(_selectCommand.ExecuteTable().Clone());
            return new[] { dataSet.Tables["Table"] };
        }

        public int Fill(DataSet dataSet)
        {
            var result = _selectCommand.ExecuteTable();
            dataSet.Merge(result);
            return result.Rows.Count;
        }
    }
}
