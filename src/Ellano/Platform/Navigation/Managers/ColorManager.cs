/*
 * Serves the list of navigation colors. GetColors is registered through its SelectMethod attribute
 * under the unique name ellano_navigation_apps_colors_get, and passes the incoming SelectRequest
 * unchanged to the inherited GetList, returning its SelectResponse of Color infos.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Globalization;
using Ellano.Platform.Managers;
namespace Ellano.Platform.Navigation.Managers
{
    internal class ColorManager : BaseManager, IColorManager
    {
        /// <summary>
        /// Get Colors from Database
        /// </summary>
        [SelectMethod(ApiName = "Get Colors", AppName = "platform", Description = "Get Colors", UniqueName = "ellano_navigation_apps_colors_get", MethodName = "getcolors", ModuleName = "widgets", PackageName = "ellano")]
        public SelectResponse<List<Navigation.Infos.Color>> GetColors(SelectRequest request)
        {
            return GetList<Navigation.Infos.Color>(request);
        }
    }
}
