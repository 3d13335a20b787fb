/*
 * Builds a self-contained export copy of one report, together with what it depends on. It loads
 * the stored report and then gathers its subreports, viewers, data list, linked reports, group,
 * palette, viewer assets, columns, chart columns, filters, filter roles, dynamic filters, role
 * settings and roles into a new Providers.Report. The public overload starts with an empty
 * ancestor chain. The private overload calls itself for each connected report, passing the chain
 * extended with the current UniqueId. Required pieces that are missing end the export early with
 * an error response, while optional pieces are simply left empty or unset.
 */
using Ellano.Dependency;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Managers;
using Ellano.Core.Helpers;
using Ellano.Data;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;
using ViewerType = Ellano.Platform.Analytics.Infos.ViewerType;


namespace Ellano.Platform.Analytics.Managers;

internal partial class ReportManager : BaseManager, IReportManager
{
    #region Export
    /// <summary>
    /// Entry point for a top-level export: no report has led here, so the ancestor chain starts
    /// empty.
    /// </summary>
    public Task<SelectResponse<Providers.Report>> ExportReportAsync(SelectRequest request, long ReportId, string AppUniqueId)
        => ExportReportAsync(request, ReportId, AppUniqueId, new List<string>());

    // ParentUniqueIds holds the reports whose export led to this one.
    private async Task<SelectResponse<Providers.Report>> ExportReportAsync(SelectRequest request, long ReportId, string AppUniqueId, List<string> ParentUniqueIds)
        {
            // The collections are created up front so that the exported report carries empty
            // lists, not nulls, when the report has no subreports, linked reports or
            // dynamic-filter data lists.
            Providers.Report reportdata = new();
            reportdata.SubReports = new List<Providers.SubReport>();
            reportdata.ConnectedDatalist = new List<DataList>();    
            reportdata.ConnectedReportsList = new List<Providers.Report>();
            // Resolved from the dependency container; it is used only when the caller supplied no
            // AppUniqueId and the app must be looked up.
            var _appManager = DependencyConfig.Resolve<IAppManager>();

            // An id of zero is treated as "no report" without querying storage.
            if (ReportId == 0)
            {
                return new SelectResponse<Providers.Report>()
                {
                    Message = "Report Not Found",
                    Status = ResponseStatus.Error
                };
            }
            var report = await GetReportAsync(request, ReportId);
            var rpt = report.Result;
            if (rpt == null)
            {
                return new SelectResponse<Providers.Report>()
                {
                    Message = "Report Not Found",
                    Status = ResponseStatus.Error
                };
            }

            // A UniqueId is required because it identifies the report in the linked-report chain
            // and in the export. Without one, control falls to the else branch at the end, which
            // returns an error.
            if (!string.IsNullOrEmpty(rpt.UniqueId))
            {
                // The current UniqueId is appended to the ReportUniqueIds collection held in
                // Resources.Variables. Nothing here clears that collection, so it grows across
                // recursive calls and across separate exports.
                var ReportUniqueIds = Resources.Variables.ReportUniqueIds; ;
                ReportUniqueIds.Add(rpt.UniqueId);
                // Subreports are exported only when at least one exists. If exporting them fails,
                // the whole report export fails.
                var subrpts = await GetSubReportsAsync(request, ReportId);
                if (subrpts.Result != null && subrpts.Result.Count > 0)
                {
                    var subreports = await ExportSubReportAsync(request, subrpts.Result);
                    if (subreports.Result != null && subreports.Status == ResponseStatus.Success)
                    {
                        reportdata.SubReports = subreports.Result;
                    }
                    else
                    {
                        return new SelectResponse<Providers.Report>()
                        {
                            Message = "SubReports Not Found",
                            Status = ResponseStatus.Error
                        };
                    }
                }


                // Empty responses stand in for viewers that are not configured. Their null Result
                // later turns into a null viewer name for each viewer id that is zero.
                var viewerInfo = new SelectResponse<ViewerType>();
                var mobileViewerInfo = new SelectResponse<ViewerType>();
                var desktopViewerInfo = new SelectResponse<ViewerType>();


                if (rpt.ViewerId != 0)
                    viewerInfo = await _viewerManager.GetViewerTypeAsync(request, ReportId, rpt.ViewerId);

                if (rpt.MobileViewerId != 0)
                    mobileViewerInfo = await _viewerManager.GetViewerTypeAsync(request, ReportId, rpt.MobileViewerId);

                if (rpt.DesktopViewerId != 0)
                    desktopViewerInfo = await _viewerManager.GetViewerTypeAsync(request, ReportId, rpt.DesktopViewerId);

                // The data list is mandatory. A zero DataListId, a null export result or a null
                // list each return the "Report Datalist Not Found" message with a null Result.
                DataList datalist = new DataList();
                if (rpt.DataListId != 0)
                {
                    SelectResponse<DataList> datalistResponse = await _datalistManager.ExportDataListAsync(request, rpt.DataListId);
                    if (datalistResponse.Result != null)
                    {
                        datalist = datalistResponse.Result;
                    }
                    else
                    {
                        return new SelectResponse<Analytics.Providers.Report>()
                        {
                            Result = null,
                            Message = rpt.ReportName + " Report Datalist Not Found"
                        };
                    }
                }
                else
                {
                    return new SelectResponse<Analytics.Providers.Report>()
                    {
                        Result = null,
                        Message = rpt.ReportName + " Report Datalist Not Found"
                    };
                }

                if (datalist == null)
                {
                    return new SelectResponse<Analytics.Providers.Report>()
                    {
                        Result = null,
                        Message = rpt.ReportName + " Report Datalist Not Found"
                    };
                }
                // Only a caller-supplied AppUniqueId is kept. Recursive calls pass an empty
                // string, so each linked report resolves the UniqueId of its own installed app. If
                // the lookup finds nothing, the value stays empty.
                if (string.IsNullOrEmpty(AppUniqueId))
                {
                    if (rpt.InstalledAppId != 0)
                    {
                        var appinfo = await _appManager.GetInstalledAppAsync(request, rpt.InstalledAppId);
                        if (appinfo.Result != null)
                        {
                            AppUniqueId = appinfo.Result.UniqueId;
                        }
                    }
                }

                List<Providers.Report> ConnectedReports = new();
                if (!string.IsNullOrEmpty(rpt.ConnectedReports))
                {
                    // ConnectedReports is a pipe-separated list of report UniqueIds. For example,
                    // with rpt.UniqueId "R1" and the value "R2|R1|R3", R1 is skipped and R2 and R3
                    // are exported, each with the chain extended by R1.
                    var ConRpts = rpt.ConnectedReports.Split("|");

                    for (int i = 0; i < ConRpts.Length; i++)
                    {
                        var UniqueId = ConRpts[i];
                        // Skips a self-reference in the pipe-separated list, and any report whose
                        // export led here, so linked reports do not recurse endlessly.
                        if (UniqueId == rpt.UniqueId || ParentUniqueIds.Contains(UniqueId)) {; }
                        else {
                            
                            // A UniqueId that matches no report is skipped silently. A match whose
                            // ReportId is zero aborts the whole export with an error naming that
                            // UniqueId.
                            var reportInfo = await GetReportAsync(request, UniqueId);
                            if (reportInfo.Result != null)
                            {
                                if (reportInfo.Result.ReportId != 0)
                                {
                                    // Each child receives a fresh copy of the chain plus the
                                    // current UniqueId, so only direct ancestors are excluded. A
                                    // report reached through two sibling branches is exported once
                                    // in each branch. A child export that returns no result is
                                    // left out without failing the parent.
                                    var res = await ExportReportAsync(request, reportInfo.Result.ReportId, "", new List<string>(ParentUniqueIds) { rpt.UniqueId });
                                    if (res.Result != null)
                                    {
                                        // Children are keyed by UniqueId, so a repeated entry such
                                        // as "R2|R2" leaves a single item, replaced by the later
                                        // export.
                                        int Idx = ConnectedReports.FindIndex(x => x.UniqueId == res.Result.UniqueId);
                                        if(Idx == -1)
                                            ConnectedReports.Add(res.Result);
                                        else
                                            ConnectedReports[Idx] = res.Result;
                                    }
                                }
                                else
                                {
                                    return new SelectResponse<Providers.Report>()
                                    {
                                        Message = "No Report Found With " + UniqueId + " UniqueId",
                                        Status = ResponseStatus.Error
                                    };
                                }
                            }                            
                        }
                    }
                }

                // When the report has no group, the null Result of this empty response becomes an
                // empty ReportGroups list further down.
                var reportGroups = new SelectResponse<List<Requests.ReportGroup>>();
                if (rpt.ReportGroupId != 0)
                {
                    reportGroups = await ExportReportGroupAsync(request, rpt.ReportGroupId);
                }

                reportdata.DatList = datalist;
                reportdata.ReportName = rpt.ReportName;
                reportdata.AppUniqueId = AppUniqueId;
                // When the report has no group name, its own report name is used as the group
                // name.
                reportdata.GroupName = !string.IsNullOrEmpty(rpt.GroupName) ? rpt.GroupName : rpt.ReportName;
                reportdata.OnClick = rpt.Onclick;
                // The stored numeric type id is cast directly to the ReportType enum.
                reportdata.ReportType = (ReportType)rpt.ReportTypeId;
                reportdata.StaticFilter = rpt.StaticFilter;
                reportdata.UniqueId = rpt.UniqueId;
                reportdata.ReportQuery = rpt.ReportQuery;
                reportdata.SortColumns = rpt.SortColumns;
                reportdata.Parameters = rpt.Parameters;
                reportdata.TopRecords = rpt.TopRecords;
                reportdata.ChartTypeId = rpt.ChartTypeId;
                // A null SearchColumns value is exported as an empty string.
                reportdata.SearchColumns = rpt.SearchColumns == null ? "" : rpt.SearchColumns;
                reportdata.IsInternalReport = rpt.IsInternalReport;
                reportdata.ViewerName = viewerInfo.Result != null ? viewerInfo.Result.ViewerName : null;
                reportdata.MobileViewerName = mobileViewerInfo.Result != null ? mobileViewerInfo.Result.ViewerName : null;
                reportdata.DeskTopViewerName = desktopViewerInfo.Result != null ? desktopViewerInfo.Result.ViewerName : null;
                reportdata.IsEnableGlobalDatepicker = rpt.IsEnableGlobalDatepicker;
                reportdata.IsPivotTree = rpt.IsPivotTree;
                reportdata.PivotTypeId = rpt.PivotTypeId;
                reportdata.TimeInterval = rpt.TimeInterval;
                // The stored VersionGuid is exported under the name RemoteId.
                reportdata.RemoteId = rpt.VersionGuid;
                reportdata.ConnectedReportsList = ConnectedReports;
                reportdata.ViewerTypeId = rpt.ViewerTypeId;
                reportdata.DisplayName = rpt.DisplayName;
                reportdata.IsTreeExpand = rpt.IsTreeExpand;
                reportdata.IsInternalGroup = rpt.IsInternalGroup;
                reportdata.ReportGroupIndex = rpt.ReportGroupIndex;
                reportdata.ReportIndex = rpt.ReportIndex;
                reportdata.IsLegend = rpt.IsLegend;
                // LegendTypeId maps 1 to Bottom, 2 to Right, 3 to Top and 4 to Left, giving the
                // enum name as text. Any other value, including 0, becomes an empty string, so an
                // id of 3 exports as "Top".
                reportdata.LegendType = rpt.LegendTypeId == 1 ? LegendType.Bottom.ToString() :
                                        rpt.LegendTypeId == 2 ? LegendType.Right.ToString() :
                                        rpt.LegendTypeId == 3 ? LegendType.Top.ToString() :
                                        rpt.LegendTypeId == 4 ? LegendType.Left.ToString() : "";
                reportdata.ColorAppliedTypeId = rpt.ColorAppliedTypeId;
                reportdata.ViewAll = rpt.ViewAll;
                reportdata.ChangeAll = rpt.ChangeAll;
                reportdata.ConnectedReports = rpt.ConnectedReports;
                reportdata.LegendTitleTypeId = rpt.LegendTitleTypeId;
                reportdata.EnablePivotTableConfig = rpt.EnablePivotTableConfig;
                reportdata.IsLinkReport = rpt.IsLinkReport;
                reportdata.Js = rpt.Js;
                reportdata.PinDynamicFilters = rpt.PinDynamicFilters;
                reportdata.IsDataLabel = rpt.IsDataLabel;
                reportdata.IsTooltipHeader = rpt.IsTooltipHeader;
                reportdata.ShowDataListColsOnDynFil = rpt.ShowDataListColsOnDynFil;
                reportdata.IsEnableCount = rpt.IsEnableCount;
                reportdata.TickLabelLength = rpt.TickLabelLength;
                reportdata.ReportGroups = reportGroups.Result != null ? reportGroups.Result : new List<Requests.ReportGroup>();

                // A palette name is exported only for ReportTypeId 2 with a non-zero PaletteId.
                // The name is read from the "name" key of the first object in the palette JSON
                // array and trimmed, so '[{"name":" Ocean "}]' yields "Ocean".
                if (rpt.ReportTypeId == 2 && rpt.PaletteId != 0)
                {
                    SelectResponse<Json> palatteRes = await GetPaletteByIdAsync(request, rpt.PaletteId);
                    if (palatteRes.Status == ResponseStatus.Success && palatteRes.Result != null && palatteRes.Result.Data != "")
                    {
                        var keyValuePairs = JsonHelper.DeserializeJson<List<Dictionary<string, object>>>(palatteRes.Result.Data);
                        reportdata.PaletteName = keyValuePairs[0]["name"].ToString().Trim();
                    }
                }

                // These are reset to empty collections so that they are non-null even when the
                // viewer-type lookup fails or returns nothing.
                reportdata.Templates = new();
                reportdata.Maps = new();
                reportdata.Calendars = new();
                reportdata.Cards = new();

                // Viewer assets are gathered from every viewer type of the report. If collecting
                // them fails, the export returns that step's own message and status.
                var ViewerTypesRes = await _viewerManager.GetViewerTypesAsync(request, ReportId);
                if (ViewerTypesRes.Status == ResponseStatus.Success && ViewerTypesRes.Result != null)
                {
                    var Viewers = await GetExportedViewersAsync(request, ViewerTypesRes.Result, false);
                    if (Viewers.Result != null && Viewers.Status == ResponseStatus.Success)
                    {
                        reportdata.Templates = Viewers.Result.Templates;
                        reportdata.Calendars = Viewers.Result.Calendars;
                        reportdata.Cards = Viewers.Result.Cards;
                        reportdata.Maps = Viewers.Result.Maps;
                    }
                    else
                    {
                        return new SelectResponse<Analytics.Providers.Report>()
                        {
                            Result = null,
                            Message = Viewers.Message,
                            Status = Viewers.Status
                        };
                    }
                }
                // At least one report column is required. An empty or missing list aborts the
                // export.
                var reportcolumns = await GetReportColumnsAsync(request, ReportId);
                if (reportcolumns.Result != null && reportcolumns.Result.Count > 0)
                {
                    reportdata.ReportColumns = GetReportColumns(reportcolumns.Result);
                }
                else
                {
                    return new SelectResponse<Analytics.Providers.Report>()
                    {
                        Message = rpt.ReportName + " ReportColumns Not Found",
                        Status = ResponseStatus.Error
                    };
                }

                // Chart columns are required only for ReportTypeId 2. For other types a missing
                // list leaves ChartColumns unset and the export continues.
                var chartcolumns = await _chartManager.GetChartColumnsAsync(request, ReportId);
                if (chartcolumns.Result != null && chartcolumns.Result.Count > 0)
                {
                    reportdata.ChartColumns = _chartManager.GetChartColumns(chartcolumns.Result);
                }
                else
                {
                    if(rpt.ReportTypeId == 2)
                    {
                        return new SelectResponse<Analytics.Providers.Report>()
                        {
                            Message = rpt.ReportName + " ChartColumns Not Found",
                            Status = ResponseStatus.Error
                        };
                    }
                }

                // Filters are optional and are converted to their export form only when at least
                // one exists.
                var filtersinfo = await _filterManager.GetFiltersByReportIdAsync(request, ReportId);
                if (filtersinfo.Result != null && filtersinfo.Result.Count > 0)
                {
                    reportdata.Filters = await _filterManager.ConvertFiltersAsync(request, filtersinfo.Result);
                }

                // Filter roles are copied only when both the fetch and PrepareFilterRolesForExport
                // pass IsNotNullAndSuccess. Otherwise FilterRoles stays unset without failing the
                // export.
                var filterRoesResponse = await _filterManager.GetFilterRolesByReportIdAsync(request, ReportId);
                if (IsNotNullAndSuccess(filterRoesResponse))
                {
                    var response = await PrepareFilterRolesForExport(request, filterRoesResponse.Result);
                    if (IsNotNullAndSuccess(response))
                    {
                        reportdata.FilterRoles = response.Result;
                    }
                }

                // Dynamic filters take two steps: fetch the stored rows, then convert them into a
                // pair. Key holds the exported filters and Value holds data lists, which are
                // appended to ConnectedDatalist.
                var dynamicfilters = await GetDynamicFiltersAsync(request, ReportId);
                var dynFil = await GetDynamicFiltersAsync(request, dynamicfilters.Result);
                if (dynFil.Result.Key != null)
                {
                    reportdata.DynamicFilters = dynFil.Result.Key;
                }
                if (dynFil.Result.Value != null)
                {
                    reportdata.ConnectedDatalist = reportdata.ConnectedDatalist.Concat(dynFil.Result.Value).ToList();
                }

                // Role settings are optional and are mapped only when at least one exists.
                var reportRoleSettings = await GetReportRoleSettingsByReportIdAsync(request, ReportId);
                if (reportRoleSettings.Result != null && reportRoleSettings.Result.Count > 0)
                {
                    reportdata.ReportRoleSettings = GetReportRoleSettings(reportRoleSettings.Result);
                }

                // Report roles are optional and are converted only when at least one is assigned.
                var RptRoles = await GetReportRolesAsync(request, ReportId);
                if (RptRoles.Result != null && RptRoles.Result.Count > 0)
                {
                    reportdata.ReportRoles = await GetReportRoleAsync(request, RptRoles.Result);
                }
            }
            else
            {
                return new SelectResponse<Analytics.Providers.Report>()
                {
                    Message = "Report UniqueId Not Found With '" + rpt.ReportName + "' Report",
                    Status = ResponseStatus.Error
                };
            }

            // Success is reached only after every required piece (subreports when present, data
            // list, viewer assets, report columns, and chart columns for type 2) has loaded.
            return new SelectResponse<Analytics.Providers.Report>()
            {
                Result = reportdata,
                Status = ResponseStatus.Success
            };
        }
    #endregion
}
