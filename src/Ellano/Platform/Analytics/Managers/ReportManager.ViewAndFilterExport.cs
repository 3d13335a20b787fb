/*
 * Turns stored report viewers (template, map, card and calendar views) and dynamic filters into
 * request-shaped objects for export, and maps filter-role ids to role and filter names. Each view
 * export loads the stored view through _viewerManager and converts it with the matching Get*
 * method. It can stamp the owning report's unique id and attaches viewer roles when any exist.
 * Template exports recurse into sub-templates before converting the parent. Dynamic filter export
 * collects each filter's data list once per name, and the API entry point serializes the result to
 * XML. ReportUniqueIds is shared by every call as a report id to unique id cache.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Dependency;
using Ellano.Platform.Managers;
using System.Xml;
using System.IO;
using System.Xml.Serialization;
using Task = System.Threading.Tasks.Task;
using Ellano.Platform.Data;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Membership.Managers;
using TemplateViewInfo = Ellano.Platform.Analytics.Infos.TemplateView;
using MapViewInfo = Ellano.Platform.Analytics.Infos.MapView;
using CardViewInfo = Ellano.Platform.Analytics.Infos.CardView;
using CalendarViewInfo = Ellano.Platform.Analytics.Infos.CalendarView;
using DynamicFilterInfo = Ellano.Platform.Analytics.Infos.DynamicFilter;
using FilterRoleInfo = Ellano.Platform.Analytics.Infos.FilterRole;
using CardView = Ellano.Platform.Analytics.Requests.CardView;
using CalendarView = Ellano.Platform.Analytics.Requests.CalendarView;
using MapView = Ellano.Platform.Analytics.Requests.MapView;
using DynamicFilters = Ellano.Platform.Analytics.Providers.DynamicFilters;

namespace Ellano.Platform.Analytics.Managers
{
    internal partial class ReportManager : BaseManager, IReportManager
    {
        /// <summary>
        /// Returns Fail with "Template Not Found" only when the stored template is missing or its
        /// lookup did not succeed. When the template lists sub-templates, each child with a
        /// non-zero ReportId is exported first through this same method with IsSubTemplate true, so
        /// nesting of any depth is walked depth-first.
        /// </summary>
        public async Task<SelectResponse<TemplateView>> ExportTemplateViewAsync(SelectRequest request, long templateViewerId, bool IsSubTemplate, bool IsExportAllViewers)
        {
            var TempRes = await _viewerManager.GetTemplateAsync(request, templateViewerId);
            if (TempRes.Result != null && TempRes.Status == ResponseStatus.Success)
            {
                TemplateView template = new TemplateView();
                if (!string.IsNullOrEmpty(TempRes.Result.SubTemplates))
                {
                    template.SubTemplateList = new List<TemplateView>();
                    var subtemps = await _viewerManager.GetSubTemplatesAsync(request, TempRes.Result.TemplateViewId);
                    // subtemps.Result is indexed without a null check, so the sub-template lookup
                    // is expected to return a list.
                    for (int i = 0; i < subtemps.Result.Count; i++)
                    {
                        TemplateViewInfo subtemplate = subtemps.Result[i];
                        if (subtemplate.ReportId != 0)
                        {
                            var subtempres = await ExportTemplateViewAsync(request, subtemplate.TemplateViewId, true, IsExportAllViewers);

                            // A child whose recursive export produced no result, such as a Fail
                            // "Template Not Found", is left out without stopping the parent
                            // export.
                            if (subtempres.Result != null && subtemps.Status == ResponseStatus.Success)
                            {
                                template.SubTemplateList.Add(subtempres.Result);
                            }
                        }
                    }
                }
                // The single stored template is wrapped in a list because the conversion works on
                // lists; the report id is passed alongside it.
                var templates = _viewerManager.GetTemplates(new List<TemplateViewInfo>() { TempRes.Result }, TempRes.Result.ReportId);

                // When the conversion yields nothing, the empty TemplateView created above is
                // still returned with Success, carrying only any sub-templates already collected.
                if (templates?.Count > 0)
                {
                    // The sub-templates gathered above are held aside because the next line
                    // replaces template with the converted object, which would otherwise drop
                    // them.
                    var subTemplateList = template.SubTemplateList;
                    template = templates[0];
                    if (subTemplateList != null)
                        template.SubTemplateList = subTemplateList;
                    // PageSize and the SubTemplates string are copied only onto the top-level
                    // template; nested exports keep whatever the conversion set.
                    if (!IsSubTemplate)
                    {
                        template.PageSize = TempRes.Result.PageSize;
                        template.SubTemplates = TempRes.Result.SubTemplates;
                    }
                    // When not exporting all viewers the report reference is left as an empty
                    // string instead of the report's unique id.
                    template.ReportUniqueId = IsExportAllViewers ? await GetReportUniqueId(request,TempRes.Result.ReportId) : "";
                    //get ViewerRoles
                    var ViewerRoles = await _viewerManager.GetViewerRolesRequestObjAsync(request, templateViewerId, TempRes.Result.ReportId);
                    // A null or empty role list leaves ViewerRoles as the conversion produced it.
                    if (ViewerRoles != null && ViewerRoles.Count > 0)
                    {
                        template.ViewerRoles = ViewerRoles;
                    }

                }
                return new SelectResponse<TemplateView>
                {
                    Result = template,
                    Message = "TemplateView Exported Successfully",
                    Status = ResponseStatus.Success
                };
            }
            return new SelectResponse<TemplateView>
            {
                Message = "Template Not Found",
                Status = ResponseStatus.Fail
            };
        }

        /// <summary>
        /// There are three outcomes: the converted map on success, error code "404" when the lookup
        /// succeeded but found nothing, and an error with an empty code that carries the lookup's
        /// own message when the lookup failed.
        /// </summary>
        public async Task<SelectResponse<MapView>> ExportMapViewAsync(SelectRequest request, long mapViewerId, bool IsExportAllViewers)
        {
            var response = await _viewerManager.GetMapViewAsync(request, mapViewerId);

            if (response.Status == ResponseStatus.Success && response.Result != null)
            {
                var maps = _viewerManager.GetMaps(new List<MapViewInfo>() { response.Result });
                // The first element is taken without a count check, so GetMaps is expected to
                // return one map per input.
                var map = maps[0];
                map.ReportUniqueId = IsExportAllViewers ? await GetReportUniqueId(request, response.Result.ReportId) : "";
                //get ViewerRoles
                var ViewerRoles = await _viewerManager.GetViewerRolesRequestObjAsync(request, map.MapViewId, map.ReportId);
                if (ViewerRoles != null && ViewerRoles.Count > 0)
                {
                    map.ViewerRoles = ViewerRoles;
                }

                return SelectResponse<MapView>.CreateSuccessResponse("MapView Exported Successfully", map, 1);
            }
            else if(response.Result == null && response.Status == ResponseStatus.Success)
                return SelectResponse<MapView>.CreateErrorResponse("404", "MapView Not Found");
            else
                return SelectResponse<MapView>.CreateErrorResponse("", response.Message);
        }

        /// <summary>
        /// Follows the same steps and three outcomes as the map export, using the card conversion
        /// and the card's own ids for the role lookup.
        /// </summary>
        public async Task<SelectResponse<CardView>> ExportCardViewAsync(SelectRequest request, long CardViewerId, bool IsExportAllViewers)
        {
            var response = await _viewerManager.GetCardViewAsync(request, CardViewerId);

            if (response.Status == ResponseStatus.Success && response.Result != null)
            {
                var cards = _viewerManager.GetCards(new List<CardViewInfo>() { response.Result });
                var card = cards[0];
                card.ReportUniqueId = IsExportAllViewers ? await GetReportUniqueId(request, response.Result.ReportId) : "";
                //get ViewerRoles
                var ViewerRoles = await _viewerManager.GetViewerRolesRequestObjAsync(request, card.CardViewId, card.ReportId);
                if (ViewerRoles != null && ViewerRoles.Count > 0)
                {
                    card.ViewerRoles = ViewerRoles;
                }

                return SelectResponse<CardView>.CreateSuccessResponse("CardView Exported Successfully", card, 1);
            }
            else if(response.Result == null && response.Status == ResponseStatus.Success)
                return SelectResponse<CardView>.CreateErrorResponse("404", "CardView Not Found");
            else
                return SelectResponse<CardView>.CreateErrorResponse("", response.Message);
        }

        /// <summary>
        /// Follows the same steps and three outcomes as the map export, using GetCalenders for the
        /// conversion.
        /// </summary>
        public async Task<SelectResponse<CalendarView>> ExportCalendarViewAsync(SelectRequest request, long CalendarViewerId, bool IsExportAllViewers)
        {
            var response = await _viewerManager.GetCalendarViewAsync(request, CalendarViewerId);
            if (response.Result != null && response.Status == ResponseStatus.Success)
            {
                var calendars = _viewerManager.GetCalenders(new List<CalendarViewInfo>() { response.Result });
                var calendar = calendars[0];
                calendar.ReportUniqueId = IsExportAllViewers ? await GetReportUniqueId(request, response.Result.ReportId) : "";
                //get ViewerRoles
                var ViewerRoles = await _viewerManager.GetViewerRolesRequestObjAsync(request, calendar.CalendarViewId, calendar.ReportId);
                if (ViewerRoles != null && ViewerRoles.Count > 0)
                {
                    calendar.ViewerRoles = ViewerRoles;
                }

                return SelectResponse<CalendarView>.CreateSuccessResponse("CalendarView Exported Successfully", calendar, 1);
            }
            else if (response.Result == null && response.Status == ResponseStatus.Success)
                return SelectResponse<CalendarView>.CreateErrorResponse("404", "CalendarView Not Found");
            else
                return SelectResponse<CalendarView>.CreateErrorResponse("", response.Message);
        }
        
        /// <summary>
        /// Serves unique ids from ReportUniqueIds and fetches a report only on a cache miss. For
        /// example, a first call for report 7 loads the report and stores its id, and a second call
        /// for report 7 returns the stored value without a lookup.
        /// </summary>
        private async Task<string> GetReportUniqueId(SelectRequest request, long ReportId)
        {
            string UniqueId = "";
            if (ReportUniqueIds.ContainsKey(ReportId))
            {
                UniqueId = ReportUniqueIds[ReportId];
            }
            else
            {
                var res = await GetReportAsync(request, ReportId);
                // A report that is not found yields an empty string and is not cached, so a later
                // call for the same id tries the lookup again.
                if(res.Result != null)
                {
                    UniqueId = res.Result.UniqueId;
                    ReportUniqueIds.Add(ReportId, res.Result.UniqueId);
                }
            }
            return UniqueId;
        }

        /// <summary>
        /// Exposes the dynamic filter export as a select API taking reportid and returns the
        /// filters as an XML string.
        /// </summary>
        [SelectMethod(AppName = "platform", ApiName = "exportdynamicfilters", UniqueName = "ellano_analytics_reports_exportdynamicfilters", PackageName = "ellano", ModuleName = "analytics", MethodName = "exportdynamicfilters", ParamName1 = "reportid", Description = "Exports all dynamic filters of given reportid")]
        public async Task<SelectResponse> ExportDynamicFiltersApiAsync(SelectRequest request, long reportId)
        {
            var provider = await ExportDynamicFiltersAsync(request, reportId);
            string xmlData = "";
            // StringWriter holds UTF-16 text, so the serializer writes an XML declaration that
            // names utf-16 as its encoding.
            using (StringWriter stringWriter = new StringWriter())
            {
                XmlSerializer serializer = new XmlSerializer(typeof(DynamicFilters));
                serializer.Serialize(stringWriter, provider.Result);
                xmlData = stringWriter.ToString();
            }
            // Removing that encoding attribute means the returned string no longer declares
            // UTF-16, whatever encoding it is later stored or sent in.
            xmlData = xmlData.Replace(" encoding=\"utf-16\"","");
            XmlDocument xml = new XmlDocument();
            // Loading the text into an XmlDocument and reading InnerXml returns the whole
            // document, declaration included, as one string.
            xml.LoadXml(xmlData);

            return new SelectResponse
            {
                Result = xml.InnerXml,
                Message = provider.Message,
                Status = provider.Status
            };
        }
        

        /// <summary>
        /// Always returns Success; when no filters are found, or their conversion fails, the result
        /// holds empty AllDynamicFilters and DataLists lists.
        /// </summary>
        public async Task<SelectResponse<DynamicFilters>> ExportDynamicFiltersAsync(SelectRequest request, long reportId)
        {
            DynamicFilters provider = new DynamicFilters { AllDynamicFilters = new List<DynamicFilter>(), DataLists = new List<DataList>() };

            #region Get Report
            // A reportId of zero or less skips the report lookup, so ReportUniqueId is left unset,
            // but reportId is still passed on to the filter lookup.
            bool isSingleReport = reportId > 0;
            if (isSingleReport)
            {
                var reportResponse = await GetReportAsync(request, reportId);
                if (reportResponse.Result != null)
                {
                    provider.ReportUniqueId = reportResponse.Result.UniqueId;
                }
            }
            #endregion

            var dynamicfilters = await GetDynamicFiltersAsync(request, reportId);
            if (dynamicfilters.Result != null)
            {
                var dynFil = await GetDynamicFiltersAsync(request, dynamicfilters.Result);
                // When the conversion fails it sets no Result, so Result is a default KeyValuePair
                // whose Key and Value are null and the empty lists are kept.
                if (dynFil.Result.Key != null && dynFil.Result.Value != null)
                {
                    provider.AllDynamicFilters = dynFil.Result.Key;
                    provider.DataLists = dynFil.Result.Value;
                }
            }
            return new SelectResponse<DynamicFilters> { Result = provider, Status = ResponseStatus.Success };
        }

        /// <summary>
        /// Builds the exported filters and the data lists they depend on, sharing each data list
        /// among filters with the same DataListName. Null or empty input returns Fail with no
        /// Result.
        /// </summary>
        public async Task<SelectResponse<KeyValuePair<List<DynamicFilter>, List<DataList>>>> GetDynamicFiltersAsync(SelectRequest srequest, List<DynamicFilterInfo> dynamicfilters)
        {
            List<DynamicFilter> dfills = new List<DynamicFilter>();
            List<DataList> dataLists = new List<DataList>();
            SelectResponse<KeyValuePair<List<DynamicFilter>, List<DataList>>> rc;
            if (dynamicfilters != null && dynamicfilters.Count > 0)
            {
                for (int i = 0; i < dynamicfilters.Count; i++)
                {
                    DynamicFilterInfo dfill = dynamicfilters[i];
                    var isDateFilter = dfill.DataType == (int)Ellano.Platform.Analytics.Enums.DataType.DateTime;
                    var isTextBox = dfill.ControlTypeId == (int)Ellano.Platform.Analytics.Enums.ControlType.Textbox;
                    DataList datalistExported = null;
                    // Date-time filters never pull a data list, even when a DatalistId is set.
                    if (dfill.DatalistId > 0 && dfill.DataType != (int)Ellano.Platform.Analytics.Enums.DataType.DateTime)
                    {
                        // Data lists are matched by name rather than by id, so two ids with the
                        // same DataListName share the first exported list.
                        int idx = dataLists.FindIndex(x => x.DataListName == dfill.DataListName);
                        if(idx == -1)
                        {
                            var response = await _datalistManager.ExportDataListAsync(srequest, dfill.DatalistId);
                            // If the data list cannot be exported, the filter itself is dropped.
                            if (response.Result == null)
                                continue;
                            datalistExported = response.Result;
                        }
                        else
                        {
                            datalistExported = dataLists[idx];
                        }
                    }
                    // A filter is kept only when it has a data list or is a date filter or a
                    // textbox; for example, a non-date, non-textbox filter with DatalistId 0 is
                    // dropped.
                    if (datalistExported != null || isDateFilter || isTextBox)
                    {
                        // The third argument equals isDateFilter || isTextBox, marking filters
                        // that need no data list. The helper is called without await and returns
                        // the DynamicFilter directly.
                        dfills.Add(GetDynamicFilterAsync(dfill, datalistExported, isDateFilter ? isDateFilter : isTextBox));
                        if (dfill.DatalistId > 0 && !isDateFilter)
                        {
                            // IndexOf compares by reference, so a list reused from dataLists is
                            // found and not added again. For example, two filters on one list name
                            // export it once, and both point to the same entry.
                            var datalistIdx = dataLists.IndexOf(datalistExported);
                            if (datalistIdx == -1)
                                dataLists.Add(datalistExported);
                        }
                    }
                    datalistExported = null;
                }
            }
            else
            {
                rc = new SelectResponse<KeyValuePair<List<DynamicFilter>, List<DataList>>>();
                rc.Message = "DynamicFilters Not Found";
                rc.Status = ResponseStatus.Fail;
                return rc;
            }
            KeyValuePair<List<DynamicFilter>, List<DataList>> result = new KeyValuePair<List<DynamicFilter>, List<DataList>>(dfills, dataLists);
            SelectResponse<KeyValuePair<List<DynamicFilter>, List<DataList>>> rr = new SelectResponse<KeyValuePair<List<DynamicFilter>, List<DataList>>>();
            rr.Result = result;
            rr.Status = ResponseStatus.Success;
            return rr;
        }


        /// <summary>
        /// Replaces the role and filter ids in each filter role with their names so the export does
        /// not depend on local ids. Null or empty input gives Success with an empty list.
        /// </summary>
        public async Task<SelectResponse<List<FilterRole>>> PrepareFilterRolesForExport(SelectRequest srequest, List<FilterRoleInfo> filterRoles)
        {
            var requestObj = new List<FilterRole>();
            //Resolve role and filter names and add them to the request object
            if (filterRoles != null && filterRoles.Count>0)
            {
                // The identity manager is resolved from DependencyConfig on each call rather than
                // held as a field.
                var manager = DependencyConfig.Resolve <IIdentityManager>();
                for (int i = 0; i < filterRoles.Count; i++)
                {
                    var filterRole = filterRoles[i];
                    var filterRoleResponse = await manager.GetRoleAsync(srequest, filterRole.RoleId);
                    // A Failure status from either lookup ends the whole call with that lookup's
                    // code and message, discarding entries already prepared.
                    if (filterRoleResponse.Status == ResponseStatus.Failure)
                    {
                        return SelectResponse<List<FilterRole>>.CreateErrorResponse(filterRoleResponse.Code, filterRoleResponse.Message);
                    }
                    // A role that comes back null skips only this entry, and its filter is never
                    // looked up.
                    if (filterRoleResponse.Result == null)
                        continue;
                    var filterResponse = await _filterManager.GetFilterAsync(srequest, filterRole.Filter_Id);
                    if (filterResponse.Status == ResponseStatus.Failure)
                    {
                        return SelectResponse<List<FilterRole>>.CreateErrorResponse(filterResponse.Code, filterResponse.Message);
                    }
                    // A missing filter likewise drops only this entry.
                    if (filterResponse.Result == null)
                        continue;

                    // Only the names and the two view-filter values are carried over; the ids from
                    // the input are left out.
                    requestObj.Add(new FilterRole
                    {
                        FilterName = filterResponse.Result.FilterName,
                        ExcludeViewFilter = filterRole.ExcludeViewFilter,
                        ViewFilter = filterRole.ViewFilter,
                        RoleName = filterRoleResponse.Result.RoleName
                    });
                }
            }
            return SelectResponse<List<FilterRole>>.CreateSuccessResponse("Prepared sucessfully",requestObj);
        }
    }
}
