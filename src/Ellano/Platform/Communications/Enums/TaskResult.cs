namespace Ellano.Platform.Communications.Enums
{
	/// <summary>
	/// Specifies the TaskResult
	/// </summary>
	public enum TaskResult
    {
		/// <summary>
		/// Represents the Accept
		/// </summary>
		Accept = 1,

		/// <summary>
		/// Represents the Reject
		/// </summary>
		Reject = 2,

		/// <summary>
		/// Represents the Completed
		/// </summary>
		Completed = 3,

		/// <summary>
		/// Represents the Hold
		/// </summary>
		Hold = 4,
		Accepted = 5,
		Rejected = 6,
		Cancelled = 7,
		OnHold = 8
	}
}
