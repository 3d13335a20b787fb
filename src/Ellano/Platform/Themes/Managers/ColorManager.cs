/*
 * Serves color records as a list query that can be selected as a data-source method, handing the
 * caller's request to the inherited generic list helper.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Themes.Infos;

namespace Ellano.Platform.Themes.Managers
{
    /// <summary>
    /// Color manager
    /// </summary>
    internal class ColorManager : BaseManager, IColorManager
    {
        /// <summary>
        /// Get list of colors
        /// </summary>
        /// <param name="request">Request</param>
        /// <returns>The response</returns>
        [SelectMethod(AppName = "platform", MethodName = "getcolors", ModuleName = "widgets", PackageName = "ellano", UniqueName = "ellano_navigation_apps_colors_get", ApiName = "Get Colors", Description = "Get Colors")]
        public async Task<SelectResponse<List<Color>>> GetColorsAsync(SelectRequest request)
        {
            // No filtering or mapping is added here: the request goes unchanged to the inherited
            // list helper with Color as the item type, and its response is returned as is.
            var response = await GetListAsync<Color>(request);
            return response;
        }
    }
}
