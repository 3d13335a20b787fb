/*
 * Data record of an outbound API call. It holds the request and response bodies, status code,
 * error details, links to related rows through the RefColumn name/value pairs, item counts, and
 * log status, severity and source. The record maps to a table through __TableName and GetQuery.
 */
#region Using
using System;
using Ellano.Dependency;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Security.Principal;
using Ellano.Data.Enums;
using Ellano.Helpers;
using Ellano.Platform.Data;
#endregion

namespace Ellano.Platform.DataSources.Infos
{
	/// <summary>
	/// Record of one external interface call, stored in the ellanologs_apis table; the table name
	/// here and in GetQuery must stay in step.
	/// </summary>
	[Serializable]
	public class ApiLog : NBaseInfo, IInfo
	{
		#region Properties
		 public string ApiLogId { get ; set; }
		 public string ParentId { get ; set; }
		 public long DataApiId { get ; set; }
		 public string ApiName { get ; set; }
		 public long DataApiLogUniqueId { get ; set; }
		 public string RequestObject { get ; set; }
		 public int StatusCode { get ; set; }
		 public string TenantName { get ; set; }
		 public string RequestUrl { get ; set; }
		 public long PortalId { get ; set; }
		 public string ResponseObject { get ; set; }
		 public string ExceptionMessage { get ; set; }
		 public string StackTrace { get ; set; }
		 public string InnerException { get ; set; }
		 public string ErrorCode { get ; set; }
		 public int ApiTypeId { get ; set; }
		 public int RequestTypeId { get ; set; }
		 public string Parameters { get ; set; }
		 public string IdValue { get ; set; }
		 public string RefGuid { get ; set; }
		 public long RefId { get ; set; }
		 public bool IsNew { get ; set; }
		 public long PkId { get ; set; }
		 public string RemotePkId { get ; set; }
		 public string RefColumnName1 { get ; set; }
		 public string RefColumnName2 { get ; set; }
		 public string RefColumnName3 { get ; set; }
		 public string RefColumnName4 { get ; set; }
		 public string RefColumnValue1 { get ; set; }
		 public string RefColumnValue2 { get ; set; }
		 public string RefColumnValue3 { get ; set; }
		 public string RefColumnValue4 { get ; set; }
		 public string Headers { get ; set; }
		 public int ErrorCount { get ; set; }
		 public int SuccessCount { get ; set; }
		 public int TotalCount { get ; set; }
		 public bool EnableApiItemLog { get ; set; }
		 public bool IsRefresh { get ; set; }
		 public bool IsQueueable { get ; set; }
		 public string SourceName { get ; set; }
		 public string Identity { get ; set; }
		 public string LogStatus { get ; set; }
		 public int LogStatusId { get ; set; }
		    public string LogSeverity { get; set; }
		 public int LogSeverityId { get; set; }
		    public string LogSource { get; set; }
		    public int LogSourceId { get; set; }

        #endregion

        #region DBMapProperties
        
        /// <summary>
        /// Queries and writes are directed to this table, so renaming it here alone would split
        /// reads from writes.
        /// </summary>
        public override string __TableName
        {
            get { return "ellanologs_apis"; }
        }
        
        #endregion

        /// <summary>
        /// Names the columns available for filtering and sorting. CreatedDate appears here without
        /// being declared in this class, so it must come from a base type or the table itself.
        /// </summary>
        public enum Property
		{
            ApiLogId,
		    ParentId,
            DataApiId,
		    RefId,
		    StatusCode,
		    RefColumnValue1,
		    CreatedDate,
		    ResponseObject,
		    ExceptionMessage,
		    RemotePkId,
		    ApiTypeId,
		    LogSourceId,
            LogSeverityId,
            LogSeverity
		}

		/// <summary>
		/// Starts every query from the same table as __TableName, with no joins or filters; callers
		/// add conditions.
		/// </summary>
		public override Select GetQuery()
        {
			return new Select("ellanologs_apis");
        }
		/// <summary>
		/// Newest entries come first because the sort is on CreatedDate in descending order.
		/// </summary>
		public SortList GetDefaultSort()
		{
			SortList sorts = new SortList();
			sorts.Add(new Sort("CreatedDate",SortOrder.Descending));
			return sorts;
		}
	}
}
