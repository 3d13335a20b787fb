/*
 * Holds one API error record as a flat set of string, number and flag properties covering the
 * request, the response, exception text, reference columns and headers. Being internal, it is
 * visible only inside its assembly. Its only logic is two getter-only properties that return a
 * fixed table name and key column name.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Entities
{
    [Audit(false)]
    internal class ErrorApiLogItemEntity : BaseEntity, IEntity<string>
    {
        #region Entity Properties

        /// <summary>
        /// __Id is separate from the key column reported by __PkColumn, which names
        /// ErrorApiLogItemId instead.
        /// </summary>
        public string __Id { get; set; }
        public string ErrorApiLogItemId { get; set; }
        public string ApiLogItemId { get; set; }
        public string DataApiLogId { get; set; }
        public long DataApiId { get; set; }
        public string ApiName { get; set; }
        public string RequestUrl { get; set; }
        public string RequestObject { get; set; }
        public int StatusCode { get; set; }
        public string TenantName { get; set; }
        public long PortalId { get; set; }
        public string ResponseObject { get; set; }
        public string ExceptionMessage { get; set; }
        public string StackTrace { get; set; }
        public string InnerException { get; set; }
        public string ErrorCode { get; set; }
        public string Identity { get; set; }
        public int ApiTypeId { get; set; }
        public int RequestTypeId { get; set; }
        public string RefGuid { get; set; }
        public long RefId { get; set; }
        public string ApiType { get; set; }
        public string RequestType { get; set; }
        public string Status { get; set; }
        public long PkId { get; set; }
        public string RemotePkId { get; set; }
        public long UniqueId { get; set; }
        public long DataApiLogUniqueId { get; set; }
        /// <summary>
        /// The four reference names pair by suffix with RefColumnValue1 to RefColumnValue4 below.
        /// </summary>
        public string RefColumnName1 { get; set; }
        public string RefColumnName2 { get; set; }
        public string RefColumnName3 { get; set; }
        public string RefColumnName4 { get; set; }
        public string RefColumnValue1 { get; set; }
        public string RefColumnValue2 { get; set; }
        public string RefColumnValue3 { get; set; }
        public string RefColumnValue4 { get; set; }
        public string Headers { get; set; }
        public bool IsRefresh { get; set; }
        public bool IsQueueable { get; set; }
        public string SourceName { get; set; }

        /// <summary>
        /// It has no setter and returns the same literal for every instance.
        /// </summary>
        public string __TableName
        {
            get { return "EllanoDataSources_ErrorApiLogItems"; }
        }

        /// <summary>
        /// The string must match the ErrorApiLogItemId property's name, so renaming that property
        /// means updating this value too.
        /// </summary>
        public string __PkColumn
        {
            get { return "ErrorApiLogItemId"; }
        }

        #endregion
    }
}
