namespace Ellano.Platform.Communications.Enums
{
	/// <summary>
	/// Specifies the RecipientStatus
	/// </summary>
	public enum RecipientStatus
	{
		/// <summary>
		/// Represents the UnRead
		/// </summary>
		UnRead = 1,

		/// <summary>
		/// Represents the Read
		/// </summary>
		Read = 2,

		/// <summary>
		/// Represents the Sent
		/// </summary>
		Sent = 3,

		/// <summary>
		/// Represents the Delivered
		/// </summary>
		Delivered = 4,

		/// <summary>
		/// Represents the Deleted
		/// </summary>
		Deleted = 5,

		/// <summary>
		/// Represents the Spam
		/// </summary>
		Spam = 6,

		/// <summary>
		/// Represents the Reject
		/// </summary>
		Reject = 7,

		/// <summary>
		/// Represents the Draft
		/// </summary>
		Draft = 8,

		/// <summary>
		/// Represents the AwaitToSend
		/// </summary>
		AwaitToSend = 9,

		/// <summary>
		/// Represents the Started
		/// </summary>
		Started = 10,

		/// <summary>
		/// Represents the Completed
		/// </summary>
		Completed = 11,

		Open = UnRead,
		NotSent = AwaitToSend
    }
}
