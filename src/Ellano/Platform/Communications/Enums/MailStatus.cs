namespace Ellano.Platform.Communications.Enums
{
	/// <summary>
	/// Specifies the MailStatus
	/// </summary>
	public enum MailStatus
	{
		/// <summary>
		/// The Draft
		/// </summary>
		Draft = 1,

		/// <summary>
		/// The Sent
		/// </summary>
		Sent = 2,

		/// <summary>
		/// The Inbox
		/// </summary>
		Inbox = 3,

		/// <summary>
		/// The Scheduled
		/// </summary>
		Scheduled = 4,

		/// <summary>
		/// Trash
		/// </summary>
		Trash = 5

	}
}
