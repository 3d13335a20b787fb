namespace Ellano.Platform.Reminders.Enums;
/// <summary>
/// Life of an instant reminder; a member's name is also the name of its stage in the reminders app.
/// </summary>
public enum InstantReminderStatus
{
	Draft = 1,
	Active = 2,
	InProgress = 3,
	Completed = 4
}
