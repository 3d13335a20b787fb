/*
 * Static helpers that mark an AppLog as Information or Error and write it to the database chosen
 * by the entry's own tenantid.
 */
using Ellano.Core.Loggers.Enums;
using System.Threading.Tasks;
using Ellano.Dependency;

namespace Ellano.Core.Loggers
{
    public class AppLogger : BaseLogger
    {
        public static async Task LogSuccessAsync(AppLog appLog)
        {
            appLog.LogSeverityId = Enums.LogSeverity.Information;
            await LogAsync(appLog);
        }

        public static async Task LogErrorAsync(AppLog appLog)
        {
            appLog.LogSeverityId = Enums.LogSeverity.Error;
            await LogAsync(appLog);
        }

        /// <summary>
        /// Unlike ApiLogger, only the LogSeverity text is filled here; all other fields go out as
        /// the caller set them.
        /// </summary>
        private static async Task LogAsync(AppLog appLog)
        {
            var writer = new MongoDbLogWriter(appLog.tenantid);
            appLog.LogSeverity = appLog.LogSeverityId.ToString();
            await writer.WriteAsync(appLog);
        }
    }
}
