/*
 * Maps the ellanoautomation_audits table twice, both times with a string key and the AuditId key
 * column. AuditEntity carries the full row: old and new entity text, table name, transaction,
 * status, sync and log state, and reference ids. AuditTransactionEntity exposes only
 * TransactionId. Changing the table or key name in one class alone would leave the two pointing at
 * different tables.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Platform.Data;

namespace Ellano.Platform.Automation.Entities
{
    [AuditAttribute(false)]
    internal class AuditEntity : BaseEntity, IEntity<string>
    {
        public string __Id { get; set; }
        public string AuditId { get; set; }
        /// <summary>
        /// OldEntity and NewEntity are plain strings, so any entity snapshot must be turned into
        /// text before it is stored here.
        /// </summary>
        public string OldEntity { get; set; }
        public string NewEntity { get; set; }
        public string TableName { get; set; }
        /// <summary>
        /// TransactionId is a Guid here, while ActiveEventLogEntity holds TransactionId as a
        /// string, so values passed between them need Guid formatting or parsing.
        /// </summary>
        public Guid TransactionId { get; set; }
        public int AuditStatusId { get; set; }
        public string AuditStatusName { get; set; }
        public string AuthToken { get; set; }
        public string Remarks { get; set; }
        public long CommentId { get; set; }
        public long RefId { get; set; }
        public string RefGuId { get; set; }
        public bool DisableRuleAction { get; set; }
        public long InstalledAppId { get; set; }
        public int SyncStatusId { get; set; }
        public int LogStatusId { get; set; }
        public string SyncErrorLog { get; set; }
        public bool IsSyncedData { get; set; }
        public string createdbyname { get; set; }
        public string __TableName
        {
            get { return "ellanoautomation_audits"; }
        }

        public string __PkColumn
        {
            get { return "AuditId"; }
        }


        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
    [AuditAttribute(false)]
    internal class AuditTransactionEntity : BaseEntity, IEntity<string>
    {
        public string __Id { get; set; }
        public Guid TransactionId { get; set; }

        public string __TableName
        {
            get { return "ellanoautomation_audits"; }
        }

        public string __PkColumn
        {
            get { return "AuditId"; }
        }

        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
