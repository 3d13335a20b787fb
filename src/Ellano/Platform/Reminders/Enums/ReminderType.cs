/*
 * Kinds of reminder, numbered 1 to 11; zero names none.
 */
namespace Ellano.Platform.Reminders.Enums;
public enum ReminderType
{
	Task = 1,
	Meeting = 2,
	Email = 3,
	Sms = 4,
	Call = 5,
	Notification = 6,
	Process = 7,
	Chat = 8,
	PopUpNotification = 9,
	File = 10,

	Automation = 11
}
