/*
 * Duplicates a stored report together with its viewers, viewer roles and filters. It loads the
 * source report's full info and builds a new report request from it. Chart columns, role settings
 * and dynamic filters come from the source, while the name, columns, sub reports and report roles
 * come from the caller. That request is saved inside a request transaction, and the source's
 * template, map, calendar and card viewers are then read, renamed with the new report name as a
 * suffix and imported under the new id. A dictionary from old viewer id to new viewer name links
 * each source viewer to its copy so that its roles can be carried over, and the source filters are
 * saved one by one. The transaction is committed before the default viewer ids are written in a
 * separate update.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;

namespace Ellano.Platform.Analytics.Managers;

internal partial class ReportManager
{
    #region ReportServices

    /// <summary>
    /// Returns an error response when the source report cannot be loaded, the copy cannot be saved,
    /// viewer import fails, a filter save fails, or the final default-viewer update reports an
    /// error; otherwise it returns a success message.
    /// </summary>
    [ActionMethod(ApiName = "duplicate report", AppName = "platform", ModuleName = "analytics", PackageName = "ellano",
        UniqueName = "ellano_analytics_report_duplicate", MethodName = "duplicatereport", Description = "duplicate report")]
    public async Task<ActionResponse> DuplicateReportAsync(ActionRequest request, DuplicateReport duplicateReport)
    {
        // srequest is derived once and used for every read of the source report, while every write
        // takes request, on which the transaction is begun.
        SelectRequest srequest = SelectRequest.FromRequest(request);
        SelectResponse<Infos.Report> reportInfoResponse = await GetFullReportInfoAsync(srequest, duplicateReport.ReportId);
        // A null or failed lookup goes to the final else, which returns that response's code and
        // message, or "Report not found" when the response itself is null.
        if (reportInfoResponse != null && reportInfoResponse.Status == ResponseStatus.Success)
        {
            Infos.Report reportInfo = reportInfoResponse.Result;

            #region Building Report Request

            // The request built from the source info keeps the source's settings, and the next
            // lines replace its identity: the caller's name, a derived unique id and ReportId 0.
            Requests.Report requestObj = this.GetReport(reportInfo);
            requestObj.ReportName = duplicateReport.ReportName;
            // Example: a source unique id "sales" duplicated as "Q1" gives "sales_Q1".
            requestObj.UniqueId = $"{requestObj.UniqueId}_{duplicateReport.ReportName}";
            requestObj.DisplayName = duplicateReport.ReportName;
            requestObj.ViewAll = duplicateReport.ViewAll;
            requestObj.ReportId = 0;
            // Ids are zeroed on the caller's own column objects, which are then assigned directly.
            // When the caller sends no columns, the columns produced by GetReport remain.
            if (IsNotNullAndHasCount(duplicateReport.ReportColumns))
            {
                for (int i = 0; i < duplicateReport.ReportColumns.Count; i++)
                {
                    duplicateReport.ReportColumns[i].ReportId = 0;
                    duplicateReport.ReportColumns[i].ReportColumnId = 0;
                }
                requestObj.ReportColumns = duplicateReport.ReportColumns;
            }

            if (IsNotNullAndHasCount(reportInfo.ChartColumns))
            {
                requestObj.ChartColumns = this._chartManager.GetChartColumns(reportInfo.ChartColumns);
            }

            if (IsNotNullAndHasCount(reportInfo.RoleSettings))
            {
                requestObj.RoleSettings = this.GetReportRoleSettings(reportInfo.RoleSettings);
            }

            // Dynamic filters are read again by source report id; when that read fails, whatever
            // GetReport set is left in place.
            SelectResponse<List<Infos.DynamicFilter>> dynamicFiltersResponse = await GetDynamicFiltersAsync(srequest, duplicateReport.ReportId);
            if (IsNotNullAndSuccess(dynamicFiltersResponse))
            {
                requestObj.DynamicFilters = GetDynamicFilters(dynamicFiltersResponse.Result);
            }

            // Sub reports and report roles from the caller replace GetReport's values only when
            // non-empty.
            if (IsNotNullAndHasCount(duplicateReport.SubReports))
            {
                requestObj.SubReports = duplicateReport.SubReports;
            }

            if (IsNotNullAndHasCount(duplicateReport.ReportRoles))
            {
                requestObj.ReportRoles = duplicateReport.ReportRoles;
            }

            #endregion

            // Every rollback and the commit below run only when StartedLocal is true on this
            // transaction.
            using (RequestTransaction trasacation = await request.BeginTransactionAsync())
            {
                ActionResponse<Infos.Report> saveReportResponse = await this.SaveReportAsync(request, requestObj, false);
                if (IsNotNullAndSuccess(saveReportResponse))
                {
                    // reportId is the new report's id; every copied viewer, viewer role and filter
                    // is pointed at it.
                    long reportId = saveReportResponse.Result.ReportId;
                    ReportViewers reportViewers = new ReportViewers()
                    {
                        ReportUniqueId = saveReportResponse.Result.UniqueId,
                    };
                    // Keyed by source viewer id, valued by the renamed viewer name. Because TryAdd
                    // is used, a repeated id across viewer kinds keeps the first name it was
                    // given.
                    Dictionary<long, string> viewerIds = new Dictionary<long, string>();


                    #region Viewers

                    SelectResponse<List<Infos.TemplateView>> templateViewsResponse = await this._viewerManager.GetTemplatesAsync(srequest, duplicateReport.ReportId);
                    if (IsNotNullAndSuccess(templateViewsResponse))
                    {
                        // Templates receive reportId both through GetTemplates and in the loop,
                        // whereas maps, calendars and cards receive it only in their loops.
                        List<Requests.TemplateView> templates = this._viewerManager.GetTemplates(templateViewsResponse.Result, reportId);
                        for (int i = 0; i < templates.Count; i++)
                        {
                            // Example: template "Grid" copied for report "Q1" becomes "Grid_Q1".
                            // Its old id is recorded before being zeroed, and the new name is
                            // later used to find the imported viewer.
                            string viewerName = $"{templates[i].TemplateName}_{duplicateReport.ReportName}";
                            viewerIds.TryAdd(templates[i].TemplateViewId, viewerName);
                            templates[i].TemplateName = viewerName;
                            templates[i].ReportId = reportId;
                            templates[i].TemplateViewId = 0;
                        }
                        reportViewers.Templates = templates;
                    }
                    SelectResponse<List<Infos.MapView>> mapViewsResponse = await this._viewerManager.GetMapViewsAsync(srequest, duplicateReport.ReportId);
                    if (IsNotNullAndSuccess(mapViewsResponse))
                    {
                        List<Requests.MapView> maps = this._viewerManager.GetMaps(mapViewsResponse.Result);
                        for (int i = 0; i < maps.Count; i++)
                        {
                            string viewerName = $"{maps[i].MapName}_{duplicateReport.ReportName}";
                            viewerIds.TryAdd(maps[i].MapViewId, viewerName);
                            maps[i].MapName = viewerName;
                            maps[i].ReportId = reportId;
                            maps[i].MapViewId = 0;
                        }
                        reportViewers.Maps = maps;
                    }
                    SelectResponse<List<Infos.CalendarView>> calenderViewsResponse = await this._viewerManager.GetCalendarViewsAsync(srequest, duplicateReport.ReportId);
                    if (IsNotNullAndSuccess(calenderViewsResponse))
                    {
                        List<Requests.CalendarView> calendars = this._viewerManager.GetCalenders(calenderViewsResponse.Result);
                        for (int i = 0; i < calendars.Count; i++)
                        {
                            string viewerName = $"{calendars[i].CalendarName}_{duplicateReport.ReportName}";
                            viewerIds.TryAdd(calendars[i].CalendarViewId, viewerName);
                            calendars[i].CalendarName = viewerName;
                            calendars[i].ReportId = reportId;
                            calendars[i].CalendarViewId = 0;
                        }
                        reportViewers.Calendars = calendars;
                    }
                    SelectResponse<List<Infos.CardView>> cardViewsResponse = await this._viewerManager.GetCardViewsAsync(srequest, duplicateReport.ReportId);
                    if (IsNotNullAndSuccess(cardViewsResponse))
                    {
                        List<Requests.CardView> cards = this._viewerManager.GetCards(cardViewsResponse.Result);
                        for (int i = 0; i < cards.Count; i++)
                        {
                            string viewerName = $"{cards[i].CardName}_{duplicateReport.ReportName}";
                            viewerIds.TryAdd(cards[i].CardViewId, viewerName);
                            cards[i].CardName = viewerName;
                            cards[i].ReportId = reportId;
                            cards[i].CardViewId = 0;
                        }
                        reportViewers.Cards = cards;
                    }

                    #endregion

                    // All viewer lists are imported in one call; a kind whose read failed is left
                    // unset on reportViewers. On failure, the transaction is rolled back and the
                    // import's code and message are returned.
                    ActionResponse<List<Infos.ViewerType>> viewersRes = await this.ImportViewersAsync(request, reportViewers, reportId, saveReportResponse.Result.ReportName);
                    if (viewersRes.Status != ResponseStatus.Success)
                    {
                        if (trasacation.StartedLocal)
                            await request.RollbackTransactionAsync();

                        return ActionResponse.CreateErrorResponse(viewersRes.Code, viewersRes.Message);
                    }
                    #region Viewer Roles
                    List<Requests.ViewerRole> viewerRoles = new List<Requests.ViewerRole>();

                    // For each recorded source viewer, the new viewer is found by new report id
                    // and new name, and the source viewer's roles are re-pointed to that viewer's
                    // id. The list is recreated on every pass, so each import call gets only one
                    // viewer's roles. The import's result is not inspected, so the loop continues
                    // regardless.
                    for (int i = 0; i < viewerIds.Count; i++)
                    {
                        viewerRoles = new List<Requests.ViewerRole>();
                        var oldViewer = viewerIds.ElementAt(i);
                        SelectResponse<Infos.ViewerType> viewer = await this._viewerManager.GetViewerTypeAsync(srequest, reportId, oldViewer.Value);
                        List<Requests.ViewerRole> roles = await this._viewerManager.GetViewerRolesRequestObjAsync(srequest, oldViewer.Key, duplicateReport.ReportId);
                        if (IsNotNullAndHasCount(roles) && IsNotNullAndSuccess(viewer))
                        {
                            for (int j = 0; j < roles.Count; j++)
                            {
                                roles[j].ReportId = reportId;
                                roles[j].ViewerId = viewer.Result.ViewerId;
                            }
                            viewerRoles = viewerRoles.Concat(roles).ToList();
                            await this.ImportViewerRolesAsync(request, reportId, viewer.Result.ViewerId, viewerRoles);
                        }
                    }
                    #endregion


                    // Source filters are converted, given the new report id and saved one at a
                    // time. The first failed save rolls back and returns that save's code and
                    // message.
                    SelectResponse<List<Infos.Filter>> filtersResponse = await this._filterManager.GetFiltersByReportIdAsync(srequest, duplicateReport.ReportId);
                    if (IsNotNullAndSuccess(filtersResponse))
                    {
                        requestObj.Filters = await this._filterManager.ConvertFiltersAsync(srequest, filtersResponse.Result);
                        for (int i = 0; i < requestObj.Filters.Count; i++)
                        {
                            Requests.Filter fil = requestObj.Filters[i];
                            fil.ReportId = reportId;
                            ActionResponse<Infos.Filter> saveResponse = await this._filterManager.SaveFilterAsync(request, fil);
                            if (saveResponse.Status != ResponseStatus.Success)
                            {
                                if (trasacation.StartedLocal)
                                    await request.RollbackTransactionAsync();

                                return ActionResponse.CreateErrorResponse(saveResponse.Code, saveResponse.Message);
                            }
                        }
                    }

                    // Committing here means the default-viewer update below is outside the
                    // transaction: an error there returns an error response while the copied
                    // report, viewers and filters stay saved.
                    if (trasacation.StartedLocal)
                        await request.CommitTransactionAsync();

                    #region Update Default Viewer

                    // A minimal report carrying only the new id and any resolved default viewer
                    // ids. Desktop, mobile and general defaults are each resolved from the source
                    // id, the source viewer id and the new name; a result of 0 leaves that field
                    // unset.
                    Requests.Report report = new Requests.Report();
                    report.ReportId = reportId;

                    if (reportInfo.DesktopViewerId != 0)
                    {
                        long viewerId = await this.GetDefaultViewerIdAsync(srequest, duplicateReport.ReportId, reportInfo.DesktopViewerId, duplicateReport.ReportName);
                        if (viewerId != 0)
                        {
                            report.DesktopViewerId = viewerId;
                        }
                    }
                    if (reportInfo.MobileViewerId != 0)
                    {
                        long viewerId = await this.GetDefaultViewerIdAsync(srequest, duplicateReport.ReportId, reportInfo.MobileViewerId, duplicateReport.ReportName);
                        if (viewerId != 0)
                        {
                            report.MobileViewerId = viewerId;
                        }
                    }
                    if (reportInfo.ViewerId != 0)
                    {
                        long viewerId = await this.GetDefaultViewerIdAsync(srequest, duplicateReport.ReportId, reportInfo.ViewerId, duplicateReport.ReportName);
                        if (viewerId != 0)
                        {
                            report.ViewerId = viewerId;
                        }
                    }
                    // The update runs only if at least one default viewer was resolved. For
                    // example, a source with only a desktop default yields a report with
                    // DesktopViewerId set and the other two fields still 0.
                    if (report.ViewerId != 0 || report.MobileViewerId != 0 || report.DesktopViewerId != 0)
                    {
                        ActionResponse saveRes = await this.UpdateReportAsync(request, report);
                        if (saveRes.Status == ResponseStatus.Error)
                        {
                            return ActionResponse.CreateErrorResponse(saveRes.Code, saveRes.Message);
                        }
                    }
                    #endregion
                }
                else
                {
                    // Reached when the save returned null or a non-success status. The transaction
                    // is rolled back, and the save's code and message are returned, with "Report
                    // could not be saved" used when the response is null.
                    if (trasacation.StartedLocal)
                        await request.RollbackTransactionAsync();

                    return ActionResponse.CreateErrorResponse(saveReportResponse?.Code ?? default, saveReportResponse?.Message ?? "Report could not be saved");
                }
            }
        }
        else
        {
            return ActionResponse.CreateErrorResponse(reportInfoResponse?.Code ?? default, reportInfoResponse?.Message ?? "Report not found");
        }

        // Reached after the commit, whether or not the default-viewer update ran, as long as that
        // update did not return an error status.
        return ActionResponse.CreateSuccessResponse("Duplicate report sucessfully created");
    }

    #endregion
}
