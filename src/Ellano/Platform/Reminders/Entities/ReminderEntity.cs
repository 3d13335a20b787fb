/*
 * Describes a reminder from one user to another, with subject, message, URL, type, status and
 * action fields, kept in EllanoCommunications_Reminders. Unlike the other entities it has a string
 * key and no mapping attributes, so its table and key names come only from __TableName and
 * __PkColumn.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Reminders.Entities
{
    class ReminderEntity : BaseEntity, IEntity<string>, IEntity
    {
        /// <summary>
        /// __Id and ReminderId are separate properties, and __PkColumn names ReminderId as the key
        /// column.
        /// </summary>
        public string __Id { get; set; }
        public string ReminderId { get; set; }
        public long FromUserId { get; set; }
        public long ToUserId { get; set; }
        public string RefGuid { get; set; }
        public string FromUserName { get; set; }
        public string ToUserName { get; set; }
        public int ReminderTypeId { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public int ReminderStatusId { get; set; }
        public string RoleRecipients { get; set; }
        public string ReminderUrl { get; set; }
        public string UrlType { get; set; }
        public long RuleActionId { get; set; }
        public string ExecutedActionId { get; set; }
        public int ExecuteStatusId { get; set; }
        /// <summary>
        /// Non-nullable, so an unset value is DateTime.MinValue.
        /// </summary>
        public DateTime ReminderDate { get; set; }
        public long TaskId { get; set; }
        public string IconUrl { get; set; }
        /// <summary>
        /// Plain text, not a typed RedirectOptionsEntity.
        /// </summary>
        public string RedirectOptions { get; set; }

        public string __TableName => "EllanoCommunications_Reminders";
        public string __PkColumn => "ReminderId";
       
        public bool IsTransient()
        {
            throw new NotImplementedException();
        }
    }
}
