/*
 * Serves the report manager's common-filter operations: it reads filter columns by portlet, filter
 * id or widget, builds cascading tree levels and autocomplete options from a data list's query,
 * and deletes filters together with their columns. Most lookups take the caller's SelectRequest,
 * AND equality conditions onto its current filter, write the filter back and pass the request to
 * GetListAsync or GetSingleAsync, so the request object is changed and keeps those conditions
 * afterwards. The data-producing methods load a data list through _datalistManager, wrap its
 * QueryString in a Select that projects the filter's configured columns, and run it through
 * GetJsonAsync or GetDataTableAsync. Failed nested lookups are turned into error responses with
 * codes such as "404" or "444", or with the nested response's own code.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Linq.Expressions;
using System.Web;
using System.Threading.Tasks;

using Ellano.Core;
using Ellano.Data;
using I = Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Platform.Objects;
using Ellano.Platform.Data;
using Ellano.Platform.Entities;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Analytics.Entities;
using Ellano.Platform.Communications.Entities;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Managers;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Forms.Infos;
using Ellano.Data.Enums;
using CommonFilter = Ellano.Platform.Analytics.Infos.CommonFilter;
using CommonFilterColumn = Ellano.Platform.Analytics.Infos.CommonFilterColumn;

namespace Ellano.Platform.Analytics.Managers
{
    internal partial class ReportManager : BaseManager, IReportManager
    {
        /// <summary>
        /// Select endpoint for a portlet id; the subquery on the common filters table is built in
        /// GetCommonFilterColumnsAsync.
        /// </summary>
        [SelectMethod(ApiName = "get commonfiltercolumns", ParamName1 = "portletid", AppName = "platform", Description = "Get commonfiltercolumns", UniqueName = "ellano_analytics_reports_getcommonfiltercolumns", MethodName = "commonfiltercolumns", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<SelectResponse<List<CommonFilterColumn>>> GetCommonFilterColumnsApiAsync(SelectRequest request, Int64 PortletId)
        {
            return await  GetCommonFilterColumnsAsync(request, PortletId);
        }

        /// <summary>
        /// Public endpoint over the private GetCommonFilterColumnsByIdAsync, which adds the
        /// CommonFilterId condition to the request.
        /// </summary>
        [SelectMethod(ApiName = "get commonfiltercolumnsbycommonfilterid", ParamName1 = "commonfilterid", AppName = "platform", Description = "Get commonfiltercolumnsbycommonfilterid", UniqueName = "ellano_analytics_reports_getcommonfiltercolumnsbycommonfilterid", MethodName = "commonfiltercolumnsbycommonfilterid", ModuleName = "analytics", PackageName = "ellano")]
       public async Task<SelectResponse<List<CommonFilterColumn>>> GetCommonFilterColumnsByIdApiAsync(SelectRequest request, Int64 CommonFilterId)
        {
            return await GetCommonFilterColumnsByIdAsync(request, CommonFilterId);
        } 
        
        [SelectMethod(ApiName = "get commonfiltercolumnsbywidgetid", ParamName1 = "widgetid", AppName = "platform", Description = "Get commonfiltercolumnsbywidgetid", UniqueName = "ellano_analytics_reports_getcommonfiltercolumnsbywidgetid", MethodName = "commonfiltercolumnsbywidgetid", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<SelectResponse<List<CommonFilterColumn>>> GetCommonFilterColumnsByWidgetIdAsync(SelectRequest request, Int64 WidgetId)
        {
            // The caller's existing filter is read first and the widget condition is ANDed onto
            // it, so the conditions the client sent still apply.
            var exp = request.Filter();
            exp &= I.Exp.Eq(CommonFilterColumn.Property.WidgetId.ToString(), WidgetId);
            request.Filter(exp);

            return await GetListAsync<CommonFilterColumn>(request);
        }

        /// <summary>
        /// Builds one level of a cascading filter tree from the data list's query. Only the two
        /// cascading control types are handled; any other ControlTypeId falls through to the
        /// "Invalid common filter control type" error at the end.
        /// </summary>
        [ActionMethod(ApiName = "get commonfiltertreedata", AppName = "platform", Description = "Get commonfiltertreedata", UniqueName = "ellano_analytics_reports_getcommonfiltertreedatagetcommonfiltertreedata", MethodName = "getcommonfiltertreedata", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<SelectResponse<dynamic>> GetCommonFilterTreeDataAsync(ActionRequest request, Requests.CommonFilter commonFilter)
        {
            // The action request is turned into a select request so that filter, sort and limit
            // can be set on it; exp starts as that request's current filter and collects every
            // condition added below.
            var srequest = SelectRequest.FromRequest(request);
            var exp = srequest.Filter();

            var datalistinfo = await _datalistManager.GetDataListAsync(srequest, commonFilter.DataListId);

            // A missing data list with a non-None status is returned as is, with the whole data
            // list response placed in Result and its message and status copied.
            if (datalistinfo.Result == null && datalistinfo.Status != ResponseStatus.None)
            {
                SelectResponse<dynamic> resp = new SelectResponse<dynamic>();
                resp.Result = datalistinfo;
                resp.Message = datalistinfo.Message;
                resp.Status = datalistinfo.Status;
                return resp;
            }
           
            // Cascading and Cascading2 follow exactly the same path.
            if (commonFilter.ControlTypeId == (long)CommonFilter.ControlType.Cascading || commonFilter.ControlTypeId == (long)CommonFilter.ControlType.Cascading2)
            {
                // All four configured columns must exist in the data list. IsDataListColumnAsync
                // accepts an empty name, so a column left unset does not fail this check.
                foreach (var columnName in new[] { commonFilter.ValueColumn, commonFilter.TextColumn, commonFilter.ParentColumn, commonFilter.ChildColumn })
                {
                    if (!await IsDataListColumnAsync(request, datalistinfo.Result.DataListId, columnName))
                        return SelectResponse<dynamic>.CreateErrorResponse("404", "Datalist column details not found");
                }

                Select select = new Select();

                // The literal text "null" counts as no cascading value, just like a null or empty
                // string.
                if (commonFilter.CasCadingValue != "null" && !string.IsNullOrEmpty(commonFilter.CasCadingValue))
                {
                    // ApplyFor is added to the projection in this branch because the cascading
                    // value is matched against that column.
                    select = new Select().FromQuery(datalistinfo.Result.QueryString)
                                .Columns(commonFilter.ValueColumn, commonFilter.TextColumn, commonFilter.ParentColumn, commonFilter.ChildColumn, commonFilter.ApplyFor).Distinct();

                    List<Parameter> Parameters = new List<Parameter>();
                    // The ApplyFor column's metadata supplies the DataTypeId that
                    // GetParametersAsync needs to build a typed parameter.
                    var datalistColInfo = await _datalistManager.GetDataListColumnAsync(srequest, datalistinfo.Result.DataListId, commonFilter.ApplyFor);

                    if (datalistColInfo.Result == null && datalistColInfo.Status == ResponseStatus.None)
                        return SelectResponse<dynamic>.CreateErrorResponse("404", "Datalist column details not found");

                    if (datalistColInfo.Status == ResponseStatus.Error)
                        return SelectResponse<dynamic>.CreateErrorResponse(datalistColInfo.Code, datalistColInfo.Message);

                    // Describes an equality filter of ApplyFor against the cascading value;
                    // GetParametersAsync turns it into an expression, and a failure there ends the
                    // call with its message.
                    DynamicFilters Fil = new DynamicFilters();
                    Fil.ParameterName = commonFilter.ApplyFor;
                    Fil.ParameterValue = commonFilter.CasCadingValue;
                    Fil.ExpOp = (int)Ellano.Data.Expressions.Exp.Op.Eq;
                    Fil.FontCaseTypeId = 1;
                    var FilExp = await GetParametersAsync(srequest, Fil, 0L, false, datalistColInfo.Result.DataTypeId, Parameters);

                    if (FilExp.Status == ResponseStatus.Error)
                    {
                        var rc = new SelectResponse<dynamic>();
                        rc.Result = null;
                        rc.Message = FilExp.Message;
                        rc.Status = ResponseStatus.Error;

                        return rc;
                    }

                    // The cascading condition is ANDed onto the request filter before the parent
                    // condition below, so both apply together.
                    exp &= FilExp.Result.Expression;
                    srequest.Filter(exp);
                }
                else
                {
                    select = new Select().FromQuery(datalistinfo.Result.QueryString)
                                .Columns(commonFilter.ValueColumn, commonFilter.TextColumn, commonFilter.ParentColumn, commonFilter.ChildColumn).Distinct();
                }
                // Only the projection and the data list query are in this SQL text; the filter and
                // sort travel separately on srequest.
                string Sql = select.ToString();
                srequest.UnLimited(true);

                // Keeps only the rows whose parent column equals ParentValue, which yields the
                // children of one node. Example: ParentColumn "parentid" with ParentValue 5 asks
                // for the nodes under 5.
                exp &= I.Exp.Eq(commonFilter.ParentColumn, commonFilter.ParentValue);
                srequest.Filter(exp);

                SortList _sortlist = new SortList();
                // Nodes are ordered by their display text, ascending.
                Sort scol = new Sort(commonFilter.TextColumn, Ellano.Data.Enums.SortOrder.Ascending);
                _sortlist.Add(scol);
                srequest.SortBy(_sortlist);

                // The query is passed through the Query option, with no table name, default sort
                // or parameters, and an empty dictionary as the second argument.
                var parentdata = await GetJsonAsync(srequest, new Dictionary<long, string>(), new SelectOptions()
                {
                    __TableName = string.Empty,
                    DefaultSort = null,
                    Parameters = null,
                    Query = Sql,
                });

                // A null result and an empty Data string give the same "No data available" error.
                if (parentdata.Result == null)
                {
                    SelectResponse<dynamic> resp1 = new SelectResponse<dynamic>();
                    resp1.Result = null;
                    resp1.Message = "No data available";
                    resp1.Status = ResponseStatus.Error;

                    return resp1;
                }
                if (string.IsNullOrEmpty(parentdata.Result.Data))
                {
                    SelectResponse<dynamic> resp2 = new SelectResponse<dynamic>();
                    resp2.Result = null;
                    resp2.Message = "No data available";
                    resp2.Status = ResponseStatus.Error;

                    return resp2;
                }
                // The JSON rows, the data list query and the four column names go to
                // GetCommonFilterParentDataAsync, and its result, message and status are copied
                // onto a dynamic response.
                var CmnFilterResult = await GetCommonFilterParentDataAsync(srequest, parentdata, datalistinfo.Result.QueryString, commonFilter.ParentColumn, commonFilter.ChildColumn, commonFilter.TextColumn, commonFilter.ValueColumn);

                SelectResponse<dynamic> resp3 = new SelectResponse<dynamic>();
                resp3.Result = CmnFilterResult.Result;
                resp3.Message = CmnFilterResult.Message;
                resp3.Status = CmnFilterResult.Status;

                return resp3;
            }

            SelectResponse<dynamic> resp4 = new SelectResponse<dynamic>();
            resp4.Result = null;
            resp4.Message = "Invalid common filter control type";
            resp4.Status = ResponseStatus.Error;

            return resp4;
        }

        /// <summary>
        /// Deletes a single filter column. Ids of zero or less are rejected with code "444" before
        /// the repository is called.
        /// </summary>
        [ActionMethod(ApiName = "delete commonfiltercolumn", ParamName1 = "commonfiltercolumnid", AppName = "platform", Description = "delete commonfiltercolumn", UniqueName = "ellano_analytics_reports_deletecommonfiltercolumn", MethodName = "deletecommonfiltercolumn", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<ActionResponse<CommonFilterColumn>> DeleteCommonFilterColumnAsync(ActionRequest request, long Id)
        {
            if (Id > 0)
            {
                await _repository.DeleteAsync<CommonFilterColumnEntity>(request, Id);
                return ActionResponse<CommonFilterColumn>.CreateSuccessResponse("Common filter column deleted");
            }
            else
                return ActionResponse<CommonFilterColumn>.CreateErrorResponse("444", "Incorrect common filter column details to delete");
        }

        /// <summary>
        /// Converts the action request and hands the work to GetCommonFilterDataAsync; the result
        /// is returned as dynamic.
        /// </summary>
        [ActionMethod(ApiName = "get commonfiltercolumndata", AppName = "platform", Description = "Get commonfiltercolumndata", UniqueName = "ellano_analytics_reports_getcommonfiltercolumndata", MethodName = "commonfiltercolumndata", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<dynamic> GetCommonFilterAsync(ActionRequest request, Requests.CommonFilter commonFilter)
        {
            var srequest = SelectRequest.FromRequest(request);
            return await GetCommonFilterDataAsync(srequest, commonFilter);
        }
        
        /// <summary>
        /// Builds autocomplete options from the distinct value/text pairs in a data list,
        /// optionally narrowed by a search term.
        /// </summary>
        [SelectMethod(ApiName = "get commonfilters AutoComplete", AppName = "platform", Description = "get commonfilters AutoComplete", UniqueName = "ellano_analytics_reports_getcommonfiltersAutoComplete", MethodName = "commonfiltersautocomplete", ModuleName = "analytics", PackageName = "ellano", ParamName1 = "datalistid", ParamName2 = "textcolumn", ParamName3 = "term", ParamName4 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> GetCommonFiltersAutoCompleteAsync(SelectRequest srequest, long DataListId, string TextColumn, string term, string authtoken)
        {
            // exp holds the filter as it was before the lookup below. That lookup writes the
            // DatalistId and TextColumn conditions into srequest's filter, but not into this local
            // variable.
            var exp = srequest.Filter();
            // The common filter for this data list and text column supplies the value and text
            // column names used in the query.
            var cfinfo = await GetCommonFilterAsync(srequest, DataListId, TextColumn);

            if (cfinfo.Result == null && cfinfo.Status == ResponseStatus.None)
                return SelectResponse<List<Option>>.CreateErrorResponse("404", "No common filters found");

            if (cfinfo.Status == ResponseStatus.Error)
                return SelectResponse<List<Option>>.CreateErrorResponse(cfinfo.Code, cfinfo.Message);

            var datalistinfo = await _datalistManager.GetDataListAsync(srequest, DataListId);
            
            if (datalistinfo.Result == null && datalistinfo.Status == ResponseStatus.None)
                return SelectResponse<List<Option>>.CreateErrorResponse("404", "No datalist found");

            if (datalistinfo.Status == ResponseStatus.Error)
                return SelectResponse<List<Option>>.CreateErrorResponse(datalistinfo.Code, datalistinfo.Message);
            
            // With a term, exp is replaced rather than ANDed, so the query's Where clause holds
            // only the Like condition on the text column. Without a term it keeps the filter
            // captured at the start.
            if(!string.IsNullOrEmpty(term))
            {
                exp = I.Exp.Like(cfinfo.Result.TextColumn, term);
                srequest.Filter(exp);
            }

            // The value column is projected first and the text column second; the row loop relies
            // on this order through dr[0] and dr[1].
            var query = new Select().FromQuery(datalistinfo.Result.QueryString)
                                    .Columns(cfinfo.Result.ValueColumn, cfinfo.Result.TextColumn).Where(exp).Distinct();

            var data = await GetDataTableAsync(srequest, query, null);

            // A null table, missing rows or zero rows all return a "404" error instead of an empty
            // list.
            if (data == null || data.Rows == null || data.Rows.Count == 0)
                return SelectResponse<List<Option>>.CreateErrorResponse("404", "No data found");

            List<Option> options = new List<Option>();
            List<AutoCompleteProperty> model = new List<AutoCompleteProperty>();

            // Each row becomes an id/text pair. Example: the row ("12", "North") gives
            // AutoCompleteIdColumn "12" and AutoCompleteTextColumn "North".
            for (int i = 0; i < data.Rows.Count; i++)
            {
                DataRow dr = data.Rows[i];
                var autocompletes = new AutoCompleteProperty()
                {
                    AutoCompleteIdColumn = dr[0].ToString(),
                    AutoCompleteTextColumn = dr[1].ToString()
                };
                model.Add(autocompletes);
            }

            // Each Option receives the text in its first two arguments and the id in the third.
            if (data.Rows.Count > 0)
                options = model.Select(row => new Option(row.AutoCompleteTextColumn, row.AutoCompleteTextColumn, row.AutoCompleteIdColumn)).ToList();
            else
            {
                options.Add(new Option("No item found", "", ""));
            }

            return new SelectResponse<List<Option>>() { Result = options };
        }
        /// <summary>
        /// Deletes a common filter and all of its columns. Only an id of exactly zero is rejected
        /// here.
        /// </summary>
        [ActionMethod(ApiName = "delete commonfilter", ParamName1 = "commonfilterid", AppName = "platform", Description = "delete commonfilter", UniqueName = "ellano_analytics_reports_deletecommonfilter", MethodName = "deletecommonfilter", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<ActionResponse<CommonFilterColumn>> DeleteCommonFilterAsync(ActionRequest request, long Id)
        {
            if (Id == 0)
            {
                return ActionResponse<CommonFilterColumn>.CreateErrorResponse("404", "Invalid common filter details");
            }

            SelectRequest sreq = SelectRequest.FromRequest(request);            
            // The columns are read before the transaction begins, so an error at this point ends
            // the call before anything is deleted.
            var commonFilterResponse = await GetCommonFilterColumnsByIdAsync(sreq, Id);
            if(commonFilterResponse.Status == ResponseStatus.Error)
            {
                return ActionResponse<CommonFilterColumn>.CreateErrorResponse(commonFilterResponse.Code, commonFilterResponse.Errors);
            }
            // The column deletes and the filter delete run inside one transaction, and columns go
            // first. It is committed here only when this call started it locally; otherwise an
            // enclosing transaction stays in charge of the commit.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                // A null column list skips straight to deleting the filter row.
                if (commonFilterResponse.Result != null)
                {
                    var commonFilters = commonFilterResponse.Result;
                    for (int i = 0; i < commonFilters.Count; i++)
                    {
                        await _repository.DeleteAsync<CommonFilterColumnEntity>(request, commonFilters[i].CommonFilterColumnId);
                    }
                }
                
                await _repository.DeleteAsync<CommonFilterEntity>(request, Id);
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();

                return ActionResponse<CommonFilterColumn>.CreateSuccessResponse($"Common filter deleted sucessfully");
            }
        }   
       
        /// <summary>
        /// Selects the columns of every common filter on the portlet through an IN subquery.
        /// Example: PortletId 7 gives CommonFilterId IN (select commonfilterid from
        /// ellanoanalytics_commonfilters where PortletId = 7), ANDed onto the caller's filter.
        /// </summary>
        public async Task<SelectResponse<List<CommonFilterColumn>>> GetCommonFilterColumnsAsync(SelectRequest request, Int64 PortletId)
        {
            var exp = request.Filter();
            var cfexp = I.Exp.Eq(CommonFilter.Property.PortletId.ToString(), PortletId);

            var sql = new Select("ellanoanalytics_commonfilters").Columns("commonfilterid").Where(cfexp);

            exp &= I.Exp.In(CommonFilterColumn.Property.CommonFilterId.ToString(), sql);
            request.Filter(exp);
            return await GetListAsync<CommonFilterColumn>(request);
        }

        /// <summary>
        /// Lists the common filters of one portlet, added to whatever filter the request already
        /// carries.
        /// </summary>
        private async Task<SelectResponse<List<CommonFilter>>> GetCommonFiltersAsync(SelectRequest request, Int64 PortletId)
        {
            var exp = request.Filter();
            exp &= I.Exp.Eq(CommonFilter.Property.PortletId.ToString(), PortletId);

            request.Filter(exp);

            return await GetListAsync<CommonFilter>(request);
        }

        /// <summary>
        /// Both the group id and the portlet id must match, and both are ANDed onto the caller's
        /// filter.
        /// </summary>
        public async Task<SelectResponse<List<CommonFilter>>> GetCommonFiltersByGroupIdandPortletIdAsync(SelectRequest request, Int64 PortletGroupId, Int64 PortletId)
        {
            var exp = request.Filter();
            exp &= I.Exp.Eq(CommonFilter.Property.PortletGroupId.ToString(), PortletGroupId);
            exp &= I.Exp.Eq(CommonFilter.Property.PortletId.ToString(), PortletId);

            request.Filter(exp);

            return await GetListAsync<CommonFilter>(request);
        }
        /// <summary>
        /// Fetches a single filter by portlet and by exact name match through GetSingleAsync.
        /// </summary>
        private async Task<SelectResponse<CommonFilter>> GetCommonFilterByPotletIdandNameAsync(SelectRequest request, Int64 PortletId, string CommonFilterName)
        {
            var exp = request.Filter();
            exp &= I.Exp.Eq(CommonFilter.Property.PortletId.ToString(), PortletId);
            exp &= I.Exp.Eq(CommonFilter.Property.CommonFilterName.ToString(), CommonFilterName);

            request.Filter(exp);

            return await GetSingleAsync<CommonFilter>(request);
        }


        /// <summary>
        /// Fetches the single filter defined for a data list and text column. It is used by the
        /// autocomplete endpoint and leaves both conditions in the request's filter.
        /// </summary>
        private async Task<SelectResponse<CommonFilter>> GetCommonFilterAsync(SelectRequest request, long DataListId, string TextColumn)
        {
            var exp = request.Filter();
            exp &= I.Exp.Eq(CommonFilter.Property.DatalistId.ToString(), DataListId);
            exp &= I.Exp.Eq(CommonFilter.Property.TextColumn.ToString(), TextColumn);

            request.Filter(exp);

            return await GetSingleAsync<CommonFilter>(request);
        }

        /// <summary>
        /// The column name comes from CommonFilter's property enum but is applied to the
        /// CommonFilterColumn list, matching every column that belongs to the given filter.
        /// </summary>
        private async Task<SelectResponse<List<CommonFilterColumn>>> GetCommonFilterColumnsByIdAsync(SelectRequest request, long CommonFilterId)
        {
            var exp = request.Filter();
            exp &= I.Exp.Eq(CommonFilter.Property.CommonFilterId.ToString(), CommonFilterId);

            request.Filter(exp);

            return await GetListAsync<CommonFilterColumn>(request);
        }

        /// <summary>
        /// An empty or null name counts as valid. Otherwise the result is true only when the column
        /// lookup returned no error and a non-null result.
        /// </summary>
        private async Task<bool> IsDataListColumnAsync(ActionRequest request, long DataListId, string ColumnName)
        {
            if (string.IsNullOrEmpty(ColumnName))
                return true;

            var colInfo = await _datalistManager.GetDataListColumnAsync(SelectRequest.FromRequest(request), DataListId, ColumnName);
            return colInfo.Status != ResponseStatus.Error && colInfo.Result != null;
        }

        /// <summary>
        /// Fetches one filter column by portlet, widget and mapped column name, with all three
        /// conditions ANDed onto the request filter.
        /// </summary>
        private async Task<SelectResponse<CommonFilterColumn>> GetCommonFilterColumnAsync(SelectRequest request, long PortletId, Int64 WidgetId, string MappedColumn)
        {
            var exp = request.Filter();
            exp &= I.Exp.Eq(CommonFilterColumn.Property.PortletId.ToString(), PortletId);
            exp &= I.Exp.Eq(CommonFilterColumn.Property.WidgetId.ToString(), WidgetId);
            exp &= I.Exp.Eq(CommonFilterColumn.Property.MappedColumn.ToString(), MappedColumn);

            request.Filter(exp);

            return await GetSingleAsync<CommonFilterColumn>(request);
        }
    }
}
