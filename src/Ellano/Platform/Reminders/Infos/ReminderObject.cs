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
    /// Lightweight payload for raising a reminder to a single recipient, named by EllanoId.
    /// </summary>
    public class ReminderObject
    {
        public string EllanoId { get; set; }
        public string Subject { get; set; }
        public string Message { get; set; }
        public long RefId { get; set; }
        /// <summary>
        /// Plain int here, while Reminder uses the ReminderType enum; values must match that enum.
        /// </summary>
        public int ReminderType { get; set; }
        public string RefGuId { get; set; }
    }
}
