/*
 * Plain holder of three long totals with no behavior; a new instance reads zero in each until a
 * caller assigns it.
 */
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Reminders.Infos;
using Ellano.Platform.Reminders.Enums;
using Ex = Ellano.Data.ExpressionExtensions;
using Ellano.Platform.Communications.Enums;

namespace Ellano.Platform.Reminders.Infos
{
    /// <summary>
    /// Unread totals per category, used for badge counts.
    /// </summary>
    public class ReminderCount
    {
        /// <summary>
        /// A long cannot be null, so zero also stands for a count that was never filled in.
        /// </summary>
        public long NotificationCount { get; set; }
        public long TasksCount { get; set; }
        public long ChatsCount { get; set; }
    }
}
