/*
 * Declares the manager contract for data lists. Read members take a SelectRequest, write members
 * take an ActionRequest, and most results come back wrapped in a SelectResponse or ActionResponse.
 * The contract covers importing and exporting list definitions, lookups by id, unique id or name,
 * saving, reading columns, and synchronous helpers that rewrite query strings and build parameter
 * lists.
 */
namespace Ellano.Platform.DataSources.Managers
{
    public interface IDataListManager : Ellano.Platform.Managers.IManager
    {
        /// <summary>
        /// The import takes a Providers.DataList and returns an Infos.DataList, while the export on
        /// the next line returns a Providers.DataList, so exported output has the shape that import
        /// accepts.
        /// </summary>
        System.Threading.Tasks.Task<Ellano.Platform.Data.ActionResponse<Ellano.Platform.DataSources.Infos.DataList>> ImportDataListAsync(Ellano.Platform.Data.ActionRequest actionRequest, Ellano.Platform.DataSources.Providers.DataList dataList);
        System.Threading.Tasks.Task<Ellano.Platform.Data.SelectResponse<Ellano.Platform.DataSources.Providers.DataList>> ExportDataListAsync(Ellano.Platform.Data.SelectRequest srequest, long DataListId);
        System.Threading.Tasks.Task<Ellano.Platform.Data.SelectResponse<Ellano.Platform.DataSources.Infos.DataList>> GetDataListAsync(Ellano.Platform.Data.SelectRequest request, long Id);
        /// <summary>
        /// The UniqueId is passed as a string, so a call with any string argument resolves here.
        /// Because that parameter shape is already taken, a name lookup needs the separately named
        /// GetDataListByNameAsync.
        /// </summary>
        System.Threading.Tasks.Task<Ellano.Platform.Data.SelectResponse<Ellano.Platform.DataSources.Infos.DataList>> GetDataListAsync(Ellano.Platform.Data.SelectRequest request, string UniqueId);
        System.Threading.Tasks.Task<Ellano.Platform.Data.SelectResponse<Ellano.Platform.DataSources.Infos.DataList>> GetDataListByNameAsync(Ellano.Platform.Data.SelectRequest request, string Name);
        /// <summary>
        /// This overload adds the IsInternalDataList flag to the id lookup. A call that omits the
        /// flag resolves to the two-argument overload instead.
        /// </summary>
        System.Threading.Tasks.Task<Ellano.Platform.Data.SelectResponse<Ellano.Platform.DataSources.Infos.DataList>> GetDataListAsync(Ellano.Platform.Data.SelectRequest request, long Id, bool IsInternalDataList);
        /// <summary>
        /// The useTransaction parameter defaults to false, so a caller that leaves it out gets
        /// false.
        /// </summary>
        System.Threading.Tasks.Task<Ellano.Platform.Data.ActionResponse<Ellano.Platform.DataSources.Infos.DataList>> SaveDataListAsync(Ellano.Platform.Data.ActionRequest actionRequest, Ellano.Platform.DataSources.Requests.DataList dataList, bool useTransaction = false);
        System.Threading.Tasks.Task<Ellano.Platform.Data.ActionResponse> RefreshDataListsAsync(Ellano.Platform.Data.ActionRequest request);
        System.Threading.Tasks.Task<Ellano.Platform.Data.SelectResponse<System.Collections.Generic.List<Ellano.Platform.DataSources.Infos.DataListColumn>>> GetDataListColumnsAsync(Ellano.Platform.Data.SelectRequest selectRequest, long dataListId);
        System.Threading.Tasks.Task<Ellano.Platform.Data.SelectResponse<Ellano.Platform.DataSources.Infos.DataListColumn>> GetDataListColumnAsync(Ellano.Platform.Data.SelectRequest selectRequest, long dataListId, string AliasName);
        System.Threading.Tasks.Task<Ellano.Platform.Data.SelectResponse<Ellano.Platform.DataSources.Infos.DataListColumn>> GetDataListColumnAsync(Ellano.Platform.Data.SelectRequest selectRequest, long dataListColumnId);
        System.Threading.Tasks.Task<Ellano.Platform.Data.SelectResponse<Ellano.Platform.DataSources.Infos.DataListColumn>> GetPrimaryKeyColumnAsync(Ellano.Platform.Data.SelectRequest selectRequest, long dataListId);
        /// <summary>
        /// Returns the data as a bare object in a Task rather than inside a SelectResponse. Page
        /// and PageSize are plain ints.
        /// </summary>
        System.Threading.Tasks.Task<object> GetDataFromExternalApiAsync(Ellano.Platform.Data.SelectRequest srequest, long datalistid, int Page, int PageSize);
        /// <summary>
        /// Takes an array of alias names, unlike the overload that returns every column of the
        /// list.
        /// </summary>
        System.Threading.Tasks.Task<Ellano.Platform.Data.SelectResponse<System.Collections.Generic.List<Ellano.Platform.DataSources.Infos.DataListColumn>>> GetDataListColumnsAsync(Ellano.Platform.Data.SelectRequest selectRequest, long dataListId, string[] AliasName);
        System.Threading.Tasks.Task<Ellano.Platform.Data.ActionResponse<System.Collections.Generic.List<Ellano.Platform.DataSources.Infos.DataList>>> ImportDataListsAsync(Ellano.Platform.Data.ActionRequest actionRequest, System.Collections.Generic.List<Ellano.Platform.DataSources.Providers.DataList> dataLists);
        System.Threading.Tasks.Task<Ellano.Platform.Data.ActionResponse> UpdateDataListWhereClauseAsync(Ellano.Platform.Data.ActionRequest request, long DataListId);
        /// <summary>
        /// The plural and singular lookups both return a list. The singular one also takes a
        /// DataListId.
        /// </summary>
        System.Threading.Tasks.Task<Ellano.Platform.Data.SelectResponse<System.Collections.Generic.List<Ellano.Platform.DataSources.Infos.DataList>>> GetDataListByDataSourcesAsync(Ellano.Platform.Data.SelectRequest request, long Id);
        System.Threading.Tasks.Task<Ellano.Platform.Data.SelectResponse<System.Collections.Generic.List<Ellano.Platform.DataSources.Infos.DataList>>> GetDataListByDataSourceAsync(Ellano.Platform.Data.SelectRequest request, long Id, long DataListId);
        /// <summary>
        /// IsDelete is required, while useTransaction defaults to false.
        /// </summary>
        System.Threading.Tasks.Task<Ellano.Platform.Data.ActionResponse> UpdateDataListColumnsAsync(Ellano.Platform.Data.ActionRequest areuqest, Ellano.Platform.DataSources.Requests.DataList dtobj, bool IsDelete, bool useTransaction = false);
        System.Threading.Tasks.Task<Ellano.Platform.Data.ActionResponse> UpdateDatalistStringAsync(Ellano.Platform.Data.ActionRequest request, long DatalistId, string ColumnString, string ReplaceQueryString);
        /// <summary>
        /// Returns a string rather than a Task, so callers use the rewritten query directly.
        /// </summary>
        string ReplaceIdentityFiltersAsync(Ellano.Platform.Data.SelectRequest srequest, string Query);
        string ReplaceCustomFiltersAsync(int DataListTypeId, string CustomFilters, string Query);
        bool IsIdentityFilters(string name);
        string GetColumnName(string ColumnString, string ReportColumnName);
        /// <summary>
        /// Both arguments are passed by ref, so the method may replace the caller's query and
        /// parameter list, and the caller must pass assignable variables.
        /// </summary>
        void GetIdentityParameters(Ellano.Platform.Data.SelectRequest srequest, ref string Query, ref System.Collections.Generic.List<Ellano.Data.Parameter> OptionsParams);
        /// <summary>
        /// Same as the overload above, with an added ParameterName argument.
        /// </summary>
        void GetIdentityParameters(Ellano.Platform.Data.SelectRequest srequest, ref string Query, ref System.Collections.Generic.List<Ellano.Data.Parameter> OptionsParams, string ParameterName);
        /// <summary>
        /// A void, by-ref counterpart of ReplaceCustomFiltersAsync that changes the caller's query
        /// variable instead of returning a new string.
        /// </summary>
        void ReplaceCustomFilters(int DataListTypeId, string CustomFilters, ref string Query);
        string ReplaceCurrencyParametersAsync(Ellano.Platform.Data.SelectRequest srequest, string Query);
    }
}
