/*
 * Tracks a transaction's lifetime in one document. The Initiated call inserts it, and any later
 * call updates the document with the same TransactionId. Both calls must use the same tenant id,
 * since each picks its database from it.
 */
using MongoDB.Driver;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Configurations;
using Ellano.Dependency;

namespace Ellano.Core.Loggers
{
    public class TransactionLogger : BaseLogger
    {
        /// <summary>
        /// Static initialisers run in text order, so this name is set before logEnabledStr reads
        /// it. LogAsync itself writes whatever this flag says.
        /// </summary>
        static string configname = "Logging:ActiveLogs:TransactionLog";
        private static readonly string logEnabledStr = ConfigurationRegistry.Configuration[configname];
        private static readonly bool logEnabled = logEnabledStr == "true";

        public static bool IsLoggingEnabled()
        {
            return logEnabled;
        }

        public static async Task LogAsync(string transactionid, TransType transType, string stacktrace, long tenantid, IDictionary<string, object> settings = null)
        {
            if (transType == TransType.Initiated)
            {
                var helper = new MongoDbLogWriter(tenantid);
                // Only the initial stack trace is capped at 2000 characters; UpdateAsync stores
                // its stack trace at full length.
                if (stacktrace is not null && stacktrace.Length > 2000) stacktrace = stacktrace.Substring(0, 2000);
                var transactionObj = new TransactionLog() { TransactionId = transactionid };
                transactionObj.InitiatedDate = DateTime.UtcNow;
                transactionObj.TranType = transType;
                transactionObj.InitStackTrace = stacktrace;
                transactionObj.tenantid = tenantid;
                transactionObj.Settings = settings;
                await helper.WriteAsync(transactionObj);
            }
            else
            {
                await UpdateAsync(transactionid, transType, stacktrace, tenantid);
            }
        }

        private static async Task UpdateAsync(string transactionid, TransType transType, string stacktrace, long tenantid)
        {
            var helper = new MongoDbLogWriter(tenantid);

            // Updates the first match without upsert. A Committed or RollBacked call for an
            // unknown id, or one made against another tenant's database, changes nothing.
            await helper.GetCollection<TransactionLog>().FindOneAndUpdateAsync(
            Builders<TransactionLog>.Filter.Eq("TransactionId", transactionid),
            Builders<TransactionLog>.Update.Set(x => x.DisposedDate, DateTime.UtcNow)
                    .Set(x => x.TranType, transType)
                    .Set(x => x.DisposeStackTrace, stacktrace)
            );
        }
    }
}
