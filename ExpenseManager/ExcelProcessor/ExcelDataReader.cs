/*
 * Reads a legacy .xls workbook through the Jet OLE DB provider. A constructor checks the path,
 * then opens one OleDbConnection that every later call shares. Queries are text templates.
 * ExecuteExcelReader fills their {0} placeholder with the first sheet name from the provider's
 * schema table. ReadXl can also swap @SheetName, or build a cell range from HeaderRowNumber and a
 * row count. The schema helpers fill a DataSet for one named sheet and return its column names or
 * its first rows as comma-joined strings.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.IO;

namespace ExpenseManager.ExcelProcessor
{
    /// <summary>
    /// Each instance holds one connection to one file for its whole life; only the constructors
    /// open it, so no read works after Close.
    /// </summary>
    public class ExcelDataReader
    {
        /// <summary>
        /// Excel 8.0: the Extended Properties, the third part of the ConnectionString
        /// </summary>
        private const string ExtendedProperties = "Extended Properties= \"Excel 8.0;IMEX=1;HDR=YES;TypeGuessRows=0;ImportMixedTypes=Text;\"";
        /// <summary>
        /// @FilePath
        /// </summary>
        private const string FilePath = "@FilePath";
        /// <summary>
        /// The second part of the ConnectionString
        /// </summary>
        private const string Provider = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=@FilePath;";
        /// <summary>
        /// Select * from [{0}]
        /// </summary>
        private const string SelectAllQuery = "Select * from [{0}]";
        /// <summary>
        /// Select TOP 10 * from [{0}]
        /// </summary>
        private const string SelectTopTenQuery = "Select TOP 10 * from [{0}]";
        /// <summary>
        /// IMEX=1
        /// </summary>
        private const string ImportMode = "IMEX=1";
        /// <summary>
        /// Export Mode 
        /// </summary>
        private const string ExportMode = "IMEX=2";
        /// <summary>
        /// "@SheetName"
        /// </summary>
        private const string Sheetname = "@SheetName";
        /// <summary>
        /// The whole connection string
        /// </summary>
        private const string ConnectionString = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source=@FilePath;Extended Properties= \"Excel 8.0;IMEX=1;HDR=YES;TypeGuessRows=0;ImportMixedTypes=Text;\"";

        /// <summary>
        /// The Excel file path local variable
        /// </summary>
        private string _excelFilePath;

        /// <summary>
        /// OleDbConnection local variable
        /// </summary>
        private OleDbConnection _xlConnection;

        /// <summary>
        /// The path is checked first (the file must exist and end in .xls), so a bad path throws
        /// before any OLE DB work starts.
        /// </summary>
        public ExcelDataReader(string filePath)
        {
            this.SetFilePath(filePath);
            this.OpenExcel();
        }

        /// <summary>
        /// With allowEdit, a read-only file is first made normal so the workbook can be opened for
        /// writing.
        /// </summary>
        public ExcelDataReader(string filePath, bool allowEdit)
        {
            // With allowEdit this runs before the path is checked, so a missing file fails here
            // with the file system's exception, not with "Excel File Not found".
            if (allowEdit && (File.GetAttributes(filePath) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
            {
                // Setting Normal clears every other attribute of the file as well, not only
                // ReadOnly.
                File.SetAttributes(filePath, FileAttributes.Normal);
            }
            this.SetFilePath(filePath);
            if (allowEdit)
            {
                this.OpenExcelEditMode();
            }
            else
            {
                this.OpenExcel();
            }
        }

        /// <summary>
        /// Row at which GetRange starts the cell range used by the three-argument ReadXl; the
        /// default 0 is treated as row 1.
        /// </summary>
        public int HeaderRowNumber
        {
            get;
            set;
        }

        /// <summary>
        /// Returns an open reader that the caller must close; because the text goes through
        /// string.Format, any literal brace in the query must be doubled.
        /// </summary>
        public OleDbDataReader ReadXl(string query)
        {
            if (string.IsNullOrEmpty(query))
            {
                // Null or empty means every row of the first sheet.
                query = SelectAllQuery;
            }

            if (query.IndexOf(Sheetname, StringComparison.Ordinal) != -1)
            {
                // For example "select * from [@SheetName]" becomes "select * from [Sheet1$]" when
                // the first sheet is Sheet1$.
                query = query.Replace(Sheetname, GetSheetName());
            }
            return ExecuteExcelReader(query);
        }

        public OleDbDataReader ReadXl()
        {
            return ReadXl(SelectAllQuery);
        }

        /// <summary>
        /// Reads a column span of the first sheet, from the start row through the last data row;
        /// the query must hold {0}, which receives the unbracketed selector.
        /// </summary>
        public OleDbDataReader ReadXl(string startColumn, string endColumn, string query)
        {
            if (string.IsNullOrEmpty(query))
            {
                query= "select * from {0}";
            }

            var rowCount = GetExcelRowCount();

            var range = GetRange(startColumn, endColumn, rowCount);

            // With sheet Sheet1$, columns A and D, HeaderRowNumber 0 and 50 data rows, rowCount is
            // 51 and the selector is Sheet1$A1:D51.
            var selector = GetSheetName() + range;

            // ExecuteExcelReader formats the result a second time, which leaves it unchanged when
            // no braces remain.
            query = string.Format(query, selector);

            return ExecuteExcelReader(query);
        }

        /// <summary>
        /// Names come in the order the provider lists them, after the CARDINALITY filter in
        /// GetExcelSheetNames.
        /// </summary>
        public List<string> GetExcelSheets()
        {
            return GetExcelSheetNames();
        }

        /// <summary>
        /// On any failure a plain Exception is thrown and _excelFilePath stays unset; the extension
        /// check ignores letter case.
        /// </summary>
        private void SetFilePath(string filePath)
        {
            if (File.Exists(filePath))
            {
                var fileExtension = Path.GetExtension(filePath);

                // Only ".xls": the Jet 4.0 provider's Excel 8.0 driver cannot open ".xlsx" or ".xlsm".
                if ((fileExtension != null) && (fileExtension.ToLower() == ".xls"))
                {
                    this._excelFilePath = filePath;
                }
                else
                {
                    throw new Exception("The File is not valid Excel");
                }
            }
            else
            {
                throw new Exception("Excel File Not found");
            }
        }


        /// <summary>
        /// With HeaderRowNumber 3, columns B and F and rowCount 20 this gives B3:F20; with
        /// HeaderRowNumber 0 it gives B1:F20.
        /// </summary>
        private string GetRange(string startColumn, string endColumn, int rowCount)
        {
            if (HeaderRowNumber != 0)
                return startColumn + HeaderRowNumber + ":" + endColumn + rowCount;
                
            return startColumn + "1:" + endColumn + rowCount;

        }

        private int GetExcelRowCount()
        {
            // Stays 1 when the count query returns no row.
            var rowCount = 1;
            // This always counts rows in the first sheet, because ExecuteExcelReader fills {0}
            // with that name. count(*) leaves out the header row (HDR=YES), so it is added back.
            var reader = ExecuteExcelReader("Select count(*) from [{0}]");
            if (reader.Read())
            {
                rowCount = Convert.ToInt32(reader[0]) + 1;
            }
            reader.Close();
            return rowCount;
        }

        private void OpenExcel()
        {
            // The @FilePath token is replaced with the validated path, and the connection stays
            // open until Close.
            this._xlConnection = new OleDbConnection(ConnectionString.Replace(FilePath, this._excelFilePath));
            if (this._xlConnection.State != ConnectionState.Open)
                this._xlConnection.Open();
        }

        private void OpenExcelEditMode()
        {
            // Only IMEX differs from OpenExcel: the "IMEX=1" token becomes "IMEX=2", and the other
            // extended properties stay as they are.
            this._xlConnection = new OleDbConnection(ConnectionString.Replace(FilePath, this._excelFilePath)
                .Replace(ImportMode, ExportMode));
            if (this._xlConnection.State != ConnectionState.Open)
                this._xlConnection.Open();
        }

        private string GetSheetName()
        {
            // Every placeholder resolves to the first entry, so a workbook that yields no names
            // throws ArgumentOutOfRangeException here.
            return GetExcelSheetNames()[0];
        }
        private List<string> GetExcelSheetNames()
        {
            // The table list is read afresh on each call, so each statement run through
            // ExecuteExcelReader queries the schema again.
            var dt = _xlConnection.GetOleDbSchemaTable(OleDbSchemaGuid.Tables_Info, null);
            var sheets = new List<string>();

            foreach (DataRow dr in dt.Rows)
            {
                // Only rows whose CARDINALITY reads "0" or "1" are kept, and single quotes are
                // removed, so 'My Sheet$' becomes My Sheet$.
                if (dr["CARDINALITY"].ToString() == "0" || dr["CARDINALITY"].ToString() == "1")
                    sheets.Add(dr["Table_Name"].ToString().Replace("'", string.Empty));
                
            }

            return sheets;
        }

        private OleDbDataReader ExecuteExcelReader(string Query)
        {
            // {0} always gets the first sheet, so a caller that wants another sheet must format
            // its name into the query before this point.
            Query = string.Format(Query, GetSheetName());
            var excelCommand = new OleDbCommand(Query, this._xlConnection);
            excelCommand.CommandType = CommandType.Text;
            return excelCommand.ExecuteReader();
        }

        /// <summary>
        /// Returns the affected-row count, or 0 when the statement did not run.
        /// </summary>
        public int ExecuteNonQuery(string query, string sheetname)
        {
            var results = 0;
            try
            {
                if (query.IndexOf(Sheetname) != -1)
                {
                    // @SheetName becomes the text before the first '$' plus "Report", so Sheet1$
                    // gives Sheet1Report; sheetname is used for nothing else.
                    query = query.Replace(Sheetname, sheetname.Split(new char[] { '$' })[0] + "Report");
                }
                var command = new OleDbCommand(query, _xlConnection);

                results = command.ExecuteNonQuery();
                command.Dispose();
            }
            catch (OleDbException excelException)
            {
                // An OleDbException with this one error code is swallowed and 0 is returned; any
                // other is rethrown with its stack intact.
                if (excelException.ErrorCode != -2147217900)
                    throw;
            }
            return results;
        }


        /// <summary>
        /// The name goes inside brackets, so pass it as the schema lists it, for example Sheet1$;
        /// FillSchema loads columns but no rows.
        /// </summary>
        public List<string> GetColumns(string sheetname)
        {
            var da = new OleDbDataAdapter(string.Format(SelectAllQuery, sheetname), this._xlConnection);
            var ds = new DataSet();
            da.FillSchema(ds, SchemaType.Source);
            var xlColumns = new List<string>();
            foreach (DataColumn dc in ds.Tables[0].Columns)
            {
                xlColumns.Add(dc.ColumnName.Trim());
            }
            return xlColumns;
        }

        /// <summary>
        /// Each row becomes its trimmed cell texts, each followed by a comma, so cells 1, Rent, 500
        /// and an empty cell give "1,Rent,500,,".
        /// </summary>
        public List<string> GetFirstTenRows(string sheetname)
        {
            var da = new OleDbDataAdapter(string.Format(SelectTopTenQuery, sheetname), this._xlConnection);
            var ds = new DataSet();
            da.FillSchema(ds, SchemaType.Source);
            da.Fill(ds);
            var xlRows = new List<string>();

            foreach (DataRow dtRow in ds.Tables[0].Rows)
            {
                var cells = string.Empty;
                foreach (DataColumn dc in ds.Tables[0].Columns)
                {
                    cells = cells + dtRow[dc.ColumnName].ToString().Trim() + ",";
                }
                xlRows.Add(cells);
            }
            return xlRows;
        }

        /// <summary>
        /// Returns a one-element list such as "Date,Particulars,Debit,Credit,"; under HDR=YES these
        /// names come from the sheet's first row.
        /// </summary>
        public List<string> GetHeader(string sheetname)
        {
            var da = new OleDbDataAdapter(string.Format(SelectTopTenQuery, sheetname), this._xlConnection);
            var ds = new DataSet();
            da.FillSchema(ds, SchemaType.Source);
            da.Fill(ds);
            var xlHeaders = new List<string>();
            var headers = string.Empty;
            foreach (DataColumn dc in ds.Tables[0].Columns)
            {
                headers = headers + dc.ColumnName.Trim() + ",";
            }
            xlHeaders.Add(headers);

            return xlHeaders;
        }

        /// <summary>
        /// Calling this again does nothing, because CloseConnection checks the state first.
        /// </summary>
        public void Close()
        {
            this.CloseConnection();
        }

        private void CloseConnection()
        {
            if (this._xlConnection.State == ConnectionState.Open)
                this._xlConnection.Close();
        }
    }
}
