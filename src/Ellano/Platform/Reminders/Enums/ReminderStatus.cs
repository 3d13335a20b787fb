/*
 * Reminder states numbered from 1, so zero names no member.
 */
namespace Ellano.Platform.Reminders.Enums;
public enum ReminderStatus
{
	UnRead = 1,
	Read = 2,
	NotSent = 3,
    Sent = 4,
	Delivered = 5,
	Started = 6,
	InProgress = 7,
	Completed = 8,
	Created = 9,
	Scheduled = 10,
	Runnning = 11
}
