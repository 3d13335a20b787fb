/*
 * Declares an empty ErrorCodes class holding only a parameterless constructor.
 */
namespace Ellano.Platform.Themes.Resources
{
	public class ErrorCodes
	{
		public ErrorCodes() {}
	}
}
