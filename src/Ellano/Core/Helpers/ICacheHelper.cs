using Ellano.Dependency;

namespace Ellano.Core.Helpers
{
    /// <summary>
    /// Cache store chosen by the CacheProvider setting: memory, MongoDB or hybrid (both).
    /// </summary>
    public interface ICacheHelper : IResolvable
    {
        /// <summary>
        /// Returns default(T) when the key is not cached.
        /// </summary>
        T Get<T>(CacheKey key);

        void Set<T>(CacheKey key, T data);

        void Set<T>(CacheKey key, T data, TimeSpan cacheTime);

        bool IsInCache(CacheKey key);

        bool Remove(CacheKey key);

        void Clear();

        /// <summary>
        /// Removes every key of the unique key for the tenant; tenant 0 removes it for all tenants.
        /// </summary>
        void Clear(string cacheUniqueKey, long tenantid);

        /// <summary>
        /// Removes every key of the tenant; tenant 0 removes all keys.
        /// </summary>
        void Clear(long tenantid);

        /// <summary>
        /// Called when another node changed the value of the key.
        /// </summary>
        void Refresh(CacheKey key, CacheOptions options);

        /// <summary>
        /// Picks up the changes other nodes queued for this one.
        /// </summary>
        void RefreshUpdates();
    }
}
