/*
 * Substitutes custom filter placeholders of the form {{name}} in a report query with SQL fragments
 * built from query-builder rule JSON, and exposes the report's dynamic-filter API endpoints.
 * getCustomFiltersAsync and GetCustomFiltersQueryAsync loop over the filters and call
 * GetCustomFilterAsync for each one. That method walks the filter's rules, matches each rule value
 * to a dynamic filter by parameter name, and calls GetCustomFilterParametersAsync to append a
 * clause and its parameters. The expression string and parameter list are passed down and handed
 * back in each result, and callers reassign them before the next step. Stored-procedure data lists
 * get comma-separated @names instead of WHERE clauses, and GetCustomFilterExpression supplies the
 * joining keyword for the other data list types.
 */
using System;
using Ellano.Platform.DataSources.Enums;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using XB = Ellano.Platform;
using Ellano.Data.Sql;
using Ellano.Platform.Forms.Managers;
using XF = Ellano.Platform.Forms;
using Ellano.Platform.Analytics.Infos;
using Ellano.Core.Helpers;
using Ellano.Data.Enums;
using Ellano.Platform.Analytics.Requests;
using Ellano.Data;
using System.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Analytics.Helpers;
using Ellano.Platform.Forms.Infos;
using Newtonsoft.Json.Linq;
using Ellano.Platform.DataSources.Managers;
using AG = Ellano.Core.Helpers.AutoComplete;
using Ellano.Platform.Data;
using Ellano.Core;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Common.Infos;
using ReportViewer = Ellano.Platform.Analytics.Requests.ReportViewer;
using Report = Ellano.Platform.Analytics.Infos.Report;
using DataList = Ellano.Platform.DataSources.Infos.DataList;

namespace Ellano.Platform.Analytics.Managers
{
    internal partial class ReportManager: BaseManager, IReportManager
    {
        #region GetCustomFiltersAsync
        /// <summary>
        /// Returns the rewritten query and the parameter list inside a CustomFilters result, or the
        /// first error met. When CustomFilters is null or empty, the result is a fresh
        /// CustomFilters holding the unchanged query and the parameters that were passed in.
        /// </summary>
        private async Task<SelectResponse<CustomFilters>> getCustomFiltersAsync(SelectRequest srequest, long ReportId, List<DynamicFilters> dynamicFilters, string CustomFilters, string ReportQuery, List<Parameter> parameters, int DataListTypeId)
        {
            CustomFilters CustFil = new CustomFilters();
            if (!string.IsNullOrEmpty(CustomFilters))
            {
                // ChangeType to object and ToString give back the same text, which is then
                // deserialized as a list of filter definitions.
                string customFilterObj = Convert.ChangeType(CustomFilters, typeof(object)).ToString();
                List<CustomFilters> customFilters = JsonHelper.DeserializeJson<List<CustomFilters>>(customFilterObj);
                if (customFilters.Count > 0)
                {
                    foreach (CustomFilters cf in customFilters)
                    {
                        // Placeholders are matched with the lowercased filter name, so report
                        // queries must write them in lowercase. For example, FilterName "Region"
                        // replaces only "{{region}}", never "{{Region}}".
                        string FilterName = cf.FilterName.ToLower();
                        string expressionFilterObj = Convert.ChangeType(cf.Expression, typeof(object)).ToString();
                        QueryBuilderRule Expression = JsonHelper.DeserializeJson<QueryBuilderRule>(expressionFilterObj);
                        // Every filter starts from an empty expression, so clauses built for one
                        // filter never appear in another filter's placeholder.
                        string Exp = "";
                        SelectResponse<CustomFilters> CustFillResult = await GetCustomFilterAsync(srequest, Expression, dynamicFilters, cf, ReportId, Exp, parameters, DataListTypeId);
                        if (CustFillResult.Status == ResponseStatus.Error)
                        {
                            return new SelectResponse<CustomFilters>()
                            {
                                Result = null,
                                Message = CustFillResult.Message,
                                Status = CustFillResult.Status,
                            };
                        }
                        // CustFil is replaced on every pass, so after the loop it holds the last
                        // filter's result; its ReportQuery and Parameters are overwritten below
                        // before it is returned.
                        CustFil = CustFillResult.Result;
					    // For stored procedures the placeholder stands for an argument list. A
					    // filter without auto data and without an expression becomes "null".
					    // Otherwise the placeholder gets the @names with trailing commas trimmed,
					    // e.g. "@a,@b," becomes "@a,@b". An auto-data filter with an empty
					    // expression becomes an empty string.
					    if (DataListTypeId == (int)DataListType.StoreProcedure)
					    {
                            if (!cf.IsAutoData && string.IsNullOrEmpty(CustFil.Expression))
                                ReportQuery = ReportQuery.Replace("{{" + FilterName + "}}", "null");
                            else
                                ReportQuery = ReportQuery.Replace("{{" + FilterName + "}}", CustFil.Expression.TrimEnd(','));
					    }
					    else
					    {
                            // For other data lists the placeholder takes the clause text, or is
                            // removed when no rule produced one, which leaves the query unfiltered
                            // at that spot.
                            if (!string.IsNullOrEmpty(CustFil.Expression))
						    {
							    ReportQuery = ReportQuery.Replace("{{" + FilterName + "}}", CustFil.Expression);
						    }
						    else
						    {
							    ReportQuery = ReportQuery.Replace("{{" + FilterName + "}}", "");
						    }
					    }
                    }
                }
            }
            CustFil.ReportQuery = ReportQuery;
            CustFil.Parameters = parameters;
            return new SelectResponse<CustomFilters>()
            {
                Result = CustFil,
                Status = ResponseStatus.Success,

            };
        }
        #endregion
        #region GetCustomFilterAsync
        /// <summary>
        /// Builds one filter's expression from its rule group and returns it with the current
        /// parameter list. When dynamic filters are supplied, a rule whose value matches no
        /// ParameterName adds nothing. When none are supplied, stored-procedure lists skip every
        /// rule, and other lists append "field operator null" for filters without auto data.
        /// </summary>
        private async Task<SelectResponse<CustomFilters>> GetCustomFilterAsync(SelectRequest srequest, QueryBuilderRule Expression, List<DynamicFilters> dynamicFilters, CustomFilters CustomFilter, long ReportId, string Exp, List<Parameter> parameters, int DataListTypeId)
        {
            if (Expression.Rules.Count > 0)
            {
                foreach (QueryBuilderRule rule in Expression.Rules)
                {
                    ExpOp expOp = ExpOp.Equal;
                    // The rule's operator text must match an ExpOp member name for the parse to
                    // succeed; the parsed value picks the SQL operator text below.
                    Enum.TryParse<ExpOp>(rule.Operator, out expOp);
                    string Operator = GetOperatorExp(expOp);
                    if (dynamicFilters != null && dynamicFilters.Count > 0)
                    {
                        string ruleValue = rule.Value.ToString().Trim();
                        // Rule values are trimmed before comparison, but parameter names are not,
                        // so " region " matches "region" and "region " does not. Only the first
                        // match is used.
                        List<DynamicFilters> DynFill = dynamicFilters.FindAll(d => d.ParameterName.ToString() == ruleValue);
                        if (DynFill.Count > 0)
                        {
                            // Marks the matched dynamic filter in the caller's list, so the flag
                            // persists on that shared object after this call.
                            DynFill[0].IsCustomFilter = true;
                            SelectResponse<CustomFilters> Fil = await GetCustomFilterParametersAsync(srequest, rule, DynFill[0], CustomFilter, ReportId, Expression.Condition, Operator, Exp, parameters, DataListTypeId);
                            if (Fil.Status == ResponseStatus.Error)
                            {
                                return new SelectResponse<CustomFilters>()
                                {
                                    Result = null,
                                    Message = Fil.Message,
                                    Status = Fil.Status,
                                };
                            }
                            // The grown expression and parameter list are carried forward so the
                            // next rule appends to them.
                            Exp = Fil.Result.Expression;
                            parameters = Fil.Result.Parameters;

                        }
                    }
                    else
                    {
					    if (DataListTypeId == (int)DataListType.StoreProcedure)
					    {
						    continue;
					    }
					    else
					    {
                            if (!CustomFilter.IsAutoData)
                            {
                                GetCustomFilterExpression(Expression.Condition, CustomFilter.IsWhere, ref Exp);
                                // Trace with Condition "AND", IsWhere false, and rules on fields A
                                // then B with "=". The first rule gives " where " and then " where
                                // A = null". The second gives " where  A = null AND B = null".
                                Exp = Exp + " " + rule.Field + " " + Operator + " " + "null";
                            }
					    }
                    }
                }
            }
            CustomFilters CustFil = new CustomFilters();
            CustFil.Expression = Exp;
            CustFil.Parameters = parameters;
            return new SelectResponse<CustomFilters>()
            {
                Result = CustFil,
                Status = ResponseStatus.Success,
            };
        }
        #endregion
        #region GetCustomFilterParametersAsync
        /// <summary>
        /// Appends one rule's clause to Exp. The joining keyword is added up front for
        /// non-stored-procedure lists, even if the rule contributes nothing afterwards. When the
        /// dynamic filter's ExpOp is In, NotIn or one of the C-suffixed comparisons, the body is
        /// skipped and Exp comes back with only that keyword added. An empty rule value also adds
        /// nothing beyond the keyword.
        /// </summary>
        private async Task<SelectResponse<CustomFilters>> GetCustomFilterParametersAsync(SelectRequest srequest, QueryBuilderRule rule, DynamicFilters dynamicFilter, CustomFilters CustomFilter, long ReportId, string Condition, string Operator, string Exp, List<Parameter> parameters, int DataListTypeId)
        {
			if (DataListTypeId != (int)DataListType.StoreProcedure)
			{
                GetCustomFilterExpression(Condition, CustomFilter.IsWhere, ref Exp);
            }

            if (dynamicFilter.ExpOp != (int)ExpOp.In && dynamicFilter.ExpOp != (int)ExpOp.NotIn && dynamicFilter.ExpOp != (int)ExpOp.LessThanC
                && dynamicFilter.ExpOp != (int)ExpOp.LessThanOrEqualC && dynamicFilter.ExpOp != (int)ExpOp.GreaterThanC
                && dynamicFilter.ExpOp != (int)ExpOp.GreaterThanOrEqualC && dynamicFilter.ExpOp != (int)ExpOp.LessThanC
                && dynamicFilter.ExpOp != (int)ExpOp.GreaterThanOrEqualC)
            {
                string ruleValue = rule.Value.ToString();
                if (!string.IsNullOrEmpty(ruleValue))
                {
                    if (ruleValue.Contains("_identity"))
                    {
                        
                        // Values containing "_identity" are resolved by GetIdentityFilterValue; a
                        // null result adds no clause or argument.
                        object Value = GetIdentityFilterValue(srequest, ruleValue);
                        if (Value != null)
                        {
						    if (DataListTypeId == (int)DataListType.StoreProcedure)
						    {
                                if (!string.IsNullOrEmpty(Exp))
                                    Exp += ",";
                                // Stored-procedure arguments are comma-joined, so "@a" followed by
                                // rule value "b" becomes "@a,@b".
                                Exp += "@" + ruleValue;
                            }
						    else
						    {
                                // The resolved identity value is written into the SQL text through
                                // its ToString, rather than as a parameter.
                                Exp = Exp + " " + rule.Field + " " + Operator + " " + Value.ToString();
						    }
                        }
                    }
                    else
                    {
                        // With IsRuleValue, the clause references @ruleValue, and
                        // GetParametersAsync supplies the parameter list that replaces the current
                        // one.
                        if (CustomFilter.IsRuleValue)
                        {

						    if (DataListTypeId == (int)DataListType.StoreProcedure)
						    {
                                if (!string.IsNullOrEmpty(Exp))
                                    Exp += ",";
                                Exp += "@" + ruleValue;

                            }
						    else
						    {
                                Exp = Exp + " " + rule.Field + " " + Operator + " " + "@" + ruleValue;
						    }
                            SelectResponse<FilterExpression> FilExp = await GetParametersAsync(srequest, dynamicFilter, ReportId, true, 0, parameters);
                            if (FilExp.Status == ResponseStatus.Error)
                            {
                                return new SelectResponse<CustomFilters>()
                                {
                                    Result = null,
                                    Message = FilExp.Message,
                                    Status = FilExp.Status,
                                };
                            }
                            parameters = FilExp.Result.Parameters;
                        }
                        else if (dynamicFilter.ParameterValues.Count > 0)
                        {
                            // Multi-value case: each entry in ParameterValues gets its own
                            // parameter, and the single @ruleValue reference is swapped for the
                            // list of their names.
                            Exp = Exp + " " + rule.Field + " " + Operator + " " + "@" + ruleValue;
                            string ParamNames = "";
                            for (int p = 0; p < dynamicFilter.ParameterValues.Count; p++)
                            {
                                Random r = new Random();
                                int x = r.Next(0, 1000000);
                                String randomname = x.ToString("000000");
                                // Names take the form ruleValue_NNNNNN, with a random number
                                // padded to six digits. For "region" with values "3" and "7" this
                                // gives, for example, @region_004211 and @region_918000, and the
                                // clause becomes "X = @region_004211,@region_918000".
                                randomname = ruleValue + "_" + randomname;

                                long _val = 0;
                                // Each value is parsed as a long, and text that does not parse
                                // becomes 0.
                                long.TryParse(dynamicFilter.ParameterValues[p].ToString(), out _val);

                                parameters.Add(new Parameter("@" + randomname, _val));
                                ParamNames = ParamNames + "@" + randomname + ",";
                            }
                            // Replace acts on the whole accumulated Exp, so every "@ruleValue"
                            // occurrence in it is replaced, not just the one appended above.
                            Exp = Exp.Replace("@" + ruleValue, ParamNames.Trim(','));
                        }
                        else
                        {
                            Exp = Exp + " " + rule.Field + " " + Operator + " " + "@" + ruleValue;
                            SelectResponse<FilterExpression> parmsRes = await GetParametersAsync(srequest, dynamicFilter, ReportId, true, 0, parameters);
                            if (parmsRes.Status == ResponseStatus.Error)
                            {
                                return new SelectResponse<CustomFilters>()
                                {
                                    Result = null,
                                    Message = parmsRes.Message,
                                    Status = parmsRes.Status,
                                };
                            }
                            // The returned parameters are adopted only when the result carries a
                            // non-null Expression; otherwise the existing list is kept.
                            if (parmsRes != null && parmsRes.Result.Expression != null)
                            {
                                parameters = parmsRes.Result.Parameters;
                            }
                        }
                    }
                }
            }
            CustomFilters CustFil = new CustomFilters();
            CustFil.Expression = Exp;
            CustFil.Parameters = parameters;
            return new SelectResponse<CustomFilters>()
            {
                Result = CustFil,
                Status = ResponseStatus.Success,

            };
        }
        #endregion
        #region  GetCustomFilterExpression
        /// <summary>
        /// Supplies the text that goes before a new clause. A non-empty Exp gets the Condition
        /// appended. An empty Exp starts with " where " when IsWhere is false, or with the bare
        /// Condition when it is true, for queries that already contain a WHERE. For example, with
        /// Exp empty, IsWhere true and Condition "AND", Exp becomes "AND".
        /// </summary>
        private void GetCustomFilterExpression(string Condition, bool IsWhere, ref string Exp)
        {
			if (!string.IsNullOrEmpty(Exp))
			{
                Exp = Exp + " " + Condition;
			}
			else
			{
                if (!IsWhere)
                    Exp = " where ";
                else
                    Exp = Condition;
            }
        }
        #endregion
        #region GetOperatorExp
        /// <summary>
        /// Maps an ExpOp to the operator text placed in the clause; any value not listed keeps the
        /// "=" default. The In, NotIn and C-suffixed members map to tokens that end in "C".
        /// </summary>
        private string GetOperatorExp(ExpOp OperatorName)
        {
            string Operator = "=";
            switch (OperatorName)
            {
                case ExpOp.Equal:
                    Operator = "=";
                    break;
                case ExpOp.NotEqual:
                    Operator = "!=";
                    break;
                case ExpOp.LessThan:
                    Operator = "<";
                    break;
                case ExpOp.LessThanOrEqual:
                    Operator = "<=";
                    break;
                case ExpOp.GreaterThan:
                    Operator = ">";
                    break;
                case ExpOp.GreaterThanOrEqual:
                    Operator = ">=";
                    break;
                case ExpOp.In:
                    Operator = "=C";
                    break;
                case ExpOp.NotIn:
                    Operator = "!=C";
                    break;
                case ExpOp.LessThanC:
                    Operator = "<C";
                    break;
                case ExpOp.LessThanOrEqualC:
                    Operator = "<=C";
                    break;
                case ExpOp.GreaterThanC:
                    Operator = ">C";
                    break;
                case ExpOp.GreaterThanOrEqualC:
                    Operator = ">=C";
                    break;
            }
            return Operator;
        }
        #endregion
        #region GetCustomFiltersQueryAsync
        /// <summary>
        /// Does the same placeholder substitution as getCustomFiltersAsync, but on filters that are
        /// already deserialized, using the viewer's filters and report id. It starts from a new,
        /// empty parameter list and returns the query and parameters as a tuple. An empty filter
        /// list returns the report query unchanged.
        /// </summary>
        private async Task<SelectResponse<Tuple<string, List<Parameter>>>> GetCustomFiltersQueryAsync(SelectRequest srequest, ReportViewer rvObj, Report info,  List<CustomFilters> customFilters)
        {
            var reportQuery = info.ReportQuery;
            var parameters = new List<Parameter>();
            foreach (CustomFilters cf in customFilters)
            {
                string FilterName = cf.FilterName.ToLower();
                string expressionFilterObj = Convert.ChangeType(cf.Expression, typeof(object)).ToString();
                QueryBuilderRule Expression = JsonHelper.DeserializeJson<QueryBuilderRule>(expressionFilterObj);
                string Exp = "";
                SelectResponse<CustomFilters> CustFillResult = await GetCustomFilterAsync(srequest, Expression, rvObj.Filter, cf, rvObj.ReportId, Exp, parameters, info.DataListTypeId);
                if (CustFillResult.Status == ResponseStatus.Error)
                {
                    return new SelectResponse<Tuple<string, List<Parameter>>>()
                    {
                        Result = null,
                        Message = CustFillResult.Message,
                        Status = CustFillResult.Status,
                    };
                }
                CustomFilters CustFil = CustFillResult.Result;
                
                // A data list type id of 4 follows the same placeholder rules as the
                // stored-procedure branch in getCustomFiltersAsync: "null" for an empty expression
                // on a filter without auto data, and otherwise the expression with trailing commas
                // trimmed.
                if (info.DataListTypeId == 4)
                {
                    if (!cf.IsAutoData && string.IsNullOrEmpty(CustFil.Expression))
                        reportQuery = reportQuery.Replace("{{" + FilterName + "}}", "null");
                    else
                        reportQuery = reportQuery.Replace("{{" + FilterName + "}}", CustFil.Expression.TrimEnd(','));
                }
                else
                {
                    if (!string.IsNullOrEmpty(CustFil.Expression))
                    {
                        reportQuery = reportQuery.Replace("{{" + FilterName + "}}", CustFil.Expression);
                    }
                    else
                    {
                        reportQuery = reportQuery.Replace("{{" + FilterName + "}}", string.Empty);
                    }
                }
            }
            return SelectResponse<Tuple<string, List<Parameter>>>.CreateSuccessResponse("Query updated to custom filters", new Tuple<string, List<Parameter>>(reportQuery, parameters));
        }

        #endregion
        #region getdynamicfilters
        [SelectMethod(ApiName = "get dynamicfilters", ParamName1 = "reportid", AppName = "platform", Description = "Get dynamicfilter",
         UniqueName = "ellano_analytics_reports_getdynamicfilters",
         MethodName = "dynamicfilters", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<SelectResponse<List<Infos.DynamicFilter>>> GetDynamicFiltersApiAsync(SelectRequest request, long reportid)
        {
            // Thin API wrapper whose attribute registers it under the listed unique name with
            // reportid as its only parameter.
            return await GetDynamicFiltersAsync(request, reportid);
        }
        #endregion
        #region getdynamicfilterdata
        [ActionMethod(ApiName = "get dynamicfilter data", AppName = "platform", Description = "Get dynamicfilterdata",
         UniqueName = "ellano_analytics_reports_getdynamicfilterdata",
         MethodName = "getdynamicfilterdata", ModuleName = "analytics", PackageName = "ellano")]
        public async Task<dynamic> GetDynamicFilterDataAsync(ActionRequest request, Requests.DynamicFilter dynamicFilter)
        {
            // The action request is converted so the select-based overload can serve it.
            SelectRequest srequest = SelectRequest.FromRequest(request);
            return await GetDynamicFilterDataAsync(srequest, dynamicFilter);
        }
        #endregion
        #region getdynamicfilterautocomplete
        [SelectMethod(ApiName = "get dynamicfilter AutoComplete", AppName = "platform", Description = "get dynamicfilter AutoComplete",
         UniqueName = "ellano_analytics_reports_getdynamicfilterAutoComplete",
         MethodName = "dynamicfilterautocomplete", ModuleName = "analytics", PackageName = "ellano", ParamName1 = "reportid",
         ParamName2 = "isfilterablecolumn", ParamName3 = "term", ParamName4 = "authtoken")]
        public async Task<SelectResponse<List<AG.Option>>> GetDynamicFiltersAutoCompleteAsync(SelectRequest srequest, long ReportId, string IsFilterableColumn, string term, string authtoken)
        {
            // Paging is set on the request before it is passed to the filter and data list lookups
            // and to the data query.
            srequest.SetPaging(0, 10);
            SelectResponse<Infos.DynamicFilter> cfinfo = await GetDynamicFilterAsync(srequest, ReportId, IsFilterableColumn);
			// A missing filter keeps Success status and has its own message, which keeps it apart
			// from a lookup error.
			if (cfinfo.Result == null && cfinfo.Status == ResponseStatus.Success)
			{
                return new SelectResponse<List<AG.Option>>()
                {
                    Result = null,
                    Message = "No dynamic filters found",
                    Status = cfinfo.Status
                };
            }
			if (cfinfo.Status == ResponseStatus.Error)
			{
                return new SelectResponse<List<AG.Option>>()
                {
                    Message = cfinfo.Message,
                    Status = cfinfo.Status
                };
            }

            // Needs the filter's DatalistId, so this lookup can run only after the filter was
            // found.
            SelectResponse<DataList> datalistinfo = await _datalistManager.GetDataListAsync(srequest, cfinfo.Result.DatalistId);
			if (datalistinfo.Result == null && datalistinfo.Status == ResponseStatus.Success)
			{
                return new SelectResponse<List<AG.Option>>()
                {
                    Result = null,
                    Message = "No datalist found",
                    Status = datalistinfo.Status
                };
            }
			if (datalistinfo.Status == ResponseStatus.Error)
			{
                return new SelectResponse<List<AG.Option>>()
                {
                    Message = datalistinfo.Message,
                    Status = datalistinfo.Status
                };
            }
            // Selects distinct value and text column pairs from the data list's query. The column
            // order matters, because rows are read by position below, with index 0 as the id and
            // index 1 as the text.
            var query = new Select().FromQuery(datalistinfo.Result.QueryString).Columns(cfinfo.Result.ValueColumn, cfinfo.Result.TextColumn).Distinct();
            DataTable data = await GetDataTableAsync(srequest, query);
            List<AG.Option> options = new List<AG.Option>();
            if (data != null)
            {
                List<AutoCompleteProperty> model = new List<AutoCompleteProperty>();
                for (int i = 0; i < data.Rows.Count; i++)
                {
                    DataRow dr = data.Rows[i];
                    AutoCompleteProperty autocompletes = new AutoCompleteProperty()
                    {
                        AutoCompleteIdColumn = dr[0].ToString(),
                        AutoCompleteTextColumn = dr[1].ToString()
                    };
                    model.Add(autocompletes);
                }
                if (data.Rows.Count > 0)
                    options = model.Select(row => new AG.Option(row.AutoCompleteTextColumn, row.AutoCompleteTextColumn, row.AutoCompleteIdColumn)).ToList();
                else
                {
                    // An empty result gives a single "No item found" option rather than an empty
                    // list.
                    options.Add(new AG.Option("No item found", "", ""));
                }
            }
            else
            {
                // A null table is reported as an Error with "No Data", unlike the empty-table case
                // above.
                return new SelectResponse<List<AG.Option>>()
                {
                    Result = null,
                    Message = "No Data",
                    Status = ResponseStatus.Error
                };
            }

            // Status is not set here, so it keeps whatever default SelectResponse gives it.
            return new SelectResponse<List<AG.Option>>()
            {
                Result = options
            };

        }
        #endregion
        #region savedynamicfilter
        [ActionMethod(ApiName = "save dynamic filter", AppName = "platform", Description = "for saving dynamicfilter",
            UniqueName = "ellano_navigation_reports_savedynamicfilter",
           MethodName = "savedynamicfilter", ModuleName = "analytics", PackageName = "ellano", HasIdValue = true)]
        public async Task<ActionResponse<List<Infos.DynamicFilter>>> SaveDynamicFilterApiAsync(ActionRequest request, long ReportId, List<Requests.DynamicFilter> obj, bool isReportImport = true)
        {
            return await SaveDynamicFilterAsync(request, ReportId, obj, isReportImport);
        }
        #endregion
        #region DeleteDynamicFilterAsync
        [ActionMethod(ApiName = "delete dynamicfilter", ParamName1 = "reportid", AppName = "platform", Description = "delete dynamicfilter",
         UniqueName = "ellano_analytics_reports_deletedynamicfilters",
         MethodName = "deletedynamicfilter", ModuleName = "analytics", PackageName = "ellano")]

        public async Task<ActionResponse<Infos.DynamicFilter>> DeleteDynamicFilterApiAsync(ActionRequest request, long Id)
        {
            // Wrapper that passes the id straight to DeleteDynamicFilterAsync and returns its
            // response as is.
            return await DeleteDynamicFilterAsync(request, Id);
        }
        #endregion
    }

}
