/*
 * Process-wide state held in static fields: a DataApiOptions map keyed by long id, a list of
 * UrlOptions, the string "DataApi" as a cache key, and int and long timing and request counters
 * that start at zero.
 */
using System.Collections.Generic;
using Ellano.Platform.DataSources.Infos;

namespace Ellano.Platform.DataSources.Resources
{
    public static class Variables
    {
        public static Dictionary<long, DataApiOptions> DataApiList = new Dictionary<long, DataApiOptions>();
        public static List<UrlOptions> UrlList = new List<UrlOptions>();
        public static string CacheUniqueKey = "DataApi";
        public static int ApiRetrivalTime = 0;
        public static int MaxApiRetrivalTime = 0;
        public static long PostApiRequestCount = 0;
        public static long GetApiRequestCount = 0;
        
    }
}
