/*
 * Declares an empty data class with only a parameterless constructor.
 */
namespace Ellano.Platform.Navigation.Dtos
{
	public class FavoriteGroupInfo
	{
		public FavoriteGroupInfo()
		{
		}
	}
}
