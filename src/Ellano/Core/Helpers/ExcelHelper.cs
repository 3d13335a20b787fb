/*
 * Reads tabular files into DataTables and writes DataTables out as CSV or template-filled text
 * files. Reading picks a route by extension: OLE DB for xls/xlsx and CsvHelper for csv, while
 * XmlToDataTableAsync loads XML through a DataSet. Every writer first calls GetPath, which cleans
 * the caller's path, makes sure a folder exists under wwwroot and returns both the local file path
 * and the relative path handed back to the caller. After writing, and also after most reads, the
 * file goes through SaveFileToServerAsync, which uploads it through the shared file helper only
 * when the FileProvider setting is "1". Both static fields are filled once, when the type is first
 * used.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.OleDb;
using System.Text;
using System.Xml;
using System.IO;
using CsvHelper;
using CsvHelper.Configuration;
using System.Dynamic;
using System.Linq;
using System.Globalization;
using Ellano.Configurations;
using Ellano.Core.Helpers.FileHelper;
using FileInfo = System.IO.FileInfo;
using Ellano.Dependency;

using Ellano.Platform.Data;
using System.Threading.Tasks;
using System.Text.RegularExpressions;

namespace Ellano.Core.Helpers
{
	public class ExcelHelper
	{
        /// <summary>
        /// Read once from configuration: null or "2" keeps output directly under wwwroot, and any
        /// other value writes into wwwroot/_files/temp; only "1" also triggers the upload.
        /// </summary>
        private static string fileProvider = ConfigurationRegistry.Configuration["FileProvider"];
        /// <summary>
        /// Resolved once from the container and shared by every call; it supplies CSV read streams
        /// and performs uploads.
        /// </summary>
        protected internal static IFileHelper fileHelper = DependencyConfig.Resolve<IFileHelper>();
        /// <summary>
        /// Removes spaces and slashes, then appends the current date as year, abbreviated month
        /// name and day, so the same title on the same day always gives the same name.
        /// </summary>
        private static string getUniqueFileName(string reportTitle)
        {
            // A null title becomes an empty string so the Replace calls below do not throw.
            if (string.IsNullOrEmpty(reportTitle))
                reportTitle = "";
            return reportTitle.Replace(" ", "").Replace("/", "").Trim() + "_" + DateTime.Now.ToString("yyyyMMMdd");
        }

        /// <summary>
        /// Matched by exact, case-sensitive comparison, so an extension such as "XLSX" is rejected.
        /// </summary>
        static readonly string[] allowedFormats = { "xls", "xlsx", "csv" };

		/// <summary>
		/// Hands off to the two-argument overload, which picks the sheet from the workbook schema
		/// on its own.
		/// </summary>
		public static async Task<DataTable> ToDataTableAsync(string path)
		{
			string workSheetName = path.Substring(path.LastIndexOf("\\") + 1).Trim(".xls".ToCharArray());
			return await ToDataTableAsync(path, workSheetName);
		}
        /// <summary>
        /// CSV lines are exposed through CsvDataReader as an IDataReader; its header row names the
        /// columns and DataTable.Load copies every record.
        /// </summary>
        public static async Task<DataTable> ConvertCSVtoDataTableAsync(string strFilePath)
        {
            DataTable dt = new DataTable();
            // Setting BadDataFound to null makes CsvHelper skip malformed fields, such as stray
            // quotes, instead of raising an error.
            var configurations = new CsvConfiguration(System.Globalization.CultureInfo.InvariantCulture)
            {
                BadDataFound = null,
            };
            using (var reader = await fileHelper.GetStreamReaderAsync(strFilePath))
            using (var csv = new CsvReader(reader, configurations))
            using (var dr = new CsvDataReader(csv))
            {
                dt = new DataTable();
                dt.Load(dr);
            }
            return dt;
        }

        /// <summary>
        /// Validates the extension first and throws before opening anything when the format is not
        /// in allowedFormats.
        /// </summary>
        public static async Task<DataTable> ToDataTableAsync(string path, string WorkSheetName)
        {
            string extension = Path.GetExtension(path).TrimStart('.'); // extension without the leading dot
            if (!allowedFormats.Contains(extension))
                throw new Exception(extension + " format is not supported");

            DataTable dt = new DataTable();

            if (extension == "xls" || extension == "xlsx")
            {
                string cmdstr = "";
                string cStrForExcel2007 = "Provider=Microsoft.Jet.OLEDB.4.0;Data Source="
                    + path + ";Extended Properties=Excel 8.0;";

                string cStrForExcel2010 = "Provider=Microsoft.ACE.OLEDB.12.0;Data Source="
                    + path + ";Extended Properties=Excel 12.0;";

                string cStr = "";
                if (Path.GetExtension(path) == "xls")
                    cStr = cStrForExcel2007;
                else
                    cStr = cStrForExcel2010;

                // The connection is opened only to read the sheet list; the adapter later opens
                // and closes it again on its own during Fill.
                OleDbConnection con = new OleDbConnection(cStr);
                con.Open();
                DataTable schemadt = con.GetOleDbSchemaTable(OleDbSchemaGuid.Tables, null);
                con.Close();
                // When the provider returns no schema, the method returns null rather than an
                // empty table.
                if (schemadt == null) return null;

                // Only the first entry of the schema table is read, so any other sheets in the
                // workbook are ignored.
                string excelSheet = schemadt.Rows[0]["TABLE_NAME"].ToString();
                cmdstr = "select * from [" + excelSheet + "]";

                OleDbCommand cmd = new OleDbCommand(cmdstr, con);
                OleDbDataAdapter adap = new OleDbDataAdapter(cmd);
                adap.Fill(dt);
            }
            else if (extension == "csv")
            {
                dt = await ConvertCSVtoDataTableAsync(path);
            }
            else if (Path.GetExtension(path) == ".xml")
            {
                dt = await XmlToDataTableAsync(path);
            }
            // The source file is passed on for upload under its own path; nothing is uploaded
            // unless the provider setting is "1".
            await SaveFileToServerAsync(path);
            return dt;
        }

        #region Read Xml
        /// <summary>
        /// ReadXml infers a schema from the document, and only the first table that this produces
        /// is returned.
        /// </summary>
        public static async Task<DataTable> XmlToDataTableAsync(string path)
        {
            DataSet ds = new DataSet();
            using (XmlReader xmlFile = XmlReader.Create(path, new XmlReaderSettings()))
                ds.ReadXml(xmlFile);
            DataTable dt = new DataTable();
            dt = ds.Tables[0];
            await SaveFileToServerAsync(path);
            return dt;
        }
        #endregion

        #region Write Csv file

        /// <summary>
        /// Passes an empty title, so GetPath names the file from a timestamp.
        /// </summary>
        public static async Task<string> DataTabletoCsv(string path, DataTable dt)
        {
            return await DataTabletoCsvAsync(path, dt, Format.CommaSeperatedValue, "");
        }
        /// <summary>
        /// Writes CSV by hand: each line is a format string of numbered placeholders, and commas
        /// inside values become spaces instead of being quoted, so "1,200" is written as "1 200".
        /// </summary>
        public static async Task<string> DataTabletoCsvAsync(string path, DataTable dt, Format exportFormat, string title)
        {
            var paths = GetPath(path, title, ".csv");

            string filePath = paths.Item1;
            string result = paths.Item2;
            using (FileStream fs = System.IO.File.Create(filePath))
            {
                StreamWriter sw = new StreamWriter(fs);
                string[] datacolumns = new string[dt.Columns.Count];
                string pams = "";
                int i = 0;
                foreach (DataColumn dc in dt.Columns)
                {
                    datacolumns[i] = dc.ColumnName;
                    // For three columns this builds "{0},{1},{2}" once and reuses it for the
                    // header and for every row.
                    pams += "{" + i + "},";
                    i++;
                }
                pams = pams.TrimEnd(',');
                sw.WriteLine(pams, datacolumns);
                foreach (DataRow dr in dt.Rows)
                {
                    string[] values = new string[dt.Columns.Count];
                    i = 0;
                    foreach (DataColumn dc in dt.Columns)
                    {
                        values[i] = dr[dc.ColumnName].ToString().Replace(',', ' ');
                        i++;
                    }
                    sw.WriteLine(pams, values);
                }
                // The writer is closed before the stream so its buffered text is flushed into the
                // file.
                sw.Close();
                fs.Close();
            }
            // Uploads under the relative path, which is also what the caller receives.
            await SaveFileToServerAsync(filePath, result);
            return result;
        }
        public static async Task<ActionResponse<string>> ConvertDataTabletoCsvAsync(string path, DataTable dt)
        {
            return await ConvertDataTableToCsvAsync(path, dt, "");
        }
        /// <summary>
        /// Appends a slash, removes "~" and "wwwroot", then collapses double slashes twice so that
        /// runs of three are also reduced; "~/wwwroot/reports" becomes "/reports/".
        /// </summary>
        private static string _sanitizePath(string path)
        {
            path += "/";
            path = path.Replace("~", "").Replace("wwwroot", "").Replace("//", "/").Replace("//", "/");
            return path;
        }
        /// <summary>
        /// Running the path through _sanitizePath again has no further effect, because an already
        /// cleaned path keeps the same form.
        /// </summary>
        private static string CreateDirectory(string path)
        {
            string tempPath = _sanitizePath(path);
            if (fileProvider == null || fileProvider == "2")
            {
                // Trailing slash is kept, so "/reports/" becomes "wwwroot/reports/" and a file
                // name can be appended directly.
                tempPath = Path.Combine("wwwroot", tempPath.TrimStart('/'));
            }
            else
            {
                tempPath = Path.Combine("wwwroot/_files/temp", tempPath.TrimStart('/'));
            }
            // CreateDirectory also creates any missing parent folders.
            if (!Directory.Exists(tempPath)) Directory.CreateDirectory(tempPath);
            return tempPath;
        }

        /// <summary>
        /// Unlike DataTabletoCsvAsync, CsvWriter quotes and escapes fields as needed, so commas and
        /// quotes in values are preserved.
        /// </summary>
        private static async Task<string> _ConvertDataTableToCsvAsync(string path, DataTable dt, string title)
        {
            var paths = GetPath(path, title, ".csv");

            string filePath = paths.Item1;
            string result = paths.Item2;

            using (var writer = System.IO.File.CreateText(filePath))
            using (var csv = new CsvWriter(writer, CultureInfo.InvariantCulture))
            {
                // Header record: column names in table order, ended by NextRecord.
                for (int i = 0; i < dt.Columns.Count; i++)
                {
                    csv.WriteField(dt.Columns[i].ColumnName);
                }
                csv.NextRecord();
                for (int i = 0; i < dt.Rows.Count; i++)
                {
                    for (int j = 0; j < dt.Columns.Count; j++)
                    {
                        csv.WriteField(dt.Rows[i][j]);
                    }
                    csv.NextRecord();
                }
            }
            // The provider check repeats the one inside SaveFileToServerAsync, so the outcome is
            // the same either way.
            if (fileProvider == "1") await SaveFileToServerAsync(filePath, result);
            return result;
        }
        public static async Task<ActionResponse<string>> ConvertDataTableToCsvAsync(string path, DataTable dt, string title)
        {
            string finalpath = await _ConvertDataTableToCsvAsync(path, dt, title);
            return ActionResponse<string>.CreateSuccessResponse("File Created Success", finalpath);
        }
        public static async Task<ActionResponse<string>> DataTableToCsvForColumnWiseAsync(string path, DataTable dt, string filename)
        {
            string resultpath = await _DataTableToCsvForColumnWiseAsync(path, dt, filename);
            return ActionResponse<string>.CreateSuccessResponse("File Created Success", resultpath);
        }
        /// <summary>
        /// Transposes only the first row: one line per column, holding the column name and that
        /// row's value in quotes; a table with no rows produces an empty file.
        /// </summary>
        private static async Task<string> _DataTableToCsvForColumnWiseAsync(string path, DataTable dt, string filename)
        {
            var paths = GetPath(path, filename, ".csv");

            string filePath = paths.Item1;
            string result = paths.Item2;

            using (FileStream fs = System.IO.File.Create(filePath))
            {
                StreamWriter sw = new StreamWriter(fs);
                string pams = "";
                if (dt.Rows.Count > 0)
                {
                    var datacolumns = new string[2];
                    DataRow firstRow = dt.Rows[0];
                    pams = "{0},{1}";
                    foreach (DataColumn dc in dt.Columns)
                    {
                        datacolumns[0] = dc.ColumnName;
                        // The value is stripped of commas, quotes and non-ASCII text, so "Zürich,
                        // CH" is written as "Zrich  CH"; column names are written unchanged.
                        datacolumns[1] = "\"" + (SanitizeString(firstRow[dc.ColumnName].ToString().Replace(',', ' ').Replace('"', ' '))) + "\"";
                        sw.WriteLine(pams, datacolumns);
                    }
                }
                sw.Close();
                fs.Close();
            }
            if (fileProvider == "1") await SaveFileToServerAsync(filePath, result);
            return result;
        }

        private static string SanitizeString(string input)
        {
            // Removes each run of characters outside U+0000 to U+007F after replacing commas and
            // quotes with spaces.
            return Regex.Replace(input.Replace(",", " ").Replace("\"", " "), @"[^\u0000-\u007F]+", string.Empty);
        }
        #endregion

        #region Save CSV
        /// <summary>
        /// Output carries an .xls extension, but its content is the header, one template copy per
        /// row and the footer, written as plain text.
        /// </summary>
        public static async Task<string> DataTableToTemplateAsync(string path, DataTable dt, string title, string headerText, string templateText, string footerText, Dictionary<string, object> tokens)
        {
            var paths = GetPath(path, title, ".xls");

            string filePath = paths.Item1;
            string result = paths.Item2;

            using (FileStream fs = System.IO.File.Create(filePath))
            {
                StreamWriter sw = new StreamWriter(fs);
                StringBuilder builder = new StringBuilder();

                // {{title}} is filled before the tokens, and token keys are lowercased, so a key
                // "Name" only fills "{{name}}".
                headerText = headerText.Replace("{{title}}", title);
                foreach (var ele in tokens)
                {
                    string val = ele.Value != null ? ele.Value.ToString() : "";
                    headerText = headerText.Replace("{{" + ele.Key.ToLower() + "}}", val);
                }

                // Fills any remaining column placeholders in the header with values from the first
                // row; with no rows this returns nothing, so the header is left out.
                var headText = GetText(dt, headerText, templateText, true);
                builder.Append(headText.ToString());

                // Fills the row template once per row, in table order.
                var tempText = GetText(dt, headerText, templateText, false);
                builder.Append(tempText.ToString());

                builder.Append(footerText);
                sw.WriteLine(builder.ToString());
                sw.Close();
                fs.Close();
                // Uploads while still inside the using block, after both the writer and the stream
                // have been closed.
                await SaveFileToServerAsync(filePath, result);
            }
            return result;
        }
        /// <summary>
        /// When isFirstRow is true, only row 0 is processed and the filled header is returned;
        /// otherwise every row fills a fresh copy of templateText.
        /// </summary>
        private static StringBuilder GetText(DataTable dt, string headerText, string templateText, bool isFirstRow)
        {
            StringBuilder builder = new StringBuilder();
            foreach (DataRow dr in dt.Rows)
            {
                string sampleTemp = templateText;
                int index = dt.Rows.IndexOf(dr);
                
                if ((index > 0 && isFirstRow))
                {
                    break;
                }
                foreach (DataColumn dc in dt.Columns)
                {
                    string dtColumn = dc.ColumnName;
                    // Commas in values become spaces, and column placeholders match the column
                    // name case-sensitively.
                    string colVal = dr[dc.ColumnName].ToString()
                        .Replace(',', ' ');
                    sampleTemp = sampleTemp.Replace("{{" + dtColumn + "}}", colVal);
                    if (isFirstRow)
                    {
                        headerText = headerText.Replace("{{" + dtColumn + "}}", colVal);
                    }
                }
                if (!isFirstRow) builder.Append(sampleTemp);
                else builder.Append(headerText);
            }
            return builder;
        }

        #endregion

        /// <summary>
        /// Uploads the file under the same path it was read from.
        /// </summary>
        protected internal static async Task<string> SaveFileToServerAsync(string filePath)
        {
            return await SaveFileToServerAsync(filePath, filePath);
        }
        /// <summary>
        /// Returns the upload result only when the provider is "1" and the file exists locally; in
        /// every other case it returns an empty string.
        /// </summary>
        protected internal static async Task<string> SaveFileToServerAsync(string filePath, string actualpath)
        {
            if (fileProvider == "1")
            {
                FileInfo fileInfo = new FileInfo(filePath);
                if (fileInfo.Exists)
                {
                    byte[] bytes = System.IO.File.ReadAllBytes(filePath);
                    // Wraps the whole file content read into memory, with FilePath set to the
                    // relative path the caller sees.
                    Ellano.Core.Helpers.Files.Requests.File obj = new(bytes, string.Empty)
                    {
                        FilePath = actualpath
                    };
                    return await fileHelper.SaveFileAsync(obj, 1);
                }
            }
            return string.Empty;
        }

        /// <summary>
        /// Item1 is the local path under the wwwroot folder, and Item2 is the cleaned relative path
        /// plus the file name; "~/wwwroot/reports" with "Sales Report" and ".csv" gives Item2
        /// "/reports/SalesReport_" followed by the date and ".csv".
        /// </summary>
        protected internal static Tuple<string, string> GetPath(string path, string filename, string type)
        {
            path = _sanitizePath(path);
            string tempPath = CreateDirectory(path);

            if (string.IsNullOrEmpty(filename))
            {
                // With no name given, a timestamp down to milliseconds becomes the file name.
                filename = DateTime.Now.ToString("ddMMyyyyhhmmssfff") + type;
            }
            else
            {
                filename = getUniqueFileName(filename) + type;
            }

            string filePath = tempPath + filename;
            string result = path + filename;

            return Tuple.Create(filePath, result);
        }
    }
}
