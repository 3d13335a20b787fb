/*
 * Base class for API controllers. It turns the request's Authorization header into an AppIdentity
 * looked up in IdentityRegistry, then wraps that identity in the SelectRequest or ActionRequest
 * objects that managers take. The request builders return null when no identity is found, and the
 * GetUnAuthorize helpers give matching 401 error responses for that case. It also holds builders
 * for requests with a blank identity, a local IPv4 lookup and JSON serialization.
 */
#region Using

using System.Threading.Tasks;
using System.Net.Http;
using System;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.Json;
using Microsoft.AspNetCore.Mvc;
using Ellano.Security.Principal;
using Ellano.Platform.Membership;
using System.Net.Http.Headers;
using Microsoft.AspNetCore.Http.Features.Authentication;
using Ellano.Platform.Data;
#endregion
namespace Ellano.Platform.Apis
{
    public class BaseApiController : ControllerBase
    {
        #region Identity
        /// <summary>
        /// Reads a header of the form "&lt;scheme&gt; &lt;id&gt;", where the scheme "stat" (any
        /// case) marks a static session. The id then picks the lookup. A static session tries the
        /// live session first and falls back to the static-session store. An id that does not parse
        /// as a GUID is treated as an auth token. A GUID is looked up directly as a session id.
        /// </summary>
        protected async Task<AppIdentity> GetIdentityAsync()
        {
            var sessionid = "";
            var isStaticSession = false;

            var authHeaders = Request.Headers;

            if (authHeaders != null)
            {
                try
                {

                    var referrer = authHeaders["referer"];
                    // An absent header gives an empty string here, so Split yields one element,
                    // the data[1] access throws, and the catch returns null.
                    var authorization = authHeaders["authorization"].ToString();
                    if (authorization != null)
                    {
                        var data = authorization.Split(' ');
                        sessionid = data[1];
                        // Example: "Stat abc#" gives isStaticSession true and sessionid "abc#".
                        // The trailing '#' is trimmed only for the live-session lookup, and the
                        // static-session fallback receives "abc#" unchanged.
                        if (data[0].ToLower() == "stat") isStaticSession = true;
                    }
                }
                catch (Exception)
                {
                    return null;
                }
            }

            if (!string.IsNullOrEmpty(sessionid))
            {
                System.Guid sessionguid = Guid.Empty;
                // TryParse leaves Guid.Empty when parsing fails, which sends the id down the
                // auth-token branch.
                Guid.TryParse(sessionid, out sessionguid);
                AppIdentity identity;
                if (isStaticSession == true)
                {
                    identity = IdentityRegistry.GetIdentityBySessionId(sessionid.TrimEnd('#'));

                    if (identity == null)
                        identity = await IdentityRegistry.GetIdentityByStaticSessionAsync(sessionid);

                }
                else if (sessionguid == Guid.Empty)
                {
                    identity = IdentityRegistry.GetIdentityByAuthToken(sessionid);
                    // A token counts only for the live session it names.
                    identity = identity == null || string.IsNullOrEmpty(identity.SessionId) ? null : IdentityRegistry.GetIdentityBySessionId(identity.SessionId);
                }
                else identity = IdentityRegistry.GetIdentityBySessionId(sessionid.TrimEnd('#'));

                if (identity == null) return identity;
                // Overwrites any address the registry holds with the caller's remote address.
                identity.IpAddress = HttpContext?.Connection?.RemoteIpAddress?.ToString() ?? "";

                return identity;
            }
            else
            { 
                return null;
            }
         }
        #endregion


  
        /// <summary>
        /// Returns null when GetIdentityAsync finds no identity. IsSecDataEnabled is copied from
        /// the identity's SecDataEnabled flag.
        /// </summary>
        protected async Task<SelectRequest> GetSelectRequestAsync()
        {
            var _identity = await GetIdentityAsync();
            if (_identity != null)
            {
                var request = new SelectRequest();
                request.Identity = _identity;
                request.IsSecDataEnabled = _identity.SecDataEnabled;
                return request;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// Builds a request without reading any header or registry, using a new AppIdentity("", 0);
        /// IsSecDataEnabled is left unset.
        /// </summary>
        protected SelectRequest GetSelectRequestWithEmptyIdentity()
        {
            AppIdentity _identity = new AppIdentity("", 0);
            var request = new SelectRequest();
            request.Identity = _identity;
            return request;
        }

        protected ActionRequest GetActionRequestWithEmptyIdentity()
        {
            AppIdentity _identity = new AppIdentity("", 0);
            var request = new ActionRequest();
            request.Identity = _identity;
            return request;
        }

        /// <summary>
        /// Same as GetSelectRequestAsync but for actions; callers must handle a null result.
        /// </summary>
        protected async Task<ActionRequest> GetActionRequestAsync()
        {
            var _identity = await GetIdentityAsync();

            if (_identity != null)
            {
                var request = new ActionRequest();
                request.Identity = _identity;
                request.IsSecDataEnabled = _identity.SecDataEnabled;
                return request;
            }
            else
            {
                return null;
            }
        }

        /// <summary>
        /// All four GetUnAuthorize helpers return an error response with code "401" and message "Un
        /// Authorized". The generic forms match the typed response a caller returns.
        /// </summary>
        protected SelectResponse<T> GetUnAuthorizeSelectResponse<T>()
        {
            return SelectResponse<T>.CreateErrorResponse("401", "Un Authorized");

        }

        protected ActionResponse<T> GetUnAuthorizeActionResponse<T>()
        {
            return ActionResponse<T>.CreateErrorResponse("401", "Un Authorized");

        }
        protected SelectResponse GetUnAuthorizeSelectResponse()
        {
            return SelectResponse.CreateErrorResponse("401", "Un Authorized");

        }

        protected ActionResponse GetUnAuthorizeActionResponse()
        {
            return ActionResponse.CreateErrorResponse("401", "Un Authorized");

        }

		
        private string GetIP1()
        {
            return "";
        }
        /// <summary>
        /// Resolves the local machine's host entry and returns its first IPv4 address as text. If
        /// there is no IPv4 address, First throws; that exception, or any DNS failure, is swallowed
        /// and the result is "".
        /// </summary>
        private string GetIP()
        {
            string ret = "";

            try
            {

                IPAddress[] addr = Array.FindAll(Dns.GetHostEntry(string.Empty).AddressList, a => a.AddressFamily == AddressFamily.InterNetwork); 
                if (addr != null)
                {
                    ret = addr.First().ToString();
                }
                else ret = GetIP1();
            }
            catch
            { }
            return ret;
        }

        #region Miscellaneous Methods

        /// <summary>
        /// A string argument is returned as it is, so the text abc stays abc and does not gain JSON
        /// quotes. Other objects go through System.Text.Json, and null yields "".
        /// </summary>
        protected string _GetSerializedData(object  obj)
        {
            string jsonObject = "";
            if (obj != null)
            {
                if (obj.GetType() == typeof(string))
                {
                    jsonObject = (string)obj;
                }
                else
                {
                    jsonObject = JsonSerializer.Serialize(obj);
                }
            }
            return jsonObject;
        }
        #endregion
    }


}
