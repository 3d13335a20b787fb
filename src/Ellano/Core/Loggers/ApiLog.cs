/*
 * Describes the document stored for one API call: request and response text, error details,
 * reference columns, counters and status fields. ApiLogger caps several of its text fields, fills
 * the text copies of its enum fields and passes it to MongoDbLogWriter. The writer reads the key
 * and table names declared at the bottom through ILog.
 */
using Ellano.Core.Loggers.Enums;

 namespace Ellano.Core.Loggers
{
    /// <summary>
    /// One document per API call in the tenant's ellanologs_apis collection. ApiLogger copies it
    /// to ErrorApiLog when severity is Error.
    /// </summary>
    public class ApiLog : BaseLog, ILog
    {
        /// <summary>
        /// Document key. When it is null at write time, MongoDbLogWriter.WriteAsync generates an
        /// ObjectId, stores its string here and returns it. ApiLogger then copies that key into the
        /// error record.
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
        /// <summary>
        /// ApiLogger caps this at 1000 characters, as it does Headers, Parameters and the three
        /// exception fields. RequestObject and RequestUrl are stored at full length.
        /// </summary>
        public string ResponseObject
        {
        get; set;
        }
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
        public int  TotalCount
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
        /// Text form of LogStatusId, which ApiLogger overwrites on every write. An unset
        /// LogStatusId of 0 becomes "0", since LogStatus has no zero member.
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
        /// Like LogStatus, ApiLogger rebuilds this from ApiTypeId on every write.
        /// </summary>
        public string ApiType
        {
        get; set;
        }
        public Enums.ApiType ApiTypeId
        {
        get; set;
        }
        /// <summary>
        /// new hides the BaseLog members of the same name. ApiLog lists ILog itself, so reads
        /// through ILog map to these values.
        /// </summary>
        public new string __PkColumn { get => "ApiLogId"; }
        public new string __TableName { get => "ellanologs_apis"; }

        /// <summary>
        /// Static copy of the collection name, readable without an instance.
        /// </summary>
        public static string TableName => "ellanologs_apis";
    }
}
