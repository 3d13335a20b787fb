/*
 * Collects Follower entries per transaction id in a static pool shared by the whole process. A
 * follower whose UserId and PkId pair is already stored is skipped. Entries can be read back
 * grouped by PkId, or as one string of their Query values joined with semicolons. Remove drops a
 * transaction's entries.
 */
using System.Collections.Generic;
using System.Linq;
using Ellano.Data;

namespace Ellano.Platform.Data
{
    /// <summary>
    /// Static, process-wide store of followers keyed by transaction id, held in a plain Dictionary
    /// guarded by a lock.
    /// </summary>
    public class FollowerPool
    {
        private static IDictionary<string, List<Follower>> _followerPool = new Dictionary<string, List<Follower>>();
        private static readonly object _poolLock = new object();

        public static void Add(string transactionid, Follower follower)
        {
            // The lock covers the whole if/else that follows, even without braces.
            lock (_poolLock)
            if(!string.IsNullOrEmpty(transactionid) && _followerPool.ContainsKey(transactionid))
            {
                if (_followerPool[transactionid] == null)
                {
                    _followerPool[transactionid] = new List<Follower>();
                }
                else
                {
                    // Duplicates are judged by the UserId and PkId pair. A second follower for the
                    // same user and record is ignored, even if its Query differs.
                    if (!_followerPool[transactionid].Exists(f=>f.UserId==follower.UserId && f.PkId == follower.PkId)) _followerPool[transactionid].Add(follower);
                }
            }
            else
            {
                // Reached for a new id, and also for a null or empty one, because the guard above
                // sends those here.
                _followerPool.Add(transactionid, new List<Follower>(){follower});
            }
        }

        public static void Remove(string transactionid)
        {
            lock (_poolLock)
            if(!string.IsNullOrEmpty(transactionid) && _followerPool.ContainsKey(transactionid))
            {
                _followerPool.Remove(transactionid);
            }
        }
        public static string GetQuery(string transactionid)
        {
            var query = "";
            lock (_poolLock)
            if (_followerPool.ContainsKey(transactionid))
            {
                if (_followerPool[transactionid] != null)
                {
                    // Followers with Query values "a" and "b" give "a;b". An unknown id gives an
                    // empty string.
                    query = string.Join(';', _followerPool[transactionid].Select(q => q.Query).ToArray());
                }
            }
            return query;
        }
        /// <summary>
        /// Joins Query values the same way for a list the caller supplies, without touching the
        /// pool or taking the lock. A null list gives an empty string.
        /// </summary>
        public static string GetQuery(List<Follower> followers)
        {
            var query = "";
            if (followers != null)
            {
                query = string.Join(';', followers.Select(q => q.Query).ToArray());
            }
            return query;
        }
        public static List<IGrouping<long, Follower>> Fetch(string transactionid)
        {
            lock (_poolLock)
            if (_followerPool.ContainsKey(transactionid)) return _followerPool[transactionid].GroupBy(p => p.PkId).ToList();
            return null;
        }
    }
}
