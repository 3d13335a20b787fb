/*
 * Row shape for reminders stored in EllanoCommunications_Reminders and keyed by the ReminderId
 * column, as __PkColumn states. It mirrors most fields of the Reminder info but keeps the redirect
 * options only as a string.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Data.Properties;
using Ellano.Platform.Data;

namespace Ellano.Platform.Reminders.Entities
{
    public class ReminderEntity : BaseEntity, IEntity<string>
    {
        /// <summary>
        /// Comes from IEntity&lt;string&gt;; nothing in this class sets __Id or ties it to
        /// ReminderId.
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
        public DateTime ReminderDate { get; set; }
        public long TaskId { get; set; }
        public string IconUrl { get; set; }
        /// <summary>
        /// Unlike Reminder, there is no typed RedirectOptions object here, so the options exist
        /// only as this string.
        /// </summary>
        public string RedirectOptions { get; set; }

       
        public string __TableName
        {
            get { return "EllanoCommunications_Reminders"; }
        }

        public string __PkColumn
        {
            get { return "ReminderId"; }
        }
    }
}
