/*
 * A request object that carries one API call's log data. It has fields matching the ApiLogItem
 * columns, reference column name and value pairs like those on the queue items, error, success and
 * total counters, and flags that control logging, refreshing and queueing. Validate returns null
 * and performs no checks.
 */
using Newtonsoft.Json;
using System;
using System.Xml.Serialization;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
namespace Ellano.Platform.DataSources.Requests
{
    [Serializable]
    public class DataApiLog : BaseRequest
    {
        public string DataApiLogId { get; set; }
        public string ApiLogItemId { get; set; }
        public long DataApiId { get; set; }
        public string ApiName { get; set; }
        /// <summary>
        /// Of type long, unlike the string ids DataApiLogId and ApiLogItemId above.
        /// </summary>
        public long DataApiLogUniqueId { get; set; }
        public string RequestObject { get; set; }
        public int StatusCode { get; set; }
        public string TenantName { get; set; }
        public string RequestUrl { get; set; }
        public long PortalId { get; set; }
        public string ResponseObject { get; set; }
        public string ExceptionMessage { get; set; }
        public string StackTrace { get; set; }
        public string InnerException { get; set; }
        public string ErrorCode { get; set; }
        public int ApiTypeId { get; set; }
        public int RequestTypeId { get; set; }
        public string Parameters { get; set; }
        public string IdValue { get; set; }
        public string RefGuid { get; set; }
        public long RefId { get; set; }
        public bool IsNew { get; set; }
        public long PkId { get; set; }
        public string RemotePkId { get; set; }
        public string RefColumnName1 { get; set; }
        public string RefColumnName2 { get; set; }
        public string RefColumnName3 { get; set; }
        public string RefColumnName4 { get; set; }
        public string RefColumnValue1 { get; set; }
        public string RefColumnValue2 { get; set; }
        public string RefColumnValue3 { get; set; }
        public string RefColumnValue4 { get; set; }
        public string Headers { get; set; }
        /// <summary>
        /// The three counters are plain ints; nothing here keeps TotalCount equal to the sum of the
        /// other two.
        /// </summary>
        public int ErrorCount { get; set; }
        public int SuccessCount { get; set; }
        public int TotalCount { get; set; }
        /// <summary>
        /// Each of these booleans is false unless the caller sets it.
        /// </summary>
        public bool EnableApiItemLog { get; set; }
        public bool IsRefresh { get; set; }
        public bool IsQueueable { get; set; }
        public string SourceName { get; set; }

        /// <summary>
        /// Always returns null; no validation takes place here.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }
}
