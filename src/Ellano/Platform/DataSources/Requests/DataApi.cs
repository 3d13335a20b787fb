/*
 * Serializable definition of a data API, with a uniqueness check run before it is saved. It holds
 * the route parts, up to eight parameter names, mapping JSON, execution and API type ids, and a
 * log flag. ValidateAsync turns the incoming request into a select request and excludes this
 * record's own id when it has one. It then asks the IDataApiManager from the dependency container
 * for an API with the same route, parameter names, request type and id flag. A match produces a
 * 417 error response. Validate runs the same check synchronously.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Keys;
using static Ellano.Platform.DataSources.Infos.DataApi;

namespace Ellano.Platform.DataSources.Requests
{
    [Serializable]
    public class DataApi : BaseRequest
    {
        public long DataApiId { get; set; }
        public string ApiName { get; set; } 
        public string PackageName { get; set; } 
        public string AppName { get; set; } 
        public string ModuleName { get; set; } 
        public string MethodName { get; set; } 
        public string IdValue { get; set; } 
        public string UniqueId { get; set; } 
        public int RequestTypeId { get; set; } 
        public string DisplayName { get; set; } 
        public long MethodProviderId { get; set; } 
        public ExpandoObject Data { get; set; } 
        public RequestOptions Options { get; set; } 
        public string FromUrl { get; set; } 
        public string Description { get; set; } 
        public long InstalledAppId { get; set; } 
        public string ParamName1 { get; set; } 
        public string ParamName2 { get; set; } 
        public string ParamName3 { get; set; } 
        public string ParamName4 { get; set; } 
        public string ParamName5 { get; set; } 
        public string ParamName6 { get; set; } 
        public string ParamName7 { get; set; } 
        public string ParamName8 { get; set; } 
        public string MappingJson { get; set; } 
        public int ExecutionTypeId { get; set; } 
        public string StaticFilter { get; set; } 
        public bool IsDefault { get; set; } 
        public bool HasIdValue { get; set; } 
        public int ApiTypeId { get; set; } 
        public bool EnableLog { get; set; } 
        public string RemoteId { get; set; } 

        public async Task<ActionResponse> ValidateAsync(ActionRequest request)
        {
            ActionResponse result = new ActionResponse();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            // Start from the filter already on the select request, so the id exclusion below is
            // combined with any caller filter instead of replacing it.
            Exp exp = srequest.Filter();
            // All eight parameter keys are always added, and null or empty names become "". For
            // example, with ParamName3 null the entry is "ParamName3" → "", so unset slots are
            // compared as empty strings and never left out.
            Dictionary<string, object> dict = new Dictionary<string, object>();
            dict.Add(Property.ParamName1.ToString(), string.IsNullOrEmpty(this.ParamName1) ? "" : this.ParamName1);
            dict.Add(Property.ParamName2.ToString(), string.IsNullOrEmpty(this.ParamName2) ? "" : this.ParamName2);
            dict.Add(Property.ParamName3.ToString(), string.IsNullOrEmpty(this.ParamName3) ? "" : this.ParamName3);
            dict.Add(Property.ParamName4.ToString(), string.IsNullOrEmpty(this.ParamName4) ? "" : this.ParamName4);
            dict.Add(Property.ParamName5.ToString(), string.IsNullOrEmpty(this.ParamName5) ? "" : this.ParamName5);
            dict.Add(Property.ParamName6.ToString(), string.IsNullOrEmpty(this.ParamName6) ? "" : this.ParamName6);
            dict.Add(Property.ParamName7.ToString(), string.IsNullOrEmpty(this.ParamName7) ? "" : this.ParamName7);
            dict.Add(Property.ParamName8.ToString(), string.IsNullOrEmpty(this.ParamName8) ? "" : this.ParamName8);
            // When DataApiId is non-zero, the record with that id is excluded, so the API cannot
            // clash with itself. With DataApiId 0 no exclusion is added and every matching API
            // counts.
            if (this.DataApiId != 0)
                exp &= !Exp.Eq(Property.DataApiId.ToString(), this.DataApiId);
            // The combined expression must be written back, because the lookup below reads its
            // filter from srequest.
            srequest.Filter(exp);
            IDataApiManager _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();
            var data = await _dataApiManager.GetDataApiAsync(
            srequest, PackageName,
                AppName, ModuleName, MethodName, dict, RequestTypeId, HasIdValue);
            // Any non-null Result counts as a duplicate. For example, another API with the same
            // route and parameter names gives error code "417" with "Api Already Exists"; no match
            // gives a success response with null data.
            if (data.Result != null)
            {
                result = ActionResponse.CreateErrorResponse("417", "Api Already Exists");
            }
            else
            {
                result = ActionResponse.CreateSuccessResponse("Success", null);
            }            
            return result;
        }
        public ActionResponse Validate(ActionRequest request)
        {
            // Blocks until the async check finishes; GetAwaiter().GetResult() rethrows the task's
            // own exception rather than an AggregateException.
            return ValidateAsync(request).GetAwaiter().GetResult();
        }
    }
    
}
