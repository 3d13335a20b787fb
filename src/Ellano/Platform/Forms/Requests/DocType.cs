/*
 * Describes a document type and the database objects behind it: the table and view names, the
 * primary key and identity columns, the database type, partitioning and audit options, and an
 * optional parent type.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;

namespace Ellano.Platform.Forms.Requests
{
    public class DocType: BaseRequest
    {
        #region System
        public long DocTypeId { get; set; }
        public long DocTypeGroupId { get; set; }
        public string DocTypeName { get; set; }
        public bool IsCustom { get; set; }
        public string JSPath { get; set; }
        public string UniqueId { get; set; }
        public long DataListId { get; set; }
        public string DocTypeTableName { get; set; }
        public string DocTypeViewName { get; set; }
        public string PrimaryKeyColumn { get; set; }
        /// <summary>
        /// DbType carries the database kind as text and DbTypeId carries it as a number. Both
        /// travel on the same request, and nothing here keeps them in step.
        /// </summary>
        public string DbType { get; set; }
        public int DbTypeId { get; set; }
        public string identityColumn { get; set; }
        public string PackageName { get; set; }
        public bool IsIdentity { get; set; }
        public bool IsExcludeFromAudit { get; set; }
        public string PartitionColumn { get; set; }
        public long ParentDocTypeId { get; set; }
        public bool EnablePartition { get; set; }
        #endregion
    }
}
