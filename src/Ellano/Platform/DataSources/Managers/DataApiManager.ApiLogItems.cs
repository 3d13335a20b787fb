/*
 * Reads two kinds of API log records through _nsRepository. GetApiLogItemsAsync returns one
 * reference's ApiLogItem rows one page at a time, newest first, with a fixed column set.
 * GetDataApiLogItemsforFilterApiAsync forwards to GetDataApiLogItemsforFilterAsync, which builds
 * conditions from an ExpandoObject of optional keys and queries DataApiLog with no columns or
 * paging in its options. Both methods start from the filter already on the request and AND their
 * own conditions onto it before the repository call.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Helpers;
using System.Dynamic;
using Ellano.Platform.DataSources.Infos;
using Ellano.Data.Enums;
using Ellano.Data.Sorting;
using Ellano.Data.Expressions;
using Ellano.Platform.Common;
using Ellano.Platform.DataSources.Attributes;

namespace Ellano.Platform.DataSources.Managers;

internal partial class DataApiManager : BaseManager, IDataApiManager
{
    [ActionMethod(
        ApiName = "Get dataapilog filter",
        PackageName = SchemaConstants.Ellano,
        AppName = SchemaConstants.Platform,
        ModuleName = DSSchemaConstants.DataApisModule,
        MethodName = ApiMethods.GetDataApiLogItemsForFilter,
        Description = "To get dataapilogbyid",
        UniqueName = UniqueNameConstants.EllanoPlatformDataApisGetDataApiLogItemsForFilter)]
    public async Task<ActionResponse<string>> GetDataApiLogItemsforFilterApiAsync(ActionRequest request, ExpandoObject obj)
    {
        // The filter logic lives in GetDataApiLogItemsforFilterAsync; this entry only adds the
        // ActionMethod registration.
        return await GetDataApiLogItemsforFilterAsync(request, obj);
    }

    [SelectMethod(
        ApiName = "Get apilogitems",
        PackageName = SchemaConstants.Ellano,
        AppName = SchemaConstants.Platform,
        ModuleName = DSSchemaConstants.DataApisModule,
        MethodName = ApiMethods.GetApiLogItems,
        Description = "To get apilogitems by id",
        UniqueName = UniqueNameConstants.EllanoPlatformDataApisGetApiLogItems,
        ParamName1 = CommonConstants.RefId,
        ParamName2 = DataConstants.Page,
        ParamName3 = DataConstants.Rows)]
    public async Task<SelectResponse<string>> GetApiLogItemsAsync(SelectRequest request, long RefId, int page, int rows)
    {
        // Setting Filter
        Exp exp = request.Filter();
        // The RefId match is ANDed onto any filter the caller already set, so caller conditions
        // can only narrow the result.
        exp &= Exp.Eq(ApiLogItem.Property.RefId.ToString(), RefId);

        // Setting Sort Option
        request.SortBy(new SortList() { { "createddate", SortOrder.Descending } });
        // The combined filter has to be written back onto the request before GetListAsync reads
        // it.
        request.Filter(exp);

        // Getting Records
        var info = new ApiLogItem();
        var columns = new List<string>()
        {
            "createddate",
            "ApiLogItemId",
            "RemotePkId",
            "Status"
        };
        // page and rows pass straight into PageIndex and PageSize with no range check here.
        var options = new GetOptions()
        {
            TableName = info.__TableName,
            Columns = columns,
            PageIndex = page,
            PageSize = rows
        };

        var list = await _nsRepository.GetListAsync(request, options);

        // Prepare Response
        var response = new SelectResponse<string>();
        response.Result = list.Data;
        response.TotalRecords = list.Count;
        return response;
    }

    /// <summary>
    /// Reads the call log (DataApiLog) filtered by the keys the caller fills: RemoteId, ErrorMessage,
    /// RefId, FromDate, ToDate and StatusCode; an empty or missing key (RefId "0") adds no condition.
    /// The rows come back as a JSON array.
    /// </summary>
    public async Task<ActionResponse<string>> GetDataApiLogItemsforFilterAsync(ActionRequest request, ExpandoObject obj)
    {
        var values = (IDictionary<string, object>)obj;
        // Missing keys, null values and empty strings all map to "", so each check below treats
        // them the same way.
        string Value(string key) => values.ContainsKey(key) && values[key] != null ? values[key].ToString() : "";
        var srequest = SelectRequest.FromRequest(request);
        Exp exp = srequest.Filter();
        if (Value("RemoteId") != "") exp &= Exp.EqString(DataApiLog.Property.RemotePkId.ToString(), Value("RemoteId"));
        if (Value("ErrorMessage") != "") exp &= Exp.Like(DataApiLog.Property.ExceptionMessage.ToString(), Value("ErrorMessage"));
        // A RefId of "0" is skipped. A non-numeric RefId, date or StatusCode makes Convert throw
        // rather than being ignored.
        if (Value("RefId") != "" && Value("RefId") != "0") exp &= Exp.Eq(DataApiLog.Property.RefId.ToString(), Convert.ToInt64(Value("RefId")));
        // Both bounds are inclusive. A date-only ToDate converts to midnight, so later rows from
        // that day are left out.
        if (Value("FromDate") != "") exp &= Exp.Ge("createddate", Convert.ToDateTime(Value("FromDate")));
        if (Value("ToDate") != "") exp &= Exp.Le("createddate", Convert.ToDateTime(Value("ToDate")));
        if (Value("StatusCode") != "") exp &= Exp.Eq(DataApiLog.Property.StatusCode.ToString(), Convert.ToInt32(Value("StatusCode")));
        srequest.Filter(exp);
        // Only the table name is given, so the call sets no column list and no paging.
        var list = await _nsRepository.GetListAsync(srequest, new GetOptions() { TableName = new DataApiLog().__TableName });
        return ActionResponse<string>.CreateSuccessResponse("Success", list.Data);
    }
}
