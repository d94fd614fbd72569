/*
 * Checks whether a delimited text file reads as a table with the expected number of columns and at
 * least one row. CreateSchema writes a Schema.ini beside the file that describes it as
 * tab-delimited with no header row. IsValidCsv calls it first, then reads the whole file through
 * the Jet OLE DB text driver into a DataSet. Any exception along the way yields false.
 */
using System;
using System.IO;
using System.Text;

namespace ExpenseManager.Upload
{
    public class CSVParser
    {
        public void CreateSchema(string Filename) 
        {
            StringBuilder schema = new StringBuilder();

            string fName = Path.GetFileName(Filename);


            // The section name must match the file name so the text driver applies these settings
            // to that file.
            schema.AppendLine("[" + fName + "]");
            schema.AppendLine("ColNameHeader=False");
            schema.AppendLine("Format=TabDelimited");
            schema.AppendLine("TextDelimiter=^");

            // Writing replaces any existing Schema.ini in the same directory with this single
            // section.
            string SchemaPath = Path.Combine(Path.GetDirectoryName(Filename), "Schema.ini");



            File.WriteAllText(SchemaPath, schema.ToString());
        
        }
         public bool IsValidCsv(string csvFilePath)
        {
            try
            {
                CreateSchema(csvFilePath);
                const string extendedProperties = "Extended Properties= \"Text;FMT=TabDelimited;HDR=NO\"";
                string directoryName = Path.GetDirectoryName(csvFilePath);
                string fileName = Path.GetFileName(csvFilePath);
                // The directory is the data source, and the file itself is the table named in the
                // query.
                var excelConnection = new System.Data.OleDb.OleDbConnection("Provider=Microsoft.Jet.OLEDB.4.0;Data Source=" + directoryName + ";" + extendedProperties);
                // Brackets quote the file name as a table name, and closing brackets are removed
                // so the name cannot end early; "a]b.txt" is queried as "ab.txt".
                System.Data.OleDb.OleDbCommand excelCommand = new System.Data.OleDb.OleDbCommand("SELECT * FROM [" + fileName.Replace("]", string.Empty) + "]", excelConnection);
                System.Data.OleDb.OleDbDataAdapter objAdapter = new System.Data.OleDb.OleDbDataAdapter(excelCommand);
                excelConnection.Open();
                System.Data.DataSet objDataSet = new System.Data.DataSet();
                objAdapter.Fill(objDataSet);
                excelConnection.Close();
                if (objDataSet.Tables.Count > 0)
                {
                    // Only 47 or 48 columns pass; a table with 46 columns falls through to the
                    // final return false.
                    if (objDataSet.Tables[0].Columns.Count == 47 || objDataSet.Tables[0].Columns.Count == 48)
                    {
                        if (objDataSet.Tables[0].Rows.Count > 0)
                            return true;
                        else
                            return false;
                    }
                }
            }
            catch (Exception)
            {
                // Failures in writing the schema, opening the connection or reading the file all
                // give false instead of propagating.
                return false;
            }

            return false;

        }
    }
}
