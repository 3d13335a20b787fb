/*
 * Turns nested query-builder rules into filter expressions, previews the distinct values of a
 * report column, and updates a report's default viewers. _buildRulesExpAsync and
 * _buildRuleExpAsync recurse through rule groups until they reach single rules. GetRuleExpAsync
 * handles each single rule: it finds the column's data type, converts the value through GetRule,
 * maps the operator through GetOperator and builds the filter with GetExpressionFilter.
 * GetReportColumnDataAsync fills a data list's query with identity, date and custom-filter values
 * and runs it with the report's static filters. UpdateReportAsync saves the viewer ids and then
 * rebuilds and caches the report JSON.
 */
using System;
using Ellano.Security.Principal;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Core.Helpers;
using Ellano.Platform.Analytics.Entities;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Analytics.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.DataSources.Resources;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using Ellano.Platform.Analytics.Helpers;
using System.Text.Json;
using System.Data.Common;
using System.Text.Json.Serialization;
using Variables = Ellano.Platform.Analytics.Resources.Variables;
using Op = Ellano.Data.Expressions.Exp.Op;

namespace Ellano.Platform.Analytics.Managers
{
    internal partial class ReportManager
    {

        /// <summary>
        /// Folds every rule in the group into one expression, joining them with the group's AND or
        /// OR condition.
        /// </summary>
        private async Task<Exp> _buildRulesExpAsync(SelectRequest srequest, Ellano.Platform.Analytics.Requests.Report obj,
          List<QueryBuilderRule> qbRule, string Condition, bool EnableInsideWhere)
        {
            // The accumulator starts null, and each rule is merged into it with the Exp operators.
            Exp _exp = null;

            for (var qb = 0; qb < qbRule.Count; qb++)
            {
                var rule = qbRule[qb];

                // The condition is compared without regard to case. Any value other than AND or OR
                // adds no rule, so the method returns null.
                if (Condition.ToUpper() == "AND")
                    _exp &= await _buildRuleExpAsync(srequest, obj, rule, Condition, EnableInsideWhere);
                else if (Condition.ToUpper() == "OR")
                    _exp |= await _buildRuleExpAsync(srequest, obj, rule, Condition, EnableInsideWhere);

            }

            return _exp;
        }

        /// <summary>
        /// Handles one rule, which may be a leaf or a nested group. A leaf has neither a condition
        /// nor sub-rules.
        /// </summary>
        private async Task<Exp> _buildRuleExpAsync(SelectRequest srequest, Ellano.Platform.Analytics.Requests.Report obj, QueryBuilderRule qbRule,
         string Condition, bool EnableInsideWhere)
        {
            Exp _exp = null;

            // A leaf becomes a single column filter.
            if (qbRule.Condition == null && qbRule.Rules == null)
            {
                var ruleExp = await GetRuleExpAsync(srequest, obj, obj.ReportId, qbRule.Field, qbRule.Value, qbRule.Operator, EnableInsideWhere);

                // An error response has a null Result, so a rule whose column cannot be found is
                // dropped and does not fail the whole build.
                if (ruleExp.Result != null)
                    _exp = ruleExp.Result;

            }
            else if (String.IsNullOrEmpty(qbRule.Condition) || qbRule.Rules.Count == 1)
            {
                // A group with no condition, or with one sub-rule, is unwrapped to its first
                // sub-rule.
                _exp = await _buildRuleExpAsync(srequest, obj, qbRule.Rules[0], qbRule.Condition, EnableInsideWhere);
            }
            else if (!String.IsNullOrEmpty(qbRule.Condition) || qbRule.Rules.Count > 1)
            {

                // Any other group recurses with its own condition, so nesting depth follows the
                // rule tree.
                _exp = await _buildRulesExpAsync(srequest, obj, qbRule.Rules, qbRule.Condition, EnableInsideWhere);

            }

            return _exp;
        }

        /// <summary>
        /// Builds the filter for one column rule. A missing column gives an Error status. A null or
        /// empty value gives Success with a null Result.
        /// </summary>
        private async Task<SelectResponse<Exp>> GetRuleExpAsync(SelectRequest srequest, Ellano.Platform.Analytics.Requests.Report obj, long ReportId, string RuleField,
          object RuleValue, string RuleOperator, bool EnableInsideWhere)
        {
            var dataultsRequest = SelectRequest.FromRequest(srequest);
            Exp expfill = null;
            var DataTypeId = 0;

            // Field names are lowercased before they are matched against report column names.
            var FieldName = !String.IsNullOrEmpty(RuleField) ? RuleField.ToLower() : RuleField;

            // A zero report id means the report is not saved yet, so the data type is read from
            // the request's own columns.
            if (ReportId == 0)
            {

                var reportCol = obj.ReportColumns.Find(x => x.ReportColumnName == FieldName);
                if (reportCol != null)
                {
                    DataTypeId = reportCol.DataType;
                }
                else
                {
                    return new SelectResponse<Exp> { Message = RuleField + " Column Not Found", Status = ResponseStatus.Error };
                }

            }
            else
            {
                // A saved report's column data type is looked up from storage by report id and
                // field name.
                DataTypeId = (int)(await GetReportColumnDataTypeAsync(dataultsRequest, ReportId, FieldName));

                // Clears any filter on this request before it is reused below for the data list
                // column name lookup.
                dataultsRequest.Filter(null);

            }




            // A data type of zero is treated the same as a missing column.
            if (DataTypeId == 0)
            {
                return new SelectResponse<Exp> { Message = RuleField + " Column Not Found", Status = ResponseStatus.Error };
            }



            // A rule value that renders as an empty string adds no filter.
            if (RuleValue != null)
            {
                var rv = RuleValue.ToString();

                if (!String.IsNullOrEmpty(rv))
                {
                    object Value = "";

                    // Value starts as an empty string. It keeps that value when GetRule has no
                    // branch for the data type.
                    GetRule(srequest, RuleValue, obj.DataSourceId, DataTypeId,
                        ref Value);





                    // An operator name that GetOperator does not recognise comes back as 0.
                    var ExpOp = GetOperator(RuleOperator);

                    var TextColumnName = RuleField;
                    var ValueColName = RuleField;

                    // With EnableInsideWhere, the text column is renamed to the data list's column
                    // name, and the value column keeps the rule field.
                    if (EnableInsideWhere)
                    {
                        TextColumnName = await GetDataListColumnNameAsync(dataultsRequest, obj.DataListId, RuleField);
                    }

                    expfill = GetExpressionFilter(TextColumnName, Value, ValueColName, null,
                          ExpOp, DataTypeId, DataProvider.Druid);
                }
            }

            return new SelectResponse<Exp> { Result = expfill, Status = ResponseStatus.Success };

        }
        /// <summary>
        /// Resolves identity placeholders in a rule value, then converts the value by data type
        /// into Value. Reassigning RuleValue here does not change the caller's argument.
        /// </summary>
        private void GetRule(SelectRequest srequest, object RuleValue, long DataSourceId, int DataTypeId, ref object Value)
        {
            string str = RuleValue.ToString();
            if (str.Contains("Identity_"))
            {

                object indentityValue = "";
                // The token after the first underscore names the identity item, so
                // "Identity_userId" gives "userId".
                string[] tstr = str.Split("_");

                List<IdentitySetting> IdSetting = null;



                if (srequest.Identity.Settings != null)
                {
                    // Settings are matched with Contains, so any setting whose name includes the
                    // token counts. The first match wins.
                    IdSetting = srequest.Identity.Settings.FindAll(si => si.SettingName.Contains(tstr[1]));

                }

                if (IdSetting != null && IdSetting.Count > 0)
                {
                    indentityValue = IdSetting[0].SettingValue;
                }
                else
                {
                    // With no matching setting, the value is read by reflection from the Identity
                    // property named by ToUpperFirstLetter of the token.
                    indentityValue = srequest.Identity.GetType()
                   .GetProperty(ToUpperFirstLetter(tstr[1])).GetValue(srequest.Identity, null);

                }

                // For data source 2 the identity value keeps its own type. For other sources it is
                // converted to a string.
                if (DataSourceId == 2)
                {
                    RuleValue = indentityValue;
                }
                else
                {
                    RuleValue = indentityValue != null ? indentityValue.ToString() : indentityValue;
                }



            }

            if (DataTypeId == 1)
            {
                Value = RuleValue.ToString();
            }
            if (DataTypeId == 7)
            {
                // DateTime.Parse throws on an unparseable value. The numeric and bool branches
                // below fall back to 0 or false instead.
                Value = DateTime.Parse(RuleValue.ToString());
            }
            if (DataTypeId == 5)
            {
                decimal dec = 0;
                decimal.TryParse(RuleValue.ToString(), out dec);
                Value = dec;
            }
            if (DataTypeId == 9)
            {
                bool ibool = false;
                bool.TryParse(RuleValue.ToString(), out ibool);
                Value = ibool;
            }
            if (DataTypeId == 4 || DataTypeId == 3)
            {
                long ibigint = 0;
                long.TryParse(RuleValue.ToString(), out ibigint);
                Value = ibigint;
            }

            // For data source 2, an empty converted value falls back to the raw rule value.
            if (DataSourceId == 2)
            {
                if (Value == null || Value.ToString() == "")
                {
                    Value = RuleValue;
                }
            }
        }

        /// <summary>
        /// Maps query-builder operator names to Op values, cast to int. The match is
        /// case-sensitive, so "Equal" or "in" fall through to 0.
        /// </summary>
        private int GetOperator(string OperatorName)
        {
            int ExpOp = 0;

            switch (OperatorName)
            {
                case "equal":
                    ExpOp = (int)Op.Is;
                    break;
                case "not_equal":
                    ExpOp = (int)Op.Isnt;
                    break;
                case "not_in":
                    ExpOp = (int)Op.NotIn;
                    break;
                case "less":
                    ExpOp = (int)Op.Lt;
                    break;
                case "less_or_equal":
                    ExpOp = (int)Op.Le;
                    break;
                case "greater":
                    ExpOp = (int)Op.Gt;
                    break;
                case "greater_or_equal":
                    ExpOp = (int)Op.Ge;
                    break;
                case "contains":
                    ExpOp = (int)Op.Contains;
                    break;
                case "EqualsColumn":
                    ExpOp = (int)Op.EqualsColumn;
                    break;
                case "NotEqualsColumn":
                    ExpOp = (int)Op.NotEqualsColumn;
                    break;
                case "LessThanColumn":
                    ExpOp = (int)Op.LessThanColumn;
                    break;
                case "LessThanOrEqualsColumn":
                    ExpOp = (int)Op.LessThanOrEqualsColumn;
                    break;
                case "GreaterThanColumn":
                    ExpOp = (int)Op.GreaterThanColumn;
                    break;
                case "GreaterThanOrEqualsColumn":
                    ExpOp = (int)Op.GreaterThanOrEqualsColumn;
                    break;

            }

            return ExpOp;
        }
        #region "RECORDS"

        /// <summary>
        /// Previews the distinct values of the first report column. The result is an ActionResponse
        /// error, a SelectResponse on query failure, or the JSON data.
        /// </summary>
        [ActionMethodAttribute(AppName = "platform",
        MethodName = "reportcolumndata",
        UniqueName = "ellano_analytics_reports_reportcolumndata",
        PackageName = "ellano",
        ModuleName = "analytics",
        ApiName = "get report column data",
        Description = "get report column data"
        )]
        public async Task<object> GetReportColumnDataAsync(ActionRequest request, Ellano.Platform.Analytics.Requests.Report obj)
        {
            long tenantId = 0;
            var srequest = SelectRequest.FromRequest(request);

            var Parameters = new List<Parameter>();
            var DataListInfo = await _datalistManager.GetDataListAsync(srequest, obj.DataListId);

            // A data list that cannot be found stops the preview before anything else is read.
            if (DataListInfo.Result == null)
            {
                return ActionResponse.CreateErrorResponse("1", "DataList Not Found");
            }

            // Data lists with data source 2 skip this query path and use GetPreviewFromNsDbAsync.
            if (DataListInfo.Result.DataSourceId == 2)
            {

                return await GetPreviewFromNsDbAsync(srequest, obj, true, DataListInfo.Result);
            }

            // Only the first column is marked distinct, so the preview returns that column's
            // distinct values.
            if (obj.ReportColumns != null)
                obj.ReportColumns[0].IsDistinct = true;
            else
                return ActionResponse.CreateErrorResponse("1", "ReportColumns Not Found");

            // The preview needs the data list's query text. Without it an error is returned.
            if (!String.IsNullOrEmpty(DataListInfo.Result.ReplaceQueryString))
            {
                obj.ReplaceQueryString = DataListInfo.Result.ReplaceQueryString;


                var prvQuery = await GetPreviewQueryAsync(srequest, obj);

                // Only a Failure status stops the preview here.
                if (prvQuery.Status == ResponseStatus.Failure)
                {
                    return new SelectResponse<String> { Result = null, Message = prvQuery.Message, Status = prvQuery.Status };
                }

                var query = prvQuery.Result;

                if (!String.IsNullOrEmpty(query))
                {
                    if (DataListInfo.Result.HasIdentityFilter)
                        _datalistManager.GetIdentityParameters(srequest, ref query, ref Parameters);

                    String _params = DataListInfo.Result.Parameters;
                    if (!String.IsNullOrEmpty(DataListInfo.Result.Parameters))
                        _params = DataListInfo.Result.Parameters.Trim();

                    // The ??= assignments write empty strings back into obj when the dates are
                    // null.
                    if (!String.IsNullOrEmpty(_params))
                        ReplaceDatesUsingDateTimeHelper(request, ref query, _params, obj.FromDate ??= "", obj.ToDate ??= "");

                    if (!String.IsNullOrEmpty(DataListInfo.Result.CustomFilters))
                    {
                        _datalistManager.ReplaceCustomFilters(DataListInfo.Result.DataListTypeId, DataListInfo.Result.CustomFilters, ref query);
                    }

                    // Paging is fixed at (0, 10) for this preview.
                    srequest.SetPaging(0, 10);
                    var sql = "";
                    // A static filter of "[]" counts as no filter. Either way the SQL is the same
                    // query, and the static filter travels on the request.
                    if (!String.IsNullOrEmpty(obj.StaticFilter) && obj.StaticFilter != "[]")
                    {
                        srequest.Filter(await GetStaticFiltersAsync(srequest, obj, 0, false));
                        sql = query;
                    }
                    else
                    {
                        sql = query;
                    }
                    var options = new SelectOptions { DefaultSort = null, Parameters = Parameters, Query = sql, __TableName = "" };

                    // Common data lists are queried with tenant id 0. The caller's tenant id is
                    // saved first.
                    if (DataListInfo.Result.IsCommon)
                    {
                        tenantId = srequest.Identity.TenantId;
                        srequest.Identity.TenantId = 0;
                    }

                    var data = await GetJsonAsync(srequest, "", options);

                    // Restores the saved tenant id after the query. When the list is not common,
                    // the saved value is 0.
                    if (srequest.Identity.TenantId == 0)
                        srequest.Identity.TenantId = tenantId;
                    return data;

                }
                else
                {
                    return ActionResponse.CreateErrorResponse("1", "ReportQuery Not Found");
                }
            }
            return ActionResponse.CreateErrorResponse("1", "DataList ReplaceQueryString Not Found");


        }

        /// <summary>
        /// Sets a report's three default viewer ids, then regenerates and caches its JSON. The
        /// duplicate flow calls this after its own commit.
        /// </summary>
        public async Task<ActionResponse> UpdateReportAsync(ActionRequest request, Ellano.Platform.Analytics.Requests.Report rpt)
        {

            // StartedLocal is true only when this call opened the transaction, so an outer
            // transaction is neither committed nor rolled back here.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var sRequest = SelectRequest.FromRequest(request);
                var report = await _repository.GetAsync<ReportEntity>(sRequest, rpt.ReportId);

                if (report is not null)
                {
                    // All three ids are copied as given, so a zero in rpt sets that default to
                    // zero.
                    report.ViewerId = rpt.ViewerId;
                    report.MobileViewerId = rpt.MobileViewerId;
                    report.DesktopViewerId = rpt.DesktopViewerId;

                    await _repository.SaveAsync(request, report);

                    // The JSON is built after the save so that it includes the new viewer ids.
                    var rptjson = await GetReportJsonAsync(sRequest, rpt.ReportId);

                    if (rptjson.Status == ResponseStatus.Success)
                    {

                        // The entity is reloaded before ReportJson is set, so the save carries the
                        // state written above.
                        var reportJson = await _repository.GetAsync<ReportEntity>(sRequest, rpt.ReportId);
                        reportJson.ReportJson = rptjson.Result;

                        await _repository.SaveAsync<ReportEntity>(request, reportJson);



                        var cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
                        var reportDeserialized = JsonHelper.DeserializeJson<Ellano.Platform.Analytics.Infos.Report>(rptjson.Result);
                        // The cache entry is keyed by report id and tenant, and holds the report
                        // deserialized from the new JSON.
                        cacheHelper.Set<Ellano.Platform.Analytics.Infos.Report>(new CacheKey(Variables.CacheUniqueKey, rpt.ReportId.ToString(),
                            sRequest.Identity.TenantId), reportDeserialized);
                    }

                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

                    return ActionResponse.CreateSuccessResponse("Report updated successfully");


                }

                // A report that cannot be found rolls back a locally started transaction and
                // returns an error.
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();



                return ActionResponse.CreateErrorResponse("1", "No Report Found");
            }
        }



        #endregion



    }
}
