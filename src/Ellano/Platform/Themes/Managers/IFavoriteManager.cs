using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Themes.Managers
{
    /// <summary>
    /// Favourites can be read as a list or by id; saving returns the stored favourite.
    /// </summary>
    public interface IFavoriteManager : IManager
    {
        /// <summary>
        /// Returns all favorites info
        /// </summary>
        /// <param name="request">Request data information</param>
        /// <returns>Returns all favorites information</returns>
        Task<SelectResponse<List<Infos.Favorite>>> GetFavoritesAsync(SelectRequest request);

        /// <summary>
        /// returns favorite details with the supplied favorite id
        /// </summary>
        /// <param name="request">Favorite data information</param>
        /// <param name="FavoriteId">Id of the favorite require to fetch</param>
        /// <returns>returns favorite details with the supplied favorite id</returns>
        Task<SelectResponse<Infos.Favorite>> GetFavoriteAsync(SelectRequest request, long FavoriteId);


        /// <summary>
        /// Saves the favorite information
        /// </summary>
        /// <param name="obj">Favorite details to save</param>
        /// <returns>Returns the saved favorite</returns>
        Task<ActionResponse<Infos.Favorite>> SaveFavoriteAsync(ActionRequest request , Requests.Favorite obj);
    }

}
