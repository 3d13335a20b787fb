/*
 * Declares an empty FollowKeys class holding only a parameterless constructor.
 */
namespace Ellano.Platform.Themes.Resources
{
	public class FollowKeys
	{
		public FollowKeys() {}
	}
}
