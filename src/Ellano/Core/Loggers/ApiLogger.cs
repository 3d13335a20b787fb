/*
 * Writes an API call log to the database chosen by the tenant id argument. For errors it also
 * writes a copy as ErrorApiLog through commonLogWriter. The two public methods only set
 * LogSeverityId on the caller's object and hand it to LogAsync, so the passed ApiLog is changed in
 * place: its severity, capped text fields, enum text fields and, after the write, its key. The
 * returned string is the key of the first document, not of the error copy.
 */
using System;
using System.Threading.Tasks;
using Ellano.Core.Loggers.Enums;
using Ellano.Dependency;

namespace Ellano.Core.Loggers
{
    public class ApiLogger : BaseLogger
    {
        public async Task<string> LogSuccessAsync(ApiLog apiLog, long TenantId)
        {
            apiLog.LogSeverityId = Enums.LogSeverity.Information;
            return await LogAsync(apiLog, TenantId);
        }

        public async Task<string> LogErrorAsync(ApiLog apiLog, long TenantId)
        {
            apiLog.LogSeverityId = Enums.LogSeverity.Error;
            return await LogAsync(apiLog, TenantId);
        }

        /// <summary>
        /// Each of seven text fields is cut to its first 1000 characters. Null and shorter values
        /// are left as they are, because a null is read as an empty string of length 0. For
        /// example, a 1500-character Headers keeps characters 0 to 999.
        /// </summary>
        private async Task<string> LogAsync(ApiLog apiLog, long TenantId)
        {
            string subString = apiLog.Headers == null ? "" : apiLog.Headers;
            if (subString.Length > 1000)
            {
                apiLog.Headers = subString.Substring(0, 1000);
            }
            subString = apiLog.ExceptionMessage == null ? "" : apiLog.ExceptionMessage;
            if (subString.Length > 1000)
            {
                apiLog.ExceptionMessage = subString.Substring(0, 1000);
            }
            subString = apiLog.InnerException == null ? "" : apiLog.InnerException;
            if (subString.Length > 1000)
            {
                apiLog.InnerException = subString.Substring(0, 1000);
            }

            subString = apiLog.message == null ? "" : apiLog.message;
            if (subString.Length > 1000)
            {
                apiLog.message = subString.Substring(0, 1000);
            }

            subString = apiLog.Parameters == null ? "" : apiLog.Parameters;
            if (subString.Length > 1000)
            {
                apiLog.Parameters = subString.Substring(0, 1000);
            }

            subString = apiLog.ResponseObject == null ? "" : apiLog.ResponseObject;
            if (subString.Length > 1000)
            {
                apiLog.ResponseObject = subString.Substring(0, 1000);
            }

            subString = apiLog.StackTrace == null ? "" : apiLog.StackTrace;
            if (subString.Length > 1000)
            {
                apiLog.StackTrace = subString.Substring(0, 1000);
            }
            // Stores the enum fields also as names, so LogStatusId Completed gives "Completed".
            // LogSeverity and LogSource are inherited fields filled from their id counterparts.
            apiLog.LogStatus = apiLog.LogStatusId.ToString();
            apiLog.LogSeverity = apiLog.LogSeverityId.ToString();
            apiLog.ApiType = apiLog.ApiTypeId.ToString();
            apiLog.LogSource = apiLog.LogSourceId.ToString();
            // The database comes from the TenantId argument, not from apiLog.tenantid; that field
            // is copied to the error record unchanged.
            var helper = new MongoDbLogWriter(TenantId);
            // This write must come first. When ApiLogId was null it is filled here, and the copy
            // below reads apiLog.ApiLogId to link back to this document.
            var id = await helper.WriteAsync(apiLog);
            if (apiLog.LogSeverityId == Enums.LogSeverity.Error)
            {
                // ErrorApiLogId is left null so WriteAsync gives the copy its own key. The ApiType
                // text is not copied because ErrorApiLog has no such field, and _id is not copied
                // either.
                var elog = new ErrorApiLog
                {
                    ApiLogId = apiLog.ApiLogId,
                    ApiName = apiLog.ApiName,
                    ApiTypeId = apiLog.ApiTypeId,
                    DataApiId = apiLog.DataApiId,
                    DataApiLogUniqueId = apiLog.DataApiLogUniqueId,
                    EnableApiItemLog = apiLog.EnableApiItemLog,
                    ErrorCode = apiLog.ErrorCode,
                    ErrorCount = apiLog.ErrorCount,
                    ExceptionMessage = apiLog.ExceptionMessage,
                    Headers = apiLog.Headers,
                    Identity = apiLog.Identity,
                    IdValue = apiLog.IdValue,
                    InnerException = apiLog.InnerException,
                    IsNew = apiLog.IsNew,
                    IsQueueable = apiLog.IsQueueable,
                    IsRefresh = apiLog.IsRefresh,
                    LogStatus = apiLog.LogStatus,
                    LogStatusId = apiLog.LogStatusId,
                    message = apiLog.message,
                    Parameters = apiLog.Parameters,
                    ParentId = apiLog.ParentId,
                    PkId = apiLog.PkId,
                    PortalId = apiLog.PortalId,
                    RefColumnName1 = apiLog.RefColumnName1,
                    RefColumnName2 = apiLog.RefColumnName2,
                    RefColumnName3 = apiLog.RefColumnName3,
                    RefColumnName4 = apiLog.RefColumnName4,
                    RefColumnValue1 = apiLog.RefColumnValue1,
                    RefColumnValue2 = apiLog.RefColumnValue2,
                    RefColumnValue3 = apiLog.RefColumnValue3,
                    RefColumnValue4 = apiLog.RefColumnValue4,
                    RefGuid = apiLog.RefGuid,
                    RefId = apiLog.RefId,
                    RemotePkId = apiLog.RemotePkId,
                    RequestObject = apiLog.RequestObject,
                    RequestTypeId = apiLog.RequestTypeId,
                    RequestUrl = apiLog.RequestUrl,
                    ResponseObject = apiLog.ResponseObject,
                    SourceName = apiLog.SourceName,
                    StackTrace = apiLog.StackTrace,
                    StatusCode = apiLog.StatusCode,
                    SuccessCount = apiLog.SuccessCount,
                    tenantid = apiLog.tenantid,
                    TenantName = apiLog.TenantName,
                    TotalCount = apiLog.TotalCount,
                    ellanoid = apiLog.ellanoid,
                    LogSeverity = apiLog.LogSeverity,
                    LogSeverityId = apiLog.LogSeverityId,
                    LogSource = apiLog.LogSource,
                    LogSourceId = apiLog.LogSourceId
                };
                // The result of this write is not returned. If it throws, the exception reaches
                // the caller after the first document is already stored.
                await commonLogWriter.WriteAsync(elog);
            }
            return id;
        }
    }
}
