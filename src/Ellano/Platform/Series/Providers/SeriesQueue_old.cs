/*
 * Collects per-transaction series requests in an in-memory pool and turns them into persisted
 * queue records and SQL update statements that write generated series codes. Add groups series
 * under a transaction id, Abort drops the group, and the processor's Commit looks the group up,
 * saves it as a queue entity and builds update statements from codes the series manager generates.
 * A background pass reads pending queue entities (status 1), processes them oldest first, runs
 * each item's statements against its own identity's database and deletes the queue record. A
 * static flag lets one background pass run at a time, and a per-tenant dictionary does the same
 * for tenant-scoped passes.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Configurations;
using Ellano.Platform.Data;
using Ellano.Platform.Lambda;
using Ellano.Platform.Series.Infos;
using Ellano.Platform.Series.Managers;
using Ellano.Security.Principal;

namespace Ellano.Platform.Series.Providers
{
    public static class SeriesQueue_old
    {

        private static SeriesQueueProcessor_old _queueProcessor = new SeriesQueueProcessor_old();

        /// <summary>
        /// Shared pool of in-flight transactions; every read or write of it in this document takes
        /// a lock on the list itself.
        /// </summary>
        internal static IList<SeriesQueueItem> sereiesPool = new List<SeriesQueueItem>();
        internal static IList<SeriesQueueItem> mongoSeriesQueue = new List<SeriesQueueItem>();

        private static bool isInQueue(string transactionid)
        {
            return sereiesPool.Any(x => x.TransactionId == transactionid);
        }

        /// <summary>
        /// Flattens the request into its transaction id, serialized identity, tenant id and cluster
        /// code, so the pooled item can later be turned back into an identity by JSON
        /// deserialization.
        /// </summary>
        public static void Add(Request request, SeriesItem series)
        {
            Add(request.TransactionId.ToString(), request.Identity.ToString(), series, request.Identity.TenantId, request.Identity.Tenant.ClusterCode);
        }
        private static void Add(string transactionid, string identity, SeriesItem series, long tenantid, string clusterCode)
        {

            // Check-then-add and the later lookup run under one lock, so two calls with the same
            // transaction id end up sharing a single pooled item instead of creating two.
            lock (sereiesPool)
            {
            if (!isInQueue(transactionid))
            {
                sereiesPool.Add(
                    new SeriesQueueItem()
                    {
                        TransactionId = transactionid,
                        Identity = identity,
                        TransactionTenantId = tenantid,
                        Series = new List<SeriesItem>() { }
                         ,
                        ClusterCode = clusterCode
                    }); ;
            }
            // Always finds an item here, because one was added just above if none existed; a
            // second Add for the same transaction appends to the same Series list.
            var data = sereiesPool.FirstOrDefault(x => x.TransactionId == transactionid);
            data.Series.Add(series);
            }

        }
        private static async Task<string> Proceed(string transactionid)
        {
            return await _queueProcessor.Commit(transactionid);
        }
        public static void Abort(Request request)
        {
            Abort(request.TransactionId.ToString());
        }
        /// <summary>
        /// An unknown transaction id yields null, and removing null from the list simply returns
        /// false, so aborting twice or aborting an unknown id has no effect.
        /// </summary>
        private static void Abort(string transactionid)
            {
            // RemoveFromQueue takes the same lock again, which is allowed because C# locks are
            // reentrant on the same thread.
            lock (sereiesPool)
            {
            var data = sereiesPool.Where(x => x.TransactionId == transactionid).FirstOrDefault();
            RemoveFromQueue(data);
            }
        }
        public static void RemoveFromQueue(SeriesQueueItem seriesQueueItem)
        {
            lock (sereiesPool)
            {
            sereiesPool.Remove(seriesQueueItem);
            }
        }

        public static void InvokeSeriesProcessingQueue()
        {
            // The returned task is not awaited, so this call starts a pass and returns at once;
            // errors are handled inside InvokeAsync.
            _queueProcessor.InvokeAsync();
        }
        public static void InvokeSeriesProcessingQueue(Data.Request request)
        {
            InvokeSeriesProcessingQueue();
        }
    }


    public class SeriesQueueProcessor_old : Ellano.Platform.Managers.BaseManager_Ext
    {
        private static readonly object _seriesProcessing = new object();
        private static bool _isProcessing = false;

        /// <summary>
        /// Acts as a test-and-set: it returns false and claims the flag when it was free, and
        /// returns true when a pass already holds it.
        /// </summary>
        private bool IsProcessing()
        {
            lock (_seriesProcessing)
            {
                if (_isProcessing == false)
                {
                    _isProcessing = true;
                    return !_isProcessing;
                }
                else
                    return _isProcessing;
            }
        }
        private void ProcessStopped()
        {
            lock (_seriesProcessing)
            {
                _isProcessing = false;
            }
        }
        public async Task InvokeAsync()
        {
            // The flag is static, so the check-and-set under the lock keeps every processor
            // instance to one pass at a time; a second caller returns immediately.
            lock (_seriesProcessing)
            {
                if (_isProcessing)
                    return;
                _isProcessing = true; 
            }
            try
            {
                if (ConfigurationRegistry.IsSeriesQueueEnabled())
                {
                    var pendingItems = await GetPendingQueItemsAsync();
                    // Items are processed one by one in creation order, so codes are generated in
                    // the order the requests were queued.
                    foreach (var item in pendingItems)
                    {
                        try
                        {
                            // The item's statements run on its tenant's database, and the item then
                            // leaves the pending queue, so a later pass does not generate its codes again.
                            var updateQueries = await ProcessAsync(item);
                            var arequest = new ActionRequest() { Identity = System.Text.Json.JsonSerializer.Deserialize<AppIdentity>(item.Identity) };
                            if (!string.IsNullOrEmpty(updateQueries))
                                await ExecuteAsync(SelectRequest.FromRequest(arequest), updateQueries);
                            await RemoveSeriesQueueItemAsync(arequest, item.SerieQueueId);
                        }
                        catch (Exception ex)
                        {
                            Console.WriteLine("Series Error I:" + ex.Message);
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                Console.WriteLine("Series Error O:" + ex.Message);
            }
            finally
            {
                // Releasing the flag in finally means a failure anywhere in the pass still lets
                // the next invocation run.
                lock (_seriesProcessing)
                {
                    _isProcessing = false;
                }
            }
        }
        /// <summary>
        /// Starts saving the item as a new queue record and then builds the update statements for
        /// its series; returns an empty string for a null item.
        /// </summary>
        public async Task<string> Commit(SeriesQueueItem seriesQueueItem)
        {
            var queries = "";
            if (seriesQueueItem != null)
            {
                SaveSeriesQueueItemAsync(seriesQueueItem);
                queries = await ProcessAsync(seriesQueueItem);
            }
            return queries;
        }
        public async Task<string> Commit(string TransactionId)
        {
            string updateQueries = string.Empty;
            SeriesQueueItem seriesQueueItem;
            // Only the lookup is locked; the pooled item stays in the pool after commit.
            lock (SeriesQueue_old.sereiesPool)
                seriesQueueItem = SeriesQueue_old.sereiesPool.Where(w => w.TransactionId == TransactionId).FirstOrDefault();
            if (seriesQueueItem != null)
            {
                updateQueries = await Commit(seriesQueueItem);
            }
            return updateQueries;
        }
        private async Task<List<SeriesQueueItem>> GetPendingQueItemsAsync()
        {
            return await GetPendingQueItemsAsync(0);

        }
        private async Task<List<SeriesQueueItem>> GetPendingQueItemsAsync(long tenantid)
        {

            // A tenant id of 0 means all tenants, filtered by this node's cluster code when one is
            // configured; any other value filters by TransactionTenantId alone.
            var items = tenantid != 0 ? await _getPendingQueItemsAsync(tenantid) : await _getPendingQueItemsAsync();
            // Maps stored entities back to queue items so both the commit path and the background
            // path can use the same ProcessAsync; a null result from the store is passed on as
            // null.
            if (items != null)
                return items.Select(info => new SeriesQueueItem
                {
                    Series = info.Series
                   ,
                    Identity = info.Identity
                   ,
                    SerieQueueId = info.SeriesQueueId
                   ,
                    StatusId = info.statusid
                   ,
                    TransactionId = info.TransactionId,
                    ClusterCode = info.ClusterCode
                })
                .ToList();
            else
                return null;
        }
        private async Task ProcessAsync(List<SeriesQueueItem> seriesQueue)
        {
            if (seriesQueue != null && seriesQueue.Count > 0)
            {
                // Each item is handled on its own: generate codes, run the statements under the
                // item's identity, then delete its queue record, so a failure in one item leaves
                // the others unaffected.
                foreach (var queueItem in seriesQueue)
                {
                    try
                    {
                        var updateQueries = await ProcessAsync(queueItem);
                        var arequest = new ActionRequest() { Identity = System.Text.Json.JsonSerializer.Deserialize<AppIdentity>(queueItem.Identity) };
                        if (!string.IsNullOrEmpty(updateQueries))
                            await ExecuteAsync(SelectRequest.FromRequest(arequest), updateQueries);
                        await RemoveSeriesQueueItemAsync(arequest, queueItem.SerieQueueId);
                    }
                    catch (Exception ex) { }
                }
            }
        }
        private async Task<string> ProcessAsync(SeriesQueueItem seriesQueue)
        {
            string updateQueries = "";
            if (seriesQueue != null)
            {
                ISeriesManager _seriesManger = Dependency.DependencyConfig.Resolve<ISeriesManager>();
                var _identity = (AppIdentity)null;
                var arequest = new ActionRequest() { Identity = _identity };
                var sRequest = SelectRequest.FromRequest(arequest);

                // The identity is rebuilt from the JSON stored with the item, so code generation
                // and the resulting statements run for the tenant that queued the request.
                arequest.Identity = System.Text.Json.JsonSerializer.Deserialize<AppIdentity>(seriesQueue.Identity);
                sRequest.Identity = arequest.Identity;

                foreach (var series in seriesQueue.Series)
                {
                    // A series whose code generation does not return Success adds nothing, so the
                    // result may cover only some of the item's series, or be empty.
                    var seriesinfo = await _seriesManger.GenerateSeriesCodeForQueueAsync(arequest, series.SeriesId, series.TransactionDate);
                    // Example: table orders, column code, RefId tmp1 and generated code INV-1 give
                    // "update orders set code = 'INV-1' where code = 'tmp1';", and statements for
                    // several series are concatenated into one string.
                    if (seriesinfo.Status == Data.ResponseStatus.Success)
                        updateQueries += "update " + series.TableName + " set " + series.ColumnName + " = '" + EscapeSqlLiteral(seriesinfo.Result.SeriesCode) + "' where " + series.ColumnName + " = '" + EscapeSqlLiteral(series.RefId) + "';";
                }
            }
            return updateQueries;
        }
        private static string EscapeSqlLiteral(object value)
        {
            // Doubles each single quote so a value like O'Neil becomes O''Neil inside the quoted
            // literal; a null value gives null, which concatenates as an empty string.
            return value?.ToString()?.Replace("'", "''");
        }
        private async Task RemoveSeriesQueueItemAsync(Request request, string seriesQueueid)
        {
            // Marked as a common request, so the delete runs against the shared queue store rather
            // than the tenant database.
            var arequest = new ActionRequest() { Identity = request.Identity, IsCommonRequest=true };
            await _nsRepository.DeleteAsync<Entities.SeriesQueueEntity>(arequest, seriesQueueid);
        }
        private async Task SaveSeriesQueueItemAsync(SeriesQueueItem seriesQueue)
        {

            var arequest = new ActionRequest() { Identity = new Security.Principal.AppIdentity("",1), IsCommonRequest=true };
            // Copies the item's fields into a new entity flagged as new, so the save inserts a
            // record rather than updating one.
            var queueEntity = new Ellano.Platform.Series.Entities.SeriesQueueEntity
            {
                Series = seriesQueue.Series,
                TransactionId = seriesQueue.TransactionId,
                Identity = seriesQueue.Identity,
                statusid = seriesQueue.StatusId,
                TransactionDate=seriesQueue.TransactionDate,
                TransactionTenantId=seriesQueue.TransactionTenantId,
                ClusterCode=seriesQueue.ClusterCode,
                __IsNewEntity = true
            };
            await _nsRepository.SaveAsync(arequest, queueEntity);
        }
        private async Task<List<Entities.SeriesQueueEntity>> _getPendingQueItemsAsync()
        {
            var srequest = new SelectRequest()
            {
                Identity= new Security.Principal.AppIdentity("",1)
                ,IsCommonRequest = true
            };

            // Status 1 marks a pending record; results are sorted by creation date after loading
            // so older requests are handled first.
            var filter = Ellano.Data.Expressions.Exp.Eq("statusid", 1);
            var clustercode = ConfigurationRegistry.GetClusterCode();
            if (!string.IsNullOrEmpty(clustercode))
            {
                filter &= Ellano.Data.Expressions.Exp.Eq("ClusterCode", clustercode);
            }

            srequest.Filter(filter);
            var result = await _nsRepository.GetListAsync<Entities.SeriesQueueEntity>(srequest);
            return result.OrderBy(x=>x.createddate).ToList();
        }
        private async Task<List<Entities.SeriesQueueEntity>> _getPendingQueItemsAsync(long tenantid)
        {
            var srequest = new SelectRequest()
            {
                Identity= new Security.Principal.AppIdentity("",1)
                ,IsCommonRequest = true
            };
            var exp = Ellano.Data.Expressions.Exp.Eq("statusid", 1) & Ellano.Data.Expressions.Exp.Eq("TransactionTenantId", tenantid);
            srequest.Filter(exp);
            var result= await _nsRepository.GetListAsync<Entities.SeriesQueueEntity>(srequest);
            return result.OrderBy(x=>x.createddate).ToList();
        }

        private object _seriesProcessingForTenant = new object();
        /// <summary>
        /// Maps tenant id to whether a tenant-scoped pass is running for it; a tenant with no entry
        /// counts as idle.
        /// </summary>
        private static Dictionary<long, bool> _executingTenants = new Dictionary<long, bool>();

        /// <summary>
        /// Returns false when it claims the tenant, either by adding a new entry or by flipping a
        /// false entry to true, and returns true when the tenant is already marked as running.
        /// </summary>
        private bool IsTenantExecuting(long tenantid)
        {
            lock (_seriesProcessingForTenant)
            {
                if (!_executingTenants.ContainsKey(tenantid))
                {
                    _executingTenants.Add(tenantid, true);
                    return false;
                }
                else
                {
                    if (_executingTenants[tenantid] == false)
                    {
                        _executingTenants[tenantid] = true;
                        return !_executingTenants[tenantid];
                    }
                    else
                        return _executingTenants[tenantid];
                }
            }
        }
        private void OnExecutionStopped(long tenantid)
        {
            lock (_seriesProcessingForTenant)
            {
                _executingTenants[tenantid] = false;
            }
        }
        /// <summary>
        /// Runs only when the series queue is enabled and no pass for this tenant is marked
        /// running; the finally block clears the tenant's mark even when processing throws.
        /// </summary>
        public async Task InvokeTenantWiseProcessAsync(long tenantid)
        {
            if (ConfigurationRegistry.IsSeriesQueueEnabled())
            {
                if (!IsTenantExecuting(tenantid))
                {
                    try
                    {
                    var pendingItems = await GetPendingQueItemsAsync(tenantid);
                    if (pendingItems != null && pendingItems.Count > 0)
                    {
                        await ProcessAsync(pendingItems);
                        // After a batch is processed it calls itself again for the same tenant,
                        // which passes through the same per-tenant guard before querying for more
                        // pending items.
                        await InvokeTenantWiseProcessAsync(tenantid);
                    }
                    }
                    finally
                    {
                        OnExecutionStopped(tenantid);
                    }
                }

            }

        }
    }
}
