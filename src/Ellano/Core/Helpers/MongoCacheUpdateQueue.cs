/*
 * Describes one reload notice in a client's queue: the cache key to reload, the target client
 * code, a status that is 1 while pending, and its creation time.
 */
using System;

namespace Ellano.Core.Helpers
{
    public class MongoCacheUpdateQueue
    {
        public enum Property
        {
            clientcode,
            statusid,
            cachekey
        }

        public string clientcode { get; set; }
        public string cachekey { get; set; }
        public int statusid { get; set; }
        public DateTime createddate { get; set; }
    }
}
