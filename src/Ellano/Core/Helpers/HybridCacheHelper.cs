/*
 * Completes the two-level cache: tenant-scoped clears go to memory and the shared store alike,
 * while a single-key refresh and the polling of queued updates each go to one level only.
 */
using System;

namespace Ellano.Core.Helpers
{
    public partial class HybridCacheHelper : BaseCacheHelper
    {
        void ICacheHelper.Clear(string cacheUniqueKey, long tenantid)
        {
            _memCaheHelper.Clear(cacheUniqueKey, tenantid);
            _sharedCaheHelper.Clear(cacheUniqueKey, tenantid);
        }

        /// <summary>
        /// Memory is cleared before the shared store; tenant 0 empties every tenant at both levels.
        /// </summary>
        void ICacheHelper.Clear(long tenantid)
        {
            _memCaheHelper.Clear(tenantid);
            _sharedCaheHelper.Clear(tenantid);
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
