// Stand-in for the Jet OLE DB provider (Windows only): the "Excel 8.0" driver over a workbook
// that NPOI reads and writes, and the "Text" driver over the files of a folder. Only the members
// this project calls.
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using ExpenseManager.Stubs;
using NPOI.SS.UserModel;
using NPOI.SS.Util;

namespace System.Data.OleDb
{
    public class OleDbConnection
    {
        private readonly string _dataSource;
        private readonly string[] _extendedProperties;
        private IWorkbook _workbook;
        private bool _changed;

        public OleDbConnection(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            _dataSource = Convert.ToString(builder["Data Source"]);
            _extendedProperties = Convert.ToString(builder["Extended Properties"]).Split(';').Select(p => p.Trim()).ToArray();
        }

        public ConnectionState State { get; private set; }

        /// <summary>
        /// HDR=YES, the default: the first row of a table names its columns.
        /// </summary>
        internal bool HasHeader
        {
            get { return !HasProperty("HDR=NO"); }
        }

        /// <summary>
        /// "Text": Data Source is a folder and each file in it a table.
        /// </summary>
        private bool IsText
        {
            get { return HasProperty("Text"); }
        }

        public void Open()
        {
            if (!IsText)
                using (var stream = File.OpenRead(_dataSource))
                    _workbook = WorkbookFactory.Create(stream);
            State = ConnectionState.Open;
        }

        /// <summary>
        /// The workbook file takes the changes once the connection is closed.
        /// </summary>
        public void Close()
        {
            if (_changed)
            {
                using (var stream = File.Create(_dataSource))
                    _workbook.Write(stream);
                _changed = false;
            }
            State = ConnectionState.Closed;
        }

        /// <summary>
        /// Tables_Info: a row per worksheet, named "sheet$"; the driver keeps no row counts.
        /// </summary>
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            var tables = new DataTable();
            tables.Columns.Add("TABLE_NAME");
            tables.Columns.Add("CARDINALITY", typeof(long));
            for (var index = 0; index < _workbook.NumberOfSheets; index++)
                tables.Rows.Add(_workbook.GetSheetName(index) + "$", 0);
            return tables;
        }

        /// <summary>
        /// The rows of a table, its header row included, all of one width; blank cells are DBNull.
        /// </summary>
        internal List<object[]> ReadRows(string table)
        {
            if (IsText)
                return ReadLines(table);
            string range;
            var sheet = GetSheet(table, out range);
            var area = range.Length == 0 ? UsedArea.Of(sheet) : CellRangeAddress.ValueOf(range);
            var rows = new List<object[]>();
            for (var r = area.FirstRow; r <= Math.Min(area.LastRow, sheet.LastRowNum); r++)
            {
                var row = sheet.GetRow(r);
                rows.Add(Enumerable.Range(area.FirstColumn, area.LastColumn - area.FirstColumn + 1)
                    .Select(c => CellValue(row == null ? null : row.GetCell(c))).ToArray());
            }
            return rows;
        }

        /// <summary>
        /// A line a row, split on tabs with FMT=TabDelimited and else on commas.
        /// </summary>
        private List<object[]> ReadLines(string table)
        {
            var delimiter = HasProperty("FMT=TabDelimited") ? '\t' : ',';
            var lines = File.ReadAllLines(Path.Combine(_dataSource, table)).Select(line => line.Split(delimiter)).ToList();
            var width = lines.Count == 0 ? 0 : lines.Max(fields => fields.Length);
            return lines.Select(fields => Enumerable.Range(0, width)
                .Select(c => c < fields.Length && fields[c].Length > 0 ? (object)fields[c] : DBNull.Value).ToArray()).ToList();
        }

        /// <summary>
        /// A new sheet with the column names as its first row.
        /// </summary>
        internal void CreateTable(string table, IList<string> columns)
        {
            if (_workbook.GetSheet(table) != null)
                throw new OleDbException("Table '" + table + "' already exists.");
            var header = _workbook.CreateSheet(table).CreateRow(0);
            for (var c = 0; c < columns.Count; c++)
                header.CreateCell(c).SetCellValue(columns[c]);
            _changed = true;
        }

        /// <summary>
        /// A row under the last one, each value in the column whose header names it.
        /// </summary>
        internal void InsertRow(string table, IList<string> columns, IList<object> values)
        {
            string range;
            var sheet = GetSheet(table, out range);
            var header = sheet.GetRow(sheet.FirstRowNum);
            var indexes = columns.Select(name => header == null ? null : header.Cells.FirstOrDefault(
                cell => string.Equals(cell.ToString(), name, StringComparison.OrdinalIgnoreCase))).ToList();
            if (indexes.Contains(null))
                throw new OleDbException("The INSERT INTO names a column that '" + table + "' does not have.");
            var row = sheet.CreateRow(sheet.LastRowNum + 1);
            for (var i = 0; i < values.Count; i++)
            {
                var cell = row.CreateCell(indexes[i].ColumnIndex);
                if (values[i] is double)
                    cell.SetCellValue((double)values[i]);
                else
                    cell.SetCellValue((string)values[i]);
            }
            _changed = true;
        }

        /// <summary>
        /// [Jan$] is the worksheet Jan, [Jan$A1:D20] a range of it, and [X] the sheet X.
        /// </summary>
        private ISheet GetSheet(string table, out string range)
        {
            var dollar = table.LastIndexOf('$');
            range = dollar < 0 ? string.Empty : table.Substring(dollar + 1);
            var sheet = _workbook.GetSheet(dollar < 0 ? table : table.Substring(0, dollar));
            if (sheet == null)
                throw new OleDbException("The table '" + table + "' could not be found.");
            return sheet;
        }

        private bool HasProperty(string property)
        {
            return _extendedProperties.Contains(property, StringComparer.OrdinalIgnoreCase);
        }

        private static object CellValue(ICell cell)
        {
            var type = cell == null ? CellType.Blank : cell.CellType == CellType.Formula ? cell.CachedFormulaResultType : cell.CellType;
            if (type == CellType.Numeric)
                return DateUtil.IsCellDateFormatted(cell) ? (object)cell.DateCellValue : cell.NumericCellValue;
            if (type == CellType.String && cell.StringCellValue.Length > 0)
                return cell.StringCellValue;
            return DBNull.Value;
        }
    }

    public static class OleDbSchemaGuid
    {
        public static readonly Guid Tables_Info = new Guid("6f1e2a4c-3b7d-4e58-9a0c-1d2e3f405162");
    }
}
