/*
 * Exports report groups and common filters and serves report group lookups for the analytics API,
 * as part of ReportManager. Report group export walks up the parent chain recursively, so each
 * ancestor comes before the group that names it. Common filter export loads filter infos and turns
 * each into a provider CommonFilter that carries widget and data list unique ids, portlet names
 * and the exported data list in place of numeric ids. The id-based API overload then serializes
 * that list to XML text. The autocomplete methods add a name filter and paging to the incoming
 * request, query groups and map them to options.
 */
using System;
using System.Collections.Generic;
using System.Data.Common;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Dependency;
using Ellano.Data.Expressions;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Managers;
using CommonFilter = Ellano.Platform.Analytics.Providers.CommonFilter;

namespace Ellano.Platform.Analytics.Managers
{
    internal partial class ReportManager : BaseManager, IReportManager
    {
        /// <summary>
        /// Builds the export list root-first by recursing on ParentGroupId until a group with
        /// ParentGroupId 0 is reached. For example, with C under B under A, exporting C exports B,
        /// which exports A and returns [A]. B then becomes [A, B] with ParentGroupName "A", and C
        /// becomes [A, B, C] with ParentGroupName "B".
        /// </summary>
        private async Task<SelectResponse<List<Requests.ReportGroup>>> ExportReportGroupAsync(SelectRequest selectRequest,long reportGroupId)
        {
            // Ids of zero or below are rejected before any lookup. A negative ParentGroupId also
            // lands here through the recursion, and its error is passed back up the chain.
            if(reportGroupId <= 0)
            {
                return SelectResponse<List<Requests.ReportGroup>>.CreateErrorResponse("401","Invalid Report Group to export");
            }
            List<Requests.ReportGroup> reportGroups = new List<Requests.ReportGroup>();
            var reportGroupRes = await GetReportGroupAsync(selectRequest, reportGroupId);
            if (IsNotNullAndSuccess(reportGroupRes))
            {
                // Converts the stored info into the request shape used for export; ParentGroupName
                // is filled in below from the parent's own export.
                var response = GetReportGroupRequest(selectRequest, reportGroupRes.Result);
                if (response != null && response.ParentGroupId != 0)
                {
                    var parentResponse = await ExportReportGroupAsync(selectRequest, response.ParentGroupId);
                    if (IsNotNullAndSuccess(parentResponse))
                    {
                        // Merges the parent chain into this call's list, skipping entries whose
                        // GroupName is already present. Of two same-named groups, only the first
                        // one met is kept.
                        for (int i = 0; i < parentResponse.Result.Count; i++)
                        {
                            Requests.ReportGroup inngrup = reportGroups.Find(delegate (Requests.ReportGroup grup) { return grup.GroupName == parentResponse.Result[i].GroupName; });
                            if (inngrup == null)
                            {
                                reportGroups.Add(parentResponse.Result[i]);
                            }
                        }
                        // Finds the direct parent's entry by id in the parent's export; if none
                        // matches, ParentGroupName stays as GetReportGroupRequest left it.
                        var parentGroup = parentResponse.Result.Where(x => x.ReportGroupId == response.ParentGroupId).ToList<Requests.ReportGroup>();
                        if (parentGroup != null && parentGroup.Count > 0)
                        {
                            response.ParentGroupName = parentGroup[0].GroupName;
                        }
                        Requests.ReportGroup grup = reportGroups.Find(delegate (Requests.ReportGroup grup) { return grup.GroupName == response.GroupName; });
                        if (grup == null)
                        {
                            // The current group is added only once its parent export succeeded.
                            reportGroups.Add(response);
                        }
                    }
                    else
                    {
                        // A failure anywhere up the chain fails the whole export, so no partial
                        // list is returned.
                        return SelectResponse<List<Requests.ReportGroup>>.CreateErrorResponse(parentResponse.Code, parentResponse.Message);
                    }
                }
                else
                {
                    // Root group (ParentGroupId 0): the list holds only this group.
                    Requests.ReportGroup grup = reportGroups.Find(delegate (Requests.ReportGroup grup) { return grup.GroupName == response.GroupName; });
                    if (grup == null)
                    {
                        reportGroups.Add(response);
                    }
                }

                return SelectResponse<List<Requests.ReportGroup>>.CreateSuccessResponse("Export sucessfull", reportGroups);
            }
            else if (reportGroupRes.Status == ResponseStatus.Exception)
            {
                // Exceptions from the lookup keep their code and message; any other non-success is
                // reported as not found.
                return SelectResponse<List<Requests.ReportGroup>>.CreateErrorResponse(reportGroupRes.Code, reportGroupRes.Message);
            }
            else
            {
                return SelectResponse<List<Requests.ReportGroup>>.CreateErrorResponse(reportGroupRes.Code, "Report group not found");
            }
        }
        public async Task<SelectResponse<List<CommonFilter>>> ExportCommonFiltersAsync(SelectRequest srequest,long portletId)
        {
            List<CommonFilter> commonFilters = new List<CommonFilter>();
            var cmnFilInfo = await GetCommonFiltersAsync(srequest, portletId);
            // Only a non-empty list is exported. A successful lookup with a null Result yields
            // Success with no data, and an empty list or a failed lookup yields Warning with the
            // lookup's message.
            if (cmnFilInfo.Result != null && cmnFilInfo.Result.Count > 0)
            {
                var response = await ExportCommonFiltersAsync(srequest, cmnFilInfo.Result);
                // Any non-success or null result from the conversion is downgraded to Warning,
                // keeping only its message.
                if (response.Status == ResponseStatus.Success && response.Result != null)
                    return response;
                else
                    return new SelectResponse<List<CommonFilter>>() { Status = ResponseStatus.Warning, Message = response.Message };
            }
            else if (cmnFilInfo.Status == ResponseStatus.Success && cmnFilInfo.Result == null)
            {
                return new SelectResponse<List<CommonFilter>>() { Status = ResponseStatus.Success, Message = "No common filter found" };
            }
            else
                return new SelectResponse<List<CommonFilter>>() { Status = ResponseStatus.Warning, Message = cmnFilInfo.Message };
        }
        /// <summary>
        /// API entry point that returns the exported common filters as an XML string in Result
        /// rather than as objects.
        /// </summary>
        [SelectMethod(ApiName = "export common filters", ParamName1 = "commonfilterid", ParamName2 = "portletid", AppName = "platform", Description = "export common filters", UniqueName = "ellano_analytics_reports_exportcommonfilters", MethodName = "exportcommonfilters", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<SelectResponse> ExportCommonFiltersAsync(SelectRequest srequest, long commonFilterId, long portletId)
        {
            List<CommonFilter> provider = new List<CommonFilter>();
            var commonFilterResponse = await GetCommonFiltersAsync(srequest, commonFilterId, portletId);
            if (!IsNotNullAndSuccess(commonFilterResponse))
            {
                return new SelectResponse() { Message = commonFilterResponse.Message, Status = ResponseStatus.Warning };
            }
            var response = await ExportCommonFiltersAsync(srequest, commonFilterResponse.Result);
            // Only Exception and Warning stop here; every other status goes on to serialization.
            if (response.Status == ResponseStatus.Exception || response.Status == ResponseStatus.Warning)
            {
                return new SelectResponse() { Message = response.Message, Status = ResponseStatus.Warning };
            }
            else
            {
                // A null result is replaced by an empty list (also stored back on response), so an
                // empty XML list is produced instead of a null serialization.
                provider = response.Result ?? (response.Result = new List<CommonFilter>());
                var xmlData = "";
                using (var stringWriter = new StringWriter())
                {
                    // StringWriter reports UTF-16 as its encoding, so the serializer writes
                    // encoding="utf-16" into the XML declaration.
                    var serializer = new XmlSerializer(typeof(List<CommonFilter>));
                    serializer.Serialize(stringWriter, provider);
                    xmlData = stringWriter.ToString();
                }
                // Removes that encoding attribute so the returned text does not declare UTF-16
                // wherever it is later stored or sent.
                xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");
                XmlDocument xml = new XmlDocument();
                // The text is parsed into an XmlDocument and its InnerXml is returned, so
                // malformed output throws here rather than being returned.
                xml.LoadXml(xmlData);
                return new SelectResponse() { Message = "common filter exported successfully.", Result = xml.InnerXml };
            }
        }
        public async Task<SelectResponse<List<CommonFilter>>> ExportCommonFiltersAsync(SelectRequest srequest, List<Ellano.Platform.Analytics.Infos.CommonFilter> commonFilters)
        {
            // Both managers are resolved from the container on every call, not held as fields.
            ILayoutManager _layoutmanager = DependencyConfig.Resolve<ILayoutManager>();
            IPortletManager _portletmanager = DependencyConfig.Resolve<IPortletManager>();

            var allFilters = new List<CommonFilter>();
            // Each info filter becomes one provider CommonFilter, in input order. Any data list
            // error or column lookup failure aborts the whole loop and discards the filters built
            // so far.
            for (var i = 0; i < commonFilters.Count; i++)
            {
                var provider = new CommonFilter();
                Ellano.Platform.Analytics.Infos.CommonFilter filter = commonFilters[i];
                List<Requests.CommonFilterColumn> commonfilterCols = new List<Requests.CommonFilterColumn>();

                // Column lookup failure returns Warning at once. A successful lookup with a null
                // Result just leaves the filter with no columns.
                var cmnFilCols = await GetCommonFilterColumnsByIdAsync(srequest, filter.CommonFilterId);
                if (!IsNotNullAndSuccess(cmnFilCols))
                {
                    return new SelectResponse<List<CommonFilter>>() { Message = cmnFilCols.Message, Status = ResponseStatus.Warning };
                }
                if (cmnFilCols.Result != null)
                {
                    for (var j = 0; j < cmnFilCols.Result.Count; j++)
                    {
                        var cmnCol = cmnFilCols.Result[j];
                        var commonfilterCol = new Requests.CommonFilterColumn();

                        // Each column points at its widget by UniqueId; if the widget is not
                        // found, the id is an empty string.
                        var widgetInfo = await _layoutmanager.GetWidgetAsync(srequest, cmnCol.WidgetId);
                        commonfilterCol.WidgetUniqueId = widgetInfo.Result != null ? widgetInfo.Result.UniqueId : "";
                        commonfilterCol.MappedColumn = cmnCol.MappedColumn;
                        commonfilterCol.ExpOptId = cmnCol.ExpOptId;
                        commonfilterCols.Add(commonfilterCol);
                    }
                }

                // A missing data list leaves DataListUniqueId empty and DataList unset, and a
                // missing portlet leaves both portlet names empty. Neither case stops the export.
                var datalistInfo = await _datalistManager.GetDataListAsync(srequest, filter.DataListId);
                var portletInfo = await _portletmanager.GetPortletAsync(srequest, filter.PortletId);
                string UniqueId = "";
                if (datalistInfo.Result != null)
                {
                    UniqueId = datalistInfo.Result.UniqueId;
                    var response = await _datalistManager.ExportDataListAsync(srequest, datalistInfo.Result.DataListId);
                    // Only a successful export with a result is attached. Exception and
                    // success-with-null abort the whole export, while other statuses, such as
                    // Warning, continue without a DataList.
                    if (response.Result != null && response.Status == ResponseStatus.Success)
                    {
                        provider.DataList = response.Result;
                    }
                    else if (response.Status == ResponseStatus.Exception)
                    {
                        return SelectResponse<List<CommonFilter>>.CreateErrorResponse(response.Code, response.Message);
                    }
                    else if (response.Status == ResponseStatus.Success && response.Result == null)
                    {
                        return SelectResponse<List<CommonFilter>>.CreateErrorResponse("404", "Datalist does not exists");
                    }
                }

                provider.CommonFilterName = filter.CommonFilterName;
                provider.PortletName = portletInfo.Result != null ? portletInfo.Result.PortletName : "";
                provider.PortletGroupName = portletInfo.Result != null ? portletInfo.Result.PortletGroupName : "";
                provider.DataListUniqueId = UniqueId;
                provider.ControlTypeId = filter.ControlTypeId;
                provider.ValueColumn = filter.ValueColumn;
                provider.TextColumn = filter.TextColumn;
                provider.ParentColumn = filter.ParentColumn;
                provider.ChildColumn = filter.ChildColumn;
                provider.ParentValue = filter.ParentValue;
                provider.ApplyFor = filter.ApplyFor;
                provider.CascadingParentColumn = filter.CascadingParentColumn;
                provider.CommonFilterColumns = commonfilterCols;
                allFilters.Add(provider);
            }
            // Total records is the number of exported filters, which equals the input count when
            // nothing aborted.
            return SelectResponse<List<CommonFilter>>.CreateSuccessResponse("Common filters exported successfully", allFilters, allFilters.Count);
        }
        [SelectMethod(ApiName = "get report group by id", AppName = "platform", Description = "Get report group by id", UniqueName = "ellano_analytics_reports_getreportgroupbyid", MethodName = "reportgroup", ModuleName = "analytics", PackageName = "ellano", ParamName1 = "reportgroupid", HasIdValue = false)]
        public async Task<SelectResponse<Infos.ReportGroup>> GetReportGroupApiAsync(SelectRequest request, long ReportGroupId)
        {
            // Thin API wrapper; the result and status come unchanged from GetReportGroupAsync.
            return await GetReportGroupAsync(request, ReportGroupId);
        }

        [SelectMethod(ApiName = "get report group by name", AppName = "platform", Description = "Get report group by name", UniqueName = "ellano_analytics_reports_getreportgroupbyname", MethodName = "reportgroupname", ModuleName = "analytics", PackageName = "ellano", ParamName1 = "reportgroupname", HasIdValue = false)]
        public async Task<SelectResponse<Infos.ReportGroup>> GetReportGroupApiAsync(SelectRequest request, string ReportGroupName)
        {
            // Same as above, but the lookup is by group name.
            return await GetReportGroupAsync(request, ReportGroupName);
        }

        [SelectMethod(ApiName = "get report groups AutoComplete", AppName = "platform", Description = "get report groups AutoComplete", UniqueName = "ellano_analytics_reports_getreportgroupsAutoComplete", MethodName = "reportgroups_autocomplete", ModuleName = "analytics", PackageName = "ellano", ParamName1 = "term", ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> GetReportGroupsAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
        {
            // An empty term or the literal text "undefined" adds no filter. Otherwise a Like on
            // GroupName is ANDed onto the request's existing filter, which changes the caller's
            // srequest in place.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
            {
                var exp = srequest.Filter();
                exp &= Exp.Like(Infos.ReportGroup.Property.GroupName.ToString(), term);
                srequest.Filter(exp);
            }

            // Paging is set on the request before the query, so it applies to this fetch.
            srequest.SetPaging(0, 10);
            var InfoList = await GetReportGroupsAsync(srequest);
            if (InfoList.Status == ResponseStatus.Exception)
            {
                return SelectResponse<List<Option>>.CreateErrorResponse(InfoList.Code, InfoList.Message);
            }
            else if (InfoList.Result == null && InfoList.Status == ResponseStatus.Success)
            {
                // No groups gives Success with a null Result rather than an empty list.
                return SelectResponse<List<Option>>.CreateSuccessResponse("There are no report groups", null);
            }
            List<Option> options = new List<Option>();
            // Each option shows GroupName as text and carries the group id as a string value.
            if (InfoList.Result.Count > 0)
                options = InfoList.Result.Select(obj => new Option(obj.GroupName, obj.ReportGroupId.ToString()))
                                        .ToList();

            return new SelectResponse<List<Option>>() { Result = options, TotalRecords = options.Count };
        }
        [SelectMethod(ApiName = "get report groups AutoComplete recursive", AppName = "platform", Description = "get report groups AutoComplete recursive", UniqueName = "ellano_analytics_reports_getreportgroupsAutoCompleterecursive", MethodName = "reportgroups_autocompleterecursive", ModuleName = "analytics", PackageName = "ellano", ParamName1 = "term", ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> GetReportGroupsAutoCompleteRecursiveAsync(SelectRequest srequest, string term, string authtoken)
        {
            // Same term handling as the plain autocomplete: the Like filter still matches on
            // GroupName, and it is ANDed onto srequest in place.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
            {
                var exp = srequest.Filter();
                exp &= Exp.Like(Infos.ReportGroup.Property.GroupName.ToString(), term);
                srequest.Filter(exp);
            }

            srequest.SetPaging(0, 10);
            var InfoList = await GetReportGroupsAsync(srequest);
            if (InfoList.Status == ResponseStatus.Exception)
            {
                return SelectResponse<List<Option>>.CreateErrorResponse(InfoList.Code, InfoList.Message);
            }
            else if (InfoList.Result == null && InfoList.Status == ResponseStatus.Success)
            {
                return SelectResponse<List<Option>>.CreateSuccessResponse("There are no report groups", null);
            }
            List<Option> options = new List<Option>();
            if (InfoList.Result.Count > 0)
                options = InfoList.Result.Select(obj => new Option(obj.RecursiveParentName, obj.ReportGroupId.ToString()))
                                        .ToList();

            return new SelectResponse<List<Option>>() { Result = options, TotalRecords = options.Count };
        }
    
           [SelectMethod(ApiName = "get viewable report groups", AppName = "platform", Description = "Get the list of all viewable report groups", UniqueName = "ellano_analytics_reports_getviewablereportgroups", MethodName = "viewablereportgroups", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<SelectResponse<List<Infos.ReportWithGroup>>> ViewableReportGroupsApiAsync(SelectRequest srequest)
        {
            // Thin API wrapper over ViewableReportGroupsAsync; its result is passed through
            // unchanged.
            return await ViewableReportGroupsAsync(srequest);
        }
    }
}
