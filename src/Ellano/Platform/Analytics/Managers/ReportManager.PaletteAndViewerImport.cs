/*
 * Looks up a palette by name and imports report definitions: sub-report links, viewer definitions
 * (template, card, calendar and map views) and each viewer's role assignments. It also has a
 * helper that realigns column indices against a report's saved columns. Viewer import starts in
 * ImportViewersAsync, either from an XML file read into ReportViewers or from an object already in
 * memory. That method settles the target report, then imports templates, cards, calendars and maps
 * in that order. Each viewer is looked up by report id and name, its existing id goes into the
 * save, and its roles are then synced. When viewers carry their own report unique ids,
 * GetReportIdByUniqueIdAsync resolves them through the shared reportIdAndUniqIds cache, which
 * ImportViewersAsync clears when it finishes or when templates fail.
 */
namespace Ellano.Platform.Analytics.Managers
{
    using Ellano.Core.Helpers;
    using Ellano.Dependency;
    using Ellano.Platform.Apps.Infos;
    using Ellano.Platform.Apps.Managers;
    using Ellano.Platform.Analytics.Infos;
    using Ellano.Platform.Analytics.Managers;
    using Ellano.Platform.Analytics.Providers;
    using Ellano.Platform.Analytics.Requests;
    using Ellano.Platform.Data;
    using Ellano.Platform.DataSources;
    using Ellano.Platform.DataSources.Attributes;
    using Ellano.Platform.Managers;
    using Ellano.Platform.Membership.Infos;
    using Ellano.Platform.Membership.Managers;
    using System;
    using System.Collections.Generic;
    using System.Data;
    using System.Threading.Tasks;
    using Infos = Infos;
    using System.Xml.Serialization;
    using Ellano.Core.Helpers.Files.Infos;
    using System.IO;
    using System.Linq;
    using Newtonsoft.Json;
    using Ellano.Data.Sql;
    using Ellano.Data.Expressions;
    using Ellano.Data;
    using System.Dynamic;
    using Ellano.Core;
    using System.Text.Json;
    using Ellano.Data.Sorting;
    
    internal partial class ReportManager : BaseManager, IReportManager, IManager
    {
        /// <summary>
        /// Queries the ellano_palettes table for the paletteid and name columns of rows whose name
        /// equals paletteName, through the shared GetJsonAsync path. A Success response with
        /// non-empty Result.Data is copied into a new Success response. Any other outcome becomes a
        /// Failure with the message "Palette Not Found" and no result.
        /// </summary>
        public async Task<SelectResponse<Json>> GetPaletteByNameAsync(SelectRequest request, string paletteName)
        {
            var option = new SelectOptions();

            option.Query = new Select("ellano_palettes").Columns("paletteid","name").ToString();

            Exp exp = Exp.Eq("name", paletteName);
            // The request passed in is changed in place: its filter is set to null and its sort to
            // an empty SortList before the name condition is applied, and the caller sees these
            // changes afterwards.
            request.Filter(null);
            request.SortBy(new SortList());
            request.Filter(exp);

            SelectResponse<Json> response = await GetJsonAsync(request, "", option);

            if (response.Result.Data != "" && response.Status == ResponseStatus.Success)
            {
                SelectResponse<Json> responseItem = new SelectResponse<Json>();
                responseItem.Result = response.Result;

                responseItem.Status = ResponseStatus.Success;
                return responseItem;
            }

            SelectResponse<Json> responseItemsNew = new SelectResponse<Json>();
            responseItemsNew.Message = "Palette Not Found";
            responseItemsNew.Status = ResponseStatus.Failure;
            return responseItemsNew;
        }

        /// <summary>
        /// Aligns incoming column definitions with the columns already saved for reportId. An
        /// incoming column that matches a saved one by ReportColumnName, AliasName or DisplayText
        /// (the first saved match wins) takes that column's ColumnIndex and DisplayText. Unmatched
        /// columns are numbered after the saved count. Columns are changed in place and returned
        /// sorted by ColumnIndex; with no saved columns, indices stay as given and are only sorted.
        /// </summary>
        private async Task<List<Requests.ReportColumn>> UpdatedIndexAndDisplayNameAsync(SelectRequest srequest, List<Requests.ReportColumn> columns, long reportId)
        {
            var reportResponse = await GetReportColumnsAsync(srequest, reportId);
            if (reportResponse.Result != null && reportResponse.Result.Count > 0)
            {
                var existingColumns = reportResponse.Result;
                var length = existingColumns.Count;
                // colNames starts with every incoming alias. Matched aliases are removed below, so
                // what remains names the columns that are new to the report.
                var colNames = columns.Select(t => t.AliasName).ToList();
                foreach (var rpCol in columns)
                {
                    var idx = existingColumns.FindIndex(t => t.ReportColumnName == rpCol.ReportColumnName || t.AliasName == rpCol.AliasName || t.DisplayText == rpCol.DisplayText);
                    if (idx > -1)
                    {
                        var col = existingColumns[idx];
                        rpCol.ColumnIndex = col.ColumnIndex;
                        rpCol.DisplayText = col.DisplayText; //It is override the existing data
                        colNames.Remove(rpCol.AliasName);
                    }
                }

                // Example: with 3 saved columns, incoming column A matches saved index 1, while B
                // and C match nothing. A gets 1, B gets 3 and C gets 4, and the result is ordered
                // A, B, C. Numbering continues from the saved count, not from the highest saved
                // index.
                for (int i = 0; i < colNames.Count; i++)
                {
                    // Only the first incoming column carrying each remaining alias is renumbered;
                    // List.Remove above also drops only one occurrence per match.
                    var idx = columns.FindIndex(t => t.AliasName == colNames[i]);
                    if (idx > -1)
                    {
                        var by = columns[idx];
                        by.ColumnIndex = length++;
                    }
                }
            }

            return columns.OrderBy(t => t.ColumnIndex).ToList();
        }

        /// <summary>
        /// Links sub-reports to the parent report ReportId. For each entry, the embedded child
        /// report is imported first, the entry's AliasName is resolved to a column id of the parent
        /// report and its AppName to an installed app id. Any lookup that finds nothing leaves its
        /// id at 0. All links are then saved in one SaveSubReportsAsync call. The returned response
        /// carries Success and no result, whatever the individual calls returned; nothing is saved
        /// when ReportId is 0 or the list is empty.
        /// </summary>
        private async Task<SelectResponse<Providers.SubReport>> ImportSubReports(
                                      ActionRequest request,
                                      Int64 ReportId,
                                      List<Providers.SubReport> SubReports,
                                      Boolean IsAppDuplicate,
                                      Boolean IsOverride)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();
            // SubReports must not be null, because its Count is read here without a check.
            if (ReportId != 0 && SubReports.Count > 0)
            {
                List<Requests.SubReport> subreportlist = new List<Requests.SubReport>();
                for (int s = 0; s < SubReports.Count; s++)
                {
                    var SubRpt = SubReports[s];
                    Int64 childreportid = 0;
                    if (SubRpt.Report != null)
                    {
                        // The child report is imported with the same duplicate and override flags;
                        // its ReportId becomes ChildReportId, or 0 when no result comes back.
                        var rpt = await ImportReportAsync(request, SubRpt.Report, IsAppDuplicate, IsOverride);
                        if (rpt.Result != null) childreportid = rpt.Result.ReportId;
                    }

                    Int64 reportColumnId = 0;
                    if (!string.IsNullOrEmpty(SubRpt.AliasName))
                    {
                        // The alias is looked up among the parent report's columns, so those
                        // columns must already be saved before this runs.
                        var rptColInfo = await GetReportColumnByAliasNameAsync(srequest, ReportId, SubRpt.AliasName);
                        if (rptColInfo.Result != null)
                        {
                            reportColumnId = rptColInfo.Result.ReportColumnId;
                        }
                    }

                    Int64 installedAppId = 0;
                    if (!string.IsNullOrEmpty(SubRpt.AppName))
                    {
                        var appInfo = await _appManager.GetInstalledAppByAppTitleAsync(srequest, SubRpt.AppName);
                        if (appInfo.Result != null)
                        {
                            installedAppId = appInfo.Result.InstalledAppId;
                        }
                    }
                                        
                    // Only the resolved ids and the scalar settings are copied; the nested Report
                    // object itself is not part of the saved link.
                    var subreport = new Requests.SubReport();
                    subreport.ChildReportId = childreportid;
                    subreport.ReportId = ReportId;
                    subreport.ParameterName = SubRpt.ParameterName;
                    subreport.ParameterValue = SubRpt.ParameterValue;
                    subreport.Operator = SubRpt.Operator;
                    subreport.LinkSubReport = SubRpt.LinkSubReport;
                    subreport.Filters = SubRpt.Filters;
                    subreport.AliasName = SubRpt.AliasName;
                    subreport.ReportColumnId = reportColumnId;
                    subreport.InstalledAppId = installedAppId;
                    subreport.PrimaryKeyColumn = SubRpt.PrimaryKeyColumn;
                    subreport.Inline = SubRpt.Inline;
                    subreport.RowClick = SubRpt.RowClick;
                    subreport.SubReportTypeId = SubRpt.SubReportTypeId;
                    subreportlist.Add(subreport);
                }

                if (subreportlist.Count > 0)
                {
                    await SaveSubReportsAsync(request, ReportId, subreportlist);
                }
            }

            var SelectRes = new SelectResponse<Providers.SubReport>();
            SelectRes.Status = ResponseStatus.Success;
            return SelectRes;
        }

        [ActionMethod(
               ApiName = "import report views",
               AppName = "platform",
               Description = "Import report views",
               UniqueName = "ellano_reportnavigation_importreportviews",
               MethodName = "importreportviews",
               ModuleName = "analytics",
               PackageName = "ellano"
       )]
        public async Task<ActionResponse<List<ViewerType>>> ImportViewersAsync(ActionRequest request, Ellano.Core.Helpers.Files.Infos.File FilePath)
        {
            // Reads an uploaded XML file into ReportViewers with XmlSerializer and passes it to
            // the overload with ReportId 0 and no report name. With ReportId 0, viewers are tied
            // to a report only if the file gives a ReportUniqueId or sets IsImportAllViewers, so
            // that each viewer's own unique id is resolved.
            var objList = new ReportViewers();
            IFileHelper _fileHelper = DependencyConfig.Resolve<IFileHelper>();
            XmlSerializer serializer = new XmlSerializer(objList.GetType());
            using (StreamReader sr = await _fileHelper.GetStreamReaderAsync(FilePath.FullName))
            {
                // An empty stream returns error code "1" before deserialization is attempted.
                if (sr.BaseStream.Length > 0)
                    objList = (ReportViewers)serializer.Deserialize(sr);
                else
                    return ActionResponse<List<ViewerType>>.CreateErrorResponse("1", "Please try again");
            }

            return await ImportViewersAsync(request, objList, 0, null);
        }

        /// <summary>
        /// Imports every kind of viewer in a ReportViewers set. Templates are the only kind whose
        /// failure stops the import, returning the template result's code and message; card,
        /// calendar and map results are not checked. ReportId and ReportName apply to every viewer
        /// unless IsImportAllViewers is set, in which case each viewer's ReportUniqueId picks its
        /// report.
        /// </summary>
        public async Task<ActionResponse<List<ViewerType>>> ImportViewersAsync(ActionRequest request, ReportViewers viewers, Int64 ReportId, string ReportName)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // When importing a single report's viewers by unique id, that report's id and name
            // replace the arguments. If GetReportAsync does not find it, an error response is
            // returned.
            if (!viewers.IsImportAllViewers && !string.IsNullOrEmpty(viewers.ReportUniqueId))
            {
                var rptres = await GetReportAsync(srequest, viewers.ReportUniqueId);
                if (rptres.Result == null)
                    return ActionResponse<List<ViewerType>>.CreateErrorResponse("1", "Report Not Found");

                ReportId = rptres.Result.ReportId;
                ReportName = rptres.Result.ReportName;
            }

            // Templates run before the other kinds. On failure the unique-id cache is cleared
            // before returning, so a later import does not see ids cached by this one.
            if (viewers.Templates != null && viewers.Templates.Count > 0)
            {
                var templatesRes = await ImportTemplateViewsAsync(request, viewers.Templates, ReportId, ReportName, false, viewers.IsImportAllViewers);
                if (templatesRes.Status != ResponseStatus.Success)
                {
                    reportIdAndUniqIds.Clear();
                    return ActionResponse<List<ViewerType>>.CreateErrorResponse(templatesRes.Code, templatesRes.Message);
                }
            }

            if (viewers.Cards != null && viewers.Cards.Count > 0)
            {
                await ImportCardViewsAsync(request, viewers.Cards, ReportId, ReportName, false, viewers.IsImportAllViewers);
            }

            if (viewers.Calendars != null && viewers.Calendars.Count > 0)
            {
                await ImportCalendarViewsAsync(request, viewers.Calendars, ReportId, ReportName, false, viewers.IsImportAllViewers);
            }

            if (viewers.Maps != null && viewers.Maps.Count > 0)
            {
                await ImportMapViewsAsync(request, viewers.Maps, ReportId, ReportName, false, viewers.IsImportAllViewers);
            }
            // Clearing here keeps the reportIdAndUniqIds cache limited to a single import call.
            reportIdAndUniqIds.Clear();
            var resResult = new ActionResponse<List<ViewerType>>();
            resResult.Status = ResponseStatus.Success;
            return resResult;
        }

        /// <summary>
        /// Imports template views, processing each template's SubTemplateList depth first so a
        /// child is saved before its parent. A template that GetViewerTypeAsync reports as NotFound
        /// ends the whole call with "Template Not Found", while templates saved earlier in the list
        /// stay saved. A null or empty list returns Failure with no message.
        /// </summary>
        public async Task<ActionResponse> ImportTemplateViewsAsync(ActionRequest request, List<Requests.TemplateView> templates, Int64 ReportId, string ReportName, Boolean IsAppDuplicate, Boolean IsImportAllViewers)
        {
            if (templates != null && templates.Count > 0)
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                for (int t = 0; t < templates.Count; t++)
                {
                    var item = templates[t];
                    if (item.SubTemplateList != null && item.SubTemplateList.Count > 0)
                    {
                        // A failing sub-template list stops the parent loop, and its response is
                        // passed up unchanged.
                        var subTemplatesRes = await ImportTemplateViewsAsync(request, item.SubTemplateList, ReportId, ReportName, IsAppDuplicate, IsImportAllViewers);
                        if (subTemplatesRes.Status != ResponseStatus.Success)
                            return subTemplatesRes;
                    }

                    // Trimming applies only on the duplicate path; otherwise TemplateName is used
                    // exactly as imported. Example: " Main " with ReportName "Sales" becomes
                    // "Main_Sales".
                    var oldtempname = !string.IsNullOrEmpty(item.TemplateName) ? item.TemplateName.Trim() : "";
                    if (IsAppDuplicate)
                    {                        
                            item.TemplateName = oldtempname + "_" + ReportName;                       
                    }

                    // With IsImportAllViewers, the report comes from the template's own unique id
                    // via the cache, and an unknown id yields 0.
                    item.ReportId = IsImportAllViewers ? await GetReportIdByUniqueIdAsync(srequest, item.ReportUniqueId) : ReportId;
                    var tempobjRes = await _viewerManager.GetViewerTypeAsync(srequest, item.ReportId, item.TemplateName);
                    long ViewerId = 0;
                    // Both conditions must hold, so a NotFound status that still carries a result
                    // does not abort.
                    if (tempobjRes.Result == null && tempobjRes.Status == ResponseStatus.NotFound)
                    {
                        var response = new ActionResponse();
                        response.Message = "Template Not Found";
                        response.Status = ResponseStatus.Failure;
                        return response;
                    }
                        // An existing viewer's id is copied onto the template before saving; with
                        // no existing viewer the id becomes 0.
                        item.TemplateViewId = tempobjRes.Result != null ? tempobjRes.Result.ViewerId : ViewerId;
                        var tempSaveRes = await _viewerManager.SaveTemplateViewAsync(request, item);
                    // Roles are synced only when the save does not report NotFound. A save without
                    // a result passes viewer id 0, which makes ImportViewerRolesAsync skip its add
                    // step.
                    if (tempSaveRes.Status == ResponseStatus.NotFound)
                    {

                    }
                    else
                        await ImportViewerRolesAsync(request, item.ReportId, tempSaveRes.Result != null ? tempSaveRes.Result.TemplateViewId : 0, item.ViewerRoles);
                }
                var res = new ActionResponse();
                res.Message = "TemplateView Imported Sucessfully";
                res.Status = ResponseStatus.Success;
                return res;
            }
            else return new ActionResponse() { Status=ResponseStatus.Failure};
        }

        /// <summary>
        /// Imports map views in list order with the same steps as templates, except that a missing
        /// viewer is not an error. MapViewId is overwritten only when the lookup succeeds with a
        /// result; otherwise it keeps the value from the imported data. The method returns a
        /// success response whatever the lookups and saves return, including for a null or empty
        /// list.
        /// </summary>
        public async Task<ActionResponse> ImportMapViewsAsync(ActionRequest request, List<Requests.MapView> mapViews, Int64 ReportId, string ReportName, Boolean IsAppDuplicate, Boolean IsImportAllViewers)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            if (mapViews != null && mapViews.Count > 0)
            {
                for (int i = 0; i < mapViews.Count; i++)
                {
                    Requests.MapView mapView = mapViews[i];
                    // Example: MapName "Routes" with ReportName "Sales" becomes "Routes_Sales";
                    // unlike templates, the name is not trimmed first.
                    if (IsAppDuplicate)
                        mapView.MapName = mapView.MapName + "_" + ReportName;
                    
                    mapView.ReportId = IsImportAllViewers ? await GetReportIdByUniqueIdAsync(srequest, mapView.ReportUniqueId) : ReportId;
                    var mapObjRes = await _viewerManager.GetViewerTypeAsync(srequest, mapView.ReportId, mapView.MapName);

                    if (mapObjRes.Status == ResponseStatus.Success && mapObjRes.Result != null)
                    {
                        mapView.MapViewId = mapObjRes.Result.ViewerId;
                    }

                    var mapSaveRes = await _viewerManager.SaveMapViewAsync(request, mapView);
                    if (mapSaveRes.Status == ResponseStatus.NotFound)
                    {

                    }
                    else
                        await ImportViewerRolesAsync(request, mapView.ReportId, mapSaveRes.Result != null ? mapSaveRes.Result.MapViewId : 0, mapView.ViewerRoles);
                }
            }
            return ActionResponse.CreateSuccessResponse("Map views have been sucessfully imported", null);
        }

        /// <summary>
        /// Card views follow the map-view steps: renaming by suffix when duplicating, the report id
        /// from the unique-id cache when importing all viewers, CardViewId from a successful
        /// lookup, the save, then role sync unless the save reports NotFound. The response is
        /// success regardless of individual results.
        /// </summary>
        public async Task<ActionResponse> ImportCardViewsAsync(ActionRequest request, List<Requests.CardView> cardViews, Int64 ReportId, string ReportName, Boolean IsAppDuplicate, Boolean IsImportAllViewers)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            if (cardViews != null && cardViews.Count > 0)
            {
                for (int i = 0; i < cardViews.Count; i++)
                {
                    Requests.CardView cardView = cardViews[i];
                    if (IsAppDuplicate)
                        cardView.CardName = cardView.CardName + "_" + ReportName;

                    cardView.ReportId = IsImportAllViewers ? await GetReportIdByUniqueIdAsync(srequest, cardView.ReportUniqueId) : ReportId;
                    var cardObjRes = await _viewerManager.GetViewerTypeAsync(srequest, cardView.ReportId, cardView.CardName);
                    if (cardObjRes.Status == ResponseStatus.Success && cardObjRes.Result != null)
                        cardView.CardViewId = cardObjRes.Result.ViewerId;
                    var cardSaveRes = await _viewerManager.SaveCardViewAsync(request, cardView);
                    if (cardSaveRes.Status == ResponseStatus.NotFound)
                    {

                    }
                    else
                        await ImportViewerRolesAsync(request, cardView.ReportId, cardSaveRes.Result != null ? cardSaveRes.Result.CardViewId : 0, cardView.ViewerRoles);

                }
            }
            return ActionResponse.CreateSuccessResponse("CardViews Imported Sucessfully ", null);
        }

        /// <summary>
        /// Calendar views follow the same steps as card and map views, using SaveCalenderViewAsync
        /// and CalendarViewId.
        /// </summary>
        public async Task<ActionResponse> ImportCalendarViewsAsync(ActionRequest request, List<Requests.CalendarView> calendarViews, Int64 ReportId, string ReportName, Boolean IsAppDuplicate, Boolean IsImportAllViewers)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            if (calendarViews != null && calendarViews.Count > 0)
            {
                for (int i = 0; i < calendarViews.Count; i++)
                {
                    Requests.CalendarView calendarView = calendarViews[i];
                    if (IsAppDuplicate)
                        calendarView.CalendarName = calendarView.CalendarName + "_" + ReportName;

                    calendarView.ReportId = IsImportAllViewers ? await GetReportIdByUniqueIdAsync(srequest, calendarView.ReportUniqueId) : ReportId;
                    // StatusId is set to 1 on every imported calendar, replacing whatever value
                    // the imported data carried.
                    calendarView.StatusId = 1;
                    var calendarObjRes = await _viewerManager.GetViewerTypeAsync(srequest, calendarView.ReportId, calendarView.CalendarName);
                    if (calendarObjRes.Status == ResponseStatus.Success && calendarObjRes.Result != null)
                        calendarView.CalendarViewId = calendarObjRes.Result.ViewerId;
                    var calendarSaveRes = await _viewerManager.SaveCalenderViewAsync(request, calendarView);
                    if (calendarSaveRes.Status == ResponseStatus.NotFound)
                    {

                    }
                    else
                        await ImportViewerRolesAsync(request, calendarView.ReportId, calendarSaveRes.Result != null ? calendarSaveRes.Result.CalendarViewId : 0, calendarView.ViewerRoles);
                }
            }
            return ActionResponse.CreateSuccessResponse("CalendarViews Imported Sucessfully", null);
        }

        /// <summary>
        /// Resolves a report unique id to its ReportId, checking the reportIdAndUniqIds cache
        /// before calling GetReportAsync. Found ids are cached. An unknown id returns 0, the
        /// default that the failed TryGetValue left in reportId, and is not cached, so each later
        /// call for it queries again.
        /// </summary>
        public async Task<long> GetReportIdByUniqueIdAsync(SelectRequest selectRequest, string uniqueId)
        {
            // getting and saving the ReportId of the corresponding UniqueId to the dictionary
            if(reportIdAndUniqIds.TryGetValue(uniqueId, out var reportId))
            {
                return reportId;
            }
            var res = await GetReportAsync(selectRequest, uniqueId);
            if (res.Result != null)
            {
                // TryAdd leaves an entry that is already present unchanged instead of throwing.
                reportIdAndUniqIds.TryAdd(uniqueId, res.Result.ReportId);
                return res.Result.ReportId;
            }
            return reportId;
        }
        /// <summary>
        /// Replaces a viewer's role assignments with viewerRoleObj. Saved roles whose ViewerRoleId
        /// does not appear among the incoming roles are deleted. Then, when ReportId and ViewerId
        /// are both non-zero, every incoming role is added, including ones that kept their saved
        /// ViewerRoleId. Example: saved ids 5, 6 and 7 with incoming roles 6 and 0 delete 5 and 7,
        /// then add both incoming roles. The delete pass does not check ReportId or ViewerId.
        /// </summary>
        public async Task ImportViewerRolesAsync(ActionRequest request, Int64 ReportId, Int64 ViewerId, List<Requests.ViewerRole> viewerRoleObj)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            var Getviewerroles = await _viewerManager.GetViewerRolesAsync(srequest, ViewerId, ReportId);
            if (Getviewerroles.Result!=null && Getviewerroles.Result.Count > 0)
            {
                // roledellist is the same list object as Getviewerroles.Result, not a copy, so
                // removing from it narrows the response's list down to the roles to delete.
                var roledellist = Getviewerroles.Result;
                if (Getviewerroles.Result.Count > 0)
                {
                    // A null viewerRoleObj leaves every saved role in roledellist, so all of them
                    // are deleted.
                    if (viewerRoleObj != null)
                    {
                        for (int v = 0; v < viewerRoleObj.Count; v++)
                        {
                            var vRole = viewerRoleObj[v];
                            if (vRole.ViewerRoleId != 0)
                            {
                                Infos.ViewerRole del = Getviewerroles.Result.Where(x => x.ViewerRoleId == vRole.ViewerRoleId).FirstOrDefault();
                                if (del != null)
                                {
                                    roledellist.Remove(del);
                                }
                            }
                        }
                    }

                    if (roledellist.Count > 0)
                    {
                        for (int vrd = 0; vrd < roledellist.Count; vrd++)
                        {
                            await _viewerManager.DeleteViewerRoleAsync(request, roledellist[vrd].ViewerRoleId);
                        }
                    }
                }

            }
            if (ReportId != 0 && ViewerId != 0 && viewerRoleObj != null && viewerRoleObj.Count > 0)
            {
                for (int vr = 0; vr < viewerRoleObj.Count; vr++)
                {
                    var vrole = viewerRoleObj[vr];
                    // Roles are matched by name; an unknown name gives RoleId 0, and the role is
                    // still added.
                    var role = await _identityManager.GetRoleAsync(srequest, vrole.RoleName);
                    vrole.RoleId = role.Result != null ? role.Result.RoleId : 0;
                    vrole.ViewerId = ViewerId;
                    vrole.ReportId = ReportId;
                    await _viewerManager.AddRoleToViewerAsync(request, vrole);
                }
            }
        }
    }
}
