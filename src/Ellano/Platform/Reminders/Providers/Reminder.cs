/*
 * Wraps a list of instant reminders so they travel as one object.
 */
using System.Collections.Generic;

namespace Ellano.Platform.Reminders.Providers
{
    public class Reminder
    {
        #region [-> Public Properties <-]

        public List<InstantReminder> InstantReminders { get; set; }

        #endregion [-> Public Properties <-]
    }
}
