/*
 * Abstract request that carries what is needed to address and call a data API. It holds the
 * package, app, module and method that form the route, an optional id value, a parameter
 * dictionary, and flags for logging, queueing, refresh and integration. It has no logic, so it is
 * only used through derived request types that also inherit BaseRequest.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Requests
{
    public abstract class ApiOptions : BaseRequest
    {
        public string PackageName { get; set; }
        public string AppName { get; set; }
        public string ModuleName { get; set; }
        public string MethodName { get; set; }
        public string IdValue { get; set; }

        /// <summary>
        /// Not initialized here, so it stays null until a caller assigns a dictionary.
        /// </summary>
        public IDictionary<string, object> Parameters { get; set; }
        public int RequestTypeId { get; set; }
        public bool HasIdValue { get; set; }
        public long DataApiId { get; set; }
        public object FormCollection { get; set; }
        public string RequestUrl { get; set; }
        public bool IsIntegration { get; set; }
        public bool IsMultiple { get; set; }
        public string SourceName { get; set; }
        public string ReturnType { get; set; }
        public long RefId { get; set; }
        public string StaticFilter { get; set; }
        public string RemotePkId { get; set; }
        public bool IsQueue { get; set; }        
        public string DataApiLogId { get; set; }
        public bool EnableApiLog { get; set; }
        public bool IsRefresh { get; set; }
    }
}
