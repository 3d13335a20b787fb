/*
 * Builds Firebase Cloud Messaging payloads for Android and iOS and posts them synchronously. Both
 * public methods put the data block from GetData next to a platform-specific notification block.
 * They pass the whole dictionary to Send, which adds the credentials headers and returns the
 * RestResponse.
 */
using System.Collections.Generic;
using Ellano.Configurations;
using Ellano.Platform.Reminders.Requests;
using RestSharp;

namespace Ellano.Platform.Reminders
{
    /// <summary>
    /// Mobile pushes of a reminder through Firebase Cloud Messaging (HTTP send API): the tenant's
    /// server key and sender id authorise the call, the device tokens are the recipients. The
    /// endpoint is the setting AndroidSettings:FcmUrl.
    /// </summary>
    public partial class ReminderHelper
    {
        /// <summary>
        /// All tokens in ReceipentTokenlist get the same message, shown with its title, body and
        /// icon.
        /// </summary>
        public static RestResponse SendReminderToAndroid(AndroidNotification notification)
        {
            return Send(notification, new Dictionary<string, object>
            {
                { "registration_ids", notification.ReceipentTokenlist },
                { "notification", new Dictionary<string, object> { { "title", notification.Title }, { "body", notification.Body }, { "icon", notification.IconUrl } } },
                { "data", GetData(notification) }
            });
        }

        /// <summary>
        /// iOS pushes add high priority and content_available, show BadgeCount as the app badge and
        /// play the default sound. They take the same AndroidNotification type.
        /// </summary>
        public static RestResponse SendNotificationToIOS(AndroidNotification notification)
        {
            return Send(notification, new Dictionary<string, object>
            {
                { "registration_ids", notification.ReceipentTokenlist },
                { "priority", "high" },
                { "content_available", true },
                { "notification", new Dictionary<string, object> { { "title", notification.Title }, { "body", notification.Body }, { "badge", notification.BadgeCount }, { "sound", "default" } } },
                { "data", GetData(notification) }
            });
        }

        /// <summary>
        /// The data block is identical for both platforms and carries the reminder's id, its links,
        /// redirect options and the notification, task and chat counts.
        /// </summary>
        static Dictionary<string, object> GetData(AndroidNotification notification)
        {
            return new Dictionary<string, object>
            {
                { "reminderid", notification.ReminderId },
                { "url", notification.URL },
                { "urltype", notification.UrlType },
                { "reminderurl", notification.ReminderUrl },
                { "remindertype", notification.ReminderType },
                { "notificationcount", notification.NotificationCount },
                { "taskscount", notification.TasksCount },
                { "chatscount", notification.ChatsCount },
                { "redirectoptions", notification.RedirectOptions }
            };
        }

        /// <summary>
        /// A new client is made on every call from the configured endpoint. The call blocks until
        /// FCM answers, and RestSharp's Execute reports failures in the returned response rather
        /// than by throwing.
        /// </summary>
        static RestResponse Send(AndroidNotification notification, Dictionary<string, object> body)
        {
            var client = new RestClient(ConfigurationRegistry.Configuration["AndroidSettings:FcmUrl"]);
            var request = new RestRequest("", Method.Post);
            request.AddHeader("Authorization", "key=" + notification.FCMServerKey);
            request.AddHeader("Sender", "id=" + notification.SenderId);
            request.AddJsonBody(body);
            return client.Execute(request);
        }
    }
}
