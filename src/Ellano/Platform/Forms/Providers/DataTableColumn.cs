/*
 * Describes one data-table column as settable data: its position, name, data type with length and
 * scale, and its not-null, unique, contact and audit-exclusion flags. It also holds the unique ids
 * that link the column to a control, a doc property and a doc type.
 */
using Ellano.Core;
using Ellano.Data.Enums;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Forms.Providers
{
    public class DataTableColumn : BaseProvider
    {
        public long IndexNumber { get; set; }
        public int Length { get; set; }
        public string Name { get; set; }
        public DataType DataType { get; set; }
        public long Scale { get; set; }
        public bool NotNull { get; set; }
        public string ControlUniqueId { get; set; }
        public string  DocpropertyUniqueId { get; set; }
        public string DocTypeUniqueId { get; set; }
        public string PropertyWidth { get; set; }
        public bool IsUnique { get; set; }
        public bool IsContact { get; set; }
        public bool IsExcludeFromAudit { get; set; }
    }
}
