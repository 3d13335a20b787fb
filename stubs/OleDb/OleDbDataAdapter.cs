// Stands in for System.Data.OleDb.OleDbDataAdapter (Windows only): the members 043 ExcelHelper calls.
// Fill serves "select * from [Sheet$]" on a workbook: the first row names the columns, as the Excel
// provider does by default (HDR=Yes).
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text.RegularExpressions;

namespace System.Data.OleDb
{
    public class OleDbDataAdapter
    {
        public OleDbDataAdapter(OleDbCommand selectCommand)
        {
            SelectCommand = selectCommand;
        }

        public OleDbCommand SelectCommand { get; set; }

        // Adds the sheet's rows to the table and gives their count. A column whose cells all hold one
        // type (Double, DateTime, Boolean, String) takes that type; a mixed one is read as text. Header
        // cells left empty or repeated give the column the provider's name F1, F2, ... by position.
        public int Fill(DataTable dataTable)
        {
            var match = Regex.Match(SelectCommand.CommandText, @"^\s*select\s+\*\s+from\s+\[(.+)\]\s*;?\s*$", RegexOptions.IgnoreCase);
            if (!match.Success)
                throw new NotSupportedException("Only \"select * from [Sheet$]\" is served: " + SelectCommand.CommandText);
            var sheet = match.Groups[1].Value;
            if (sheet.Length > 1 && sheet.StartsWith("'") && sheet.EndsWith("'"))
                sheet = sheet.Substring(1, sheet.Length - 2).Replace("''", "'");
            if (!sheet.EndsWith("$"))
                throw new NotSupportedException("Only whole sheets (\"Name$\") are served: " + sheet);
            sheet = sheet.Substring(0, sheet.Length - 1);

            var connection = SelectCommand.Connection;
            // As a data adapter does, a closed connection is opened for the fill and closed after it.
            bool opened = connection.State != ConnectionState.Open;
            if (opened) connection.Open();
            try
            {
                var rows = new List<object[]>();
                string[] header = null;
                using (var reader = connection.OpenWorkbook())
                {
                    while (!string.Equals(reader.Name, sheet, StringComparison.OrdinalIgnoreCase))
                    {
                        if (!reader.NextResult())
                            throw new InvalidOperationException("The workbook holds no sheet '" + sheet + "'.");
                    }
                    while (reader.Read())
                    {
                        var values = new object[reader.FieldCount];
                        for (int i = 0; i < values.Length; i++) values[i] = reader.GetValue(i);
                        if (header == null) header = values.Select(v => Convert.ToString(v, CultureInfo.InvariantCulture)?.Trim()).ToArray();
                        else rows.Add(values);
                    }
                }
                if (header == null) return 0;

                var columns = new DataColumn[header.Length];
                var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                for (int i = 0; i < header.Length; i++)
                {
                    var name = string.IsNullOrEmpty(header[i]) || names.Contains(header[i]) ? "F" + (i + 1) : header[i];
                    names.Add(name);
                    var types = rows.Select(r => i < r.Length ? r[i] : null).Where(v => v != null).Select(v => v.GetType()).Distinct().ToList();
                    columns[i] = dataTable.Columns[name] ?? dataTable.Columns.Add(name, types.Count == 1 ? types[0] : typeof(string));
                }

                foreach (var values in rows)
                {
                    var row = dataTable.NewRow();
                    for (int i = 0; i < columns.Length; i++)
                    {
                        var value = i < values.Length ? values[i] : null;
                        if (value != null && columns[i].DataType == typeof(string) && !(value is string))
                            value = Convert.ToString(value, CultureInfo.InvariantCulture);
                        row[columns[i]] = value ?? DBNull.Value;
                    }
                    dataTable.Rows.Add(row);
                }
                return rows.Count;
            }
            finally
            {
                if (opened) connection.Close();
            }
        }
    }
}
