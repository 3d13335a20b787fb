// Stands in for System.Data.OleDb.OleDbConnection with the Jet/ACE Excel provider (Windows only): the
// members 043 ExcelHelper calls. The workbook named by "Data Source" (.xls or .xlsx) is read with
// ExcelDataReader.
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using ExcelDataReader;

namespace System.Data.OleDb
{
    public class OleDbConnection : IDisposable
    {
        static OleDbConnection()
        {
            // .xls (BIFF) workbooks keep their text in a Windows code page.
            Encoding.RegisterProvider(CodePagesEncodingProvider.Instance);
        }

        private readonly string dataSource;

        public OleDbConnection(string connectionString)
        {
            var builder = new DbConnectionStringBuilder { ConnectionString = connectionString };
            dataSource = builder.TryGetValue("Data Source", out var value) ? (string)value : null;
        }

        public ConnectionState State { get; private set; } = ConnectionState.Closed;

        public void Open()
        {
            if (!File.Exists(dataSource))
                throw new FileNotFoundException("The workbook '" + dataSource + "' could not be found.", dataSource);
            State = ConnectionState.Open;
        }

        public void Close()
        {
            State = ConnectionState.Closed;
        }

        public void Dispose()
        {
            Close();
        }

        // The sheets as the provider lists them: TABLE_NAME "Name$" ('quoted' when the name holds other
        // than letters, digits and '_'), TABLE_TYPE "TABLE", in the order of their names.
        public DataTable GetOleDbSchemaTable(Guid schema, object[] restrictions)
        {
            if (State != ConnectionState.Open)
                throw new InvalidOperationException("GetOleDbSchemaTable requires an open connection.");
            if (schema != OleDbSchemaGuid.Tables)
                throw new ArgumentException("Only OleDbSchemaGuid.Tables is served.", nameof(schema));

            var names = new List<string>();
            using (var reader = OpenWorkbook())
            {
                do
                {
                    var name = reader.Name + "$";
                    names.Add(Regex.IsMatch(reader.Name, @"^\w+$") ? name : "'" + name.Replace("'", "''") + "'");
                } while (reader.NextResult());
            }
            names.Sort(StringComparer.OrdinalIgnoreCase);

            var table = new DataTable("Tables");
            table.Columns.Add("TABLE_CATALOG");
            table.Columns.Add("TABLE_SCHEMA");
            table.Columns.Add("TABLE_NAME");
            table.Columns.Add("TABLE_TYPE");
            foreach (var name in names)
                table.Rows.Add(null, null, name, "TABLE");
            return table;
        }

        // A reader over the workbook's sheets; disposing it closes the file.
        internal IExcelDataReader OpenWorkbook()
        {
            var stream = File.Open(dataSource, FileMode.Open, FileAccess.Read, FileShare.ReadWrite);
            return ExcelReaderFactory.CreateReader(stream);
        }
    }
}
