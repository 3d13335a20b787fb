/*
 * A request that carries a data list definition: its query, scheduling, flat-table and
 * stored-procedure settings, columns and filters. ValidateAsync checks that the name is unique by
 * resolving IDataListManager from the dependency container and looking up this instance's
 * DataListName. The synchronous Validate returns null.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Xml.Serialization;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Forms.Infos;

namespace Ellano.Platform.DataSources.Requests
{
    [Serializable]
    public class DataList : BaseRequest
    {
        public long DataListId { get; set; }
        public string DataListName { get; set; }
        public int DataListTypeId { get; set; }
        public int DataBaseTypeId { get; set; }
        public string UniqueId { get; set; }
        public long DataSourceId { get; set; }
        public string QueryString { get; set; }
        public string ColumnString { get; set; }
        public int QueryTypeId { get; set; }
        public DateTime StartingDate { get; set; }
        public string TenureType { get; set; }
        public int TenureTypeId { get; set; }
        public int TenureValue { get; set; }
        /// <summary>
        /// Nullable, so "no next run" can be told apart from a date.
        /// </summary>
        public DateTime? NextRunDate { get; set; }
        public string StoredProcedureName { get; set; }
        public string FlatTableName { get; set; }
        public bool IsFlatTable { get; set; }
        public bool Scheduler { get; set; }
        public string ContactColumns { get; set; }
        public List<DocProperty> DocProperties { get; set; }
        public Query QueryRequest { get; set; }
        public List<DataListColumn> DataListColumns { get; set; }
        public string SearchColumns { get; set; }
        public string Parameters { get; set; }
        public string SortBy { get; set; }
        public bool IsStoredProcedure { get; set; }
        public bool isForm { get; set; }
        public string ProviderClass { get; set; }
        public bool IsWhere { get; set; }
        public bool IsImport { get; set; }
        public bool IsInternalDataList { get; set; }
        public bool HasIdentityFilter { get; set; }
        /// <summary>
        /// These dates are strings, unlike StartingDate, so any parsing happens wherever they are
        /// used.
        /// </summary>
        public string FromDate { get; set; }
        public string ToDate { get; set; }
        public string PrimaryKeyColumn { get; set; }
        public int TableTypeId { get; set; }
        public bool IsCommon { get; set; }
        public DynamicQuery DynamicQuery { get; set; }
        public string CustomFilters { get; set; }
        public bool IsAutoData { get; set; }
        public long InstalledAppId { get; set; }
        public bool IsGroupBy { get; set; }
        public bool EnableInsideWhere { get; set; }
        public bool IsFromUI { get; set; }


        #region Validate
        /// <summary>
        /// Validate
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public ActionResponse Validate(ActionRequest request) 
        { 
            // Returns null with no checks; the name check is done only by ValidateAsync.
            return null; 
        }

        /// <summary>
        /// Validate Async
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<ActionResponse> ValidateAsync(SelectRequest request)
        {
            // The manager comes from the dependency container on each call, so one must be
            // registered before this runs.
            var datalistManager = Dependency.DependencyConfig.Resolve< IDataListManager>();
            // The lookup uses this object's DataListName, not anything in the request; for
            // example, if a list named "Sales" already exists, Result is that list.
            var DatalistResponse = await datalistManager.GetDataListByNameAsync(request, DataListName);

            // A non-null Result means the name is already taken.
            if (DatalistResponse.Result != null)
            {
                // Returns error code "407", so a caller can tell a duplicate name apart from other
                // failures.
                return ActionResponse.CreateErrorResponse("407", "Datalist name already exists, Please try with different name.");
            }
            else
                return ActionResponse.CreateSuccessResponse("datalist name does not exists", DatalistResponse.Result); // Create success response i.e, Valid
        }
        #endregion
    }
}
