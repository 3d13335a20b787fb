/*
 * Turns a transaction's queued SeriesItems into generated codes and writes them back with one
 * batched SQL update. Commit finds the queue entry under SeriesQueue.LockObject. ProcessAsync asks
 * ISeriesManager for each code, builds one parameterized update per item and removes the entry
 * from the pool. It then runs the batch through ExecuteAsync, inherited from BaseManager_Ext.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Linq;
using System.Text.RegularExpressions;
using Ellano.Platform.Data;
using System.Threading.Tasks;
using Ellano.Platform.Managers;
using Ellano.Security.Principal;
using Ellano.Data;
using Ellano.Dependency;
using Ellano.Core.Helpers;
using Ellano.Platform.Series.Managers;

namespace Ellano.Platform.Series.Providers
{
    public class SeriesQueueProcessor : BaseManager_Ext
    {
        /// <summary>
        /// A name must start with a letter or underscore, followed by letters, digits, underscores,
        /// dots or square brackets, so a name like dbo.[Orders] passes while spaces, quotes or
        /// semicolons fail.
        /// </summary>
        private static readonly Regex IdentifierPattern = new Regex(@"^[A-Za-z_][A-Za-z0-9_\.\[\]]*$");

        /// <summary>
        /// After Database Saved transaction!
        /// </summary>
        /// <param name="TransactionId"></param>
        /// <returns></returns>
        public async Task Commit(string TransactionId)
        {
            SeriesQueueItem seriesQueueItem;
            lock (Providers.SeriesQueue.LockObject)
                seriesQueueItem = Providers.SeriesQueue.seriesPool
                    .FirstOrDefault(w => w.TransactionId == TransactionId);

            if (seriesQueueItem != null)
            {
                await ProcessAsync(seriesQueueItem);
            }
        }

        /// <summary>
        /// Processing transaction!
        /// </summary>
        /// <param name="seriesQueue"></param>
        /// <returns></returns>
        private async Task ProcessAsync(SeriesQueueItem seriesQueue)
        {
			string updateQueries = "";
            var parameters = new List<Ellano.Data.Parameter>();
            int index = 0;
            if (seriesQueue != null)
            {
                ISeriesManager _seriesManger = DependencyConfig.Resolve<ISeriesManager>();


                // A stored AppIdentity is used directly; otherwise IdentityString is deserialized
                // from JSON.
                AppIdentity _identity = seriesQueue.Identity ?? JsonHelper.DeserializeJson<AppIdentity>(seriesQueue.IdentityString);

                ActionRequest arequest = new ActionRequest { Identity = _identity };
                
                foreach (var series in seriesQueue.Series)
                {
                    var seriesinfo = await _seriesManger.ProcessSeriesCodeAsync(arequest, series.SeriesId, series.TransactionDate);
                    if (seriesinfo.Status == ResponseStatus.Ok)
                    {
                        // Table and column names cannot be bound as SQL parameters and are
                        // concatenated into the text, so an item whose names fail the pattern gets
                        // no statement and is only logged.
                        if (IsSafeIdentifier(series.TableName) && IsSafeIdentifier(series.ColumnName))
                        {
                            // index advances only when a statement is appended, so parameter names
                            // stay unique within the batch: the first two accepted items use
                            // @SeriesCode0/@RefId0 and @SeriesCode1/@RefId1.
                            string codeParameter = "SeriesCode" + index;
                            string refParameter = "RefId" + index;
                            index++;
                            updateQueries = updateQueries + "update " + series.TableName + " set " + series.ColumnName + " = @" + codeParameter + " where " + series.ColumnName + " = @" + refParameter + ";";
                            parameters.Add(new Ellano.Data.Parameter(codeParameter, seriesinfo.Result.SeriesCode));
                            parameters.Add(new Ellano.Data.Parameter(refParameter, series.RefId));
                        }
                        else
                        {
                            Debug.WriteLine("invalid update target for  " + seriesQueue.SerieQueueId);
                        }
                    }
                    else
                    {
                        Debug.WriteLine("series generate failed for  " + seriesQueue.SerieQueueId);
                    }


                }

                // The entry leaves the pool before the update runs, so it is gone even if the
                // update fails or no statement was built.
                Providers.SeriesQueue.RemoveFromQueue(seriesQueue);
                await UpdateSeriesCodes(arequest, updateQueries, parameters);
            }
        }

        private static bool IsSafeIdentifier(string name)
        {
            return !string.IsNullOrEmpty(name) && IdentifierPattern.IsMatch(name);
        }

        public async Task UpdateSeriesCodes(Request request, string updateQueries)
        {
            await UpdateSeriesCodes(request, updateQueries, null);
        }

        private async Task UpdateSeriesCodes(Request request, string updateQueries, List<Ellano.Data.Parameter> parameters)
        {
            // An empty batch, as when every item failed or was skipped, makes no database call.
            if (!string.IsNullOrEmpty(updateQueries))
            {
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                await ExecuteAsync(sRequest, updateQueries, parameters);
            }

        }
    }
}
