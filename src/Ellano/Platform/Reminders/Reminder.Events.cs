/*
 * Lets code raise a reminder notification through a static event. With no subscriber,
 * QueueNotification does nothing; otherwise each handler runs synchronously, in subscription
 * order.
 */
using Ellano.Platform.Reminders.Infos;

namespace Ellano.Platform.Reminders;

public class ReminderBrocker
{
    public delegate void OnNotificationCreatedHandler(ReminderObject reminderObject);
    public static event OnNotificationCreatedHandler OnNotificationCreated;

    public static void QueueNotification(ReminderObject reminderobject)
    {
        if(OnNotificationCreated != null)
        OnNotificationCreated(reminderobject);
    }


}
