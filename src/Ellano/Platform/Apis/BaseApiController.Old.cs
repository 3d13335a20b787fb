/*
 * Resolves the caller's application identity from the Authorization header and wraps it in select
 * or action request objects for derived API controllers. GetIdentityAsync splits the header into a
 * scheme word and an id, picks one of three registry lookups, and stamps the connection's remote
 * address on the result. _SelectRequest and _ActionRequest build on it and return null when no
 * identity is found, while the EmptyIdty variants ignore the header and use a blank identity.
 */
using System.Linq;
using System;
using Ellano.Platform.Utilities;
using Ellano.Platform.Membership;
using Ellano.Security.Principal;
using Ellano.Platform.Data;
using Microsoft.AspNetCore.Mvc;
using Microsoft.AspNetCore.Http;
using System.Threading.Tasks;
using System.Net.Sockets;
using System.Net;

namespace Ellano.Platform.Apis
{
    public class BaseApiController : ControllerBase
    {
        protected async Task<AppIdentity> GetIdentityAsync()
        {
            string sessionid = "";
            bool isStaticSession = false;
            var authHeaders = Request.Headers;
            if (authHeaders != null)
            {
                // The header must read as a scheme word, a space and an id, for example 'stat
                // abc#' or 'Bearer abc'; a missing header becomes an empty string, so data[1]
                // throws and the catch returns null.
                try
                {
                    var referrer = authHeaders["referer"];
                    var authorization = authHeaders["authorization"].ToString();
                    if (authorization != null)
                    {
                        string[] data = authorization.Split(' ');
                        sessionid = data[1];
                        // The scheme is compared lower-cased, so 'Stat' and 'STAT' also mark a
                        // static session; any other scheme word is ignored.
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
                Guid sessionguid = Guid.Empty;
                // A failed parse leaves sessionguid as Guid.Empty, which sends a non-static id to
                // the auth-token branch below.
                Guid.TryParse(sessionid, out sessionguid);

                AppIdentity identity;

                if (isStaticSession)
                {
                    // A static id is first tried as a live session with trailing '#' removed, and
                    // only if that finds nothing is the untrimmed id looked up as a static
                    // session.
                    identity = IdentityRegistry.GetIdentityBySessionId(sessionid.TrimEnd('#'));
                    if (identity == null) identity= await IdentityRegistry.GetIdentityByStaticSessionAsync(sessionid);
                }
                else if (sessionguid == Guid.Empty)
                {
                    identity = IdentityRegistry.GetIdentityByAuthToken(sessionid);
                    // A token counts only for the live session it names.
                    identity = identity == null || string.IsNullOrEmpty(identity.SessionId) ? null : IdentityRegistry.GetIdentityBySessionId(identity.SessionId);
                }
                else
                    identity = IdentityRegistry.GetIdentityBySessionId(sessionid.TrimEnd('#'));

                if (identity == null)
                    return identity;
                identity.IpAddress = GetIP();
                return identity;
            }
            return null;
        }

        protected SelectRequest _SelectRequestWithEmptyIdty()
        {
            // Callers that need no signed-in user get a blank identity built from an empty string
            // and zero instead of null.
            var identity = new AppIdentity("", 0);
            var sRequest = new SelectRequest()
            {
                Identity = identity
            };
            return sRequest;
        }
        protected ActionRequest _ActionRequestWithEmptyIdty()
        {
            var identity = new AppIdentity("", 0);
            var aRequest = new ActionRequest()
            {
                Identity = identity
            };
            return aRequest;
        }

        protected async Task<SelectRequest> _SelectRequest()
        {
            var _identity = await GetIdentityAsync();
            // A null result means the header gave no usable identity, and the caller must handle
            // the null request.
            if (_identity != null)
            {
                var sRequest = new SelectRequest
                {
                    Identity = _identity,
                    IsSecDataEnabled = _identity.SecDataEnabled
                };
                return sRequest;
            }
            return null;
        }

        protected async Task<ActionRequest> _ActionRequest()
        {
            var _identity = await GetIdentityAsync();

            if (_identity != null)
            {
                var aRequest = new ActionRequest
                {
                    Identity = _identity,
                    IsSecDataEnabled = _identity.SecDataEnabled
                };
                return aRequest;
            }
            return null;
        }

        private string GetIP1()
        {
            return "";
        }

        private string GetIP()
        {
            string externalip = "";
            try
            {
                // The single remote address is wrapped in a one-element array, so First() returns
                // it; with no connection or address, GetIP1 supplies an empty string.
                IPAddress[] RemoteIpAddress = HttpContext?.Connection?.RemoteIpAddress != null ? new[] { HttpContext.Connection.RemoteIpAddress } : null;
                if (RemoteIpAddress!=null)
                {
                    externalip = RemoteIpAddress.First().ToString();
                }
                else
                {
                    externalip = GetIP1();
                }
            }
            catch { }
            // Any exception while reading the address is swallowed and leaves the result as an
            // empty string.
            return externalip;
        }
    }
}
