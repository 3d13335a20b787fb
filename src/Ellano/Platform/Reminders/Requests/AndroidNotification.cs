/*
 * Carries the data for one Android push request: sender settings, message text, target tokens,
 * reminder links, badge and item counts, and redirect options, holding values only with no logic
 * of its own.
 */
using Ellano.Platform.Data;
using System.Collections.Generic;

namespace Ellano.Platform.Reminders.Requests
{
    /// <summary>
    /// Push request carrying a single token and a token list; both may be set.
    /// </summary>
    public class AndroidNotification : BaseRequest, IRequest
    {
        public string SenderId { get; set; }
        public string FCMServerKey { get; set; }
        public string Title { get; set; }
        public string Body { get; set; }
        public string URL { get; set; }
        public string ReceipentToken { get; set; }
        public string ReminderId { get; set; }
        /// <summary>
        /// Stays null unless a caller sets it; nothing here fills it from ReceipentToken.
        /// </summary>
        public List<string> ReceipentTokenlist { get; set; }
        public string UrlType { get; set; }
        public string ReminderUrl { get; set; }
        public string ReminderType { get; set; }
        public string IconUrl { get; set; }
        public long NotificationCount { get; set; }
        public long TasksCount { get; set; }
        public long ChatsCount { get; set; }
        /// <summary>
        /// A separate value; nothing here derives it from the other three counts.
        /// </summary>
        public long BadgeCount { get; set; }
        public Ellano.Core.Helpers.Reminder.Requests.AndroidRedirectOptions RedirectOptions { get; set; }
    }
}
