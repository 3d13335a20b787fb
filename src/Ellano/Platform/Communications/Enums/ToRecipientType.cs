namespace Ellano.Platform.Communications.Enums
{
	/// <summary>
	/// Specifies the ToRecipientType.
	/// </summary>
	public enum ToRecipientType
    {
		/// <summary>
		/// The Internal Users.
		/// </summary>
		Internal = 0,

		/// <summary>
		/// The External Users.
		/// </summary>
		External = 1
    }
}
