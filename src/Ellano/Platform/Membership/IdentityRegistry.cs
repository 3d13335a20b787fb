/*
 * Keeps logged-in identities in a shared cache whose key joins the session id with
 * Variables.CacheUniqueKey, and mirrors adds and removals into SessionManager and the
 * Variables.CachedSessions counter. Adding stamps SessionId on the identity, caches it, raises the
 * counter and then registers it with SessionManager. Removing looks the identity up, asks
 * SessionManager to destroy it unless the caller says the call came from there, deletes the entry
 * and lowers the counter. Device-id and full updates rewrite the cached entry without touching the
 * counter or SessionManager. Static-session lookups go to IUserManager, and an auth token becomes
 * an identity by JSON deserialization.
 */
using System;
using Ellano.Platform.Data;
using Ellano.Data.Expressions;
using System.Collections.Generic;
using Ellano.Platform.Membership.Requests;
using Ellano.Core.Helpers;
using Ellano.Security.Principal;
using Ellano.Dependency;
using System.Threading.Tasks;
using Ellano.Platform.Common.Managers;
using Ellano.Data.Enums;
using System.Linq;
using Ellano.Platform.Membership.Resources;
using Microsoft.AspNetCore.SignalR.Client;

namespace Ellano.Platform.Membership
{
    public class IdentityRegistry
    {
        /// <summary>
        /// The token is read as the JSON text of an AppIdentity; the as cast yields null instead of
        /// throwing when the deserialized object is not an AppIdentity.
        /// </summary>
        public static AppIdentity GetIdentityByAuthToken(string token)
        {
            return (JsonHelper.DeserializeJson(token, typeof(AppIdentity))) as AppIdentity;
        }

        /// <summary>
        /// Uses the same key shape as the add, update and remove methods, so the lookup finds only
        /// entries stored under the same CacheUniqueKey.
        /// </summary>
        public static AppIdentity GetIdentityBySessionId(string sessionId)
        {
            ICacheHelper cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
            return cacheHelper.Get<AppIdentity>(new CacheKey { Id = sessionId, UniqueKey = Variables.CacheUniqueKey });
        }

        public static AppIdentity GetIdentityByEllanoId(string EllanoId)
        {

            return null;
        }

        /// <summary>
        /// Short form that registers the session with SessionManager as internal.
        /// </summary>
        public static void AddIdentitySession(string Session, AppIdentity identity)
        {
            AddIdentitySession(Session, identity, true);
        }

        public static void AddIdentitySession(string Session, AppIdentity identity, bool isinternal)
        {
            // Set before caching, so both the cached identity and the one handed to SessionManager
            // carry this session id.
            identity.SessionId = Session;
            ICacheHelper cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
            cacheHelper.Set(new CacheKey { Id = Session, UniqueKey = Variables.CacheUniqueKey }, identity);
            Variables.CachedSessions++;

            //add to session manager
            SessionManager.AddSession(identity, isinternal);
        }

        /// <summary>
        /// Read, change and write back of the cached identity; if nothing is cached for the
        /// session, the call does nothing.
        /// </summary>
        public static void AddIdentityDeviceId(string session, long deviceId)
        {
            ICacheHelper cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
            CacheKey key = new CacheKey { Id = session, UniqueKey = Variables.CacheUniqueKey };
            var identity = cacheHelper.Get<Security.Principal.AppIdentity>(key);
            if (identity != null)
            {
                identity.DeviceId = deviceId;
                cacheHelper.Set(key, identity);
            }
        }

        /// <summary>
        /// Short form that also asks SessionManager to destroy the session.
        /// </summary>
        public static void RemoveIdentitySession(string session)
        {
            RemoveIdentitySession(session, false);
        }

        /// <summary>
        /// Passing fromSessionManager as true skips the DistroySession call, so only the cache
        /// entry is removed and the counter lowered.
        /// </summary>
        public static void RemoveIdentitySession(string session, bool fromSessionManager)
        {
            ICacheHelper cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
            CacheKey key = new CacheKey { Id = session, UniqueKey = Variables.CacheUniqueKey };
            var identity = cacheHelper.Get<Security.Principal.AppIdentity>(key);
            //remove from SessionManager
            if (identity != null && !fromSessionManager)
                SessionManager.DistroySession(identity);
            cacheHelper.Remove(key);
            Variables.CachedSessions--;
        }

        /// <summary>
        /// Overwrites the cache entry with the identity as given; its SessionId is not set here,
        /// and neither SessionManager nor the session counter is touched.
        /// </summary>
        public static void UpdateIdentity(string session, AppIdentity identity)
        {
            ICacheHelper cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
            CacheKey key = new CacheKey { Id = session, UniqueKey = Variables.CacheUniqueKey };
            cacheHelper.Set(key, identity);
        }

        /// <summary>
        /// Both static-session methods resolve IUserManager on each call and return what it
        /// generates for the token; the second also passes a tenant id.
        /// </summary>
        public static async Task<AppIdentity> GetIdentityByStaticSessionAsync(string token)
        {
            var _userManager = DependencyConfig.Resolve<IUserManager>();
            return await _userManager.GenerateStaticSessionAsync(token);
        }

        public static async Task<AppIdentity> GetIdentityByStaticSessionandTenantAsync(string token, int tenantid)
        {
            var _userManager = DependencyConfig.Resolve<IUserManager>();
            return await _userManager.GenerateStaticSessionbyTenantidAsync(token, tenantid);
        }

    }
}
