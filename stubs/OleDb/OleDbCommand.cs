// Stand-in for the Jet OLE DB provider's command: runs the SQL this project sends, SELECT *,
// SELECT TOP n * and SELECT count(*) FROM a table, CREATE TABLE and INSERT INTO ... VALUES.
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    public class OleDbCommand : IDisposable
    {
        // A table name in brackets, or without them as in "select * from Jan$A1:B5".
        private const string Table = @"(\[(?<table>[^\]]*)\]|(?<table>[^\s(]+))";
        private static readonly Regex Select = new Regex(@"^\s*select\s+(top\s+(?<top>\d+)\s+)?(?<what>count\(\*\)|\*)\s+from\s+" + Table + @"\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex Create = new Regex(@"^\s*create\s+table\s+" + Table + @"\s*\((?<columns>.*)\)\s*$", RegexOptions.IgnoreCase);
        private static readonly Regex Insert = new Regex(@"^\s*insert\s+into\s+" + Table + @"\s*\((?<columns>[^)]*)\)\s*values\s*\((?<values>.*)\)\s*$", RegexOptions.IgnoreCase | RegexOptions.Singleline);
        private static readonly Regex Value = new Regex(@"'(?:[^']|'')*'|[^,]+");

        private readonly string _commandText;
        private readonly OleDbConnection _connection;

        public OleDbCommand(string commandText, OleDbConnection connection)
        {
            _commandText = commandText;
            _connection = connection;
        }

        /// <summary>
        /// Kept but never read: every text is parsed as SQL, whatever the type.
        /// </summary>
        public CommandType CommandType { get; set; }

        public OleDbDataReader ExecuteReader()
        {
            return new OleDbDataReader(ExecuteTable());
        }

        public int ExecuteNonQuery()
        {
            var create = Create.Match(_commandText);
            if (create.Success)
            {
                _connection.CreateTable(create.Groups["table"].Value, ColumnNames(create.Groups["columns"].Value));
                return 0;
            }
            var insert = Insert.Match(_commandText);
            if (!insert.Success)
                throw new OleDbException("Cannot run: " + _commandText);
            var columns = ColumnNames(insert.Groups["columns"].Value);
            var values = Value.Matches(insert.Groups["values"].Value).Select(m => Literal(m.Value.Trim())).ToList();
            if (values.Count != columns.Count)
                throw new OleDbException("The INSERT INTO has " + columns.Count + " columns and " + values.Count + " values.");
            _connection.InsertRow(insert.Groups["table"].Value, columns, values);
            return 1;
        }

        public void Dispose()
        {
        }

        /// <summary>
        /// The SELECT's result as the table "Table"; columns the header leaves blank, or all of
        /// them with HDR=NO, are named F1, F2, ...
        /// </summary>
        internal DataTable ExecuteTable()
        {
            var select = Select.Match(_commandText);
            if (!select.Success)
                throw new OleDbException("Cannot run: " + _commandText);
            var rows = _connection.ReadRows(select.Groups["table"].Value);
            var result = new DataTable("Table");
            var hasHeader = _connection.HasHeader && rows.Count > 0;
            if (select.Groups["what"].Value != "*")
            {
                // count(*) counts the records: with HDR=YES the header row is not one.
                result.Columns.Add("Expr1000", typeof(int));
                result.Rows.Add(rows.Count - (hasHeader ? 1 : 0));
                return result;
            }
            for (var c = 0; c < (rows.Count > 0 ? rows[0].Length : 0); c++)
            {
                var name = hasHeader ? Convert.ToString(rows[0][c], CultureInfo.InvariantCulture) : string.Empty;
                // Each column is typed object and keeps every cell's own type, where Jet picks one
                // type per column from its first rows and gives DBNull to cells that do not fit
                // it.
                result.Columns.Add(name.Length > 0 ? name : "F" + (c + 1), typeof(object));
            }
            var data = rows.Skip(hasHeader ? 1 : 0);
            if (select.Groups["top"].Success)
                data = data.Take(int.Parse(select.Groups["top"].Value));
            foreach (var row in data)
                result.Rows.Add(row);
            return result;
        }

        private static List<string> ColumnNames(string columns)
        {
            return columns.Split(',').Select(c => c.Trim())
                .Select(c => c.StartsWith("[") ? c.Substring(1, c.IndexOf(']') - 1) : c.Split(' ')[0]).ToList();
        }

        private static object Literal(string value)
        {
            if (value.StartsWith("'"))
                return value.Substring(1, value.Length - 2).Replace("''", "'");
            double number;
            // NULL and other expressions stop here with an OleDbException, though Jet takes them
            // in VALUES.
            if (!double.TryParse(value, NumberStyles.Float, CultureInfo.InvariantCulture, out number))
                throw new OleDbException("Not a value: " + value);
            return number;
        }
    }
}
