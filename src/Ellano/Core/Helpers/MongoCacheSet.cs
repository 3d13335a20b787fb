/*
 * Holds one cache entry as stored in MongoDB: the key string, the value serialized as JSON, and
 * UTC creation and last-update times; Property supplies the field names used in query filters.
 */
using System;

namespace Ellano.Core.Helpers
{
    public class MongoCacheSet
    {
        public enum Property
        {
            cachekey,
            cachevalue,
            createddate,
            lastupdateddate,
            expirydate
        }

        public string cachekey { get; set; }
        public string cachevalue { get; set; }
        public DateTime createddate { get; set; }
        public DateTime lastupdateddate { get; set; }
    }
}
