/*
 * Static state shared across the process: a concurrent map of viewer types by id, a list of report
 * unique ids, timing and count fields starting at 0, and a cache key set to "Reports". None of
 * these fields is readonly.
 */
using System.Collections.Concurrent;
using System.Collections.Generic;
using Ellano.Platform.Analytics.Infos;

namespace Ellano.Platform.Analytics.Resources
{
    public static class Variables
    {
        public static ConcurrentDictionary<long, ViewerType> ViewerTypes = new ConcurrentDictionary<long, ViewerType>();
        public static List<string> ReportUniqueIds = new List<string>();
        public static int ReportRetrivalTime = 0;
        public static int MaxReportRetrivalTime = 0;
        public static long CachedReports = 0;
        public static long ReportRequestCount = 0;
        public static string CacheUniqueKey = "Reports";
    }
}
