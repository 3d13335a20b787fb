namespace Ellano.Platform.Communications.Enums
{
	/// <summary>
	/// Specifies the SmsStatus
	/// </summary>
	public enum SmsStatus
	{

		/// <summary>
		/// Represents sent status
		/// </summary>
		Sent = 1,

		/// <summary>
		/// Represents Scheduled status
		/// </summary>
		Scheduled = 2,

		/// <summary>
		/// Represents Draft status
		/// </summary>
		Draft = 3,

		/// <summary>
		/// Represents Trash status
		/// </summary>
		Trash = 4

	}
}
