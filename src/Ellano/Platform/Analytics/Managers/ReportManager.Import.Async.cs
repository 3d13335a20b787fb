/*
 * Imports one exported report definition into the current platform inside a single transaction,
 * creating it or updating the stored report with the same unique id. Its data list and connected
 * data lists are imported first, then connected reports recursively, with the shared
 * Variables.ReportUniqueIds list ensuring each unique id is imported once per run. Columns, roles,
 * role settings, filters, group and app are remapped from exported names to local ids, and the
 * report row is saved. Filters, filter roles, sub-reports and viewers are then saved against the
 * new report id. Every early return rolls back, and only the call that began the transaction
 * commits or rolls back.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Membership.Managers;
using Ellano.Data;
using Ellano.Platform.DataSources;
using Ellano.Platform.Analytics.Resources;
using CoreJson=Ellano.Core.Helpers.JsonHelper;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;

namespace Ellano.Platform.Analytics.Managers
{
    partial class ReportManager : Platform.Managers.BaseManager, IReportManager
    {
        /// <summary>
        /// Returns a Failure response for missing ids, names or apps, an error response when a
        /// dependent save fails, and otherwise a success response carrying the saved report.
        /// IsAppDuplicate gives viewer templates, cards, calendars and maps fresh names so they do
        /// not clash with the source app's. IsOverride skips re-indexing of columns on an existing
        /// report. Connected reports are always imported with IsAppDuplicate false.
        /// </summary>
        public async Task<ActionResponse<Analytics.Infos.Report>> ImportReportAsync(ActionRequest request, Providers.Report report, bool IsAppDuplicate, bool IsOverride)
        {
            List<string> errors = new List<string>();
            string errorsdata="";
            // When StartedLocal is false this method neither commits nor rolls back, leaving that
            // to whoever began the transaction; the recursive imports of connected reports pass
            // the same request.
            using (var requestTrans = await request.BeginTransactionAsync("ImportReportAsync"))
            {
                // These lists collect the remapped child rows; each stays empty when its source
                // list is null, and all are attached to obj before the report is saved.
                var obj  = new Requests.Report();
                var repcolmns = new List<Requests.ReportColumn>();
                var crtcolmns = new List<Requests.Chart>();
                var dynamicfilters = new List<Requests.DynamicFilter>();
                var reportrolesettings = new List<Requests.ReportRoleSetting>();
                var reportroles = new List<Requests.ReportRole>();
                var viewerroles = new List<Requests.ViewerRole>();

                var _appManager = DependencyConfig.Resolve<IAppManager>();
                // Lookups run on this select request built from the action request, while every
                // write goes through the transactional request.
                var srequest = SelectRequest.FromRequest(request);

                #region update report
                // The unique id is the key for matching an existing report and for the recursion
                // guard, so an import without one is rejected before anything is written.
                if(string.IsNullOrEmpty(report.UniqueId))
                {
                    if (requestTrans.StartedLocal)
                    await request.RollbackTransactionAsync("ImportReportAsync");
                    return new ActionResponse<Infos.Report>
                    {
                        Status = ResponseStatus.Failure,
                        Message = "Report uniqueid is empty"
                    };
                }
                // A null Result here means the report is new; a non-null one supplies the ReportId
                // that turns the later save into an update.
                var reportinfo = await GetReportAsync(srequest, report.UniqueId);
                // Recorded before connected reports are imported, so a connected report that links
                // back to this one finds its id in the list and is not imported again.
                Variables.ReportUniqueIds.Add(report.UniqueId);
                #endregion update report

                #region save datalist
                // The report's own data list must import first because column mapping and
                // obj.DataListId read its DataListId; only the Error status aborts.
                var datalist = await _datalistManager.ImportDataListAsync(request, report.DatList);
                if (datalist.Status == ResponseStatus.Error)
                {
                    if (requestTrans.StartedLocal)
                    {
                        await request.RollbackTransactionAsync("ImportReportAsync");
                    }
                    return new ActionResponse<Analytics.Infos.Report>
                    {
                        Status = datalist.Status,
                        Message = datalist.Message,
                        Errors = datalist.Errors
                    };
                }
                // Connected data lists are optional; an empty or null list skips this step, and an
                // Error status rolls the whole import back.
                if (report.ConnectedDatalist != null && report.ConnectedDatalist.Count > 0)
                {
                    var condatalists = await _datalistManager.ImportDataListsAsync(request, report.ConnectedDatalist);
                    if (condatalists.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal)
                        {
                            await request.RollbackTransactionAsync("ImportReportAsync");
                        }
                        return new ActionResponse<Analytics.Infos.Report>
                        {
                            Status = condatalists.Status,
                            Message = condatalists.Message,
                            Errors = condatalists.Errors
                        };
                    }
                }
                #endregion save datalist
                #region app
                // Starts as an empty response so that a null AppUniqueId leaves Result null, which
                // later gives InstalledAppId 0 and makes any stage filter option fail with "App
                // Not Found".
                var appinfo= new SelectResponse<Ellano.Platform.Apps.Infos.InstalledApp>();
                if(report.AppUniqueId!=null)
                {
                    appinfo = await _appManager.GetInstalledAppAsync(srequest, report.AppUniqueId);
                }
                #endregion app
                #region connect reports
                // Each connected report is imported through this same method unless its unique id
                // is already listed; the responses are not checked, so a failed connected report
                // does not stop this one.
                if (report.ConnectedReportsList != null && report.ConnectedReportsList.Count > 0)
                {
                    foreach (Ellano.Platform.Analytics.Providers.Report cr in report.ConnectedReportsList)
                    {
                        var ReportUniqueId = Variables.ReportUniqueIds.Find(rui => rui == cr.UniqueId);
                        if (ReportUniqueId == null)
                        {
                            await ImportReportAsync(request, cr, false, IsOverride);
                        }
                    }
                }
                #endregion connect reports
                #region report columns

                int rc;
                if(report.ReportColumns !=null)
                {
                    // Each exported column is mutated in place and then collected into repcolmns.
                    for (rc = 0; rc < report.ReportColumns.Count; rc++)
                    {
                        var rcol=report.ReportColumns[rc];
            // Matches the column to the imported data list by column name; when no such data list
            // column exists, ColumnValue keeps its exported value.
            var datalistColInfo = await _datalistManager.GetDataListColumnAsync(srequest, datalist.Result.DataListId, rcol.ReportColumnName);
            if(datalistColInfo.Result!=null)
            {
                rcol.ColumnValue=datalistColInfo.Result.DataListColumnId;
            }
                        // A new report's columns are new rows; the exported ids are the source report's.
                        if (reportinfo.Result == null)
                            rcol.ReportColumnId = 0;
                        repcolmns.Add(rcol);
                    }
                    // Only when not overriding, and only for an existing non-pivot report, are the
                    // columns passed through UpdatedIndexAndDisplayNameAsync with that report's id
                    // before saving.
                    if(!IsOverride)
                    {
                        if(!string.IsNullOrEmpty(report.UniqueId) && reportinfo.Result!=null && reportinfo.Result.ReportTypeId!=(int)ReportType.Pivot)
                        {
                            repcolmns = await UpdatedIndexAndDisplayNameAsync(srequest, repcolmns,reportinfo.Result.ReportId);
                        }
                    }
                }
                #endregion report columns
                #region chart columns
                if(report.ChartColumns !=null)
                {
                 
                    // Chart columns are copied as they are, with no id remapping.
                    for (var cc = 0; cc < report.ChartColumns.Count; cc++)
                    {
                        crtcolmns.Add(report.ChartColumns[cc]);
                    }
                }
                #endregion chart columns
                #region report role setting
                // Each setting is bound to the locally installed app with the same title; a
                // setting whose app is not installed, or whose app has AppPermissionId 0, is
                // dropped without error.
                if(report.ReportRoleSettings != null)
                {
                 
                    for (var rrs = 0; rrs < report.ReportRoleSettings.Count; rrs++)
                    {
                        var rs = report.ReportRoleSettings[rrs];
                        // A setting with a blank AppTitle cannot be matched to any app, so it
                        // aborts the import rather than being skipped.
                        if(!string.IsNullOrEmpty(rs.AppTitle))
                        {
                            var appInfo = await _appManager.GetInstalledAppByAppTitleAsync(srequest, rs.AppTitle);
                            if(appInfo.Result!=null)
                            {
                                if (appInfo.Result.AppPermissionId != 0)
                                {
                                    rs.InstalledAppId = appInfo.Result.InstalledAppId;
                                    rs.AppPermissionId = appInfo.Result.AppPermissionId;
                                    reportrolesettings.Add(rs);
                                }
                            }
                        }
                        else
                        {
                            // Like the datalist failures above, this early return rolls back the
                            // transaction.
                            if (requestTrans.StartedLocal)
                                await request.RollbackTransactionAsync("ImportReportAsync");
                            return new ActionResponse<Analytics.Infos.Report>
                            {
                                Message = report.ReportName+" Report RoleSetting i.e "+rs.AppTitle+" Not Found",
                                Status = ResponseStatus.Failure
                            };
                        }

                    }
                }
                #endregion report role setting
                #region roles
                if(report.ReportRoles != null)
                {
                    var _identityManager = DependencyConfig.Resolve<IIdentityManager>();
                    // Roles are matched by name; a role that is missing or whose StatusId is not 1
                    // is dropped without error, while a blank RoleName aborts the import.
                    for (var rr = 0; rr < report.ReportRoles.Count; rr++)
                    {
                        var rrole = report.ReportRoles[rr];
                        if (!string.IsNullOrEmpty(rrole.RoleName))
                        {

                            var role = await _identityManager.GetRoleAsync(srequest, rrole.RoleName);
                            if (role.Result != null && role.Result.StatusId == 1)
                            {
                                rrole.RoleId = role.Result.RoleId;
                                reportroles.Add(rrole);
                            }

                        }
                        else
                        {
                            // Like the role-setting failure, this return rolls back the
                            // transaction.
                            if (requestTrans.StartedLocal)
                                await request.RollbackTransactionAsync("ImportReportAsync");
                            return new ActionResponse<Analytics.Infos.Report>
                            {
                                Message = report.ReportName+" Report Role Not Found With " + rrole.RoleName,
                                Status = ResponseStatus.Failure
                            };
                        }

                    }
                }
                #endregion roles
                #region dynamic filters
                // PrepareDynamicFiltersForSave converts the exported filters into request rows;
                // Error aborts, and only the None status replaces the empty list, so any other
                // status saves the report with no dynamic filters.
                if (report.DynamicFilters != null && report.DynamicFilters.Count > 0)
                {
                    var prepareResponse = await PrepareDynamicFiltersForSave(srequest, report.DynamicFilters);
                    if (prepareResponse.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync("ImportReportAsync");
                        return ActionResponse<Analytics.Infos.Report>.CreateErrorResponse(prepareResponse.Code, prepareResponse.Message);
                    }
                    if (prepareResponse.Status == ResponseStatus.None)
                    {
                        dynamicfilters = prepareResponse.Result;
                    }
                }
                #endregion dynamic filters
                #region add reportgroup
                // Stays 0 when no group with report.GroupName can be found after the group step.
                long groupid = 0;
                // When the export carries groups they are imported in bulk; otherwise one group is
                // saved from GroupName and IsInternalGroup. Either way the id is then read back by
                // GroupName.
                if (report.ReportGroups != null && report.ReportGroups.Count > 0)
                {
                    await this.ImportReportGroupAsync(request, report.ReportGroups);
                }
                else
                {
                    var reportgroupobj = new Requests.ReportGroup
                    {
                        GroupName = report.GroupName,
                        IsInternalGroup = report.IsInternalGroup
                    };
                    var reportgroup = await this.SaveReportGroupAsync(request,reportgroupobj);
                }
                var reportgroupdata = await GetReportGroupAsync(srequest,report.GroupName);
                if (reportgroupdata.Result != null)
                {
                    groupid = reportgroupdata.Result.ReportGroupId;
                }
                #endregion add reportgroup
                #region save report
                // Copies the exported fields onto the request; values that depend on local data
                // (app, data list, group, legend, palette, link report, report id) are resolved
                // instead of copied.
                obj.ReportName = report.ReportName;
                obj.DisplayName = report.DisplayName;
                obj.ReportColumns = repcolmns;
                obj.ChartColumns = crtcolmns;
                obj.DynamicFilters = dynamicfilters;
                obj.ReportRoles = reportroles;
                obj.ReportTypeId = (int)(report.ReportType);
                obj.ReportQuery = report.ReportQuery;
                obj.OnClick = report.OnClick;
                obj.UniqueId = report.UniqueId;
                obj.StaticFilter = report.StaticFilter;
                obj.InstalledAppId = (appinfo.Result == null) ? 0 : appinfo.Result.InstalledAppId;
                obj.AppUniqueId = report.AppUniqueId;
                obj.ReportGroupId = groupid;
                obj.ChartTypeId = report.ChartTypeId;
                obj.TopRecords = report.TopRecords;
                obj.ViewerTypeId = report.ViewerTypeId;
                obj.SortColumns = report.SortColumns;
                obj.Parameters = report.Parameters;
                obj.DataListId = (datalist.Result == null) ? 0 : datalist.Result.DataListId;
                // A null SearchColumns is stored as an empty string.
                obj.SearchColumns = (report.SearchColumns == null) ?"":report.SearchColumns;
                obj.IsInternalReport = report.IsInternalReport;
                obj.IsPivotTree = report.IsPivotTree;
                obj.IsEnableGlobalDatepicker = report.IsEnableGlobalDatepicker;
                obj.RoleSettings = reportrolesettings;
                obj.TimeInterval = report.TimeInterval;
                obj.PivotTypeId=report.PivotTypeId;
                obj.RemoteId = report.RemoteId;
                obj.ConnectedApps=report.ConnectedApps;
                obj.IsTreeExpand=report.IsTreeExpand;
                obj.ReportIndex=report.ReportIndex;
                obj.ReportGroupIndex=report.ReportGroupIndex;
                obj.IsLegend=report.IsLegend;
                // Maps the legend name to its enum value by exact, case-sensitive comparison with
                // the enum names; for example "Pageable" gives (int)LegendType.Pageable, while
                // "pageable", null or any unknown name gives 0.
                obj.LegendTypeId=report.LegendType==Enums.LegendType.Simple.ToString()?((int)LegendType.Simple):report.LegendType==LegendType.Pageable.ToString()?(int)LegendType.Pageable:report.LegendType==LegendType.Popup.ToString()?(int)LegendType.Popup:report.LegendType==LegendType.Google.ToString()?(int)LegendType.Google:0;
                obj.ColorAppliedTypeId=report.ColorAppliedTypeId;
                obj.ViewAll=report.ViewAll;
                obj.ChangeAll=report.ChangeAll;
                obj.ConnectedReports=report.ConnectedReports;
                obj.LegendTitleTypeId=report.LegendTitleTypeId;
                obj.IsLinkReport=report.IsLinkReport;
                obj.Js=report.Js;
                obj.PinDynamicFilters = report.PinDynamicFilters;
                obj.EnablePivotTableConfig = report.EnablePivotTableConfig;
                obj.IsDataLabel = report.IsDataLabel;
                obj.IsTooltipHeader = report.IsTooltipHeader;
                obj.ShowDataListColsOnDynFil = report.ShowDataListColsOnDynFil;
                // This assignment replaces the IsLinkReport copied a few lines above, so the saved
                // flag is true only when the export has at least one sub-report.
                obj.IsLinkReport = (report.SubReports != null && report.SubReports.Count > 0) ? true : false;
                obj.TickLabelLength = report.TickLabelLength;
                // Only pivot reports with a palette name look up the palette; a missing palette,
                // non-None status or empty Data leaves PaletteId unset.
                if (report.ReportType == ReportType.Pivot && !string.IsNullOrEmpty(report.PaletteName))
                {
                    var response = await GetPaletteByNameAsync(srequest, report.PaletteName);
                    if (response.Status == ResponseStatus.None && response.Result != null && response.Result.Data != "")
                    {
                        // The palette data is a JSON array of row objects; the id is read from the
                        // first row's "paletteid" key, and if it does not parse as a long,
                        // TryParse leaves paletteId at 0.
                        var deserData = CoreJson.DeserializeJson<List<Dictionary<string, dynamic>>>(response.Result.Data);
                        long paletteId = 0;
                        long.TryParse(deserData[0]["paletteid"].ToString(), out paletteId);
                        obj.PaletteId = paletteId;
                    }
                }
                // The link report is resolved by unique id on the local side; if it has not been
                // imported yet, LinkReportId stays unset.
                if (!string.IsNullOrEmpty(report.LinkReportUniqueId))
                {
                    SelectResponse<Infos.Report> rpRes = await GetReportAsync(srequest, report.LinkReportUniqueId);
                    if (rpRes.Status == ResponseStatus.None && rpRes.Result != null)
                    {
                        obj.LinkReportId = rpRes.Result.ReportId;
                    }
                }
                if(reportinfo.Result!=null)
                {
                    obj.ReportId=reportinfo.Result.ReportId;
                }
                // Any status other than Error continues, and the error response prefixes the save
                // message with "Error : " under code "1".
                var reportsave = await SaveReportAsync(request, obj,true);
                if (reportsave.Status == ResponseStatus.Error)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync("ImportReportAsync");
                    return ActionResponse<Analytics.Infos.Report>.CreateErrorResponse("1","Error : "+ reportsave.Message);
                }
                #endregion save report
                // This id is the key for all the child rows saved below: filters, filter roles,
                // sub-reports and viewers.
                long reportid = reportsave.Result.ReportId;
                #region filters
                if (reportsave.Result != null)
                {
                    var _stagemanager = DependencyConfig.Resolve<IStageManager>();
                    if (report.Filters != null && report.Filters.Count > 0)
                    {
                        long filterId = 0;
                        // Each exported filter is rebuilt option by option; filterId is reset per
                        // filter so the option cleanup below applies only to the filter just
                        // saved.
                        for (int f = 0; f < report.Filters.Count; f++)
                        {
                            filterId = 0;
                            var filter = report.Filters[f];
                            // Carries the VersionGuid of a resolved stage into the filter's
                            // RefGuid; with several stage options the last one that resolves wins.
                            string stageVersionGuid = "";

                            var FilterOptions = new List<FilterOption>();

                            for (int fo = 0; fo < filter.FilterOptions.Count; fo++)
                            {
                                var filteroption = filter.FilterOptions[fo];
                                var optionValue1 = "";

                                // Stage options store a stage id, which differs between
                                // installations, so the stage is looked up by name within the
                                // installed app and its id becomes OptionValue1.
                                if (filteroption.IsStage)
                                {

                                    if (appinfo.Result != null)
                                    {
                                        var stagefill = await _stagemanager.GetStageAsync(srequest, appinfo.Result.InstalledAppId, filteroption.OptionValueName);
                                        if (stagefill.Result != null)
                                        {
                                            // An unknown stage name leaves OptionValue1 empty but
                                            // still adds the option.
                                            optionValue1 = stagefill.Result.StageId.ToString();
                                            stageVersionGuid = stagefill.Result.VersionGuid;
                                        }

                                        var filteroptionReq = new FilterOption
                                        {
                                            ExpOptId = GetExpression(filteroption.ExpOptName),
                                            OptionName = filteroption.OptionName,
                                            OptionValue1 = optionValue1,
                                            OptionValue2 = filteroption.OptionValue2,
                                            RemoteId = filteroption.RemoteId
                                        };
                                        FilterOptions.Add(filteroptionReq);


                                    }
                                    else
                                    {
                                        // A stage option cannot be resolved without an installed
                                        // app, so the whole import rolls back.
                                        if (requestTrans.StartedLocal)
                                            await request.RollbackTransactionAsync("ImportReportAsync");
                                        return new ActionResponse<Analytics.Infos.Report>
                                        {
                                            Message = "App Not Found",
                                            Status = ResponseStatus.Failure
                                        };
                                    }

                                }
                                else
                                {
                                    // Non-stage options keep their exported values; only the
                                    // expression name is converted to an id by GetExpression.
                                    var filteroptionReq = new FilterOption
                                    {
                                        ExpOptId = GetExpression(filteroption.ExpOptName),
                                        OptionName = filteroption.OptionName,
                                        OptionValue1 = filteroption.OptionValue1,
                                        OptionValue2 = filteroption.OptionValue2,
                                        RemoteId = filteroption.RemoteId
                                    };
                                    FilterOptions.Add(filteroptionReq);
                                }
                            }

                            // A filter with no options is not saved at all.
                            if (FilterOptions != null && FilterOptions.Count != 0)
                            {
                                var filterReq = new Requests.Filter
                                {
                                    FilterName = filter.FilterName,
                                    Description = filter.Description,
                                    DefaultIndex = filter.DefaultIndex,
                                    ReportId = reportsave.Result.ReportId,
                                    IconUrl = filter.IconUrl,
                                    ShortCode = filter.ShortCode,
                                    IsDefault = filter.IsDefault,
                                    SystemGenerated = filter.SystemGenerated,
                                    ViewAll = filter.ViewAll,
                                    ChangeAll = filter.ChangeAll,
                                    FilterOptions = FilterOptions,
                                    RefGuid = stageVersionGuid,
                                    RemoteId = filter.RemoteId,
                                    IsStage=filter.IsStage
                                };

                                var response = await _filterManager.SaveFilterAsync(request, filterReq);
                                // filterId is set only when the save returns the None status, so a
                                // failed save skips the option cleanup.
                                if (response.Status == ResponseStatus.None && filterId == 0)
                                {
                                    filterId = response.Result.FilterId;
                                }
                            }
                            // Called with the options just saved and the new filter id.
                            if (filterId != 0)
                            {
                                await _filterManager.DeleteFilterOptionsAsync(request, FilterOptions, filterId);
                            }
                        }
                    }
                    
                }
                #endregion filters
                #region filter roles
                // Runs even when the report has no filters; report.FilterRoles is passed as
                // exported.
                await SaveFilterRoles(srequest, report.FilterRoles, reportid);
                #endregion filter roles

                // With no sub-reports in the export, DeleteSubreportsAsync gets an empty list for
                // this report id.
                if(report.SubReports !=null && report.SubReports.Count>0)
                {
                    await ImportSubReports(request,reportid,report.SubReports,IsAppDuplicate,IsOverride);
                }
                else
                {
                    await DeleteSubreportsAsync(request,reportid,new List<Requests.SubReport>());
                }
                ReportViewers Viewers=new ReportViewers();

                // When duplicating an app, each viewer object gets a new GUID name and IsFromUI
                // false, so the copies are distinct from the source app's viewers.
                if(IsAppDuplicate)
                {
                    if (report.Templates.Count > 0) {
                        // ToList forces the Select to run; without it the assignments in the
                        // lambda would never execute.
                        report.Templates.Select(s => s.IsFromUI = false).ToList();
                        report.Templates.Select(s => s.TemplateName = Guid.NewGuid().ToString()).ToList();
                        // A viewer name that was set is repointed to the first renamed template;
                        // for example templates A and B renamed to g1 and g2 give ViewerName g1.
                        if(!string.IsNullOrEmpty(report.ViewerName)) report.ViewerName = report.Templates.Select(w => w.TemplateName).FirstOrDefault();
                        if(!string.IsNullOrEmpty(report.MobileViewerName)) report.MobileViewerName = report.Templates.Select(w => w.TemplateName).FirstOrDefault();
                        if(!string.IsNullOrEmpty(report.DeskTopViewerName)) report.DeskTopViewerName = report.Templates.Select(w => w.TemplateName).FirstOrDefault();
                    }
                    if (report.Cards.Count > 0) {
                        report.Cards.Select(s => s.IsFromUI = false).ToList();
                        report.Cards.Select(s => s.CardName = Guid.NewGuid().ToString()).ToList();
                        // When cards exist this runs after the template step, so a set
                        // MobileViewerName ends up with the first card's new name.
                        if(!string.IsNullOrEmpty(report.MobileViewerName)) report.MobileViewerName = report.Cards.Select(w => w.CardName).FirstOrDefault();
                    }
                    if (report.Calendars.Count > 0) {
                        report.Calendars.Select(s => s.IsFromUI = false).ToList();
                        report.Calendars.Select(s => s.CalendarName = Guid.NewGuid().ToString()).ToList();
                    }
                    if (report.Maps.Count > 0) {
                        report.Maps.Select(s => s.IsFromUI = false).ToList();
                        report.Maps.Select(s => s.MapName = Guid.NewGuid().ToString()).ToList();
                    }            
                }
                Viewers.Templates=report.Templates;
                Viewers.Calendars=report.Calendars;
                Viewers.Cards=report.Cards;
                Viewers.Maps=report.Maps;
                // Existing viewers of the report are deleted before the exported ones are
                // imported, so re-importing an existing report replaces its viewers instead of
                // adding to them.
                await _viewerManager.DeleteViewers(request, reportid);
                await ImportViewersAsync(request,Viewers,reportid,report.ReportName);

                SelectResponse<Infos.ViewerType> viewerInfo = new SelectResponse<Infos.ViewerType>();
                SelectResponse<Infos.ViewerType> moblieViewerInfo = new SelectResponse<Infos.ViewerType>();
                SelectResponse<Infos.ViewerType> desktopViewerInfo = new SelectResponse<Infos.ViewerType>();
                // Viewer names are resolved to ids only after the viewers exist; a name left empty
                // keeps an empty response whose Result is null.
                if(!string.IsNullOrEmpty(report.ViewerName)) viewerInfo = await _viewerManager.GetViewerTypeAsync(srequest,reportid,report.ViewerName);
                if(!string.IsNullOrEmpty(report.MobileViewerName)) moblieViewerInfo = await _viewerManager.GetViewerTypeAsync(srequest,reportid,report.MobileViewerName);
                if(!string.IsNullOrEmpty(report.DeskTopViewerName)) desktopViewerInfo = await _viewerManager.GetViewerTypeAsync(srequest,reportid,report.DeskTopViewerName);

                // The report is updated only if at least one viewer resolves; each one that did
                // not resolve is written as 0.
                if(viewerInfo.Result != null || moblieViewerInfo.Result != null || desktopViewerInfo.Result != null) {
                    Requests.Report rptReq = new Requests.Report();
                    rptReq.ReportId = reportid;
                    rptReq.ViewerId = viewerInfo.Result != null ? viewerInfo.Result.ViewerId : 0;
                    rptReq.MobileViewerId = moblieViewerInfo.Result != null ? moblieViewerInfo.Result.ViewerId : 0;
                    rptReq.DesktopViewerId = desktopViewerInfo.Result != null ? desktopViewerInfo.Result.ViewerId : 0;

                    await UpdateReportAsync(request,rptReq);
                }

                // The collected messages are joined with commas and, when there are any, returned
                // under code "417" after a rollback.
                errorsdata = String.Join(",",errors);
                if(errors.Count>0)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync("ImportReportAsync");
                        return ActionResponse<Analytics.Infos.Report>.CreateErrorResponse("417", errorsdata);
                }
                // Commit happens only here, after every child row has been saved, and only in the
                // call that began the transaction.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync("ImportReportAsync");
                return ActionResponse<Analytics.Infos.Report>.CreateSuccessResponse("Success",reportsave.Result);
            }
        }
    }
}
