/*
 * Buffers series-code requests in memory for each transaction until that transaction is committed
 * or aborted. Add groups each SeriesItem under a SeriesQueueItem keyed by transaction id. Abort
 * and RemoveFromQueue drop that entry. Proceed hands the id to a shared SeriesQueueProcessor,
 * which reads the pool under the same LockObject.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Security.Principal;

namespace Ellano.Platform.Series.Providers
{
    /// <summary>
    /// One requested code: SeriesId and TransactionDate select the code to generate, TableName and
    /// ColumnName name the column it is written into, and RefId is the value that column is matched
    /// against in the update.
    /// </summary>
    public class SeriesItem
    {
        public long SeriesId { get; set; }
        public long SeriesFormatId { get; set; }
        public DateTime? TransactionDate { get; set; }
        public string TableName { get; set; }
        public string ColumnName { get; set; }
        public string RefId { get; set; }
    }

    public class SeriesQueueItem
    {
        public string SerieQueueId { get; set; }
        public string TransactionId { get; set; }
        public string IdentityString { get; set; }
        public AppIdentity Identity { get; set; }
        public string ClusterCode { get; set; }
        public int StatusId { get; set; }

        public long TransactionTenantId { get; set; }
        public List<SeriesItem> Series { get; set; }
    }

    /// <summary>
    /// For persisting request in memory
    /// </summary>
    public static class SeriesQueue
    {

        /// <summary>
        /// Shared by every caller and by SeriesQueueProcessor; it holds at most one entry per
        /// TransactionId because Add checks isInQueue under LockObject before adding.
        /// </summary>
        internal static IList<SeriesQueueItem> seriesPool = new List<SeriesQueueItem>();

        private static SeriesQueueProcessor _queueProcessor = new SeriesQueueProcessor();

        internal static readonly object LockObject = new object();

        private static bool isInQueue(string transactionid)
        {
            return seriesPool.Any(x => x.TransactionId == transactionid);
        }

        public static void Add(Platform.Data.Request request, SeriesItem series)
        {
            Add(request.TransactionId.ToString(), request.Identity, series, request.Identity.TenantId, request.Identity.Tenant.ClusterCode);
        }


        private static void Add(string transactionid, AppIdentity identity, SeriesItem series, long tenantid, string clusterCode)
        {
            // The existence check and the append run under one lock, so two concurrent Adds for
            // the same transaction cannot create two entries.
            lock (LockObject)
            {
                if (!isInQueue(transactionid))
                {
                    seriesPool.Add(new SeriesQueueItem()
                    {
                        TransactionId = transactionid,
                        Identity = identity,
                        TransactionTenantId = tenantid,
                        Series = new List<SeriesItem>(),
                        ClusterCode = clusterCode
                    });
                }

                SeriesQueueItem s = seriesPool.FirstOrDefault(x => x.TransactionId == transactionid);
                s.Series.Add(series);
            }
        }

        public static void Abort(Platform.Data.Request request)
        {
            Abort(request.TransactionId.ToString());
        }

        private static void Abort(string transactionid)
        {
            lock (LockObject)
            {
                SeriesQueueItem seriesQueueItem = seriesPool
                    .Where(x => x.TransactionId == transactionid)
                    .FirstOrDefault();
                // If nothing matches, null is passed on and List.Remove finds nothing to remove.
                // RemoveFromQueue takes LockObject again, which works because a C# lock is
                // reentrant for the thread that already holds it.
                RemoveFromQueue(seriesQueueItem);
            }
        }

        public static void RemoveFromQueue(SeriesQueueItem seriesQueueItem)
        {
            lock (LockObject)
            {
                seriesPool.Remove(seriesQueueItem);
            }
        }

        public static async Task Proceed(string transactionid)
        {
            await _queueProcessor.Commit(transactionid);
        }
    }
}
