/*
 * Describes a document type as one row of ellanoforms_doctypes, keyed by doctypeid. It records
 * where the type's own data lives: its table, view, package, primary key and identity columns, and
 * its database type both as a DbType string and as a DbTypeId number. It also holds partition
 * settings and a ParentDocTypeId pointing at another type, and it declares no IsTransient method
 * of its own.
 */
using Ellano.Platform.Data;

using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;

namespace Ellano.Platform.Forms.Entities
{
    [Audit(false)]
    public class DocTypeEntity : BaseEntity, IEntity<long>, IEntity
    {
        public long __Id { get; set; }

        public string DocTypeName { get; set; }

        public bool IsCustom { get; set; }

        public string JSPath { get; set; }

        public string UniqueId { get; set; }

        public long DataListId { get; set; }

        public string DocTypeTableName { get; set; }

        public string PrimaryKeyColumn { get; set; }

        public string DbType { get; set; }

        public string DocTypeViewName { get; set; }

        public string PackageName { get; set; }

        public bool IsIdentity { get; set; }

        public string Identitycolumn { get; set; }

        public bool IsExcludeFromAudit { get; set; }

        public string PartitionColumn { get; set; }

        public bool EnablePartition { get; set; }

        public long ParentDocTypeId { get; set; }

        public int DbTypeId { get; set; }

        public string __TableName
        {
            get
            {
                return "ellanoforms_doctypes";
            }
        }

        public string __PkColumn
        {
            get { return "doctypeid"; }
        }
    }
}
