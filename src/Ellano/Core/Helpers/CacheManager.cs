/*
 * UpdateCacheValue raises one static event with the key and options. Subscribers run synchronously
 * on the caller's thread, and with none subscribed the call does nothing.
 */
namespace Ellano.Core.Helpers
{
    public class CacheManager
    {
        public delegate void OnCacheValueUpdatedHandler(CacheKey key, CacheOptions options);

        public  static event OnCacheValueUpdatedHandler OnCacheValueUpdated;

        public static void  UpdateCacheValue(CacheKey key,CacheOptions options)
        {
          OnCacheValueUpdated?.Invoke(key, options);
        }
    }
   
}
