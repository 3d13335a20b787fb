using System.Collections.Generic;
using System.Threading.Tasks;
using System.Web;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Infos;

namespace Ellano.Platform.Themes.Managers
{
    /// <summary>
    /// The one operation returns every colour the request selects, wrapped in a SelectResponse.
    /// </summary>
    public interface IColorManager : IManager
    {
        /// <summary>
        /// The Method Used to Fetch the List of Colors Information.
        /// </summary>
        /// <param name="request">request parameter</param>
        /// <returns>It Returns list of Colors Information.</returns>
        Task<SelectResponse<List<Color>>> GetColorsAsync(SelectRequest request);

    }
}
