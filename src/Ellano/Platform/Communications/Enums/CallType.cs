namespace Ellano.Platform.Communications.Enums
{
	/// <summary>
	/// Specifies the CallType
	/// </summary>
	public enum CallType
	{
		/// <summary>
		/// Not set (a request without a type; the call manager saves it as OutGoing)
		/// </summary>
		Undefined = 0,

		/// <summary>
		/// The InComing
		/// </summary>
		InComing = 1,

		/// <summary>
		/// The OutGoing
		/// </summary>
		OutGoing = 2,

		/// <summary>
		/// The Missed
		/// </summary>
		Missed = 3,

		/// <summary>
		/// The Rejected
		/// </summary>
		Rejected = 4
	}
}
