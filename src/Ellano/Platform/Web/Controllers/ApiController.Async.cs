/*
 * Maps routes of the form apis/v4/{package}/{app}/{module}/{method} onto data APIs run by an
 * IDataApiManager. GET actions fold name/value path pairs, an id segment or a bound body into a
 * Get_ApiOptions and call GetAsync. POST, PUT and DELETE actions build a Set_ApiOptions, many of
 * them through _Post, and call SetAsync. A RequestCode header can turn a write into a stored
 * ApiQueue record instead of a direct call, and a SourceName header is copied onto the options.
 * Side actions reload the manager's API definitions, return a file, and run a concurrent
 * series-number check.
 */
using System;
using System.IO;
using System.Net; 
using System.Net.Http;
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Http; 
using Microsoft.AspNetCore.Mvc;
using System.Dynamic;
using System.Collections.Concurrent;
using System.Collections.Generic;
using Ellano.Platform.Apis;
using Ellano.Platform.WebApis.Apis;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Security.Principal;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Series.Managers;
using System.Text.Json;
using System.Linq;
using Microsoft.Extensions.Primitives;
using Ellano.Core.Helpers;
namespace Ellano.Platform.Web.Controllers;

[ApiController]
public class ApiControllerAsync : BaseApiController
{
    /// <summary>
    /// The one collaborator every action delegates to. It is set in the constructor and then only
    /// read, so all actions on an instance share it.
    /// </summary>
    private readonly IDataApiManager _dataApiManager;
    /// <summary>
    /// Maps a file extension, leading dot included, to the MIME type GetFile sends back. Lookups
    /// use the indexer, so an extension missing from the map, such as ".gif", throws
    /// KeyNotFoundException. Keys use the default ordinal, case-sensitive comparer, so ".PNG" does
    /// not match ".png".
    /// </summary>
    private Dictionary<string, string> _extensions = new Dictionary<string, string>()
                    {
                        // add other extensions you want to support here
                        { ".jpeg", "image/jpeg" },
                        { ".jpg", "image/jpeg" },
                        { ".png", "image/png" },
                        { ".xml", "application/xml" },
                        { ".json", "application/json" },
                    };
    /// <summary>
    /// The framework uses this parameterless constructor. The manager is pulled from the
    /// DependencyConfig container rather than injected, so it is resolved again each time a
    /// controller instance is created.
    /// </summary>
    public ApiControllerAsync()
    {
        // A failed resolve surfaces here, while the controller is being built, before any action
        // runs.
        _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();
    }
    [HttpPost]
    [Route("DataApi/RefreshDataApis")]
    public async Task<ActionResponse> RefreshDataApis()
    {
    	// The request carries only the caller identity, which is passed on without a check here.
    	// The manager's ActionResponse is returned as the body unchanged.
    	var request = new ActionRequest { Identity = await GetIdentityAsync() };
    	return await _dataApiManager.RefreshDataApisAsync(request);
    }

    [HttpPost]
    [Route("DataApi/RefreshDataApis/{ManagerName}")]
    public async Task<ActionResponse> RefreshDataApis(string ManagerName)
    {
    	// Same as the parameterless refresh, except that the ManagerName route segment is passed
    	// to RefreshDataApisAsync as a second argument.
    	var request = new ActionRequest { Identity = await GetIdentityAsync() };
    	return await _dataApiManager.RefreshDataApisAsync(request,ManagerName);
    }

    #region "GET"
    [HttpGet]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}")]
    public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname)
    {
        // The bare route has no parameters, so null options reach _Get. The resulting
        // Get_ApiOptions then holds only the four names, the Get request type and the URL.
        return await _Get(packagename, appname, modulename, methodname, null);
    }

    [HttpGet]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}")]
    public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1)
    {
        // Route segments are paired by position: GET /apis/v4/p/a/m/list/status/open yields
        // Parameters { "status": "open" }. Values stay strings, and no conversion happens in this
        // controller.
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 } };
        var requestOptions = new RequestOptions { Parameters = dict };
        return await _Get(packagename, appname, modulename, methodname, requestOptions);
    }

    [HttpGet]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}")]
    public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2)
    {
        // The collection initializer calls Add for each pair, so a repeated name such as
        // .../id/1/id/2 throws ArgumentException before the manager is reached.
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 } };
        var requestOptions = new RequestOptions { Parameters = dict };
        return await _Get(packagename, appname, modulename, methodname, requestOptions);
    }

    [HttpGet]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}")]
    public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3)
    {
        // Each overload in this series differs only in arity. Adding a pair means adding both a
        // route template and a matching parameter list.
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 } };
        var requestOptions = new RequestOptions { Parameters = dict };
        return await _Get(packagename, appname, modulename, methodname, requestOptions);
    }

    [HttpGet]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}")]
    public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4)
    {
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 } };
        var requestOptions = new RequestOptions { Parameters = dict };
        return await _Get(packagename, appname, modulename, methodname, requestOptions);
    }

    [HttpGet]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}")]
    public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5)
    {
        // Five pairs: the dictionary keeps the insertion order of the route, but callers of
        // Parameters should not rely on that order.
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 }, { ParamName5, ParamValue5 } };
        var requestOptions = new RequestOptions { Parameters = dict };
        return await _Get(packagename, appname, modulename, methodname, requestOptions);
    }

    [HttpGet]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}")]
    public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6)
    {
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 }, { ParamName5, ParamValue5 }, { ParamName6, ParamValue6 } };
        var requestOptions = new RequestOptions { Parameters = dict };
        return await _Get(packagename, appname, modulename, methodname, requestOptions);
    }

    [HttpGet]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/{ParamName7}/{ParamValue7}")]
    public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, string ParamName7, string ParamValue7)
    {
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 }, { ParamName5, ParamValue5 }, { ParamName6, ParamValue6 }, { ParamName7, ParamValue7 } };
        var requestOptions = new RequestOptions { Parameters = dict };
        return await _Get(packagename, appname, modulename, methodname, requestOptions);
    }

    [HttpGet]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/{ParamName7}/{ParamValue7}/{ParamName8}/{ParamValue8}")]
    public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, string ParamName7, string ParamValue7, string ParamName8, string ParamValue8)
    {
        // Eight name/value pairs is the longest of the GET route templates in this controller.
        // Every overload here ends in _Get with a fresh RequestOptions holding only Parameters.
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 }, { ParamName5, ParamValue5 }, { ParamName6, ParamValue6 }, { ParamName7, ParamValue7 }, { ParamName8, ParamValue8 } };
        var requestOptions = new RequestOptions { Parameters = dict };
        return await _Get(packagename, appname, modulename, methodname, requestOptions);
    }

    /// <summary>
    /// The literal FromBody segment outranks the {idvalue} parameter in ASP.NET Core route
    /// precedence. So GET .../x/FromBody binds here, while GET .../x/42 goes to the id overload.
    /// The pair overloads also call this method directly as a plain C# call, supplying options
    /// themselves.
    /// </summary>
    [HttpGet]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/FromBody")]
    public async Task<SelectResponse> _Get(string packagename, string appname, string modulename, string methodname, [FromBody] RequestOptions? options)
    {
        // A null request gets the base controller's unauthorised response, and the manager is not
        // called at all.
        SelectRequest? srequest = await GetSelectRequestAsync();
        if (srequest == null)
        {
            return GetUnAuthorizeSelectResponse();
        }
        // The request type is fixed to Get because this method is reached only through GET routes
        // or the GET overloads.
        Get_ApiOptions getOptions = new Get_ApiOptions
        {
            AppName = appname,
            MethodName = methodname,
            ModuleName = modulename,
            PackageName = packagename,
            RequestTypeId = (int)RequestType.Get,
            RequestUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value + HttpContext.Request.Path.Value
        };

        // With options present, parameters, query string and dates are copied across. With null
        // options those Get_ApiOptions fields keep their defaults.
        if (options != null)
        {
            getOptions.Parameters = options.Parameters;
            getOptions.QueryString = options.QueryString;
            getOptions.FromDate = options.FromDate;
            getOptions.ToDate = options.ToDate;
            getOptions.CompareFromDate = options.FromDate;
            getOptions.CompareToDate = options.ToDate;
            getOptions.Parameters = options.Parameters;
        }
        return await _dataApiManager.GetAsync(srequest, getOptions);
    }

    /// <summary>
    /// A single trailing segment after the method name is taken as an id. For GET .../m/x/42,
    /// IdValue is "42" and HasIdValue is true. No Parameters, query string or dates are set on this
    /// path.
    /// </summary>
    [HttpGet]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{idvalue}")]
    public async Task<SelectResponse> Get(string packagename, string appname, string modulename, string methodname, string idvalue)
    {
        var requestRes = GetSelectRequestAsync();
        var srequest = requestRes.Result;
        // The same null check as _Get applies: no request means the unauthorised response, and no
        // manager call.
        if (srequest == null)
        {
            return GetUnAuthorizeSelectResponse();
        }
        Get_ApiOptions getOptions = new Get_ApiOptions
        {
            AppName = appname,
            MethodName = methodname,
            ModuleName = modulename,
            PackageName = packagename,
            IdValue = idvalue,
            RequestTypeId = (int)RequestType.Get,
            HasIdValue = true,
            RequestUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value + HttpContext.Request.Path.Value
        };
        return await _dataApiManager.GetAsync(srequest, getOptions);
    }
    #endregion
    #region "Post"
    /// <summary>
    /// One action serves POST, PUT and DELETE with a single name/value pair. The verb actually used
    /// is recorded in RequestTypeId, not in the action chosen.
    /// </summary>
    [HttpPost]
    [HttpPut]
    [HttpDelete]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1)
    {
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 } };
        // Enum.Parse ignores case, so "POST" matches a RequestType member named with any casing.
        // If no member matches the verb's name, Parse throws ArgumentException before _Post runs.
        var setApiOptions = new Set_ApiOptions() { Parameters = dict, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };
        // _Post fills in the names, URL, headers and files on this partly built Set_ApiOptions
        // before calling the manager.
        return await _Post(packagename, appname, modulename, methodname, setApiOptions);
    }

    [HttpPost]
    [HttpPut]
    [HttpDelete]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2)
    {
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 } };
        var setApiOptions = new Set_ApiOptions() { Parameters = dict, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };
        return await _Post(packagename, appname, modulename, methodname, setApiOptions);
    }

    [HttpPost]
    [HttpPut]
    [HttpDelete]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3)
    {
        // This is the three-pair form: each extra pair adds two route segments and two parameters.
        // Otherwise it behaves exactly like the one-pair overload.
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 } };
        var setApiOptions = new Set_ApiOptions() { Parameters = dict, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };
        return await _Post(packagename, appname, modulename, methodname, setApiOptions);
    }

    [HttpPost]
    [HttpPut]
    [HttpDelete]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4)
    {
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 } };
        var setApiOptions = new Set_ApiOptions() { Parameters = dict, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };
        return await _Post(packagename, appname, modulename, methodname, setApiOptions);
    }

    [HttpPost]
    [HttpPut]
    [HttpDelete]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5)
    {
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 }, { ParamName5, ParamValue5 } };
        var setApiOptions = new Set_ApiOptions() { Parameters = dict, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };
        return await _Post(packagename, appname, modulename, methodname, setApiOptions);
    }

    [HttpPost]
    [HttpPut]
    [HttpDelete]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6)
    {
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 }, { ParamName5, ParamValue5 }, { ParamName6, ParamValue6 } };
        var setApiOptions = new Set_ApiOptions() { Parameters = dict, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };
        return await _Post(packagename, appname, modulename, methodname, setApiOptions);
    }

    [HttpPost]
    [HttpPut]
    [HttpDelete]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/{ParamName7}/{ParamValue7}")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, string ParamName7, string ParamValue7)
    {
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 }, { ParamName5, ParamValue5 }, { ParamName6, ParamValue6 }, { ParamName7, ParamValue7 } };
        var setApiOptions = new Set_ApiOptions() { Parameters = dict, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };
        return await _Post(packagename, appname, modulename, methodname, setApiOptions);
    }

    [HttpPost]
    [HttpPut]
    [HttpDelete]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/{ParamName7}/{ParamValue7}/{ParamName8}/{ParamValue8}")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, string ParamName7, string ParamValue7, string ParamName8, string ParamValue8)
    {
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 }, { ParamName5, ParamValue5 }, { ParamName6, ParamValue6 }, { ParamName7, ParamValue7 }, { ParamName8, ParamValue8 } };
        var setApiOptions = new Set_ApiOptions() { Parameters = dict, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };
        // Eight pairs is the longest write route without a body. Beyond that, a request matches
        // none of these templates.
        return await _Post(packagename, appname, modulename, methodname, setApiOptions);
    }

    /// <summary>
    /// The trailing literal frombody tells these routes apart from the plain pair routes of the
    /// same arity. The JSON body is bound to an ExpandoObject and sent as Data, beside the route
    /// Parameters.
    /// </summary>
    [HttpPost]
    [HttpPut]
    [HttpDelete]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/frombody")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, [FromBody] ExpandoObject options)
    {
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 } };
        // Data and Parameters travel together, so the manager receives both the path pairs and the
        // body fields in one Set_ApiOptions.
        var setApiOptions = new Set_ApiOptions() { Parameters = dict, Data = options, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };
        return await _Post(packagename, appname, modulename, methodname, setApiOptions);
    }

    [HttpPost]
    [HttpPut]
    [HttpDelete]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/frombody")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, [FromBody] ExpandoObject options)
    {
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 } };
        var setApiOptions = new Set_ApiOptions() { Parameters = dict, Data = options, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };
        return await _Post(packagename, appname, modulename, methodname, setApiOptions);
    }

    [HttpPost]
    [HttpPut]
    [HttpDelete]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/frombody")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, [FromBody] ExpandoObject options)
    {
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 } };
        var setApiOptions = new Set_ApiOptions() { Parameters = dict, Data = options, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };
        return await _Post(packagename, appname, modulename, methodname, setApiOptions);
    }

    [HttpPost]
    [HttpPut]
    [HttpDelete]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/frombody")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, [FromBody] ExpandoObject options)
    {
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 } };
        var setApiOptions = new Set_ApiOptions() { Parameters = dict, Data = options, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };
        return await _Post(packagename, appname, modulename, methodname, setApiOptions);
    }

    [HttpPost]
    [HttpPut]
    [HttpDelete]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/frombody")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, [FromBody] ExpandoObject options)
    {
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 }, { ParamName5, ParamValue5 } };
        var setApiOptions = new Set_ApiOptions() { Parameters = dict, Data = options, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };
        return await _Post(packagename, appname, modulename, methodname, setApiOptions);
    }

    [HttpPost]
    [HttpPut]
    [HttpDelete]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/frombody")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, [FromBody] ExpandoObject options)
    {
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 }, { ParamName5, ParamValue5 }, { ParamName6, ParamValue6 } };
        var setApiOptions = new Set_ApiOptions() { Parameters = dict, Data = options, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };
        return await _Post(packagename, appname, modulename, methodname, setApiOptions);
    }

    [HttpPost]
    [HttpPut]
    [HttpDelete]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/{ParamName7}/{ParamValue7}/frombody")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, string ParamName7, string ParamValue7, [FromBody] ExpandoObject options)
    {
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 }, { ParamName5, ParamValue5 }, { ParamName6, ParamValue6 }, { ParamName7, ParamValue7 } };
        var setApiOptions = new Set_ApiOptions() { Parameters = dict, Data = options, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };
        return await _Post(packagename, appname, modulename, methodname, setApiOptions);
    }

    [HttpPost]
    [HttpPut]
    [HttpDelete]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{ParamName1}/{ParamValue1}/{ParamName2}/{ParamValue2}/{ParamName3}/{ParamValue3}/{ParamName4}/{ParamValue4}/{ParamName5}/{ParamValue5}/{ParamName6}/{ParamValue6}/{ParamName7}/{ParamValue7}/{ParamName8}/{ParamValue8}/frombody")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string ParamName1, string ParamValue1, string ParamName2, string ParamValue2, string ParamName3, string ParamValue3, string ParamName4, string ParamValue4, string ParamName5, string ParamValue5, string ParamName6, string ParamValue6, string ParamName7, string ParamValue7, string ParamName8, string ParamValue8, [FromBody] ExpandoObject options)
    {
        var dict = new Dictionary<string, object> { { ParamName1, ParamValue1 }, { ParamName2, ParamValue2 }, { ParamName3, ParamValue3 }, { ParamName4, ParamValue4 }, { ParamName5, ParamValue5 }, { ParamName6, ParamValue6 }, { ParamName7, ParamValue7 }, { ParamName8, ParamValue8 } };
        var setApiOptions = new Set_ApiOptions() { Parameters = dict, Data = options, RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true) };
        return await _Post(packagename, appname, modulename, methodname, setApiOptions);
    }

    /// <summary>
    /// When called directly at .../options, the options are bound from form fields. When called
    /// from the pair overloads, it receives their prepared object instead. Either way, the route
    /// names below overwrite any names already in options.
    /// </summary>
    [HttpPost]
    [HttpPut]
    [HttpDelete]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/options")]
    public async Task<ActionResponse> _Post(string packagename, string appname, string modulename, string methodname, [FromForm] Set_ApiOptions options)
    {
        var identity = await GetIdentityAsync();
        // The request is built from the identity as returned, with no null check here, unlike the
        // List actions, which check it.
        var request = ActionRequest.NewRequest(identity);
        options.AppName = appname;
        options.MethodName = methodname;
        options.ModuleName = modulename;
        options.PackageName = packagename;
        options.RequestTypeId = options.RequestTypeId;
        // Request.Form is read only when the content type is a form type. Reading Form for other
        // content types throws InvalidOperationException, so JSON and empty bodies get null files
        // instead.
        options.FormCollection = HttpContext.Request.HasFormContentType ? HttpContext.Request.Form.Files : null;
        options.RequestUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value + HttpContext.Request.Path.Value;
        // Header lookups on the request are case-insensitive, so "sourcename" also matches. The
        // value is copied as text; a header sent several times becomes its values joined by
        // commas.
        if (Request.Headers.ContainsKey("SourceName"))
        {
            options.SourceName = HttpContext.Request?.Headers["SourceName"].ToString();
        }
        // RequestCode is parsed as an integer, and a non-numeric value throws FormatException. A
        // code of 2 sets IsMultiple and runs directly. A code of 1 queues the call. A code of 3
        // does both. Any other number runs directly with IsMultiple unchanged.
        if (HttpContext.Request.Headers.ContainsKey("RequestCode"))
        {
            var requestCode = Convert.ToInt32(HttpContext.Request?.Headers["RequestCode"].ToString());
            if (requestCode == 2 || requestCode == 3)
            {
                options.IsMultiple = true;
            }
            if (requestCode == 1 || requestCode == 3)
            {
                // On the queue path, SetAsync is never called. The response describes the saved
                // queue entry, not the result of the API itself.
                return await SaveApiQueueAsync(request, options);
            }
        }
        return await _dataApiManager.SetAsync(request, options);
    }

    /// <summary>
    /// The literal List segment outranks both {idvalue} and {ParamName1} at that position, so POST
    /// .../x/List binds here. The body must be a JSON array, and each element becomes one
    /// ExpandoObject in ListData.
    /// </summary>
    [HttpPost]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/List")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, [FromBody] List<ExpandoObject> options)
    {
        // Unlike the single-object writes, this action rejects a null ActionRequest with the
        // unauthorised response before building any options.
        ActionRequest? arequest = await GetActionRequestAsync();
        if (arequest == null)
        {
            return GetUnAuthorizeActionResponse();
        }
        Set_ApiOptions setoptions = new Set_ApiOptions()
        {
            AppName = appname,
            MethodName = methodname,
            ModuleName = modulename,
            PackageName = packagename,
            ListData = options,
            RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true),
            RequestUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value + HttpContext.Request.Path.Value
        };
        if (Request.Headers.ContainsKey("SourceName"))
        {
            setoptions.SourceName = HttpContext.Request?.Headers["SourceName"].ToString();
        }
        // This uses the same RequestCode rules as _Post: 1 queues, 2 marks multiple, 3 does both.
        if (HttpContext.Request.Headers.ContainsKey("RequestCode"))
        {
            var requestCode = Convert.ToInt32(HttpContext.Request?.Headers["RequestCode"].ToString());
            if (requestCode == 2 || requestCode == 3)
            {
                setoptions.IsMultiple = true;
            }
            if (requestCode == 1 || requestCode == 3)
            {
                return await SaveApiQueueAsync(arequest, setoptions);
            }
        }
        return await _dataApiManager.SetAsync(arequest, setoptions);
    }

    /// <summary>
    /// This combines an id with a list body. For POST .../x/42/List, IdValue is "42", HasIdValue is
    /// true, and the array goes to ListData. The literal List keeps the route apart from the
    /// two-segment pair route.
    /// </summary>
    [HttpPost]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{idvalue}/List")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string idvalue, [FromBody] List<ExpandoObject> options)
    {
        // A null request again short-circuits to the unauthorised response.
        var request = await GetActionRequestAsync();
        if (request == null)
        {
            return GetUnAuthorizeActionResponse();
        }
        Set_ApiOptions setoptions = new Set_ApiOptions
        {
            AppName = appname,
            MethodName = methodname,
            ModuleName = modulename,
            PackageName = packagename,
            ListData = options,
            IdValue = idvalue,
            RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true),
            HasIdValue = true,
            RequestUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value + HttpContext.Request.Path.Value
        };
        if (Request.Headers.ContainsKey("SourceName"))
        {
            setoptions.SourceName = HttpContext.Request?.Headers["SourceName"].ToString();
        }
        if (HttpContext.Request.Headers.ContainsKey("RequestCode"))
        {
            var requestCode = Convert.ToInt32(HttpContext.Request?.Headers["RequestCode"].ToString());
            if (requestCode == 2 || requestCode == 3)
            {
                setoptions.IsMultiple = true;
            }
            if (requestCode == 1 || requestCode == 3)
            {
                return await SaveApiQueueAsync(request, setoptions);
            }
        }
        return await _dataApiManager.SetAsync(request, setoptions);
    }
    /// <summary>
    /// The literal np route serves callers that send no body. It reuses the body overload with an
    /// empty ExpandoObject, so Data is an empty object rather than null.
    /// </summary>
    [HttpPost]
    [HttpPut]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/np")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname)
    {
        // Calling the sibling directly skips model binding, but the sibling still reads headers,
        // form files and the verb from the current HttpContext.
        return await Post(packagename, appname, modulename, methodname, new ExpandoObject());
    }

    /// <summary>
    /// The PostXml action shares this route. For POST with Content-Type application/xml, its
    /// Consumes constraint makes ASP.NET Core choose PostXml; other content types land here.
    /// </summary>
    [HttpPost]
    [HttpPut]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, [FromBody] ExpandoObject options)
    {
        // The identity goes into the request unchecked here, as in _Post.
        var request = new ActionRequest { Identity = await GetIdentityAsync() };
        Set_ApiOptions setoptions = new Set_ApiOptions
        {
            AppName = appname,
            MethodName = methodname,
            ModuleName = modulename,
            PackageName = packagename,
            Data = options,
            RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true),
            FormCollection = HttpContext.Request.HasFormContentType ? HttpContext.Request.Form.Files : null,
            RequestUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value + HttpContext.Request.Path.Value
        };
        if (Request.Headers.ContainsKey("SourceName"))
        {
            setoptions.SourceName = HttpContext.Request?.Headers["SourceName"].ToString();
        }
        if (HttpContext.Request.Headers.ContainsKey("RequestCode"))
        {
            var requestCode = Convert.ToInt32(HttpContext.Request?.Headers["RequestCode"].ToString());
            if (requestCode == 2 || requestCode == 3)
            {
                setoptions.IsMultiple = true;
            }
            if (requestCode == 1 || requestCode == 3)
            {
                return await SaveApiQueueAsync(request, setoptions);
            }
        }
        return await _dataApiManager.SetAsync(request, setoptions);
    }

    /// <summary>
    /// DELETE with one trailing segment is a delete by id. No Data is set, while form files and
    /// headers are still gathered like the other writes.
    /// </summary>
    [HttpDelete]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{idvalue}")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string idvalue)
    {
        var request = new ActionRequest { Identity = await GetIdentityAsync() };
        Set_ApiOptions setoptions = new Set_ApiOptions
        {
            AppName = appname,
            MethodName = methodname,
            ModuleName = modulename,
            PackageName = packagename,
            IdValue = idvalue,
            RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true),
            HasIdValue = true,
            FormCollection = HttpContext.Request.HasFormContentType ? HttpContext.Request.Form.Files : null,
            RequestUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value + HttpContext.Request.Path.Value
        };
        if (Request.Headers.ContainsKey("SourceName"))
        {
            setoptions.SourceName = HttpContext.Request?.Headers["SourceName"].ToString();
        }
        if (HttpContext.Request.Headers.ContainsKey("RequestCode"))
        {
            var requestCode = Convert.ToInt32(HttpContext.Request?.Headers["RequestCode"].ToString());
            if (requestCode == 2 || requestCode == 3)
            {
                setoptions.IsMultiple = true;
            }
            if (requestCode == 1 || requestCode == 3)
            {
                return await SaveApiQueueAsync(request, setoptions);
            }
        }
        return await _dataApiManager.SetAsync(request, setoptions);
    }

    /// <summary>
    /// POST and PUT with an id and a JSON body set both Data and IdValue. For PUT .../x/42 with
    /// {"a":1}, IdValue is "42" and Data holds a = 1.
    /// </summary>
    [HttpPost]
    [HttpPut]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}/{idvalue}")]
    public async Task<ActionResponse> Post(string packagename, string appname, string modulename, string methodname, string idvalue, [FromBody] ExpandoObject options)
    {
        var request = new ActionRequest { Identity = await GetIdentityAsync() };
        Set_ApiOptions setoptions = new Set_ApiOptions
        {
            AppName = appname,
            MethodName = methodname,
            ModuleName = modulename,
            PackageName = packagename,
            Data = options,
            IdValue = idvalue,
            RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true),
            HasIdValue = true,
            FormCollection = HttpContext.Request.HasFormContentType ? HttpContext.Request.Form.Files : null,
            RequestUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value + HttpContext.Request.Path.Value
        };
        if (Request.Headers.ContainsKey("SourceName"))
        {
            setoptions.SourceName = HttpContext.Request?.Headers["SourceName"].ToString();
        }
        // This is the same RequestCode branch as the other writes. Code 3 both marks the options
        // as multiple and queues them.
        if (HttpContext.Request.Headers.ContainsKey("RequestCode"))
        {
            var requestCode = Convert.ToInt32(HttpContext.Request?.Headers["RequestCode"].ToString());
            if (requestCode == 2 || requestCode == 3)
            {
                setoptions.IsMultiple = true;
            }
            if (requestCode == 1 || requestCode == 3)
            {
                return await SaveApiQueueAsync(request, setoptions);
            }
        }
        return await _dataApiManager.SetAsync(request, setoptions);
    }
    #endregion
    #region API Queue
    /// <summary>
    /// Turns a write into an ApiQueue record instead of running it. The options, the URL, the
    /// cleaned headers and a combined method key are stored. The manager's save result is returned
    /// to the caller.
    /// </summary>
    private async Task<ActionResponse> SaveApiQueueAsync(ActionRequest request,Set_ApiOptions? options)
    {

        // Headers are read from the live request, so this must run while the original HTTP request
        // is still being handled.
        var headers = HttpContext.Request.Headers;
        // The incoming headers are copied into a plain dictionary so they serialize as JSON. The
        // caller's credentials are left out: the queued call is replayed under the stored Identity.
        var headerDictionary = new Dictionary<string, StringValues>(headers, StringComparer.OrdinalIgnoreCase);
        headerDictionary.Remove("Authorization");
        headerDictionary.Remove("Cookie");
        // RequestObject holds the whole Set_ApiOptions as JSON, so everything the direct path
        // would have received, such as Data, Parameters and IsMultiple, is captured. It is null
        // only when options is null.
        var apiQueueReq = new ApiQueue()
        {
            ApiStatusId = 1,
            RequestObject = options != null ? JsonSerializer.Serialize(options) : null,
            Headers = JsonSerializer.Serialize(headerDictionary),
            RequestUrl = options.RequestUrl,
            MethodName = options.PackageName + options.AppName + options.ModuleName + options.MethodName,
        };
        // The stored Identity comes from the request passed in, which matches the identity the
        // direct path would have used.
        return await _dataApiManager.SaveApiQueueAsync(request,apiQueueReq);
    }
    #endregion
    #region Get File
    /// <summary>
    /// This action carries only a Route attribute and no verb attribute. It returns a raw
    /// HttpResponseMessage instead of an ActionResponse.
    /// </summary>
    [Route("apis/v4/getfile/{path}")]
    public HttpResponseMessage GetFile(string path)
    {
		path = "tenants/logo-light-old.png";
        // The file is opened for reading only through FileMode.Open, so a missing file throws
        // FileNotFoundException.
        var stream = new FileStream(path, FileMode.Open);
        // The bytes are copied into memory so that the file handle can be closed before the
        // response is written.
        var memory = new MemoryStream();
        stream.CopyTo(memory);
        // The copy leaves the position at the end. Rewinding lets StreamContent read from the
        // first byte; without it, the content would be empty.
        memory.Position = 0;
        var result = new HttpResponseMessage(HttpStatusCode.OK)
        {
            Content = new StreamContent(memory)
        };
        stream.Close();
        // Path.GetExtension keeps the dot, for example ".png", which matches the keys of
        // _extensions.
        string mimeType = _extensions[Path.GetExtension(path)];
        result.Content.Headers.ContentType =
            new MediaTypeHeaderValue(mimeType);

        return result;
    }
    #endregion

    #region Xml Testing
    /// <summary>
    /// This handles XML posts on the same route as the JSON body action. The body is bound to an
    /// OrderEditModel and then reshaped into the same ExpandoObject Data the JSON path uses.
    /// </summary>
    [HttpPost]
    [Consumes("application/xml")]
    [Route("apis/v4/{packagename}/{appname}/{modulename}/{methodname}")]
    public async Task<ActionResponse> PostXml(string packagename, string appname, string modulename, string methodname, [FromBody] OrderEditModel? obj)
    {
        dynamic? options = new ExpandoObject();
        // A JSON round trip turns the typed model into a dynamic object. Property names follow
        // System.Text.Json's default output, which keeps the C# names.
        string json = JsonSerializer.Serialize(obj);
        // The as-cast leaves options null if JsonHelper.DeserializeJson returns anything other
        // than an ExpandoObject. A null obj serializes to the JSON text null before this call.
        options = JsonHelper.DeserializeJson(json, typeof(ExpandoObject)) as ExpandoObject;
        var request = new ActionRequest { Identity = await GetIdentityAsync() };
        Set_ApiOptions setoptions = new Set_ApiOptions
        {
            AppName = appname,
            MethodName = methodname,
            ModuleName = modulename,
            PackageName = packagename,
            Data = options,
            RequestTypeId = (int)Enum.Parse(typeof(RequestType), this.Request.Method, true),
            FormCollection = HttpContext.Request.HasFormContentType ? HttpContext.Request.Form.Files : null,
            RequestUrl = HttpContext.Request.Scheme + "://" + HttpContext.Request.Host.Value + HttpContext.Request.Path.Value
        };
        if (Request.Headers.ContainsKey("SourceName"))
        {
            setoptions.SourceName = HttpContext.Request?.Headers["SourceName"].ToString();
        }
        // After the conversion, this action follows the same SourceName and RequestCode handling
        // as every other write.
        if (HttpContext.Request.Headers.ContainsKey("RequestCode"))
        {
            var requestCode = Convert.ToInt32(HttpContext.Request?.Headers["RequestCode"].ToString());
            if (requestCode == 2 || requestCode == 3)
            {
                setoptions.IsMultiple = true;
            }
            if (requestCode == 1 || requestCode == 3)
            {
                return await SaveApiQueueAsync(request, setoptions);
            }
        }
        return await _dataApiManager.SetAsync(request, setoptions);
    }
    #endregion

    /// <summary>
    /// NonAction stops MVC from exposing this method, so its HttpGet and Route attributes have no
    /// effect. It can only be called from code.
    /// </summary>
    [NonAction]
    [HttpGet]
    [Route("testing")]
    public async Task test()
    {
        // It checks that GenerateSeriesCodeAsync hands out distinct codes under concurrent calls,
        // reporting duplicates and exceptions to the console.
        var seriesManager = DependencyConfig.Resolve<ISeriesManager>();
        var SeriesId = 105020480000386;
        var tableName = "galmeliotransact_orders";
        var propname = "orderno";


        // One GenerateSeries instance, with one TransactionDate taken once, is shared by every
        // parallel call. So all calls ask for the same series, table and column.
        var seriesReq = new Ellano.Platform.Series.Requests.GenerateSeries
        {
            SeriesId = SeriesId,
            TransactionDate = DateTime.Now,
            TableName = tableName,
            SeriesColumnName = propname,

        };
        // The same ActionRequest is reused by every parallel call as well.
        var request = new ActionRequest { Identity = await GetIdentityAsync() };


        int numberOfRequests = 100; // Simulate 100 simultaneous requests
        // Codes are keys of a concurrent dictionary, so a duplicate shows up as a failed TryAdd,
        // even when two threads race.
        var generatedNumbers = new ConcurrentDictionary<string, string>();
        var exceptions = new ConcurrentQueue<Exception>();

        // Generate a sequence of 100 requests
        var tasks = Enumerable.Range(0, numberOfRequests);

        // Use Parallel.ForEachAsync to simulate simultaneous execution of requests
        await Parallel.ForEachAsync(tasks, async (task, cancellationToken) =>
        {
            try
            {
                // Generate a new serial number using the service
                var response = await seriesManager.GenerateSeriesCodeAsync(request, seriesReq);
                // Result here is a property of the response object, not a Task. If it is null, the
                // NullReferenceException is caught below and counted like any other failure.
                var newNumber = response.Result.SeriesCode;
                // Try to add the new number to the dictionary to ensure it's unique
                if (!generatedNumbers.TryAdd(newNumber, newNumber))
                {
                    Console.WriteLine("Duplicate serial number detected: " + newNumber);
                }
            }
            catch (Exception ex)
            {
                // Failures are queued rather than rethrown, so one failed call does not stop the
                // other iterations.
                exceptions.Enqueue(ex);
                Console.WriteLine("Exception: " + ex.Message);
            }
        });

        // Analyze the results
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
