/*
 * Contract for report filters and their access rules. Async members fetch filters by ref guid,
 * filter id, or name plus report id. They also list filters, filter roles, and a user's default
 * filter per report, and save or delete filters, default filters and filter options. Role members
 * grant or revoke viewing of a filter, and SetAsViewableAsync toggles viewing for all.
 * ConvertFiltersAsync maps stored Infos.Filter items to Requests.Filter input objects.
 * GetFilterColumnsAsync returns a DataTable for a table name rather than a typed list. Reads
 * return SelectResponse wrappers; writes return ActionResponse.
 */
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using Ellano.Platform.AppKeys;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Analytics.Managers
{
    public interface IFilterManager : IManager
    {
        /// <summary>
        /// First of three GetFilterAsync overloads, this one finding a filter by its reference guid
        /// string.
        /// </summary>
        Task<SelectResponse<Infos.Filter>> GetFilterAsync(SelectRequest request,
            string RefGuid);

        Task<List<Requests.Filter>> ConvertFiltersAsync(SelectRequest request, List<Infos.Filter> filters);

        Task<ActionResponse<Infos.Filter>> SaveFilterAsync(
            ActionRequest request, Requests.Filter filterRequest);

        Task<ActionResponse>
            SetAsViewableAsync(ActionRequest request, long FilterId, bool ViewAll);

        Task<DataTable> GetFilterColumnsAsync(SelectRequest request, string TableName);

        Task<SelectResponse<List<Infos.Filter>>>
            GetFiltersByReportIdAsync(SelectRequest request, long ReportId);

        Task<SelectResponse<Infos.DefaultFilter>>
            GetDefaultFilterAsync(SelectRequest request, long UserId, long ReportId);

        Task<ActionResponse<Infos.Filter>>
            DeleteFilterAsync(ActionRequest request, long Id);

        Task<ActionResponse<Infos.DefaultFilter>>
            DeleteDefaultFilterAsync(ActionRequest request, long Id);

        /// <summary>
        /// Overload that finds a filter by its numeric id.
        /// </summary>
        Task<SelectResponse<Infos.Filter>> GetFilterAsync(SelectRequest request, long FilterId);

        /// <summary>
        /// Overload that needs both a filter name and a report id, so the same name can exist under
        /// other reports.
        /// </summary>
        Task<SelectResponse<Infos.Filter>> GetFilterAsync(SelectRequest request, string FilterName, long ReportId);

        Task<ActionResponse>
            AddViewRoleAsync(ActionRequest request, FilterRole obj);

        Task<ActionResponse>
            RemoveViewRoleAsync(ActionRequest request, FilterRole obj);

        /// <summary>
        /// Takes a Requests.FilterRole and an IsView flag, unlike AddViewRoleAsync, which takes the
        /// unqualified FilterRole type.
        /// </summary>
        Task<ActionResponse>
            AddRoleToFilterAsync(ActionRequest request, Requests.FilterRole obj, bool IsView);

        Task<SelectResponse<List<Infos.FilterRole>>>
            GetFilterRolesByReportIdAsync(SelectRequest request, long reportId);

        /// <summary>
        /// Get Express OptionsAsync.
        /// </summary>
        /// <param name="request"></param>
        /// <param name="FilterId"></param>
        /// <param name="OptionName"></param>
        /// <param name="expoptid"></param>
        /// <returns></returns>
        Task<SelectResponse<Infos.FilterOption>> GetOptionAsync(SelectRequest request, long FilterId,
            string OptionName, int expoptid);

        /// <summary>
        /// Deletes the given options that belong to the filter identified by filterId.
        /// </summary>
        Task<ActionResponse> DeleteFilterOptionsAsync(ActionRequest request,
            List<Requests.FilterOption> filterOptions, long filterId);
    }
}
