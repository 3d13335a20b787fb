/*
 * A request that describes an API URL: package, app, module and method names, an optional id
 * value, a parameter dictionary and up to eight parameter names, plus the request type and the
 * data API id. Validate returns null.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;
using Ellano.Platform.Data;

namespace Ellano.Platform.DataSources.Requests
{
    [Serializable]
    public class UrlOptions : BaseRequest
    {
        public string UrlOptionId { get; set; }
        public string PackageName { get; set; }
        public string AppName { get; set; }
        public string ModuleName { get; set; }
        public string MethodName { get; set; }
        public string IdValue { get; set; }
        /// <summary>
        /// A dictionary of parameter values, kept apart from the eight fixed ParamName fields
        /// below.
        /// </summary>
        public IDictionary<string, object> Parameters { get; set; }
        public int RequestTypeId { get; set; }
        /// <summary>
        /// HasIdValue states whether IdValue is to be used.
        /// </summary>
        public bool HasIdValue { get; set; }
        public long DataApiId { get; set; }
        public string ParamName1 { get; set; }
        public string ParamName2 { get; set; }
        public string ParamName3 { get; set; }
        public string ParamName4 { get; set; }
        public string ParamName5 { get; set; }
        public string ParamName6 { get; set; }
        public string ParamName7 { get; set; }
        public string ParamName8 { get; set; }
        /// <summary>
        /// Always returns null; no validation takes place.
        /// </summary>
        public ActionResponse Validate(ActionRequest request) 
        { 
            return null; 
        }
    }
}
