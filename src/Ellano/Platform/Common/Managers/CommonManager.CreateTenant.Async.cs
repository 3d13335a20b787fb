/*
 * Creates a tenant by running a stored procedure inside a request transaction, then reads back an
 * error table to decide between commit and rollback. A start log record is saved first, and its
 * returned id is kept on a shared expando so the finally block can update that same record with
 * the final status, message and duration. On every path out of the try block, the finally block
 * also sends a notification reminder to the requesting user. SaveTenantCreationLogAsync does both
 * the first insert and the later update, choosing by whether LogId is empty.
 */
namespace Ellano.Platform.Common.Managers
{
    using System;
    using System.Threading.Tasks;
    using Ellano.Core.Helpers;
    using Ellano.Core.Loggers.Enums;
    using Ellano.Data;
    using Ellano.Data.Sql;
    using Ellano.Dependency;
    using Ellano.Platform.Automation.Enums;
    using Ellano.Platform.Common.Entities;
    using Ellano.Platform.Data;
    using Ellano.Platform.Membership;
    using Ellano.Platform.Objects;
    using Ellano.Platform.Reminders.Managers;
    using Ellano.Platform.Reminders.Requests;

    internal partial class CommonManager
    {
        /// <summary>
        /// Reads each setting from the dictionary by exact key, so a missing key throws before any
        /// transaction or log exists; the Convert calls throw on text that is not numeric or
        /// boolean.
        /// </summary>
        public async Task<ActionResponse> CreateTenantAsync(System.Collections.Generic.Dictionary<string, object> providerObject, Request request = null)
        {
            ActionRequest aRequest = ActionRequest.FromRequest(request);
            // Start ticks are taken before the transaction opens, so the reported duration
            // includes transaction setup and the first log save.
            var startTime = DateTime.Now.Ticks;
            long endTime = 0;
            var totalTime = new TimeSpan();
            var reminderManager = DependencyConfig.Resolve<IReminderManager>();

            var providerConfig = providerObject;

            var templatedbid = Convert.ToInt32(providerConfig["templatedbid"].ToString());
            var isemptytenant = providerConfig["isemptytenant"].ToString();
            var newTenant = providerConfig["tenantname"].ToString();
            var newdbname = providerConfig["newdbname"].ToString();
            var email = providerConfig["email"].ToString();
            var password = providerConfig["password"].ToString();
            var installedAppId = Convert.ToInt64(providerConfig["InstalledAppId"].ToString());
            var logMessage = string.Empty;
            // EncryptPassword returns a pair, and only the encrypted password and its security
            // stamp are passed to the procedure.
            var encPass = SecurityProvider.EncryptPassword(password);
            var encryptedPassword = encPass.Item1;
            var securityStamp = encPass.Item2;

            var parameters = new System.Collections.Generic.List<Parameter>();
            parameters.Add(new Parameter("p_templatedbid", templatedbid));
            parameters.Add(new Parameter("p_isemptytenant", Convert.ToBoolean(isemptytenant)));
            parameters.Add(new Parameter("p_tenantname", newTenant));
            parameters.Add(new Parameter("p_newdbname", newdbname));
            parameters.Add(new Parameter("p_email", email));
            parameters.Add(new Parameter("p_password", encryptedPassword));
            parameters.Add(new Parameter("p_securitystamp", securityStamp));

            dynamic logobject = new System.Dynamic.ExpandoObject();
            logobject.TenantName = newTenant;
            // The log works on a copy of the input, so removing "password" leaves the caller's
            // dictionary unchanged; only that exact key is dropped.
            var logRequestObject = new System.Collections.Generic.Dictionary<string, object>(providerObject);
            logRequestObject.Remove("password");
            logobject.RequestObject = JsonHelper.Serialize(logRequestObject).Result;
            LogStatus LogStatusName = LogStatus.Started;

            // Set before the transaction begins and reset only as the last step of the finally
            // block.
            aRequest.IsCommonRequest = true;
            using (RequestTransaction transaction = await aRequest.BeginTransactionAsync(nameof(CreateTenantAsync), "/opt/galmelio/ellano/platform.common/Platform.Common/Managers/CommonManager.TenantCreation.Async.cs", 2045))
            {

                try
                {
                    // An empty LogId makes SaveTenantCreationLogAsync insert a new Started record.
                    // The id it returns is stored back, so the later save updates that record
                    // instead of inserting another.
                    logobject.LogId = string.Empty;
                    var creationLog = await this.SaveTenantCreationLogAsync(aRequest, logobject);
                    logobject.LogId = creationLog.Result;

                    var actionResponse = await _repository.ExecuteProcedureAsync(aRequest, "sp_create_newtenant", parameters);
                    var selectRequest = SelectRequest.FromRequest(aRequest);
                    // Any row in temp_importdata_errorlog counts as failure, and only the first
                    // row's message and table name are reported.
                    var query = (new Select("temp_importdata_errorlog")).Columns("_tablename,_msg");
                    var dt = await GetDataTableAsync(selectRequest, query, query.GetParameters(SqlDialect.Default()));
                    var obj = JsonHelper.ToJson(dt);
                    if (obj.Count > 0)
                    {
                        logMessage = "Error ! : " + obj[0]["_msg"].ToString() + " \n " + obj[0]["_tablename"].ToString();
                        LogStatusName = LogStatus.Error;
                        // Rollback and commit happen only when this call opened the transaction; a
                        // transaction opened further out is left to its own caller.
                        if (transaction.StartedLocal)
                        {
                            await aRequest.RollbackTransactionAsync(nameof(CreateTenantAsync), "/opt/galmelio/ellano/platform.common/Platform.Common/Managers/CommonManager.TenantCreation.Async.cs", 2077);
                        }
                        // Returning here still runs the finally block, so the reminder is sent and
                        // the log is updated to Error before the response leaves.
                        return ActionResponse.CreateErrorResponse("500", logMessage);
                    }
                    else
                    {
                        logMessage = newTenant + " - Tenant Creation completed Successfully";
                        LogStatusName = LogStatus.Completed;
                    }

                    if (transaction.StartedLocal)
                    {
                        await aRequest.CommitTransactionAsync(false, nameof(CreateTenantAsync), "/opt/galmelio/ellano/platform.common/Platform.Common/Managers/CommonManager.TenantCreation.Async.cs", 2071);
                    }
                }
                catch (Exception ex)
                {
                    logMessage = "Error !  :  " + ex.Message;
                    LogStatusName = LogStatus.Error;
                    if (transaction.StartedLocal)
                    {
                        await aRequest.RollbackTransactionAsync(nameof(CreateTenantAsync), "/opt/galmelio/ellano/platform.common/Platform.Common/Managers/CommonManager.TenantCreation.Async.cs", 2077);
                    }
                    // The caller gets the bare exception message, while the log and the reminder
                    // carry it with the "Error !" prefix.
                    return ActionResponse.CreateErrorResponse("500", ex.Message);
                }
                finally
                {
                    // Ticks are 100 ns units, so a gap of 37,500,000,000 ticks is 3,750 seconds
                    // and is formatted below as 01:02:30. The hh field holds only the hours part,
                    // so whole days are not shown.
                    endTime = DateTime.Now.Ticks;
                    totalTime = new TimeSpan(endTime - startTime);
                    // The subject starts as failure and changes only when the status reached
                    // Completed, so the error-table path and the exception path both get the
                    // failure subject.
                    var subject = newTenant + " Tenant Creation Failed !";
                    if (LogStatusName == LogStatus.Completed)
                    {
                        subject = "Tenant Creation process completed";
                        logMessage = logMessage + " - Duration :  " + totalTime.ToString(@"hh\:mm\:ss") + " ";
                    }
                    var redirectOptions = new RedirectOptions()
                    {
                        InstalledAppId = installedAppId                        
                    };

                    // The reminder goes from the requesting user to that same user, and its
                    // redirect options carry the installed app id.
                    var reminder = new Reminder()
                    {
                        FromUserId = request.Identity.UserId,
                        ToUserId = request.Identity.UserId,
                        ReminderStatusId = 1,
                        ReminderTypeId = (int)Ellano.Platform.Reminders.Enums.ReminderType.Notification,
                        UrlType = NotificationType.SubscribedView.ToString(),
                        RedirectOptions = redirectOptions,
                        ReminderDate = DateTime.Now,
                        Subject = subject,
                        Message = logMessage
                    };

                    await reminderManager.SendReminderAsync(aRequest, reminder);

                    // This second save takes the update branch, because LogId now holds the id
                    // returned by the first save.
                    logobject.Status = LogStatusName.ToString();
                    logobject.LogStatusId = (int)LogStatusName;
                    logobject.Message = logMessage;
                    logobject.TotalTime = totalTime.ToString(@"hh\:mm\:ss");
                    await this.SaveTenantCreationLogAsync(aRequest, logobject);
                    aRequest.IsCommonRequest = false;
                }
            }

            // Reached only when neither early return was taken.
            return ActionResponse.CreateSuccessResponse($"{newTenant} Tenant Creation completed successfully");
        }

        /// <summary>
        /// ExpandoObject is an IDictionary&lt;string, object&gt;, so its member names become the
        /// keys read above. The argument order is the reverse of the other overload.
        /// </summary>
        public async Task<ActionResponse> CreateTenantAsync(ActionRequest request, System.Dynamic.ExpandoObject providerObject)
        {
            return await CreateTenantAsync(new System.Collections.Generic.Dictionary<string, object>(providerObject), request);
        }

        /// <summary>
        /// Inserts or updates a TenantCreationLogEntity depending on whether obj carries a LogId.
        /// The insert path sets StartTime and Started status. The update path loads the existing
        /// row by id, sets EndTime, and copies status, message and total time from obj.
        /// </summary>
        public async Task<ActionResponse<string>> SaveTenantCreationLogAsync(ActionRequest request, System.Dynamic.ExpandoObject obj)
        {
            dynamic log = obj;
            var srequest = SelectRequest.FromRequest(request);
            TenantCreationLogEntity entity;
            if (String.IsNullOrEmpty(log.LogId))
            {
                entity = new TenantCreationLogEntity
                {
                    TenantName = log.TenantName,
                    RequestObject = log.RequestObject,
                    StartTime = DateTime.Now,
                    Status = LogStatus.Started.ToString(),
                    LogStatusId = (int)LogStatus.Started,
                    __IsNewEntity = true
                };
            }
            else
            {
                entity = await _nsRepository.GetAsync<TenantCreationLogEntity>(srequest, (string)log.LogId);
                entity.EndTime = DateTime.Now;
                entity.Status = log.Status;
                entity.LogStatusId = log.LogStatusId;
                entity.Message = log.Message;
                entity.TotalTime = log.TotalTime;
            }
            // If the save fails, the repository's code and message are passed on. If it succeeds,
            // the entity's LogId is returned, which CreateTenantAsync keeps for its later update.
            var result = await _nsRepository.SaveAsync(request, entity);
            if (result.Status == ResponseStatus.Error)
                return ActionResponse<string>.CreateErrorResponse(result.Code, result.Message);
            return ActionResponse<string>.CreateSuccessResponse("Success", entity.LogId);
        }
    }
}
