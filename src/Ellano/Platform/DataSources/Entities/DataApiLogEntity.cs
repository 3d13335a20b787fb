/*
 * Maps one row of ellanodatasources_dataapilog to typed properties, keyed by a string column that
 * __PkColumn names DataApiLogId. It holds the same request, response, error and reference columns
 * as ApiLogItemEntity, and adds TotalCount, SuccessCount, ErrorCount, the Parameters text and
 * IdValue. ApiLogItemEntity in turn carries a DataApiLogId column of the same string type.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Entities
{
    [Audit(false)]
    internal class DataApiLogEntity : BaseEntity, IEntity<string>
    {
        #region Entity Properties

        public string __Id { get; set; }
        public string ApiName { get; set; }
        /// <summary>
        /// ApiType and RequestType are stored as text alongside their ApiTypeId and RequestTypeId.
        /// </summary>
        public string ApiType { get; set; }
        public int ApiTypeId { get; set; }
        public long DataApiId { get; set; }
        public string DataApiLogId { get; set; }
        public string ErrorCode { get; set; }
        /// <summary>
        /// The three counts are independent int columns, set by whoever writes the row.
        /// </summary>
        public int ErrorCount { get; set; }
        public string ExceptionMessage { get; set; }
        public string Headers { get; set; }
        public string IdValue { get; set; }
        public string Identity { get; set; }
        public string InnerException { get; set; }
        public bool IsQueueable { get; set; }
        public bool IsRefresh { get; set; }
        public string Parameters { get; set; }
        public long PkId { get; set; }
        /// <summary>
        /// Reference name N pairs with reference value N for N from 1 to 4, as in ApiLogItemEntity
        /// and ApiQueueEntity.
        /// </summary>
        public string RefColumnName1 { get; set; }
        public string RefColumnName2 { get; set; }
        public string RefColumnName3 { get; set; }
        public string RefColumnName4 { get; set; }
        public string RefColumnValue1 { get; set; }
        public string RefColumnValue2 { get; set; }
        public string RefColumnValue3 { get; set; }
        public string RefColumnValue4 { get; set; }
        public string RefGuid { get; set; }
        public long RefId { get; set; }
        public string RemotePkId { get; set; }
        public string RequestObject { get; set; }
        public string RequestType { get; set; }
        public int RequestTypeId { get; set; }
        public string RequestUrl { get; set; }
        public string ResponseObject { get; set; }
        public string SourceName { get; set; }
        public string StackTrace { get; set; }
        public string Status { get; set; }
        public int StatusCode { get; set; }
        public int SuccessCount { get; set; }
        public string TenantName { get; set; }
        public int TotalCount { get; set; }
        public long UniqueId { get; set; }

        public string __TableName
        {
            get { return "ellanodatasources_dataapilog"; }
        }

        public string __PkColumn
        {
            get { return "DataApiLogId"; }
        }

        #endregion
    }
}
