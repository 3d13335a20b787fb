using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace Ellano.Core.Helpers
{
    /// <summary>
    /// JSON conversions on Newtonsoft.Json: objects from JSON text, JSON text from objects, and a
    /// table as a list of column-name dictionaries.
    /// </summary>
    public class JsonHelper
    {
        public static T DeserializeJson<T>(string json)
        {
            return JsonConvert.DeserializeObject<T>(json);
        }

        /// <summary>
        /// Reads the text as the given type; ExpandoObject and dictionaries of object get nested
        /// objects as JSON objects (ExpandoObject: as ExpandoObjects).
        /// </summary>
        public static object DeserializeJson(string json, Type type, JsonSerializerSettings settings = null)
        {
            return JsonConvert.DeserializeObject(json, type, settings);
        }

        public static Task<string> Serialize(object obj)
        {
            return Task.FromResult(JsonConvert.SerializeObject(obj));
        }

        /// <summary>
        /// One dictionary per row, keyed by column name; DBNull becomes null.
        /// </summary>
        public static List<Dictionary<string, object>> ToJson(DataTable table)
        {
            var rows = new List<Dictionary<string, object>>();
            foreach (DataRow row in table.Rows)
            {
                var values = new Dictionary<string, object>();
                foreach (DataColumn column in table.Columns)
                    values[column.ColumnName] = row[column] == DBNull.Value ? null : row[column];
                rows.Add(values);
            }
            return rows;
        }
    }
}
