/*
 * Settings bag describing one entity write: its table and primary key, id and identity flag,
 * new-row flag, audit, sync and dynamic-save switches, and a list of user columns.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Data
{
    public class EntityOptions
    {
        public object Id { get; set; }

        public bool IsIdentity { get; set; }

        public string TableName { get; set; }
        public string PkColumn { get; set; }

        public bool IsNewEntity { get; set; }

        public bool IsExcludeFromAudit { get; set; }
        public bool IsSyncEnabled { get; set; }
        public bool IsDynamicSave { get; set; }

        public List<string> UserColumns { get; set; }
    }
}
