/*
 * Sends a document as a list of name and value entries instead of fixed fields. Each entry is tied
 * to its property, document type, nesting level and table.
 */
using Ellano.Platform.Data;
using System.Collections.Generic;

namespace Ellano.Platform.Forms.Requests
{
    public class DynamicDocument: BaseRequest
    {
        public List<DynamicProperties> DynamicProperties {get; set;}
    }

    public class DynamicProperties
    {
        public long DocPropertyId { get; set; }
        public string DocPropertyName { get; set; }
        /// <summary>
        /// Held as a string whatever the property's own data type.
        /// </summary>
        public string Value { get; set; }
        public long DocTypeId { get; set; }
        public int Level { get; set; }
        public string TableName { get; set; }
    }
}
