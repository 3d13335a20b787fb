/*
 * Layers an in-memory cache over a shared cache behind one interface: reads check memory first and
 * copy shared-layer hits into memory, while writes, removals and clears go to both.
 */
using System;
using System.Collections.Generic;
using Ellano.Dependency;

namespace Ellano.Core.Helpers
{
    public partial class HybridCacheHelper : ICacheHelper
    {
        private readonly ICacheHelper _memCaheHelper;
        private readonly ICacheHelper _sharedCaheHelper;


        /// <summary>
        /// Both layers are resolved by name from DependencyConfig once, at construction, and kept
        /// for the instance's lifetime.
        /// </summary>
        public HybridCacheHelper()
        {
            _memCaheHelper = DependencyConfig.Resolve<ICacheHelper>("MemCacheHelper");
            _sharedCaheHelper = DependencyConfig.Resolve<ICacheHelper>("MongoDbCacheHelper");

        }

        void ICacheHelper.Clear()
        {
            _memCaheHelper.Clear();
            _sharedCaheHelper.Clear();
        }

        T ICacheHelper.Get<T>(CacheKey key)
        {
            var result = _memCaheHelper.Get<T>(key);
            // A memory miss shows as null; for a non-nullable value type T this check is always
            // false, so the shared layer is never read.
            if (result == null)
            {
                result = _sharedCaheHelper.Get<T>(key);
                if (result != null)
                {
                    // The copy uses the overload without a cache time, whatever time the shared
                    // entry had.
                    _memCaheHelper.Set(key,result);
                }
            }

            return result;
        }
        bool ICacheHelper.IsInCache(CacheKey key)
        {
            var result = _memCaheHelper.IsInCache(key);
            if (result == false)
                result = _sharedCaheHelper.IsInCache(key);
            return result;

        }


        bool ICacheHelper.Remove(CacheKey key)
        {
            // The single & runs both removals even when the first returns false; the result is
            // true only when both layers report true.
            return _memCaheHelper.Remove(key) & _sharedCaheHelper.Remove(key);
        }

        void ICacheHelper.Set<T>(CacheKey key, T data)
        {
            _sharedCaheHelper.Set(key, data);
            _memCaheHelper.Set(key, data);

        }

        void ICacheHelper.Set<T>(CacheKey key, T data, TimeSpan cacheTime)
        {
            _sharedCaheHelper.Set(key, data, cacheTime);
            _memCaheHelper.Set(key, data, cacheTime);
        }

    }

}
