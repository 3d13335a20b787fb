namespace Ellano.Platform.Communications.Enums
{
	/// <summary>
	/// Specifies the TaskStatus
	/// </summary>
	public enum TaskStatus
    {
		/// <summary>
		/// Represents the Draft
		/// </summary>
		Draft = 1,

		/// <summary>
		/// Represents the Approval
		/// </summary>
		Approval = 2,

		/// <summary>
		/// Represents the Active
		/// </summary>
		Active = 3,

		/// <summary>
		/// Represents the Inprogress
		/// </summary>
		Inprogress = 4,

		/// <summary>
		/// Represents the Closed
		/// </summary>
		Closed = 5,

		/// <summary>
		/// Represents the Onhold
		/// </summary>
		Onhold = 6,

		/// <summary>
		/// Represents the Aborted
		/// </summary>
		Aborted = 7
	}
}
