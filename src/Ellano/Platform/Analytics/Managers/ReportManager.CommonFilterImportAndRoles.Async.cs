/*
 * Manages report-related records on the report manager: it imports common filters with their
 * columns, reads and grants or removes report role rows, switches a report's view-all flag, and
 * reads sub reports. The write methods open a transaction on the ActionRequest, then query through
 * a SelectRequest built from it, save or delete through the repository, and roll back or commit at
 * each exit. The import and ReportPermissionsAsync chain the other lookups in this class:
 * portlets, data lists, widgets and existing filters for the import; user roles and report role
 * rows for permissions. Several readers add their condition to the filter already on the
 * SelectRequest and write the result back onto it.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Entities;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Objects;
using Ellano.Platform.Tenants.Infos;
using Ellano.Platform.Tenants.Managers;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Managers;

namespace Ellano.Platform.Analytics.Managers
{
    partial class ReportManager : IReportManager
    {        

        /// <summary>
        /// Saves each incoming filter by matching on natural keys rather than ids: data list by
        /// unique id, portlet by name and group, filter by portlet id and name, and column by
        /// portlet, widget and mapped column. A match supplies the existing id, so a repeat import
        /// updates rows instead of adding new ones. The first failing filter or column stops the
        /// loop and rolls back, so nothing from this call is committed.
        /// </summary>
        public async Task<ActionResponse<CommonFilter>> ImportCommonFiltersAsync(ActionRequest request,List<Providers.CommonFilter> commonFilters)
        {            
            // Rollback and commit below run only when StartedLocal is set on this handle; when it
            // is not, the transaction is left for whoever began it.
            using var requestTrans = await request.BeginTransactionAsync();
            {
                // One SelectRequest serves every lookup in the loop, while saves and the data list
                // import go through the ActionRequest itself.
                var srequest = SelectRequest.FromRequest(request);
                var commonfilter = new Requests.CommonFilter();
                var _layoutmanager = Dependency.DependencyConfig.Resolve<ILayoutManager>();
                var _portletmanager = Dependency.DependencyConfig.Resolve<IPortletManager>();

                if (commonFilters != null && commonFilters.Count > 0)
                {
                    for (var n = 0; n < commonFilters.Count; n++)
                    {
                        // A fresh request object for each filter, so no id or column value from
                        // the previous filter can leak into this save.
                        commonfilter = new Requests.CommonFilter();

                        var cf = commonFilters[n];
                        var datalistInfo = await _datalistManager.GetDataListAsync(srequest, cf.DataListUniqueId);
                        var portletInfo = await _portletmanager.GetPortletByGroupAsync(srequest, cf.PortletName, cf.PortletGroupName);

                        // A failed portlet lookup ends the whole import with the portlet
                        // response's own code and message.
                        if(portletInfo.Status == ResponseStatus.Error)
                        {
                            if (requestTrans.StartedLocal)
                            {
                                await request.RollbackTransactionAsync();
                            }
                            return ActionResponse<CommonFilter>.CreateErrorResponse(portletInfo.Code, portletInfo.Message);
                        }

                        // A successful lookup with no portlet means the name and group matched
                        // nothing; this is reported as code 204.
                        if (portletInfo.Result == null && portletInfo.Status == ResponseStatus.Success)
                        {
                            if (requestTrans.StartedLocal)
                            {
                                await request.RollbackTransactionAsync();
                            }
                            return ActionResponse<CommonFilter>.CreateErrorResponse("204", "Portlet details not found");
                        }

                        // The id is read before any import and read again after a missing list
                        // has been imported.
                        var dataListId = datalistInfo.Result != null ? datalistInfo.Result.DataListId : 0;

                        // An unknown data list is imported from the definition carried on the
                        // filter and then looked up again by the same unique id. If it is still
                        // missing, the filter is saved with DataListId 0.
                        if (datalistInfo.Result == null)
                        {                            
                            await _datalistManager.ImportDataListAsync(request, cf.DataList);
                            datalistInfo = await _datalistManager.GetDataListAsync(srequest, cf.DataListUniqueId);
                            dataListId = datalistInfo.Result != null ? datalistInfo.Result.DataListId : 0;
                        }

                        commonfilter.CommonFilterName = cf.CommonFilterName;
                        commonfilter.PortletId = portletInfo.Result != null ? portletInfo.Result.PortletId : 0;
                        commonfilter.PortletGroupId = portletInfo.Result != null ? portletInfo.Result.PortletGroupId : 0;
                        commonfilter.DataListId = dataListId;
                        commonfilter.ControlTypeId = cf.ControlTypeId;
                        commonfilter.ValueColumn = cf.ValueColumn;
                        commonfilter.TextColumn = cf.TextColumn;
                        commonfilter.ParentColumn = cf.ParentColumn;
                        commonfilter.ChildColumn = cf.ChildColumn;
                        commonfilter.ParentValue = cf.ParentValue;
                        commonfilter.ApplyFor = cf.ApplyFor;
                        commonfilter.CasCadingParentColumn = cf.CascadingParentColumn;

                        // Finding an existing filter with this portlet id and name sets
                        // CommonFilterId, so the save below updates that row. With no match the id
                        // stays unset and a new row is saved.
                        var cmnfilInfo = await GetCommonFilterByPotletIdandNameAsync(srequest, portletInfo.Result.PortletId, cf.CommonFilterName);

                        if (cmnfilInfo.Result != null)
                            commonfilter.CommonFilterId = cmnfilInfo.Result.CommonFilterId;

                        var res = await SaveCommonFilterAsync(request, commonfilter);

                        if (res.Status == ResponseStatus.Success)
                        {
                            // Columns are saved only after their filter is saved, because each
                            // column takes the filter's id from res.Result.
                            if (cf.CommonFilterColumns.Count > 0)
                            {
                                for (int i = 0; i < cf.CommonFilterColumns.Count; i++)
                                {
                                    var cCol = cf.CommonFilterColumns[i];

                                    // The widget is matched by its unique id; an unknown widget
                                    // leaves WidgetId 0, and that 0 is also used in the column
                                    // lookup below.
                                    var widgetInfo = await _layoutmanager.GetWidgetAsync(srequest, cCol.WidgetUniqueId);

                                    cCol.WidgetId = widgetInfo.Result != null ? widgetInfo.Result.WidgetId : 0;
                                    cCol.CommonFilterId = res.Result.CommonFilterId;

                                    // Finding an existing column for this portlet, widget and
                                    // mapped column sets CommonFilterColumnId, so the save below
                                    // updates it.
                                    var cmnInfo = await GetCommonFilterColumnAsync(srequest, portletInfo.Result.PortletId, cCol.WidgetId, cCol.MappedColumn);

                                    if (cmnInfo.Result != null)
                                        cCol.CommonFilterColumnId = cmnInfo.Result.CommonFilterColumnId;

                                    var colRes = await SaveCommonFilterColumnAsync(request, cCol);

                                    if (colRes.Status == ResponseStatus.Error)
                                    {
                                        if (requestTrans.StartedLocal)
                                        {
                                            await request.RollbackTransactionAsync();
                                        }
                                        return ActionResponse<CommonFilter>.CreateErrorResponse("1", "Error : " + colRes.Message);
                                    }
                                }
                            }
                        }
                        else
                        {
                            if (requestTrans.StartedLocal)
                            {
                                await request.RollbackTransactionAsync();
                            }
                            return ActionResponse<CommonFilter>.CreateErrorResponse("1", "Error : " + res.Message);
                        }

                    }
                }
                else if (commonFilters == null || commonFilters.Count == 0)
                {
                    if (requestTrans.StartedLocal)
                    {
                        await request.RollbackTransactionAsync();
                    }
                    return new ActionResponse<CommonFilter>() { Status = ResponseStatus.Warning, Message = "No common fiters to import" };
                }

                // Reached only after every filter and every column has saved without an error.
                if (requestTrans.StartedLocal)
                {
                    await request.CommitTransactionAsync();
                }
                return ActionResponse<CommonFilter>.CreateSuccessResponse("Success", null);
            }
        }

        #region reportroles

        /// <summary>
        /// Exposes GetReportRolesAsync through the data source API, taking the report id as its one
        /// parameter named reportid.
        /// </summary>
        [DataSources.Attributes.SelectMethod(ApiName = "get reportroles", AppName = "platform",
            Description = "get reportroles",
            UniqueName = "ellano_analytics_reports_getreportroles",
            MethodName = "reportroles", ModuleName = "analytics", PackageName = "ellano", ParamName1 = "reportid")]

        public async Task<SelectResponse<List<ReportRole>>> GetReportRolesApiAsync(SelectRequest request, long ReportId)
        {
            return await GetReportRolesAsync(request, ReportId);
        }

        public async Task<SelectResponse<List<ReportRole>>> GetReportRolesAsync(SelectRequest request, long ReportId)
        {
            // Adds a ReportId condition to any filter already on the request and writes the result
            // back, so the caller's request carries this condition after the call.
            var exp = request.Filter();

            exp &= Exp.Eq(ReportRole.Property.ReportId.ToString(), ReportId);

            request.Filter(exp);

            return await GetListAsync<ReportRole>(request);
        }
        public async Task<SelectResponse<List<ReportRole>>> GetReportRolesByRoleIdAsync(SelectRequest request, long RoleId)
        {
            // The OR steps apply to the whole expression built so far, giving (existing filter AND
            // RoleId) OR ViewAll OR ExcludeViewReport. Rows with either flag set match for any
            // role and ignore the incoming filter.
            var exp = request.Filter();

            exp &= Exp.Eq(ReportRole.Property.RoleId.ToString(), RoleId);

            exp |= Exp.Eq(ReportRole.Property.ViewAll.ToString(), true);

            exp |= Exp.Eq(ReportRole.Property.ExcludeViewReport.ToString(), true);

            request.Filter(exp);

            return await GetListAsync<ReportRole>(request);
        }
        /// <summary>
        /// Returns report role rows using only the filter the caller put on the request.
        /// </summary>
        public async Task<SelectResponse<List<ReportRole>>> GetReportRolesAsync(SelectRequest request)
        {
            return await GetListAsync<ReportRole>(request);
        }
        /// <summary>
        /// Builds the list of report ids the current user may see. It adds view-all reports that
        /// have no role rows, then report ids from the role rows each of the user's roles can
        /// reach. Nothing is returned when the user has no roles.
        /// </summary>
        public async Task<List<long>> ReportPermissionsAsync(SelectRequest srequest)
        {
            var exp = srequest.Filter();

            var reportIds = new List<long>();

            var userroles = await _identityManager.GetUserRolesAsync(srequest, srequest.Identity.UserId);

            if (userroles.Result != null && userroles.Result.Count != 0)
            {
                var reportid = 0L;

                var reports = await GetViewAllReportsAsync(srequest);
                if (reports.Result != null && reports.Result.Count != 0)
                {
                    foreach (var rpt in reports.Result)
                    {
                        var rptroles = await GetReportRolesAsync(srequest, rpt.ReportId);

                        // A view-all report with no role rows at all is open to every user who has
                        // a role.
                        if (rptroles.Result.Count == 0)
                        {
                            reportid = rpt.ReportId;

                            // Find returns 0 for a long that is not in the list. Because 0 ids are
                            // excluded first, a result of 0 means the id is absent, so each id is
                            // added once. Example: the list holds 5, and the check for 5 returns
                            // 5, so 5 is not added again.
                            if (reportid != 0 && reportIds.Find(x => x == reportid) == 0)
                                reportIds.Add(reportid);
                        }                    
                    }
                }

                foreach (var ur in userroles.Result)
                {
                    // Because of the OR filter, this also brings back ViewAll and
                    // ExcludeViewReport rows that belong to other roles.
                    var reportroles = await GetReportRolesByRoleIdAsync(srequest, ur.RoleId);

                    if (reportroles.Result != null && reportroles.Result.Count != 0)
                    {
                        foreach (var rr in reportroles.Result)                        
                        {
                            // Reset for every row, so a row that grants nothing leaves 0 and is
                            // not added.
                            reportid = 0;

                            // The condition holds whenever ExcludeViewReport is true, whatever
                            // ViewAll is. Example: the user has role 3. An exclude row for role 3
                            // on report 9 is skipped, while an exclude row for role 4 on report 9
                            // adds 9.
                            if (rr.ExcludeViewReport && rr.ViewAll || rr.ExcludeViewReport)
                            {
                                if (rr.RoleId == ur.RoleId)
                                {
                                    continue; // do not add
                                }
                                else
                                {
                                    reportid = rr.ReportId;
                                }
                            }
                            else
                            {
                                // Rows without the exclude flag grant the report only through
                                // ViewReport. A ViewAll-only row from another role therefore adds
                                // nothing here.
                                if (rr.ViewReport)
                                {
                                    reportid = rr.ReportId;
                                }
                            }

                            if (reportid != 0 && reportIds.Find(x => x == reportid) == 0)
                                reportIds.Add(reportid);
                        }
                        
                    }
                }

            }

            return reportIds;
        }

        /// <summary>
        /// Turns stored report role rows into request objects, looking up each role's name one role
        /// at a time. An unknown role gets an empty name, and a null input list gives an empty
        /// list.
        /// </summary>
        public async Task<List<Requests.ReportRole>> GetReportRoleAsync(SelectRequest request, List<Infos.ReportRole> reportRoles)
        {
            var roles = new List<Requests.ReportRole>();

            var _identityManager = Dependency.DependencyConfig.Resolve<IIdentityManager>();

            if (reportRoles != null)
            {
                foreach (var rptrole in reportRoles)
                {
                    var role = await _identityManager.GetRoleAsync(request, rptrole.RoleId);

                    roles.Add(new Requests.ReportRole()
                    {
                        RoleName = role.Result != null ? role.Result.RoleName : "",
                        ChangeReport = rptrole.ChangeReport,
                        ViewReport = rptrole.ViewReport,
                        ExcludeViewReport = rptrole.ExcludeViewReport
                    });
                }
                
            }
            return roles;
        }

        /// <summary>
        /// API entry for saving a report role; it hands the work to AddRoleToReportAsync.
        /// </summary>
        [DataSources.Attributes.ActionMethod(ApiName = "save report role", AppName = "platform",
            Description = "for saving the report role",
            UniqueName = "ellano_navigation_reports_savereportrole",
            MethodName = "savereportrole", ModuleName = "analytics", PackageName = "ellano")]

        public async Task<ActionResponse> AddViewRoleAsync(ActionRequest request, Requests.ReportRole obj)
        {
            return await AddRoleToReportAsync(request, obj);
        }

        /// <summary>
        /// Inserts or updates the single row for this report and role pair, so repeated saves for
        /// the same pair keep one row.
        /// </summary>
        private async Task<ActionResponse> AddRoleToReportAsync(ActionRequest request, Requests.ReportRole obj)
        {
            var sRequest = SelectRequest.FromRequest(request);

            var exp = sRequest.Filter();
            // Both conditions are ANDed onto the request's current filter, so the lookup finds
            // only the row for this report and this role.
            exp &= Exp.Eq(ReportRole.Property.ReportId.ToString(), obj.ReportId) & Exp.Eq(ReportRole.Property.RoleId.ToString(), obj.RoleId);
            sRequest.Filter(exp);

            var entity = new Entities.ReportRoleEntity();

            using var rptrolerequestTrans = await request.BeginTransactionAsync();

            // The lookup runs after the transaction begins, so the read and the save below are
            // inside the same transaction.
            var info = await this.GetSingleAsync<ReportRole>(sRequest);

            // An existing row is loaded and the ViewReport and ExcludeViewReport values in obj
            // are copied onto it.
            if (info.Result != null)
            {
                // Only the two view flags change on an existing row; its ChangeReport value is
                // kept as stored.
                entity = await _repository.GetAsync<Entities.ReportRoleEntity>(sRequest, info.Result.ReportRoleId);
                entity.ViewReport = obj.ViewReport;
                entity.ExcludeViewReport = obj.ExcludeViewReport;
            }
            else
            {
                // A new row never grants ChangeReport. __IsNewEntity marks it for insert rather
                // than update.
                entity = new Entities.ReportRoleEntity
                {
                    ViewReport = obj.ViewReport,
                    ChangeReport = false,
                    ExcludeViewReport = obj.ExcludeViewReport,
                    ReportId = obj.ReportId,
                    RoleId = obj.RoleId,
                    __IsNewEntity = true
                };
            }

            var response = await _repository.SaveAsync<Entities.ReportRoleEntity>(request, entity);

            if (response.Status == ResponseStatus.Error)
            {
                if (rptrolerequestTrans.StartedLocal)
                {
                    await request.RollbackTransactionAsync();
                }
                // Any save error comes back as code 417 with a fixed message; the repository's own
                // message is not passed on.
                return ActionResponse.CreateErrorResponse("417", "Failed");
            }

            if (rptrolerequestTrans.StartedLocal)
            {
                await request.CommitTransactionAsync();
            }

            entity = response.Result;

            return ActionResponse.CreateSuccessResponse("Report Permission Saved Successfully");
        }

        /// <summary>
        /// API entry for removing a report role; it passes true for isView.
        /// </summary>
        [DataSources.Attributes.ActionMethod(ApiName = "remove report role", AppName = "platform",
            Description = "for removing the report role",
            UniqueName = "ellano_navigation_reports_removereportrole",
            MethodName = "removereportrole", ModuleName = "analytics", PackageName = "ellano")]

        public async Task<ActionResponse> RemoveViewRoleAsync(ActionRequest request, Requests.ReportRole obj)
        {
            return await RemoveRoleFromRoleAsync(request, obj, true);
        }

        /// <summary>
        /// Deletes the one row that matches this report and role pair. The isView argument does not
        /// change which row is chosen.
        /// </summary>
        public async Task<ActionResponse> RemoveRoleFromRoleAsync(ActionRequest request, Requests.ReportRole obj, bool isView)
        {
            var sRequest = SelectRequest.FromRequest(request);

            var exp = Exp.Eq(ReportRole.Property.ReportId.ToString(), obj.ReportId);

            exp &= Exp.Eq(ReportRole.Property.RoleId.ToString(), obj.RoleId);

            // With no existing filter the pair condition stands alone; otherwise it is ANDed onto
            // that filter.
            exp = sRequest.Filter() == null ? exp : sRequest.Filter() & exp;

            sRequest.Filter(exp);

            using var requestTrans = await request.BeginTransactionAsync();
            var info = await this.GetSingleAsync<ReportRole>(sRequest);

            // No matching row returns code 417 "ReportRole Not Found" before any delete runs.
            if (info.Result == null)
                return ActionResponse.CreateErrorResponse("417", "ReportRole Not Found");

            var res = await _repository.DeleteAsync<Entities.ReportRoleEntity>(request, info.Result.ReportRoleId);

            if (res.Status == ResponseStatus.Error)
            {
                if (requestTrans.StartedLocal)
                {
                    await request.RollbackTransactionAsync();
                }
                return ActionResponse.CreateErrorResponse("417", "Failed");
            }

            if (requestTrans.StartedLocal)
            {
                await request.CommitTransactionAsync();
            }

            return ActionResponse.CreateSuccessResponse("Report permission removed successfully", null);
        }

        /// <summary>
        /// Turns view-all on or off for one report, stores fresh report JSON, and caches the
        /// deserialized report for the current tenant.
        /// </summary>
        [DataSources.Attributes.ActionMethod(ApiName = "set as viewable report role", AppName = "platform",
            Description = "set as viewable the report role to all the roles",
            UniqueName = "ellano_navigation_reports_setasviewable",
            MethodName = "setasviewable", ModuleName = "analytics", PackageName = "ellano", ParamName1 = "reportid",  ParamName2 = "viewall")]
        public async Task<ActionResponse> SetAsViewableAsync(ActionRequest request, long ReportId, bool ViewAll)
        {
            using var requestTrans = await request.BeginTransactionAsync();
            var sRequest = SelectRequest.FromRequest(request);

            var entity = new Entities.ReportEntity();

            entity = await _repository.GetAsync<Entities.ReportEntity>(sRequest, ReportId);

            // An unknown report id returns the same failure message that a failed save returns.
            if (entity == null)
            {
                if (requestTrans.StartedLocal)
                {
                    await request.RollbackTransactionAsync();
                }
                return ActionResponse.CreateErrorResponse("1", "Permission updation failed");
            }

            entity.ViewAll = ViewAll;

            var response = await _repository.SaveAsync<Entities.ReportEntity>(request, entity);

            if (response.Status == ResponseStatus.Error)
            {
                if (requestTrans.StartedLocal)
                {
                    await request.RollbackTransactionAsync();
                }
                return ActionResponse.CreateErrorResponse("1", "Permission updation failed");
            }


            // The JSON is built after ViewAll is saved, so the stored and cached JSON include the
            // new value. If building it does not succeed, the flag stays saved and the cache is
            // left unchanged.
            var rptjson = await GetReportJsonAsync(sRequest, ReportId);

            if (rptjson.Status == ResponseStatus.Success)
            {
                // The report is read again before the JSON is set, and that second copy is what is
                // saved. The result of this second save is not checked.
                var reportJson = await _repository.GetAsync<Entities.ReportEntity>(sRequest, ReportId);
                reportJson.ReportJson = rptjson.Result;

                await _repository.SaveAsync<Entities.ReportEntity>(request, reportJson);

                var _cachehelper = Dependency.DependencyConfig.Resolve<Ellano.Core.Helpers.ICacheHelper>();

                var reportDeserialized = Ellano.Core.Helpers.JsonHelper.DeserializeJson<Ellano.Platform.Analytics.Infos.Report>(rptjson.Result);

                // The cache key combines the shared cache key, the report's id and the tenant, so
                // each tenant keeps its own cached copy of the report.
                _cachehelper.Set(new Ellano.Core.Helpers.CacheKey(Resources.Variables.CacheUniqueKey, entity.__Id.ToString(), sRequest.Identity.TenantId), reportDeserialized);
            }

            if (requestTrans.StartedLocal)
            {
                await request.CommitTransactionAsync();
            }

            // The reply takes its report id from the entity returned by the first save. Only a
            // nonzero id counts as success; an id of 0 gives the failure response even though the
            // commit has already run.
            entity = response.Result;

            var Info = new Infos.Report();

            Info.ReportId = entity.__Id;

            if (entity.__Id != 0)
            {
                return ActionResponse.CreateSuccessResponse("Permission updated sucessfully",Info);
            }
            else
            {
                return ActionResponse.CreateErrorResponse("1", "Permission updation failed");
            }
        }

        #endregion

        #region Sub reports

        /// <summary>
        /// Exposes GetSubReportsAsync through the data source API, with the report id as the
        /// reportid parameter.
        /// </summary>
        [DataSources.Attributes.SelectMethod(ApiName = "get sub reports by report id", ParamName1 = "reportid", AppName = "platform",
       Description = "Get sub reports by report id",
       UniqueName = "ellano_analytics_reports_getbysubreportid",
       MethodName = "subreports", ModuleName = "analytics", PackageName = "ellano")]

        public async Task<SelectResponse<List<SubReport>>> GetSubReportsApiAsync(SelectRequest request, long ReportId)
        {
            return await GetSubReportsAsync(request, ReportId);
        }

        /// <summary>
        /// Returns a list filtered by one sub report id, so it holds at most the matching row or
        /// rows, and the list is empty when nothing matches.
        /// </summary>
        [DataSources.Attributes.SelectMethod(ApiName = "get sub reports by subreport id", ParamName1 = "subreportid", AppName = "platform",
       Description = "Get sub reports by subreport id",
       UniqueName = "ellano_analytics_reports_getbysubreportbyid",
       MethodName = "subreportsbyid", ModuleName = "analytics", PackageName = "ellano")]

        public async Task<SelectResponse<List<SubReport>>> GetSubReportByIdAsync(SelectRequest request, long SubReportId)
        {
            var exp = request.Filter();

            // The id condition is ANDed onto the request's current filter and then written back
            // onto the request.
            exp &= Exp.Eq(SubReport.Property.SubReportId.ToString(), SubReportId);

            request.Filter(exp);

            return await GetListAsync<SubReport>(request);
        }
        #endregion
    }
}
