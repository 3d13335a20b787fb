/*
 * Deletes a report and its dependent records inside one transaction. DeleteReportAsync loads the
 * full report and lets the deleting delegate veto the call. It refuses if other reports still use
 * this one as a connected, sub or link report. Otherwise it removes categories, columns, charts,
 * role settings, viewer types, dynamic filters, the caller's default filter, filters, roles and
 * sub reports, then the report row. The deleted delegate can still fail the whole call. Commit or
 * rollback is issued here only when this call started the transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Platform.Analytics.Delegates;
using Ellano.Platform.Analytics.Entities;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Microsoft.Extensions.Configuration;
using System.Web;
using Ellano.Data.Sorting;
using Ellano.Platform.Objects;

namespace Ellano.Platform.Analytics.Managers
{
    partial class ReportManager
    {
        /// <summary>
        /// On success the response carries a null Result, so callers get no copy of the deleted
        /// report; every failure path returns an error response instead.
        /// </summary>
        [ActionMethod(ApiName = "delete report", AppName = "platform", Description = "delete report", UniqueName = "ellano_analytics_report_delete", MethodName = "deletereport", ParamName1 = "reportid", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<ActionResponse<Report>> DeleteReportAsync(ActionRequest request, long reportId)
        {
            // Each exit checks StartedLocal before committing or rolling back, so when an outer
            // caller owns the transaction, that caller decides its outcome.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                // The same srequest instance is reused for every lookup below, including the one
                // handed to DeleteReportCategories.
                var srequest = SelectRequest.FromRequest(request);
                // This load must succeed with a non-null Result; if it does not, control skips to
                // the "404" error at the end of the method.
                var rptResponse = await GetFullReportInfoAsync(srequest, reportId);
                if (IsNotNullAndSuccess(rptResponse))
                {
                    // A Fail status from the deleting delegate stops the deletion before anything
                    // is removed, returning the delegate's own code and message.
                    var deletingResponse = ReportDelegates.OnReportDeleting(ActionRequest.FromRequest(request), reportId);
                    if (deletingResponse.Status.Equals(ResponseStatus.Fail))
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse<Report>.CreateErrorResponse(deletingResponse.Code, deletingResponse.Message);
                    }

                    #region Checking Report In Connected Report

                    // Reports that reference this report's UniqueId are looked up; any match
                    // blocks the deletion, since the list overload of IsNotNullAndSuccess needs at
                    // least one item.
                    var connectedReportRes = await GetReportsAsync(srequest, rptResponse.Result.UniqueId);
                    if (IsNotNullAndSuccess(connectedReportRes))
                    {
                        var stb = new StringBuilder("Current report was used as connected report in ");
                        // With matches named A and B, the message reads "Current report was used
                        // as connected report in A, B report(s), please remove them and try
                        // again."
                        for (var i = 0; i < connectedReportRes.Result.Count; i++)
                        {
                            stb.Append(connectedReportRes.Result[i].ReportName
                                + ((i + 1) == connectedReportRes.Result.Count ? " " : ", "));
                        }
                        stb.Append("report(s), please remove them and try again.");
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse<Report>.CreateErrorResponse("", stb.ToString());
                    }

                    #endregion

                    #region Check Report In Subreport

                    // Rows that name this report as a child are resolved to their parent reports'
                    // names for the error message; any match blocks the deletion.
                    var childReportRes = await GetReportsByChildReportIdAsync(srequest, reportId);
                    if (IsNotNullAndSuccess(childReportRes))
                    {
                        var stb = new StringBuilder("Current report was used as sub report or link report in ");
                        for (var i = 0; i < childReportRes.Result.Count; i++)
                        {
                            var res = await GetReportAsync(srequest, childReportRes.Result[i].ReportId);
                            // A parent whose lookup returns a null Result is left out of the
                            // message.
                            if (res.Result != null)
                            {
                                stb.Append(res.Result.ReportName
                                    + ((i + 1) == childReportRes.Result.Count ? " " : ", "));
                            }
                        }
                        stb.Append("report(s), please remove them and try again.");
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse<Report>.CreateErrorResponse("", stb.ToString());
                    }

                    #endregion

                    // Categories are removed through a database function before the child rows
                    // below.
                    await DeleteReportCategories(srequest, reportId);

                    #region Deleting Mapped Columns

                    // The column, chart and role setting loops delete by the ids held in this
                    // snapshot loaded at the start, so only children present in it are removed.
                    var report = rptResponse.Result;

                    if (IsNotNullAndHasCount(report.ReportColumns))
                    {
                        for (var i = 0; i < report.ReportColumns.Count; i++)
                        {
                            await _repository.DeleteAsync<ReportColumnEntity>(request, report.ReportColumns[i].ReportColumnId);
                        }
                    }

                    #endregion

                    #region Deleting Charts

                    if (IsNotNullAndHasCount(report.ChartColumns))
                    {
                        for (var i = 0; i < report.ChartColumns.Count; i++)
                        {
                            await _repository.DeleteAsync<ChartEntity>(request, report.ChartColumns[i].ChartColumnId);
                        }
                    }

                    #endregion

                    #region Deleting Role Settings

                    if (IsNotNullAndHasCount(report.RoleSettings))
                    {
                        for (var i = 0; i < report.RoleSettings.Count; i++)
                        {
                            await _repository.DeleteAsync<ReportRoleSettingEntity>(request, report.RoleSettings[i].ReportRoleSettingId);
                        }
                    }
                    #endregion

                    #region Deleting Viewer Types

                    // rptResponse.Result is the same object as report, so this checks the same
                    // ViewerTypes list the loop walks.
                    if (IsNotNullAndHasCount(rptResponse.Result.ViewerTypes))
                    {
                        for (var i = 0; i < report.ViewerTypes.Count; i++)
                        {
                            // Viewer deletion goes through the viewer manager with the report id,
                            // viewer id and viewer type id rather than a direct repository delete.
                            await _viewerManager.DeleteViewerAsync(request, reportId, report.ViewerTypes[i].ViewerId, report.ViewerTypes[i].ViewerTypeId);
                        }
                    }

                    #endregion

                    #region Deleting Dynamic Filters
                    var dynFilResponse = await GetDynamicFiltersAsync(srequest, reportId);
                    if (IsNotNullAndSuccess(dynFilResponse))
                    {
                        for (var i = 0; i < dynFilResponse.Result.Count; i++)
                        {
                            await _repository.DeleteAsync<DynamicFilterEntity>(request, dynFilResponse.Result[i].DynamicFilterId);
                        }
                    }

                    #endregion

                    #region Deleting Default Filter

                    // Only the default filter stored for the current user
                    // (request.Identity.UserId) is looked up and removed here.
                    var DefaultFilterResponse = await _filterManager.GetDefaultFilterAsync(srequest, request.Identity.UserId, reportId);
                    if (IsNotNullAndSuccess(DefaultFilterResponse))
                    {
                        await _filterManager.DeleteDefaultFilterAsync(request, DefaultFilterResponse.Result.DefaultFilterId);
                    }
                    #endregion

                    #region Deleting Filters

                    var FiltersResponse = await _filterManager.GetFiltersByReportIdAsync(srequest, reportId);
                    if (IsNotNullAndSuccess(FiltersResponse))
                    {
                        for (var i = 0; i < FiltersResponse.Result.Count; i++)
                        {
                            await _filterManager.DeleteFilterAsync(request, FiltersResponse.Result[i].FilterId);
                        }
                    }
                    #endregion

                    #region Deleting Report Roles

                    // Each role is removed through DeleteReportRoleAsync instead of a direct
                    // repository delete.
                    var RolesResponse = await GetReportRolesAsync(srequest, reportId);
                    if (IsNotNullAndSuccess(RolesResponse))
                    {

                        for (var i = 0; i < RolesResponse.Result.Count; i++)
                        {
                            await DeleteReportRoleAsync(request, RolesResponse.Result[i].ReportRoleId);
                        }
                    }
                    #endregion

                    #region Deleting Report

                    // Sub reports are deleted before the report row so the children go before
                    // their parent.
                    var SubReportsResponse = await GetSubReportsAsync(srequest, reportId);
                    if (IsNotNullAndSuccess(SubReportsResponse))
                    {
                        for (var i = 0; i < SubReportsResponse.Result.Count; i++)
                        {
                            await DeleteSubReportAsync(request, SubReportsResponse.Result[i].SubReportId);
                        }
                    }

                    await _repository.DeleteAsync<ReportEntity>(request, reportId);
                    #endregion

                    // The deleted delegate runs after the row delete but before commit; a Fail
                    // status rolls back everything above when the transaction is local.
                    var deletedResponse = ReportDelegates.OnReportDeleted(ActionRequest.FromRequest(request), reportId);
                    if (deletedResponse.Status.Equals(ResponseStatus.Fail))
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse<Report>.CreateErrorResponse(deletedResponse.Code, deletedResponse.Message);
                    }

                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    return ActionResponse<Report>.CreateSuccessResponse("Report Deleted", null);
                }
                // Reached when the initial report load failed or returned no Result.
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                return ActionResponse<Report>.CreateErrorResponse("404", "Something went wrong");
            }
        }

        /// <summary>
        /// Runs fn_deletereportcategories for the report through GetJsonAsync; the returned data is
        /// discarded, so the call is made only for the function's effect.
        /// </summary>
        private async Task DeleteReportCategories(SelectRequest srequest, long reportid)
        {
            var sql = $"select * from fn_deletereportcategories(@reportid)";

            // DefaultSort is set to the function name, with an empty __TableName.
            var options = new SelectOptions
            {
                DefaultSort = "fn_deletereportcategories",
                Parameters = new List<Parameter>()
                {
                    new Parameter("@reportid", reportid)
                },
                Query = sql,
                __TableName = ""
            };

            // This sort is applied to the caller's srequest itself, the same instance
            // DeleteReportAsync keeps using for later lookups.
            srequest.SortBy(new SortList()
                {
                    new Sort("fn_deletereportcategories", SortOrder.Ascending)
                });

            await GetJsonAsync(srequest, "", options);
        }

        /// <summary>
        /// Clears the request's filter, reads the filter expression back and, unless
        /// ignoreReportIdFilter is true, ANDs in ReportId == reportId; the same request instance is
        /// changed and returned.
        /// </summary>
        private SelectRequest RefreshRequestAndAddFilter(SelectRequest srequest, long reportId, bool ignoreReportIdFilter = false)
        {
            srequest.Filter(null);
            var exp = srequest.Filter();
            if (!ignoreReportIdFilter) exp &= Exp.Eq(nameof(Report.ReportId), reportId);
            srequest.Filter(exp);
            return srequest;
        }

        /// <summary>
        /// Counts as success only for a non-null response with a non-null, non-empty list and
        /// Success status, so an empty list is treated as nothing found.
        /// </summary>
        private bool IsNotNullAndSuccess<T>(Response<List<T>> response)
        {
            return response != null && response.Result != null && response.Result.Count > 0 && response.Status == ResponseStatus.Success;
        }

        /// <summary>
        /// Single-value form: needs a non-null response and Result plus Success status.
        /// </summary>
        private bool IsNotNullAndSuccess<T>(Response<T> response)
        {
            return response != null && response.Result != null && response.Status == ResponseStatus.Success;
        }

        /// <summary>
        /// False for a null or empty list, letting the delete loops skip missing collections.
        /// </summary>
        private bool IsNotNullAndHasCount<T>(List<T> response)
        {
            return response != null && response.Count > 0;
        }
    }
}
