/*
 * Records database queries as QueryLog entries in the database for tenantid when the query log
 * flag is on. Every failed query is also recorded as an ErrorQueryLog in database 0, whatever the
 * flag says. The two public methods differ only in the severity they pass to _LogAsync.
 */
using System;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Configurations;
using Ellano.Core.Loggers.Enums;
using Ellano.Dependency;

namespace Ellano.Core.Loggers
{
    public class QueryLogger : BaseLogger
    {
        const string configname = "Logging:ActiveLogs:QueryLog";
        private ILogWriter commonWriter;
        /// <summary>
        /// Read once at type initialisation; only the exact text "true" turns query logging on.
        /// </summary>
        private static readonly string queryLogEnabledStr = ConfigurationRegistry.Configuration[configname];
        private static readonly bool queryLogEnabled = queryLogEnabledStr == "true";

        private static System.Collections.Generic.Dictionary<long, bool> queryEnabledTenants = new System.Collections.Generic.Dictionary<long, bool>();

        public QueryLogger()
        {
            commonWriter = DependencyConfig.Resolve<ILogWriter>("common");
        }

        public static bool IsLoggingEnabled()
        {
            return queryLogEnabled;
        }

        public static async Task LogSuccessAsync(string query, object parameters, long tenantid, string transactionid, string message, string pid)
        {
            await _LogAsync(query, parameters, tenantid, transactionid, message, Enums.LogSeverity.Information, pid);
        }

        public static async Task LogFailAsync(string query, object parameters, long tenantid, string transactionid, string message, string pid)
        {
            await _LogAsync(query, parameters, tenantid, transactionid, message, Enums.LogSeverity.Error, pid);
        }

        /// <summary>
        /// The flag gates non-Error entries only. An Error passes this check and always reaches the
        /// error write below.
        /// </summary>
        private static async Task _LogAsync(string query, object parameters, long tenantid, string transactionid, string message, LogSeverity severity, string pid)
        {
            bool isQueryLogEnabled = IsLoggingEnabled();
            if (!isQueryLogEnabled && severity != Enums.LogSeverity.Error)
            {
                return;
            }
            // Message and parameters are cut to 1000 characters and the query to 2000. Parameters
            // are first serialised with System.Text.Json, so new { id = 5 } becomes {"id":5}. The
            // cut applies to that text, so a long value can end partway through the JSON.
            if (message is not null && message.Length > 1000) message = message.Substring(0, 1000);
            if (query is not null && query.Length > 2000) query = query.Substring(0, 2000);
            string parameterString = parameters == null ? "" : JsonSerializer.Serialize(parameters);
            if (parameterString.Length > 1000) parameterString = parameterString.Substring(0, 1000);
            var helper = new MongoDbLogWriter(tenantid);
            var obj = new QueryLog()
            {
                Query = query,
                Parameters = parameterString,
                message = message,
                LogSeverityId = severity,
                TransactionId = transactionid,
                ProcessId = pid,
                LogSeverity = severity.ToString(),
                createddate = DateTime.UtcNow,
                tenantid = tenantid
            };
            obj.tenantid = tenantid;
            // Entries for tenant 0 never go to the per-tenant collection, even when logging is on.
            if (isQueryLogEnabled && tenantid != 0)
            {
                await helper.WriteAsync(obj);
            }
            // Reuses the already truncated values, so both records hold the same text.
            if (severity == Enums.LogSeverity.Error)
            {
                var errorObj = new ErrorQueryLog()
                {
                    Query = query,
                    Parameters = parameterString,
                    message = message,
                    LogSeverityId = severity,
                    TransactionId = transactionid,
                    ProcessId = pid,
                    LogSeverity = severity.ToString(),
                    createddate = DateTime.UtcNow,
                    tenantid = tenantid
                };
                // A fresh writer for database 0. This local is separate from the instance field of
                // the same name, which a static method cannot reach.
                var commonWriter = new MongoDbLogWriter(0);
                await commonWriter.WriteAsync(errorObj);
            }
        }
    }
}
