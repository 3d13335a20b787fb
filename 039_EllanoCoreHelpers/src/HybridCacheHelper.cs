using System;
using Ellano.Dependency;

namespace Ellano.Core.Helpers
{
    public class HybridCacheHelper : BaseCacheHelper
    {
        public HybridCacheHelper()
        {
            _memCaheHelper = DependencyConfig.Resolve<ICacheHelper>(nameof(MemCacheHelper));
            _sharedCaheHelper = DependencyConfig.Resolve<ICacheHelper>(nameof(MongoDbCacheHelper));
        }

        void ICacheHelper.Clear()
        {
            _memCaheHelper.Clear();

            _sharedCaheHelper.Clear();
        }

        void ICacheHelper.Clear(string cacheUniqueKey, long tenantid)
        {
            _memCaheHelper.Clear(cacheUniqueKey, tenantid);
            _sharedCaheHelper.Clear(cacheUniqueKey, tenantid);
        }

        void ICacheHelper.Clear(long tenantid)
        {
            _memCaheHelper.Clear(tenantid);
            _sharedCaheHelper.Clear(tenantid);
        }

        T ICacheHelper.Get<T>(CacheKey key)
        {
            T item = _memCaheHelper.Get<T>(key);

            if (item == null)
            {
                item = _sharedCaheHelper.Get<T>(key);

                if (item != null)
                {
                    // A shared hit is copied into memory so the next read skips the shared lookup;
                    // a null result is never copied.
                    _memCaheHelper.Set<T>(key, item);
                }
            }

            return item;
        }

        bool ICacheHelper.IsInCache(CacheKey key)
        {
            bool isInCache = _memCaheHelper.IsInCache(key);

            if (!isInCache)
            {
                isInCache = _sharedCaheHelper.IsInCache(key);
            }

            return isInCache;
        }

        bool ICacheHelper.Remove(CacheKey key)
        {
            // Uses non-short-circuit & so the shared level is always removed even when the memory
            // level has no entry; the result is true only if both removals report success.
            return _memCaheHelper.Remove(key) & _sharedCaheHelper.Remove(key);
        }

        void ICacheHelper.Set<T>(CacheKey key, T data)
        {
            // The shared level is written before memory, so a value present in memory was already
            // handed to the shared cache.
            _sharedCaheHelper.Set(key, data);

            _memCaheHelper.Set(key, data);
        }

        void ICacheHelper.Set<T>(CacheKey key, T data, TimeSpan cacheTime)
        {
            // The caller's cacheTime is not passed on; both levels receive TimeSpan.MaxValue.
            _sharedCaheHelper.Set(key, data, TimeSpan.MaxValue);
            _memCaheHelper.Set(key, data, TimeSpan.MaxValue);
        }

        public void Refresh(CacheKey key, CacheOptions options)
        {
            // Only the memory level is refreshed here.
            _memCaheHelper.Refresh(key, options);
        }

        public void RefreshUpdates()
        {
            _sharedCaheHelper.RefreshUpdates();
        }
    }
}
