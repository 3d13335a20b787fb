/*
 * Attaches widgets to portlets and works out which widgets a caller may list or add. Each select
 * method builds an Exp condition, often ANDed onto the request's incoming filter, writes it back
 * with Filter and passes the request to the base list or single query. For non-admins, most lists
 * add a condition that the widget is linked to one of the user's roles, with an IsPublic check
 * alongside it. SavePortletWidgetAsync and UpdateDragandDropWidgetAsync open a request
 * transaction, load or create an entity through _repository and save it. They commit or roll back
 * only when the transaction's StartedLocal flag is set. App-scoped lists resolve IAppManager from
 * DependencyConfig to turn an installed app id or unique id into app data.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

using Ellano.Core;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Entities;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Resources;

namespace Ellano.Platform.Themes.Managers
{

    public partial class LayoutManager : BaseManager, ILayoutManager
    {
        #region Save

        /// <summary>
        /// Links a widget to a portlet by inserting a PortletWidget row or updating the existing
        /// one. The structure design id comes from the StructureDesign at the requested PortletId
        /// and DropOrderIndex. When there is none, the existing link's design id and
        /// StrctWidgetIndex are used instead, and when neither exists structureDesignId stays 0.
        /// Returns the reloaded link on success or a 417 error.
        /// </summary>
        [ActionMethod(ApiName = "save portletwidget", AppName = "platform", Description = "saveportletwidget",
            UniqueName = "ellano_platform_themes_widgets_saveportletwidget", MethodName = "saveportletwidget", ModuleName = "widgets", PackageName = "ellano")]
        public async Task<ActionResponse>
        SavePortletWidgetAsync(ActionRequest request, Requests.PortletWidget portletWidgetReq)
        {
            // Commit and rollback below run only when requestTrans.StartedLocal is true; otherwise
            // this method leaves the transaction untouched.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                PortletWidget _portletwidgetinfo = new PortletWidget();
                var sRequest = SelectRequest.FromRequest(request);
                // Both stay 0 unless one of the lookups below supplies them.
                long structureDesignId = 0;
                long prevStrctWidgetIndex = 0;
                Exp exp = Exp.Eq(StructureDesign.Property.PortletId.ToString(), portletWidgetReq.PortletId) &
                          Exp.Eq(StructureDesign.Property.DropOrderIndex.ToString(), portletWidgetReq.DropOrderIndex);
                sRequest.Filter(exp);
                var structureDesignInfo = await GetSingleAsync<StructureDesign>(sRequest);

                // No design slot at this drop position, so fall back to the values stored on any
                // existing link between this portlet and widget.
                if (structureDesignInfo.Result == null)
                {
                    Exp peExp = Exp.Eq(PortletWidget.Property.PortletId.ToString(), portletWidgetReq.PortletId) &
                    Exp.Eq(PortletWidget.Property.WidgetId.ToString(), portletWidgetReq.WidgetId);
                    sRequest.Filter(peExp);
                    var prevStructureInfo = await GetSingleAsync<PortletWidget>(sRequest);
                    if (prevStructureInfo.Result != null)
                    {
                        structureDesignId = prevStructureInfo.Result.StructureDesignId;
                        prevStrctWidgetIndex = prevStructureInfo.Result.StrctWidgetIndex;
                    }

                }
                else
                {
                    structureDesignId = structureDesignInfo.Result.StructureDesignId;
                }

                // Looks up the link for the same portlet and widget; whether it exists decides
                // between insert and update.
                Exp pwExp = Exp.Eq(Widget.Property.WidgetId.ToString(), portletWidgetReq.WidgetId) &
                    Exp.Eq(Widget.Property.PortletId.ToString(), portletWidgetReq.PortletId);
                sRequest.Filter(pwExp);
                var pwInfo = await GetSingleAsync<PortletWidget>(sRequest);
                PortletWidgetEntity pwEntity = new PortletWidgetEntity();
                if (pwInfo.Result == null)
                {
                    // New link: StrctWidgetIndex comes from the request even when no design slot
                    // matched, and ViewAll is switched on.
                    pwEntity = new PortletWidgetEntity
                    {
                        WidgetId = portletWidgetReq.WidgetId,
                        PortletId = portletWidgetReq.PortletId,
                        RowIndex = portletWidgetReq.index,
                        ViewAll = true,
                        StructureDesignId = structureDesignId,
                        StrctWidgetIndex = portletWidgetReq.StrctWidgetIndex
                    };
                    pwEntity.__IsNewEntity = true;
                }
                else
                {
                    pwEntity = await _repository.GetAsync<PortletWidgetEntity>(sRequest, pwInfo.Result.PortletWidgetId);
                    pwEntity.StructureDesignId = structureDesignId;
                    // When no design slot matched, the stored index is kept. Example: stored index
                    // 3 and request index 5 with no StructureDesign row gives 3; with a matching
                    // row it gives 5.
                    pwEntity.StrctWidgetIndex = structureDesignInfo.Result == null ? prevStrctWidgetIndex : portletWidgetReq.StrctWidgetIndex;
                    pwEntity.__IsNewEntity = false;
                }
                // RowIndex is overwritten from the request in both branches.
                pwEntity.RowIndex = portletWidgetReq.index;


                ActionResponse<PortletWidgetEntity> result = await _repository.SaveAsync(request, pwEntity);
                if (result.Status == ResponseStatus.Success)
                {
                    // Reloads by the saved entity's id, so the response carries the stored record
                    // rather than the request values.
                    var portletwidgetinfo = await GetPortletWidgetAsync(sRequest, pwEntity.__Id);
                    _portletwidgetinfo = portletwidgetinfo.Result;
                }
                else
                {
                    // A failed save ends here with a rollback and no commit.
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("417", "Widget cannot be added to portlet");
                }

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("Widgets successfully added to portlet", _portletwidgetinfo);
            }
        }

        #endregion
        #region Select

        /// <summary>
        /// Maps layout code 2 to the KPI widget layout and 4 to the Report layout by unique name,
        /// then lists dashboard widgets for the resulting layout id. When the lookup returns a
        /// layout, its WidgetLayoutId replaces the code; otherwise the passed layoutid is used as
        /// it is. Example: code 4 with a Report layout whose id is 9 filters on 9.
        /// </summary>
        [SelectMethod(ApiName = "Get Dashboard Widgets", AppName = "platform", Description = "Dashboardwidgets",
            UniqueName = "ellano_widgets_getdashboardwidgets", MethodName = "getdashboardwidgets", ModuleName = "widgets", PackageName = "ellano", ParamName1 = "layoutid", ParamName2 = "widgettypeid")]
        public async Task<SelectResponse<List<Widget>>> GetDashBoardWidgetsAsync(SelectRequest srequest, int layoutid, int widgettypeid)
        {
            string uniquename = String.Empty;
            long widgetlayoutid = layoutid;
            if (layoutid == 2)
            {
                uniquename = WidgetLayouts.KPI;
            }
            else if (layoutid == 4)
            {
                uniquename = WidgetLayouts.Report;
            }
            var widgetlayoutinfo = await GetWidgetLayoutAsync(srequest, uniquename);
            if (widgetlayoutinfo != null && widgetlayoutinfo.Result != null)
            {
                widgetlayoutid = widgetlayoutinfo.Result.WidgetLayoutId;
            }

            return await GetDashboardwidgetsAsync(srequest, widgettypeid, widgetlayoutid);
        }

        /// <summary>
        /// Lists widgets by type and layout on top of the request's own filter, with no role check.
        /// A widgettypeid of 3 restricts the list to type 3 only, and a widgetlayoutid of -1 skips
        /// the layout condition. Example: type 5 with layout 12 gives incoming AND (type 1 OR type
        /// 3) AND layout 12.
        /// </summary>
        public async Task<SelectResponse<List<Widget>>> GetDashboardwidgetsAsync(SelectRequest srequest, int widgettypeid, long widgetlayoutid)
        {
            Exp exp = srequest.Filter();
            // For any type other than 3, the result is incoming filter AND (type 1 OR type 3).
            // The layout condition below is then applied to the whole expression.
            if (widgettypeid != 3)
            {
                exp &= Exp.Or(Exp.Eq(Widget.Property.WidgetTypeId.ToString(), 1, "WidgetTypeId_1"),
                    Exp.Eq(Widget.Property.WidgetTypeId.ToString(), 3, "WidgetTypeId_2"));
            }
            // Type 3 is kept out of the branch above, so exactly one of the two type conditions is
            // added.
            if (widgettypeid == 3)
                exp &= Exp.Eq(Widget.Property.WidgetTypeId.ToString(), 3, "WidgetTypeId_3");

            if (widgetlayoutid != -1)
                exp &= Exp.Eq(Widget.Property.WidgetLayoutId.ToString(), widgetlayoutid);


            srequest.Filter(exp);

            return await base.GetListAsync<Widget>(srequest);

        }
        /// <summary>
        /// Lists widgets whose ids appear in GalmelioNavigation_PortletWidgets for the given
        /// portlet, ANDed with the incoming filter when there is one.
        /// </summary>
        public async Task<SelectResponse<List<Widget>>> GetDashBoardNewWidgetsAsync(
     SelectRequest request, long PortletId)
        {
            Select query = new Select("GalmelioNavigation_PortletWidgets");
            query.Where("portletid", PortletId);
            Exp exp = Exp.InQuery("widgetid", query);

            exp = request.Filter() == null ? exp : request.Filter() & exp;
            // For non-admins the order of these two operators matters. The result is ((incoming
            // AND on this portlet) OR public) AND linked to one of the user's roles. A public
            // widget therefore needs no portlet link or incoming-filter match, but it still needs
            // a role link.
            if (!request.Identity.IsAdmin)
            {
                exp |= Exp.Eq(Widget.Property.IsPublic.ToString(), 1);
                exp &= Exp.InQuery(
                    "WidgetId",
                    new Select("GalmelioNavigation_WidgetRoles").InnerJoin("galmelio_userroles", Exp.Eq("GalmelioNavigation_WidgetRoles.roleid=galmelio_userroles.RoleId and galmelio_userroles.userid", request.Identity.UserId)));
            }
            request.Filter(exp);
            return await base.GetListAsync<Widget>(request);
        }

        /// <summary>
        /// Lists type 2 widgets that the installed app provides through ellano_appwidgetproviders
        /// and that are not yet on any portlet of that app. PortletId is not used. An unknown
        /// InstalledAppId returns a 417 error before any widget query runs.
        /// </summary>
        [SelectMethod(ApiName = "GetAppNewWidgets", AppName = "platform", Description = "Get App New Widgets",
            UniqueName = "ellano_navigation_widgets_appnewwidgets", MethodName = "getappnewwidgets", ModuleName = "widgets", PackageName = "ellano", ParamName1 = "portletId", ParamName2 = "installedappid")]
        public async Task<SelectResponse<List<Widget>>> GetAppNewWidgetsAsync(
            SelectRequest request, long PortletId, long InstalledAppId)
        {
            IAppManager appManager = DependencyConfig.Resolve<IAppManager>();
            var installedAppInfo = await appManager.GetInstalledAppAsync(request, InstalledAppId);
            if (installedAppInfo == null || installedAppInfo.Result == null)
            {
                return SelectResponse<List<Widget>>.CreateErrorResponse("417", "App Widgets Not found");
            }
            // Selects widget ids on every portlet owned by the installed app, not just PortletId;
            // the negation below then drops widgets that are already placed.
            Select query = new Select("ellano_portletwidgets").Columns("widgetid");
            query.Where(
                Exp.In("portletid", new Select("ellano_portlets").Columns("portletid").Where("InstalledAppId", InstalledAppId)));

            Exp exp = !Exp.In("widgetid", query);


            exp = request.Filter() == null ? exp : request.Filter() & exp;
            exp &= Exp.Eq(Widget.Property.WidgetTypeId.ToString(), 2);
            exp &= Exp.In(
                "WidgetId",
                new Select("ellano_appwidgetproviders").Columns("widgetid").Where("AppUniqueId", installedAppInfo.Result.UniqueId));
            // The public check is ORed with the role check only. A public widget still has to
            // meet the earlier app, type and not-yet-added conditions.
            if (!request.Identity.IsAdmin)
            {
                // Rebinding query does not change the Select object already passed into Exp.In
                // above; only the variable now refers to the role join.
                query = new Select("ellano_widgetroles").InnerJoin("ellano_userroles", Exp.Eq(
                    "ellano_widgetroles.roleid=ellano_userroles.RoleId and  ellano_userroles.userid", request.Identity.UserId));
                exp &= Exp.InQuery(
                    "WidgetId",
                    query) | Exp.Eq(Widget.Property.IsPublic.ToString(), 1);

            }

            request.Filter(exp);
            return await base.GetListAsync<Widget>(request);
        }

        /// <summary>
        /// Lists app widget providers. A WidgetId of 0 adds no widget condition, so every provider
        /// matching the incoming filter is returned.
        /// </summary>
        public async Task<SelectResponse<List<PortletWidgetProvider>>> GetAppWidgetProviderAsync(SelectRequest request, long WidgetId)
        {
            Exp exp = request.Filter();


            if (WidgetId != 0)
                exp &= Exp.Eq(PortletWidgetProvider.Property.WidgetId.ToString(), WidgetId);

            request.Filter(exp);

            return await GetListAsync<PortletWidgetProvider>(request);
        }
        /// <summary>
        /// Builds an InstalledApp for each provider of the widget, holding only InstalledAppId and
        /// AppTitle, looked up by the provider's AppUniqueId. Providers whose app has no installed
        /// record are skipped, and two providers that resolve to the same installed app give two
        /// entries. A null provider result returns a 417 error; an empty one returns an empty
        /// success list.
        /// </summary>
        [SelectMethod(ApiName = "Get AppWidgetProviders", AppName = "platform", Description = "Get AppWidgetProviders",
            UniqueName = "ellano_navigation_widgets_appwidgetprovidersbyId", MethodName = "GetAppWidgetProvidersByWidgetId", ModuleName = "widgets", PackageName = "ellano", ParamName1 = "WidgetId")]
        public async Task<SelectResponse<List<InstalledApp>>> GetAppWidgetProviderByIdAsync(SelectRequest request, long WidgetId)
        {

            List<InstalledApp> installedApps = new List<InstalledApp>();
            var info = await GetAppWidgetProviderAsync(request, WidgetId);
            if (info != null && info.Result != null)
            {
                foreach (PortletWidgetProvider app in info.Result)
                {
                    IAppManager appManager = DependencyConfig.Resolve<IAppManager>();
                    var installedappsbyAppUniqueId = await appManager.GetInstalledAppAsync(request, app.AppUniqueId.ToString());
                    if (installedappsbyAppUniqueId.Result != null)
                    {
                        installedApps.Add(new InstalledApp { InstalledAppId = installedappsbyAppUniqueId.Result.InstalledAppId, AppTitle = installedappsbyAppUniqueId.Result.AppTitle });
                    }
                }
            }
            else
            {
                return SelectResponse<List<InstalledApp>>.CreateErrorResponse("417", "App Widgets not found ");
            }
            return new SelectResponse<List<InstalledApp>>() { Result = installedApps };
        }
        /// <summary>
        /// Lists common widgets that are not yet placed. With InstalledAppId 0 it excludes widgets
        /// on PortletId and allows types 3 and 1. Otherwise it excludes widgets on any portlet of
        /// that app, allows type 3 only and ignores PortletId. The incoming request filter is not
        /// read here.
        /// </summary>
        [SelectMethod(ApiName = "Get CommonWidgets", AppName = "platform", Description = "Get CommonWidgets",
            UniqueName = "ellano_navigation_widgets_commonwidgets", MethodName = "getcommonwidgets", ModuleName = "widgets", PackageName = "ellano", ParamName1 = "portletId", ParamName2 = "installedappid")]
        public async Task<SelectResponse<List<Widget>>> GetCommonWidgetsAsync(SelectRequest request, long PortletId, long InstalledAppId)
        {
            var widgettypeids = new Int64[2] { 3, 1 };

            Select query = new Select("ellano_portletwidgets").Columns("WidgetId");
            if (InstalledAppId == 0)
                query.Where("portletid", PortletId);
            else
                query.Where(
                    Exp.In("portletid", new Select("ellano_Portlets").Columns("portletid").Where("InstalledAppId", InstalledAppId)));

            Exp exp = !Exp.In("widgetid", query);
            if (InstalledAppId == 0)

                exp &= Exp.In(Widget.Property.WidgetTypeId.ToString(), widgettypeids);
            else
                exp &= Exp.Eq(Widget.Property.WidgetTypeId.ToString(), 3);
            // The public check is ORed with the role check only, so a public widget must still
            // be unplaced and of an allowed type.
            if (!request.Identity.IsAdmin)
            {
                exp &= Exp.InQuery(
                "WidgetId",
                new Select("ellano_widgetroles").InnerJoin("ellano_userroles", Exp.Eq(
                    " ellano_widgetroles.roleid=ellano_userroles.RoleId and  ellano_userroles.userid", request.Identity.UserId))) | Exp.Eq(Widget.Property.IsPublic.ToString(), 1);
            }
            request.Filter(exp);

            return await base.GetListAsync<Widget>(request);
        }
        /// <summary>
        /// Lists widgets already placed on any portlet of the installed app, ANDed with the
        /// incoming filter; PortletId does not narrow the result.
        /// </summary>
        [SelectMethod(ApiName = "GetAlreadyWidgets", AppName = "platform", Description = "Get Already Added Widgets",
            UniqueName = "ellano_navigation_widgets_addedwidgets", MethodName = "getalreadyaddedwidgets", ModuleName = "widgets", PackageName = "ellano", ParamName1 = "portletid", ParamName2 = "installedappid")]
        public async Task<SelectResponse<List<Widget>>> GetAlreadyAddedWidgetsAsync(SelectRequest request, long PortletId, long InstalledAppId)
        {
            IAppManager appManager = DependencyConfig.Resolve<IAppManager>();
            var installedAppInfo = await appManager.GetInstalledAppAsync(request, InstalledAppId);
            Select query = new Select("ellano_portletwidgets").Columns("WidgetId");
            query.Where(
                Exp.In("portletid", new Select("ellano_Portlets").Columns("portletid").Where("InstalledAppId", InstalledAppId)));
            Exp exp = Exp.In("WidgetId", query);

            exp = request.Filter() == null ? exp : request.Filter() & exp;

            // As in the other lists, public widgets bypass only the role condition for
            // non-admins.
            if (!request.Identity.IsAdmin)
            {
                exp &= Exp.InQuery(
                "WidgetId",
                new Select("ellano_widgetroles").InnerJoin("ellano_userroles", Exp.Eq(
                    " ellano_widgetroles.roleid=ellano_userroles.RoleId and  ellano_userroles.userid", request.Identity.UserId))) | Exp.Eq(Widget.Property.IsPublic.ToString(), 1);
            }
            request.Filter(exp);
            return await base.GetListAsync<Widget>(request);
        }
        /// <summary>
        /// Returns every widget layout that matches the incoming request.
        /// </summary>
        [SelectMethod(ApiName = "Get Widget Layouts", AppName = "platform", Description = "Get Widget Layouts",
    UniqueName = "ellano_navigation_apps_widgetlayouts_get", MethodName = "getwidgetlayouts", ModuleName = "widgets", PackageName = "ellano")]
        public async Task<SelectResponse<List<WidgetLayout>>> GetWidgetLayoutAsync(SelectRequest request)
        {
            return await base.GetListAsync<WidgetLayout>(request);
        }
        /// <summary>
        /// Returns a single layout by WidgetLayoutTypeId. The filter is built from this one
        /// condition without reading the incoming filter.
        /// </summary>
        public async Task<SelectResponse<WidgetLayout>> GetWidgetLayoutByTypeIdAsync(SelectRequest request, long WidgetLayoutTypeId)
        {
            Exp exp = Exp.Eq(WidgetLayout.Property.WidgetLayoutTypeId.ToString(), WidgetLayoutTypeId);

            request.Filter(exp);
            return await base.GetSingleAsync<WidgetLayout>(request);
        }
        #endregion

        #region Save

        /// <summary>
        /// Exposes SaveWidgetAsync as the save widget action; all the work happens there.
        /// </summary>
        [ActionMethod(ApiName = "Save Widget", AppName = "platform", Description = "Save Widget",
   UniqueName = "ellano_navigation_widget_save", MethodName = "savewidget", ModuleName = "widgets", PackageName = "ellano")]
        public async Task<ActionResponse<Widget>> SaveWidgetApiAsync(ActionRequest request, Requests.Widget obj)
        {
            return await SaveWidgetAsync(request, obj);
        }


        /// <summary>
        /// Updates only a widget's Width, Height, X and Y. The widget is found by UniqueId first,
        /// else by WidgetId. When neither identifies one, a new WidgetEntity is saved with only
        /// these four values. The success response carries no widget.
        /// </summary>
        [ActionMethod(ApiName = "UpdateDragandDropWidget", AppName = "apps", Description = "Update Widget size of the portlet",
            UniqueName = "ellano_navigation_apps_widgets_update", MethodName = "UpdateDragandDropWidget", ModuleName = "platform", PackageName = "ellano")]
        public async Task<ActionResponse<Widget>>
            UpdateDragandDropWidgetAsync(ActionRequest request, Requests.Widget obj)
        {

            long layoutId = 0;
            Widget widgetinfo = null;
            WidgetEntity entity;
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                var sRequest = SelectRequest.FromRequest(request);
                if (obj.UniqueId != null)
                {
                    var data = await GetWidgetAsync(sRequest, obj.UniqueId);
                    widgetinfo = data.Result;
                }
                else if (obj.WidgetId != 0)
                {
                    var data = await GetWidgetAsync(sRequest, obj.WidgetId);
                    widgetinfo = data.Result;
                }
                // When both ids are given, the entity is loaded by obj.WidgetId, not by the widget
                // found through UniqueId. Example: a UniqueId matching widget 12 with WidgetId 0
                // loads 12, while the same UniqueId with WidgetId 5 loads 5.
                if (obj.WidgetId == 0 && widgetinfo == null)
                {
                    entity = new WidgetEntity();
                }
                else
                {
                    long widgetid = obj.WidgetId;
                    if (obj.WidgetId == 0)
                    {
                        widgetid = widgetinfo.WidgetId;
                    }
                    entity = await _repository.GetAsync<WidgetEntity>(sRequest, widgetid);
                    entity.__IsNewEntity = false;
                    layoutId = entity.WidgetLayoutId;
                }

                entity.Width = obj.Width;
                entity.Height = obj.Height;
                entity.X = obj.X;
                entity.Y = obj.Y;

                ActionResponse<WidgetEntity> result = await _repository.SaveAsync(request, entity);

                // Only an Error status rolls back; any other status falls through to the commit.
                if (result.Status == ResponseStatus.Error)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();

                    return ActionResponse<Widget>.CreateErrorResponse("417", "Widget Updation Failed");
                }
                else
                {
                    entity = result.Result;
                }

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();

                return ActionResponse<Widget>.CreateSuccessResponse("Widget Updated successfully", null);
            }
        }
        /// <summary>
        /// Returns the single provider row for one app unique id and one widget, ANDed with the
        /// incoming filter; the overload taking only WidgetId returns a list.
        /// </summary>
        public async Task<SelectResponse<PortletWidgetProvider>> GetAppWidgetProviderAsync(SelectRequest request, string AppUniqueId, long WidgetId)
        {
            Exp exp = Exp.Eq(PortletWidgetProvider.Property.AppUniqueId.ToString(), AppUniqueId);

            exp = request.Filter() == null ? exp : request.Filter() & exp;
            exp &= Exp.Eq(PortletWidgetProvider.Property.WidgetId.ToString(), WidgetId);

            request.Filter(exp);

            return await base.GetSingleAsync<PortletWidgetProvider>(request);
        }
        #endregion
    }
}
