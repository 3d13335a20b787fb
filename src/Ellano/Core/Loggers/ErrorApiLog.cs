/*
 * Error copy of an ApiLog, built field by field by ApiLogger and written to ellanologs_errorapis.
 * It holds the same fields as ApiLog plus its own key, and ApiLogId links back to the original
 * document.
 */
using Ellano.Core.Loggers.Enums;

 namespace Ellano.Core.Loggers
{
    internal class ErrorApiLog : BaseLog, ILog
    {
        /// <summary>
        /// ApiLogger leaves this null, so WriteAsync generates an ObjectId, stores it here and in
        /// _id, and returns it.
        /// </summary>
        public string ErrorApiLogId
        {
            get; set;
        }
        /// <summary>
        /// Key of the ApiLog document. ApiLogger copies it after writing that document, so it is
        /// set even when the caller left it null.
        /// </summary>
        public string ApiLogId
        {
            get; set;
        }
        public string ParentId
        {
            get; set;
        }
        public long DataApiId
        {
            get; set;
        }
        public string ApiName
        {
            get; set;
        }
        public long DataApiLogUniqueId
        {
            get; set;
        }
        public string RequestObject
        {
            get; set;
        }
        public int StatusCode
        {
            get; set;
        }
        public string TenantName
        {
            get; set;
        }
        public string RequestUrl
        {
            get; set;
        }
        public long PortalId
        {
            get; set;
        }
        public string ResponseObject
        {
            get; set;
        }
        /// <summary>
        /// ExceptionMessage, StackTrace, InnerException, Headers, Parameters and ResponseObject
        /// arrive already cut to 1000 characters by ApiLogger.
        /// </summary>
        public string ExceptionMessage
        {
            get; set;
        }
        public string StackTrace
        {
            get; set;
        }
        public string InnerException
        {
            get; set;
        }
        public string ErrorCode
        {
            get; set;
        }
        /// <summary>
        /// Only the enum is kept. Unlike ApiLog there is no ApiType text field, so the type name is
        /// not stored in this collection.
        /// </summary>
        public ApiType ApiTypeId
        {
            get; set;
        }
        public int RequestTypeId
        {
            get; set;
        }
        public string Parameters
        {
            get; set;
        }
        public string IdValue
        {
            get; set;
        }
        public string RefGuid
        {
            get; set;
        }
        public long RefId
        {
            get; set;
        }
        public bool IsNew
        {
            get; set;
        }
        public long PkId
        {
            get; set;
        }
        public string RemotePkId
        {
            get; set;
        }
        public string RefColumnName1
        {
            get; set;
        }
        public string RefColumnName2
        {
            get; set;
        }
        public string RefColumnName3
        {
            get; set;
        }
        public string RefColumnName4
        {
            get; set;
        }
        public string RefColumnValue1
        {
            get; set;
        }
        public string RefColumnValue2
        {
            get; set;
        }
        public string RefColumnValue3
        {
            get; set;
        }
        public string RefColumnValue4
        {
            get; set;
        }
        public string Headers
        {
            get; set;
        }
        public int ErrorCount
        {
            get; set;
        }
        public int SuccessCount
        {
            get; set;
        }
        public int TotalCount
        {
            get; set;
        }
        public bool EnableApiItemLog
        {
            get; set;
        }
        public bool IsRefresh
        {
            get; set;
        }
        public bool IsQueueable
        {
            get; set;
        }
        public string SourceName
        {
            get; set;
        }
        public string Identity
        {
            get; set;
        }
        /// <summary>
        /// Name text copied from ApiLog, where ApiLogger built it from LogStatusId.
        /// </summary>
        public string LogStatus
        {
            get; set;
        }
        public Enums.LogStatus LogStatusId
        {
            get; set;
        }
        /// <summary>
        /// MongoDbLogWriter reads this through ILog. It must name a settable property of this class
        /// that accepts a string, because WriteAsync writes the key back by reflection.
        /// </summary>
        public new string __PkColumn { get; } = "ErrorApiLogId";
        public new string __TableName { get; } = "ellanologs_errorapis";
    }
}
