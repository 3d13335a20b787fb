namespace Ellano.Platform.Communications.Enums
{
	/// <summary>
	/// Specifies the RecipientType.
	/// </summary>
	public enum RecipientType
    {
		/// <summary>
		/// The To field.
		/// </summary>
		TO = 1,

		/// <summary>
		/// The CC field.
		/// </summary>
		CC = 2,

		/// <summary>
		/// The BCC field.
		/// </summary>
		BCC = 3,

		To = TO
    }
}
