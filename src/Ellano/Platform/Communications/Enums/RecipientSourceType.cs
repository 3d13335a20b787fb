namespace Ellano.Platform.Communications.Enums
{
	/// <summary>
	/// Specifies the RecipientSourceType
	/// </summary>
	public enum RecipientSourceType
	{
		/// <summary>
		/// Represents the Member
		/// </summary>
		Member = 1,

		/// <summary>
		/// Represents the Contact
		/// </summary>
		Contact = 2,

		/// <summary>
		/// Represents the Custom
		/// </summary>
		Custom = 3
	}
}
