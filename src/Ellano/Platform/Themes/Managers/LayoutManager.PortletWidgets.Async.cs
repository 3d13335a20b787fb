/*
 * Saves, deletes and reads portlet widgets for the layout manager. Saving adds the widget, then
 * creates or updates its role links and stage links, matched by name, inside one request
 * transaction. Deleting removes a widget's role rows and stage rows before the widget row itself,
 * either for one widget or for every widget of a portlet. The save, design-property delete and
 * per-portlet delete methods roll back on the first failure and commit at the end, and each does
 * so only when the transaction reports StartedLocal. Reading a report widget loads it with
 * GetReportWidgetAsync, then fetches its app configurations through the resolved IAppManager and
 * sorts them into grouped, ungrouped and settings lists.
 */
using System; 
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Membership.Infos;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Themes.Entities;
using Ellano.Platform.Themes.Requests;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Entities;
using Ellano.Data.Sql;
using System.Linq;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Infos;
using ReportWidget = Ellano.Platform.Themes.Infos.ReportWidget;

namespace Ellano.Platform.Themes.Managers
{
    public partial class LayoutManager
    {
        #region Save Portlet Widget
        /// <summary>
        /// Returns only a "200" success message, not the new widget or its id, so a caller that
        /// needs the id has to read it back. Role and stage names in the request that match nothing
        /// are skipped without any error.
        /// </summary>
        public async Task<ActionResponse> SavePortletWidgetAsync(ActionRequest request, int PortletWidgetIndex, long InstalledAppId, Requests.PortletWidget ReqObj)
        {
            // Lookups use this SelectRequest built from the action request, while every write and
            // the transaction calls go through the original request.
            SelectRequest sRequest = SelectRequest.FromRequest(request);
            SelectResponse<List<Infos.WidgetRole>> widgetRoleInfos = new SelectResponse<List<Infos.WidgetRole>>();
            SelectResponse<List<Infos.WidgetStage>> widgetStageInfos = new SelectResponse<List<Infos.WidgetStage>>();
            // Both managers are resolved from the dependency container on each call rather than
            // held as fields.
            var _stageManager = Ellano.Dependency.DependencyConfig.Resolve<IStageManager>();
            var _identityManager = Ellano.Dependency.DependencyConfig.Resolve<IIdentityManager>();
            long portletWidgetId = 0;
            using (RequestTransaction reqTransaction = await request.BeginTransactionAsync("SavePortletWidgetAsync"))
            {

                // The caller's request object is changed here: its index is overwritten with
                // PortletWidgetIndex before it is passed to AddWidgetAsync.
                ReqObj.index = PortletWidgetIndex;
                // A failed add is reported with code "404" and AddWidgetAsync's own message.
                ActionResponse<Infos.PortletWidget> response = await AddWidgetAsync(request, ReqObj);
                if (response.Status == ResponseStatus.Failed)
                {
                    if (reqTransaction.StartedLocal) await request.RollbackTransactionAsync("SavePortletWidgetAsync");
                    return ActionResponse.CreateErrorResponse("404", response.Message);
                }
                // A non-failed add with no result is still treated as an error, because the role
                // and stage links below need the new widget's id.
                if (response.Result == null)
                {
                    if (reqTransaction.StartedLocal) await request.RollbackTransactionAsync("SavePortletWidgetAsync");
                    return ActionResponse.CreateErrorResponse("404", "Portletwidget info doesn't exists after saving");
                }
                // This id is the key for both the existing-link lookups and the links being saved.
                portletWidgetId = response.Result.PortletWidgetId;
                if (ReqObj.WidgetRoles != null && ReqObj.WidgetRoles.Count > 0)
                {
                    // All roles and the widget's existing role links are loaded once, before the
                    // loop, and are not reloaded as links are saved. Two request entries with the
                    // same RoleName therefore both see the pre-loop state; with no existing link,
                    // both are sent with WidgetRoleId 0.
                    var roleInfos = await _identityManager.GetRolesAsync(sRequest);
                    widgetRoleInfos = await GetWidgetRolesAsync(sRequest, portletWidgetId);
                    // This starting value is never used, because each matched role assigns
                    // widgetRoleInfo before reading it.
                    Infos.WidgetRole widgetRoleInfo = new Infos.WidgetRole();
                    Role roleInfo = null;
                    foreach (Requests.WidgetRole widgetRole in ReqObj.WidgetRoles)
                    {
                        // If the role list is null or empty, every requested role is skipped. Only
                        // roles whose RoleName matches exactly are linked.
                        if (roleInfos.Result != null && roleInfos.Result.Count > 0 && roleInfos.Result.Exists(e => e.RoleName == widgetRole.RoleName))
                        {
                            roleInfo = roleInfos.Result.Where(e => e.RoleName == widgetRole.RoleName).FirstOrDefault();
                            if (roleInfo != null)
                            {
                                // Finds an existing link for this role on this widget. For
                                // example, if role "Editor" has RoleId 5 and a link with
                                // WidgetRoleId 12 exists, the request below carries 12; otherwise
                                // it carries 0.
                                if (widgetRoleInfos.Result.Count > 0 && widgetRoleInfos.Result.Any(a => a.RoleId == roleInfo.RoleId && a.PortletWidgetId == portletWidgetId))
                                    widgetRoleInfo = widgetRoleInfos.Result.Where(w => w.RoleId == roleInfo.RoleId && w.PortletWidgetId == portletWidgetId).FirstOrDefault();
                                else
                                    widgetRoleInfo = null;
                                var portletRoleReq = new Requests.WidgetRole()
                                {
                                    PortletWidgetId = portletWidgetId,
                                    RoleId = roleInfo.RoleId,
                                    IsExclude = widgetRole.IsExclude,
                                    WidgetRoleId = widgetRoleInfo == null ? 0 : widgetRoleInfo.WidgetRoleId
                                };
                                // Writes go through the action request, so they join the
                                // transaction opened above.
                                ActionResponse<Infos.WidgetRole> widgetRoleResponse = await SaveWidgetRoleAsync(request, portletRoleReq);
                                // The first failed role link stops the whole save, and the
                                // rollback also undoes the widget added above when the transaction
                                // is local.
                                if (widgetRoleResponse.Status == ResponseStatus.Failed)
                                {
                                    if (reqTransaction.StartedLocal) await request.RollbackTransactionAsync("SavePortletWidgetAsync");
                                    return ActionResponse.CreateErrorResponse("404", "Error while saving portlet widget role : - " + widgetRoleResponse.Message);
                                }
                            }
                        }
                    }
                }
                if (ReqObj.WidgetStages != null && ReqObj.WidgetStages.Count > 0)
                {
                    // Existing stage links and the stages are loaded once before the loop. Stages
                    // are limited to those of InstalledAppId.
                    widgetStageInfos = await GetWidgetStagesAsync(sRequest, portletWidgetId);
                    var stageInfos = await _stageManager.GetStagesAsync(sRequest, InstalledAppId);
                    Infos.WidgetStage widgetStageInfo = null;
                    Stage stageInfo = null;
                    foreach (Requests.WidgetStage widgetStage in ReqObj.WidgetStages)
                    {
                        // Stages are matched by exact StageName; unmatched names are skipped.
                        if (stageInfos.Result.Count > 0 && stageInfos.Result.Exists(e => e.StageName == widgetStage.StageName))
                        {
                            stageInfo = stageInfos.Result.Where(w => w.StageName == widgetStage.StageName).FirstOrDefault();
                            if (stageInfo != null)
                            {
                                // Widget_StageId on a link holds the stage's StageId, while
                                // WidgetStageId is the link's own id. That is why the match
                                // compares Widget_StageId and the request below reuses
                                // WidgetStageId.
                                if (widgetStageInfos.Result.Count > 0 && widgetStageInfos.Result.Any(a => a.PortletWidgetId == portletWidgetId && a.Widget_StageId == stageInfo.StageId))
                                {
                                    widgetStageInfo = widgetStageInfos.Result.Where(a => a.PortletWidgetId == portletWidgetId && a.Widget_StageId == stageInfo.StageId).FirstOrDefault();
                                }
                                else
                                {
                                    widgetStageInfo = null;
                                }

                                // PortletWidgetId is taken from response.Result here, which is the
                                // same value as portletWidgetId.
                                var widgetstageReq = new Requests.WidgetStage()
                                {
                                    Widget_StageId = stageInfo.StageId,
                                    PortletWidgetId = response.Result.PortletWidgetId,
                                    WidgetStageId = widgetStageInfo == null ? 0 : widgetStageInfo.WidgetStageId
                                };
                                ActionResponse<Infos.WidgetStage> widgetStageResponse = await SaveWidgetStageAsync(request, widgetstageReq);
                                if (widgetStageResponse.Status == ResponseStatus.Failed)
                                {
                                    if (reqTransaction.StartedLocal) await request.RollbackTransactionAsync("SavePortletWidgetAsync");
                                    return ActionResponse.CreateErrorResponse("404", "Error while saving portlet widget stage : - " + widgetStageResponse.Message);
                                }
                            }
                        }
                    }
                }
                // Commit happens only after the widget and every matched role and stage link have
                // been saved.
                if (reqTransaction.StartedLocal) await request.CommitTransactionAsync("SavePortletWidgetAsync");
            }
            // The success response is built after the using block, so the transaction is disposed
            // before returning.
            return ActionResponse.CreateSuccessResponse("200");
        }
        #endregion Save Portlet Widget

        #region Delete Widget Design Properties
        /// <summary>
        /// Deletes one DetailsWidgetPropertyEntity by its id inside its own transaction, and
        /// reports a failure with code "417".
        /// </summary>
        public async Task<ActionResponse> DeleteWidgetDesignPropertyAsync(ActionRequest request, long DesignPropertyId)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync("DeleteWidgetDesignPropertyAsync"))
            {
                ActionResponse result = await _repository.DeleteAsync<DetailsWidgetPropertyEntity>(request, DesignPropertyId);
                if (result.Status == ResponseStatus.Failed)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync("DeleteWidgetDesignPropertyAsync");
                    return ActionResponse.CreateErrorResponse("417", "WidgetDesign Property deletion failed");
                }
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync("DeleteWidgetDesignPropertyAsync");
            }
            return ActionResponse.CreateSuccessResponse("WidgetDesign Property deleted successfully");
        }
        #endregion Delete Widget Design Properties

        #region Delete Portlet Widget
        /// <summary>
        /// No transaction is opened here. The three deletes run in order — role rows, stage rows,
        /// then the widget — and a later failure does not undo the earlier deletes within this
        /// method.
        /// </summary>
        public async Task<ActionResponse> DeletePortletWidgetAsync(ActionRequest request, long portletWidgetId)
        {
            // PkColumn names portletwidgetid instead of the role table's own key, so the delete
            // matches role rows by the widget's id.
            EntityOptions entityoptions = new EntityOptions()
            {
                TableName = "ellano_widgetroles",
                PkColumn = "portletwidgetid",
                Id = portletWidgetId
            };
            ActionResponse resp = await _repository.DeleteAsync(request, entityoptions);
            if (resp.Status == ResponseStatus.Failed)
            {
                // This error response is created with a null code, unlike the final delete's
                // "error" code.
                return ActionResponse.CreateErrorResponse(null, "Widget Role Deletion Failed");
            }
            // Stage rows are matched the same way, by portletwidgetid, and are removed before the
            // widget row that they point to.
            EntityOptions options = new EntityOptions()
            {
                TableName = "ellano_widgetstages",
                PkColumn = "portletwidgetid",
                Id = portletWidgetId
            };
            ActionResponse response = await _repository.DeleteAsync(request, options);
            if (response.Status == ResponseStatus.Failed)
            {
                return ActionResponse.CreateErrorResponse(null, "Widget Stage Deletion Failed");
            }
            // The widget row is deleted by its own primary key only after its role and stage rows
            // are gone.
            ActionResponse result = await _repository.DeleteAsync<PortletWidgetEntity>(request, portletWidgetId);
            if (result.Status == ResponseStatus.Failed)
            {
                return ActionResponse.CreateErrorResponse("error", result.Message);
            }
            return ActionResponse.CreateSuccessResponse("Widget removed from the portlet successfully");
        }

        /// <summary>
        /// Delete Widgets using portletID
        /// </summary>
        public async Task<ActionResponse<Infos.PortletWidget>> DeletePortletWidgetsByPortletIdAsync(ActionRequest request, long PortletId)
        {
            // Same three-step order as DeletePortletWidgetAsync, but repeated for each widget of
            // the portlet inside one transaction.
            SelectRequest sRequest = SelectRequest.FromRequest(request);
            using (var requestTrans = await request.BeginTransactionAsync("DeletePortletWidgetsByPortletIdAsync"))
            {
                var portletwidgetinfo = await GetPortletWidgetsAsync(sRequest, PortletId);
                // A null response or a null result returns "417". An empty list skips the loop,
                // commits and reports success.
                if (portletwidgetinfo == null || portletwidgetinfo.Result == null)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync("DeletePortletWidgetsByPortletIdAsync");
                    return ActionResponse<Infos.PortletWidget>.CreateErrorResponse("417", "No Portlet Widgets");
                }
                // Any failure inside the loop rolls back, when local, the rows deleted for earlier
                // widgets in this call as well.
                foreach (var portletwidget in portletwidgetinfo.Result)
                {
                    EntityOptions entityoptions = new EntityOptions()
                    {
                        TableName = "ellano_widgetroles",
                        PkColumn = "portletwidgetid",
                        Id = portletwidget.PortletWidgetId
                    };
                    ActionResponse resp = await _repository.DeleteAsync(request, entityoptions);
                    if (resp.Status == ResponseStatus.Failed)
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync("DeletePortletWidgetsByPortletIdAsync");
                        return ActionResponse<Infos.PortletWidget>.CreateErrorResponse(null, "Widget Role Deletion Failed");
                    }
                    EntityOptions options = new EntityOptions()
                    {
                        TableName = "ellano_widgetstages",
                        PkColumn = "portletwidgetid",
                        Id = portletwidget.PortletWidgetId
                    };
                    ActionResponse response = await _repository.DeleteAsync(request, options);
                    if (response.Status == ResponseStatus.Failed)
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync("DeletePortletWidgetsByPortletIdAsync");
                        return ActionResponse<Infos.PortletWidget>.CreateErrorResponse(null, "Widget Stage Deletion Failed");
                    }
                    ActionResponse result = await _repository.DeleteAsync<PortletWidgetEntity>(request, portletwidget.PortletWidgetId);
                    if (result.Status == ResponseStatus.Failed)
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync("DeletePortletWidgetsByPortletIdAsync");
                        // This failure is reported with code "1" and the repository's message
                        // prefixed with "Error : ".
                        return ActionResponse<Infos.PortletWidget>.CreateErrorResponse("1", "Error : " + result.Message);
                    }
                }
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync("DeletePortletWidgetsByPortletIdAsync");
                // The success return sits inside the using block, so the commit comes before the
                // transaction is disposed.
                return ActionResponse<Infos.PortletWidget>.CreateSuccessResponse("PortletWidget Deleted Successfully");
            }
        }
        #endregion Delete Portlet Widget

        #region Get Report Widget
        /// <summary>
        /// Returns a Report whose Data is the report widget and whose AppConfigurations holds the
        /// sorted configuration lists. When no report widget is found, the response comes back with
        /// a null Result.
        /// </summary>
        [SelectMethod(ApiName = "ReportWidget", Description = "Get ReportWidget by WidgetId and InstalledAppId", PackageName = "ellano", AppName = "platform", ModuleName = "widgets", MethodName = "ReportWidget", UniqueName = "ellano_navigation_apps_ReportWidget_get", ParamName1 = "WidgetId", ParamName2 = "InstalledAppId")]
        public async Task<SelectResponse<Report>> ReportWidgetAsync(SelectRequest request, long WidgetId, long InstalledAppId)
        {
            SelectResponse<Report> ReportData = new SelectResponse<Report>();
            // These five lists start empty, so any list that gets no matching entries is still
            // handed on as an empty list and not as null.
            List<Ellano.Platform.Apps.Infos.AppConfiguration> widgetgrouped = new List<Ellano.Platform.Apps.Infos.AppConfiguration>();
            List<Ellano.Platform.Apps.Infos.AppConfiguration> widgetUngrouped = new List<Ellano.Platform.Apps.Infos.AppConfiguration>();
            List<Ellano.Platform.Apps.Infos.AppConfiguration> widgetitemgrouped = new List<Ellano.Platform.Apps.Infos.AppConfiguration>();
            List<Ellano.Platform.Apps.Infos.AppConfiguration> widgetitemungrouped = new List<Ellano.Platform.Apps.Infos.AppConfiguration>();
            List<Ellano.Platform.Apps.Infos.AppConfiguration> widgetSettings = new List<Ellano.Platform.Apps.Infos.AppConfiguration>();
            SelectResponse<List<Ellano.Platform.Apps.Infos.AppConfiguration>> appconfigurations = new SelectResponse<List<Ellano.Platform.Apps.Infos.AppConfiguration>>();
            // Resolved from the dependency container on each call.
            IAppManager appmanager = Ellano.Dependency.DependencyConfig.Resolve<IAppManager>();
            SelectResponse<ReportWidget> reportwidgetinfo = await GetReportWidgetAsync(request, WidgetId);
            Report ReportData_ = new Report();
            if (reportwidgetinfo != null && reportwidgetinfo.Result != null)
            {
                ReportData_.Data = reportwidgetinfo.Result;
                // This intermediate response exists only to carry ReportData_ into
                // ReportData.Result.
                SelectResponse<Report> result = new SelectResponse<Report>(){Result = ReportData_};
                ReportData.Result = result.Result;
                // With InstalledAppId 0, configurations are fetched by widget id alone; any other
                // value limits them to that installed app.
                if (InstalledAppId != 0)
                {
                    // The widget id comes from the loaded report widget, which
                    // GetReportWidgetAsync filtered on the same WidgetId.
                    appconfigurations = await appmanager.GetAppConfigurationsAsync(request, reportwidgetinfo.Result.WidgetId, InstalledAppId);
                }
                else
                {
                    appconfigurations = await appmanager.GetAppConfigurationsByWidgetIdAsync(request, reportwidgetinfo.Result.WidgetId);
                }
                if (appconfigurations != null && appconfigurations.Result != null)
                {
                    // The raw configurations are passed through ConfigurationswithpermissionAsync,
                    // and only its returned list is sorted below.
                    List<Ellano.Platform.Apps.Infos.AppConfiguration> detailconfigurations = await appmanager.ConfigurationswithpermissionAsync(request, appconfigurations.Result);
                    // When the returned list is empty, the five lists stay empty, but a
                    // WidgetConfigurations is still attached to the report.
                    if (detailconfigurations.Count > 0)
                    {
                        // Widget and WidgetItem entries are each split by the Ungrouped flag.
                        // WidgetSetting entries are kept together whatever the flag is. Entries of
                        // any other type end up in no list.
                        widgetgrouped = detailconfigurations.Where(x => x.AppConfigType == (int)Enums.AppConfigType.Widget && x.Ungrouped == false).ToList();
                        // Example: a Widget entry with Ungrouped true goes here, while a
                        // WidgetSetting entry with Ungrouped true goes to widgetSettings instead.
                        widgetUngrouped = detailconfigurations.Where(x => x.AppConfigType == (int)Enums.AppConfigType.Widget && x.Ungrouped == true).ToList();
                        widgetitemgrouped = detailconfigurations.Where(x => x.AppConfigType == (int)Enums.AppConfigType.WidgetItem && x.Ungrouped == false).ToList();
                        widgetitemungrouped = detailconfigurations.Where(x => x.AppConfigType == (int)Enums.AppConfigType.WidgetItem && x.Ungrouped == true).ToList();
                        widgetSettings = detailconfigurations.Where(x => x.AppConfigType == (int)Enums.AppConfigType.WidgetSetting).ToList();
                    }
                    WidgetConfigurations widgetconfig = new WidgetConfigurations()
                    {
                        WidgetGrouped = widgetgrouped,
                        WidgetUnGrouped = widgetUngrouped,
                        WidgetItemGrouped = widgetitemgrouped,
                        WidgetItemUnGrouped = widgetitemungrouped,
                        WidgetSettings = widgetSettings,
                    };
                    // When the configuration response or its result is null, AppConfigurations is
                    // left unset and only Data is filled.
                    ReportData.Result.AppConfigurations = widgetconfig;
                }
            }
            return ReportData;
        }
        #endregion Get Report Widget

        #region Get Report Widget
        [SelectMethod(ApiName = "Get Report Widget", Description = "Get report widgets by portletwidgetid", PackageName = "ellano", AppName = "platform", ModuleName = "widgets", MethodName = "getreportwidget", UniqueName = "ellano_navigation_apps_reportwidgets_get", ParamName1 = "WidgetId")]
        public async Task<SelectResponse<ReportWidget>> GetReportWidgetAsync(SelectRequest request, long WidgetId)
        {
            // Narrows the request to rows whose WidgetId property equals the given id, using the
            // property's enum name as the field name.
            request.Filter(
                Exp.Eq(ReportWidget.Property.WidgetId.ToString(), WidgetId)
            );
            // GetSingleAsync returns one ReportWidget for this filter.
            return await GetSingleAsync<ReportWidget>(request);
        }
        #endregion Get Report Widget
    }
}
