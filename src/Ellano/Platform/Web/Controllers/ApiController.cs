/*
 * Exposes a generic HTTP surface under apis/v4 that turns package, app, module and method path
 * segments, plus optional name/value segment pairs, an id segment or a JSON body, into calls on an
 * IDataApiManager resolved in the constructor. Read routes build GetApiOptions and funnel into
 * _Get or the id-based Get, which call the manager's Get. Write routes build SetApiOptions, take
 * the request type from the HTTP verb and call the manager's Set. A RequestCode header can mark a
 * write as multiple, or divert it into SaveApiQueue, which stores the serialized options and
 * headers through the manager instead of running them. Two DataApi routes ask the manager to
 * refresh, and GetFile streams a file with a content type chosen by its extension.
 */
using Microsoft.AspNetCore.Mvc;
using System;
using System.Collections.Generic;
using System.Net.Http;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Platform.Apis;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.DataSources.Responses;
using Ellano.Platform.Extensions;
using Ellano.Platform.ModuleSystem.Managers;
using Ellano.Platform.Objects;
using Ellano.Platform.Web.Filters;
using Ellano.Platform.Web.ViewModels.Objects;
using System.IO;
using Ellano.Dependency;

namespace Ellano.Platform.Web.Controllers {
    /// <summary>
    /// With the ApiController attribute, ASP.NET Core infers binding sources and returns 400 on
    /// invalid model state before an action runs. That inference is why the complex SetApiOptions
    /// parameter of _Post binds from the request body without an explicit FromBody.
    /// </summary>
    [ApiController]
    public class ApiController:BaseApiController {
        /// <summary>
        /// Performs every read, write, queue save and refresh in this controller. It is assigned
        /// once in the constructor and then shared by all actions on the instance.
        /// </summary>
        private readonly IDataApiManager _dataApiManager;
        /// <summary>
        /// Maps a file extension to the Content-Type that GetFile sends, with the leading dot
        /// included because Path.GetExtension returns it that way. The dictionary uses the default
        /// case-sensitive comparer, so ".PNG" has no entry and the indexer throws
        /// KeyNotFoundException for it.
        /// </summary>
        private Dictionary<string, string> _extensions = new Dictionary<string, string>() {
            { ".jpeg","image/jpeg"},
            { ".jpg","image/jpeg"},
            { ".png","image/png"},
            { ".xml","application/xml"},
            { ".json","application/json"}
        };

        /// <summary>
        /// The manager comes from DependencyConfig.Resolve instead of a constructor parameter, so
        /// the framework's activator has nothing to supply when it creates the controller.
        /// </summary>
        public ApiController() {
            this._dataApiManager=DependencyConfig.Resolve<IDataApiManager>();
        }

        /// <summary>
        /// Accepts POST only and forwards a refresh request that carries just the caller identity.
        /// What gets refreshed is decided by the manager's one-argument RefreshDataApis.
        /// </summary>
        [HttpPost]
        [Route("DataApi/RefreshDataApis")]
        public async Task<ActionResponse> RefreshDataApis() {
            // The identity from GetIdentity is the only field set on this request.
            var request = new ActionRequest { Identity = GetIdentity() };
            // The manager call is synchronous, so Task.Run moves it to the thread pool; any
            // exception it throws is rethrown at the await.
            return await Task.Run(() => { return this._dataApiManager.RefreshDataApis(request); });
        }

        /// <summary>
        /// Same refresh, but the last path segment is passed through as the manager name. For
        /// example, POST DataApi/RefreshDataApis/Orders calls RefreshDataApis(request, "Orders").
        /// </summary>
        [HttpPost]
        [Route("DataApi/RefreshDataApis/{ManagerName}")]
        public async Task<ActionResponse> RefreshDataApis(string ManagerName) {
            var request = new ActionRequest { Identity = GetIdentity() };
            return await Task.Run(() => { return this._dataApiManager.RefreshDataApis(request,ManagerName); });
        }

        /// <summary>
        /// A GET with exactly four segments after apis/v4 carries no parameters. _Get receives null
        /// options, so it skips copying Parameters, QueryString and the date range.
        /// </summary>
        [HttpGet]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname) {
            return await _Get(packagename,appname, modulename, methodname, null);
        }


        /// <summary>
        /// A GET with one name/value pair. For example, .../m/list/status/open yields Parameters
        /// {"status": "open"}, and the value stays the raw route string boxed as object.
        /// </summary>
        [HttpGet]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}")]
        public async Task<SelectResponse> Get(string packagename, string appname,  string modulename, string methodname, string ParamName1,string ParamValue1) {
            // The default comparer is ordinal and case-sensitive, so "Id" and "id" are separate
            // keys. Add throws ArgumentException on an exact repeat, so .../id/1/id/2 fails before
            // the manager is reached.
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1,ParamValue1);
            // Only Parameters is set here. The QueryString and date fields that _Get copies
            // therefore arrive with whatever defaults RequestOptions has.
            RequestOptions requestOptions = new RequestOptions { Parameters=dict};

            return await _Get(packagename, appname, modulename, methodname, requestOptions);
        }

        /// <summary>
        /// A GET with two pairs. Templates exist for one to eight pairs, each with a fixed segment
        /// count, so a GET with nine pairs matches none of them.
        /// </summary>
        [HttpGet]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            RequestOptions requestOptions = new RequestOptions { Parameters = dict };

            return await _Get(packagename, appname, modulename, methodname, requestOptions);
        }

        /// <summary>
        /// A GET with three pairs. The key names come straight from the path, so the client chooses
        /// both the names and their values.
        /// </summary>
        [HttpGet]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3) {
            // Each pair overload builds a fresh dictionary, so no parameter state is shared
            // between requests.
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            dict.Add(ParamName3, ParamValue3);
            RequestOptions requestOptions = new RequestOptions { Parameters = dict };

            return await _Get(packagename, appname, modulename, methodname, requestOptions);
        }

        /// <summary>
        /// A GET with four pairs, for a total of twelve segments after apis/v4.
        /// </summary>
        [HttpGet]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            dict.Add(ParamName3, ParamValue3);
            dict.Add(ParamName4, ParamValue4);
            RequestOptions requestOptions = new RequestOptions { Parameters = dict };

            return await _Get(packagename, appname, modulename, methodname, requestOptions);
        }

        /// <summary>
        /// A GET with five pairs, handled the same way as the shorter variants.
        /// </summary>
        [HttpGet]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            dict.Add(ParamName3, ParamValue3);
            dict.Add(ParamName4, ParamValue4);
            dict.Add(ParamName5, ParamValue5);
            RequestOptions requestOptions = new RequestOptions { Parameters = dict };

            return await _Get(packagename, appname, modulename, methodname, requestOptions);
        }

        /// <summary>
        /// A GET with six pairs. A repeated name among the six still throws at Add.
        /// </summary>
        [HttpGet]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            dict.Add(ParamName3, ParamValue3);
            dict.Add(ParamName4, ParamValue4);
            dict.Add(ParamName5, ParamValue5);
            dict.Add(ParamName6, ParamValue6);
            RequestOptions requestOptions = new RequestOptions { Parameters = dict };

            return await _Get(packagename, appname, modulename, methodname, requestOptions);
        }

        /// <summary>
        /// A GET with seven pairs, handed to _Get in a single RequestOptions.
        /// </summary>
        [HttpGet]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/{ParamName7}/{ParamValue7}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, string ParamName7, string ParamValue7) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            dict.Add(ParamName3, ParamValue3);
            dict.Add(ParamName4, ParamValue4);
            dict.Add(ParamName5, ParamValue5);
            dict.Add(ParamName6, ParamValue6);
            dict.Add(ParamName7, ParamValue7);
            RequestOptions requestOptions = new RequestOptions { Parameters = dict };

            return await _Get(packagename, appname, modulename, methodname, requestOptions);
        }

        /// <summary>
        /// A GET with eight pairs, the largest number any GET template here accepts.
        /// </summary>
        [HttpGet]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/{ParamName7}/{ParamValue7}/{ParamName8}/{ParamValue8}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, string ParamName7, string ParamValue7, string ParamName8, string ParamValue8) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            dict.Add(ParamName3, ParamValue3);
            dict.Add(ParamName4, ParamValue4);
            dict.Add(ParamName5, ParamValue5);
            dict.Add(ParamName6, ParamValue6);
            dict.Add(ParamName7, ParamValue7);
            dict.Add(ParamName8, ParamValue8);
            RequestOptions requestOptions = new RequestOptions { Parameters = dict };

            return await _Get(packagename, appname, modulename, methodname, requestOptions);
        }


        /// <summary>
        /// Serves both as the worker for the pair overloads and as its own GET route ending in the
        /// literal FromBody, where options bind from the JSON body. A literal segment outranks a
        /// parameter segment in route precedence, so .../m/x/FromBody lands here rather than in the
        /// id-based Get.
        /// </summary>
        [HttpGet]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/FromBody")]
        public async Task<SelectResponse> _Get(string packagename, string appname, string modulename, string methodname, [FromBody] RequestOptions options) {
            // The identity is fetched once, and the SelectRequest reuses that same identity
            // object.
            var request = new ActionRequest { Identity = GetIdentity() };
            var srequest = new SelectRequest { Identity = request.Identity };
            // RequestTypeId is fixed at 2 on reads, whereas writes parse it from the verb.
            // RequestUrl joins the scheme, "://", the host with any port, and the path, but leaves
            // out the query string.
            var getOptions = new GetApiOptions {
                AppName = appname,
                MethodName = methodname,
                ModuleName = modulename,
                PackageName = packagename,
                RequestTypeId = 2,
                RequestUrl = $"{this.HttpContext.Request.Scheme}://{this.HttpContext.Request.Host.Value}{this.HttpContext.Request.Path.Value}"
            };

            // When options is null, as it is from the four-segment Get, GetApiOptions keeps only
            // the route names, the type and the URL.
            if (options != null) {
                getOptions.Parameters = options.Parameters;
                getOptions.QueryString= options.QueryString;
                getOptions.FromDate = options.FromDate;
                getOptions.ToDate = options.ToDate;
                // The comparison range is seeded from the same FromDate and ToDate as the main
                // range.
                getOptions.CompareFromDate = options.FromDate;
                getOptions.CompareToDate = options.ToDate;
                getOptions.Parameters = options.Parameters;
            }

            // The result is the manager's SelectResponse, returned unchanged.
            return await Task.Run(() => { return this._dataApiManager.Get(srequest, getOptions); });
        }

        /// <summary>
        /// A GET with a single fifth segment, which is treated as an id rather than a parameter.
        /// For example, .../m/get/42 sets IdValue to the string "42" and HasIdValue to true, with
        /// no Parameters, and no body is read.
        /// </summary>
        [HttpGet]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{idvalue}")]
        public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string idvalue) {
            var getOptions = new GetApiOptions {
                AppName = appname,
                MethodName = methodname,
                ModuleName = modulename,
                PackageName = packagename,
                IdValue = idvalue,
                RequestTypeId = 2,
                HasIdValue = true,
                RequestUrl = $"{this.HttpContext.Request.Scheme}://{this.HttpContext.Request.Host.Value}{this.HttpContext.Request.Path.Value}"
            };

            var request = new ActionRequest { Identity = GetIdentity() };
            var srequest = new SelectRequest { Identity = request.Identity };

            return await Task.Run(() => { return this._dataApiManager.Get(srequest, getOptions); });
        }

        /// <summary>
        /// Handles POST, PUT or DELETE with one pair and no body. The shared _Post then fills in
        /// the names, URL, files and header-driven flags.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);

            // Enum.Parse matches the verb name, ignoring case, against RequestType, and the int
            // cast stores the member's underlying value. A verb with no matching member makes
            // Enum.Parse throw ArgumentException.
            var setApiOptions = new SetApiOptions { Parameters = dict, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };

            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        /// <summary>
        /// The two-pair write variant. Like the GET pair routes, every non-body write template has
        /// an even segment count of 4 plus twice the number of pairs.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);

            var setApiOptions = new SetApiOptions { Parameters = dict, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };

            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        /// <summary>
        /// The three-pair write variant. Parameters go in the dictionary, and Data stays unset.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            dict.Add(ParamName3, ParamValue3);

            var setApiOptions = new SetApiOptions { Parameters = dict, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };

            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        /// <summary>
        /// The four-pair write variant, which takes the same path through _Post.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            dict.Add(ParamName3, ParamValue3);
            dict.Add(ParamName4, ParamValue4);

            var setApiOptions = new SetApiOptions { Parameters = dict, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };

            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        /// <summary>
        /// The five-pair write variant. A duplicate name throws before _Post runs.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            dict.Add(ParamName3, ParamValue3);
            dict.Add(ParamName4, ParamValue4);
            dict.Add(ParamName5, ParamValue5);

            var setApiOptions = new SetApiOptions { Parameters = dict, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };

            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        /// <summary>
        /// The six-pair write variant.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            dict.Add(ParamName3, ParamValue3);
            dict.Add(ParamName4, ParamValue4);
            dict.Add(ParamName5, ParamValue5);
            dict.Add(ParamName6, ParamValue6);

            var setApiOptions = new SetApiOptions { Parameters = dict, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };

            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        /// <summary>
        /// The seven-pair write variant.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/{ParamName7}/{ParamValue7}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, string ParamName7, string ParamValue7) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            dict.Add(ParamName3, ParamValue3);
            dict.Add(ParamName4, ParamValue4);
            dict.Add(ParamName5, ParamValue5);
            dict.Add(ParamName6, ParamValue6);
            dict.Add(ParamName7, ParamValue7);

            var setApiOptions = new SetApiOptions { Parameters = dict, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };

            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        /// <summary>
        /// The eight-pair write variant, the longest write template without a body.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/{ParamName7}/{ParamValue7}/{ParamName8}/{ParamValue8}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, string ParamName7, string ParamValue7, string ParamName8, string ParamValue8) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            dict.Add(ParamName3, ParamValue3);
            dict.Add(ParamName4, ParamValue4);
            dict.Add(ParamName5, ParamValue5);
            dict.Add(ParamName6, ParamValue6);
            dict.Add(ParamName7, ParamValue7);
            dict.Add(ParamName8, ParamValue8);

            var setApiOptions = new SetApiOptions { Parameters = dict, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };

            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        /// <summary>
        /// Write variants that end in the literal frombody segment also bind the JSON body as an
        /// ExpandoObject. Their segment count is odd, 4 plus twice the pairs plus 1, so they never
        /// collide with the even-length pair routes. Route matching ignores case, so FromBody also
        /// matches.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/frombody")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, [FromBody] System.Dynamic.ExpandoObject options) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);

            // The manager receives the path pairs in Parameters and the body in Data together.
            var setApiOptions = new SetApiOptions { Parameters = dict, Data = options, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };

            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        /// <summary>
        /// Two pairs plus a body. For example, .../m/save/a/1/b/2/frombody gives Parameters {a:1,
        /// b:2} and the body in Data.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/frombody")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, [FromBody] System.Dynamic.ExpandoObject options) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);

            var setApiOptions = new SetApiOptions { Parameters = dict, Data = options, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };

            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        /// <summary>
        /// Three pairs plus a body.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/frombody")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, [FromBody] System.Dynamic.ExpandoObject options) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            dict.Add(ParamName3, ParamValue3);

            var setApiOptions = new SetApiOptions { Parameters = dict, Data = options, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };

            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        /// <summary>
        /// Four pairs plus a body.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/frombody")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, [FromBody] System.Dynamic.ExpandoObject options) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            dict.Add(ParamName3, ParamValue3);
            dict.Add(ParamName4, ParamValue4);

            var setApiOptions = new SetApiOptions { Parameters = dict, Data = options, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };

            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        /// <summary>
        /// Five pairs plus a body.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/frombody")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, [FromBody] System.Dynamic.ExpandoObject options) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            dict.Add(ParamName3, ParamValue3);
            dict.Add(ParamName4, ParamValue4);
            dict.Add(ParamName5, ParamValue5);

            var setApiOptions = new SetApiOptions { Parameters = dict, Data = options, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };

            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        /// <summary>
        /// Six pairs plus a body.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/frombody")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, [FromBody] System.Dynamic.ExpandoObject options) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            dict.Add(ParamName3, ParamValue3);
            dict.Add(ParamName4, ParamValue4);
            dict.Add(ParamName5, ParamValue5);
            dict.Add(ParamName6, ParamValue6);

            var setApiOptions = new SetApiOptions { Parameters = dict, Data = options, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };

            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        /// <summary>
        /// Seven pairs plus a body.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/{ParamName7}/{ParamValue7}/frombody")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, string ParamName7, string ParamValue7, [FromBody] System.Dynamic.ExpandoObject options) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            dict.Add(ParamName3, ParamValue3);
            dict.Add(ParamName4, ParamValue4);
            dict.Add(ParamName5, ParamValue5);
            dict.Add(ParamName6, ParamValue6);
            dict.Add(ParamName7, ParamValue7);

            var setApiOptions = new SetApiOptions { Parameters = dict, Data = options, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };

            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        /// <summary>
        /// Eight pairs plus a body, the longest frombody template.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/{ParamName7}/{ParamValue7}/{ParamName8}/{ParamValue8}/frombody")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, string ParamName7, string ParamValue7, string ParamName8, string ParamValue8, [FromBody] System.Dynamic.ExpandoObject options) {
            var dict = new Dictionary<string, object>();
            dict.Add(ParamName1, ParamValue1);
            dict.Add(ParamName2, ParamValue2);
            dict.Add(ParamName3, ParamValue3);
            dict.Add(ParamName4, ParamValue4);
            dict.Add(ParamName5, ParamValue5);
            dict.Add(ParamName6, ParamValue6);
            dict.Add(ParamName7, ParamValue7);
            dict.Add(ParamName8, ParamValue8);

            var setApiOptions = new SetApiOptions { Parameters = dict, Data = options, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };

            return await _Post(packagename, appname, modulename, methodname, setApiOptions);
        }

        /// <summary>
        /// Serves both as the shared worker for the pair overloads and as its own route ending in
        /// options, where the whole SetApiOptions binds from the body by inference. The route names
        /// are written over any values the caller put in those fields.
        /// </summary>
        [HttpPost, HttpPut, HttpDelete]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/options")]
        public async Task<ActionResponse> _Post(string packagename, string appname, string modulename, string methodname, SetApiOptions options) {
            // One identity feeds both request objects, and the ActionRequest goes to either Set or
            // SaveApiQueue.
            var identity = GetIdentity();
            var request = ActionRequest.NewRequest(identity);
            var srequest = SelectRequest.NewRequest(identity);
            options.AppName = appname;
            options.MethodName = methodname;
            options.ModuleName = modulename;
            options.PackageName = packagename;
            options.RequestTypeId = options.RequestTypeId;
            // Request.Form throws InvalidOperationException when the content type is not a form,
            // so the files are read only when HasFormContentType is true; otherwise FormCollection
            // is null.
            options.FormCollection = this.HttpContext.Request.HasFormContentType ? this.HttpContext.Request.Form.Files : null;
            options.RequestUrl = $"{this.HttpContext.Request.Scheme}://{this.HttpContext.Request.Host.Value}{this.HttpContext.Request.Path.Value}";

            // SourceName is copied as is. When the header has several values,
            // StringValues.ToString joins them with commas.
            if (Request.Headers.ContainsKey("SourceName")) {
                options.SourceName = this.HttpContext.Request?.Headers["SourceName"].ToString();
            }

            if (this.HttpContext.Request.Headers.ContainsKey("RequestCode")) {
                // Convert.ToInt32 throws FormatException when the header value is empty or
                // non-numeric.
                var requestCode = Convert.ToInt32(this.HttpContext.Request?.Headers["RequestCode"].ToString());

                // Both is checked here and again below. IsMultiple is set before any queueing, so
                // the flag is included in the serialized options.
                if (requestCode == (int)CoreEnums.RequestCode.Multiple || requestCode == (int)CoreEnums.RequestCode.Both) {
                    options.IsMultiple = true;
                }

                // When the code is Async or Both, the caller gets the queue-save response and Set
                // is not called. Any other number falls through to a direct Set.
                if (requestCode == (int)CoreEnums.RequestCode.Async || requestCode == (int)CoreEnums.RequestCode.Both) {
                    return await this.SaveApiQueue(request,options);
                }
            }

            return await Task.Run(() => { return this._dataApiManager.Set(request,options); });
        }

        /// <summary>
        /// POST only, with a JSON array body stored in ListData instead of Data. Form files are not
        /// read on this path. The literal List segment outranks the id segment of the other
        /// five-segment routes.
        /// </summary>
        [HttpPost]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/List")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, [FromBody] List<System.Dynamic.ExpandoObject> options) {
            var request = new ActionRequest { Identity = GetIdentity() };
            var srequest = new SelectRequest { Identity = request.Identity };
            // RequestUrl is built the same way as on the read routes, with scheme, host and path,
            // and no query string.
            var setoptions = new SetApiOptions {
                AppName = appname,
                MethodName = methodname,
                ModuleName = modulename,
                PackageName = packagename,
                ListData = options,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true),
                RequestUrl = $"{this.HttpContext.Request.Scheme}://{this.HttpContext.Request.Host.Value}{this.HttpContext.Request.Path.Value}"
            };

            // The header handling matches _Post: SourceName is copied, and RequestCode selects the
            // multiple flag and queueing.
            if (Request.Headers.ContainsKey("SourceName")) {
                setoptions.SourceName = this.HttpContext.Request?.Headers["SourceName"].ToString();
            }

            if (this.HttpContext.Request.Headers.ContainsKey("RequestCode")) {
                var requestCode = Convert.ToInt32(this.HttpContext.Request?.Headers["RequestCode"].ToString());

                // When RequestCode is Both, this sets IsMultiple and then also queues the request
                // in the check below.
                if (requestCode == (int)CoreEnums.RequestCode.Multiple || requestCode == (int)CoreEnums.RequestCode.Both) {
                    setoptions.IsMultiple = true;
                }

                if (requestCode == (int)CoreEnums.RequestCode.Async || requestCode == (int)CoreEnums.RequestCode.Both) {
                    return await this.SaveApiQueue(request,setoptions);
                }
            }

            // With no RequestCode header, or with a code that is neither Async nor Both, the list
            // is written directly.
            return await Task.Run(() => { return this._dataApiManager.Set(request, setoptions); });
        }

        /// <summary>
        /// A list write aimed at an id. For example, .../m/save/42/List sets IdValue to "42" and
        /// HasIdValue to true, and puts the array in ListData.
        /// </summary>
        [HttpPost]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{idvalue}/List")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string idvalue, [FromBody] List<System.Dynamic.ExpandoObject> options) {
            var request = new ActionRequest { Identity = GetIdentity() };
            var srequest = new SelectRequest { Identity = request.Identity };
            var setoptions = new SetApiOptions {
                AppName = appname,
                MethodName = methodname,
                ModuleName = modulename,
                PackageName = packagename,
                ListData = options,
                IdValue = idvalue,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true),
                HasIdValue = true,
                RequestUrl = $"{this.HttpContext.Request.Scheme}://{this.HttpContext.Request.Host.Value}{this.HttpContext.Request.Path.Value}"
            };

            if (Request.Headers.ContainsKey("SourceName")) {
                setoptions.SourceName = this.HttpContext.Request?.Headers["SourceName"].ToString();
            }

            if (this.HttpContext.Request.Headers.ContainsKey("RequestCode")) {
                // A present but empty RequestCode header makes this conversion throw
                // FormatException.
                var requestCode = Convert.ToInt32(this.HttpContext.Request?.Headers["RequestCode"].ToString());

                if (requestCode == (int)CoreEnums.RequestCode.Multiple || requestCode == (int)CoreEnums.RequestCode.Both) {
                    setoptions.IsMultiple = true;
                }

                // A queued list write returns the response from SaveApiQueue, and Set is never
                // called.
                if(requestCode== (int)CoreEnums.RequestCode.Async || requestCode == (int)CoreEnums.RequestCode.Both) {
                    return await this.SaveApiQueue(request,setoptions);
                }
            }

            return await Task.Run(() => { return this._dataApiManager.Set(request,setoptions); });
        }

        /// <summary>
        /// Takes no body and forwards an empty ExpandoObject, so Set sees a non-null Data with no
        /// members. The literal np segment outranks the id segment for POST and PUT.
        /// </summary>
        [HttpPost, HttpPut]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/np")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname) {
            return await Post(packagename, appname, modulename, methodname, new System.Dynamic.ExpandoObject());
        }

        /// <summary>
        /// The main body write for POST or PUT without an id. The body lands in Data, and form
        /// files are attached when the request is a form.
        /// </summary>
        [HttpPost, HttpPut]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname,[FromBody] System.Dynamic.ExpandoObject options) {
            var request = new ActionRequest { Identity = GetIdentity() };
            var srequest = new SelectRequest { Identity = request.Identity };
            // RequestTypeId depends on the verb, so POST and PUT to the same path reach Set with
            // different values.
            var setoptions = new SetApiOptions {
                AppName = appname,
                MethodName = methodname,
                ModuleName = modulename,
                PackageName = packagename,
                Data = options,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true),
                FormCollection = this.HttpContext.Request.HasFormContentType ? this.HttpContext.Request.Form.Files : null,
                RequestUrl = $"{this.HttpContext.Request.Scheme}://{this.HttpContext.Request.Host.Value}{this.HttpContext.Request.Path.Value}"
            };

            if (Request.Headers.ContainsKey("SourceName")) {
                setoptions.SourceName = this.HttpContext.Request?.Headers["SourceName"].ToString();
            }

            if (this.HttpContext.Request.Headers.ContainsKey("RequestCode")) {
                var requestCode = Convert.ToInt32(this.HttpContext.Request?.Headers["RequestCode"].ToString());

                // The Multiple and Both codes set the flag, and the Async and Both codes queue the
                // request; a single header can therefore do both.
                if (requestCode == (int)CoreEnums.RequestCode.Multiple || requestCode == (int)CoreEnums.RequestCode.Both) {
                    setoptions.IsMultiple = true;
                }

                if (requestCode == (int)CoreEnums.RequestCode.Async || requestCode == (int)CoreEnums.RequestCode.Both) {
                    return await this.SaveApiQueue(request,setoptions);
                }
            }

            return await Task.Run(() => { return this._dataApiManager.Set(request,setoptions); });
        }

        /// <summary>
        /// Handles DELETE by id without binding a body. "DELETE" is parsed into RequestTypeId, and
        /// form files are still read when the request uses a form content type.
        /// </summary>
        [HttpDelete]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{idvalue}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string idvalue) {
            var request = new ActionRequest { Identity = GetIdentity() };
            var srequest = new SelectRequest { Identity = request.Identity };
            var setoptions = new SetApiOptions {
                AppName = appname,
                MethodName = methodname,
                ModuleName = modulename,
                PackageName = packagename,
                IdValue = idvalue,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true),
                HasIdValue = true,
                FormCollection = this.HttpContext.Request.HasFormContentType ? this.HttpContext.Request.Form.Files : null,
                RequestUrl = $"{this.HttpContext.Request.Scheme}://{this.HttpContext.Request.Host.Value}{this.HttpContext.Request.Path.Value}"
            };

            // SourceName is optional, and when the header is missing the field keeps its default.
            if (Request.Headers.ContainsKey("SourceName")) {
                setoptions.SourceName = this.HttpContext.Request?.Headers["SourceName"].ToString();
            }

            if (this.HttpContext.Request.Headers.ContainsKey("RequestCode")) {
                var requestCode = Convert.ToInt32(this.HttpContext.Request?.Headers["RequestCode"].ToString());

                if (requestCode == (int)CoreEnums.RequestCode.Multiple || requestCode == (int)CoreEnums.RequestCode.Both) {
                    setoptions.IsMultiple = true;
                }

                if (requestCode == (int)CoreEnums.RequestCode.Async || requestCode == (int)CoreEnums.RequestCode.Both) {
                    return await this.SaveApiQueue(request,setoptions);
                }
            }

            // The delete result is whatever ActionResponse the manager's Set returns.
            return await Task.Run(() => { return this._dataApiManager.Set(request,setoptions); });
        }

        /// <summary>
        /// Handles POST or PUT to an id with a JSON body. IdValue, Data and any form files are all
        /// passed to Set together.
        /// </summary>
        [HttpPost, HttpPut]
        [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{idvalue}")]
        public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string idvalue, [FromBody] System.Dynamic.ExpandoObject options) {
            var request = new ActionRequest { Identity = GetIdentity() };
            var srequest = new SelectRequest { Identity = request.Identity };
            var setoptions = new SetApiOptions {
                AppName = appname,
                MethodName = methodname,
                ModuleName = modulename,
                PackageName = packagename,
                Data = options,
                IdValue = idvalue,
                RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true),
                HasIdValue = true,
                FormCollection = this.HttpContext.Request.HasFormContentType ? this.HttpContext.Request.Form.Files : null,
                RequestUrl = $"{this.HttpContext.Request.Scheme}://{this.HttpContext.Request.Host.Value}{this.HttpContext.Request.Path.Value}"
            };

            if (Request.Headers.ContainsKey("SourceName")) {
                setoptions.SourceName = this.HttpContext.Request?.Headers["SourceName"].ToString();
            }

            if (this.HttpContext.Request.Headers.ContainsKey("RequestCode")) {
                var requestCode = Convert.ToInt32(this.HttpContext.Request?.Headers["RequestCode"].ToString());
                // This is the same RequestCode test as on the other write paths: the flag is set
                // first, then the queue check runs.
                if (requestCode == (int)CoreEnums.RequestCode.Multiple || requestCode == (int)CoreEnums.RequestCode.Both) {
                    setoptions.IsMultiple = true;
                }

                if (requestCode == (int)CoreEnums.RequestCode.Async || requestCode == (int)CoreEnums.RequestCode.Both) {
                    return await this.SaveApiQueue(request,setoptions);
                }
            }

            // When the request is not queued, Set runs on the thread pool, and its exceptions
            // surface at the await.
            return await Task.Run(() => { return this._dataApiManager.Set(request,setoptions); });
        }




        /// <summary>
        /// Turns a write into an ApiQueue record instead of running it, with ApiStatusId set to 1
        /// and options serialized by System.Text.Json. MethodName joins the four route names with
        /// no separator. For example, p, a, m, x gives "pamx", so "ab"+"c" and "a"+"bc" produce the
        /// same string.
        /// </summary>
        private async Task<ActionResponse> SaveApiQueue(ActionRequest request, SetApiOptions options) {
            var headers= this.HttpContext.Request.Headers;

            // The headers are copied into a plain dictionary so that a snapshot of them is
            // serialized with the queued entry. Later processing can then see the caller's
            // headers, including RequestCode and SourceName, but not its credentials.
            var headerDictionary = new Dictionary<string, Microsoft.Extensions.Primitives.StringValues>(headers, StringComparer.OrdinalIgnoreCase);
            // Because the dictionary uses OrdinalIgnoreCase, these removals also catch
            // "authorization" or "COOKIE".
            headerDictionary.Remove("Authorization");
            headerDictionary.Remove("Cookie");

            var apiQueueReq = new ApiQueue {
                ApiStatusId = 1,
                RequestObject = options != null ? JsonSerializer.Serialize(options) : null,
                Headers = JsonSerializer.Serialize(headerDictionary),
                RequestUrl= options.RequestUrl,
                MethodName =options.PackageName+ options.AppName+options.ModuleName+ options.MethodName
            };

            // The manager stores the record, and its response goes back to the caller in place of
            // a Set result.
            return await Task.Run(() => { return this._dataApiManager.SaveApiQueue(request, apiQueueReq); });
        }


        /// <summary>
        /// This action has a Route attribute but no HTTP verb attribute, so it answers any method.
        /// It reads the whole file into memory and returns it with a content type looked up by
        /// extension.
        /// </summary>
        [Route("apis/v4/getfile/{path}")]
        public HttpResponseMessage GetFile(string path) {

            path= "tenants/logo-light-old.png";

            // FileMode.Open throws FileNotFoundException when the file is missing. A relative path
            // is resolved against the process's current directory.
            FileStream fs = new FileStream(path, FileMode.Open);
            // The file is copied into memory so the handle can be closed before the response is
            // sent.
            var ms = new MemoryStream();
            fs.CopyTo(ms);
            // The position is reset to 0 so that StreamContent reads the copy from its start and
            // not from its end.
            ms.Position = 0;

            var response = new HttpResponseMessage { Content = new StreamContent(ms) };
            // Once this runs, the response holds only the MemoryStream and no open file.
            fs.Close();

            // The extension must match an _extensions key exactly. A ".gif" file, for example,
            // throws KeyNotFoundException here.
            var mimeType = _extensions[Path.GetExtension(path)];

            response.Content.Headers.ContentType = new System.Net.Http.Headers.MediaTypeHeaderValue(mimeType);
            return response;
        }

    }
}
