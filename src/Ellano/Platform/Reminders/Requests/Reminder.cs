using System;
using System.Collections.Generic;
using System.Linq;
using Ellano.Platform.Data;

namespace Ellano.Platform.Reminders.Requests
{
    /// <summary>
    /// Request sent to create or deliver a reminder between two users; both numeric ids and Ellano
    /// ids identify sender and recipient.
    /// </summary>
    public class Reminder : BaseRequest, IRequest
    {
        #region [-> Public Properties <-]

        public string ReminderId { get; set; }

        public long FromUserId { get; set; }

        public long ToUserId { get; set; }

        public string FromEllanoId { get; set; }

        public string ToEllanoId { get; set; }

        public string FromUserName { get; set; }

        public string ToUserName { get; set; }

        /// <summary>
        /// ReminderTypeId and ReminderStatusId are plain ints, so nothing here limits them to known
        /// values.
        /// </summary>
        public int ReminderTypeId { get; set; }

        public string Subject { get; set; }

        public string Message { get; set; }

        public int ReminderStatusId { get; set; }

        /// <summary>
        /// Role Recipients
        /// </summary>
        public string RoleRecipients { get; set; }

        /// <summary>
        /// Ref url to redirect the user for the corresponding reminders
        /// </summary>
        public string ReminderUrl { get; set; }
        /// <summary>
        /// Rule id for the scheduled reminders
        /// </summary>
        public long RuleId { get; set; }
        /// <summary>
        /// Type of the reminders
        /// </summary>
        public string UrlType { get; set; }
        /// <summary>
        /// The guid reference which will be used for redirecting reminder from SignalR
        /// </summary>
        public string RefGuid { get; set; }
        /// <summary>
        /// The schedule rule action id for identifying the business event occurred
        /// </summary>
        public long RuleActionId { get; set; }
        /// <summary>
        /// The id of the actions executed for a particular entity
        /// </summary>
        public string ExecutedActionId { get; set; }
        /// <summary>
        /// Reminder Date 
        /// </summary>
        public DateTime ReminderDate { get; set; }

        /// <summary>
        /// TaskId 
        /// </summary>
        public long TaskId { get; set; }
        /// <summary>
        /// Icon Url 
        /// </summary>
        public string IconUrl { get; set; }
        /// <summary>
        /// Declared with new, so this hides the base RedirectOptions; code holding the object as
        /// BaseRequest reads the base property, not this one.
        /// </summary>
        new public RedirectOptions RedirectOptions { get; set; }
        #endregion [-> Public Properties <-]

    }

    /// <summary>
    /// Holds reminders as plain strings.
    /// </summary>
    public class ReminderData
    {
        public List<string> Reminders { get; set; }
    }
}
