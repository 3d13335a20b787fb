/*
 * Serializable record of one queued API call. It stores the request body and headers as strings,
 * the tenant, portal and identity it runs under, a numeric status and a response status, and the
 * target URL and method. It also holds up to four reference column name/value pairs. It carries no
 * behaviour, since Validate does no checking.
 */
using System;
using Ellano.Platform.Data;
using static Ellano.Platform.DevOrgs.Infos.ModuleType;


namespace Ellano.Platform.DataSources.Requests
{
    [Serializable]
    public class ApiQueue : BaseRequest
    {
        public string ApiQueueId { get; set; }
        public string RequestObject { get; set; }
        public string Headers { get; set; } 
        public string TenantName { get; set; } 
        public long PortalId { get; set; } 
        public string Identity { get; set; } 
        public int ApiStatusId { get; set; } 
        public string ResponseStatus { get; set; } 
        public string RequestUrl { get; set; } 
        public string MethodName { get; set; } 
        public string RemotePkId { get; set; } 
        public long RefId { get; set; }
        /// <summary>
        /// The four name/value pairs match by their number suffix, so RefColumnName2 describes
        /// RefColumnValue2; unused slots keep their default null.
        /// </summary>
        public string RefColumnName1 { get; set; }
        public string RefColumnName2 { get; set; }
        public string RefColumnName3 { get; set; }
        public string RefColumnName4 { get; set; }
        public string RefColumnValue1 { get; set; }
        public string RefColumnValue2 { get; set; }
        public string RefColumnValue3 { get; set; }
        public string RefColumnValue4 { get; set; }
        public bool IsRefresh { get; set; }

        /// <summary>
        /// Ignores the request and returns null, so callers get no ActionResponse object from this
        /// check.
        /// </summary>
        public ActionResponse Validate(ActionRequest request)
        {
            return null;
        }
    }    
}
