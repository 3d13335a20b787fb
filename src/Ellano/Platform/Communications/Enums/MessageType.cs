namespace Ellano.Platform.Communications.Enums
{
	/// <summary>
	/// Specifies the MessageType
	/// </summary>
	public enum MessageType
	{
		/// <summary>
		/// The Notification
		/// </summary>
		Notification = 1,

		/// <summary>
		/// The Comment
		/// </summary>
		Comment = 2,

		/// <summary>
		/// The Mail
		/// </summary>
		Mail = 3,

		/// <summary>
		/// The Sms
		/// </summary>
		Sms = 4,

        /// <summary>
        /// The Task
        /// </summary>
        Task = 5,

        /// <summary>
        /// The Meeting
        /// </summary>
        Meeting = 6,

        /// <summary>
        /// The Call
        /// </summary>
        Call = 7
    }
}
