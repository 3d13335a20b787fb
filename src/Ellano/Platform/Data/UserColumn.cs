/*
 * Pairs a column name with an IsEmployee flag.
 */
using System.Text.Json;
using System.Text.Json.Serialization;

namespace Ellano.Platform.Data
{
    public class UserColumn
    {     
        public string ColumnName { get; set; }
        public bool IsEmployee { get; set; }   
    }
}
