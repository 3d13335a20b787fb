/*
 * Builds the data behind KPI widgets and looks up the widgets placed on portlets. KPIWidgetAsync
 * loads a KPI by widget id and collects the app configurations the caller may use. It then turns
 * the caller's input parameters into a report viewer request, runs the report, and returns the
 * table as a JSON string together with the KPI's display settings. The portlet lookups each AND an
 * id condition onto any filter already on the SelectRequest and query through GetListAsync or
 * GetSingleAsync. The SelectRequest is changed in place (Filter, RoleSetting) and reused across
 * calls, so later calls see what earlier steps set on it.
 */
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Entities;
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Enums;
using Ellano.Data.Expressions;
using System.Text.Json;
using Ellano.Platform.Apps.Infos;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Core.Helpers;
using Ellano.Platform.Data.Enums;
using Ellano.Dependency;
using Ellano.Core;
using Ellano.Platform.Managers;
using Ellano.Platform.DataSources;
using Ellano.Platform.DataSources.Attributes;
using LinkDetails = Ellano.Data.LinkDetails;
using ListWidget = Ellano.Platform.Navigation.Infos.ListWidget;

namespace Ellano.Platform.Themes.Managers;
public partial class LayoutManager : BaseManager, ILayoutManager
{
    #region DataSources

    /// <summary>
    /// The only return statement sends a success response with code "200". When the KPI lookup
    /// gives no result, the LinkDetails goes back with its default values and no report is run.
    /// </summary>
    [ActionMethod(ApiName = "KPI Widget",
    AppName = "platform",
    Description = "get Kpi Widget Data",
    UniqueName = "ellano_navigation_kpiwidget_get",
    MethodName = "kpiwidget",
    ModuleName = "widgets",
    PackageName = "ellano")]
    public async Task<ActionResponse<LinkDetails>> KPIWidgetAsync(ActionRequest arequest, Requests.KPI dynamicParameters)
    {
        LinkDetails LinkDetaillist = new LinkDetails();
        // This SelectRequest is passed to every lookup below and has its RoleSetting overwritten
        // during the permission checks. The report call further down uses the original arequest
        // instead.
        SelectRequest request=SelectRequest.FromRequest(arequest);
        List<AppConfiguration> appConfigurations=new List<AppConfiguration>();
        // Everything after this depends on kpiinfo.Result being non-null. Without it, the method
        // skips straight to returning an empty LinkDetails.
        SelectResponse<KPI> kpiinfo= await GetKPIAsync(request,dynamicParameters.WidgetId);
        IReportManager reportmanager = DependencyConfig.Resolve<IReportManager>();

        if(kpiinfo!=null && kpiinfo.Result!=null)

        {
            long reportid = kpiinfo.Result.ReportId != 0 ? kpiinfo.Result.ReportId : 0;
            string dynamic_parameters = kpiinfo.Result.Parameter;

            // A nonzero InstalledAppId reads configurations for that installed app's version. Zero
            // reads them by widget id alone. Both paths then apply the same form lookup and
            // permission filter.
            if (dynamicParameters.InstalledAppId != 0)
            {
                IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();

                // If the installed app is not found, appConfigurations stays empty but the report
                // data is still fetched and returned.
                SelectResponse<InstalledApp> installedAppInfo = await _appManager.GetInstalledAppAsync(request, dynamicParameters.InstalledAppId);

                if (installedAppInfo != null && installedAppInfo.Result != null)
                {

                    //Get Installed App Configuration
                    SelectResponse<List<AppConfiguration>> appconfigurationinfo = await _appManager.GetConfigurationAsync(request, kpiinfo.Result.WidgetId, installedAppInfo.Result.VersionGuid);

                    if (appconfigurationinfo != null && appconfigurationinfo.Result != null)
                    {

                        foreach (var config in appconfigurationinfo.Result)
                        {
                            IFormManager _formManager = DependencyConfig.Resolve<IFormManager>();

                            // The form linked to each configuration is written onto the config
                            // object itself. The objects handed back in AppConfigurations
                            // therefore carry their FormId. A config with no form result keeps
                            // whatever FormId it already had.
                            SelectResponse<FormRole> formroleinfo = await _formManager.GetFormByAppConfigurationAsync(request, config.AppConfigurationId);

                            if (formroleinfo != null && formroleinfo.Result != null)
                                config.FormId = formroleinfo.Result.FormId != 0 ? formroleinfo.Result.FormId : 0;



                            //Code is used to get the permission from specified roles related to the app.

                            if (config.Ungrouped)
                            {
                                // RoleSetting is overwritten on each pass, so each permission
                                // check runs against that configuration's system name.
                                // Configurations that are not Ungrouped are never checked and
                                // never added.
                                request.RoleSetting = config.SystemName;
                                PermissionLevel view = await CheckPermissionAsync(request);

                                // Every level other than AccessDenied counts as allowed here, so a
                                // configuration with any lesser access is still included.
                                if (view != PermissionLevel.AccessDenied)
                                {
                                    appConfigurations.Add(config);
                                }
                            }
                        }
                    }
                }
            }
            else
            {
                // Mirrors the installed-app branch, but without a version to narrow the
                // configurations.
                IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();


                //Get Installed App Configuration
                SelectResponse<List<AppConfiguration>> appconfigurationinfo = await _appManager.GetAppConfigurationsByWidgetIdAsync(request, kpiinfo.Result.WidgetId);

                if (appconfigurationinfo != null && appconfigurationinfo.Result != null)
                {

                    foreach (var config in appconfigurationinfo.Result)
                    {
                        IFormManager _formManager = DependencyConfig.Resolve<IFormManager>();

                        SelectResponse<FormRole> formroleinfo = await _formManager.GetFormByAppConfigurationAsync(request, config.AppConfigurationId);

                        if (formroleinfo != null && formroleinfo.Result != null)
                            config.FormId = formroleinfo.Result.FormId != 0 ? formroleinfo.Result.FormId : 0;



                        //Code is used to get the permission from specified roles related to the app.

                        if (config.Ungrouped)
                        {
                            // Same per-configuration role check as above; the request keeps the
                            // last system name after the loop ends.
                            request.RoleSetting = config.SystemName;
                            PermissionLevel view = await CheckPermissionAsync(request);

                            if (view != PermissionLevel.AccessDenied)
                            {
                                appConfigurations.Add(config);
                            }
                        }
                    }
                }
            }

                ReportViewer obj = new ReportViewer();
                obj.ReportId = reportid;
                obj.IsJson = false;
                obj.WidgetParameters = dynamic_parameters;
                List<HiddenParameters> dynamicpar = new List<HiddenParameters>();
                List<HiddenParameters> inppar = new List<HiddenParameters>();

                // InputParameters is read without a null check, so it must be set. The two common
                // date filters are renamed into DynamicParameters and every other entry passes
                // through unchanged. For example, inputs CommonFilter_FromDate=v1 and Region=North
                // give DynamicParameters [fromdate=v1] and InputParameters [Region=North].
                foreach (HiddenParameters ip in dynamicParameters.InputParameters)
                {
                    // The key match is exact, case-sensitive string equality, so any other
                    // spelling falls into the pass-through branch.
                    if (ip.Key == "CommonFilter_FromDate")
                    {
                        HiddenParameters par = new HiddenParameters();
                        par.Key = "fromdate";
                        par.Value = ip.Value;
                        par.ExpOp = ip.ExpOp;
                        dynamicpar.Add(par);
                    }
                    else if (ip.Key == "CommonFilter_ToDate")
                    {
                        HiddenParameters par = new HiddenParameters();
                        par.Key = "todate";
                        par.Value = ip.Value;
                        par.ExpOp = ip.ExpOp;
                        dynamicpar.Add(par);
                    }
                    else
                    {
                        inppar.Add(ip);
                    }
                }
            // Filter starts as an empty list, so the Concat below yields a copy of the caller's
            // dynamic filters. A null DynamicFilters makes the ?. comparison false and leaves the
            // list empty.
            obj.Filter = new List<DynamicFilters>();

            if (dynamicParameters.DynamicFilters?.Count > 0)
            {
                obj.Filter = dynamicParameters.DynamicFilters.Concat(obj.Filter).ToList();
            }
                obj.InputParameters = inppar;
                obj.DynamicParameters = dynamicpar;
                // The caller's FromDate and ToDate are also passed directly, in addition to any
                // mapped fromdate/todate parameters.
                obj.FromDate = dynamicParameters.FromDate;
                obj.ToDate = dynamicParameters.ToDate;

                dynamic dt = await reportmanager.GetTableDataAsync(arequest, obj);

                // The table result goes through JsonHelper.ToJson and then System.Text.Json
                // serialization, so Data ends up holding a string rather than an object.
                dynamic tabledata = JsonHelper.ToJson(dt);
                string json = JsonSerializer.Serialize(tabledata);
                LinkDetaillist.Data = json;

            // Class is copied only when set, so a null KPI class leaves the LinkDetails default in
            // place.
            if (kpiinfo.Result.Class!=null)
            {
                LinkDetaillist.Class=kpiinfo.Result.Class;
            }

            // The remaining settings are copied straight from the KPI record, alongside the
            // permission-filtered AppConfigurations list.
            LinkDetaillist.LinkUrl = kpiinfo.Result.LinkUrl;
                LinkDetaillist.ReportId = kpiinfo.Result.ReportId;
                LinkDetaillist.ReportName = kpiinfo.Result.ReportName;
                LinkDetaillist.Color = kpiinfo.Result.Color;
                LinkDetaillist.AppConfigurations = appConfigurations;
                LinkDetaillist.Icon = kpiinfo.Result.Icon;
                LinkDetaillist.IsMaximize = kpiinfo.Result.IsMaximize;
                LinkDetaillist.LinkReportId = kpiinfo.Result.LinkReportId;
                LinkDetaillist.Selected_Columns=kpiinfo.Result.Selected_Columns;
                LinkDetaillist.Selected_Columns_Labels=kpiinfo.Result.Selected_Columns_Labels;
                LinkDetaillist.KpiHeight = kpiinfo.Result.KpiHeight;
                LinkDetaillist.KpiSetting = kpiinfo.Result.KpiSetting;
                LinkDetaillist.CssProperty = kpiinfo.Result.CssProperty;
                LinkDetaillist.Js = kpiinfo.Result.Js;
                LinkDetaillist.StaticJsPath = kpiinfo.Result.StaticJsPath;
                LinkDetaillist.CustomHtml = kpiinfo.Result.CustomHtml;
                LinkDetaillist.DateFilterApplied = kpiinfo.Result.DateFilterApplied;
        }


        return ActionResponse<LinkDetails>.CreateSuccessResponse("200", LinkDetaillist);
    }

    #endregion


    /// <summary>
    /// Only the WidgetId condition is passed to request.Filter. Unlike the portlet lookups below,
    /// it is not combined with request.Filter() first.
    /// </summary>
    public async Task<SelectResponse<ListWidget>> GetListWidgetAsync(SelectRequest request,long WidgetId)
    {
        request.Filter(Exp.Eq(ListWidget.Property.WidgetId.ToString(), WidgetId));

        return await GetSingleAsync<ListWidget>(request);
    }

    #region DataSources
    /// <summary>
    /// Administrators get the PortletId query combined with any existing filter. Everyone else gets
    /// GetWidgetsByPortletIdAsync results narrowed to the requested stage. The expression built
    /// first is used only in the administrator branch.
    /// </summary>
    [SelectMethod(ApiName = "Get Portlet Widgets",
    AppName = "platform",
    Description = "Get widgets of the portlet",
    UniqueName = "ellano_navigation_apps_widgets_get",
    MethodName = "getportletwidgets",
    ModuleName = "apps",
    PackageName = "ellano",
    ParamName1 = "portletid",
    ParamName2 = "stageid")]
    public async Task<SelectResponse<List<PortletWidget>>> GetPortletWidgetsAsync(SelectRequest request, long PortletId, long StageId)
    {
        Exp exp = Exp.Eq(PortletWidget.Property.PortletId.ToString(), PortletId);
        exp = request.Filter() == null ? exp : request.Filter() & exp;
        if (!request.Identity.IsAdmin)
        {
            SelectResponse<List<PortletWidget>> widgetlist = await GetWidgetsByPortletIdAsync(request, PortletId);
            if (widgetlist.Result != null)
            {
                List<PortletWidget> widgetsexclude = new List<PortletWidget>();
                foreach (PortletWidget item in widgetlist.Result)
                {
                    // Widgets with ViewAllStages are always kept. Others are kept only when at
                    // least one active WidgetStage has the requested StageId. For example, stages
                    // [5 active, 7 inactive] keep the widget for StageId 5 but exclude it for
                    // StageId 7. An empty stage list excludes the widget, while a null stage
                    // response keeps it.
                    if (!item.ViewAllStages)
                    {
                        SelectResponse<List<WidgetStage>> _widgetstages = await GetWidgetStagesAsync(request, item.PortletWidgetId);
                        if (_widgetstages != null && _widgetstages.Result != null)
                        {
                            List<WidgetStage> widgetstages = _widgetstages.Result;
                            if (widgetstages != null && widgetstages.Count != 0)
                            {

                                var list = widgetstages.Where(a => a.StatusId == (long)RowStatus.Active && a.StageId == StageId).ToList();

                                if (list.Count == 0)
                                {
                                    widgetsexclude.Add(item);
                                }

                            }
                            else
                                widgetsexclude.Add(item);
                        }
                    }
                }
                // Except removes the excluded instances and also drops duplicates, since it
                // returns a distinct set. The new response sets only Result, so other fields of
                // widgetlist are not carried over.
                List<PortletWidget> result = widgetlist.Result.Except(widgetsexclude).ToList();
                SelectResponse<List<PortletWidget>> response = new SelectResponse<List<PortletWidget>>();
                response.Result = result;
                return response;
            }
            // Reached when the widget lookup has a null Result; that response is returned
            // unchanged.
            return widgetlist;
        }
        else
        {
            request.Filter(exp);
            return await GetListAsync<PortletWidget>(request);
        }
    }

    /// <summary>
    /// This overload skips the administrator and stage checks and returns every widget matching the
    /// portlet and the existing filter.
    /// </summary>
    public async Task<SelectResponse<List<PortletWidget>>> GetPortletWidgetsAsync(SelectRequest request, long PortletId)
    {
        Exp exp = Exp.Eq(PortletWidget.Property.PortletId.ToString(), PortletId);
        exp = request.Filter() == null ? exp : request.Filter() & exp;
        request.Filter(exp);
        return await GetListAsync<PortletWidget>(request);
    }
    [SelectMethod(ApiName = "Get Portlet Widget",
    AppName = "platform",
    Description = "Get widget by portletwidgetid",
    UniqueName = "ellano_navigation_widgets_permission_get",
    MethodName = "portletwidget",
    ModuleName = "widgets",
    PackageName = "ellano",
    ParamName1 = "PortletWidgetId")]
    public async Task<SelectResponse<PortletWidget>> GetPortletWidgetAsync(SelectRequest request, long PortletWidgetId)
    {
        // The id condition is ANDed onto any filter already on the request before the single-row
        // query.
        Exp exp = Exp.Eq(PortletWidget.Property.PortletWidgetId.ToString(), PortletWidgetId);
        exp = request.Filter() == null ? exp : request.Filter() & exp;
        request.Filter(exp);
        SelectResponse<PortletWidget>
res = await GetSingleAsync<PortletWidget>(request);
        // A missing row becomes an error response with code "417", so callers get a distinct
        // failure instead of a null result.
        if (res.Result == null)
        {
            return SelectResponse<PortletWidget>.CreateErrorResponse("417", "Portlet Widget Not Found");
        }
        else
            return res;
    }

    [SelectMethod(ApiName = "Get portletwidget",
        AppName = "platform",
        Description = "Get portletwidget by widgetid",
        UniqueName = "ellano_navigation_widgets_getportletwidgetbywidgetid",
        MethodName = "portletwidgetbywidgetid",
        ModuleName = "widgets",
        PackageName = "ellano",
        ParamName1 = "WidgetId")]
    public async Task<SelectResponse<PortletWidget>> GetPortletWidgetByWidgetIdAsync(SelectRequest request, long WidgetId)
    {
        // Any existing filter is kept and ANDed with the WidgetId condition. Unlike the
        // PortletWidgetId lookup, a missing row is returned as is rather than turned into an
        // error.
        Exp exp = Exp.Eq(PortletWidget.Property.WidgetId.ToString(), WidgetId);
        exp = request.Filter() == null ? exp : request.Filter() & exp;
        request.Filter(exp);
        return await GetSingleAsync<PortletWidget>(request);
    }

    [SelectMethod(ApiName = "Get portletwidgetbyportledtidandwidgetid",
        AppName = "platform",
        Description = "Get portletwidget by portledtid and widgetid",
        UniqueName = "ellano_navigation_widgets_getportletwidgetbyportledtidandwidgetid",
        MethodName = "portletwidgetbyportletidandwidgetid",
        ModuleName = "widgets",
        PackageName = "ellano",
        ParamName1 = "PortletId",
        ParamName2 = "WidgetId")]
    public async Task<SelectResponse<PortletWidget>> GetPortletWidgetAsync(SelectRequest request, long PortletId,long WidgetId)
    {
        // Both ids are ANDed with the existing filter. For example, an existing filter F becomes F
        // & PortletId=p & WidgetId=w, which narrows the lookup to one widget on one portlet.
        Exp exp = Exp.Eq(PortletWidget.Property.PortletId.ToString(), PortletId);
        exp = request.Filter() == null ? exp : request.Filter() & exp;

        exp = exp & Exp.Eq(PortletWidget.Property.WidgetId.ToString(), WidgetId);

        request.Filter(exp);
        return await GetSingleAsync<PortletWidget>(request);
    }
    #endregion
}
