/*
 * Keeps a per-user list of sessions in the cache. AddSession creates the user's record on first
 * login and appends or updates sessions afterwards. GetActiveSessions and Validate read the list
 * and ignore internal sessions, which never count toward the limit. DistroySession removes one
 * session and deletes the record once none remain, while DestroySessions hands every session id to
 * IdentityRegistry without editing the record here. Each change reads the whole record, edits it
 * in memory and writes it back with Set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ellano.Dependency;
using Ellano.Core.Helpers;
using Ellano.Security.Principal;
using Ellano.Platform.Membership.Resources;

namespace Ellano.Platform.Membership
{
    /// <summary>
    /// Tracks each user's sessions as one ActiveUser record in the shared cache, keyed by the
    /// user's EllanoId and the ActiveUsers unique key, so every method here reads and writes the
    /// same entry.
    /// </summary>
    public class SessionManager
    {
        /// <summary>
        /// Returns only sessions not flagged internal, or an empty list when the user has no cached
        /// record; the Count check only rules out null.
        /// </summary>
        public static List<ActiveSession> GetActiveSessions(string ellanoid, long tenantid)
        {
            var list = new List<ActiveSession>();
            var sessions = _getActiveSessions(ellanoid, tenantid);
            if (sessions != null && sessions.Count >= 0)
            {
                list = sessions.Where(x => x.IsInternal == false).ToList();
            }

            return list;
        }

        /// <summary>
        /// Reads the cache key only from ellanoid, so sessions from every tenant come back and
        /// tenantid does not narrow the result.
        /// </summary>
        private static List<ActiveSession> _getActiveSessions(string ellanoid, long tenantid)
        {
            // Stays empty when the key is not cached, so callers never get null from this method.
            var list = new List<ActiveSession>();

            var cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
            var cacheKey = new CacheKey
            {
                Id = ellanoid,
                UniqueKey = Variables.ActiveUserCacheUniqueKey
            };

            if (cacheHelper.IsInCache(cacheKey))
            {
                var active = cacheHelper.Get<ActiveUser>(cacheKey);
                // ToList builds a new list, so filtering by callers does not touch the record's
                // own Sessions list.
                list = active.Sessions.ToList();
            }

            return list;
        }

        /// <summary>
        /// Counts non-internal sessions against limit: with the default limit 2, two such sessions
        /// give Exceed with those sessions, while one, or any number of internal ones, gives
        /// Success.
        /// </summary>
        public static SessionResult Validate(string ellanoid, long tenantid, int limit = 2)
        {
            var sessions = _getActiveSessions(ellanoid, tenantid);
            if (sessions != null && sessions.Count >= 0)
            {
                var activeSessions = sessions.Where(x => x.IsInternal == false).ToList();
                if (activeSessions != null && activeSessions.Count >= limit)
                    return SessionResult.Exceed(activeSessions);
            }

            // A success result carries null Sessions, not an empty list.
            return new SessionResult() { Status = SessionStatus.Success, Sessions = null };
        }

        public static void DistroySession(AppIdentity identity)
        {
            var sessionid = identity.SessionId;
            var ellanoid = identity.EllanoId;

            var cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
            var cacheKey = new CacheKey
            {
                Id = ellanoid,
                UniqueKey = Variables.ActiveUserCacheUniqueKey
            };

            if (cacheHelper.IsInCache(cacheKey))
            {
                var active = cacheHelper.Get<ActiveUser>(cacheKey);
                if (active != null)
                {
                    var isExist = active.Sessions.Any(x => x.SessionId == sessionid);
                    if (isExist)
                    {
                        // RemoveAll drops every entry with this session id, not just the first.
                        active.Sessions.RemoveAll(x => x.SessionId == sessionid);
                        // When the last session goes the whole record is removed, so IsInCache
                        // turns false and the next AddSession starts a new record.
                        if (active.Sessions.Count > 0)
                            cacheHelper.Set<ActiveUser>(cacheKey, active);
                        else
                            cacheHelper.Remove(cacheKey);
                    }
                }
            }
        }

        public static void DestroySessions(string ellanoid)
        {
            var cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
            var cacheKey = new CacheKey
            {
                Id = ellanoid,
                UniqueKey = Variables.ActiveUserCacheUniqueKey
            };

            if (cacheHelper.IsInCache(cacheKey))
            {
                var active = cacheHelper.Get<ActiveUser>(cacheKey);
                if (active != null)
                {
                    foreach (var token in active.Sessions)
                    {
                        // Only IdentityRegistry is called; this method itself neither edits nor
                        // removes the ActiveUser record.
                        IdentityRegistry.RemoveIdentitySession(token.SessionId, true);
                    }
                }
            }
        }

        /// <summary>
        /// Passing an empty device name means an existing session keeps its current DeviceName.
        /// </summary>
        public static void AddSession(AppIdentity identity, bool isinternal)
        {
            AddSession(identity, isinternal, string.Empty);
        }
        public static void AddSession(AppIdentity identity, bool isinternal, string devicename)
        {
            var sessionid = identity.SessionId;
            var ellanoid = identity.EllanoId;

            var cacheHelper = DependencyConfig.Resolve<ICacheHelper>();
            var cacheKey = new CacheKey
            {
                Id = ellanoid,
                UniqueKey = Variables.ActiveUserCacheUniqueKey
            };

            // If the key is cached but Get returns null, no record is written and the session is
            // not tracked.
            if (cacheHelper.IsInCache(cacheKey))
            {
                var active = cacheHelper.Get<ActiveUser>(cacheKey);
                if (active != null)
                {
                    var isExist = active.Sessions.Any(x => x.SessionId == sessionid);
                    // A new session id is appended; CreateActiveSession sets no DeviceName, so a
                    // device name passed on this first call is not stored.
                    if (!isExist)
                    {
                        active.Sessions.Add(CreateActiveSession(identity, isinternal));
                        cacheHelper.Set<ActiveUser>(new CacheKey
                        {
                            Id = ellanoid,
                            UniqueKey = Variables.ActiveUserCacheUniqueKey
                        }, active);
                    }
                    else
                    {
                        // For a session already present only the device name can change, and only
                        // when a non-empty one is given; otherwise nothing is written.
                        if (!string.IsNullOrEmpty(devicename))
                        {
                            // FirstOrDefault cannot be null here because isExist found this
                            // session id in the same record.
                            var activeSsion = active.Sessions.Where(x => x.SessionId == sessionid).FirstOrDefault();
                            activeSsion.DeviceName = devicename;
                            cacheHelper.Set<ActiveUser>(new CacheKey
                            {
                                Id = ellanoid,
                                UniqueKey = Variables.ActiveUserCacheUniqueKey
                            }, active);
                        }
                    }
                }
            }
            else
            {
                var active = CreateActiveUser(identity, isinternal);
                cacheHelper.Set<ActiveUser>(cacheKey, active);
            }
        }

        private static ActiveUser CreateActiveUser(AppIdentity identity, bool isinternal)
        {
            return new ActiveUser
            {
                Ellanoid = identity.EllanoId,
                Sessions = new List<ActiveSession>()
                {
                    CreateActiveSession(identity, isinternal)
                }
            };
        }

        /// <summary>
        /// Each session records its start in UTC and the identity's TenantId, which the read
        /// methods here do not filter on.
        /// </summary>
        private static ActiveSession CreateActiveSession(AppIdentity identity, bool isinternal)
        {
            return new ActiveSession
            {
                Ellanoid = identity.EllanoId,
                SessionId = identity.SessionId,
                TenantId = identity.TenantId,
                StartDate = DateTime.UtcNow,
                IsInternal = isinternal
            };
        }
    }
}
