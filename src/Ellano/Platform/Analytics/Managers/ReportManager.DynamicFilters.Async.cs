/*
 * Reads, maps, saves and deletes the dynamic filters attached to a report, and loads the option
 * rows that a filter control shows. The read methods add conditions such as the report id to
 * whatever filter the caller's SelectRequest already holds, then pass it to GetListAsync or
 * GetSingleAsync. GetDynamicFilterDataAsync loads the filter's data list and rewrites its query,
 * may add cascading and search-term conditions and role settings, and then runs the query through
 * _nsRepository or GetJsonAsync. SaveDynamicFilterAsync works in one transaction: it can first
 * delete stored filters missing from the incoming list, then updates or inserts each incoming
 * filter, matched by IsFilterableColumn. Several methods change the request they are given
 * (filter, paging, tenant id), so a caller that reuses a request sees those changes.
 */
using System;
using ColumnDataType = Ellano.Platform.Analytics.Enums.DataType;
using System.Collections.Generic;
using System.Text;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Analytics.Entities;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Managers;
using Ellano.Data;
using Ellano.Dependency;

namespace Ellano.Platform.Analytics.Managers
{
    partial class ReportManager
    {
        #region DynamicFilter Operations

        /// <summary>
        /// Copies a stored filter into a request-shaped filter. When ignoreDataListAndTextValueCols
        /// is true, the data list name, data list unique id, text column and value column are set
        /// to empty strings and datalistExported is never read. When it is false, datalistExported
        /// must be non-null.
        /// </summary>
        public Requests.DynamicFilter GetDynamicFilterAsync(Infos.DynamicFilter dfill, DataSources.Providers.DataList datalistExported, bool ignoreDataListAndTextValueCols)
        {
            Requests.DynamicFilter rows = new Requests.DynamicFilter { DynamicFilterName = dfill.DynamicFilterName };
            rows.DataListName = ignoreDataListAndTextValueCols ? string.Empty : datalistExported.DataListName;
            rows.DataListUniqueId = ignoreDataListAndTextValueCols ? string.Empty : datalistExported.UniqueId.StaticKey;
            rows.TextColumn = ignoreDataListAndTextValueCols ? string.Empty : dfill.TextColumn;
            rows.ValueColumn = ignoreDataListAndTextValueCols ? string.Empty : dfill.ValueColumn;
            rows.IsFilterableColumn = dfill.IsFilterableColumn;
            rows.ControlTypeId = dfill.ControlTypeId;
            rows.DataType = dfill.DataType;
            rows.RemoteId = dfill.VersionGuid;
            rows.Index = dfill.Index;
            rows.DisplayName = dfill.DisplayName;
            rows.FontCaseTypeId = dfill.FontCaseTypeId;
            rows.IsRequired = dfill.IsRequired;
            rows.ParentColumn = dfill.ParentColumn;
            rows.ApplyFor = dfill.ApplyFor;
            rows.DateRangeTypeId = dfill.DateRangeTypeId;
            rows.ReplaceExistingDates = dfill.ReplaceExistingDates;
            // The ??= writes an empty string back into dfill.ReportUniqueId when it is null, so
            // the source object is changed as well as the copy.
            rows.ReportUniqueId = dfill.ReportUniqueId ??= string.Empty;
            rows.IsCustomFilter = dfill.IsCustomFilter;
            rows.IsUnLimited = dfill.IsUnLimited;
            return rows;
        }

        /// <summary>
        /// A reportid of zero or less adds no report condition, so the result is every filter that
        /// matches the request's existing filter.
        /// </summary>
        public async Task<SelectResponse<List<Infos.DynamicFilter>>> GetDynamicFiltersAsync(SelectRequest request, long reportid)
        {
            Exp exp = request.Filter();
            if (reportid > 0)
                exp &= Exp.Eq(Infos.DynamicFilter.Property.ReportId.ToString(), reportid);
            request.Filter(exp);
            return await GetListAsync<Infos.DynamicFilter>(request);
        }

        /// <summary>
        /// Finds the single filter of a report whose IsFilterableColumn equals columnName. Unlike
        /// the list version, the report condition is added even when reportid is zero or less.
        /// </summary>
        private async Task<SelectResponse<Infos.DynamicFilter>> GetDynamicFilterAsync(SelectRequest request, long reportid, string columnName)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Infos.DynamicFilter.Property.ReportId.ToString(), reportid);
            exp &= Exp.Eq(Infos.DynamicFilter.Property.IsFilterableColumn.ToString(), columnName);
            request.Filter(exp);
            return await GetSingleAsync<Infos.DynamicFilter>(request);
        }

        private async Task<SelectResponse<List<Infos.DynamicFilter>>> GetDefaultDynamicDateFilterAsync(SelectRequest request, long ReportId)
        {
            // Builds the expression from scratch rather than from request.Filter(), so any filter
            // already on the request is replaced rather than narrowed.
            Exp exp = Exp.Eq(Infos.DynamicFilter.Property.ReportId.ToString(), ReportId);
            exp &= Exp.Eq(Infos.DynamicFilter.Property.IsDefault.ToString(), true);
            request.Filter(exp);
            return await GetListAsync<Infos.DynamicFilter>(request);
        }


        /// <summary>
        /// Loads the option rows for one filter control from the filter's data list. It returns a
        /// failure response with a message when the data list, cascading parameters, installed app
        /// or stage expression cannot be resolved. On success the Result is the Json rows and no
        /// Message is set.
        /// </summary>
        private async Task<SelectResponse<object>> GetDynamicFilterDataAsync(SelectRequest srequest, Requests.DynamicFilter dynamicFilter)
        {
            long tenantId = 0;
            SelectResponse<Json> data = new SelectResponse<Json>();
            Exp exp = srequest.Filter();
            List<Parameter> Parameters = new List<Parameter>();

            var datalistinfo = await _datalistManager.GetDataListAsync(srequest, dynamicFilter.DataListId);
            // A lookup that succeeds but returns no data list is reported as a failure that names
            // the filter's text column. A failed lookup passes its own message through.
            if (datalistinfo.Result == null && datalistinfo.Status == ResponseStatus.Success)
            {
                return new SelectResponse<object>
                {
                    Result = null,
                    Message = dynamicFilter.TextColumn + " Filter does'nt have datalist",
                    Status = ResponseStatus.Failure
                };
            }
            else if (datalistinfo.Status == ResponseStatus.Failure)
            {
                return new SelectResponse<object>
                {
                    Result = null,
                    Message = datalistinfo.Message,
                    Status = ResponseStatus.Failure
                };
            }

            // Date parameters take precedence: when the data list has Parameters its CustomFilters
            // are not applied, and custom filters are replaced only when Parameters is null or
            // empty.
            if (!string.IsNullOrEmpty(datalistinfo.Result.Parameters))
            {
                string query = datalistinfo.Result.QueryString;
                ReplaceDatesUsingDateTimeHelper(srequest, ref query, datalistinfo.Result.Parameters, string.Empty, string.Empty);
                datalistinfo.Result.QueryString = query;
            }
            else if (!string.IsNullOrEmpty(datalistinfo.Result.CustomFilters))
            {
                datalistinfo.Result.QueryString = _datalistManager.ReplaceCustomFiltersAsync(datalistinfo.Result.DataListTypeId, datalistinfo.Result.CustomFilters, datalistinfo.Result.QueryString);
            }
            DataSources.Infos.DataList dlObj = datalistinfo.Result;

            // These two trimmed column names are used only on the DataSourceId 2 path. The SQL
            // path passes the untrimmed names to Columns.
            List<string> collist = new List<string> { dynamicFilter.ValueColumn.Trim(), dynamicFilter.TextColumn.Trim() };

            // The literal text "null" is treated the same as a missing cascading value, so no
            // parent condition is added.
            if (dynamicFilter.CascadingValue != "null" && !string.IsNullOrEmpty(dynamicFilter.CascadingValue))
            {
                DynamicFilters fil = new DynamicFilters();
                fil.ParameterName = dynamicFilter.ApplyFor;
                fil.ParameterValue = dynamicFilter.CascadingValue;
                // ExpOp and FontCaseTypeId are fixed at 1 for cascading lookups whatever the
                // filter's own settings.
                fil.ExpOp = 1;
                fil.FontCaseTypeId = 1;
                var res = await GetParametersAsync(srequest, fil, dynamicFilter.ReportId, false, 0, Parameters);
                if (res.Status == ResponseStatus.Failure)
                {
                    return new SelectResponse<object>
                    {
                        Result = null,
                        Message = res.Message,
                        Status = ResponseStatus.Failure
                    };
                }
                // The parent-value condition is ANDed onto the request filter. The parameter list
                // is replaced by the one GetParametersAsync returns, which was built starting from
                // the list passed in.
                exp &= res.Result.Expression;
                Parameters = res.Result.Parameters;
                srequest.Filter(exp);
            }
            // For data source 2 the data list's query string is used as the table name. Only the
            // first page of 20 rows with the value and text columns is fetched, and TotalRecords
            // is the count of rows actually returned rather than a full count.
            if (datalistinfo.Result.DataSourceId == 2)
            {
                GetOptions options = new GetOptions();
                options.TableName = datalistinfo.Result.QueryString;
                options.PageIndex = 0;
                options.PageSize = 20;
                options.Columns = collist;

                Json result = await _nsRepository.GetListAsync(srequest, options);
                data = new SelectResponse<Json>(){
                    Code = "0",
                    Status = ResponseStatus.Success,
                    TotalRecords = result.Count,
                    Result = result
                };
            }
            else
            {
                SelectOptions options = new SelectOptions();

                Select select = new Select();
                // Control type 4 also selects the ApplyFor column alongside value and text.
                if (dynamicFilter.ControlTypeId == 4)
                    select = new Select().FromQuery(datalistinfo.Result.QueryString).Columns(dynamicFilter.ValueColumn, dynamicFilter.TextColumn, dynamicFilter.ApplyFor);
                else
                    select = new Select().FromQuery(datalistinfo.Result.QueryString).Columns(dynamicFilter.ValueColumn, dynamicFilter.TextColumn);

                string Sql = select.ToString();
                // Identity parameters can rewrite the SQL and add parameters, so this must run
                // before Sql and Parameters are placed into options.
                if (datalistinfo.Result.HasIdentityFilter)
                    _datalistManager.GetIdentityParameters(srequest, ref Sql, ref Parameters);
                if (!string.IsNullOrEmpty(dynamicFilter.Term))
                {
                    // The search term arrives as Base64-encoded UTF-8; a value that is not valid
                    // Base64 makes Convert.FromBase64String throw a FormatException. The decoded
                    // text becomes a Like condition on the text column.
                    byte[] mybyte = Convert.FromBase64String(dynamicFilter.Term);
                    string decoded_term = Encoding.UTF8.GetString(mybyte);
                    exp &= Exp.Like(dynamicFilter.TextColumn, decoded_term);
                    srequest.Filter(exp);
                }
                // The SQL path always returns the first page of 10 options, sorted by the text
                // column.
                srequest.SetPaging(0, 10);
                options = new SelectOptions
                {
                    DefaultSort = dynamicFilter.TextColumn,
                    Parameters = Parameters,
                    Query = Sql,
                    __TableName = string.Empty
                };


                // Role-setting placeholders are resolved against app permissions only for
                // non-admin users when the data list belongs to an installed app. Every other case
                // passes the query through GetRoleSetting with empty values.
                if (Sql.Contains("{{rolesetting") && datalistinfo.Result.InstalledAppId != 0)
                {
                    if (!srequest.Identity.IsAdmin)
                    {
                        SelectRequest frequest = SelectRequest.FromRequest(srequest);
                        var enableStage = false;
                        var appmanager = DependencyConfig.Resolve<IAppManager>();
                        var appinfo = await appmanager.GetInstalledAppAsync(frequest, dlObj.InstalledAppId);
                        if (appinfo.Result != null)
                        {
                            enableStage = appinfo.Result.EnableStage;
                            // When the installed app's own id is 0, the request's AppPermissionId
                            // is set to 0 instead of the app's permission id.
                            srequest.AppPermissionId = appinfo.Result.InstalledAppId == 0 ? 0 : appinfo.Result.AppPermissionId;
                        }
                        else
                        {
                            if (appinfo.Result == null && appinfo.Status == ResponseStatus.Success)
                            {
                                return new SelectResponse<object>
                                {
                                    Result = null,
                                    Message = "Installedapp not found",
                                    Status = ResponseStatus.Failure
                                };
                            }
                            else
                            {
                                return new SelectResponse<object>
                                {
                                    Result = null,
                                    Message = appinfo.Message,
                                    Status = ResponseStatus.Failure
                                };
                            }
                        }
                        
                        // Clears the copied request's filter so that the cascading and search
                        // conditions added above do not narrow the stage lookup.
                        frequest.Filter(null);
                        // Checked on srequest after its AppPermissionId was set above, so the
                        // result reflects the installed app's permission.
                        var permission = await CheckPermissionAsync(srequest);
                        if (permission != PermissionLevel.NoPermission)
                        {
                            // A successful stage lookup supplies the role-setting expression and
                            // primary key column. A failed lookup, or one with no result, stops
                            // the method with that response's message.
                            var response = await GetStageExpAsync(frequest, dlObj.DataListId, enableStage, dlObj.InstalledAppId, permission, options);
                            if (response.Status == ResponseStatus.Success && response.Result != null)
                            {
                                options.RoleSettingExp = response.Result.RoleSettingExp;
                                options.PrimaryKeyColumn = response.Result.PrimaryKeyColumn;
                            }
                            else
                            {
                                return new SelectResponse<object>
                                {
                                    Result = null,
                                    Message = response.Message,
                                    Status = ResponseStatus.Failure
                                };
                            }
                        }
                        else
                        {
                            // With no permission, the query is left as is and no role-setting
                            // expression is set.
                            options.Query = options.Query;
                        }
                    }
                    else
                    {
                        options.Query = GetRoleSetting(options.Query, string.Empty, string.Empty);
                    }
                }
                else
                {
                    options.Query = GetRoleSetting(options.Query, string.Empty, string.Empty);
                }

                // For common data lists the tenant id is set to 0 for the query and the original
                // value is kept in tenantId.
                if (datalistinfo.Result.IsCommon)
                {
                    tenantId = srequest.Identity.TenantId;
                    srequest.Identity.TenantId = 0L;
                }
                
                data = await GetJsonAsync(srequest, new Dictionary<long, string>(), options);
                // Restores the tenant id only while it is still 0. When the data list is not
                // common, tenantId is 0 and nothing changes.
                if (srequest.Identity.TenantId == 0L) srequest.Identity.TenantId = tenantId;
            }
            
            return new SelectResponse<object>
            {
                Result = data.Result,
                Status = ResponseStatus.Success
            };
        }

        /// <summary>
        /// Writes a report's filters in one transaction. Each incoming filter is matched to a
        /// stored one by IsFilterableColumn; a match is updated under its id, and anything else is
        /// inserted.
        /// </summary>
        private async Task<ActionResponse<List<Infos.DynamicFilter>>> SaveDynamicFilterAsync(ActionRequest request, long ReportId, List<Requests.DynamicFilter> obj, bool isReportImport = true)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            DynamicFilterEntity Entity = null;

            using (RequestTransaction requestdynamicfilter = await request.BeginTransactionAsync())
            {
                // When importing, stored filters whose column is absent from obj are deleted
                // first, inside the same transaction.
                if (isReportImport)
                {
                    var res = await DeleteDynamicFiltersAsync(request, obj, ReportId);
                    // return validation Fails
                    if (res.Status == ResponseStatus.Failure)
                        return ActionResponse<List<Infos.DynamicFilter>>.CreateErrorResponse(res.Code, res.Errors);
                }

                for (int i = 0; i < obj.Count; i++)
                {
                    // Reset on every pass so an entity loaded for the previous filter is never
                    // reused.
                    Entity = null;
                    Requests.DynamicFilter Dfill = obj[i];
                    var dcolinfo = await GetDynamicFilterAsync(srequest, ReportId, Dfill.IsFilterableColumn);
                    if (dcolinfo.Result != null)
                    {
                        // An id of 0 leaves Entity null, so the filter is inserted even though a
                        // lookup row came back.
                        if (dcolinfo.Result.DynamicFilterId != 0)
                            Entity = await _repository.GetAsync<DynamicFilterEntity>(srequest, dcolinfo.Result.DynamicFilterId);
                        Dfill.DynamicFilterId = dcolinfo.Result.DynamicFilterId;
                    }

                    if (Entity == null)
                    {
                        Entity = new DynamicFilterEntity { __IsNewEntity = true };
                    }
                    else
                    {
                        Entity.__IsNewEntity = false;
                        Entity.__Id = Dfill.DynamicFilterId;
                    }

                    Entity.ReportId = ReportId;
                    Entity.IsFilterableColumn = Dfill.IsFilterableColumn;
                    Entity.DataType = Dfill.DataType;
                    Entity.DisplayName = Dfill.DisplayName;
                    Entity.Index = Dfill.Index;
                    Entity.IsRequired = Dfill.IsRequired;
                    // Date and DateTime filters store only the date-range settings. When such a
                    // filter updates an existing row, that row's data list, column and control
                    // fields keep their previous values.
                    if (Dfill.DataType == (short)ColumnDataType.Date || Dfill.DataType == (short)ColumnDataType.DateTime)
                    {
                        Entity.ReplaceExistingDates = Dfill.ReplaceExistingDates;
                        Entity.DateRangeTypeId = Dfill.DateRangeTypeId;
                    }
                    else
                    {
                        Entity.DatalistId = Dfill.DataListId;
                        Entity.ValueColumn = Dfill.ValueColumn;
                        Entity.TextColumn = Dfill.TextColumn;
                        Entity.MappedColumn = Dfill.MappedColumn;
                        Entity.ControlTypeId = Dfill.ControlTypeId;
                        Entity.IsPartition = Dfill.IsPartition;
                        Entity.FontCaseTypeId = Dfill.FontCaseTypeId;
                        Entity.IsDefault = Dfill.IsDefault;
                        Entity.IsUnLimited = Dfill.IsUnLimited;
                        Entity.remoteid = Dfill.RemoteId;
                        Entity.ParentColumn = Dfill.ParentColumn;
                        Entity.ApplyFor = Dfill.ApplyFor;
                        Entity.IsCustomFilter = Dfill.IsCustomFilter;
                    }
                    

                    var _result = await _repository.SaveAsync<DynamicFilterEntity>(request, Entity);
                    if (_result.Status == ResponseStatus.Success)
                    {
                    }                      
                    else
                    {
                        // On the first failed save the transaction is rolled back only if it was
                        // started here, and the error code is "417". Filters earlier in the list
                        // are not saved separately, because the whole transaction is undone.
                        if (requestdynamicfilter.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse<List<Infos.DynamicFilter>>.CreateErrorResponse("417", "Failed");
                    }
                }
                // Commits only a transaction this method started. When an outer transaction
                // exists, committing is left to its owner.
                if (requestdynamicfilter.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse<List<Infos.DynamicFilter>>.CreateSuccessResponse("Success");
        }

        /// <summary>
        /// Deletes the report's stored filters whose IsFilterableColumn matches no entry in obj. A
        /// null obj is treated as empty, so every stored filter of the report is deleted.
        /// </summary>
        public async Task<ActionResponse<string>> DeleteDynamicFiltersAsync(ActionRequest request, List<Requests.DynamicFilter> obj, long ReportId)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            SelectResponse<List<Infos.DynamicFilter>> existingFiltersResponse = await GetDynamicFiltersAsync(srequest, ReportId);
            if (existingFiltersResponse.Result != null && existingFiltersResponse.Status == ResponseStatus.Success)
            {
                if (obj == null)
                     obj = new List<Requests.DynamicFilter>();

                var delFilters = existingFiltersResponse.Result;


                for (int i = 0; i < obj.Count; i++)
                {
                    // Find removes only the first stored filter with the column, so when two
                    // stored rows share a column, one of them is still deleted.
                    Infos.DynamicFilter dyfil = delFilters.Find(x => x.IsFilterableColumn == obj[i].IsFilterableColumn);
                    if (dyfil != null)
                        delFilters.Remove(dyfil);
                }

                if (delFilters.Count > 0)
                {
                    for (var i = 0; i < delFilters.Count; i++)
                    {
                        // Each delete's response is not checked, and the method reports success
                        // whatever the individual deletes return.
                        await DeleteDynamicFilterAsync(request, delFilters[i].DynamicFilterId);
                    }
                }

                return ActionResponse<string>.CreateSuccessResponse("Filters deleted sucessfully");
            }
            // Also returned when the lookup fails or yields no list, so a caller cannot tell a
            // failed lookup from a report with no filters.
            return ActionResponse<string>.CreateSuccessResponse("No exising filters to delete");
        }

        private async Task<ActionResponse<Infos.DynamicFilter>> DeleteDynamicFilterAsync(ActionRequest request, long Id)
        {
            // Ids of zero or less are rejected with code "444" before any transaction is opened.
            if (Id <= 0)
                return ActionResponse<Infos.DynamicFilter>.CreateErrorResponse("444", "Invalid dynamic filter details to delete");

            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                // The delete's result is not checked. The transaction is committed only when this
                // method started it, and success is returned either way.
                await _repository.DeleteAsync<DynamicFilterEntity>(request, Id);
                {
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                    return ActionResponse<Infos.DynamicFilter>.CreateSuccessResponse("Deleted");
                }
            }
        }

        public async Task<SelectResponse<List<Infos.DynamicFilter>>> GetDateDynamicFiltersAsync(SelectRequest request, long reportId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Infos.DynamicFilter.Property.ReportId.ToString(), reportId);
            // Only filters typed DateTime are returned; filters typed Date are not included,
            // although the save path treats both as dates.
            exp &= Exp.Eq(Infos.DynamicFilter.Property.DataType.ToString(), (int)ColumnDataType.DateTime);
            request.Filter(exp);
            return await GetListAsync<Infos.DynamicFilter>(request);
        }

        #endregion
    }
}
