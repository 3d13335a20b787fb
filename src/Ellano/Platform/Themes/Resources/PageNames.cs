/*
 * Declares an empty PageNames class holding only a parameterless constructor.
 */
namespace Ellano.Platform.Themes.Resources
{
	public class PageNames
	{
		public PageNames() {}
	}
}
