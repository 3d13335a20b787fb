/*
 * Declares the asynchronous contract for widgets, portlet widgets with their roles and stages,
 * detail, KPI and list widgets, widget designs, layouts, and widget import and export. Each member
 * takes a SelectRequest or an ActionRequest first; the former return a SelectResponse and the
 * latter an ActionResponse, some typed with the affected item. Many lookups are overloads told
 * apart only by the type or count of their keys, so a caller picks one by the keys it holds, such
 * as a long id or a string name.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Providers;

namespace Ellano.Platform.Themes.Managers
{
    public interface ILayoutManager : IManager
    {
        #region Widget

        /// <summary>
        /// Fetch Widget info
        /// </summary>
        /// <param name="request">Data information of the request</param>
        /// <param name="WidgetId">Id of the widget required to fetch</param>
        /// <returns>Returns the Widget Details</returns>
        Task<SelectResponse<Infos.Widget>> GetWidgetAsync(SelectRequest request, long WidgetId);
        /// <summary>
        /// This is the same lookup keyed by the string UniqueId instead of the numeric WidgetId.
        /// </summary>
        Task<SelectResponse<Infos.Widget>> GetWidgetAsync(SelectRequest request, string UniqueId);


        /// <summary>
        /// Fetch all widgets info
        /// </summary>
        /// <param name="request">Data information of the request</param>
        /// <returns>Returns the Widgets Details</returns>
        Task<SelectResponse<List<Infos.Widget>>> GetWidgetsAsync(SelectRequest request);
        /// <summary>
        /// A second overload also takes a PortletWidgetIndex and an InstalledAppId, and both return
        /// an untyped ActionResponse.
        /// </summary>
        Task<ActionResponse> SavePortletWidgetAsync(ActionRequest request, Requests.PortletWidget portletWidgetReq);
        /// <summary>
        /// This is keyed by PortletId alone, while the two app variants below also need an
        /// InstalledAppId.
        /// </summary>
        Task<SelectResponse<List<Infos.Widget>>> GetDashBoardNewWidgetsAsync(SelectRequest request, long PortletId);
        Task<SelectResponse<List<Infos.Widget>>> GetAppNewWidgetsAsync(SelectRequest request, long PortletId, long InstalledAppId);
        Task<SelectResponse<List<Infos.Widget>>> GetAlreadyAddedWidgetsAsync(SelectRequest request, long PortletId, long InstalledAppId);
        Task<SelectResponse<List<Infos.WidgetLayout>>> GetWidgetLayoutAsync(SelectRequest request);
        /// <summary>
        /// Returns one layout for a WidgetLayoutTypeId, where the method above returns the whole
        /// list.
        /// </summary>
        Task<SelectResponse<Infos.WidgetLayout>> GetWidgetLayoutByTypeIdAsync(SelectRequest request, long WidgetLayoutTypeId);
        /// <summary>
        /// SetViewAllToWidgetStagesAsync takes the same WidgetId and ViewAll pair.
        /// </summary>
        Task<ActionResponse> SetWidgetAsViewableAsync(ActionRequest request, long WidgetId, bool ViewAll);
        Task<ActionResponse<Infos.Widget>> SaveWidgetAsync(ActionRequest request, Requests.Widget obj);
        /// <summary>
        /// RefreshWidgetsAsync, RefreshDesignsAsync and RefreshLayoutsAsync take only the request,
        /// with no id to narrow them.
        /// </summary>
        Task<ActionResponse> RefreshWidgetsAsync(ActionRequest request);
        /// <summary>
        /// Unlike SavePortletWidgetAsync, the response carries the resulting Infos.PortletWidget.
        /// </summary>
        Task<ActionResponse<Infos.PortletWidget>> AddWidgetAsync(ActionRequest request, Requests.PortletWidget widget);
        /// <summary>
        /// Keyed by a ReportId, it returns Ellano.Data.LinkDetails, the same payload type that
        /// KPIWidgetAsync returns.
        /// </summary>
        Task<SelectResponse<Ellano.Data.LinkDetails>> PreviewAsync(SelectRequest arequest, long ReportId);

        // PortletWidget
        Task<SelectResponse<List<Infos.PortletWidget>>> GetPortletWidgetsAsync(SelectRequest request, long PortletId, long StageId);
        Task<SelectResponse<Infos.PortletWidget>> GetPortletWidgetAsync(SelectRequest request, long PortletWidgetId);
        Task<ActionResponse> DeletePortletWidgetAsync(ActionRequest request, long PortletWidgetId);
        /// <summary>
        /// Takes a list of Requests.PortletWidget, yet the response is typed with a single
        /// Infos.PortletWidget.
        /// </summary>
        Task<ActionResponse<Infos.PortletWidget>> ReorderPortletWidgetsAsync(ActionRequest request, List<Requests.PortletWidget> widgetList);
        Task<SelectResponse<List<Infos.PortletWidgetProvider>>> GetAppWidgetProviderAsync(SelectRequest request, long WidgetId);
        /// <summary>
        /// Works on a whole portlet by PortletId, while DeletePortletWidgetAsync takes a single
        /// PortletWidgetId.
        /// </summary>
        Task<ActionResponse<Infos.PortletWidget>> DeletePortletWidgetsByPortletIdAsync(ActionRequest request, long PortletId);
        Task<ActionResponse> SavePortletWidgetAsync(ActionRequest request, int PortletWidgetIndex, long InstalledAppId, Requests.PortletWidget ReqObj);
        /// <summary>
        /// Together with the other two overloads, this gives the same list unfiltered, by
        /// PortletId, or by PortletId and StageId.
        /// </summary>
        Task<SelectResponse<List<Infos.PortletWidget>>> GetPortletWidgetsAsync(SelectRequest request);
        Task<SelectResponse<List<Infos.PortletWidget>>> GetPortletWidgetsAsync(SelectRequest request, long PortletId);


        #region PortletWidgetRole
        /// <summary>
        /// Roles are keyed by PortletWidgetId and a single role by PortletWidgetId plus RoleId,
        /// while the last overload in this region takes no id.
        /// </summary>
        Task<SelectResponse<List<Infos.WidgetRole>>> GetWidgetRolesAsync(SelectRequest request, long PortletWidgetId);
        Task<SelectResponse<Infos.WidgetRole>> GetWidgetRoleAsync(SelectRequest request, long PortletWidgetId, long RoleId);
        Task<ActionResponse<Infos.WidgetRole>> SaveWidgetRoleAsync(ActionRequest request, Requests.WidgetRole obj);
        Task<ActionResponse<Infos.WidgetRole>> DeleteWidgetRoleAsync(ActionRequest request, long PortletWidgetId, long RoleId, bool isexclude);
        Task<SelectResponse<List<Infos.WidgetRole>>> GetWidgetRolesAsync(SelectRequest request);
        #endregion PortletWidgetRole
        #region PortletWidgetStage
        /// <summary>
        /// Stages are keyed by PortletWidgetId, but SetViewAllToWidgetStagesAsync takes a WidgetId.
        /// </summary>
        Task<SelectResponse<List<Infos.WidgetStage>>> GetWidgetStagesAsync(SelectRequest request, long PortletWidgetId);
        Task<ActionResponse<Infos.WidgetStage>> SaveWidgetStageAsync(ActionRequest request, Requests.WidgetStage obj);
        Task<SelectResponse<Infos.WidgetStage>> GetWidgetStageAsync(SelectRequest request, long PortletWidgetId, long stageid);
        Task<ActionResponse> SetViewAllToWidgetStagesAsync(ActionRequest request, long WidgetId, bool ViewAll);
        Task<SelectResponse<List<Infos.WidgetStage>>> GetWidgetStagesAsync(SelectRequest request);
        #endregion PortletWidgetStage


        #endregion

        #region Detail
        Task<SelectResponse<Infos.DetailsWidget>> GetDetailsWidgetAsync(SelectRequest request, long WidgetId);
        /// <summary>
        /// Keyed by DetailWidgetId rather than by WidgetId.
        /// </summary>
        Task<SelectResponse<List<Infos.DetailsWidgetProperty>>> GetDetailWidgetPropertiesAsync(SelectRequest request, long DetailWidgetId);
        /// <summary>
        /// Takes a Requests.DetailWidget named DynamicParameters and returns an Infos.Detail.
        /// </summary>
        Task<ActionResponse<Infos.Detail>> DetailWidgetAsync(ActionRequest request, Requests.DetailWidget DynamicParameters);
        #endregion
        #region KPI
        /// <summary>
        /// KPI and list widget types come from Navigation.Infos, unlike the Infos types used
        /// elsewhere in this interface.
        /// </summary>
        Task<SelectResponse<Navigation.Infos.KPIWidget>> GetKPIWidgetAsync(SelectRequest request, long WidgetId);
        Task<ActionResponse<Ellano.Data.LinkDetails>> KPIWidgetAsync(ActionRequest arequest, Requests.KPI dynamicParameters);
        /// <summary>
        /// Returns Infos.KPI for a WidgetId, a different type from the Navigation.Infos.KPIWidget
        /// above.
        /// </summary>
        Task<SelectResponse<Infos.KPI>> GetKPIAsync(SelectRequest request , long WidgetId);
        #endregion KPI

        #region List
        Task<SelectResponse<Navigation.Infos.ListWidget>> GetListWidgetAsync(SelectRequest request, long WidgetId);


        #endregion list
        #region WidgetDesign
        Task<SelectResponse<List<Infos.WidgetDesign>>> GetWidgetDesignsAsync(SelectRequest request , long LayoutId);
        Task<SelectResponse<Infos.WidgetDesign>> GetWidgetDesignAsync(SelectRequest request, long DesignId);
        Task<SelectResponse<Infos.WidgetDesign>> GetWidgetDesignAsync(SelectRequest request, string DesignName);
        /// <summary>
        /// This is named apart from GetWidgetDesignAsync because a second (SelectRequest, string)
        /// overload would clash with the DesignName one.
        /// </summary>
        Task<SelectResponse<Infos.WidgetDesign>> GetWidgetDesignByUniqueIdAsync(SelectRequest request, string UniqueName);
        Task<ActionResponse> RefreshDesignsAsync(ActionRequest request);
        #endregion
        #region Layout
        Task<ActionResponse> SaveLayoutAsync(ActionRequest request , Requests.Layout reqObj);
        Task<ActionResponse> RefreshLayoutsAsync(ActionRequest request);
        #endregion
        #region Import and Export
        /// <summary>
        /// Takes a File, while the overload at the end of this region takes a Requests.WidgetImport
        /// instead.
        /// </summary>
        Task<ActionResponse> ImportWidgetAsync(ActionRequest request , File FilePath);
        /// <summary>
        /// Export by PortletId returns a list, while the widgetId overload below returns one Widget
        /// and also takes IsFromAppExport and InstalledAppId.
        /// </summary>
        Task<SelectResponse<List<Widget>>> ExportWidgetsAsync(SelectRequest request, long PortletId);
        /// <summary>
        /// Accepts a List&lt;Widget&gt;, the same type the PortletId export returns, plus an
        /// IsDuplicate flag.
        /// </summary>
        Task<ActionResponse> ImportWidgetsAsync(ActionRequest request, List<Widget> objList, bool IsDuplicate);
        Task<SelectResponse<Widget>> ExportWidgetsAsync(SelectRequest srequest, long widgetId, bool IsFromAppExport, long InstalledAppId);
        /// <summary>
        /// Returns the exported widget as a string rather than as a Widget.
        /// </summary>
        Task<SelectResponse<string>> ExportWidgetByPortletWidgetIdApiAsync(SelectRequest srequest, long WidgetId);
        Task<ActionResponse> ImportWidgetAsync(ActionRequest request, Requests.WidgetImport obj);
        #endregion
        /// <summary>
        /// Keyed by structuredesignid and stageid, while the overload below drops stageid.
        /// </summary>
        Task<SelectResponse<List<Infos.PortletWidget>>> GetPortletWidgetsByStructureDesignidAsync(SelectRequest request, long structuredesignid, long stageid);

        Task<SelectResponse<List<Infos.PortletWidget>>> GetPortletWidgetsByStructureDesignidAsync(SelectRequest request, long structuredesignid);
    }
}
