/*
 * Describes one process registered for cache notices: its app code, a status that queries match
 * against 1, and its registration time.
 */
using System;

namespace Ellano.Core.Helpers
{
    public class MongoCacheClient
    {
        public enum Property
        {
            clientcode,
            statusid
        }

        public string clientcode { get; set; }
        public int statusid { get; set; }
        public DateTime registeredon { get; set; }
    }
}
