/*
 * Saves a report definition inside one transaction: it validates the request, loads any stored
 * report with the same UniqueId, rebuilds the report query from its data list, copies the
 * request's settings onto a ReportEntity and saves it. Unless only the default viewer is being
 * changed, it then syncs the report's child rows (columns, sub-reports, dynamic filters, chart
 * columns, role settings and roles), deleting stored rows the request no longer lists and saving
 * the listed ones. After a successful save it writes the generated report JSON, caches the report
 * per tenant, creates a default app version for reports that are neither imported nor internal,
 * and commits. The private delete helpers share one pattern: fetch the stored rows, strike out
 * those the request matches, delete whatever is left.
 */
using Apps = Ellano.Platform.Apps;
namespace Ellano.Platform.Analytics.Managers
{
    using global::Ellano.Data.Expressions;
    using global::Ellano.Platform.Analytics.Entities;
    using global::Ellano.Platform.Analytics.Infos;
    using global::Ellano.Platform.Data;
    using global::Ellano.Platform.DataSources.Managers;
    using global::Ellano.Platform.Managers;
    using global::Ellano.Platform.Objects;
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using global::Ellano.Platform.Analytics.Resources;
    using global::Ellano.Platform.Apps.Managers;
    using global::Ellano.Platform.Apps.Requests;
    using global::Ellano.Core.Helpers;
    using global::Ellano.Dependency;
    using global::Ellano.Platform.Common.Resources;
    using global::Ellano.Platform.DataSources.Infos;
    using Newtonsoft.Json;
    using Ellano.Platform.Apps.Enums;
    using Ellano.Platform.Apps.Infos;

    internal partial class ReportManager : BaseManager, IReportManager
    {
        /// <summary>
        /// Inserts or updates a report and returns it as re-read after all writes. IsImport skips
        /// query rebuilding and default-version creation, and takes IsLinkReport from the request
        /// as given. Every early exit rolls back before returning an error response.
        /// </summary>
        public async Task<ActionResponse<Report>> SaveReportAsync(ActionRequest request, Requests.Report obj, bool IsImport)
        {
            if (string.IsNullOrEmpty(obj.UniqueId))
                return ActionResponse<Report>.CreateErrorResponse("417", "Report UniqueId Not Found");
            // Commit and every rollback run only when StartedLocal is true. When it is false the
            // transaction is left alone, whatever the outcome.
            using (RequestTransaction requestReport = await request.BeginTransactionAsync())
            {
                // srequest carries the request's context for reads. Writes go through request
                // itself.
                SelectRequest srequest = SelectRequest.FromRequest(request);
                if (request.Identity == null)
                {
                    if (requestReport.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<Report>.CreateErrorResponse(ErrorCodes.InvalidToken, Tenants.Localization.AppMessages.InvalidToken);
                }
                var validateResult = await obj.ValidateAsync(request);
                if (validateResult.Status == ResponseStatus.Error)
                {
                    if (requestReport.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return new ActionResponse<Report>()
                    {
                        Code = "1",
                        Message = validateResult.Message,
                        Status = ResponseStatus.Error
                    };
                }

                ReportEntity reportEntity = null;

                // The stored report is found by UniqueId, not by ReportId, and obj.ReportId is
                // then overwritten with the stored id. Example: a request with ReportId 5 whose
                // UniqueId belongs to stored report 12 updates report 12. A ReportId of 0 always
                // yields a new entity.
                if (obj.ReportId != 0)
                {
                    var rep = await this.GetReportAsync(srequest, obj.UniqueId);
                    if (rep.Result != null)
                    {
                        if (rep.Result.ReportId != 0)
                            reportEntity = await _repository.GetAsync<ReportEntity>(srequest, rep.Result.ReportId);

                        obj.ReportId = rep.Result.ReportId;

                        // An empty query in the request keeps the stored one. This matters on the
                        // paths that copy obj.ReportQuery straight onto the entity.
                        if (string.IsNullOrEmpty(obj.ReportQuery))
                        {
                            obj.ReportQuery = rep.Result.ReportQuery;
                        }
                    }
                }
                var IsPivotTree = obj.IsPivotTree;
                // A viewer-only update keeps the stored IsPivotTree and ignores the request's
                // value.
                if (obj.UpdateDefautViewer)
                {
                    IsPivotTree = reportEntity.IsPivotTree;
                }
                SelectResponse<Report> info = new SelectResponse<Report>();
                // __IsNewEntity tells the repository whether to insert or update.
                if (reportEntity == null)
                    reportEntity = new ReportEntity() { __IsNewEntity = true };
                else
                {
                    reportEntity.__IsNewEntity = false;
                    reportEntity.__Id = obj.ReportId;
                }
                obj.AssignAliasName();
                SelectResponse<string> _finalquery = new SelectResponse<string>();
                // The query is rebuilt from the data list only for full, non-import saves that
                // send columns. Every other path keeps the request's query text.
                if (!obj.UpdateDefautViewer && obj.ReportColumns != null && !IsImport)
                {
                    var dataListInfo = await _datalistManager.GetDataListAsync(srequest, obj.DataListId);
                    if (dataListInfo.Result != null)
                    {
                        // For a data list whose DataSourceId is 2, no preview query is built, and
                        // the null-query check below is skipped as well.
                        if (dataListInfo.Result.DataSourceId != 2)
                        {
                            obj.IsSaveReport = true;
                            obj.ReplaceQueryString = dataListInfo.Result.ReplaceQueryString;
                            if (obj.ReportColumns != null)
                                obj.ReportColumns = obj.ReportColumns.OrderBy(x => x.ColumnIndex).ToList();
                            _finalquery = await GetPreviewQueryAsync(srequest, obj);
                        }
                        // Sorting is cleared on srequest because the same select request is reused
                        // for later reads.
                        srequest.SortBy(null);
                    }
                    else
                    {
                        if (requestReport.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse<Report>.CreateErrorResponse("417", "DataList Not Found");
                    }

                    if (_finalquery.Result == null && dataListInfo.Result.DataSourceId != 2)
                    {
                        if (requestReport.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return new ActionResponse<Report>()
                        {
                            Message = "Check DataList Query",
                            Status = ResponseStatus.Error
                        };
                    }
                    // On the DataSourceId 2 path, _finalquery is still the empty response created
                    // above, and its Result becomes the stored query.
                    var sql = _finalquery.Result;
                    reportEntity.ReportQuery = sql;
                }
                else
                {
                    reportEntity.ReportQuery = obj.ReportQuery;
                }
                // StageId is written as 0 on every save.
                long stageId = 0;
                reportEntity.__Id = obj.ReportId;
                reportEntity.ReportTypeId = obj.ReportTypeId;
                reportEntity.ReportName = obj.ReportName;
                reportEntity.DisplayName = obj.DisplayName;
                reportEntity.ConnectedApps = obj.ConnectedApps;
                reportEntity.Description = obj.Description;
                reportEntity.DataListId = obj.DataListId;
                reportEntity.ReportGroupId = obj.ReportGroupId;
                reportEntity.ChartTypeId = obj.ChartTypeId;
                reportEntity.TopRecords = obj.TopRecords;
                reportEntity.StaticFilter = obj.StaticFilter;
                reportEntity.LinkReportId = obj.LinkReportId;
                reportEntity.SortColumns = obj.SortColumns;
                reportEntity.StageId = stageId;
                // A new report takes the request's UniqueId. An existing one keeps the UniqueId it
                // was stored with.
                reportEntity.UniqueId = (obj.ReportId == 0) ? obj.UniqueId : reportEntity.UniqueId;
                reportEntity.ToolTip = obj.ToolTip;
                reportEntity.ReportIndex = obj.ReportIndex;
                // The three viewer ids change only on a viewer-only update.
                if (obj.UpdateDefautViewer)
                {
                    reportEntity.ViewerId = obj.ViewerId;
                    reportEntity.DesktopViewerId = obj.DesktopViewerId;
                    reportEntity.MobileViewerId = obj.MobileViewerId;
                }
                else
                {
                    // These self-assignments keep the entity's current values: stored ids for an
                    // existing report, defaults for a new one.
                    reportEntity.ViewerId = reportEntity.ViewerId;
                    reportEntity.DesktopViewerId = reportEntity.DesktopViewerId;
                    reportEntity.MobileViewerId = reportEntity.MobileViewerId;
                }
                reportEntity.ViewerTypeId = obj.ViewerTypeId;
                reportEntity.OnClick = obj.OnClick;
                reportEntity.InstalledAppId = obj.InstalledAppId;
                reportEntity.IsNotification = obj.IsNotification;
                reportEntity.PivotValue = obj.PivotValue;
                reportEntity.IsPivotTree = IsPivotTree;
                reportEntity.Parameters = obj.Parameters;
                reportEntity.SearchColumns = obj.SearchColumns;
                reportEntity.IsInternalReport = obj.IsInternalReport;
                reportEntity.TableTypeId = obj.TableTypeId;
                reportEntity.DisplayName = obj.DisplayName;
                reportEntity.IsLegend = obj.IsLegend;
                reportEntity.LegendTypeId = obj.LegendTypeId;
                reportEntity.IsEnableCount = obj.IsEnableCount;
                reportEntity.IsEnableGlobalDatepicker = obj.IsEnableGlobalDatepicker;
                reportEntity.PaletteId = obj.PaletteId;
                reportEntity.ColorAppliedTypeId = obj.ColorAppliedTypeId;
                reportEntity.PivotTypeId = obj.PivotTypeId;
                reportEntity.TimeInterval = obj.TimeInterval;
                reportEntity.remoteid = obj.RemoteId;
                reportEntity.LinkReportId = obj.LinkReportId;
                reportEntity.IsTreeExpand = obj.IsTreeExpand;
                reportEntity.ChangeAll = obj.ChangeAll;
                reportEntity.ViewAll = obj.ViewAll;
                reportEntity.ConnectedReports = obj.ConnectedReports;
                reportEntity.LegendTitleTypeId = obj.LegendTitleTypeId;
                reportEntity.EnablePivotTableConfig = obj.EnablePivotTableConfig;
                reportEntity.Js = obj.Js;
                reportEntity.PinDynamicFilters = obj.PinDynamicFilters;
                reportEntity.IsDataLabel = obj.IsDataLabel;
                reportEntity.IsTooltipHeader = obj.IsTooltipHeader;
                reportEntity.ShowDataListColsOnDynFil = obj.ShowDataListColsOnDynFil;
                reportEntity.TickLabelLength = obj.TickLabelLength;
                // Outside import, the link flag comes from the data: true only when at least one
                // sub-report is sent.
                reportEntity.IsLinkReport = IsImport ? obj.IsLinkReport : obj.SubReports != null && obj.SubReports.Count>0;
                // The save result is checked only after the child rows below are written. If the
                // save failed, the rollback at the end undoes those writes when this call owns the
                // transaction.
                var _Reportresult = await _repository.SaveAsync<ReportEntity>(request, reportEntity);
                var selectRequest = SelectRequest.FromRequest(request);
                // Child rows are synced only on a full save. A viewer-only update leaves them
                // untouched.
                if(!obj.UpdateDefautViewer)
                {
                    // Each child block is guarded by __Id != 0, so it runs only when the entity
                    // carries an id at this point.
                    if (reportEntity.__Id != 0 && obj.ReportColumns != null && obj.ReportColumns.Count > 0)
                    {
                        // Stale columns are deleted first, matched by alias, and then the current
                        // list is saved.
                        await this.DeleteReportColumnsAsync(request, reportEntity.__Id, obj.ReportColumns);
                        await this.SaveReportColumnAsync(request, reportEntity.__Id, obj.ReportColumns);
                    }

                    if (reportEntity.__Id != 0)
                    {
                        if (obj.SubReports != null && obj.SubReports.Count > 0)
                        {
                            await this.SaveSubReportsAsync(request, reportEntity.__Id, obj.SubReports);
                        }
                        else {
                            // With no sub-reports in the request, the delete helper is called with
                            // an empty list.
                            var subrept = await this.DeleteSubreportsAsync(request, reportEntity.__Id,new List<Requests.SubReport>());

                        }
                    }


                    if (reportEntity.__Id != 0)
                    {
                        // The delete runs even when the request's filter list is null or empty.
                        // Saving happens only when filters are present.
                        await DeleteDynamicFiltersAsync(request, obj.DynamicFilters, reportEntity.__Id);
                        if (obj.DynamicFilters != null && obj.DynamicFilters.Count > 0)
                            await SaveDynamicFilterAsync(request, reportEntity.__Id, obj.DynamicFilters, false);
                    }

                    if (reportEntity.__Id != 0)
                    {
                        await _chartManager.DeleteChartColumnsAsync(request, obj.ChartColumns, reportEntity.__Id);
                        if (obj.ChartColumns != null && obj.ChartColumns.Count > 0)
                            await _chartManager.SaveChartColumnAsync(request, reportEntity.__Id, obj.ChartColumns);
                    }

                    //save or update reportrolesettings
                    if (reportEntity.__Id != 0)
                    {
                        // A null RoleSettings list leaves the stored settings alone. An empty list
                        // matches nothing, so all stored settings are deleted.
                        await DeleteRoleSettingsAsync(request, reportEntity.__Id, obj.RoleSettings);
                        if (obj.RoleSettings != null && obj.RoleSettings.Count > 0)
                            await SaveReportRoleSettingAsync(request, reportEntity.__Id, obj.RoleSettings);
                    }

                    //save or update reportroles
                    if (reportEntity.__Id != 0)
                    {
                        // Roles are touched only when the request lists some, so an empty or null
                        // list keeps every stored role.
                        if (obj.ReportRoles != null && obj.ReportRoles.Count > 0)
                        {
                            await DeleteReportRolesAsync(request, reportEntity.__Id, obj.ReportRoles);
                            for (var rr = 0; rr < obj.ReportRoles.Count; rr++)
                            {
                                // Each role is stamped with the saved report id before it is
                                // added.
                                obj.ReportRoles[rr].ReportId = reportEntity.__Id;
                                await AddRoleToReportAsync(request, obj.ReportRoles[rr]);
                            }
                        }
                    }
                }


                if (_Reportresult.Status == ResponseStatus.Success)
                {
                    // The entity is replaced by the repository's result, so later steps use the
                    // stored id and values.
                    reportEntity = _Reportresult.Result;
                    // The report JSON is generated from the rows just written, so it must be read
                    // after all child rows are synced.
                    var rptjson = await this.GetReportJsonAsync(srequest, reportEntity.__Id);
                    if (rptjson.Result != null)
                    {
                        // The entity is re-read and saved a second time to store ReportJson and
                        // the remote id.
                        var reportJson = await _repository.GetAsync<ReportEntity>(srequest, reportEntity.__Id);
                        reportJson.ReportJson = rptjson.Result;
                        reportJson.remoteid = obj.RemoteId;
                        await _repository.SaveAsync<ReportEntity>(request, reportJson);
                        var cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
                        Report report = JsonHelper.DeserializeJson<Report>(rptjson.Result);
                        // The cache key combines Variables.CacheUniqueKey, the report id and the
                        // tenant. Each save therefore refreshes the cached copy for that tenant
                        // only.
                        cacheHelper.Set<Report>(new CacheKey(Variables.CacheUniqueKey, 
                            reportEntity.__Id.ToString(),
                            srequest.Identity.TenantId), report);
                    }
                    else
                    {
                        if (requestReport.StartedLocal)
                            await request.RollbackTransactionAsync();
                        // Without generated JSON the whole save is rolled back, including the
                        // report row and its children.
                        return ActionResponse<Report>.CreateErrorResponse("417", "ReportJson Not Found");
                    }

                    if (!IsImport && !reportEntity.IsInternalReport)
                    {
                        var appManager = DependencyConfig.Resolve<IAppManager>();
                        // A version is looked up by the report's UniqueId, and a default is
                        // created only when none exists yet.
                        var _reportVersionInfo = await appManager.GetUniqueIdAsync(srequest, reportEntity.UniqueId);
                        if (_reportVersionInfo.Result == null)
                        {
                            // The first version is numbered "0.1" with StatusId 1, names the
                            // report in MarketPlace, and is tagged as a Report dependency.
                            var versionReq = new Ellano.Platform.Apps.Requests.AppVersion()
                            {
                                ReportId = _Reportresult.Result.__Id,
                                Description = _Reportresult.Result.Description,
                                IsUpgrade = false,
                                StatusId = 1,
                                AppUniqueId = _Reportresult.Result.UniqueId,
                                MarketPlace = _Reportresult.Result.ReportName,
                                VersionNo = "0.1",
                                ProviderType = DependentType.Report.ToString()
                            };

                            var saveversion = await appManager.SaveDefaultVersionWithFileAsync(request, versionReq, Ellano.Platform.Apps.Enums.DependentType.Report);
                            // A failed version save rolls back the report save.
                            if (saveversion.Status == ResponseStatus.Error)
                            {
                                if (requestReport.StartedLocal)
                                    await request.RollbackTransactionAsync();
                                return ActionResponse<Report>.CreateErrorResponse("417", "Error while creating the default version");
                            }
                        }
                    }
                    // The report is re-read by id before commit, so the response reflects
                    // everything written in this transaction.
                    var reportinfo = await this.GetReportAsync(srequest, reportEntity.__Id);
                    if (requestReport.StartedLocal)
                        await request.CommitTransactionAsync();
                    return ActionResponse<Report>.CreateSuccessResponse("Report Saved Successfully", reportinfo.Result);
                }
                // Reached only when the report entity save itself failed. Its message is passed
                // back to the caller.
                if (requestReport.StartedLocal)
                    await request.RollbackTransactionAsync();
                return ActionResponse<Report>.CreateErrorResponse("417", _Reportresult.Message);
            }
        }

        /// <summary>
        /// Deletes stored columns whose AliasName is not in rcObj. Example: stored A, B, C with
        /// request A, C deletes B. Request columns with an empty alias match nothing. The response
        /// is Success even when nothing is deleted. rcObj must be non-null, which the caller
        /// checks.
        /// </summary>
        private async Task<ActionResponse> DeleteReportColumnsAsync(ActionRequest request, long ReportId, List<Requests.ReportColumn> rcObj)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            var Getreportcolumns = await this.GetReportColumnsAsync(srequest, ReportId);
            // dellist is the same list object as Getreportcolumns.Result, not a copy. Matched
            // items are removed from the fetched result itself.
            List<ReportColumn> dellist = Getreportcolumns.Result;
            if (Getreportcolumns.Result != null && Getreportcolumns.Result.Count > 0)
            {
                for (int rc = 0; rc < rcObj.Count; rc++)
                {
                    var col = rcObj[rc];
                    if (!string.IsNullOrEmpty(col.AliasName))
                    {
                        // Only the first stored column with a given alias is struck out, so a
                        // duplicated stored alias leaves its other copies to be deleted.
                        var del = Getreportcolumns.Result.Where(x => x.AliasName == col.AliasName).FirstOrDefault();
                        if (del != null)
                        {
                            dellist.Remove(del);
                        }
                    }
                }
                if (dellist.Count > 0)
                {
                    for (int rcd = 0; rcd < dellist.Count; rcd++)
                    {
                        // Deletes run one at a time, in the order of the fetched list.
                        await this.DeleteReportColumnAsync(request, dellist[rcd].ReportColumnId);
                    }
                }
            }
            return new ActionResponse()
            {
                Status = ResponseStatus.Success
            };
        }
        /// <summary>
        /// Keeps stored role settings whose ReportRoleSettingId appears in the request and deletes
        /// the rest. New settings with id 0 match nothing; a null list (a refresh) keeps them all.
        /// </summary>
        private async Task<ActionResponse> DeleteRoleSettingsAsync(ActionRequest request, long ReportId, List<Requests.ReportRoleSetting> reportRoleSettings)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            var getreportrolesettings = await this.GetReportRoleSettingsByReportIdAsync(srequest, ReportId);
            if (getreportrolesettings.Result != null && getreportrolesettings.Result.Count > 0 && reportRoleSettings != null)
            {
                // The working list is the fetched result itself, shrunk in place as matches are
                // found.
                List<Infos.ReportRoleSetting> delRolesettingslist = getreportrolesettings.Result;
                for (var rr = 0; rr < reportRoleSettings.Count; rr++)
                {
                    // Example: stored ids 3, 4, 7 with request ids 4, 0 removes 4 from the list.
                    // Id 0 matches nothing, so 3 and 7 are deleted.
                    var delrolesetting = getreportrolesettings.Result.Where(r => r.ReportRoleSettingId == reportRoleSettings[rr].ReportRoleSettingId).FirstOrDefault();
                    if (delrolesetting != null)
                    {
                        delRolesettingslist.Remove(delrolesetting);
                    }
                }
                if (delRolesettingslist.Count > 0)
                {
                    for (var drr = 0; drr < delRolesettingslist.Count; drr++)
                    {
                        await this.DeleteReportRoleSettingAsync(request, delRolesettingslist[drr].ReportRoleSettingId);
                    }
                }
            }
            return new ActionResponse()
            {
                Status = ResponseStatus.Success
            };
        }

        /// <summary>
        /// Deletes stored roles whose ReportRoleId is absent from roles. The caller calls it only
        /// with a non-empty list and then re-adds every listed role.
        /// </summary>
        private async Task<ActionResponse> DeleteReportRolesAsync(ActionRequest request, long ReportId, List<Requests.ReportRole> roles)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            var Getreportroles = await this.GetReportRolesAsync(srequest, ReportId);
            // The fetched result must be non-null here, since Count is read without a null check.
            if (Getreportroles.Result.Count > 0)
            {
                List<Infos.ReportRole> roledellist = Getreportroles.Result;
                if (Getreportroles.Result.Count > 0)
                {
                    for (var r = 0; r < roles.Count; r++)
                    {
                        var RptRole = roles[r];
                        // Roles with ReportRoleId 0 are new and can match no stored role, so they
                        // are skipped.
                        if (RptRole.ReportRoleId != 0)
                        {
                            var del = Getreportroles.Result.Where(x => x.ReportRoleId == RptRole.ReportRoleId).FirstOrDefault();
                            if (del != null)
                            {
                                roledellist.Remove(del);
                            }
                        }
                    }
                    // Whatever stored roles were not struck out are deleted one by one.
                    if (roledellist.Count > 0)
                    {
                        for (int dr = 0; dr < roledellist.Count; dr++)
                        {
                            await this.DeleteReportRoleAsync(request, roledellist[dr].ReportRoleId);
                        }
                    }
                }
            }

            return new ActionResponse()
            {
                Status = ResponseStatus.Success
            };
        }

        /// <summary>
        /// Turns the report's StaticFilter into a filter expression. The ReportId argument is not
        /// used in the body.
        /// </summary>
        private async Task<Exp> GetStaticFiltersAsync(SelectRequest srequest, Requests.Report obj, long ReportId, bool EnableInsideWhere)
        {
            Exp exp = null;
            // The static filter is turned into a string by calling ToString on the value, and that
            // text is parsed as JSON into a QueryBuilderRule.
            var staticFilterObj = Convert.ChangeType(obj.StaticFilter, typeof(object)).ToString();
            var staticFilters = JsonHelper.DeserializeJson<QueryBuilderRule>(staticFilterObj);
            // The rule is passed with a null Condition, and the resulting expression is returned
            // directly.
            exp = await this.GetRuleConditionsAsync(srequest, exp, obj, staticFilters, null, EnableInsideWhere);
            return exp;
        }
        /// <summary>
        /// Returns the expression built from qbRule by _buildRuleExpAsync.
        /// </summary>
        private async Task<Exp> GetRuleConditionsAsync(SelectRequest srequest, Exp exp, Requests.Report obj, QueryBuilderRule qbRule, string Condition, bool EnableInsideWhere)
        {
            // The incoming exp is replaced, not combined, so any expression passed in is
            // discarded.
            exp = await this._buildRuleExpAsync(srequest, obj, qbRule, Condition, EnableInsideWhere);
            return exp;
        }
    }
}
