/*
 * A request that describes a callable method: its name, parameter types given as a string, request
 * JSON, system and display names, request type, and whether it is async. It can also carry a
 * dynamic data payload and request options. Validate returns null.
 */
using System;
using System.Dynamic;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.Forms.Providers;

namespace Ellano.Platform.DataSources.Requests
{
    [Serializable]
    public class MethodProvider : BaseRequest
    {
        public long MethodProviderId { get; set; }
        public string UniqueId { get; set; }
        public string MethodName { get; set; }
        /// <summary>
        /// Parameter types are held here as one string, not as the List of Type used on
        /// DataApiOptions.
        /// </summary>
        public string ParamTypes { get; set; }
        public string RequestJson { get; set; }
        public string SystemName { get; set; }
        public int RequestTypeId { get; set; }
        public string DisplayName { get; set; }
        public bool IsAsync { get; set; }
        /// <summary>
        /// A dynamic record, so its fields are known only at run time.
        /// </summary>
        public ExpandoObject Data { get; set; }
        public RequestOptions Options { get; set; }

        #region Validate
        /// <summary>
        /// Validate
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public ActionResponse Validate(ActionRequest request) { return null; }

        #endregion
    }
}
