/*
 * Holds one reminder to be sent at once or on a schedule: subject, body, execution date, status,
 * target users and a list of filters tied to report ids. It carries data only, with no logic.
 */
using System;
using System.Collections.Generic;

namespace Ellano.Platform.Reminders.Providers
{
    public class InstantReminder
    {
        #region [-> Public Properties <-]

        public string Body { get; set; }
        public string Subject { get; set; }
        public string ActionUniqueId { get; set; }

        /// <summary>
        /// Nullable, so a reminder can exist with no execution date set.
        /// </summary>
        public DateTime? ExecutionDate { get; set; }
        public string ReportUniqueId { get; set; }
        public int ReminderStatus { get; set; }
        public bool IsScheduled { get; set; }
        public string Users { get; set; }


        public string String1 { get; set; }

        public string String2 { get; set; }

        public string String3 { get; set; }
        public bool IsDuplicate { get; set; }
        public string RefGuid { get; set; }

        public List<ReminderFilter> ReminderFilters { get; set; }
        #endregion [-> Public Properties <-]
    }
}
