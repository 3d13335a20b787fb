/*
 * Checks the two cache helpers behind ICacheHelper. In the first test a memory cache keeps a key
 * set without a lifetime, drops a key whose lifetime has passed, and removes a key only while it
 * is present. In the second, a hybrid cache is built after named memory and MongoDB helpers are
 * registered; once the memory copy is removed, it still reads the value back, and memory is
 * expected to hold the value again.
 */
using Ellano.Core.Helpers;
using Ellano.Dependency;
using Xunit;

namespace Ellano.Tests.Core
{
    public class CacheTests
    {
        [Fact]
        public void MemoryCacheStoresExpiresAndRemovesAKey()
        {
            ICacheHelper cache = new MemCacheHelper();
            // A fresh GUID in each key keeps this run from meeting values from other tests that
            // share the "UserSessions" keys.
            var kept = new CacheKey("UserSessions", Guid.NewGuid().ToString(), 7);
            var lapsing = new CacheKey("UserSessions", Guid.NewGuid().ToString(), 7);

            cache.Set(kept, "identity");
            cache.Set(lapsing, "identity", TimeSpan.FromMilliseconds(200));
            Assert.Equal("identity", cache.Get<string>(kept));
            // One second is well past the 200 ms given to lapsing, while kept was set with no
            // lifetime.
            Thread.Sleep(1000);

            Assert.False(cache.IsInCache(lapsing));
            // Remove gives true only while the key is present, so the second Remove of the same
            // key gives false.
            Assert.True(cache.Remove(kept));
            Assert.Null(cache.Get<string>(kept));
            Assert.False(cache.Remove(kept));
        }

        [Fact]
        public void HybridCacheReadsBackFromMongoDbWhenMemoryMisses()
        {
            FileHelperTests.AddSettings(new Dictionary<string, string> { ["ConnectionStrings:mongo_cache"] = "mongodb://127.0.0.1:27017", ["AppSettings:AppCode"] = "ellanotest" });
            // These names must be registered before the hybrid helper is made, because the test
            // relies on it reaching the memory and MongoDB helpers through them.
            DependencyConfig.GetContainer().RegisterType<ICacheHelper, MemCacheHelper>("MemCacheHelper");
            DependencyConfig.GetContainer().RegisterType<ICacheHelper, MongoDbCacheHelper>("MongoDbCacheHelper");
            ICacheHelper hybrid = new HybridCacheHelper();
            ICacheHelper memory = new MemCacheHelper();
            var key = new CacheKey("UserSessions", Guid.NewGuid().ToString(), 9);

            hybrid.Set(key, "identity");
            // This is a second MemCacheHelper instance, so the assertion on the last line holds
            // only if the memory helpers share one store; after this the value is left only in
            // MongoDB.
            memory.Remove(key);

            Assert.Equal("identity", hybrid.Get<string>(key));
            Assert.Equal("identity", memory.Get<string>(key));
        }
    }
}
