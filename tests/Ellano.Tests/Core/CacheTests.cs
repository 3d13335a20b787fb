using Ellano.Core.Helpers;
using Xunit;

namespace Ellano.Tests.Core
{
    public class CacheTests
    {
        [Fact]
        public void MemoryCacheStoresExpiresAndRemovesAKey()
        {
            ICacheHelper cache = new MemCacheHelper();
            var kept = new CacheKey("UserSessions", Guid.NewGuid().ToString(), 7);
            var lapsing = new CacheKey("UserSessions", Guid.NewGuid().ToString(), 7);

            cache.Set(kept, "identity");
            cache.Set(lapsing, "identity", TimeSpan.FromMilliseconds(200));
            Assert.Equal("identity", cache.Get<string>(kept));
            Thread.Sleep(1000);

            Assert.False(cache.IsInCache(lapsing));
            Assert.True(cache.Remove(kept));
            Assert.Null(cache.Get<string>(kept));
            Assert.False(cache.Remove(kept));
        }

        [Fact]
        public void MemoryCacheClearsOneTenantOfAUniqueKey()
        {
            ICacheHelper cache = new MemCacheHelper();
            var unique = "Reports" + Guid.NewGuid().ToString("N");
            var tenant5 = new CacheKey(unique, "1", 5);
            var tenant6 = new CacheKey(unique, "1", 6);
            cache.Set(tenant5, 1);
            cache.Set(tenant6, 2);

            cache.Clear(unique, 5);

            Assert.False(cache.IsInCache(tenant5));
            Assert.True(cache.IsInCache(tenant6));
        }

        [Fact]
        public void CacheKeyReadsBackItsText()
        {
            var key = new CacheKey("Forms", "3f2a_b", 12);

            var read = CacheKey.FromString(key.ToString());

            Assert.Equal(("Forms", "3f2a_b", 12L), (read.UniqueKey, read.Id, read.TenantId));
        }
    }
}
