/*
 * Describes one reminder sent from one user to another. Sender and recipient are given as numeric
 * ids, EllanoIds and names, alongside the subject, message, type, status, links and counts. It
 * derives from NBaseInfo and overrides __TableName and __PkColumn to name
 * ellanocommunications_reminders and its ReminderId key. GetQuery selects from that table with no
 * columns named and no joins.
 */
using System;
using System.ComponentModel.DataAnnotations;
using System.ComponentModel.DataAnnotations.Schema;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;

using Ellano.Platform.Data;
using Ellano.Platform.Communications.Enums;
using Ellano.Platform.Reminders.Enums;
using Info = Ellano.Platform.Reminders.Infos.Reminder;
using Entity = Ellano.Platform.Reminders.Entities.ReminderEntity;
using Ellano.Platform.Data;

namespace Ellano.Platform.Reminders.Infos
{
    public class Reminder : NBaseInfo, IInfo
    {
        public enum Property
        {
            ReminderId,
            FromEllanoId,
            ToEllanoId,
            From,
            To,
            ReminderTypeId,
            Subject,
            Message,
            ReminderStatusId,
            CreatedDate,
            Status,
            ReminderType,
            RefGuid,
            ExecutedActionId,
            ToUserId
        }

        /// <summary>
        /// A string, matching the string key of ReminderEntity.
        /// </summary>
        public string ReminderId { get; set; }
        public long FromUserId { get; set; }
        public long ToUserId { get; set; }
        public string FromEllanoId { get; set; }
        public string ToEllanoId { get; set; }
        public string FromUserName { get; set; }
        public string ToUserName { get; set; }
        public int ReminderTypeId { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public int ReminderStatusId { get; set; }
        /// <summary>
        /// ReminderStatusId and ReminderTypeId hold numbers, while ReminderStatus and ReminderType
        /// hold enum values; nothing in this class keeps each pair in step.
        /// </summary>
        public RecipientStatus ReminderStatus { get; set; }
        public ReminderType ReminderType { get; set; }
        public string URL { get; set; }
        public string UrlType { get; set; }
        public string ExecuteActionId { get; set; }
        public long RuleActionId { get; set; }
        public long TaskCount { get; set; }
        public long NotificationsCount { get; set; }
        public DateTime ReminderDate { get; set; }
        public string RoleRecipients { get; set; }
        public string ReminderUrl { get; set; }
        public string RefGuid { get; set; }
        public long TaskId { get; set; }
        public long RefId { get; set; }
        public long InstalledAppId { get; set; }
        public string IconUrl { get; set; }
        /// <summary>
        /// RedirectOptions is a string and RedirectOptionsObject a typed RedirectOptions. This
        /// class does not convert between them, so whoever fills one must also fill the other if
        /// both are read.
        /// </summary>
        public string RedirectOptions { get; set; }
        public RedirectOptions RedirectOptionsObject { get; set; }


        public override string __TableName
        {
            get { return "ellanocommunications_reminders"; }
        }

        public override Select GetQuery()
        {
            var query = new Select("ellanocommunications_reminders");
                

            return query;
                          
        }
        public override string __PkColumn
        {
            get { return "ReminderId"; }
        }

        /// <summary>
        /// Uses lower-case createddate and an ascending order, so the oldest reminders come first.
        /// </summary>
        public SortList GetDefaultSort()
        {
            var list = new SortList();
            list.Add(new Sort("createddate", SortOrder.Ascending));
            return list;
        }


    }
}
