using System;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.Caching;
using Ellano.Core.Helpers;

namespace Ellano.Core.Helpers
{
    public class MemCacheHelper:BaseCacheHelper,ICacheHelper
    {
        TimeSpan defaultCacheTime = new TimeSpan(10, 0, 0);
        ObjectCache Cache => MemoryCache.Default;
        public T Get<T>(CacheKey key)
        {
            string _key = key.ToString();
            // A missing key yields null; casting that to a value type T throws.
            return (T)Cache[_key];
        }

        public void Set<T>(CacheKey key, T data) => Set(key, data, defaultCacheTime);

        public void Set<T>(CacheKey key, T data, TimeSpan cacheTime)
        {
            // Null data is dropped silently, so a later Get for that key returns whatever was
            // cached before, or default.
            if (data == null)
                return;
            if (IsInCache(key))
                Remove(key);

            CacheItemPolicy policy = new CacheItemPolicy();
            // Absolute expiry, e.g. Set at 08:00 with the default lapses at 18:00 whether read or
            // not.
            policy.AbsoluteExpiration = System.DateTime.Now + cacheTime;

            // MemoryCache.Add does not overwrite an existing key, which is why Set removes any
            // present entry first; without that step a second Set would keep the old value.
            Cache.Add(new CacheItem(key.ToString(), data), policy);
        }

        public bool IsInCache(CacheKey key)
        {
            return Cache.Contains(key.ToString());
        }

        /// <summary>
        /// delete from cache foe given key
        /// </summary>
        /// <param name="key">CacheKey</param>
        /// <returns>
        /// if any doesn't exist against given key then it returns false
        /// if any exist and it has been deleted from cache then it returns true
        /// </returns>
        public bool Remove(CacheKey key)
        {
            object result = Cache.Remove(key.ToString());
            if (result == null)
                return false;
            return true;
        }

        /// <summary>
        /// To clear cache from memory
        /// </summary>
        public void Clear()
        {
            foreach (KeyValuePair<string, object> item in Cache)
                Cache.Remove(item.Key);
        }

        /// <summary>
        /// Removes the keys of the unique key for the tenant (all tenants for tenant 0).
        /// </summary>
        public void Clear(string cacheUniqueKey, long tenantid)
        {
            string prefix = GetFormattedCacheKey(cacheUniqueKey, tenantid);
            foreach (string key in Cache.Select(item => item.Key).Where(k => k.StartsWith(prefix)).ToList())
                Cache.Remove(key);
        }

        /// <summary>
        /// Removes the keys of the tenant (all keys for tenant 0).
        /// </summary>
        public void Clear(long tenantid)
        {
            string segment = GetFormattedCacheKey(tenantid);
            foreach (string key in Cache.Select(item => item.Key).Where(k => k.Contains(segment)).ToList())
                Cache.Remove(key);
        }

        /// <summary>
        /// Options are ignored; the next Get misses.
        /// </summary>
        public void Refresh(CacheKey key, CacheOptions options) => Remove(key);
        public void RefreshUpdates() { }
    }
}
