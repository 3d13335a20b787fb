namespace Ellano.Core.Helpers
{
    /// <summary>
    /// Identifies a cached value: the kind of value (UniqueKey), the tenant and the item id. Its text
    /// form is "{UniqueKey}_{TenantId}_{Id}", so every key of a unique key and tenant starts with
    /// the prefix BaseCacheHelper formats.
    /// </summary>
    public class CacheKey
    {
        private const char Separator = '_';

        public string Id { get; set; }
        public string UniqueKey { get; set; }
        public long TenantId { get; set; }

        public CacheKey()
        {
        }

        public CacheKey(string uniqueKey, string id, long tenantId)
        {
            UniqueKey = uniqueKey;
            Id = id;
            TenantId = tenantId;
        }

        /// <summary>
        /// Reads the text form back; the id is all that follows the tenant, so it may hold the
        /// separator itself.
        /// </summary>
        public static CacheKey FromString(string key)
        {
            string[] parts = key.Split(Separator, 3);
            return new CacheKey(parts[0], parts.Length > 2 ? parts[2] : string.Empty, parts.Length > 1 ? long.Parse(parts[1]) : 0);
        }

        public override string ToString()
        {
            return UniqueKey + Separator + TenantId + Separator + Id;
        }
    }
}
