/*
 * Handles the import side of report setup from uploaded XML files and from object graphs already
 * parsed from them. A file upload is read through the file helper and deserialized, then handed to
 * the matching import routine. ImportDynamicFiltersAsync first imports any data lists. It then
 * resolves data-list ids by name through PrepareDynamicFiltersForSave, and finally saves the
 * filters per report through UpdateIndexAndSaveDynamicFiltersAsync. That method renumbers and
 * title-cases them before calling SaveDynamicFilterAsync. Role assignments and report groups are
 * matched to existing records by name before they are saved.
 */
using System.Collections.Generic;
using DataType = Ellano.Platform.Analytics.Enums.DataType;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.Files;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.Membership.Managers;
using Report = Ellano.Platform.Analytics.Infos.Report;

namespace Ellano.Platform.Analytics.Managers
{
    internal partial class ReportManager
    {
        [ActionMethod(ApiName = "import report dynamic filters", AppName = "platform", Description = "Import report dynamic filters", UniqueName = "ellano_reportnavigation_importreportreportdynamicfilters", MethodName = "importdynamicfilters", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<ActionResponse<List<DynamicFilter>>> ImportDynamicFiltersApiAsync(ActionRequest request, File FilePath)
        {
            ActionResponse<List<DynamicFilter>> result = new();
            IFileHelper _fileHelper = DependencyConfig.Resolve<IFileHelper>();
            DynamicFilters objList = new();
            // The serializer is built from the runtime type of the empty DynamicFilters instance,
            // so the XML root must match that type.
            XmlSerializer serializer = new(objList.GetType());

            using (var sr = await _fileHelper.GetStreamReaderAsync(FilePath.FullName))
            {
                // A zero-length file returns an error response before deserialization is
                // attempted, so the import routine never receives an empty object.
                if (sr.BaseStream.Length > 0)
                    objList = (DynamicFilters)serializer.Deserialize(sr)!;
                else
                    return ActionResponse<List<DynamicFilter>>.CreateErrorResponse("1", "Please try again");
            }

            result = await ImportDynamicFiltersAsync(request, objList);
            return result;
        }
        /// <summary>
        /// Runs in one of two modes. When ReportUniqueId is set, every filter goes to that one
        /// report. Otherwise, filters are grouped by their own ReportUniqueId and each group is
        /// saved to the report it names. The first save failure ends the import with that error.
        /// </summary>
        public async Task<ActionResponse<List<DynamicFilter>>> ImportDynamicFiltersAsync(ActionRequest request, DynamicFilters dynamicFilters)
        {
            long reportId = 0;
            List<DynamicFilter> responseFilters = new List<DynamicFilter>();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            bool isSingleReport = !string.IsNullOrEmpty(dynamicFilters.ReportUniqueId);
            SelectResponse<Report> reportResponse;

            if (isSingleReport)
            {
                // If the report is not found, the import stops with an error.
                reportResponse = await GetReportAsync(srequest, dynamicFilters.ReportUniqueId);
                // In single-report mode the report id is fixed here and reused for the whole save
                // below.
                if (reportResponse.Result != null)
                {
                    reportId = reportResponse.Result.ReportId;
                }
                else
                {
                    return ActionResponse<List<DynamicFilter>>.CreateErrorResponse("1", "Report not found");
                }
            }

            if (dynamicFilters.DataLists != null)
            {
                // Data lists are imported before filters are prepared, so the name lookups in
                // PrepareDynamicFiltersForSave can find lists that came in with the same file.
                await _datalistManager.ImportDataListsAsync(request, dynamicFilters.DataLists);
            }

            //prepare
            if (dynamicFilters.AllDynamicFilters != null && (dynamicFilters.AllDynamicFilters.Count > 0 || !isSingleReport))
            {
                // Preparation edits the filter objects in place. On a non-success status the list
                // keeps whatever changes were already made, and the save still goes ahead.
                SelectResponse<List<Requests.DynamicFilter>> prepareResponse = await PrepareDynamicFiltersForSave(srequest, dynamicFilters.AllDynamicFilters);
                if (prepareResponse.Status == ResponseStatus.Success)
                    dynamicFilters.AllDynamicFilters = prepareResponse.Result;

                // The condition above lets multi-report mode through even with an empty list.
                // GroupBy then yields no groups and nothing is saved.
                if (!isSingleReport)
                {
                    // For example, filters tagged A, B, A form two groups: [A, A] and [B]. Each
                    // group is resolved and saved separately, in first-seen order.
                    List<List<Requests.DynamicFilter>> _dynamic = dynamicFilters.AllDynamicFilters.GroupBy(x => x.ReportUniqueId).Select(x => x.ToList()).ToList();
                    for (int d = 0; d < _dynamic.Count(); d++)
                    {
                        List<Requests.DynamicFilter> dynFil = _dynamic[d];
                        SelectResponse<Report> rptRes = await GetReportAsync(srequest, dynFil[0].ReportUniqueId);
                        // A group whose report cannot be found gets id 0 and is skipped without an
                        // error. Groups already saved stay saved when a later group fails.
                        reportId = rptRes.Result?.ReportId ?? 0;
                        if (reportId != 0)
                        {
                            ActionResponse<List<DynamicFilter>> res = await UpdateIndexAndSaveDynamicFiltersAsync(request, rptRes.Result.ReportId, dynFil);
                            if (res.Status == ResponseStatus.Success)
                            {
                                responseFilters = res.Result;
                            }
                            else
                            {
                                return ActionResponse<List<DynamicFilter>>.CreateErrorResponse(res.Code, res.Errors);
                            }
                        }
                    }
                }
                else
                {
                    ActionResponse<List<DynamicFilter>> res = await UpdateIndexAndSaveDynamicFiltersAsync(request, reportId, dynamicFilters.AllDynamicFilters);
                    if (res.Status == ResponseStatus.Success)
                        responseFilters = res.Result;
                    else
                    {
                        return ActionResponse<List<DynamicFilter>>.CreateErrorResponse(res.Code, res.Errors);
                    }
                }
            }

            // Clears the class-level reportIdAndUniqIds collection. This happens only on the
            // success path, because the error returns above exit before reaching it.
            reportIdAndUniqIds.Clear();

            return ActionResponse<List<DynamicFilter>>.CreateSuccessResponse("Dynamic Filters imported sucessfully", responseFilters);
        }

        /// <summary>
        /// Renumbers and title-cases the filters against the report's existing ones, then saves
        /// them with the final flag false. The success response carries no filter list.
        /// </summary>
        public async Task<ActionResponse<List<DynamicFilter>>> UpdateIndexAndSaveDynamicFiltersAsync(ActionRequest request, long reportId, List<Requests.DynamicFilter> dynamicFilters)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            dynamicFilters = await UpdateIndexAndDisplayNameDynamicFiltersAsync(srequest, reportId, dynamicFilters);
            ActionResponse<List<DynamicFilter>> res = await SaveDynamicFilterAsync(request, reportId, dynamicFilters, false);
            if (res.Status == ResponseStatus.Success)
            {
                return ActionResponse<List<DynamicFilter>>.CreateSuccessResponse("Dynamic filters sucessfully saved", null);
            }
            else
            {
                return ActionResponse<List<DynamicFilter>>.CreateErrorResponse(res.Code, res.Errors);
            }
        }

        /// <summary>
        /// Walks every filter once and mutates it in place. The list returned on success is the
        /// same list that was passed in.
        /// </summary>
        public async Task<SelectResponse<List<Requests.DynamicFilter>>> PrepareDynamicFiltersForSave(SelectRequest request, List<Requests.DynamicFilter> dynamicFilters)
        {
            foreach (Requests.DynamicFilter dfills in dynamicFilters)
            {
                // Filters of data-list type drop any DataListId and ValueColumn from the file,
                // since ids from another system do not apply here; the id is then looked up by
                // DataListName below, as for any other filter.
                if (dfills.DataType == (int)DataType.DataList)
                {
                    dfills.DataListId = 0;
                    dfills.ValueColumn = "";
                }
                if (!string.IsNullOrEmpty(dfills.DataListName))
                {
                    SelectResponse<DataList> response = await _datalistManager.GetDataListByNameAsync(request, dfills.DataListName);
                    // If the named list is missing but the status is not Failure, DataListId keeps
                    // its current value. That is 0 for data-list filters, which were cleared
                    // above, and the file's value for others.
                    if (response.Result != null && response.Status == ResponseStatus.Success)
                    {
                        dfills.DataListId = response.Result.DataListId;
                    }
                    else if (response.Status == ResponseStatus.Failure)
                    {
                        // The first failed lookup ends preparation, and filters after it are left
                        // unresolved.
                        return SelectResponse<List<Requests.DynamicFilter>>.CreateErrorResponse(response.Code, response.Message);
                    }
                }
            }

            return SelectResponse<List<Requests.DynamicFilter>>.CreateSuccessResponse("Prepared sucessfully", dynamicFilters);
        }

        /// <summary>
        /// Only when the report already has filters do the incoming ones get title-cased display
        /// names and new Index values. Otherwise they keep the Index values from the file. Either
        /// way the result is sorted by Index.
        /// </summary>
        public async Task<List<Requests.DynamicFilter>> UpdateIndexAndDisplayNameDynamicFiltersAsync(SelectRequest request, long reportId, List<Requests.DynamicFilter> dynamicFilters)
        {
            if (dynamicFilters.Count > 0)
            {
                SelectResponse<List<DynamicFilter>> getDynamicFiltersResponse = await GetDynamicFiltersAsync(request, reportId);
                if (getDynamicFiltersResponse.Result != null && getDynamicFiltersResponse.Result.Count > 0)
                {
                    List<DynamicFilter> getDynamicFilters = getDynamicFiltersResponse.Result;

                    // The IsFilterableColumn values are snapshotted before the loop, so the loop
                    // below runs once per incoming filter.
                    var colsList = dynamicFilters.Select(i => i.IsFilterableColumn).ToList();
                    dynamicFilters.ForEach(
                        obj =>
                        {
                            // ToTitleCase uses the current thread culture, so the casing can
                            // differ between servers with different culture settings.
                            obj.DisplayName = System.Globalization.CultureInfo.CurrentCulture.TextInfo.ToTitleCase(obj.DisplayName);
                        });
                    // Numbering continues after the existing filters. With 3 existing filters and
                    // two incoming filters whose IsFilterableColumn values differ, they get Index
                    // 3 and 4.
                    int length = getDynamicFiltersResponse.Result.Count;
                    List<string> names = new List<string>();
                    for (int i = 0; i < colsList.Count; i++)
                    {
                        // FindIndex returns the first filter holding that value. When several
                        // incoming filters share a value, the same filter is found each time and
                        // keeps the last number handed out, while the others keep their old Index.
                        int idx = dynamicFilters.FindIndex(p => p.IsFilterableColumn == colsList[i]);
                        if (idx > -1)
                        {
                            Requests.DynamicFilter by = dynamicFilters[idx];
                            by.Index = length++;
                        }
                    }
                }
            }
            return dynamicFilters.OrderBy(x => x.Index).ToList();
        }

        /// <summary>
        /// Links filters to roles by name for one report. A null or empty input returns success at
        /// once, with "404" as the message. The returned list is always empty, so callers only
        /// learn the outcome from the status.
        /// </summary>
        public async Task<SelectResponse<List<Requests.FilterRole>>> SaveFilterRoles(SelectRequest srequest, List<Requests.FilterRole> filterRoles, long reportId)
        {
            List<Requests.FilterRole> infosObj = new List<Requests.FilterRole>();
            if (!IsNotNullAndHasCount(filterRoles))
            {
                return SelectResponse<List<Requests.FilterRole>>.CreateSuccessResponse("404", infosObj);
            }

            ActionRequest request = ActionRequest.FromRequest(srequest);
            IIdentityManager manager = DependencyConfig.Resolve<IIdentityManager>();
            for (int f = 0; f < filterRoles.Count; f++)
            {
                Requests.FilterRole fitlerRole = filterRoles[f];
                // A Failure status from the identity manager stops the loop. A role that is merely
                // not found is skipped.
                SelectResponse<Membership.Infos.Role> roleResponse = await manager.GetRoleAsync(srequest, fitlerRole.RoleName);
                if (roleResponse.Status == ResponseStatus.Failure)
                {
                    return SelectResponse<List<Requests.FilterRole>>.CreateErrorResponse(roleResponse.Code, roleResponse.Message);
                }
                if (roleResponse.Result == null) continue;

                SelectResponse<Filter> filterResponse = await _filterManager.GetFilterAsync(srequest, fitlerRole.FilterName, reportId);

                if (filterResponse.Status == ResponseStatus.Failure)
                {
                    return SelectResponse<List<Requests.FilterRole>>.CreateErrorResponse(filterResponse.Code, filterResponse.Message);
                }

                // A filter missing on this report is skipped the same way, so unmatched role and
                // filter pairs are dropped silently.
                if (filterResponse.Result == null) continue;

                fitlerRole.Filter_Id = filterResponse.Result.FilterId;
                fitlerRole.RoleId = roleResponse.Result.RoleId;
                // The filter's ViewAll setting is passed along with the filled-in role and filter
                // ids.
                ActionResponse res = await _filterManager.AddRoleToFilterAsync(request, fitlerRole, filterResponse.Result.ViewAll);
                if (res.Status == ResponseStatus.Failure)
                {
                    return SelectResponse<List<Requests.FilterRole>>.CreateErrorResponse(res.Code, res.Message);
                }
            }
            return SelectResponse<List<Requests.FilterRole>>.CreateSuccessResponse("Roles have prepared successfully", infosObj);
        }

        /// <summary>
        /// Saves the groups in list order, after swapping group and parent names for existing ids
        /// where a match is found. A null list counts as success with nothing to import.
        /// </summary>
        private async Task<ActionResponse<ReportGroup>> ImportReportGroupAsync(ActionRequest actionRequest, List<Requests.ReportGroup> reportGroups)
        {
            if (reportGroups != null)
            {
                SelectRequest srequest = SelectRequest.FromRequest(actionRequest);
                for (int i = 0; i < reportGroups.Count; i++)
                {
                    Requests.ReportGroup reportGroup = reportGroups[i];
                    SelectResponse<ReportGroup> group = await GetReportGroupAsync(srequest, reportGroup.GroupName);
                    if (IsNotNullAndSuccess(group))
                    {
                        // When no group with this name exists, ReportGroupId keeps the value it
                        // came in with.
                        reportGroup.ReportGroupId = group.Result.ReportGroupId;
                    }

                    if (!string.IsNullOrEmpty(reportGroup.ParentGroupName))
                    {
                        // Parent lookup happens at save time for each entry, so a new parent is
                        // only found if it appears earlier in the list. For example, in
                        // [Child(parent P), P], P does not exist yet when Child is processed, so
                        // Child's ParentGroupId is left as it was.
                        SelectResponse<ReportGroup> parentGroup = await GetReportGroupAsync(srequest, reportGroup.ParentGroupName);

                        if (IsNotNullAndSuccess(parentGroup))
                        {
                            reportGroup.ParentGroupId = parentGroup.Result.ReportGroupId;
                        }
                    }

                    ActionResponse<ReportGroup> saveRes = await SaveReportGroupAsync(actionRequest, reportGroup);
                    if (saveRes.Status == ResponseStatus.Failure)
                    {
                        // The first failed save returns its error, and groups saved earlier in the
                        // loop remain saved.
                        return ActionResponse<ReportGroup>.CreateErrorResponse(saveRes.Code, saveRes.Message);
                    }
                }
                return ActionResponse<ReportGroup>.CreateSuccessResponse("Imported successfully", null);
            }
            return ActionResponse<ReportGroup>.CreateSuccessResponse("No report groups to import", null);
        }

        [ActionMethod(ApiName = "import all common filters", AppName = "platform", Description = "Import All common filters", UniqueName = "ellano_reportnavigation_importallcommonfilters", MethodName = "importcommonfilters", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<ActionResponse<Infos.CommonFilter>> ImportCommonFilters(ActionRequest request, File FilePath)
        {
            // The serializer targets a bare List of Providers.CommonFilter, so the file's root
            // element must be that list rather than a wrapper type.
            var objList = new List<Providers.CommonFilter>();
            XmlSerializer serializer = new(objList.GetType());

            using (var sr = await _fileHelper.GetStreamReaderAsync(FilePath.FullName))
            {
                if (sr.BaseStream.Length > 0)
                    objList = (List<Providers.CommonFilter>)serializer.Deserialize(sr)!;
                else
                    return ActionResponse<Infos.CommonFilter>.CreateErrorResponse("1", "Please try again");
            }
            // The deserialized list goes straight to ImportCommonFiltersAsync, with no name
            // resolution at this level.
            return await ImportCommonFiltersAsync(request, objList);
        }

    }
}
