/*
 * Stores and maintains data list definitions (saved query texts with derived column records), data
 * sources, source providers and their setting options, and exposes many operations as API methods
 * through SelectMethod and ActionMethod attributes. Saving a data list splits its query into a
 * column list and a "{{columns}}" template and persists the row. It then rebuilds the column
 * records, either from imported columns or by running the query with "limit 0", and prunes stored
 * columns that no longer appear unless a report still uses them. Writes commit or roll back only
 * when their RequestTransaction has StartedLocal set, so nested calls join the caller's
 * transaction. Most lookups AND their condition onto the request's current filter.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Xml;
using System.Xml.Serialization;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Entities;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using Ellano.Security.Principal;
using Newtonsoft.Json;
using System.IO;

using Ellano.Platform.Keys;

namespace Ellano.Platform.DataSources.Managers
{
    /// <summary>
    /// The class is not partial, so _repository, _nsRepository, GetListAsync, GetSingleAsync,
    /// GetDataTableAsync and GetRoleSetting, used throughout without a declaration here, are
    /// inherited from BaseManager.
    /// </summary>
    internal class DataListManager : BaseManager, IDataListManager
    {
        /// <summary>
        /// One reflection helper per manager instance. The refresh methods use it to find every
        /// provider type by interface, and GetDataFromExternalApiAsync uses it to rebuild a
        /// provider from the ProviderClass string stored on a data list.
        /// </summary>
        private IReflectionHelper _reflectionhelper = new ReflectionHelper();

        #region DataList Methods

        /// <summary>
        /// API entry that lists data lists with whatever filter, sort and paging the incoming
        /// request already carries; it adds no condition of its own.
        /// </summary>
        [SelectMethod(ApiName = "get datalists", AppName = "platform", Description = "Get the list of all datalists", UniqueName = "ellano_datasources_datalists_get", MethodName = "getall", ModuleName = "datalists", PackageName = "ellano")]
        public async Task<SelectResponse<List<DataList>>> GetDataListsApiAsync(SelectRequest request)
        {
            return await GetDataListsAsync(request);
        }


        [SelectMethod(ApiName = "get non internal datalists", AppName = "platform", Description = "Get the list of all non internal datalists", UniqueName = "ellano_datasources_datalists_getallnoninternaldatalists", MethodName = "getallnoninternaldatalists", ModuleName = "datalists", PackageName = "ellano")]
        public async Task<SelectResponse<List<DataList>>> GetNonInternalDataListsAsync(SelectRequest request)
        {
            // The request's filter is replaced by this single condition rather than extended, so
            // any filter the caller set is dropped and only rows with IsInternalDataList false
            // come back.
            Exp exp = Exp.Eq(DataList.Property.IsInternalDataList.ToString(), false);
            request.Filter(exp);
            return await GetListAsync<DataList>(request);
        }

        /// <summary>
        /// API route for the numeric id form; the id lookup it calls replaces the request filter
        /// instead of extending it.
        /// </summary>
        [SelectMethod(ApiName = "get datalist by id", AppName = "platform", Description = "Get the datalist info by id", UniqueName = "ellano_datasources_datalists_getbyid", MethodName = "get", ModuleName = "datalists", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<DataList>> GetDataListApiAsync(SelectRequest request, long Id)
        {
            return await GetDataListAsync(request,Id);
        }

        /// <summary>
        /// API route for the UniqueId form; unlike the id form, this lookup ANDs its condition onto
        /// the filter the request already has.
        /// </summary>
        [SelectMethod(ApiName = "get datalist by uniqueid", AppName = "platform", Description = "uniqueid(string) is required", UniqueName = "ellano_datasources_datalists_getbyuniqueid", MethodName = "get", ModuleName = "datalists", PackageName = "ellano", ParamName1 = "uniqueid")]
        public async Task<SelectResponse<DataList>> GetDataListApiAsync(SelectRequest request, string UniqueId)
        {
            return await GetDataListAsync(request, UniqueId);
        }

        /// <summary>
        /// Autocomplete source for data list pickers: it returns Option pairs of display name and
        /// id text, optionally narrowed by a name search term.
        /// </summary>
        [SelectMethod(ApiName = "Get DataLists", AppName = "platform", Description = "To Get DataLists", UniqueName = "ellano_datasources_datalists_getDataLists", MethodName = "getall_autocomplete", ModuleName = "datalists", PackageName = "ellano", ParamName1 = "term", ParamName2="authtoken")]
        public async Task<SelectResponse<List<Option>>> DataListAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
        {
            // The literal text "undefined" counts as no term, the same as null or empty, so no
            // name condition is added in that case.
            if (!String.IsNullOrEmpty(term) && term != "undefined")
            {
                Exp exp = srequest.Filter();
                // The name condition is ANDed onto any filter the request already carries, so a
                // caller's own filter still applies to the search.
                exp &= Exp.Like(DataList.Property.DataListName.ToString(), term);
                srequest.Filter(exp);
            }
            else
            {
                // With no term, only the first 10 rows come back; SetPaging takes a zero-based
                // page index, the same form GetDataFromExternalApiAsync passes as Page - 1.
                srequest.SetPaging(0, 10);
            }
            SelectResponse<List<DataList>> InfoList = await GetDataListsAsync(srequest);
            List<Option> options = new List<Option>();
            if (InfoList.Result != null && InfoList.Result.Count > 0)
            {
                // Each option shows DataListName and carries the numeric DataListId as text, for
                // example "Sales" with value "12".
                options = InfoList.Result.Select(obj => new Option(obj.DataListName,obj.DataListId.ToString())).ToList();
            }
            else
            {
                // An empty or null result still yields one placeholder option with value "0", so
                // the caller always gets at least one entry and TotalRecords is then 1.
                options.Add(new Option("No Data found", "0"));
            }
            // TotalRecords is the number of options built here, not the database total, so it
            // never exceeds the page size that was requested.
            return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };
        }

        /// <summary>
        /// API entry that re-registers every data list provider found by reflection; see
        /// RefreshDataListsAsync for the per-provider transactions and the error list.
        /// </summary>
        [ActionMethod(ApiName = "refresh datalists", AppName = "platform", Description = "Refresh DataList Providers", UniqueName = "ellano_datasources_datalists_refresh", MethodName = "refreshdatalists", ModuleName = "datasources", PackageName = "ellano")]
        public async Task<ActionResponse> RefreshDataListsApiAsync(ActionRequest request)
        {
            return await RefreshDataListsAsync(request);
        }

        /// <summary>
        /// API entry for saving a data list; the optional useTransaction flag of SaveDataListAsync
        /// stays false on this route.
        /// </summary>
        [ActionMethod(ApiName = "save datalist", AppName = "platform", Description = "Save DataList", UniqueName = "ellano_datasources_datalist_save", MethodName = "savedatalist", ModuleName = "datalists", PackageName = "ellano")]
        public async Task<ActionResponse<DataList>> SaveDataListApiAsync(ActionRequest actionRequest, Requests.DataList dataList)
        {
            return await SaveDataListAsync(actionRequest,dataList);
        }

        public async Task<SelectResponse<List<DataList>>> GetDataListsAsync(SelectRequest request)
        {
            return await GetListAsync<DataList>(request);
        }

        public async Task<SelectResponse<DataList>> GetDataListAsync(SelectRequest request, long Id)
        {
            // Replaces the request's filter with the id condition, so filters set by the caller or
            // by an earlier lookup on the same request do not narrow this read.
            Exp exp = Exp.Eq(DataList.Property.DataListId.ToString(), Id);
            request.Filter(exp);
            return await GetSingleAsync<DataList>(request);
        }

        /// <summary>
        /// Exact match on DataListName that replaces the request filter; GetSingleAsync returns one
        /// row for the name.
        /// </summary>
        public async Task<SelectResponse<DataList>> GetDataListByNameAsync(SelectRequest request, string Name)
        {
            Exp exp = Exp.Eq(DataList.Property.DataListName.ToString(), Name);
            request.Filter(exp);
            return await GetSingleAsync<DataList>(request);
        }

        public async Task<SelectResponse<DataList>> GetDataListAsync(SelectRequest request, string UniqueId)
        {
            Exp exp = request.Filter();
            // Extends the existing filter, so a request reused after another lookup keeps that
            // lookup's condition as well.
            exp &= Exp.Eq(DataList.Property.UniqueId.ToString(), UniqueId);
            request.Filter(exp);
            return await GetSingleAsync<DataList>(request);
        }

        /// <summary>
        /// Lists the data lists of one data source, excluding those whose DataListTypeId is
        /// CustomQuery; both conditions are ANDed onto the caller's filter.
        /// </summary>
        public async Task<SelectResponse<List<DataList>>> GetDataListByDataSourcesAsync(SelectRequest request, long Id)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(DataList.Property.DataSourceId.ToString(),Id);
            exp &= !Exp.Eq(DataList.Property.DataListTypeId.ToString(), (int)DataListType.CustomQuery);
            request.Filter(exp);
            return await GetListAsync<DataList>(request);
        }

        /// <summary>
        /// Narrows to one data list inside one data source, yet still returns a list, so callers
        /// read the first element themselves.
        /// </summary>
        public async Task<SelectResponse<List<DataList>>> GetDataListByDataSourceAsync(SelectRequest request, long Id, long DataListId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(DataList.Property.DataSourceId.ToString(), Id);
            exp &= Exp.Eq(DataList.Property.DataListId.ToString(), DataListId);
            request.Filter(exp);
            return await GetListAsync<DataList>(request);
        }

        /// <summary>
        /// Overwrites only the stored column list and "{{columns}}" template of one data list,
        /// leaving QueryString and all other fields as they are.
        /// </summary>
        public async Task<ActionResponse> UpdateDatalistStringAsync(ActionRequest request, long DatalistId, string ColumnString, string ReplaceQueryString)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {

                SelectRequest sRequest = SelectRequest.FromRequest(request);
                // The row is read inside the transaction so the following save works on the same
                // row.
                DataListEntity datalist = await _repository.GetAsync<DataListEntity>(sRequest, DatalistId);

                if (datalist == null)
                {
                    // Only the call that opened the transaction (StartedLocal) rolls it back; when
                    // a caller's transaction is active, the outcome is left to that caller.
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("417", "DataList Not Found");
                }
                datalist.ColumnString = ColumnString;
                datalist.ReplaceQueryString = ReplaceQueryString;
                // Saving the loaded entity sends back every other field exactly as read, so only
                // the two assigned fields change.
                ActionResponse<DataListEntity> res = await _repository.SaveAsync<DataListEntity>(request, datalist);
                if (res.Status == ResponseStatus.Failure)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse(res.Code, res.Message);
                }
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("Updated successfully");
            }
        }

        public async Task<ActionResponse<DataListColumn>> DeleteDataListColumnAsync(ActionRequest request,long Id)
        {
            // Ids of zero or below are refused before any transaction opens, with code "404" and a
            // message naming the zero case.
            if (Id <= 0)
            {
                return ActionResponse<DataListColumn>.CreateErrorResponse("404", "Datalist columnid cannot be zero");
            }

            // The delete runs in its own RequestTransaction, or joins the caller's one;
            // DeleteDataListColumnsAsync calls this once per column that is to go.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {

                await _repository.DeleteAsync<DataListColumnEntity>(request, Id);
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                // The success response carries a null result, since the deleted column is not read
                // back.
                return ActionResponse<DataListColumn>.CreateSuccessResponse("Deleted", null);
            }
        }

        /// <summary>
        /// Re-registers every IDataListProvider type as a stored data list through
        /// SaveDataListAsync, collecting failures instead of stopping at the first one.
        /// </summary>
        public async Task<ActionResponse> RefreshDataListsAsync(ActionRequest request)
        {
            List<string> errorMessage = new List<string>();
            IReflectionHelper helper = _reflectionhelper;
            // FindClassesOfType is called without ignoreInactivePlugins here, while
            // RefreshDataSourceProvidersAsync passes true for source providers.
            IEnumerable<Type> DataListProviders = helper.FindClassesOfType<Providers.IDataListProvider>();

            foreach (Type provider in DataListProviders)
            {
                // Each provider gets its own transaction, so a failed save rolls back that
                // provider alone and the loop moves on to the next one.
                using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
                {

                    SelectRequest srequest = SelectRequest.FromRequest(request);
                    // CreateInstance with nonPublic true also accepts a non-public parameterless
                    // constructor on the provider class.
                    Providers.IDataListProvider dataListProvider = (Providers.IDataListProvider)Activator.CreateInstance(provider, true);
                    // The provider's UniqueKey text is the key that ties a provider to its stored
                    // row across refreshes.
                    SelectResponse<DataList> datalistinfo = await GetDataListAsync(srequest, dataListProvider.UniqueKey.ToString());

                    // DataListId stays 0 when no stored row has this UniqueKey, which makes
                    // SaveDataListAsync insert; otherwise the found row is updated in place.
                    long DataListId = 0;
                    if (datalistinfo.Result != null)
                        DataListId = datalistinfo.Result.DataListId;

                    // ProviderClass keeps the assembly-qualified type name, which
                    // GetDataFromExternalApiAsync later hands to the reflection helper to rebuild
                    // the provider, and IsAutoData is true for every list made here.
                    Requests.DataList obj = new Requests.DataList
                    {
                        DataListId = DataListId,
                        UniqueId = dataListProvider.UniqueKey.ToString(),
                        DataListName = dataListProvider.DataListName,
                        DataListTypeId = (int)dataListProvider.DataListType,
                        QueryTypeId = (int)dataListProvider.QueryType,
                        SearchColumns = dataListProvider.SearchColumns,
                        ContactColumns = dataListProvider.ContactColumns,
                        Parameters = dataListProvider.Parameters,
                        QueryString = dataListProvider.QueryString,
                        SortBy = dataListProvider.SortBy,
                        IsStoredProcedure = dataListProvider.IsStoredProcedure,
                        ProviderClass = dataListProvider.GetType().AssemblyQualifiedName,
                        NextRunDate = default(DateTime),
                        StartingDate = default(DateTime),
                        DataSourceId = (int)dataListProvider.DataSource,
                        IsAutoData = true,
                        IsCommon = dataListProvider.IsCommon
                    };
                    // useTransaction is left false, so when SaveDataListAsync derives columns from
                    // the query, that query is not run on this request's transaction.
                    ActionResponse<DataList> res = await SaveDataListAsync(request, obj);
                    if (res.Status == ResponseStatus.Failure)
                    {
                        // Messages read like "Sales - 'From' doesn't exist in your datalist", one
                        // per failed provider, in discovery order.
                        errorMessage.Add(dataListProvider.DataListName + " - " + res.Message);
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        continue;
                    }
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                }
            }
            // Success only when every provider saved; otherwise the whole message list goes back
            // in one error response with code "Errors".
            if (errorMessage.Count == 0)
                return ActionResponse.CreateSuccessResponse("DataLists Refreshed Successfully");
            return ActionResponse.CreateErrorResponse("Errors", errorMessage);
        }

        /// <summary>
        /// Inserts or updates a data list, then derives or imports its column records and prunes
        /// stale ones, all inside one RequestTransaction. Every failure path rolls back when this
        /// call opened the transaction. useTransaction is passed on to UpdateDataListColumnsAsync
        /// and decides whether the "limit 0" probe query runs on actionRequest's transaction.
        /// </summary>
        public async Task<ActionResponse<DataList>> SaveDataListAsync(ActionRequest actionRequest, Requests.DataList dataList, bool useTransaction = false)
        {
            IDocTypeManager doctypemanager = DependencyConfig.Resolve<IDocTypeManager>();
            SelectResponse<DataList> datalistinfo = new SelectResponse<DataList>();
            SelectRequest request = SelectRequest.FromRequest(actionRequest);
            // Everything below, including the flat table call, column saves and prunes, shares
            // this one transaction unless a caller's transaction is already active.
            using (RequestTransaction reqTrans = await actionRequest.BeginTransactionAsync())
            {
                DataListEntity entity = new DataListEntity();
                SelectRequest selectRequest = SelectRequest.FromRequest(actionRequest);
                // The flat table step runs first, before validation or any lookup, using the list
                // name and the raw query text.
                if (dataList.IsFlatTable)
                {
                    await SaveFlatTableAsync(actionRequest, dataList.DataListName, dataList.QueryString);
                }
                // DataListId 0 means insert; any other value loads the stored entity, so fields
                // not assigned below keep their stored values on update and stay at their defaults
                // on insert.
                if (dataList.DataListId == 0)
                {
                    entity.__IsNewEntity = true;

                    // Validate
                    if (dataList.IsFromUI)
                    {
                        ActionResponse validateResponse = await dataList.ValidateAsync(request);
                        if (validateResponse.Status == ResponseStatus.Failure)
                        {
                            if (reqTrans.StartedLocal)
                                await actionRequest.RollbackTransactionAsync();

                            return ActionResponse<DataList>.CreateErrorResponse(validateResponse.Code, validateResponse.Message);
                        }
                    }
                }
                else
                {

                    entity = await _repository.GetAsync<DataListEntity>(selectRequest, dataList.DataListId);
                    entity.__IsNewEntity = false;
                }

                bool isInternalDataList = false;
                string queryString = "";
                string columnstring = "";
                string replacedatalistquery = "";
                // Form-made lists keep their query text as given, are marked internal, and skip
                // the column split, so columnstring stays empty and no column refresh follows.
                if (dataList.isForm)
                {
                    queryString = dataList.QueryString;
                    isInternalDataList = true;
                }
                else
                {
                    // For data source id 2 the query is not parsed at all, columnstring stays
                    // empty, and no column records are derived from it.
                    if (dataList.DataSourceId != 2)
                    {
                        // Lowercasing lets "SELECT" and "FROM" match in any case, but it also
                        // makes the stored ColumnString and template lowercase, while QueryString
                        // below keeps the original text.
                        queryString = dataList.QueryString?.ToLower();
                        if (!string.IsNullOrEmpty(queryString))
                        {
                            string selectstr = "select";
                            string fromstr = "from ";
                            // Pos1 is the index right after "select", and Pos2 is the top-level
                            // "from ", so a subquery inside the column list does not cut it short.
                            int Pos1 = queryString.IndexOf(selectstr) + selectstr.Length;
                            int Pos2 = IndexOfTopLevel(queryString, fromstr);
                            if (Pos2 > -1)
                            {
                                string queryAfterFrom = queryString.Substring(Pos2 + fromstr.Length);

                                // For "select a, b from t", Pos1 is 6 and Pos2 is 12, so
                                // columnstring is " a, b " with its surrounding spaces.
                                columnstring = queryString.Substring(Pos1, Pos2 - Pos1);
                                // For the same query the template becomes "select {{columns}} from
                                // t", ready for a different column list to be put back in place of
                                // the marker.
                                replacedatalistquery = selectstr + " {{columns}} " + fromstr + queryAfterFrom;
                                string query = replacedatalistquery.Replace("{{columns}}", columnstring);
                            }
                            else
                            {
                                // A query with no "from " at all cannot be split, so the save is
                                // refused with code "417" and the transaction is rolled back.
                                if (reqTrans.StartedLocal)
                                    await actionRequest.RollbackTransactionAsync();
                                return ActionResponse<DataList>.CreateErrorResponse("417", "'From' doesn't exist in your datalist");
                            }

                        }
                    }
                    // Outside forms, the internal flag comes straight from the request instead of
                    // being forced to true.
                    isInternalDataList = dataList.IsInternalDataList;
                }
                // A missing UniqueId is derived from the name, so "Sales" becomes "ellano_Sales";
                // the request object itself is changed too.
                dataList.UniqueId = string.IsNullOrEmpty(dataList.UniqueId) ? "ellano_" + dataList.DataListName : dataList.UniqueId;
                entity.DataListName = dataList.DataListName;
                entity.DataListTypeId = dataList.DataListTypeId;
                entity.UniqueId = dataList.UniqueId;
                // DataSourceId 0 is stored as 1, the same default ImportDataListAsync applies.
                entity.DataSourceId = dataList.DataSourceId == 0 ? 1 : dataList.DataSourceId;
                entity.QueryString = dataList.QueryString;
                entity.ColumnString = columnstring;
                entity.ReplaceQueryString = replacedatalistquery;
                entity.QueryTypeId = dataList.QueryTypeId;
                if(dataList.ContactColumns!=null)
                {
                    // Comma-separated contact columns are stored pipe-separated, so "email,phone"
                    // becomes "email|phone"; a null value leaves the entity's field untouched.
                    entity.ContactColumns = dataList.ContactColumns.Replace(",","|");
                }
                entity.StartingDate = dataList.StartingDate;
                entity.TenureTypeId = dataList.TenureTypeId;
                entity.TenureValue = dataList.TenureValue;
                entity.TenureType = dataList.TenureType;
                // A missing NextRunDate is stored as DateTime's default value rather than as null.
                entity.NextRunDate = !dataList.NextRunDate.HasValue ? default(DateTime) : dataList.NextRunDate;
                entity.FlatTableName = dataList.FlatTableName;
                entity.IsFlatTable = dataList.IsFlatTable;
                entity.IsWhere = dataList.IsWhere;
                entity.IsInternalDataList = isInternalDataList;
                entity.HasIdentityFilter = dataList.HasIdentityFilter;
                entity.Parameters = dataList.Parameters;
                entity.TableTypeId = dataList.TableTypeId;
                entity.ProviderClass = dataList.ProviderClass;
                entity.IsCommon = dataList.IsCommon;
                // The dynamic query object is kept as JSON text; Json.NET writes a null object as
                // the text "null".
                entity.DynamicQuery = JsonConvert.SerializeObject(dataList.DynamicQuery);
                entity.CustomFilters = dataList.CustomFilters;
                entity.IsAutoData = dataList.IsAutoData;
                entity.InstalledAppId = dataList.InstalledAppId;
                entity.IsGroupBy = dataList.IsGroupBy;
                entity.EnableInsideWhere = dataList.EnableInsideWhere;
                ActionResponse<DataListEntity> result = await _repository.SaveAsync<DataListEntity>(actionRequest, entity);
                // A failed save, or a save that returns no entity, rolls back and returns the
                // repository's code and message unchanged.
                if (result.Status == ResponseStatus.Failure || result.Result == null)
                {
                    if (reqTrans.StartedLocal)
                        await actionRequest.RollbackTransactionAsync();
                    return ActionResponse<DataList>.CreateErrorResponse(result.Code, result.Message);
                }
                if (result.Result != null)
                {
                    // Imports of non-form lists take their columns from the supplied list instead
                    // of running the query against the database.
                    if (dataList.IsImport && !dataList.isForm)
                    {
                        if (dataList.DataListColumns != null)
                        {
                            // Columns are written only when the save produced a non-zero id, which
                            // every column row needs as its DataListId.
                            if (result.Result.__Id != 0)
                            {
                                // Each supplied column is upserted by alias under the saved id and
                                // stamped with the list's InstalledAppId.
                                foreach (Requests.DataListColumn dl in dataList.DataListColumns)
                                {
                                    Requests.DataListColumn dColreq = new Requests.DataListColumn();
                                    dColreq.DataListId = result.Result.__Id;
                                    dColreq.ColumnName = dl.ColumnName;
                                    dColreq.AliasName = dl.AliasName;
                                    dColreq.DataTypeId = dl.DataTypeId;
                                    dColreq.InstalledAppId = dataList.InstalledAppId;
                                    await SaveDataListColumnAsync(actionRequest, result.Result.__Id, dColreq);
                                }
                                
                                // Runs after all imported columns are saved; IsImport true makes
                                // it delete stored columns missing from the import without
                                // checking reports.
                                SelectResponse delcolsres = await DeleteDataListColumnsAsync(selectRequest, result.Result.__Id, dataList.DataListColumns, dataList.IsImport);
                                if (delcolsres.Status == ResponseStatus.Failure)
                                {
                                    if (reqTrans.StartedLocal)
                                        await actionRequest.RollbackTransactionAsync();
                                    return ActionResponse<DataList>.CreateErrorResponse(delcolsres.Code, delcolsres.Message);
                                }
                            }
                        }

                    }
                    else
                    {
                        // Non-import saves derive columns only when a column list was split out
                        // above, which excludes forms, data source 2 and empty queries.
                        if (!string.IsNullOrEmpty(columnstring))
                        {
                            if (!dataList.isForm)
                            {
                                Requests.DataList dobj = new Requests.DataList();
                                dobj.DataListId = result.Result.__Id;
                                dobj.DataListTypeId = dataList.DataListTypeId;
                                dobj.HasIdentityFilter = dataList.HasIdentityFilter;
                                dobj.QueryString = dataList.QueryString;
                                dobj.ColumnString = columnstring;
                                dobj.Parameters = dataList.Parameters;
                                dobj.PrimaryKeyColumn = dataList.PrimaryKeyColumn;
                                dobj.FromDate = dataList.FromDate;
                                dobj.ToDate = dataList.ToDate;
                                dobj.IsCommon = dataList.IsCommon;
                                dobj.InstalledAppId = dataList.InstalledAppId;
                                dobj.CustomFilters = dataList.CustomFilters;
                                // IsDelete true prunes stored columns that the query no longer
                                // returns, after checking that no report uses them.
                                ActionResponse res = await UpdateDataListColumnsAsync(actionRequest, dobj, true, useTransaction);
                                
                                if(res.Status == ResponseStatus.Failure)
                                {
                                    if (reqTrans.StartedLocal)
                                        await actionRequest.RollbackTransactionAsync();
                                    return ActionResponse<DataList>.CreateErrorResponse("417", res.Message);
                                }
                                
                            }
                        }
                    }
                    // The commit comes before the read-back, so the returned view reflects
                    // committed values such as the defaulted UniqueId and DataSourceId.
                    if (reqTrans.StartedLocal)
                        await actionRequest.CommitTransactionAsync();
                    selectRequest = SelectRequest.FromRequest(actionRequest);
                    // The response carries the freshly read view of the saved list, not the entity
                    // that was just written.
                    datalistinfo = await GetDataListAsync(selectRequest, result.Result.__Id);
                }
                return ActionResponse<DataList>.CreateSuccessResponse("DataList Saved Successfully", datalistinfo.Result);

            }

        }

        /// <summary>
        /// Fills custom filter placeholders with a fixed value: "null" for CustomQuery lists, an
        /// empty string for other types, using the filter names found in the CustomFilters JSON
        /// list.
        /// </summary>
        public string ReplaceCustomFiltersAsync(int DataListTypeId, string CustomFilters, string Query)
        {
            List<Requests.CustomFilter> customFilters = JsonHelper.DeserializeJson<List<Requests.CustomFilter>>(CustomFilters);
            if (customFilters != null)
            {
                for (int i = 0; i < customFilters.Count; i++)
                {
                    // Each pass lowercases the whole query, so once any filter exists the returned
                    // text is all lowercase; "where x = {{Region}}" becomes "where x = null" for a
                    // CustomQuery list.
                    if (DataListTypeId == (int)DataListType.CustomQuery)
                        Query = Query.ToLower().Replace("{{" + customFilters[i].FilterName.ToLower() + "}}", "null");
                    else
                        Query = Query.ToLower().Replace("{{" + customFilters[i].FilterName.ToLower() + "}}", "");
                }

            }
            return Query;
        }

        /// <summary>
        /// Rewrites bracketed expressions into eval(...) calls and fills the two rounding markers;
        /// the identity's "roundoff" setting gives the number of decimals.
        /// </summary>
        public string ReplaceCurrencyParametersAsync(SelectRequest srequest, string sql)
        {
            int decimals = srequest.Identity.GetSetting<int>("roundoff");
            // A roundoff of 0 falls back to 2 decimals.
            decimals = decimals == 0 ? 2 : decimals;
            List<string> value = sql.ToString().Split(",").ToList<string>();
            // The lazy pattern captures each bracket body without its brackets, so "a[b]c[d]"
            // gives "b" and "d".
            List<string> str = Regex.Matches(sql, @"\[(.*?)\]").Cast<Match>().Select(x => x.Groups[1].Value).ToList();
            str.ToList().ForEach(x =>
            {
                if (!string.IsNullOrEmpty(x))
                {
                    // Placeholders inside a bracket body are the texts between "{{" and "}}".
                    List<string> placeholders = Regex.Matches(x, @"{{(.*?)}}").Cast<Match>().Select(c => c.Groups[1].Value).ToList();
                    string OprtType = "";
                    string evalfun = "";
                    string replacestr = x;
                    placeholders.ToList().ForEach(o =>
                    {
                        // A placeholder splits on "|" and drops the "@operatortype" entry, so
                        // "+|@operatortype" leaves "+".
                        var fix = o.Split("|").ToList().Where(by => by.Trim() != "@operatortype").ToList();
                        if (fix.Count > 0)
                        {
                            // When a placeholder holds nothing besides "@operatortype", OprtType
                            // keeps the value set by an earlier placeholder in the same bracket.
                            OprtType = fix[0];
                        }
                        // The placeholder becomes the operator wrapped in "|| ' ' ||"
                        // concatenations, so the pieces join with spaces around the operator.
                        replacestr = replacestr.Replace("{{" + o + "}}", " || ' ' || " + OprtType + "  || ' ' || ");
                    });
                    // For "[price{{+|@operatortype}}tax]" this builds "eval(price || ' ' || +  ||
                    // ' ' || tax)".
                    evalfun = "eval(" + replacestr + ")";
                    // Replace swaps every occurrence of that bracketed text, so repeated identical
                    // brackets are all rewritten in one pass.
                    sql = sql.Replace("[" + x + "]", evalfun);
                }
            });
            if (sql.Contains("@decimalroundoff"))
            {
                // With the default of 2 decimals, "@decimalroundoff" becomes "decimal(18,2)";
                // "@roundoff" below becomes "2", and the two markers do not overlap.
                sql = sql.Replace("@decimalroundoff", "decimal(18," + decimals + ")");
            }
            if (sql.Contains("@roundoff"))
            {
                sql = sql.Replace("@roundoff", decimals.ToString());
            }
            return sql;
        }

        /// <summary>
        /// Turns EnableInsideWhere off for one data list; an unknown id writes nothing but still
        /// returns success.
        /// </summary>
        public async Task<ActionResponse> UpdateDataListWhereClauseAsync(ActionRequest request, long DataListId)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                // Built on request.Transaction so the read sees the same transaction the save
                // below writes in.
                SelectRequest sRequest = new SelectRequest(request.Transaction) { Identity = request.Identity };

                DataListEntity dcol = await _repository.GetAsync<DataListEntity>(sRequest, DataListId);
                if (dcol != null)
                {
                    dcol.EnableInsideWhere = false;
                    await _repository.SaveAsync<DataListEntity>(request, dcol);
                }
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("Updated successfully");
            }
        }

        public async Task<object> GetDataFromExternalApiAsync(SelectRequest request, long datalistid, int Page, int PageSize)
        {
            // The caller's filter and sort are saved and cleared so they do not shape the data
            // list lookup; GetDataListAsync then sets its own id filter.
            Exp exp = request.Filter();
            Ellano.Data.Sorting.SortList sort = request.GetSettings().SortBy;
            request.SortBy(null);
            request.Filter(null);
            Dictionary<string, dynamic> responsedata = new Dictionary<string, dynamic>();
            SelectResponse<DataList> datalistInfoRes = await GetDataListAsync(request, datalistid);
            if (datalistInfoRes.Result != null)
            {
                DataList datalistinfo = datalistInfoRes.Result;
                int countno = 0;
                // The provider is rebuilt from the stored ProviderClass string, which
                // RefreshDataListsAsync fills with an assembly-qualified type name.
                Providers.IDataListProvider providers = _reflectionhelper.Create<Providers.IDataListProvider>(datalistinfo.ProviderClass);
                // The paged case first makes an extra unpaged call just to count rows; it runs
                // before the saved filter and sort are put back and before paging is set.
                if (Page > 0 && PageSize > 0)
                {
                    dynamic countrecord = await providers.GetDataAsync(request, null);
                    countno = countrecord.Count;
                    // Page is one-based here, so Page 1 with PageSize 20 asks for zero-based page
                    // index 0.
                    request.SetPaging((Page - 1), PageSize);
                }
                request.Filter(exp);
                request.SortBy(sort);
                dynamic response = await providers.GetDataAsync(request, null);
                // The paged count comes from the first call; without paging it is the size of the
                // single response.
                dynamic count = PageSize > 0 ? countno : response.Count;
                responsedata.Add("Count", count);
                responsedata.Add("Data", response);
            }
            else
            {
                // When no data list has that id, only a null "Data" entry is returned and there is
                // no "Count" key.
                responsedata.Add("Data", null);
            }
            return responsedata;
        }

        /// <summary>
        /// Hands the table name and query to the stored procedure as p_TableName and p_QueryString;
        /// either value null returns a "400" error without calling the database.
        /// </summary>
        public async Task<ActionResponse> SaveFlatTableAsync(ActionRequest actionRequest, string datalistName, string queryString)
        {
            if (queryString != null && datalistName != null)
            {
                List<Parameter> parameters = new List<Parameter>();
                parameters.Add(new Parameter("p_TableName", datalistName));
                parameters.Add(new Parameter("p_QueryString", queryString));
                // Success only means the procedure call returned without throwing; its own result
                // is not read.
                await _repository.ExecuteProcedureAsync(actionRequest, "sp_Create_Refresh_FlatTable", parameters);
                return ActionResponse.CreateSuccessResponse("Flat table sucessfully created");
            }
            else
            {
                return ActionResponse.CreateErrorResponse("400", "Datalist name or query string are null");
            }
        }

        [SelectMethod(ApiName = "getprimarykeycolumn", AppName = "platform", Description = "Get primary key columnname by id", UniqueName = "primarykeycolumn_name", MethodName = "Getprimarykeycolumn", ModuleName = "datalists", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<DataListColumn>> GetPrimaryKeyColumnApiAsync(SelectRequest request, long datalistid)
        {
            return await GetPrimaryKeyColumnAsync(request, datalistid);
        }

        /// <summary>
        /// Finds the column flagged IsPrimaryKey for one data list, ANDed onto the caller's filter;
        /// UpdateDataListColumnsAsync sets that flag when it derives columns.
        /// </summary>
        public async Task<SelectResponse<DataListColumn>> GetPrimaryKeyColumnAsync(SelectRequest selectRequest, long dataListId)
        {
            Exp exp = selectRequest.Filter();
            exp &= Exp.Eq(DataListColumn.Property.DataListId.ToString(), dataListId);
            exp &= Exp.Eq(DataListColumn.Property.IsPrimaryKey.ToString(), true);
            selectRequest.Filter(exp);
            return await GetSingleAsync<DataListColumn>(selectRequest);
        }

        public string ReplaceIdentityFiltersAsync(SelectRequest srequest, string Query)
        {
            string defaultvalue = Query;
            string[] parameters = new string[] { "branchid", "userid", "managerid", "tenantid" };
            for (int i = 0; i < parameters.Length; i++)
            {
                string _IdentityFilter = parameters[i].Trim();
                if (!String.IsNullOrEmpty(Query))
                {
                    // Nothing is replaced when Identity.Settings is null, so the placeholders stay
                    // in the query text as they were.
                    if (Query.Contains("@" + _IdentityFilter) && srequest.Identity.Settings != null)
                    {
                        object val;
                        // Setting names match by substring and the first match wins, so a setting
                        // named "defaultbranchid" answers @branchid.
                        List<IdentitySetting> settings = srequest.Identity.Settings.FindAll(si => si.SettingName.Contains(_IdentityFilter));
                        // Without a matching setting, the AppIdentity property whose lowercased
                        // name equals the filter is read, such as UserId for "userid"; Single
                        // throws when no property, or more than one, matches.
                        if (settings != null && settings.Count != 0)
                            val = settings[0].SettingValue;
                        else
                            val = srequest.Identity.GetType().GetProperties().Where(x => x.Name.ToLower() == _IdentityFilter).Single().GetValue(srequest.Identity, null);

                        // For user id 42, "where owner = @userid" becomes "where owner = 42";
                        // every occurrence is replaced.
                        Query = Query.Replace("@" + _IdentityFilter, val.ToString());
                    }
                }
            }
            return Query;
        }
        [SelectMethod(ApiName = "getdata from api", AppName = "platform", Description = "get data from api", UniqueName = "ellano_datasources_datalist_getdatafromapi", MethodName = "GetDataFromApi", ModuleName = "datalist", PackageName = "ellano", ParamName1 = "datalistid")]
        public async Task<SelectResponse<ExpandoObject>> GetDataFromApiAsync(SelectRequest request, long datalistid)
        {
            // Page and PageSize 0 skip paging, so the external call returns all rows and Count is
            // the full response count.
            dynamic response = await GetDataFromExternalApiAsync(request, datalistid, 0, 0);
            dynamic expObject = new ExpandoObject();
            int exitcount = 0;
            bool isallow = true;
            List<dynamic> tablecolumns = new List<dynamic>() { };
            List<dynamic[]> tablerows = new List<dynamic[]>();
            // The "Data" entry is null only when no data list had the id, which leads to the "404"
            // response at the end.
            if (response["Data"] != null)
            {
                foreach (dynamic columns in response["Data"])
                {
                    // Item properties are read by reflection, so rows can be of any class type the
                    // provider returns.
                    Type t = columns.GetType();
                    int index = 0;
                    PropertyInfo[] propertys = t.GetProperties();
                    // Each row array is sized to its own item's property count, and values are
                    // stored in property order.
                    dynamic[] rows = new dynamic[propertys.Length];
                    foreach (PropertyInfo propertyname in propertys)
                    {
                        // Column names come only from the first item: isallow turns false once
                        // exitcount reaches that item's property count, so later items add values
                        // but no names.
                        if (exitcount <= propertys.Length)
                        {
                            if (isallow)
                            {
                                tablecolumns.Add(propertyname.Name);
                                exitcount++;
                                if (exitcount == propertys.Length)
                                {
                                    isallow = false;
                                }
                            }
                        }
                        rows[index] = propertyname.GetValue(columns);
                        index++;
                    }
                    tablerows.Add(rows);
                }
                // The result has the same columns, rows and error shape that GetDataAsync builds
                // from a DataTable.
                expObject.columns = tablecolumns;
                expObject.rows = tablerows;
                expObject.error = null;
                SelectResponse<ExpandoObject> ResponseDta = new SelectResponse<ExpandoObject>();
                ResponseDta.Result = expObject;
                ResponseDta.TotalRecords = tablerows.Count;
                ResponseDta.Code = "200";

                return ResponseDta;
            }
            // Code "404" means no data list had that id; an empty provider result still returns
            // "200" with no rows.
            return new SelectResponse<ExpandoObject> { Result = null, TotalRecords = 0, Code = "404" };
        }

        /// <summary>
        /// API form of the column list for one data list, ANDed onto whatever filter the request
        /// already has.
        /// </summary>
        [SelectMethod(ApiName = "get datalistcolumns by id", AppName = "platform", Description = "get datalistcolumns by id", UniqueName = "ellano_datasources_datalist_getdatalistcolumns", MethodName = "getdatalistcolumns", ModuleName = "datalist", PackageName = "ellano", ParamName1 = "datalistid")]
        public async Task<SelectResponse<List<DataListColumn>>> GetDataListColumnsApiAsync(SelectRequest selectRequest, long dataListId)
        {
            Exp exp = selectRequest.Filter();
            exp &= Exp.Eq(DataListColumn.Property.DataListId.ToString(), dataListId);
            selectRequest.Filter(exp);
            return await GetListAsync<DataListColumn>(selectRequest);
        }

        /// <summary>
        /// Upserts one column keyed by data list id and AliasName, so saving the same alias twice
        /// updates a single row instead of adding a second.
        /// </summary>
        private async Task<ActionResponse<DataListColumn>> SaveDataListColumnAsync(ActionRequest actionRequest, long DataListId, Requests.DataListColumn column)
        {
            using (RequestTransaction reqTrans = await actionRequest.BeginTransactionAsync())
            {
                DataListColumnEntity entity = new DataListColumnEntity();
                SelectRequest selectRequest = SelectRequest.FromRequest(actionRequest);
                // The alias lookup uses the DataListId parameter and extends the request's
                // existing filter.
                SelectResponse<DataListColumn> dcolinfo = await GetDataListColumnAsync(selectRequest, DataListId, column.AliasName);
                if (dcolinfo.Result != null)
                {
                    // A found column's id is written back into the caller's column object, which
                    // then takes the update path below.
                    column.DataListColumnId = dcolinfo.Result.DataListColumnId;
                    if (dcolinfo.Result.DataListColumnId != 0)
                        entity = await _repository.GetAsync<DataListColumnEntity>(selectRequest, dcolinfo.Result.DataListColumnId);
                }
                if (column.DataListColumnId == 0)
                {
                    entity.__IsNewEntity = true;
                }
                else
                {
                    // Any non-zero id, found by alias or supplied by the caller, loads that stored
                    // entity before its fields are overwritten.
                    entity = await _repository.GetAsync<DataListColumnEntity>(selectRequest, column.DataListColumnId);
                }

                // DataListId comes from column.DataListId, not from the parameter, which only keys
                // the alias lookup; callers in this class set both to the same value.
                entity.DataListId = column.DataListId;
                entity.DocPropertyId = column.DocPropertyId;
                entity.DocTypeId = column.DocTypeId;
                entity.ColumnName = column.ColumnName;
                entity.AliasName = column.AliasName;
                entity.DataTypeId = column.DataTypeId;
                entity.IsPrimaryKey = column.IsPrimaryKey;
                // A StaticFilterControlTypeId of 0 is stored as 1.
                entity.StaticFilterControlTypeId = column.StaticFilterControlTypeId == 0 ? 1 : column.StaticFilterControlTypeId;
                entity.InstalledAppId = column.InstalledAppId;
                ActionResponse<DataListColumnEntity> result = await _repository.SaveAsync<DataListColumnEntity>(actionRequest, entity);
                if (reqTrans.StartedLocal)
                    await actionRequest.CommitTransactionAsync();
            }
            // The response carries no entity; the callers in this class do not read it.
            return ActionResponse<DataListColumn>.CreateSuccessResponse("DataList Column Saved Successfully");

        }

        /// <summary>
        /// Exact match on data list id and AliasName, the key SaveDataListColumnAsync uses for its
        /// upserts.
        /// </summary>
        public async Task<SelectResponse<DataListColumn>> GetDataListColumnAsync(SelectRequest selectRequest, long dataListId, string AliasName)
        {
            Exp exp = selectRequest.Filter();
            exp &= Exp.Eq(DataListColumn.Property.DataListId.ToString(), dataListId);
            exp &= Exp.Eq(DataListColumn.Property.AliasName.ToString(), AliasName);
            selectRequest.Filter(exp);
            return await GetSingleAsync<DataListColumn>(selectRequest);
        }

        public async Task<SelectResponse<DataListColumn>> GetDataListColumnAsync(SelectRequest selectRequest, long dataListColumnId)
        {
            Exp exp = selectRequest.Filter();
            exp &= Exp.Eq(DataListColumn.Property.DataListColumnId.ToString(), dataListColumnId);
            selectRequest.Filter(exp);
            return await GetSingleAsync<DataListColumn>(selectRequest);
        }

        public async Task<SelectResponse<List<DataListColumn>>> GetDataListColumnsAsync(SelectRequest selectRequest, long dataListId)
        {
            Exp exp = selectRequest.Filter();
            exp &= Exp.Eq(DataListColumn.Property.DataListId.ToString(), dataListId);
            selectRequest.Filter(exp);
            return await GetListAsync<DataListColumn>(selectRequest);
        }

        /// <summary>
        /// Like the list form above, restricted to aliases in the given array through an In
        /// condition.
        /// </summary>
        public async Task<SelectResponse<List<DataListColumn>>> GetDataListColumnsAsync(SelectRequest selectRequest, long dataListId, string[] AliasName)
        {
            Exp exp = selectRequest.Filter();
            exp &= Exp.Eq(DataListColumn.Property.DataListId.ToString(), dataListId);
            exp &= Exp.In(DataListColumn.Property.AliasName.ToString(), AliasName);
            selectRequest.Filter(exp);
            return await GetListAsync<DataListColumn>(selectRequest);
        }

        /// <summary>
        /// Runs the data list's query with "limit 0" to learn its result columns, maps each back to
        /// its source expression, then upserts one column record per result column. Placeholders
        /// are filled with harmless values first so the probe query can run without real inputs.
        /// With IsDelete true, stored columns the query no longer returns are then pruned.
        /// </summary>
        public async Task<ActionResponse> UpdateDataListColumnsAsync(ActionRequest areuqest, Requests.DataList dtobj, bool IsDelete, bool useTransaction=false)
        {
            SelectRequest sRequest = SelectRequest.FromRequest(areuqest);
            List<Requests.DataListColumn> datalistcolums = new List<Requests.DataListColumn>();
            List<Ellano.Data.Parameter> paramsList = new List<Ellano.Data.Parameter>();
            // The trimmed text only decides whether the date branch below runs; the split there
            // reads dtobj.Parameters itself.
            string parameters = dtobj.Parameters;
            if (!string.IsNullOrEmpty(dtobj.Parameters))
                parameters = dtobj.Parameters.Trim();
            // "select a from t" becomes "select a from t limit 0", returning the column schema
            // with no rows.
            string Query = dtobj.QueryString + " limit 0";
            if (!string.IsNullOrEmpty(dtobj.CustomFilters))
            {
                // Custom filter placeholders become "null" or empty text, and the query turns
                // lowercase when any filter is defined.
                ReplaceCustomFilters(dtobj.DataListTypeId, dtobj.CustomFilters, ref Query);
            }
            // Identity placeholders get the current identity's values inlined as literal text
            // before the probe runs.
            if (dtobj.HasIdentityFilter)
                Query = ReplaceIdentityFiltersAsync(sRequest, Query);
            // Any "{rolesetting" marker is handed to GetRoleSetting with two empty strings before
            // the probe runs.
            if (Query.Contains("{rolesetting"))
            {
                Query = GetRoleSetting(Query,"","");
            }
            // CustomQuery lists with "@" placeholders must declare them: each pipe-separated name,
            // such as "@region|@year", becomes "null", and no Parameters at all fails with a
            // message.
            if (dtobj.DataListTypeId == (long)DataListType.CustomQuery)
            {
                if (Query.Contains("@"))
                {
                    if (!String.IsNullOrEmpty(dtobj.Parameters))
                    {
                        string[] parms = dtobj.Parameters.Split("|");
                        for (int i = 0; i < parms.Length; i++)
                        {
                            Query = Query.Replace(parms[i].Trim(), "null");
                        }
                    }
                    else
                    {
                        return new ActionResponse() { Message = "Please Enter Parameters", Status = ResponseStatus.Failure };
                    }
                }
            }
            else
            {
                // Other list types fill "@fromdate" and "@todate" with quoted dates and set every
                // other declared parameter to null.
                if (!String.IsNullOrEmpty(parameters))
                {
                    string[] date = dtobj.Parameters.Split("|");
                    // FromDate is today at midnight, while ToDate is one day after the current
                    // moment, not midnight; at 3:30 PM that gives "12:00:00 AM" today and
                    // "03:30:00 PM" tomorrow.
                    string FromDate = DateTime.Now.Date.ToString("yyyy/MM/dd hh:mm:ss tt");
                    string ToDate = DateTime.Now.AddDays(1).ToString("yyyy/MM/dd hh:mm:ss tt");
                    for (int i = 0; i < date.Length; i++)
                    {
                        string ftdate = date[i].Trim();
                        if (ftdate == "@fromdate")
                            Query = Query.Replace("@fromdate", "'" + FromDate + "'");
                        else if (ftdate == "@todate")
                            Query = Query.Replace("@todate", "'" + ToDate + "'");
                        else
                            Query = Query.Replace(date[i].Trim(), "null");
                    }
                }
            }
            // Bracketed eval expressions and the rounding markers are rewritten using the
            // identity's roundoff setting.
            Query = ReplaceCurrencyParametersAsync(sRequest, Query);
            int decimals = sRequest.Identity.GetSetting<int>("roundoff");
            decimals = decimals == 0 ? 2 : decimals;
            if (Query.Contains("@decimalroundoff"))
            {
                Query = Query.Replace("@decimalroundoff", "decimal(18," + decimals + ")");
            }
            if (Query.Contains("@roundoff"))
            {
                Query = Query.Replace("@roundoff", decimals.ToString());
            }
            

            Ellano.Data.IDbTransaction transc = null;
            // With useTransaction the probe runs inside areuqest's transaction; otherwise it runs
            // on a request with a null transaction.
            if (useTransaction)
            {
                transc = areuqest.Transaction;
            }
            SelectRequest srequest = new SelectRequest(transc) { Identity = sRequest.Identity };

            long tenantid = srequest.Identity.TenantId;
            // For lists marked IsCommon, TenantId is set to 0 for the probe, and the finally block
            // restores the saved value on success or failure.
            if (dtobj.IsCommon)
            {
                srequest.Identity.TenantId = 0;
            }

            DataTable dt;
            try
            {
                dt = await GetDataTableAsync(srequest, Query, paramsList);
            }
            catch (Exception ex)
            {
                // A failing probe returns the exception message as a failure, which
                // SaveDataListAsync turns into a "417" error and a rollback.
                return new ActionResponse() { Message = ex.Message, Status = ResponseStatus.Failure };
            }
            finally
            {
                if (dtobj.IsCommon)
                    srequest.Identity.TenantId = tenantid;
            }
                
            if (dt != null)
            {
                DataColumnCollection colmns = dt.Columns;
                for (int c = 0; c < colmns.Count; c++)
                {
                    string Col = "";
                    string As = "as ";
                    // A "*" column list maps each result column to itself, because there are no
                    // expressions to search.
                    if (dtobj.ColumnString.Trim() == "*")
                    {
                        Col = colmns[c].ColumnName;
                    }
                    else
                    {
                        // The result column's name selects the matching entry of the lowercased
                        // column list; for " t.a as total, b" and column "total" it returns "t.a
                        // as total".
                        string colName = GetColumnName(dtobj.ColumnString.ToLower(), colmns[c].ColumnName);
                        // Text before the last "as " is the source expression, so "t.a as total"
                        // gives ColumnName "t.a" while AliasName stays "total".
                        if (colName.LastIndexOf(As) > -1)
                            Col = colName.Substring(0, colName.LastIndexOf(As)).Trim();
                        else
                            Col = colName;
                    }
                    // A column is primary key when its expression equals PrimaryKeyColumn
                    // lowercased and trimmed, such as "t.id" for "T.Id ".
                    bool pkCol = false;
                    if (!string.IsNullOrEmpty(dtobj.PrimaryKeyColumn))
                    {
                        if (Col == dtobj.PrimaryKeyColumn.ToLower().Trim())
                            pkCol = true;
                    }
                    // Result columns that no list entry matches get an empty name and are skipped,
                    // so no record is saved for them.
                    if (!string.IsNullOrEmpty(Col))
                    {
                        // The .NET type name of the result column picks the stored type id, for
                        // example Int64 gives 4 and an unlisted type gives 0.
                        var dataTypeId = GetDataTypeId(colmns[c].DataType.Name.ToString());
                        Requests.DataListColumn dColreq = new Requests.DataListColumn();
                        dColreq.DataListId = dtobj.DataListId;
                        dColreq.ColumnName = Col.Trim();
                        // The alias is the result column name, which later saves and prunes use as
                        // the column's identity.
                        dColreq.AliasName = colmns[c].ColumnName;
                        dColreq.DataTypeId = dataTypeId;
                        dColreq.IsPrimaryKey = pkCol;
                        dColreq.InstalledAppId = dtobj.InstalledAppId;
                        
                        await SaveDataListColumnAsync(areuqest, dtobj.DataListId, dColreq);

                        datalistcolums.Add(dColreq);
                    }
                    
                }
                // IsImport false makes the prune check reports before deleting anything.
                if (IsDelete)
                {
                    SelectResponse res = await DeleteDataListColumnsAsync(sRequest, dtobj.DataListId, datalistcolums,false);
                    if (res.Status == ResponseStatus.Failure)
                    {
                        return ActionResponse.CreateErrorResponse("417", res.Message);
                    }
                }
            }
            return new ActionResponse { Message = "Updated dataListColumns sucessfully", Status = ResponseStatus.Success };
        }

        /// <summary>
        /// Deletes stored columns of a data list whose alias is missing from dataListColumns.
        /// Outside imports it refuses, deleting nothing, when any such column is still used by a
        /// report of that data list.
        /// </summary>
        private async Task<SelectResponse> DeleteDataListColumnsAsync(SelectRequest srequest, long DataListId, List<Requests.DataListColumn> dataListColumns,bool IsImport)
        {
            // GetDataListColumnsAsync and GetDataListColumnAsync append to the request filter, so
            // the base filter is put back after each call to keep conditions from piling up.
            Exp baseFilter = srequest.Filter();
            SelectResponse<List<DataListColumn>> Getdatalistcolumns = await GetDataListColumnsAsync(srequest, DataListId);
            srequest.Filter(baseFilter);
            if (Getdatalistcolumns.Result != null)
            {
                List<DataListColumn> dellist = Getdatalistcolumns.Result;

                if (Getdatalistcolumns.Result.Count > 0)
                {
                    // Every kept column found by alias is removed from dellist, leaving only the
                    // stored columns that are to go.
                    foreach (Requests.DataListColumn dlcol in dataListColumns)
                    {
                        if (dlcol != null)
                        {
                            SelectResponse<DataListColumn> c = await GetDataListColumnAsync(srequest, DataListId, dlcol.AliasName);
                            srequest.Filter(baseFilter);
                            SelectResponse<DataListColumn> dlcolInfo = c;
                            if (dlcolInfo.Result != null)
                            {
                                var del = dellist.Where(x => x.DataListColumnId == dlcolInfo.Result.DataListColumnId).FirstOrDefault();
                                if (del != null)
                                {
                                    dellist.Remove(del);
                                }
                            }
                        }

                    }
                    List<string> completeErrorMsg = new List<string>();
                    List<long> deleteColIds = new List<long>();
                    long currentDatalistColumnId = 0;
                    if (dellist.Count > 0)
                    {
                        // The deletes need an ActionRequest, built from the same select request.
                        ActionRequest arequest = ActionRequest.FromRequest(srequest);
                        if (!IsImport)
                        {
                            // The report check runs only outside imports; imports delete stale
                            // columns without consulting reports.
                            IReportManager _reportManager = DependencyConfig.Resolve<IReportManager>();
                            SelectResponse<List<Ellano.Platform.Analytics.Infos.Report>> reportsResponse = await _reportManager.GetReportsByDataListIdAsync(srequest, DataListId);
                            // A null report list is replaced by an empty one, which is also stored
                            // back on the response.
                            List<Ellano.Platform.Analytics.Infos.Report> reports = reportsResponse.Result ?? (reportsResponse.Result = new List<Ellano.Platform.Analytics.Infos.Report>());
                            List<Tuple<string, string>> columnNdRpt = new List<Tuple<string, string>>();
                            
                            Dictionary<long, List<Ellano.Platform.Analytics.Infos.ReportColumn>> reportColumnsDict = new Dictionary<long, List<Ellano.Platform.Analytics.Infos.ReportColumn>>();
                            List<Ellano.Platform.Analytics.Infos.ReportColumn> outPram = null;
                            for (int i = 0; i < dellist.Count; i++)
                            {
                                DataListColumn delColumn = dellist[i];
                                for (int r = 0; r < reports.Count; r++)
                                {
                                    // Each report's columns are loaded once and cached in the
                                    // dictionary, however many stale columns are checked against
                                    // them.
                                    if (!reportColumnsDict.TryGetValue(reports[r].ReportId, out outPram))
                                    {
                                        SelectResponse<List<Ellano.Platform.Analytics.Infos.ReportColumn>> reportColumnResponse = await _reportManager.GetReportColumnsAsync(srequest, reports[r].ReportId);
                                        outPram = reportColumnResponse.Result == null ? new List<Ellano.Platform.Analytics.Infos.ReportColumn>() : reportColumnResponse.Result;
                                        reportColumnsDict.TryAdd(reports[r].ReportId, outPram);
                                    }
                                    List<string> colnames = outPram.Select(x => x.ColumnName).ToList();
                                    // Report usage is matched on ColumnName, the source
                                    // expression, while the kept check above matched on AliasName.
                                    if (colnames.Contains(delColumn.ColumnName))
                                    {
                                        columnNdRpt.Add(new Tuple<string, string>(reports[r].ReportName, delColumn.ColumnName));
                                    }
                                }
                                // A column found in no report is queued for deletion; one found in
                                // any report is left in place.
                                var col = columnNdRpt.Find(x => x.Item2 == delColumn.ColumnName);
                                if (col == null)
                                    deleteColIds.Add(delColumn.DataListColumnId);
                            }
                            if (columnNdRpt.Count > 0)
                            {
                                
                                // Usages group by report name, so stale columns "a" and "b" used
                                // in report R give "<br>a, b columns were used in R report".
                                List<List<Tuple<string, string>>> colsWithReport = columnNdRpt.GroupBy(x => x.Item1).Select(x => x.ToList()).ToList();
                                for(int i = 0; i < colsWithReport.Count; i++)
                                {
                                    completeErrorMsg.Add("<br>" + string.Join(", ", colsWithReport[i].Select(x => x.Item2)) + " columns were used in " + colsWithReport[i][0].Item1 +" report");
                                }
                            }
                            if (reports.Count == 0)
                                deleteColIds = deleteColIds.Concat(dellist.Select(x => x.DataListColumnId)).ToList();

                            // Any column still in use blocks the whole prune, including stale
                            // columns that no report uses.
                            if (completeErrorMsg.Count > 0)
                            {
                                reportColumnsDict.Clear();
                                dellist = new List<DataListColumn>();
                                return SelectResponse.CreateErrorResponse("417", string.Join(", ", completeErrorMsg) + ",<br> Please delete above columns from mentioned reports to save datalist.");
                            }
                            for(int i = 0; i < deleteColIds.Count; i++)
                            {
                                await DeleteDataListColumnAsync(arequest, deleteColIds[i]);
                            }
                            reportColumnsDict.Clear();
                        }
                        else
                        {
                            // Import mode deletes every stale column one by one, each through
                            // DeleteDataListColumnAsync.
                            foreach (DataListColumn dc in dellist)
                            {
                                await DeleteDataListColumnAsync(arequest, dc.DataListColumnId);
                            }
                        }
                    }
                }
            }
            return new SelectResponse { Message = "Columns deleted sucessfully", Status = ResponseStatus.Success };
        }

        /// <summary>
        /// Imports the lists in order and returns at the first failure with its code and message;
        /// this method does not roll back lists imported before that point.
        /// </summary>
        public async Task<ActionResponse<List<DataList>>> ImportDataListsAsync(ActionRequest actionRequest, List<Providers.DataList> dataLists)
        {
            List<DataList> lists = new List<DataList>();
            if (dataLists != null && dataLists.Count > 0)
            {
                for (int i = 0; i < dataLists.Count; i++)
                {
                   ActionResponse<DataList> res = await ImportDataListAsync(actionRequest, dataLists[i]);
                   // Successful imports with a null result are skipped without an error.
                   if(res.Result != null && res.Status == ResponseStatus.Success)
                    {
                        lists.Add(res.Result);
                    }
                    else if (res.Status == ResponseStatus.Failure)
                    {
                        return ActionResponse<List<DataList>>.CreateErrorResponse(res.Code,res.Message);
                    }
                }
            }
            return ActionResponse<List<DataList>>.CreateSuccessResponse("DataLists imported sucessfully", lists);
        }

        /// <summary>
        /// Maps an exported data list back to a save request, attaches it to the installed data
        /// lists app, and upserts it by UniqueId through SaveDataListAsync.
        /// </summary>
        public async Task<ActionResponse<DataList>> ImportDataListAsync(ActionRequest actionRequest, Providers.DataList dataList)
        {
            if (dataList == null)
                return ActionResponse<DataList>.CreateErrorResponse("1", "Data list cannot be null");
            long installedAppId = 0;
            Requests.DataList obj = new Requests.DataList();
            List<Requests.DataListColumn> datalistcolmns = new List<Requests.DataListColumn>();
            IAppManager _datalistManager = DependencyConfig.Resolve<IAppManager>();
            SelectRequest selectRequest = SelectRequest.FromRequest(actionRequest);
            // The installed app is looked up by a fixed unique name; when it is not found,
            // InstalledAppId stays 0 on the list and on every column.
            SelectResponse<Apps.Infos.InstalledApp> installedAppResponse = await _datalistManager.GetInstalledAppAsync(selectRequest, "Ellano_Platform_DataLists_DataLists_App_DataLists");
            if (installedAppResponse.Status == ResponseStatus.Success && installedAppResponse.Result != null)
                installedAppId = installedAppResponse.Result.InstalledAppId;
            if(dataList.DataListColumns!=null)
            {
                foreach (Requests.DataListColumn item in dataList.DataListColumns)
                {
                    item.InstalledAppId = installedAppId;
                    datalistcolmns.Add(item);
                }
            }
            obj.ContactColumns = dataList.ContactColumns;
            obj.DataListName = dataList.DataListName;
            obj.DataListTypeId = dataList.DataListType;
            // UniqueId is the text form of the exported UniqueKey, the same key
            // ExportDataListAsync wraps.
            obj.UniqueId = dataList.UniqueId.ToString();
            obj.DataSourceId = dataList.DataSourceId == 0 ? 1 : dataList.DataSourceId;
            obj.QueryString = dataList.QueryString;
            obj.StartingDate = dataList.StartingDate;
            obj.TenureType = dataList.TenureType;
            // Convert.ToInt32 throws on a value that does not fit an int.
            obj.TenureValue = Convert.ToInt32(dataList.TenureValue);
            obj.TenureTypeId = dataList.TenureTypeId;
            obj.StoredProcedureName = dataList.StoredProcedureName;
            obj.NextRunDate = dataList.NextRunDate;
            obj.Scheduler = dataList.Scheduler;
            obj.DataListColumns = datalistcolmns;
            obj.IsWhere = dataList.IsWhere;
            // IsImport sends SaveDataListAsync down the import path, which saves the supplied
            // columns instead of probing the query.
            obj.IsImport = true;
            obj.IsInternalDataList = dataList.IsInternalDataList;
            obj.HasIdentityFilter = dataList.HasIdentityFilter;
            obj.Parameters = dataList.Parameters;
            obj.IsCommon = dataList.IsCommon;
            obj.CustomFilters = dataList.CustomFilters;
            obj.IsAutoData = dataList.IsAutoData;
            // An existing list with the same UniqueId is updated in place instead of a duplicate
            // being inserted.
            SelectResponse<DataList> datalistinfo = await GetDataListAsync(selectRequest, obj.UniqueId);
            if (datalistinfo.Result != null)
            {
                obj.DataListId = datalistinfo.Result.DataListId;
            }
            obj.FlatTableName = dataList.FlatTableName;
            obj.QueryTypeId = (int)dataList.QueryType;
            return await SaveDataListAsync(actionRequest, obj);
        }

        /// <summary>
        /// Builds the portable form of one data list and its columns, the same Providers.DataList
        /// shape ImportDataListAsync reads back.
        /// </summary>
        public async Task<SelectResponse<Providers.DataList>> ExportDataListAsync(SelectRequest srequest, long DataListId)
        {
            SelectResponse<DataList> datalist = await GetDataListAsync(srequest, DataListId);
            if (datalist.Result != null)
            {
                // UniqueId is wrapped in UniqueKey, and RemoteId carries VersionGuid for the list
                // and for each column.
                var datalistdata = new Providers.DataList
                {
                    DataListName = datalist.Result.DataListName,
                    DataListType = datalist.Result.DataListTypeId,
                    UniqueId = new UniqueKey(datalist.Result.UniqueId),
                    QueryString = datalist.Result.QueryString,
                    QueryType = datalist.Result.QueryTypeId,
                    SearchColumns = datalist.Result.SearchColumns,
                    ContactColumns = datalist.Result.ContactColumns,
                    Parameters = datalist.Result.Parameters,
                    StartingDate = datalist.Result.StartingDate,
                    TenureType = datalist.Result.TenureType,
                    TenureTypeId = datalist.Result.TenureTypeId,
                    TenureValue = datalist.Result.TenureValue,
                    NextRunDate = datalist.Result.NextRunDate,
                    StoredProcedureName = datalist.Result.StoredProcedureName,
                    FlatTableName = datalist.Result.FlatTableName,
                    IsFlatTable = datalist.Result.IsFlatTable,
                    Scheduler = datalist.Result.Scheduler,
                    OnEvent = datalist.Result.OnEvent,
                    SortBy = datalist.Result.SortBy,
                    IsStoredProcedure = datalist.Result.IsStoredProcedure,
                    ProviderClass = datalist.Result.ProviderClass,
                    DataSourceId = datalist.Result.DataSourceId,
                    IsWhere = datalist.Result.IsWhere,
                    IsInternalDataList = datalist.Result.IsInternalDataList,
                    HasIdentityFilter = datalist.Result.HasIdentityFilter,
                    RemoteId = datalist.Result.VersionGuid,
                    IsCommon = datalist.Result.IsCommon,
                    CustomFilters = datalist.Result.CustomFilters,
                    IsAutoData=datalist.Result.IsAutoData
                };
                SelectResponse<List<DataListColumn>> datalistcolumns = await GetDataListColumnsAsync(srequest, DataListId);
                List<Requests.DataListColumn> dlcolumns = new List<Requests.DataListColumn>();
                if (datalistcolumns.Result != null && datalistcolumns.Result.Count > 0)
                {
                    foreach (DataListColumn item in datalistcolumns.Result)
                    {
                        dlcolumns.Add(new Requests.DataListColumn
                        {
                            ColumnName = item.ColumnName,
                            AliasName = item.AliasName,
                            DataTypeId = item.DataTypeId,
                            RemoteId = item.VersionGuid,
                            StaticFilterControlTypeId=item.StaticFilterControlTypeId
                        });
                    }
                    // DataListColumns stays unset when the list has no columns.
                    datalistdata.DataListColumns = dlcolumns;
                }
                return SelectResponse<Providers.DataList>.CreateSuccessResponse("datalist exported sucessfully", datalistdata, 0);
            }
            // A failed lookup keeps its own code and message; a plain miss gives "404".
            if (datalist.Status== ResponseStatus.Failure)
                return SelectResponse<Providers.DataList>.CreateErrorResponse(datalist.Code, datalist.Message);
            return SelectResponse<Providers.DataList>.CreateErrorResponse("404", "datalist does not exists");
        }

        [SelectMethod(ApiName = "get datalist by id", AppName = "", Description = "get datalist by id", UniqueName = "ellano_datasources_datalist_getbyid", MethodName = "getdatalist", ModuleName = "datasources", PackageName = "ellano", ParamName1 = "datalistid")]
        public async Task<SelectResponse<DataList>> GetDataListByIdAsync(SelectRequest selectRequest, long dataListId)
        {
            string query = "";
            SelectResponse<DataList> datalistinfo = await GetDataListAsync(selectRequest, dataListId);
            if (datalistinfo.Result != null)
            {
                // Lists with QueryTypeId 1 have their query text rebuilt from stored columns,
                // tables, joins and condition groups each time they are read.
                if (datalistinfo.Result.QueryTypeId == 1)
                {
                    IDocTypeManager doctypemanager = DependencyConfig.Resolve<IDocTypeManager>();
                    Requests.Query queryRequest = new Requests.Query();
                    List<long> docTypeIds = new List<long>();
                    List<Ellano.Platform.Forms.Infos.DocProperty> docProperties = new List<Ellano.Platform.Forms.Infos.DocProperty>();
                    SelectResponse<List<DataListColumn>> datalistcolumns = await GetDataListColumnsAsync(selectRequest, dataListId);
                    SelectResponse<List<DataListConditionGroup>> dataListConditionGroupinfo = await _GetDataListConditionGroupsAsync(selectRequest, dataListId);
                    SelectResponse<List<DataListJoin>> datalistjoins = await _GetDataListJoinsAsync(selectRequest, dataListId);
                    SelectResponse<List<DataListTable>> datalisttables = await _GetDataListTablesAsync(selectRequest, dataListId);
                    queryRequest.DocProperties = datalistcolumns.Result;
                    queryRequest.DocTables = datalisttables.Result;
                    // The doc type id list is always empty here.
                    queryRequest.DocTypeIds = docTypeIds;
                    queryRequest.ConditionGroups = dataListConditionGroupinfo.Result;
                    queryRequest.DataListJoins = datalistjoins.Result;
                    queryRequest.datalistid = datalistinfo.Result.DataListId;
                    ActionRequest request = ActionRequest.FromRequest(selectRequest);
                    // BuildQueryAsync also runs the built query through GetDataAsync, but only its
                    // text is used here.
                    ActionResponse<Query> querystring = await BuildQueryAsync(request, queryRequest);
                    if (querystring.Result != null)
                    {
                        query = querystring.Result.QueryString;
                    }
                    // Only the returned copy changes; nothing is saved, and a failed build leaves
                    // QueryString empty.
                    datalistinfo.Result.QueryString = query;
                }
            }
            return datalistinfo;
        }

        [SelectMethod(ApiName = "get setting option by uniqueid and providerid", AppName = "platform", Description = "uniqueid(string) and providerid is required", UniqueName = "ellano_datasources_settingoptions_getbyuniqueidandProviderId", MethodName = "settingoptions", ModuleName = "datasources", PackageName = "ellano", ParamName1 = "uniqueid", ParamName2 = "providerid")]
        public async Task<SelectResponse<SourceSettingOption>> GetSourceSettingOptionsAsync(SelectRequest request, string UniqueId, long DataSourceProviderId)
        {
            Exp exp = Exp.Eq(SourceSettingOption.Property.UniqueId.ToString(), UniqueId) & Exp.Eq(SourceSettingOption.Property.DataSourceProviderId.ToString(), DataSourceProviderId);
            Exp filter = request.Filter();
            // The provider and UniqueId conditions are ANDed with the caller's filter only when
            // one exists.
            exp = filter == null ? exp : exp &= filter;
            request.Filter(exp);
            return await GetSingleAsync<SourceSettingOption>(request);
        }

        [SelectMethod(ApiName = "get datasourceprovider by uniqueid", AppName = "platform", Description = "uniqueid(string) is required", UniqueName = "ellano_datasources_datasourceproviders_getbyuniqueid", MethodName = "providers", ModuleName = "datasources", PackageName = "ellano", ParamName1 = "uniqueId")]
        public async Task<SelectResponse<DataSourceProvider>> GetDataSourceProviderAsync(SelectRequest request, string UniqueId)
        {
            // Exceptions come back as "417" with ex.ToString(), stack trace included, instead of
            // propagating to the caller.
            try
            {
                Exp exp = request.Filter();
                exp &= Exp.Eq(DataSourceProvider.Property.UniqueId.ToString(), UniqueId);
                request.Filter(exp);
                return await GetSingleAsync<DataSourceProvider>(request);
            }
            catch (Exception ex)
            {
                return SelectResponse<DataSourceProvider>.CreateErrorResponse("417", ex.ToString());
            }
        }

        /// <summary>
        /// Same catch-all form as the UniqueId overload, keyed by DataSourceProviderId instead.
        /// </summary>
        [SelectMethod(ApiName = "get datasource provider by id", AppName = "platform", Description = "Get the datasourceprovider by id", UniqueName = "ellano_datasources_datasourceproviders_getbyid", MethodName = "providers", ModuleName = "datasources", PackageName = "ellano")]
        public async Task<SelectResponse<DataSourceProvider>> GetDataSourceProviderAsync(SelectRequest request, long DataSourceProviderId)
        {
            try
            {
                Exp exp = request.Filter();
                exp &= Exp.Eq(DataSourceProvider.Property.DataSourceProviderId.ToString(), DataSourceProviderId);
                request.Filter(exp);
                return await GetSingleAsync<DataSourceProvider>(request);
            }
            catch (Exception ex)
            {
                return SelectResponse<DataSourceProvider>.CreateErrorResponse("417", ex.ToString());
            }
        }

        /// <summary>
        /// Exceptions become "417" responses carrying ex.ToString(), like the provider lookups
        /// above.
        /// </summary>
        [SelectMethod(ApiName = "get datasource by uniqueid", AppName = "platform", Description = "Get the datasource by uniqueid", UniqueName = "ellano_datasources_getbyuniqueid", MethodName = "get", ModuleName = "datasources", PackageName = "ellano", ParamName1 = "uniqueid")]
        public async Task<SelectResponse<DataSource>> GetDataSourceAsync(SelectRequest request, string UniqueId)
        {
            try
            {
                Exp exp = request.Filter();
                exp &= Exp.Eq(DataSource.Property.UniqueId.ToString(), UniqueId);
                request.Filter(exp);
                return await GetSingleAsync<DataSource>(request);
            }
            catch (Exception ex)
            {
                return SelectResponse<DataSource>.CreateErrorResponse("417", ex.ToString());
            }
        }

        /// <summary>
        /// Unlike the UniqueId overload, this lookup has no try/catch, so exceptions propagate to
        /// the caller.
        /// </summary>
        [SelectMethod(ApiName = "get datasource by id", AppName = "platform", Description = "Get the datasource by id", UniqueName = "ellano_datasources_getbyid", MethodName = "get", ModuleName = "datasources", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<DataSource>> GetDataSourceAsync(SelectRequest request, long DataSourceId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(DataSource.Property.DataSourceId.ToString(), DataSourceId);
            request.Filter(exp);
            return await GetSingleAsync<DataSource>(request);
        }
        [SelectMethod(ApiName = "get datasource provider", AppName = "platform", Description = "Get the datasourceproviders", UniqueName = "ellano_datasources_datasourceproviders_getall", MethodName = "providers", ModuleName = "datasources", PackageName = "ellano")]
        public async Task<SelectResponse<List<DataSourceProvider>>> GetDataSourceProvidersAsync(SelectRequest request)
        {
            return await GetListAsync<DataSourceProvider>(request);
        }

        /// <summary>
        /// Lists data sources of one provider, ANDed onto the caller's filter.
        /// </summary>
        [SelectMethod(ApiName = "get datasources by providerid", AppName = "platform", Description = "providerid is required", UniqueName = "ellano_datasources_datasources_getbyproviderid", MethodName = "get", ModuleName = "datasources", PackageName = "ellano", ParamName1 = "providerid")]
        public async Task<SelectResponse<List<DataSource>>> GetDataSourcesByProviderIdAsync(SelectRequest request, long dataSourceProviderId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(DataSource.Property.DataSourceProviderId.ToString(), dataSourceProviderId);
            request.Filter(exp);
            return await GetListAsync<DataSource>(request);
        }

        /// <summary>
        /// Upserts every active IDataSourceProvider type and its setting options, keyed by
        /// UniqueId, inside a single transaction.
        /// </summary>
        [SelectMethod(ApiName = "refresh datasourceproviders", AppName = "platform", Description = "Refresh Datasource Providers", UniqueName = "ellano_datasources_datasourceproviders_refresh", MethodName = "refreshdatasourceprovider", ModuleName = "datasourceproviders", PackageName = "ellano")]
        public async Task<ActionResponse<DataSourceProvider>> RefreshDataSourceProvidersAsync(ActionRequest request)
        {
            try
            {
                IReflectionHelper helper = _reflectionhelper;
                // ignoreInactivePlugins true leaves out providers from inactive plugins.
                IEnumerable<Type> DatasourceProviders = helper.FindClassesOfType<Providers.IDataSourceProvider>(ignoreInactivePlugins: true);
                DataSourceProviderEntity entity = new DataSourceProviderEntity();
                ActionResponse<DataSourceProviderEntity> _result = new ActionResponse<DataSourceProviderEntity>();
                // Unlike RefreshDataListsAsync, all providers share one transaction, so the final
                // commit or rollback covers every provider.
                using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
                {

                    SelectRequest srequest = SelectRequest.FromRequest(request);
                    foreach (Type provider in DatasourceProviders)
                    {
                        Providers.IDataSourceProvider dataSourceProvider = (Providers.IDataSourceProvider)Activator.CreateInstance(provider, true);
                        // Each lookup gets a fresh SelectRequest because the lookup ANDs its
                        // UniqueId condition onto the request filter.
                        SelectResponse<DataSourceProvider> datasourceproviderinfo = await GetDataSourceProviderAsync(SelectRequest.FromRequest(request), dataSourceProvider.UniqueId.ToString());
                        if (datasourceproviderinfo.Result == null)
                        {
                            AppIdentity identity = srequest.Identity;
                            // New rows get creator, UTC creation time and statusid 1; existing
                            // rows keep theirs.
                            entity = new DataSourceProviderEntity
                            {
                                UniqueId = dataSourceProvider.UniqueId.ToString(),
                                createdby = identity.UserId,
                                createddate = DateTime.UtcNow,
                                statusid = 1
                            };
                            entity.__IsNewEntity = true;
                        }
                        else
                        {
                            entity =
                                await _repository.GetAsync<DataSourceProviderEntity>(srequest,
                                    datasourceproviderinfo.Result.DataSourceProviderId);
                            entity.__IsNewEntity = false;
                        }
                        entity.UniqueId = dataSourceProvider.UniqueId.ToString();
                        // ProviderClass is the provider's ClassPackage text, not its
                        // assembly-qualified type name.
                        entity.ProviderClass = dataSourceProvider.ClassPackage.ToString();
                        entity.ProviderType = dataSourceProvider.ProviderType.ToString();
                        entity.DataSourceProviderName = dataSourceProvider.DataSourceProviderName;
                        // _result is overwritten on each iteration, and the option rows below use
                        // the id it returns.
                        _result = await _repository.SaveAsync<DataSourceProviderEntity>(request, entity);
                        if (dataSourceProvider.Options != null)
                        {
                            SourceSettingOptionsEntity settingentity = new SourceSettingOptionsEntity();
                            foreach (Providers.SettingOption setting in dataSourceProvider.Options)
                            {
                                foreach (Providers.SettingValue value in setting.Values)
                                {
                                    // An option row is looked up by the value's text and the
                                    // provider id; a new row gets the setting's UniqueId, its
                                    // SettingName and the value.
                                    SelectResponse<SourceSettingOption> sourcesettinginfo = await GetSourceSettingOptionsAsync(SelectRequest.FromRequest(request), value.ToString(), _result.Result.__Id);
                                    if (sourcesettinginfo.Result == null)
                                    {
                                        AppIdentity identity = srequest.Identity;
                                        settingentity = new SourceSettingOptionsEntity
                                        {
                                            UniqueId = setting.UniqueId.ToString(),
                                            createdby = identity.UserId,
                                            createddate = DateTime.UtcNow,
                                            statusid = 1
                                        };
                                        settingentity.__IsNewEntity = true;
                                    }
                                    else
                                    {
                                        settingentity =
                                            await _repository.GetAsync<SourceSettingOptionsEntity>(srequest,
                                                sourcesettinginfo.Result.SourceSettingOptionId);
                                        settingentity.__IsNewEntity = false;
                                    }
                                    settingentity.UniqueId = setting.UniqueId.ToString();
                                    settingentity.Value = value.ToString();
                                    settingentity.SettingName = setting.SettingName;
                                    settingentity.DataSourceProviderId = _result.Result.__Id;
                                    ActionResponse<SourceSettingOptionsEntity> _settingresult = await _repository.SaveAsync<SourceSettingOptionsEntity>(request, settingentity);
                                }

                            }
                        }
                    }
                    // Only the last provider's save decides commit or rollback and which provider
                    // is returned.
                    if (_result.Status == ResponseStatus.Success)
                    {
                        entity = _result.Result;
                        SelectResponse<DataSourceProvider> info = await GetDataSourceProviderAsync(srequest, entity.__Id);
                        if (requestTrans.StartedLocal)
                            await request.CommitTransactionAsync();

                        return
                            ActionResponse<DataSourceProvider>.CreateSuccessResponse("DataSourceProviders Refreshed Successfuly",
                                info.Result);
                    }
                    else
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse<DataSourceProvider>.CreateErrorResponse("417", "DataSourceProviders Refresh failed");
                    }
                }
            }
            catch (Exception ex)
            {
                // Exceptions become "417" with the message only.
                return ActionResponse<DataSourceProvider>.CreateErrorResponse("417", ex.Message.ToString());
            }
            finally
            {
            }
        }

        /// <summary>
        /// Inserts or updates a data source; the response carries no entity.
        /// </summary>
        [ActionMethod(ApiName = "save datasource", AppName = "platform", Description = "Save DataSource", UniqueName = "ellano_datasources_datasource_save", MethodName = "savedatasource", ModuleName = "datasources", PackageName = "ellano")]
        public async Task<ActionResponse<DataSource>> SaveDataSourceAsync(ActionRequest actionRequest, Requests.DataSource dataSource)
        {
            try
            {
                using (RequestTransaction reqTrans = await actionRequest.BeginTransactionAsync())
                {
                    DataSourceEntity entity = new DataSourceEntity();
                    SelectRequest selectRequest = SelectRequest.FromRequest(actionRequest);
                    if (dataSource.DataSourceId == 0)
                    {
                        entity.__IsNewEntity = true;
                        // Only new rows get a UniqueId, derived from the name, so "Main" becomes
                        // "EllanoDataSources_Main"; updates keep the stored one.
                        entity.UniqueId = "EllanoDataSources_" + dataSource.DataSourceName;
                    }
                    else
                    {
                        entity = await _repository.GetAsync<DataSourceEntity>(selectRequest, dataSource.DataSourceId);
                    }
                    entity.DataSourceName = dataSource.DataSourceName;
                    entity.DataSourceProviderId = dataSource.DataSourceProviderId;
                    entity.UserId = dataSource.UserId;
                    entity.Password = dataSource.Password;
                    entity.UserDeviceId = dataSource.UserDeviceId;
                    ActionResponse<DataSourceEntity> result = await _repository.SaveAsync<DataSourceEntity>(actionRequest, entity);
                    if (reqTrans.StartedLocal)
                        await actionRequest.CommitTransactionAsync();
                }
                return ActionResponse<DataSource>.CreateSuccessResponse("DataSource Saved Successfully");
            }
            catch (Exception ex)
            {
                throw ex;
            }
                
        }

        [ActionMethod(ApiName = "save datasource setting", AppName = "platform", Description = "Save DataSource Setting", UniqueName = "ellano_datasources_datasourcesetting_save", MethodName = "savedatasourcesetting", ModuleName = "datasources", PackageName = "ellano")]
        public async Task<ActionResponse<DataSourceSetting>> SaveDataSourceSettingAsync(ActionRequest actionRequest, Requests.DataSourceSetting dataSourceSetting)
        {
            try
            {
                using (RequestTransaction reqTrans = await actionRequest.BeginTransactionAsync())
                {
                    DataSourceSettingEntity entity = new DataSourceSettingEntity();
                    SelectRequest selectRequest = SelectRequest.FromRequest(actionRequest);
                    // SettingId 0 inserts; any other id loads and overwrites that stored setting.
                    if (dataSourceSetting.SettingId == 0)
                    {
                        entity.__IsNewEntity = true;
                    }
                    else
                    {
                        entity = await _repository.GetAsync<DataSourceSettingEntity>(selectRequest, dataSourceSetting.SettingId);
                    }
                    entity.SettingName = dataSourceSetting.SettingName;
                    entity.SettingValue = dataSourceSetting.SettingValue;
                    entity.DataSourceProviderId = dataSourceSetting.DataSourceProviderId;
                    ActionResponse<DataSourceSettingEntity> result = await _repository.SaveAsync<DataSourceSettingEntity>(actionRequest, entity);
                    if (reqTrans.StartedLocal)
                        await actionRequest.CommitTransactionAsync();
                }
                return ActionResponse<DataSourceSetting>.CreateSuccessResponse("DataSourceSetting Saved Successfully");
            }
            catch (Exception ex)
            {
                throw ex;
            }
               

        }

        /// <summary>
        /// Upserts one table row of a built query, keyed by DataListTableId.
        /// </summary>
        public async Task<ActionResponse<DataListColumn>> _SaveDataListTableAsync(ActionRequest actionRequest, Requests.DataListTable dataListTable)
        {
            using (RequestTransaction reqTrans = await actionRequest.BeginTransactionAsync())
            {
                DataListTableEntity entity = new DataListTableEntity();
                SelectRequest selectRequest = SelectRequest.FromRequest(actionRequest);
                if (dataListTable.DataListTableId == 0)
                {
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = await _repository.GetAsync<DataListTableEntity>(selectRequest, dataListTable.DataListTableId);
                }

                entity.DataListId = dataListTable.DataListId;
                entity.AliasName = dataListTable.AliasName;
                entity.DocTypeId = dataListTable.DocTypeId;
                ActionResponse<DataListTableEntity> result = await _repository.SaveAsync<DataListTableEntity>(actionRequest, entity);
                if (reqTrans.StartedLocal)
                    await actionRequest.CommitTransactionAsync();
            }
            return ActionResponse<DataListColumn>.CreateSuccessResponse("DataList Table Saved Successfully");

        }

        /// <summary>
        /// Upserts one join between two doc properties, keyed by DataListJoinId.
        /// </summary>
        public async Task<ActionResponse<DataListJoin>> _SaveDataListJoinsAsync(ActionRequest actionRequest, Requests.DataListJoin join)
        {
            try
            {
                using (RequestTransaction reqTrans = await actionRequest.BeginTransactionAsync())
                {
                    DataListJoinEntity entity = new DataListJoinEntity();
                    SelectRequest selectRequest = SelectRequest.FromRequest(actionRequest);
                    if (join.DataListJoinId == 0)
                    {
                        entity.__IsNewEntity = true;
                    }
                    else
                    {
                        entity = await _repository.GetAsync<DataListJoinEntity>(selectRequest, join.DataListJoinId);
                    }
                    entity.DataListId = join.DataListId;
                    entity.LeftDocPropertyId = join.LeftDocPropertyId;
                    entity.RightDocPropertyId = join.RightDocPropertyId;
                    entity.JoinTypeId = join.JoinTypeId;
                    entity.LeftDocTableAliasName = join.LeftDocTableAliasName;
                    entity.RightDocTableAliasName = join.RightDocTableAliasName;
                    ActionResponse<DataListJoinEntity> result = await _repository.SaveAsync<DataListJoinEntity>(actionRequest, entity);
                    if (reqTrans.StartedLocal)
                        await actionRequest.CommitTransactionAsync();
                }
                return ActionResponse<DataListJoin>.CreateSuccessResponse("DataList Joins Saved Successfully");
            }
            catch (Exception ex)
            {
                throw ex;
            }
                
        }

        /// <summary>
        /// Upserts one condition, keyed by DataListConditionId; _SaveDataListConditionGroupsAsync
        /// calls it for each condition of a group.
        /// </summary>
        public async Task<ActionResponse<DataListCondition>> _SaveDataListConditionsAsync(ActionRequest actionRequest, Requests.DataListsCondition condition)
        {
            try
            {
                using (RequestTransaction reqTrans = await actionRequest.BeginTransactionAsync())
                {
                    DataListConditionsEntity entity = new DataListConditionsEntity();
                    SelectRequest selectRequest = SelectRequest.FromRequest(actionRequest);
                    if (condition.DataListConditionId == 0)
                    {
                        entity.__IsNewEntity = true;
                    }
                    else
                    {
                        entity = await _repository.GetAsync<DataListConditionsEntity>(selectRequest, condition.DataListConditionId);
                    }
                    entity.DataListId = condition.DataListId;
                    entity.DocPropertyId = condition.DocPropertyId;
                    entity.DataListConditionGroupId = condition.DataListConditionGroupId;
                    entity.ConditionType = condition.ConditionType;
                    entity.ConditionValue = condition.ConditionValue;
                    entity.RelationalOperatorType = condition.RelationalOperatorType;
                    ActionResponse<DataListConditionsEntity> result = await _repository.SaveAsync<DataListConditionsEntity>(actionRequest, entity);
                    if (reqTrans.StartedLocal)
                        await actionRequest.CommitTransactionAsync();
                }
                return ActionResponse<DataListCondition>.CreateSuccessResponse("DataList Conditions Saved Successfully");
            }
            catch (Exception ex)
            {
                throw ex;
            }
                
        }

        /// <summary>
        /// Upserts a condition group and then each of its conditions under the group's saved id,
        /// all in one transaction.
        /// </summary>
        public async Task<ActionResponse<DataListConditionGroup>> _SaveDataListConditionGroupsAsync(ActionRequest actionRequest, Requests.DataListsConditionGroup conditiongroups)
        {
            try
            {
                using (RequestTransaction reqTrans = await actionRequest.BeginTransactionAsync())
                {
                    DataListConditionGroupEntity entity = new DataListConditionGroupEntity();
                    SelectRequest selectRequest = SelectRequest.FromRequest(actionRequest);
                    if (conditiongroups.DataListConditionGroupId == 0)
                    {
                        entity.__IsNewEntity = true;
                    }
                    else
                    {
                        entity = await _repository.GetAsync<DataListConditionGroupEntity>(selectRequest, conditiongroups.DataListConditionGroupId);
                    }
                    entity.GroupId = conditiongroups.GroupId;
                    // Enum.Parse with ignoreCase true turns the operator name into its enum value
                    // and throws ArgumentException for a name the enum lacks.
                    entity.LogicalOperatorType = (int)(ConditionType)Enum.Parse(typeof(ConditionType), conditiongroups.LogicalOperatorType, true);
                    ActionResponse<DataListConditionGroupEntity> result = await _repository.SaveAsync<DataListConditionGroupEntity>(actionRequest, entity);
                    // Conditions are saved only after the group, because each needs the group's
                    // saved id.
                    if (conditiongroups.Conditions != null)
                    {
                        foreach (DataListCondition condition in conditiongroups.Conditions)
                        {
                            Requests.DataListsCondition con = new Requests.DataListsCondition
                            {
                                DataListConditionId = condition.DataListConditionId,
                                DataListId = condition.DataListId,
                                DataListConditionGroupId = result.Result.__Id,
                                ConditionType = (int)(ConditionType)Enum.Parse(typeof(ConditionType), condition.ConditionType, true),
                                ConditionValue = condition.ConditionValue,
                                RelationalOperatorType = (int)(RelationalOperatorType)Enum.Parse(typeof(RelationalOperatorType), condition.RelationalOperatorType, true),
                            };
                            // Each condition save joins this method's transaction, so the group
                            // and its conditions commit together.
                            ActionResponse<DataListCondition> conditionresult = await _SaveDataListConditionsAsync(actionRequest, con);
                        }
                    }
                    if (reqTrans.StartedLocal)
                        await actionRequest.CommitTransactionAsync();
                }
                return ActionResponse<DataListConditionGroup>.CreateSuccessResponse("DataList Condition Groups Saved Successfully");
            }
            catch (Exception ex)
            {
                throw ex;
            }
                
        }

        /// <summary>
        /// Replaces the request filter with the id and internal-flag conditions, so a list with the
        /// other flag value is not found.
        /// </summary>
        public async Task<SelectResponse<DataList>> GetDataListAsync(SelectRequest request, long Id, bool IsInternalDataList)
        {
            Exp exp = Exp.Eq(DataList.Property.DataListId.ToString(), Id);
            exp &= Exp.Eq(DataList.Property.IsInternalDataList.ToString(), IsInternalDataList);
            request.Filter(exp);
            return await GetSingleAsync<DataList>(request);
        }

        /// <summary>
        /// Writes provider data lists straight to the entity, bypassing SaveDataListAsync, so no
        /// query split, column refresh or error list happens here.
        /// </summary>
        public async Task<ActionResponse> RefreshDataLists_oldAsync(ActionRequest request)
        {
            IReflectionHelper helper = _reflectionhelper;
            IEnumerable<Type> DataListProviders = helper.FindClassesOfType<Providers.IDataListProvider>();

            foreach (Type provider in DataListProviders)
            {
                using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
                {

                    SelectRequest srequest = SelectRequest.FromRequest(request);
                    Providers.IDataListProvider dataListProvider = (Providers.IDataListProvider)Activator.CreateInstance(provider, true);
                    SelectResponse<DataList> datalistinfo = await GetDataListAsync(srequest, dataListProvider.UniqueKey.ToString());
                    // New rows get creator, UTC creation time and statusid 1; existing rows are
                    // loaded and overwritten.
                    DataListEntity entity = null;
                    if (datalistinfo.Result == null)
                    {
                        AppIdentity identity = request.Identity;
                        entity = new DataListEntity
                        {
                            __IsNewEntity = true,
                            UniqueId = dataListProvider.UniqueKey.ToString(),
                            createdby = identity.UserId,
                            createddate = DateTime.UtcNow,
                            statusid = 1
                        };
                    }
                    else
                    {
                        entity = await _repository.GetAsync<DataListEntity>(srequest, datalistinfo.Result.DataListId);
                    }
                    entity.UniqueId = dataListProvider.UniqueKey.ToString();
                    entity.DataListName = dataListProvider.DataListName;
                    entity.DataListTypeId = (int)dataListProvider.DataListType;
                    entity.QueryTypeId = (int)dataListProvider.QueryType;
                    entity.SearchColumns = dataListProvider.SearchColumns;
                    entity.ContactColumns = dataListProvider.ContactColumns;
                    entity.Parameters = dataListProvider.Parameters;
                    entity.QueryString = dataListProvider.QueryString;
                    entity.SortBy = dataListProvider.SortBy;
                    entity.IsStoredProcedure = dataListProvider.IsStoredProcedure;
                    // ProviderClass here is ClassPackage text, while RefreshDataListsAsync stores
                    // the assembly-qualified type name.
                    entity.ProviderClass = dataListProvider.ClassPackage.ToString();
                    entity.NextRunDate = default(DateTime);
                    entity.StartingDate = default(DateTime);
                    entity.DataSourceId = (int)dataListProvider.DataSource;
                    ActionResponse<DataListEntity> result = await _repository.SaveAsync<DataListEntity>(request, entity);
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                }

            }
            return ActionResponse.CreateSuccessResponse("DataLists Refreshed successfully");
        }
        #endregion

        #region DataListConditionGroup
        public async Task<SelectResponse<List<DataListConditionGroup>>> _GetDataListConditionGroupsAsync(SelectRequest selectRequest, long dataListId)
        {
            // The base filter is kept so each condition lookup starts from it rather than from the
            // group query's filter.
            Exp baseFilter = selectRequest.Filter();
            Exp exp = selectRequest.Filter();
            exp &= Exp.Eq(DataListConditionGroup.Property.DataListId.ToString(), dataListId);
            selectRequest.Filter(exp);
            SelectResponse<List<DataListConditionGroup>> data = await GetListAsync<DataListConditionGroup>(selectRequest);
            foreach (DataListConditionGroup conditiongroup in data.Result)
            {
                // _GetDataListConditionsAsync appends to the filter, so it is reset before every
                // group.
                selectRequest.Filter(baseFilter);
                SelectResponse<List<DataListCondition>> response = await _GetDataListConditionsAsync(selectRequest, conditiongroup.DataListConditionGroupId);
                conditiongroup.Conditions = response.Result;
            }
            return data;
        }
        #endregion

        #region Condition
        /// <summary>
        /// Conditions of one group, ANDed onto the request's current filter.
        /// </summary>
        public async Task<SelectResponse<List<DataListCondition>>> _GetDataListConditionsAsync(SelectRequest selectRequest, long conditionGroupId)
        {
            Exp exp = selectRequest.Filter();
            exp &= Exp.Eq(DataListCondition.Property.DataListConditionGroupId.ToString(), conditionGroupId);
            selectRequest.Filter(exp);
            return await GetListAsync<DataListCondition>(selectRequest);
        }
        #endregion

        #region DataListJoin
        /// <summary>
        /// Joins of one data list, ANDed onto the request's current filter.
        /// </summary>
        public async Task<SelectResponse<List<DataListJoin>>> _GetDataListJoinsAsync(SelectRequest selectRequest, long dataListId)
        {
            Exp exp = selectRequest.Filter();
            exp &= Exp.Eq(DataListJoin.Property.DataListId.ToString(), dataListId);
            selectRequest.Filter(exp);
            return await GetListAsync<DataListJoin>(selectRequest);
        }
        #endregion

        #region DataListTable
        /// <summary>
        /// Tables of one data list, ANDed onto the request's current filter.
        /// </summary>
        public async Task<SelectResponse<List<DataListTable>>> _GetDataListTablesAsync(SelectRequest selectRequest, long dataListId)
        {
            Exp exp = selectRequest.Filter();
            exp &= Exp.Eq(DataListTable.Property.DataListId.ToString(), dataListId);
            selectRequest.Filter(exp);
            return await GetListAsync<DataListTable>(selectRequest);
        }
        #endregion

        /// <summary>
        /// Builds select, from, join and where clauses from stored query parts, runs the text
        /// through GetDataAsync, and returns both the text and the data. ConditionGroups and
        /// DataListJoins must be non-null lists, and a non-null DocTables must hold at least one
        /// table.
        /// </summary>
        [ActionMethod(ApiName = "build query", AppName = "platform", Description = "build datalist query", UniqueName = "ellano_datasources_datalist_buildquery", MethodName = "buildquery", ModuleName = "datalist", PackageName = "ellano")]
        public async Task<ActionResponse<Ellano.Platform.DataSources.Infos.Query>> BuildQueryAsync(ActionRequest request, Requests.Query obj)
        {
            try
            {
                bool iscommon = false;
                long dataspid = 0;
                SelectRequest srequest = SelectRequest.FromRequest(request);
                // The data list supplies IsCommon and DataSourceId for the final run; an unknown
                // id leaves false and 0.
                SelectResponse<DataList> datalistinfo = await GetDataListAsync(srequest,obj.datalistid);
                if(datalistinfo!=null && datalistinfo.Result!=null)
                {
                    iscommon = datalistinfo.Result.IsCommon;
                    dataspid = datalistinfo.Result.DataSourceId;
                }
                IDocTypeManager doctypemanager = DependencyConfig.Resolve<IDocTypeManager>();
                string select = "select ";
                string from = " from ";
                string condition = " where ";
                string join = " ";
                List<string> doctypes = new List<string>();
                if (obj.DocProperties != null)
                {
                    // Each column adds "table.property," using the table alias when one is set;
                    // the trailing comma is removed later.
                    foreach (DataListColumn docproperty in obj.DocProperties)
                    {
                        string tablename = docproperty.DocTypeTableName;
                        if (docproperty.DocTableAliasName != null)
                        {
                            tablename = docproperty.DocTableAliasName;
                        }
                        select += tablename + "." + docproperty.DocPropertyName + ",";
                    }
                }
                if (obj.DocTables != null)
                {
                    // Only with more than one table and more than one join are all tables listed
                    // comma-separated; otherwise only the first table is used.
                    if (obj.DocTables.Count > 1 && obj.DataListJoins.Count > 1)
                    {
                        foreach (DataListTable doctype in obj.DocTables)
                        {
                            from += doctype.DocTypeTableName;
                            if (doctype.AliasName != null)
                            {
                                from += " " + doctype.AliasName;
                            }
                            from += ",";
                        }
                        // Drops the last character, the trailing comma after the final table.
                        from = from.Remove(from.Length - 1, 1);
                    }
                    else
                    {
                        from += obj.DocTables[0].DocTypeTableName;
                        if (obj.DocTables[0].AliasName != null)
                        {
                            // The single-table form writes "as alias", while the list form writes
                            // the alias after a space.
                            from = from + " as " + obj.DocTables[0].AliasName;
                        }
                    }
                }
                if (obj.ConditionGroups.Count != 0)
                {
                    foreach (DataListConditionGroup cgroup in obj.ConditionGroups)
                    {
                        if (cgroup.Conditions != null)
                        {
                            // index counts conditions within a group, so the first condition gets
                            // no connector before it.
                            int index = 0;
                            foreach (DataListCondition con in cgroup.Conditions)
                            {
                                string conditiontype = "";
                                index++;
                                // "equal" becomes " = ", and this changes the caller's condition
                                // object; other operators are used as stored text.
                                if (con.RelationalOperatorType == "equal")
                                {
                                    con.RelationalOperatorType = " = ";
                                }
                                // The condition's table and column names come from its doc
                                // property, PropTableName and DocPropertyName.
                                SelectResponse<Forms.Infos.DocProperty> docpropertyinfo = await doctypemanager.GetDocPropertybyIdAsync(srequest, con.DocPropertyId);
                                if (index > 1)
                                {
                                    conditiontype = " " + con.ConditionType + " ";
                                }
                                condition += conditiontype + docpropertyinfo.Result.PropTableName +
                                  "." + docpropertyinfo.Result.DocPropertyName
                                  + con.RelationalOperatorType + con.ConditionValue;
                            }

                        }
                        // The group's logical operator is appended after every group except the
                        // last.
                        if (obj.ConditionGroups.IndexOf(cgroup) != (obj.ConditionGroups.Count - 1))
                        {
                            condition += " " + cgroup.LogicalOperatorType + " ";
                        }
                    }
                }
                if (obj.DataListJoins.Count != 0)
                {
                    foreach (DataListJoin joins in obj.DataListJoins)
                    {
                        string jointypename = "";
                        // Type 1 is " inner join "; other ids use their JoinType name, e.g. " left
                        // join " when the name is "left".
                        if (joins.JoinTypeId == 1)
                        {
                            jointypename = " inner join ";
                        }
                        else
                        {
                            jointypename = " " + Enum.GetName(typeof(JoinType), joins.JoinTypeId) + " join ";
                        }
                        join += jointypename + joins.RightDocTableName + " on " + joins.LeftDocTableName + "." + joins.LeftDocPropertyName + " = " + joins.RightDocTableName + "." + joins.RightDocPropertyName;
                    }
                }
                // Drops the trailing comma from the select list.
                select = select.Remove(select.Length - 1, 1);
                string query = select + from;
                // For columns t.a and t.b, table t, no joins and condition t.c = 5, the query is
                // "select t.a,t.b from t where t.c = 5".
                if (obj.DataListJoins.Count != 0 && obj.ConditionGroups.Count != 0)
                {
                    query = select + from + join + condition;
                }
                else if (obj.DataListJoins.Count != 0 && obj.ConditionGroups.Count == 0)
                {
                    query = select + from + join;
                }
                else if (obj.DataListJoins.Count == 0 && obj.ConditionGroups.Count != 0)
                {
                    query = select + from + condition;
                }
                else
                {
                    query = select + from;
                }
                Requests.Query queryRequest = new Requests.Query();
                queryRequest.QueryString = query;
                SelectRequest selectRequest = SelectRequest.FromRequest(request);
                // The built query runs immediately, so the response also carries the data it
                // returns.
                SelectResponse<ExpandoObject> table =await GetDataAsync(selectRequest, query,iscommon,dataspid);
                Ellano.Platform.DataSources.Infos.Query queryinfo = new Ellano.Platform.DataSources.Infos.Query() { QueryString = query, QueryData = table.Result };
                if (table == null)
                    return ActionResponse<Ellano.Platform.DataSources.Infos.Query>.CreateErrorResponse("417","No data found");
                return new ActionResponse<Ellano.Platform.DataSources.Infos.Query> { Result = queryinfo, Status = ResponseStatus.Success };
            }
            catch (Exception ex)
            {
                // Exceptions, including a missing table or doc property, become "417" responses
                // with ex.ToString().
                return ActionResponse<Ellano.Platform.DataSources.Infos.Query>.CreateErrorResponse("417",ex.ToString());
            }
        }

        /// <summary>
        /// Runs a query and returns its rows as strings with column names. For data source 2 the
        /// text is used as a table name for _nsRepository instead of as SQL.
        /// </summary>
        [SelectMethod(ApiName = "get data", AppName = "platform", Description = "get data", UniqueName = "ellano_datasources_datalist_getdata", MethodName = "getdata", ModuleName = "datalist", PackageName = "ellano", ParamName1 = "querystring", ParamName2 = "iscommon", ParamName3 = "datasourceid")]
        public async Task<SelectResponse<ExpandoObject>> GetDataAsync(SelectRequest request, string querystring, bool iscommon, long datasourceid)
        {
            if (string.IsNullOrEmpty(querystring))
            {
                return SelectResponse<ExpandoObject>.CreateErrorResponse("500", "Query can not be empty !");
            }
            List<Ellano.Data.Parameter> parameters = new List<Ellano.Data.Parameter>();
            dynamic expObject = new ExpandoObject();
            System.Data.DataTable result = null;
            long tenantid = request.Identity.TenantId;
            // For common lists TenantId is 0 during the run and is restored afterwards.
            if (iscommon)
            {
                request.Identity.TenantId = 0;
            }
            if (datasourceid == 2)
            {
                // Only the first page, PageIndex 0, is requested.
                Json res = await _nsRepository.GetListAsync(request, new GetOptions() { TableName = querystring, PageIndex = 0 });
                if (res.Data != null)
                {
                    dynamic jsondata = JsonConvert.DeserializeObject(res.Data);
                    // Every "{}" is removed from the JSON text before it is read as a DataTable.
                    string data = jsondata.ToString().Replace("{}", null);
                    result = (DataTable)JsonConvert.DeserializeObject(data, typeof(DataTable));
                }
            }
            else
            {
                // The query runs read only, so the database refuses any write or schema statement in it.
                try
                {
                    result = await GetDataTableAsync(request, "set transaction read only; " + querystring, parameters);
                }
                catch (Npgsql.PostgresException ex) when (ex.SqlState == Npgsql.PostgresErrorCodes.ReadOnlySqlTransaction)
                {
                    // This return skips the restore below, so the tenant is put back here as well.
                    request.Identity.TenantId = tenantid;
                    return SelectResponse<ExpandoObject>.CreateErrorResponse("500", "can not perform write operations !");
                }
            }
            request.Identity.TenantId = tenantid;
            if (result!=null) 
            { 
                List<string[]> myTable = new List<string[]>();
                foreach (System.Data.DataRow dr in result.Rows)
                {
                    int columnCount = 0;
                    string[] myTableRow = new string[result.Columns.Count];
                    foreach (var dc in dr.ItemArray)
                    {
                        // Every value becomes text, so a DBNull becomes an empty string.
                        myTableRow[columnCount] = dc.ToString();
                        columnCount++;
                    }
                    myTable.Add(myTableRow);
                }
                List<string> TableColumns = new List<string>();
                foreach (System.Data.DataColumn col in result.Columns)
                {
                    TableColumns.Add(col.ColumnName);
                }
                expObject.columns = TableColumns;
                expObject.rows = myTable;
                expObject.error = null;
                // TotalRecords is the number of rows returned.
                return SelectResponse<ExpandoObject>.CreateSuccessResponse("Success",expObject,result.Rows.Count);
            }
            else
            {
                // A null table gives code "1" and "No data found", even when the query ran.
                expObject.error = "No data found";
                return SelectResponse<ExpandoObject>.CreateErrorResponse("1", "No data found");
            }
        }

        /// <summary>
        /// Six names, two more than ReplaceIdentityFiltersAsync handles.
        /// </summary>
        private string[] IdentityFilters()
        {
            return new string[] { "branchid", "userid", "managerid", "tenantid", "companyid", "contactid" };
        }

        /// <summary>
        /// Case-insensitive substring test, so "x_userid" also counts as an identity name.
        /// </summary>
        public bool IsIdentityFilters(string name)
        {
            string lowerName = name.ToLower();
            bool isFilter = false;
            foreach (string filter in IdentityFilters())
            {
                if (lowerName.Contains(filter.ToLower()))
                {
                    isFilter = true;
                    break;
                }
            }
            return isFilter;
        }

        /// <summary>
        /// Binds the five identity placeholders as parameters, or sets each to null when it cannot
        /// be bound.
        /// </summary>
        public void GetIdentityParameters(SelectRequest srequest, ref string Query, ref List<Parameter> OptionsParams)
        {
            string defaultvalue = Query;
            string IdentityFilters = "branchid, userid, managerid, tenantid, companyid";
            string[] parameters = IdentityFilters.Split(",");
            for (int i = 0; i < parameters.Length; i++)
            {
                string _IdentityFilter = parameters[i].Trim();
                if (!String.IsNullOrEmpty(Query))
                {
                    GetIdentityParameters(srequest, ref Query, ref OptionsParams, _IdentityFilter);
                }
            }
        }

        public void GetIdentityParameters(SelectRequest srequest, ref string Query, ref List<Parameter> OptionsParams, string ParameterName)
        {
            bool isIdentityFilter = IsIdentityFilters(ParameterName);
            // Binding needs the placeholder in the query, non-null Settings and an identity name;
            // otherwise "@name" becomes "null", which does nothing when absent.
            if (Query.Contains("@" + ParameterName) && srequest.Identity.Settings != null && isIdentityFilter)
            {
                object val;
                List<IdentitySetting> settings = srequest.Identity.Settings.FindAll(si => si.SettingName.Contains(ParameterName));
                if (settings != null && settings.Count != 0)
                    val = settings[0].SettingValue;
                else
                    val = srequest.Identity.GetType().GetProperties().Where(x => x.Name.ToLower() == ParameterName).Single().GetValue(srequest.Identity, null);

                // The value is bound as a parameter named with "@" rather than inlined into the
                // query text.
                OptionsParams.Add(new Parameter("@" + ParameterName, val));
            }
            else
            {
                Query = Query.Replace("@" + ParameterName.Trim(), "null");
            }
        }

        /// <summary>
        /// Same replacement as ReplaceCustomFiltersAsync, but it writes through the ref argument
        /// and returns nothing.
        /// </summary>
        public void ReplaceCustomFilters(int DataListTypeId, string CustomFilters, ref string Query)
        {
            List<Requests.CustomFilter> customFilters = JsonHelper.DeserializeJson<List<Requests.CustomFilter>>(CustomFilters);
            if (customFilters != null)
            {
                for (int i = 0; i < customFilters.Count; i++)
                {
                    if (DataListTypeId == (int)DataListType.CustomQuery)
                        Query = Query.ToLower().Replace("{{" + customFilters[i].FilterName.ToLower() + "}}", "null");
                    else
                        Query = Query.ToLower().Replace("{{" + customFilters[i].FilterName.ToLower() + "}}", "");
                }
            }
        }

        /// <summary>
        /// Maps a type name to a stored data type id; both "Int" and "Int32" give 3, and unknown
        /// names give 0.
        /// </summary>
        public int GetDataTypeId(string DataType)
        {
            int dataTypeId = 0;
            switch (DataType)
            {
                case "String":
                    dataTypeId = 1;
                    break;
                case "Text":
                    dataTypeId = 2;
                    break;
                case "Int":
                    dataTypeId = 3;
                    break;
                case "Int32":
                    dataTypeId = 3;
                    break;
                case "Int64":
                    dataTypeId = 4;
                    break;
                case "Decimal":
                    dataTypeId = 5;
                    break;
                case "Date":
                    dataTypeId = 6;
                    break;
                case "DateTime":
                    dataTypeId = 7;
                    break;
                case "Byte":
                    dataTypeId = 8;
                    break;
                case "Boolean":
                    dataTypeId = 9;
                    break;
                case "Object":
                    dataTypeId = 10;
                    break;
            }
            return dataTypeId;
        }

        /// <summary>
        /// Finds the column list entry for a result column: matched by alias after the last "as ",
        /// else the part after the first dot, else the whole entry; no match returns "".
        /// </summary>
        public string GetColumnName(string ColumnString, string ReportColumnName)
        {
            List<string> columns = Parse(ColumnString);
            bool isMatch = false;
            string columnName = "";
            for (int i = 0; i < columns.Count; i++)
            {
                string column = columns[i].Trim();
                string As = "as ";
                // The last "as " is used, so an alias applied to an expression is found at its
                // end.
                int asIndex = column.LastIndexOf(As);
                string aliasName = "";
                if (asIndex > -1)
                    aliasName = column.Substring(asIndex + As.Length);
                if (!string.IsNullOrEmpty(aliasName))
                {
                    // Alias matches are exact and case-sensitive.
                    isMatch = aliasName.Trim().Equals(ReportColumnName);
                    if (isMatch)
                    {
                        columnName = column;
                        break;
                    }
                }
                else
                {
                    bool hasTableName = column.Contains(".");
                    if (hasTableName)
                    {
                        string[] parts = column.Split(".");
                        // "t.a" is compared as "a".
                        string name = parts[1];
                        isMatch = name.Equals(ReportColumnName);
                        if (isMatch)
                        {
                            columnName = column;
                            break;
                        }
                    }
                    else
                    {
                        isMatch = column.Equals(ReportColumnName);
                        if (isMatch)
                        {
                            columnName = column;
                            break;
                        }
                    }
                }
            }
            return columnName;
        }

        /// <summary>
        /// Splits a column list on commas but rejoins pieces of function calls whose parentheses do
        /// not yet balance.
        /// </summary>
        public List<string> Parse(string columnString)
        {
            List<string> columns = new List<string>();
            string[] colArray = columnString.Split(',');
            for (int index = 0; index < colArray.Length; index++)
            {
                string column = colArray[index];
                // "coalesce(a, 0) as x, b" splits into "coalesce(a", " 0) as x", " b"; the first
                // piece names a listed function with an unclosed parenthesis.
                if (IsPredefinedFunction(column))
                {
                    if (!IsPerfectPredefinedFunction(column))
                    {
                        // The pieces are joined into "coalesce(a, 0) as x", and index moves past
                        // the consumed piece.
                        column = MakeItPerfect(ref index, colArray, colArray[index]);
                    }
                    columns.Add(column);
                }
                else
                {
                    columns.Add(column);
                }
            }
            return columns;
        }

        /// <summary>
        /// Substring test, so "selected_at" counts as a function because it contains "select", but
        /// its balanced parentheses keep it unchanged.
        /// </summary>
        private bool IsPredefinedFunction(string name)
        {
            string lowerName = name.ToLower();
            bool isFunction = false;
            foreach (string function in PredefinedFunctions())
            {
                if (lowerName.Contains(function.ToLower()))
                {
                    isFunction = true;
                    break;
                }
            }
            return isFunction;
        }

        private string[] PredefinedFunctions()
        {
            return new string[] { "coalesce", "concat", "select", "string_agg", "string_to_array", "replace", "substring", "split_part", "cast", "encode", "replace", "dateadd_hour", "to_char", "getdatediff", "numeric", "unnest", "initcap", "date_part", "distinct on", "round" };
        }

        /// <summary>
        /// Only counts parentheses, ignoring quotes.
        /// </summary>
        private bool IsPerfectPredefinedFunction(string name)
        {
            int openCount = name.Count(c => c == '(');
            int closeCount = name.Count(c => c == ')');
            return openCount == closeCount;
        }

        /// <summary>
        /// Appends following pieces until the parentheses balance or the array ends; index advances
        /// by ref so Parse skips the consumed pieces.
        /// </summary>
        private string MakeItPerfect(ref int index, string[] colArray, string columnName)
        {
            string column = columnName;
            // At the last piece the text is returned unchanged, still unbalanced.
            if (index < colArray.Length - 1)
            {
                index = index + 1;
                column = columnName + "," + colArray[index];
                if (!IsPerfectPredefinedFunction(column))
                {
                    column = MakeItPerfect(ref index, colArray, column);
                }
            }
            return column;
        }

        /// <summary>
        /// The first place value occurs outside parentheses and quotes, so a subquery in the
        /// column list does not end it; else its first place anywhere, as before.
        /// </summary>
        internal static int IndexOfTopLevel(string query, string value)
        {
            // Tracks parenthesis depth and quote state; the comparison is ordinal and
            // case-sensitive, so SaveDataListAsync lowercases the query first.
            int depth = 0;
            bool inQuote = false;
            for (int i = 0; i < query.Length; i++)
            {
                char c = query[i];
                // Each quote toggles the state, so "'it''s'" leaves and re-enters quotes without
                // breaking.
                if (c == '\'')
                    inQuote = !inQuote;
                else if (inQuote)
                    continue;
                else if (c == '(')
                    depth++;
                else if (c == ')')
                    depth--;
                else if (depth == 0 && string.CompareOrdinal(query, i, value, 0, value.Length) == 0)
                    return i;
            }
            // When "from " occurs only inside parentheses or quotes, plain IndexOf finds it there;
            // when it is absent the result is -1.
            return query.IndexOf(value);
        }
    }
}
