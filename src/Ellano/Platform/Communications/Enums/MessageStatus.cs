namespace Ellano.Platform.Communications.Enums
{
	/// <summary>
	/// Specifies the MessageStatus
	/// </summary>
	public enum MessageStatus
	{

		/// <summary>
		/// Represents Draft status
		/// </summary>
		Draft = 1,

		/// <summary>
		/// Represents Active status
		/// </summary>
		Active = 2,

		/// <summary>
		/// Represents Sent status
		/// </summary>
		Sent = 3


	}
}
