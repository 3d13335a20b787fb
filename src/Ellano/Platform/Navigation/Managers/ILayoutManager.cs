/*
 * Contract for widgets and how they sit on portlets. It covers reading the catalog, placing,
 * ordering and removing widgets on a portlet, per-widget roles and stages, the detail, KPI, list
 * and report widget kinds, designs and layouts, and export and import. Reads take a SelectRequest
 * and writes take an ActionRequest, each returning its own response wrapper. Infos and Requests
 * names are written out in full because both namespaces are imported and both define Widget and
 * PortletWidget.
 */
using Ellano.Platform.Navigation.Data;
using System.Collections.Generic;
using System.Data.Common;
using Ellano;
using Ellano.Data;
using Ellano.Platform;
using Ellano.Platform.AppCenter.Infos;
using Ellano.Platform.AppCenter.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Navigation.Infos;
using Ellano.Platform.Navigation.Requests;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Privacy.Managers;
using Ellano.Platform.AppCenter;
using Ellano.Platform.AppCenter.Enums;
using Ellano.Platform.AppCenter.Requests;
namespace Ellano.Platform.Navigation.Managers
{
    public interface ILayoutManager : IManager
    {
        /// <summary>
        /// The overloads differ by key: a numeric WidgetId or a string UniqueId.
        /// </summary>
        SelectResponse<Infos.Widget> GetWidget(SelectRequest request, long WidgetId);
        SelectResponse<Infos.Widget> GetWidget(SelectRequest request, string UniqueId);
        SelectResponse<List<Infos.Widget>> GetWidgets(SelectRequest request);
        /// <summary>
        /// The list form returns a typed response carrying an Infos.PortletWidget; the
        /// single-widget form returns a plain ActionResponse.
        /// </summary>
        ActionResponse<Infos.PortletWidget> AddWidgetsToPortlet(ActionRequest request, List<Requests.PortletWidget> widgetList);
        ActionResponse AddWidgetsToPortlet(ActionRequest request, Requests.PortletWidget widget);
        /// <summary>
        /// The dashboard variant needs only the portlet; the two app variants below also take an
        /// InstalledAppId.
        /// </summary>
        SelectResponse<List<Infos.Widget>> GetDashBoardNewWidgets(SelectRequest request, long PortletId);
        SelectResponse<List<Infos.Widget>> GetAppNewWidgets(SelectRequest request, long PortletId, long InstalledAppId);
        SelectResponse<List<Infos.Widget>> GetAlreadyAddedWidgets(SelectRequest request, long PortletId, long InstalledAppId);

        SelectResponse<List<Infos.WidgetLayout>> GetWidgetLayout(SelectRequest request);
        SelectResponse<Infos.WidgetLayout> GetWidgetLayoutByTypeId(SelectRequest request, long WidgetLayoutTypeId);
        ActionResponse SetWidgetAsViewable(ActionRequest request, long WidgetId, bool ViewAll);
        ActionResponse<Infos.Widget> SaveWidget(ActionRequest request, Requests.Widget obj);
        ActionResponse RefreshWidgets(ActionRequest request);
        ActionResponse<Infos.PortletWidget> AddWidget(ActionRequest request, Requests.PortletWidget widget);
        /// <summary>
        /// Takes the same Requests.KPI input as KPIWidget and returns the same LinkDetails shape.
        /// </summary>
        ActionResponse<LinkDetails> Preview(ActionRequest arequest, Requests.KPI dynamicParameters);
        SelectResponse<List<Infos.PortletWidget>> GetPortletWidgets(SelectRequest request, long PortletId,long StageId);
        /// <summary>
        /// Finds a portlet widget either by the pair of portlet and widget ids or, in the overload
        /// below, by its own PortletWidgetId.
        /// </summary>
        SelectResponse<Infos.PortletWidget> GetPortletWidget(SelectRequest request, long PortletId,long WidgetId);
        SelectResponse<Infos.PortletWidget> GetPortletWidget(SelectRequest request, long PortletWidgetId);

        /// <summary>
        /// Deletes a list of portlet-widget ids, whereas DeletePortletWidget below takes a single
        /// id named PortletId.
        /// </summary>
        ActionResponse DeletePortletWidgets(ActionRequest request, List<long> portletWidgetIds);
        ActionResponse<Infos.PortletWidget> ReorderPortletWidgets(ActionRequest request, List<Requests.PortletWidget> widgetList);
        SelectResponse<List<Infos.PortletWidgetProvider>> GetAppWidgetProvider(SelectRequest request, long WidgetId);
        ActionResponse<Infos.PortletWidget> DeletePortletWidget(ActionRequest request,  long PortletId);

        SelectResponse<List<Infos.WidgetRole>> GetWidgetRoles(SelectRequest request, long PortletWidgetId);
        SelectResponse<Infos.WidgetRole> GetWidgetRole(SelectRequest request, long PortletWidgetId, long RoleId);
        ActionResponse<Infos.WidgetRole> SaveWidgetRole(ActionRequest request, Requests.WidgetRole obj);
        ActionResponse<Infos.WidgetRole> DeleteWidgetRole(ActionRequest request, long PortletWidgetId,long RoleId);
        SelectResponse<List<Infos.WidgetStage>> GetWidgetStages(SelectRequest request, long PortletWidgetId);
        ActionResponse<Infos.WidgetStage> SaveWidgetStage(ActionRequest request, Requests.WidgetStage obj);
        SelectResponse<Infos.WidgetStage> GetWidgetStage(SelectRequest request, long PortletWidgetId, long stageid);

        SelectResponse<Infos.DetailsWidget> GetDetailsWidget(SelectRequest request, long WidgetId);
        SelectResponse<List<Infos.DetailsWidgetProperty>> GetDetailWidgetProperties(SelectRequest request, long DetailWidgetId);      
        ActionResponse<Detail> DetailWidget(ActionRequest request, Requests.DetailWidget DynamicParameters);

        SelectResponse<Infos.KPIWidget> GetKPIWidget(SelectRequest request, long WidgetId);
        ActionResponse<LinkDetails> KPIWidget(ActionRequest arequest, Requests.KPI dynamicParameters);
        /// <summary>
        /// The request is passed by ref, so the method may reassign the caller's SelectRequest
        /// variable; callers must pass a variable, not an expression.
        /// </summary>
        SelectResponse<Infos.KPI> GetKPI(ref SelectRequest request, long WidgetId);


        SelectResponse<Infos.ListWidget> GetListWidget(SelectRequest request, long WidgetId);
        /// <summary>
        /// Unlike its neighbours, this returns a ListReport directly with no response wrapper, and
        /// it also needs an InstalledAppGuid string.
        /// </summary>
        ListReport Listwidget(SelectRequest request, Requests.ListWidget dynamicParameters, string InstalledAppGuid);

        ActionResponse<Infos.ReportWidget> SaveReportWidget(ActionRequest request, Requests.ReportWidget obj);

        /// <summary>
        /// Designs are looked up as a list by layout, or singly by id, by name or by unique name.
        /// </summary>
        SelectResponse<List<Infos.WidgetDesign>> GetWidgetDesigns(SelectRequest request, long LayoutId);
        SelectResponse<Infos.WidgetDesign> GetWidgetDesign(SelectRequest request, long DesignId);
        SelectResponse<Infos.WidgetDesign> GetWidgetDesign(SelectRequest request, string DesignName);
        SelectResponse<Infos.WidgetDesign> GetWidgetDesignByUniqueId(SelectRequest request, string UniqueName);
        
        ActionResponse RefreshDesigns(ActionRequest request);
        ActionResponse SaveLayout(ActionRequest request, Requests.SaveLayout reqObj);
        ActionResponse RefreshLayouts(ActionRequest request);
        /// <summary>
        /// ExportWidgets returns the same List&lt;Providers.Widget&gt; type that ImportWidgets
        /// accepts, so an export can be passed straight back in. For import, IsDuplicate is the
        /// only extra switch, and a list of strings is returned.
        /// </summary>
        List<Providers.Widget> ExportWidgets(SelectRequest request, long PortletId);
        List<string> ImportWidgets(ActionRequest request, List<Providers.Widget> objList, bool IsDuplicate);
    }
}
