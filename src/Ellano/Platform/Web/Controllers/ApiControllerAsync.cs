/*
 * Turns generic HTTP calls under apis/v4 into requests for an IDataApiManager resolved from the
 * container. The first four route segments name the target as package, app, module and method, and
 * the remaining segments, body and headers fill in the request. Reads build Get_ApiOptions and
 * call GetAsync, and the path-parameter Get overloads all pass through _Get. Writes build
 * Set_ApiOptions and call SetAsync, and the path-parameter Post overloads all pass through _Post.
 * A numeric RequestCode header can mark a write as multiple and can send it to SaveApiQueueAsync,
 * which stores a serialized copy instead of running it. The class also has an API-definition
 * refresh, a file download, an XML write and a concurrency test for series-code generation.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Net.Http;
using Ellano.Platform.Apis;
using Ellano.Data;
using System.Threading.Tasks;
using Ellano.Security.Principal;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Managers;
using Ellano.Dependency;
using Ellano.Platform.DataSources.Requests;
using System.Dynamic;
using System.Collections.Generic;
using Ellano.Platform.DataSources.Requests.Paging;
using System.IO;
using Ellano.Core.Helpers;
using Microsoft.Extensions.Primitives;
using Ellano.Platform.Series.Managers;
using Ellano.Platform.Series.Requests;
using Ellano.Platform.WebApis.Apis;
using System.Collections.Concurrent;
using System.Linq;
using System.Text.Json;

namespace Ellano.Platform.Web.Controllers
{
    /// <summary>
    /// [ApiController] requires attribute routing on every action and binds complex parameters that
    /// have no source attribute from the body, as happens for Set_ApiOptions on _Post. It also
    /// answers an invalid model state with a 400 before the action body runs.
    /// </summary>
    [ApiController]

    public class ApiControllerAsync : BaseApiController
    {
        /// <summary>
        /// This one manager reference is shared by every read, write, refresh and queue call in the
        /// class. It is assigned once in the constructor and never replaced.
        /// </summary>
        private readonly IDataApiManager _dataApiManager;
        /// <summary>
        /// Keys carry the leading dot because Path.GetExtension returns it, so ".png" matches while
        /// "png" would not. The lookup is case-sensitive, and an extension that is not listed
        /// throws KeyNotFoundException.
        /// </summary>
        private Dictionary<string, string> _extensions = new Dictionary<string, string>
        {
            { ".jpeg", "image/jpeg" },
            { ".jpg", "image/jpeg" },
            { ".png", "image/png" },
            { ".xml", "application/xml" },
            { ".json", "application/json" }
        };

        /// <summary>
        /// The manager comes from DependencyConfig, not from constructor injection, so every
        /// controller instance resolves its own reference through the container.
        /// </summary>
        public ApiControllerAsync()
        {
            _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();
        }

        /// <summary>
        /// This template ends at RefreshDataApis. A request with one more segment goes to the
        /// overload below, which limits the refresh to a named manager. Both overloads accept POST
        /// only.
        /// </summary>
        [HttpPost, Route("DataApi/RefreshDataApis")]
        public async Task<ActionResponse> RefreshDataApis()
        {
            // The identity of the caller is attached so the manager can apply its own checks
            // before reloading the API definitions.
            var request = new ActionRequest() { Identity = await GetIdentityAsync() };
            // The manager's ActionResponse goes back to the client unchanged. This action adds no
            // status handling of its own.
            return await _dataApiManager.RefreshDataApisAsync(request);

        }
        /// <summary>
        /// Because this template has one more segment than the route above, the two never compete
        /// for the same URL.
        /// </summary>
        [HttpPost, Route("DataApi/RefreshDataApis/{ManagerName}")]
        public async Task<ActionResponse> RefreshDataApis(string ManagerName)
        {
            var request = new ActionRequest() { Identity = await GetIdentityAsync() };
            // ManagerName is taken from the route as it is and passed on unchanged, which limits
            // the refresh to the named manager.
            return await _dataApiManager.RefreshDataApisAsync(request, ManagerName);
        }
        /// <summary>
        /// With no parameters, _Get receives null options, so the manager sees no Parameters,
        /// QueryString or dates.
        /// </summary>
        [HttpGet, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname)
        {
            // The no-parameter read is the shortest GET template, with four segments after
            // apis/v4. A fifth segment goes to the id read, unless it is the literal FromBody.
            return await _Get(packagename, appname, modulename, methodname, null);
        }

        /// <summary>
        /// The Get overloads for one to eight name/value pairs differ only in how many pairs they
        /// put into the dictionary. A path ending in /status/open gives the manager Parameters {
        /// "status": "open" }.
        /// </summary>
        [HttpGet, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1)
        {
            // Path values arrive as strings. Any type conversion is left to the data API manager.
            var dict = new Dictionary<string, object>() { { ParamName1, ParamValue1 } };
            // Only Parameters is set here. When _Get copies the options across, QueryString,
            // FromDate and ToDate keep their RequestOptions defaults, and the compare dates copy
            // the same defaults.
            var requestOptions = new RequestOptions() { Parameters = dict };
            // _Get is called as an ordinary method, so its FromBody binding does not apply. It
            // still reads this same request's HttpContext, so RequestUrl includes the name/value
            // segments.
            return await _Get(packagename, appname, modulename, methodname, requestOptions);
        }

        [HttpGet, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2)
        {
            // The initializer calls Add, so a path that repeats a name, as in /a/1/a/2, throws
            // ArgumentException instead of keeping either value.
            var dict = new Dictionary<string, object>() { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 } };
            var requestOptions = new RequestOptions() { Parameters = dict };
            return await _Get(packagename, appname, modulename, methodname, requestOptions);
        }

        [HttpGet, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3)
        {
            // Three pairs make ten segments after apis/v4. Attribute routing picks this overload
            // by segment count alone, since every segment here is a parameter.
            var dict = new Dictionary<string, object>() { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 } };
            var requestOptions = new RequestOptions() { Parameters = dict };
            return await _Get(packagename, appname, modulename, methodname, requestOptions);
        }

        [HttpGet, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4)
        {
            // The pair order in the dictionary follows the path order, but the manager receives a
            // Dictionary, so nothing downstream should depend on that order.
            var dict = new Dictionary<string, object>() { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 } };
            var requestOptions = new RequestOptions() { Parameters = dict };
            return await _Get(packagename, appname, modulename, methodname, requestOptions);
        }

        [HttpGet, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5)
        {
            // Five pairs make fourteen segments after apis/v4. Each added pair lengthens the
            // template by two segments.
            var dict = new Dictionary<string, object>() { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 }, { ParamName5, ParamValue5 } };
            var requestOptions = new RequestOptions() { Parameters = dict };
            return await _Get(packagename, appname, modulename, methodname, requestOptions);
        }

        [HttpGet, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6)
        {
            // Parameter names are taken from the path as they are, with no case folding. "Id" and
            // "id" are therefore two separate keys in this dictionary.
            var dict = new Dictionary<string, object>() { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 }, { ParamName5, ParamValue5 }, { ParamName6, ParamValue6 } };
            var requestOptions = new RequestOptions() { Parameters = dict };
            return await _Get(packagename, appname, modulename, methodname, requestOptions);
        }

        [HttpGet, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/{ParamName7}/{ParamValue7}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, string ParamName7, string ParamValue7)
        {
            var dict = new Dictionary<string, object>() { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 }, { ParamName5, ParamValue5 }, { ParamName6, ParamValue6 }, { ParamName7, ParamValue7 } };
            var requestOptions = new RequestOptions() { Parameters = dict };
            return await _Get(packagename, appname, modulename, methodname, requestOptions);
        }

        /// <summary>
        /// Eight pairs is the longest GET template here. A GET with more pairs, or with an odd
        /// number of segments after the first five, matches none of the Get routes in this class.
        /// </summary>
        [HttpGet, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/{ParamName7}/{ParamValue7}/{ParamName8}/{ParamValue8}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, string ParamName7, string ParamValue7, string ParamName8, string ParamValue8)
        {
            var dict = new Dictionary<string, object>() { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 }, { ParamName5, ParamValue5 }, { ParamName6, ParamValue6 }, { ParamName7, ParamValue7 }, { ParamName8, ParamValue8 } };
            var requestOptions = new RequestOptions() { Parameters = dict };
            return await _Get(packagename, appname, modulename, methodname, requestOptions);
        }



        /// <summary>
        /// The literal "FromBody" segment outranks the {idvalue} route, which has the same segment
        /// count. It is also called directly by the path-parameter Get overloads with their own
        /// options.
        /// </summary>
        [HttpGet, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/FromBody")]
        public async Task<SelectResponse> _Get(string packagename, string appname, string modulename, string methodname, [FromBody]RequestOptions options)
        {
            // The identity is awaited once per call and placed on a SelectRequest, which is the
            // request type GetAsync takes. The write paths use ActionRequest.
            var srequest = new SelectRequest() { Identity = await GetIdentityAsync() };
            // RequestTypeId is fixed to GET because every caller of this method is a GET route.
            // RequestUrl joins the scheme, the host with any port, and Request.Path. The query
            // string and any path base are left out, so two calls that differ only in query string
            // record the same RequestUrl.
            var getOptions = new Get_ApiOptions()
            {
                AppName = appname,
                MethodName = methodname,
                ModuleName = modulename,
                PackageName = packagename,
                RequestTypeId = (int)RequestType.GET,
                RequestUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value + HttpContext.Request.Path.Value
            };
            // Null options leave the Parameters, QueryString and date fields unset on getOptions,
            // which differs from setting them to empty values.
            if (options != null)
            {
                getOptions.Parameters = options.Parameters;
                getOptions.QueryString = options.QueryString;
                // FromDate and ToDate come from a body only on the FromBody route. The path
                // overloads pass options without dates, so these stay at their defaults.
                getOptions.FromDate = options.FromDate;
                getOptions.ToDate = options.ToDate;
                // The compare range always mirrors the requested FromDate and ToDate. No separate
                // compare dates can be passed through this endpoint.
                getOptions.CompareFromDate = options.FromDate;
                getOptions.CompareToDate = options.ToDate;
                getOptions.Parameters = options.Parameters;
            }
            // Whatever GetAsync returns goes straight back as the action result. No check or
            // mapping happens in between.
            return await _dataApiManager.GetAsync(srequest, getOptions);
        }

        /// <summary>
        /// The single-segment tail is read as an id, and HasIdValue tells the manager to treat it
        /// as a key rather than a named parameter.
        /// </summary>
        [HttpGet, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{idvalue}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string idvalue)
        {
            // Unlike _Get, this action sets no Parameters, QueryString or dates, so an id read
            // cannot carry filters through this route.
            var getOptions = new Get_ApiOptions()
            {
                AppName = appname,
                MethodName = methodname,
                ModuleName = modulename,
                PackageName = packagename,
                IdValue = idvalue,
                RequestTypeId = (int)RequestType.GET,
                HasIdValue = true,
                RequestUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value + HttpContext.Request.Path.Value
            };
            // The options are built before the identity is awaited. Neither step depends on the
            // other, so the order has no effect on the outcome.
            var srequest = new SelectRequest()
            {
                Identity = await GetIdentityAsync()
            };

            return await _dataApiManager.GetAsync(srequest, getOptions);
        }


        /// <summary>
        /// The segment count selects the overload: 6 segments after "apis/v4" means one name/value
        /// pair, 8 means two, and so on up to 8 pairs. A literal last segment such as "frombody",
        /// "List" or "np" beats a parameter in the same position.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1)
        {
            // Route values go in through Add, so two identical parameter names in one URL throw
            // ArgumentException. They are not merged.
            var dict = new Dictionary<string, object>()
            {
                { ParamName1, ParamValue1 }
            };
            // Enum.Parse with ignoreCase true matches the HTTP verb text, such as "PUT", to a
            // RequestType member by name. A verb with no matching member throws ArgumentException.
            // This route accepts POST, PUT and DELETE, so one action can produce three different
            // RequestTypeId values.
            var setApiOptions = new Set_ApiOptions()
            {
                Parameters = dict,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true)
            };
            // This overload supplies only Parameters and the verb. _Post then sets the target
            // names, RequestUrl, files, SourceName and the RequestCode flags.
            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        [HttpPost, HttpPut, HttpDelete, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2)
        {
            var dict = new Dictionary<string, object>()
            {
                { ParamName1, ParamValue1 },
                { ParamName2, ParamValue2 }

            };
            // The RequestTypeId computation is the same in every Post overload. Changing how verbs
            // map to RequestType therefore means changing each of them.
            var setApiOptions = new Set_ApiOptions()
            {
                Parameters = dict,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true)
            };
            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        [HttpPost, HttpPut, HttpDelete, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3)
        {
            // Three pairs make ten segments after apis/v4, the same count as the three-pair Get.
            // The verb attributes keep the two apart.
            var dict = new Dictionary<string, object>()
            {
                { ParamName1, ParamValue1 },
                { ParamName2, ParamValue2 },
                { ParamName3, ParamValue3 }
            };
            var setApiOptions = new Set_ApiOptions()
            {
                Parameters = dict,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true)
            };
            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        [HttpPost, HttpPut, HttpDelete, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4)
        {
            var dict = new Dictionary<string, object>()
            {
                { ParamName1, ParamValue1 },
                { ParamName2, ParamValue2 },
                { ParamName3, ParamValue3 },
                { ParamName4, ParamValue4 }
            };
            var setApiOptions = new Set_ApiOptions()
            {
                Parameters = dict,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true)
            };
            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        [HttpPost, HttpPut, HttpDelete, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5)
        {
            // The comma after the last entry is allowed in a C# collection initializer and adds no
            // entry.
            var dict = new Dictionary<string, object>()
            {
                { ParamName1, ParamValue1 },
                { ParamName2, ParamValue2 },
                { ParamName3, ParamValue3 },
                { ParamName4, ParamValue4 },
                { ParamName5, ParamValue5 },
            };
            var setApiOptions = new Set_ApiOptions()
            {
                Parameters = dict,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true)
            };
            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        [HttpPost, HttpPut, HttpDelete, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6)
        {
            // Six pairs give the manager six Parameters entries. The values are always strings,
            // because route values bind to the string parameters.
            var dict = new Dictionary<string, object>()
            {
                { ParamName1, ParamValue1 },
                { ParamName2, ParamValue2 },
                { ParamName3, ParamValue3 },
                { ParamName4, ParamValue4 },
                { ParamName5, ParamValue5 },
                { ParamName6, ParamValue6 },
            };
            var setApiOptions = new Set_ApiOptions()
            {
                Parameters = dict,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true)
            };
            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        [HttpPost, HttpPut, HttpDelete, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/{ParamName7}/{ParamValue7}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, string ParamName7, string ParamValue7)
        {
            var dict = new Dictionary<string, object>()
            {
                { ParamName1, ParamValue1 },
                { ParamName2, ParamValue2 },
                { ParamName3, ParamValue3 },
                { ParamName4, ParamValue4 },
                { ParamName5, ParamValue5 },
                { ParamName6, ParamValue6 },
                { ParamName7, ParamValue7 },
            };
            var setApiOptions = new Set_ApiOptions()
            {
                Parameters = dict,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true)
            };
            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        [HttpPost, HttpPut, HttpDelete, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/{ParamName7}/{ParamValue7}/{ParamName8}/{ParamValue8}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, string ParamName7, string ParamValue7, string ParamName8, string ParamValue8)
        {
            // Eight pairs, twenty segments after apis/v4, is the longest bodiless write template.
            // Longer paths match no Post overload in this class.
            var dict = new Dictionary<string, object>()
            {
                { ParamName1, ParamValue1 },
                { ParamName2, ParamValue2 },
                { ParamName3, ParamValue3 },
                { ParamName4, ParamValue4 },
                { ParamName5, ParamValue5 },
                { ParamName6, ParamValue6 },
                { ParamName7, ParamValue7 },
                { ParamName8, ParamValue8 },
            };
            var setApiOptions = new Set_ApiOptions()
            {
                Parameters = dict,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true)
            };
            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        /// <summary>
        /// This overload is the same as the one-pair overload without a body, except that the JSON
        /// body is passed as Data next to the path parameters.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/frombody")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, [FromBody]ExpandoObject options)
        {
            // The last segment of this route is the literal "frombody". One pair plus that word
            // makes seven segments, which no parameter-only Post template has, so these routes
            // never overlap the bodiless ones.
            var dict = new Dictionary<string, object>()
            {
                { ParamName1, ParamValue1 }
            };
            // Data holds the deserialized body as an ExpandoObject, and the path pairs stay in
            // Parameters. The manager therefore receives the two sources separately rather than
            // merged.
            var setApiOptions = new Set_ApiOptions()
            {
                Parameters = dict,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true),
                Data = options != null ? options : null
            };
            // Under DELETE the body is still bound, because [FromBody] applies whatever the verb
            // is.
            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        [HttpPost, HttpPut, HttpDelete, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/frombody")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, [FromBody]ExpandoObject options)
        {
            var dict = new Dictionary<string, object>()
            {
                { ParamName1, ParamValue1 },
                { ParamName2, ParamValue2 }

            };
            // With two pairs and a body, the route is nine segments after apis/v4 and ends with
            // the "frombody" literal.
            var setApiOptions = new Set_ApiOptions()
            {
                Parameters = dict,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true),
                Data = options != null ? options : null
            };
            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        [HttpPost, HttpPut, HttpDelete, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/frombody")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, [FromBody]ExpandoObject options)
        {
            var dict = new Dictionary<string, object>()
            {
                { ParamName1, ParamValue1 },
                { ParamName2, ParamValue2 },
                { ParamName3, ParamValue3 }
            };
            // Path values and body members may share a name. Parameters and Data are kept apart,
            // so neither overwrites the other here.
            var setApiOptions = new Set_ApiOptions()
            {
                Parameters = dict,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true),
                Data = options != null ? options : null
            };
            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        [HttpPost, HttpPut, HttpDelete, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/frombody")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, [FromBody]ExpandoObject options)
        {
            var dict = new Dictionary<string, object>()
            {
                { ParamName1, ParamValue1 },
                { ParamName2, ParamValue2 },
                { ParamName3, ParamValue3 },
                { ParamName4, ParamValue4 }
            };
            var setApiOptions = new Set_ApiOptions()
            {
                Parameters = dict,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true),
                Data = options != null ? options : null
            };
            // The four-pair body overload, like its siblings, adds nothing beyond Parameters, verb
            // and Data before handing over to _Post.
            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        [HttpPost, HttpPut, HttpDelete, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/frombody")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, [FromBody]ExpandoObject options)
        {
            var dict = new Dictionary<string, object>()
            {
                { ParamName1, ParamValue1 },
                { ParamName2, ParamValue2 },
                { ParamName3, ParamValue3 },
                { ParamName4, ParamValue4 },
                { ParamName5, ParamValue5 },
            };
            var setApiOptions = new Set_ApiOptions()
            {
                Parameters = dict,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true),
                Data = options != null ? options : null
            };
            // Five pairs plus the body literal make fifteen segments after apis/v4.
            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        [HttpPost, HttpPut, HttpDelete, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/frombody")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, [FromBody]ExpandoObject options)
        {
            var dict = new Dictionary<string, object>()
            {
                { ParamName1, ParamValue1 },
                { ParamName2, ParamValue2 },
                { ParamName3, ParamValue3 },
                { ParamName4, ParamValue4 },
                { ParamName5, ParamValue5 },
                { ParamName6, ParamValue6 },
            };
            var setApiOptions = new Set_ApiOptions()
            {
                Parameters = dict,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true),
                Data = options != null ? options : null
            };
            // Six pairs plus the body literal make seventeen segments after apis/v4.
            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        [HttpPost, HttpPut, HttpDelete, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/{ParamName7}/{ParamValue7}/frombody")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, string ParamName7, string ParamValue7, [FromBody]ExpandoObject options)
        {
            var dict = new Dictionary<string, object>()
            {
                { ParamName1, ParamValue1 },
                { ParamName2, ParamValue2 },
                { ParamName3, ParamValue3 },
                { ParamName4, ParamValue4 },
                { ParamName5, ParamValue5 },
                { ParamName6, ParamValue6 },
                { ParamName7, ParamValue7 },
            };
            var setApiOptions = new Set_ApiOptions()
            {
                Parameters = dict,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true),
                Data = options != null ? options : null
            };
            // Seven pairs plus the body literal make nineteen segments after apis/v4.
            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        [HttpPost, HttpPut, HttpDelete, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/{ParamName7}/{ParamValue7}/{ParamName8}/{ParamValue8}/frombody")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, string ParamName7, string ParamValue7, string ParamName8, string ParamValue8, [FromBody]ExpandoObject options)
        {
            var dict = new Dictionary<string, object>()
            {
                { ParamName1, ParamValue1 },
                { ParamName2, ParamValue2 },
                { ParamName3, ParamValue3 },
                { ParamName4, ParamValue4 },
                { ParamName5, ParamValue5 },
                { ParamName6, ParamValue6 },
                { ParamName7, ParamValue7 },
                { ParamName8, ParamValue8 },
            };
            var setApiOptions = new Set_ApiOptions()
            {
                Parameters = dict,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true),
                Data = options != null ? options : null
            };
            // This is the longest body route: eight pairs plus "frombody", twenty-one segments
            // after apis/v4.
            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        /// <summary>
        /// Over HTTP, [ApiController] binds Set_ApiOptions from the JSON body, so a client can send
        /// a whole options object here, though the names are overwritten below. The overloads in
        /// this class call the method directly with options they have already built.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/options")]
        public async Task<ActionResponse> _Post(string packagename, string appname, string modulename, string methodname, Set_ApiOptions options)
        {
            // The identity is read before options are changed. Both the direct SetAsync call and
            // the queue path use the same ActionRequest.
            var identity = await GetIdentityAsync();
            var request = ActionRequest.NewRequest(identity);

            // The route segments overwrite any package, app, module or method names the caller
            // set, so the URL always decides the target.
            options.AppName = appname;
            options.MethodName = methodname;
            options.ModuleName = modulename;
            options.PackageName = packagename;
            options.RequestTypeId = options.RequestTypeId;
            // Request.Form is read only for form content types. Reading it for a JSON body would
            // throw InvalidOperationException, so other content types get null instead.
            options.FormCollection = HttpContext.Request.HasFormContentType ? HttpContext.Request.Form.Files : null;
            // RequestUrl is always recomputed from the current request, so a RequestUrl sent in
            // the body on the options route is replaced.
            options.RequestUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value + HttpContext.Request.Path.Value;
            // SourceName changes only when the header exists. Otherwise any value already on the
            // options stays. If the header appears more than once, StringValues.ToString joins the
            // values with commas.
            if (Request.Headers.ContainsKey("SourceName"))
                options.SourceName = HttpContext.Request?.Headers["SourceName"].ToString();

            if (HttpContext.Request.Headers.ContainsKey("RequestCode"))
            {
                // The RequestCode header must be a whole number. An empty or non-numeric value
                // makes Convert.ToInt32 throw FormatException before any routing decision is made.
                var requestCode = Convert.ToInt32((HttpContext.Request?.Headers["RequestCode"].ToString()));
                // MultipleInnerApi only marks the request as multiple and still runs it at once.
                // MultipleInnerApi_Both marks it and also sends it to the queue below.
                if (requestCode == (int)RequestCode.MultipleInnerApi_Both || requestCode == (int)RequestCode.MultipleInnerApi)
                {
                    // IsMultiple is only ever set to true here. A request without a matching code
                    // keeps whatever IsMultiple the options already held.
                    options.IsMultiple = true;
                }
                // The IsMultiple flag is set before this check so that a MultipleInnerApi_Both
                // request reaches the queue already flagged.
                if (requestCode == (int)RequestCode.SaveApiQueue || requestCode == (int)RequestCode.MultipleInnerApi_Both)
                {
                    // A queued request returns here, so SetAsync is never called for it in this
                    // request.
                    return await SaveApiQueueAsync(request, options);
                }
            }
            // Direct execution happens when there is no RequestCode header, or when the code is
            // neither SaveApiQueue nor MultipleInnerApi_Both.
            return await _dataApiManager.SetAsync(request, options);
        }


        /// <summary>
        /// The "List" literal keeps this route apart from the one-pair Post route, which would
        /// otherwise match the same segment count.
        /// </summary>
        [HttpPost, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/List")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, [FromBody]List<ExpandoObject> options)
        {
            // This route accepts POST only, so RequestTypeId can only come from "POST".
            // FormCollection is never set on the List routes, so uploaded files are not passed on
            // even for a form request.
            var request = new ActionRequest() { Identity = await GetIdentityAsync() };

            // ListData carries the body array, and Data stays unset. An empty JSON array arrives
            // as an empty list, not null.
            var setoptions = new Set_ApiOptions()
            {
                AppName = appname,
                MethodName = methodname,
                ModuleName = modulename,
                PackageName = packagename,
                ListData = options != null ? options : null,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true),
                RequestUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value + HttpContext.Request.Path.Value
            };
            // SourceName follows the same rule as in _Post. It is copied only when the header is
            // present.
            if (Request.Headers.ContainsKey("SourceName"))
                setoptions.SourceName = HttpContext.Request?.Headers["SourceName"].ToString();

            // The RequestCode handling here matches _Post. For example, a header equal to
            // MultipleInnerApi sets IsMultiple and then runs SetAsync, while SaveApiQueue queues
            // the request without setting IsMultiple.
            if (HttpContext.Request.Headers.ContainsKey("RequestCode"))
            {
                var requestCode = Convert.ToInt32((HttpContext.Request?.Headers["RequestCode"].ToString()));
                if (requestCode == (int)RequestCode.MultipleInnerApi_Both || requestCode == (int)RequestCode.MultipleInnerApi)
                {
                    setoptions.IsMultiple = true;
                }
                if (requestCode == (int)RequestCode.SaveApiQueue || requestCode == (int)RequestCode.MultipleInnerApi_Both)
                {
                    // The queued row serializes setoptions as a whole, so the entire ListData
                    // array from the body is stored in RequestObject.
                    return await SaveApiQueueAsync(request, setoptions);
                }
            }
            return await _dataApiManager.SetAsync(request, setoptions);
        }

        /// <summary>
        /// The id and the list body are sent together. HasIdValue marks the id as a key, and the
        /// body array goes through ListData.
        /// </summary>
        [HttpPost, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{idvalue}/List")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string idvalue, [FromBody]List<ExpandoObject> options)
        {
            var request = new ActionRequest() { Identity = await GetIdentityAsync() };
            var srequest = new SelectRequest() { Identity = request.Identity };

            // Besides ListData, the options carry IdValue with HasIdValue true. The template is
            // six segments after apis/v4, ending in the "List" literal.
            var setoptions = new Set_ApiOptions()
            {
                AppName = appname,
                MethodName = methodname,
                ModuleName = modulename,
                PackageName = packagename,
                ListData = options != null ? options : null,
                IdValue = idvalue,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true),
                HasIdValue = true,
                RequestUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value + HttpContext.Request.Path.Value
            };
            if (Request.Headers.ContainsKey("SourceName"))
                setoptions.SourceName = HttpContext.Request?.Headers["SourceName"].ToString();
            // The same RequestCode rules apply here. A non-numeric header throws FormatException
            // before either the queue or SetAsync is reached.
            if (HttpContext.Request.Headers.ContainsKey("RequestCode"))
            {
                var requestCode = Convert.ToInt32((HttpContext.Request?.Headers["RequestCode"].ToString()));
                if (requestCode == (int)RequestCode.MultipleInnerApi_Both || requestCode == (int)RequestCode.MultipleInnerApi)
                {
                    setoptions.IsMultiple = true;
                }
                if (requestCode == (int)RequestCode.SaveApiQueue || requestCode == (int)RequestCode.MultipleInnerApi_Both)
                {
                    return await SaveApiQueueAsync(request, setoptions);
                }
            }
            return await _dataApiManager.SetAsync(request, setoptions);
        }

        /// <summary>
        /// The "np" route lets a caller post with no body. Passing an empty ExpandoObject means
        /// Data is never null on this path.
        /// </summary>
        [HttpPost, HttpPut, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/np")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname)
        {
            // The call resolves to the JSON-body Post below, the only overload taking four strings
            // and an ExpandoObject. It runs under this same request, so RequestTypeId follows the
            // real verb, and file uploads are still read for form requests.
            return await Post(packagename, appname, modulename, methodname, new ExpandoObject());
        }

        /// <summary>
        /// This is the JSON-body write with no path parameters. PostXml shares the same template
        /// and is picked when the content type is application/xml.
        /// </summary>
        [HttpPost, HttpPut, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, [FromBody]ExpandoObject options)
        {
            // This action shares its template with PostXml. The Consumes constraint on PostXml
            // sends application/xml POSTs there, and other POST and PUT requests on this template
            // come here.
            var request = new ActionRequest() { Identity = await GetIdentityAsync() };

            // Unlike the List routes, this builder attaches uploaded files when the request has a
            // form content type. Data and FormCollection can then both be present.
            var setoptions = new Set_ApiOptions()
            {
                AppName = appname,
                MethodName = methodname,
                ModuleName = modulename,
                PackageName = packagename,
                Data = options != null ? options : null,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true),
                FormCollection = HttpContext.Request.HasFormContentType ? HttpContext.Request.Form.Files : null,
                RequestUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value + HttpContext.Request.Path.Value
            };
            if (Request.Headers.ContainsKey("SourceName"))
                setoptions.SourceName = HttpContext.Request?.Headers["SourceName"].ToString();
            // The RequestCode rules are the same as in _Post. MultipleInnerApi_Both both marks the
            // request and queues it.
            if (HttpContext.Request.Headers.ContainsKey("RequestCode"))
            {
                var requestCode = Convert.ToInt32((HttpContext.Request?.Headers["RequestCode"].ToString()));
                if (requestCode == (int)RequestCode.MultipleInnerApi_Both || requestCode == (int)RequestCode.MultipleInnerApi)
                {
                    setoptions.IsMultiple = true;
                }
                if (requestCode == (int)RequestCode.SaveApiQueue || requestCode == (int)RequestCode.MultipleInnerApi_Both)
                {
                    return await SaveApiQueueAsync(request, setoptions);
                }
            }
            return await _dataApiManager.SetAsync(request, setoptions);
        }

        /// <summary>
        /// DELETE by id sends no body. Any uploaded files are still attached when the request has a
        /// form content type.
        /// </summary>
        [HttpDelete, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{idvalue}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string idvalue)
        {
            // DELETE by id shares its five-segment template with GET by id and with POST or PUT by
            // id. The HTTP verb alone decides which action runs.
            var request = new ActionRequest() { Identity = await GetIdentityAsync() };
            var srequest = new SelectRequest() { Identity = request.Identity };

            // Data is never set, so the manager has only IdValue with HasIdValue, plus any files,
            // to find and act on the item.
            var setoptions = new Set_ApiOptions()
            {
                AppName = appname,
                MethodName = methodname,
                ModuleName = modulename,
                PackageName = packagename,
                IdValue = idvalue,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true),
                HasIdValue = true,
                FormCollection = HttpContext.Request.HasFormContentType ? HttpContext.Request.Form.Files : null,
                RequestUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value + HttpContext.Request.Path.Value
            };
            if (Request.Headers.ContainsKey("SourceName"))
                setoptions.SourceName = HttpContext.Request?.Headers["SourceName"].ToString();
            // A DELETE can be queued as well. With SaveApiQueue or MultipleInnerApi_Both it is
            // stored rather than executed.
            if (HttpContext.Request.Headers.ContainsKey("RequestCode"))
            {
                var requestCode = Convert.ToInt32((HttpContext.Request?.Headers["RequestCode"].ToString()));
                if (requestCode == (int)RequestCode.MultipleInnerApi_Both || requestCode == (int)RequestCode.MultipleInnerApi)
                {
                    setoptions.IsMultiple = true;
                }
                if (requestCode == (int)RequestCode.SaveApiQueue || requestCode == (int)RequestCode.MultipleInnerApi_Both)
                {
                    return await SaveApiQueueAsync(request, setoptions);
                }
            }
            return await _dataApiManager.SetAsync(request, setoptions);
        }

        /// <summary>
        /// POST or PUT by id carries both IdValue and the JSON body as Data.
        /// </summary>
        [HttpPost, HttpPut, Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{idvalue}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string idvalue, [FromBody]ExpandoObject options)
        {
            // This route accepts POST and PUT. RequestTypeId reflects which one was sent, while
            // both carry the id and the body.
            var request = new ActionRequest() { Identity = await GetIdentityAsync() };

            // Data, IdValue and FormCollection can all be set at once. A form upload by id
            // therefore passes both the files and the bound body to the manager.
            var setoptions = new Set_ApiOptions()
            {
                AppName = appname,
                MethodName = methodname,
                ModuleName = modulename,
                PackageName = packagename,
                Data = options != null ? options : null,
                IdValue = idvalue,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true),
                HasIdValue = true,
                FormCollection = HttpContext.Request.HasFormContentType ? HttpContext.Request.Form.Files : null,
                RequestUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value + HttpContext.Request.Path.Value
            };
            if (Request.Headers.ContainsKey("SourceName"))
                setoptions.SourceName = HttpContext.Request?.Headers["SourceName"].ToString();
            if (HttpContext.Request.Headers.ContainsKey("RequestCode"))
            {
                var requestCode = Convert.ToInt32((HttpContext.Request?.Headers["RequestCode"].ToString()));
                if (requestCode == (int)RequestCode.MultipleInnerApi_Both || requestCode == (int)RequestCode.MultipleInnerApi)
                {
                    setoptions.IsMultiple = true;
                }
                // A queued id write keeps IdValue and HasIdValue in the serialized options, so the
                // stored row still identifies the item.
                if (requestCode == (int)RequestCode.SaveApiQueue || requestCode == (int)RequestCode.MultipleInnerApi_Both)
                {
                    return await SaveApiQueueAsync(request, setoptions);
                }
            }
            return await _dataApiManager.SetAsync(request, setoptions);
        }

        /// <summary>
        /// This stores the request for later processing instead of running it. The ApiQueue row
        /// always starts in the New status.
        /// </summary>
        private async Task<ActionResponse> SaveApiQueueAsync(ActionRequest request, Set_ApiOptions options)
        {
            // Headers are read from the live request at queue time, so they match what this same
            // call received.
            var headers = HttpContext.Request.Headers;
            // The request headers are copied into a plain dictionary so that JsonSerializer writes
            // them as a name-to-values map. The queued row then holds a snapshot of every header but
            // the caller's credentials, including SourceName and RequestCode; the replay runs under
            // the stored Identity.
            var headerDictionary = new Dictionary<string, StringValues>((IDictionary<string, StringValues>)headers, StringComparer.OrdinalIgnoreCase);
            // The copy uses OrdinalIgnoreCase, so this Remove also drops a header sent as
            // "authorization". A header that is absent makes Remove return false without throwing.
            headerDictionary.Remove("Authorization");
            headerDictionary.Remove("Cookie");
            // MethodName joins the four route names with no separator. Package "sales", app "web",
            // module "orders" and method "save" give "saleswebordersave".
            var apiQueueReq = new ApiQueue
            {
                ApiStatusId = (int)ApiQueueStatus.New,
                RequestObject = options != null ? JsonSerializer.Serialize(options) : null,
                Headers = JsonSerializer.Serialize(headerDictionary),
                RequestUrl = options.RequestUrl,
                MethodName = options.PackageName + options.AppName + options.ModuleName + options.MethodName
            };
            // The client gets the manager's response to saving the queue row, not the result of
            // running the API, because SetAsync is never called on this path.
            return await _dataApiManager.SaveApiQueueAsync(request, apiQueueReq);
        }

        /// <summary>
        /// No verb attribute is set, so the route answers any HTTP method. {path} covers a single
        /// segment, so a value containing a slash must be percent-encoded to match.
        /// </summary>
        [Route("apis/v4/getfile/{path}")]
        public HttpResponseMessage GetFile(string path)
        {
            path = @"tenants/logo-light-old.png";
            // FileMode.Open needs an existing file, and a relative path resolves against the
            // process's current directory. A missing file throws FileNotFoundException.
            var stream = new FileStream(path, FileMode.Open);
            var result = new HttpResponseMessage();
            var memory = new MemoryStream();
            // The file is copied into memory so the FileStream can be closed before the response
            // is returned.
            stream.CopyTo(memory);
            // The position is reset to 0 after the copy. Otherwise StreamContent would start
            // reading at the end of the buffer and send an empty body.
            memory.Position = 0;
            result.Content = new StreamContent(memory);
            stream.Close();
            // Path.GetExtension keeps the dot, so a file ending in .png looks up ".png" and gets
            // "image/png". An extension written in upper case is not found, because the lookup is
            // case-sensitive.
            var mimetype = _extensions[Path.GetExtension(path)];
            result.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimetype);
            return result;
        }
        /// <summary>
        /// Consumes("application/xml") sends XML bodies here, while JSON bodies on the same
        /// template go to the ExpandoObject Post.
        /// </summary>
        [HttpPost]
        [Consumes("application/xml")]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}")]
        public async Task<ActionResponse> PostXml(string packagename, string appname, string modulename, string methodname, [FromBody]OrderEditModel obj)
        {
            // The XML body has already been bound to OrderEditModel by the time this runs. Only
            // its serialized public properties reach the manager.
            ExpandoObject options = new ExpandoObject();
            // Convert XML to JSON when requested API Accepts any type.
            var json = System.Text.Json.JsonSerializer.Serialize(obj);
            // The XML-bound model is round-tripped through JSON into an ExpandoObject, so the
            // manager receives the same dynamic shape as a JSON post.
            options = JsonHelper.DeserializeJson(json, typeof(ExpandoObject)) as ExpandoObject;

            // From here on the method matches the JSON-body Post, but the route accepts POST only,
            // so RequestTypeId always comes from "POST".
            var request = new ActionRequest() { Identity = await GetIdentityAsync() };

            // If the round-trip does not yield an ExpandoObject, the "as" cast gives null, and
            // Data is then null rather than an exception being thrown.
            var setoptions = new Set_ApiOptions()
            {
                AppName = appname,
                MethodName = methodname,
                ModuleName = modulename,
                PackageName = packagename,
                Data = options != null ? options : null,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), Request.Method, true),
                FormCollection = HttpContext.Request.HasFormContentType ? HttpContext.Request.Form.Files : null,
                RequestUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value + HttpContext.Request.Path.Value
            };
            if (Request.Headers.ContainsKey("SourceName"))
                setoptions.SourceName = HttpContext.Request?.Headers["SourceName"].ToString();
            // An XML write follows the same RequestCode rules as the JSON writes, so it can be
            // queued or marked as multiple the same way.
            if (HttpContext.Request.Headers.ContainsKey("RequestCode"))
            {
                var requestCode = Convert.ToInt32((HttpContext.Request?.Headers["RequestCode"].ToString()));
                if (requestCode == (int)RequestCode.MultipleInnerApi_Both || requestCode == (int)RequestCode.MultipleInnerApi)
                {
                    setoptions.IsMultiple = true;
                }
                if (requestCode == (int)RequestCode.SaveApiQueue || requestCode == (int)RequestCode.MultipleInnerApi_Both)
                {
                    return await SaveApiQueueAsync(request, setoptions);
                }
            }
            return await _dataApiManager.SetAsync(request, setoptions);
        }

        /// <summary>
        /// This endpoint fires 100 series-code requests for one fixed series and reports duplicates
        /// and exceptions on the console. It returns no result to the HTTP caller.
        /// </summary>
        [HttpGet, Route("testing")]
        public async Task test()
        {
            // The series manager is resolved from the container on each call. It is not a field of
            // the controller.
            ISeriesManager seriesManager = DependencyConfig.Resolve<ISeriesManager>();
            // The series id, table name and column are constants, so every run of this endpoint
            // targets the same series.
            long SeriesId = 105020480000386;
            string tableName = "galmeliotransact_orders";
            string propname = "orderno";
            // Every call shares the same GenerateSeries instance, so all 100 requests ask for a
            // code from the same series, table and column.
            var seriesReq = new GenerateSeries()
            {
                SeriesId = SeriesId,
                TransactionDate = DateTime.Now,
                TableName = tableName,
                SeriesColumnName = propname
            };
            var request = new ActionRequest() { Identity = await GetIdentityAsync() };
            // The request count sets how many concurrent GenerateSeriesCodeAsync calls are made,
            // and with it how many codes the duplicate check compares.
            int numberOfRequests = 100;
            // Codes are keyed by their own value, so a failed TryAdd means the generator returned
            // a code that was already issued.
            var generatedNumbers = new ConcurrentDictionary<string, string>();
            // The lambdas may finish on different threads, so exceptions and generated codes are
            // gathered in concurrent collections rather than in a List or Dictionary.
            var exceptions = new ConcurrentQueue<Exception>();

            // Enumerable.Range(0, 100) supplies 0 to 99. The values are ignored and serve only to
            // start one lambda each.
            var tasks = Enumerable.Range(0, numberOfRequests);
            // Select is lazy. Task.WhenAll enumerates it, starting every lambda before waiting, so
            // all calls are in flight together.
            await Task.WhenAll(tasks.Select(async (task) =>
            {
                try
                {
                    var response = await seriesManager.GenerateSeriesCodeAsync(request, seriesReq);
                    // If response.Result is null, this line throws NullReferenceException, which
                    // the catch records like any other failure.
                    string newNumber = response.Result.SeriesCode;

                    // A null SeriesCode makes TryAdd throw ArgumentNullException, which also lands
                    // in the exception queue. Only non-null codes can be reported as duplicates.
                    if (!generatedNumbers.TryAdd(newNumber, newNumber))
                    {
                        Console.WriteLine($"Duplicate serial number detected: {newNumber}");
                    }
                }
                catch (Exception ex)
                {
                    // Exceptions are queued rather than rethrown, so one failure does not stop the
                    // other requests, and they are counted at the end.
                    exceptions.Enqueue(ex);
                    Console.WriteLine($"Exception: {ex.Message}");
                }
            }));

            // Exceptions are counted only after every call has finished, because WhenAll has
            // completed by this point.
            if (exceptions.Any())
            {
                Console.WriteLine($"Total exceptions: {exceptions.Count}");
            }
            else
            {
                Console.WriteLine("No exceptions occurred.");
            }
        }
    }
}
