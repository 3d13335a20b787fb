/*
 * Sets an application log entry's status to information or error, then saves it through a DbHelper
 * created for that entry's tenant.
 */
using System;
using System.Threading.Tasks;
using MongoDB.Bson;
using Ellano.Core.Loggers;

namespace Ellano.Helpers.LogHelper.Loggers
{
    public class AppLogger : BaseLogger
    {
        public static async Task LogSuccessAsync(AppLog appLog)
        {
            // The status is written onto the caller's own object before it is saved.
            appLog.statusid = LogStatus.Information;
            await LogAsync(appLog);
        }

        public static async Task LogErrorAsync(AppLog appLog)
        {
            appLog.statusid = LogStatus.Error;
            await LogAsync(appLog);
        }

        private static async Task LogAsync(AppLog appLog)
        {
            // A new helper is made on every save, keyed by the entry's tenantid.
            DbHelper helper = new DbHelper(appLog.tenantid);
            await helper.SaveAsync(appLog);
        }
    }
}
