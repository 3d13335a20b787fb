/*
 * Declares the asynchronous contract for reports, their groups, columns, roles and portlet common
 * filters, plus import and export. Most reads take a SelectRequest and return a SelectResponse,
 * while saves, updates, imports and viewer-driven data fetches take an ActionRequest. Export
 * methods return provider types that the matching import methods accept, so a report or a common
 * filter set can round-trip through them. GetDynamicFilters is the only member that returns a
 * value directly rather than a Task.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Analytics.Helpers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Core.Helpers.Files.Infos;
using ReportGroup = Ellano.Platform.Analytics.Requests.ReportGroup;

namespace Ellano.Platform.Analytics.Managers
{
    /// <summary>
    /// Manages reports, their groups, columns, roles and common filters, along with import and
    /// export.
    /// </summary>
    public interface IReportManager : IManager
    {
        Task<SelectResponse<Infos.ReportGroup>> GetReportGroupAsync(
            SelectRequest request,
            string ReportGroupName);

        /// <summary>
        /// ReportGroup here resolves through the using alias to the request type, while the result
        /// is the Infos type.
        /// </summary>
        Task<ActionResponse<Infos.ReportGroup>> SaveReportGroupAsync(
            ActionRequest request,
            ReportGroup obj);

        /// <summary>
        /// Takes no filter argument, so any narrowing must come from the request itself.
        /// </summary>
        Task<SelectResponse<List<Infos.ReportWithGroup>>>
            ViewableReportGroupsAsync(SelectRequest srequest);

        Task<SelectResponse<Infos.Report>>
            GetReportAsync(SelectRequest request, long ReportId);

        /// <summary>
        /// Looks up by UniqueId string instead of the numeric id used by the overload above.
        /// </summary>
        Task<SelectResponse<Infos.Report>>
            GetReportAsync(SelectRequest request, string UniqueId);

        /// <summary>
        /// This overload takes a viewer object and returns an untyped result.
        /// </summary>
        Task<object> GetReportAsync(ActionRequest request, ReportViewer vObj);

        Task<SelectResponse<List<Infos.Report>>>
            GetReportsAsync(SelectRequest request);

        Task<SelectResponse<List<Infos.Report>>>
            GetReportsByDataListIdAsync(SelectRequest request, long DataListId);

        /// <summary>
        /// IsImport marks a save that comes from an import.
        /// </summary>
        Task<ActionResponse<Infos.Report>> SaveReportAsync(ActionRequest request,
            Requests.Report obj, bool IsImport);

        /// <summary>
        /// Takes UniqueIds strings, the same kind of key used by the string overload of
        /// GetReportAsync.
        /// </summary>
        Task<ActionResponse> UpdateReportQueryAsync(
            ActionRequest request,
            List<string> UniqueIds);

        /// <summary>
        /// Takes the same ReportViewer input as the data-fetch methods but returns the report info.
        /// </summary>
        Task<ActionResponse<Infos.Report>> StartDownloadLargeFileExportAsync(
            ActionRequest request,
            Requests.ReportViewer obj);

        Task<ActionResponse> RefreshProviderAsync(ActionRequest request);

        /// <summary>
        /// Despite the Update name, it takes a SelectRequest and returns an untyped SelectResponse.
        /// </summary>
        Task<SelectResponse>
            UpdateDatalistColumnStringAsync(SelectRequest srequest, long ReportId);

        /// <summary>
        /// StatusId is applied to every listed report.
        /// </summary>
        Task<ActionResponse> UpdateReports_StatusAsync(ActionRequest arequest, long[] ReportIds, int StatusId);

        //ReportColumn
        Task<SelectResponse<Infos.ReportColumn>>
            GetReportColumnAsync(SelectRequest request, long ReportColumnId);

        /// <summary>
        /// Finds a column by name within one report, so the name alone is not enough.
        /// </summary>
        Task<SelectResponse<Infos.ReportColumn>>
            GetReportColumnAsync(SelectRequest request, long ReportId, string ReportColumnName);

        Task<SelectResponse<List<Infos.ReportColumn>>>
            GetReportColumnsAsync(SelectRequest request, long ReportId);

        Task<SelectResponse<List<Infos.ReportColumn>>>
            GetReportContactColumnsAsync(SelectRequest request, long ReportId);

        /// <summary>
        /// Saves a whole list of columns for one report and returns the saved infos as a list.
        /// </summary>
        Task<ActionResponse<List<Infos.ReportColumn>>>
            SaveReportColumnAsync(ActionRequest request, long ReportId,
            List<Requests.ReportColumn> obj);

        /// <summary>
        /// Returns a Task despite lacking the Async suffix, so callers must still await it.
        /// </summary>
        Task<ActionResponse> UpdateReportColumnToPrimaryKey(ActionRequest request, long reportId, long reportColumnId);

        /// <summary>
        /// Returns an untyped object, whereas GetReportDataAsync below wraps its result in a typed
        /// ActionResponse.
        /// </summary>
        Task<object> GetTableDataAsync(ActionRequest request, ReportViewer obj);

        Task<ActionResponse<Infos.ReportResponse>> GetReportDataAsync(ActionRequest request, ReportViewer rvObj);

        /// <summary>
        /// IsJson chooses the form of the untyped result.
        /// </summary>
        Task<object> _GetReportDataFromRDBAsync(SelectRequest srequest, ReportViewer obj, Infos.Report info,
            bool IsJson);

        /// <summary>
        /// IsAppDuplicate is passed through with the provider report being imported.
        /// </summary>
        Task<ActionResponse<Infos.Report>>
            ImportReportAsync(ActionRequest request, Providers.Report report, bool IsAppDuplicate);

        /// <summary>
        /// Exports one report as a provider Report, the same type ImportReportAsync accepts.
        /// </summary>
        Task<SelectResponse<Providers.Report>>
            ExportReportAsync(SelectRequest request, long ReportId, string AppUniqueId);

        /// <summary>
        /// Returns a bare Task with no response object, so the outcome shows only through
        /// completion or an exception.
        /// </summary>
        Task ImportViewerRolesAsync(ActionRequest request, long ReportId, long ViewerId,
            List<ViewerRole> viewerRoleObj);

        Task<SelectResponse>
            ExportNonInternalReportsAsync(SelectRequest srequest);

        /// <summary>
        /// File here comes from the imported files infos namespace, since System.IO is not
        /// imported.
        /// </summary>
        Task<ActionResponse<Infos.Report>> ImportAllReportsAsync(ActionRequest request, File FilePath);

        /// <summary>
        /// IsOverride decides whether imported reports replace existing ones.
        /// </summary>
        Task<ActionResponse<Infos.Report>> ImportAllReportsAsync(ActionRequest request, File FilePath,
            bool IsOverride);

        /// <summary>
        /// This overload has no AppUniqueId and returns an untyped SelectResponse instead of a
        /// provider Report.
        /// </summary>
        Task<SelectResponse> ExportReportAsync(SelectRequest srequest, long ReportId);
        Task<SelectResponse<List<Infos.ReportRole>>> GetReportRolesAsync(SelectRequest request);

        Task<SelectResponse<List<Infos.ReportRole>>>
            GetReportRolesByRoleIdAsync(SelectRequest request, long RoleId);

        /// <summary>
        /// ReturnType and StaticFilter are passed as strings.
        /// </summary>
        Task<SelectResponse>
            GetReportjsonAsync(SelectRequest request, long ReportId, string StaticFilter, string ReturnType);

        /// <summary>
        /// Needs both the portlet group id and the portlet id.
        /// </summary>
        Task<SelectResponse<List<Infos.CommonFilter>>>
            GetCommonFiltersByGroupIdandPortletIdAsync(SelectRequest request, long PortletGroupId, long PortletId);

        Task<SelectResponse<List<Infos.CommonFilterColumn>>>
            GetCommonFilterColumnsAsync(SelectRequest request, long PortletId);

        Task<ActionResponse<Infos.CommonFilterColumn>>
            SaveCommonFilterColumnAsync(ActionRequest request, Requests.CommonFilterColumn obj);

        /// <summary>
        /// Takes a common filter id and a portlet group id, with no request object describing the
        /// change.
        /// </summary>
        Task<ActionResponse> UpdateCommonFilterAsync(ActionRequest request, long CommonFilterId, long PortletGroupId);

        /// <summary>
        /// Produces the provider list that ImportCommonFiltersAsync consumes.
        /// </summary>
        Task<SelectResponse<List<Providers.CommonFilter>>>
            ExportCommonFiltersAsync(SelectRequest srequest, long portletId);

        Task<ActionResponse<Infos.CommonFilter>> ImportCommonFiltersAsync(ActionRequest request,
            List<Providers.CommonFilter> commonFilters);

        /// <summary>
        /// Gets role settings for a single report, unlike the role lookups above, which filter by
        /// role or take no id.
        /// </summary>
        Task<SelectResponse<List<Infos.ReportRoleSetting>>> GetReportRoleSettingsByReportIdAsync(
            SelectRequest request, long ReportId);

        /// <summary>
        /// Converts stored dynamic filter infos into request objects, without running anything
        /// asynchronously.
        /// </summary>
        List<Requests.DynamicFilter> GetDynamicFilters(List<Infos.DynamicFilter> dynamicFilters);
    }
}
