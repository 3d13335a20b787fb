namespace Ellano.Platform.Communications.Whatsapp.Enums
{
	/// <summary>
	/// Specifies the DeliverStatus
	/// </summary>
	public enum DeliverStatus
	{
		/// <summary>
		/// Represents draft status
		/// </summary>
		Draft = 1,

		/// <summary>
		/// Represents success status
		/// </summary>
		Success = 2,

		/// <summary>
		/// Represents failed status
		/// </summary>
		Failed = 3,

		/// <summary>
		/// Represents sent status (handed to the sender's service, no answer yet)
		/// </summary>
		Sent = 4
	}
}
