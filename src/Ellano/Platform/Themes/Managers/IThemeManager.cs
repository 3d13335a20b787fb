using Ellano.Platform.Data;
using Ellano.Platform.Themes.Infos;
using Layout = Ellano.Platform.Themes.Infos.LayoutTheme;
using System.Threading.Tasks;

namespace Ellano.Platform.Themes.Managers
{
    /// <summary>
    /// interface for theme operations
    /// </summary>
    public interface IThemeManager : Ellano.Platform.Managers.IManager
    {
        /// <summary>
        /// method to get theme as per given companyId/roleId async
        /// </summary>
        /// <param name="srequest"></param>
        /// <returns></returns>
        Task<SelectResponse<Theme>> GetThemeAsync(SelectRequest srequest);

        /// <summary>
        /// method to get them as per themeid async
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="themeId"></param>
        /// <returns></returns>
        Task<SelectResponse<Theme>> GetThemeAsync(SelectRequest srequest, long themeId);

        /// <summary>
        /// method to get layout as per given layoutId and async
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="LayoutId"></param>
        /// <returns></returns>
        Task<SelectResponse<Layout>> GetLayoutByLayoutIdAsync(SelectRequest srequest, long LayoutId);

        /// <summary>
        /// method to save theme async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        Task<ActionResponse<Theme>> SaveThemeAsync(ActionRequest request, Requests.Theme obj);

        /// <summary>
        /// method to get layout setting async
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="LayoutId"></param>
        /// <returns></returns>
        Task<SelectResponse<LayoutSettings>> GetLayoutSettingByLayoutIdAsync(SelectRequest srequest, long LayoutId);

        /// <summary>
        /// method to save theme for company or role async
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        Task<ActionResponse<Theme>> SaveThemeForCompanyOrRoleAsync(ActionRequest request, Requests.Theme obj);

        /// <summary>
        /// method to get disaply mode async
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="displayModeId"></param>
        /// <returns></returns>
        Task<SelectResponse<DisplayMode>> GetDisplayModeAsync(SelectRequest srequest, long displayModeId);

        /// <summary>
        /// method to get background image async
        /// </summary>
        /// <param name="srequest"></param>
        /// <param name="backgroundImageId"></param>
        /// <returns></returns>
        Task<SelectResponse<BackgroundImage>> GetBackgroundImageByIdAsync(SelectRequest srequest, long backgroundImageId);

        /// <summary>
        /// Returns a bare long for the company rather than a SelectResponse, so no response status
        /// comes with the value.
        /// </summary>
        Task<long> GetNavigationAsync(SelectRequest srequest, long companyId);
    }
}
