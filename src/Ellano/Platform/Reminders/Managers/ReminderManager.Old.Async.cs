using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.Reminder;
using Ellano.Core.Helpers.Reminder.Requests;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Data.Sorting;
using Ellano.Dependency;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Data;
using Ellano.Platform.Reminders.Entities;
using Ellano.Platform.Reminders.Enums;
using Ellano.Platform.Reminders.Infos;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Communications.Enums;
using System.Runtime.CompilerServices;
using Ellano.Platform.Apps.Infos;
using Ellano.Configurations;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Common.Managers;

namespace Ellano.Platform.Reminders.Managers
{
    internal partial class ReminderManager
    {
        #region Reminders Actions
        #region change by reminder id

        /// <summary>
        /// Change the reminderstatus by reminderid
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [ActionMethod(
            ApiName = "change reminder status",
            AppName = "reminders",
            Description = "change reminder status",
            UniqueName = "ellano_reminders_changereminderstatus",
            MethodName = "changereminderstatus",
            ModuleName = "platform",
            PackageName = "ellano",
            ParamName1 = "reminderid",
            ParamName2 = "status")]
        public async Task<ActionResponse> ChangeReminderStatusAsync(ActionRequest request, string ReminderId, RecipientStatus status)
        {
            ActionResponse result = null;

            try
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);

                if (string.IsNullOrEmpty(ReminderId))
                {
                    return ActionResponse.CreateErrorResponse("417", "ReminderId can not be empty !");
                }

                var entity = new ReminderEntity() { ReminderId = ReminderId, ReminderStatusId = (int)status, __IsNewEntity = false };

                entity = await _nsRepository.GetAsync<ReminderEntity>(srequest, ReminderId);

                if (entity != null)
                {
                    entity.ReminderStatusId = (int)status;
                    entity.__IsNewEntity = false;

                    var res = await _nsRepository.SaveAsync(request, entity);
                    if (res.Status == ResponseStatus.Success)
                        result = ActionResponse.CreateSuccessResponse("Updated Successfully");
                    else
                        result = ActionResponse.CreateErrorResponse("417", res.Message);
                }
            }
            catch (Exception)
            {
                result = ActionResponse.CreateErrorResponse("417", "Reminder status update failed!");
            }

            return result;
        }

        #endregion



        #region change by executed action id
        /// <summary>
        /// change reminders by execute action id
        /// </summary>
        /// <param name="request"></param>
        /// <param name="ExecutedActionId"></param>
        /// <returns></returns>
        public async Task<ActionResponse> ChangeReminderStatusAsync(ActionRequest request, string ExecutedActionId)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);

            Exp exp = Exp.Eq(Reminder.Property.ExecutedActionId.ToString(), ExecutedActionId);

            exp = srequest.Filter() == null ? exp : srequest.Filter() & exp;

            srequest.Filter(exp);

            var remindersinfo = await GetListAsync<Reminder>(srequest);

            if (remindersinfo.Result.Count > 0)
            {
                foreach (var reminder in remindersinfo.Result)
                {
                    await ChangeReminderStatusAsync(request, reminder.ReminderId, RecipientStatus.Openned);
                }
            }

            return ActionResponse.CreateSuccessResponse("Updated Successfully");
        }
        #endregion change by execute action id

        #region Get task or reminder count

        /// <summary>
        /// To get reminder cunt by ExecuteActionId
        /// </summary>
        /// <param name="request"></param>
        /// <param name="id"></param>
        /// <param name="TasksOnly"></param>
        /// <returns></returns>
        public async Task<long> GetReminderCountAsync(SelectRequest request, string id, bool TasksOnly)
        {
            long Count = 0;
            try
            {
                Exp filter = Exp.Eq(ExecuteAction.Property.ExecutedActionId.ToString(), id);

                if (TasksOnly)
                    filter &= Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.Reminder);
                else
                    filter &= Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.Notification);

                var info = new Reminder();
                Count = await _nsdbContext.CountAsync(GetConnection(request), info.__TableName, filter);

            }
            catch (Exception)
            {
            }

            return Count;
        }

        #endregion


        #region get by reminder id

        /// <summary>
        /// To Get reminder with ReminderId
        /// </summary>
        /// <param name="request"></param>
        /// <param name="ReminderId"></param>
        /// <returns></returns>
        public async Task<SelectResponse<Reminder>> GetReminderAsync(SelectRequest request, string ReminderId)
        {
            request.Filter(Exp.Eq(Reminder.Property.ReminderId.ToString(), ReminderId));
            SelectResponse<Reminder> info = await GetSingleAsync<Reminder>(request);
            if (info.Result != null)
            {
                if (!string.IsNullOrEmpty(info.Result.RedirectOptions))
                {
                    var roentity = JsonHelper.DeserializeJson<RedirectOptionsEntity>(info.Result.RedirectOptions);
                    info.Result.RedirectOptionsObject = new RedirectOptions()
                    {
                        CreateFormId = roentity.CreateFormId,
                        DashBoardGrpId = roentity.DashBoardGrpId,
                        DashBoardId = roentity.DashBoardId,
                        FormPkId = roentity.FormPkId,
                        InstalledAppId = roentity.InstalledAppId,
                        RefId = roentity.RefId,
                        ReportId = roentity.ReportId

                    };
                }
            }
            return info;
        }
        #endregion

        #region Get reminders by RefGuid

        public async Task<SelectResponse<Reminder>> GetReminderByRefGuidAsync(SelectRequest request, string RefGuid)
        {
            request.Filter(Exp.Eq(Reminder.Property.RefGuid.ToString(), RefGuid));
            return await GetSingleAsync<Reminder>(request);
        }
        #endregion

        #region to get notifications/reminders

        /// <summary>
        /// To Get notifications
        /// </summary>
        /// <param name="request"></param>
        /// <param name="ExecutedActionId"></param>
        /// <param name="IsTask"></param>
        /// <returns></returns>
        [SelectMethod(
           ApiName = "GetReminders",
           AppName = "reminders",
           Description = "to get reminders with type",
           UniqueName = "ellano_reminders_getreminderswithremindertype",
           MethodName = "getreminders",
           ModuleName = "platform",
           PackageName = "ellano",
            ParamName1 = "executedactionid",
           ParamName2 = "istask")]
        public async Task<SelectResponse<List<Reminder>>> GetRemindersAsync(SelectRequest request, string ExecutedActionId, bool IsTask)
        {
            List<Reminder> reminders = new List<Reminder>();
            var _membershipManager = DependencyConfig.Resolve<IMembershipManager>();
            Exp exp = Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.Reminder);
            if (IsTask == false)
                exp = !exp;

            exp &= Exp.Eq(Reminder.Property.ExecutedActionId.ToString(), ExecutedActionId);


            exp = request.Filter() == null ? exp : request.Filter() & exp;
            request.Filter(exp);


            var reminderinfo = await GetListAsync<Reminder>(request);
            if (reminderinfo.Result.Count > 0)
            {
                foreach (var reminder in reminderinfo.Result)
                {
                    Reminder reminder1 = new Reminder();
                    reminder1 = reminder;
                    var user = await _membershipManager.GetUserAsync(request, reminder1.ToUserId);
                    if (user.Result != null)
                    {
                        reminder1.ToUserName = user.Result.UserName;
                    }
                    reminders.Add(reminder1);
                }

            }

            return new SelectResponse<List<Reminder>>() { Result = reminders };

        }
        #endregion

        #region GetUnreadReminders
        /// <summary>
        /// To Get Unread reminders
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<SelectResponse<List<Reminder>>> GetUnreadRemindersAsync(SelectRequest request)
        {
            return await GetUnreadRemindersAsync(request, ReminderType.Notification);
        }


        [SelectMethod(
         ApiName = "unread reminders count",
         AppName = "reminders",
         Description = "unread reminders count",
         UniqueName = "ellano_reminders_unreadreminderscount",
         MethodName = "unreadreminderscount",
         ModuleName = "platform",
         PackageName = "ellano",
         ParamName1 = "remindertype")]
        public async Task<SelectResponse<long>> GetUnreadRemindersCountAsync(SelectRequest request, ReminderType remindertype)
        {
            return await GetUnreadReminderCountAsync(request, remindertype == ReminderType.Reminder);
        }

        /// <summary>
        /// Changes all reminder status as read
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>

        [ActionMethod(
          ApiName = "Mark all as read",
          AppName = "reminders",
          Description = "Mark all notifications as read",
          UniqueName = "ellano_reminders_ChangeAllReminderStatusAsRead",
          MethodName = "ChangeReminderStatusAsRead",
          ModuleName = "platform",
          PackageName = "ellano")]
        public async Task<ActionResponse> ChangeAllReminderStatusAsRead(ActionRequest request)
        {
            try
            {
                ReminderEntity reminderentity = new ReminderEntity();
                Exp exp1 = Exp.Eq(Reminder.Property.ToUserId.ToString(), request.Identity.UserId);
                Exp exp2 = !Exp.Eq(Reminder.Property.ReminderStatusId.ToString(), (int)RecipientStatus.Openned);
                Exp exp3 = Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.Notification);
                Exp exp = exp1 & exp2 & exp3;
                IDictionary<string, object> dict = new Dictionary<string, object>
                {
                    { "ReminderStatusId", (int)RecipientStatus.Openned }
                };
                var res = await _nsRepository.UpdateManyAsync(request, reminderentity.__TableName, exp, dict);
                await Task.Delay(0);
                return new ActionResponse { Status = ResponseStatus.Success, Message = "Status updated successfully" };
            }
            catch (Exception)
            {
                return new ActionResponse { Status = ResponseStatus.Failure, Message = "Status Update failed" };

            }
        }




        /// <summary>
        /// Changes the given reminders status as read
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        [ActionMethod(
         ApiName = "Mark all as read",
         AppName = "reminders",
         Description = "Mark first 20 as read",
         UniqueName = "ellano_reminders_MarkallUnreadreminder",
         MethodName = "MarkallUnreadreminders",
         ModuleName = "platform",
         PackageName = "ellano")]
        public async Task<ActionResponse> MarkallUnreadremindersAsync(ActionRequest request, System.Dynamic.ExpandoObject reminder)
        {
            try
            {
                var json = System.Text.Json.JsonSerializer.Serialize(reminder);
                Reminders.Requests.ReminderData reminders = JsonHelper.DeserializeJson<Reminders.Requests.ReminderData>(json);
                foreach (var reminderid in reminders.Reminders)
                {
                    await ChangeReminderStatusAsync(request, reminderid, RecipientStatus.Openned);
                }
                return new ActionResponse { Status = ResponseStatus.Success, Message = "Status updated successfully" };
            }
            catch (Exception)
            {
                return new ActionResponse { Status = ResponseStatus.Failure, Message = "Status Update failed" };

            }
        }

        #endregion

        #region save reminder
        [ActionMethod(
        ApiName = "save reminder",
        AppName = "reminders",
        Description = "to save reminder",
        UniqueName = "ellano_reminders_savereminder",
        MethodName = "savereminder",
        ModuleName = "platform",
        PackageName = "ellano")]
        private async Task<ActionResponse<Reminder>> SaveReminderAsync(ActionRequest request, Reminders.Requests.Reminder obj)
        {
            ReminderEntity entity = null;
            SelectRequest srequest = new(request.Transaction) { Identity = request.Identity };

            if (!string.IsNullOrEmpty(obj.ReminderId))
            {
                entity = await _nsRepository.GetAsync<ReminderEntity>(srequest, obj.ReminderId);
            }

            if (entity == null)
            {
                entity = new ReminderEntity() { __IsNewEntity = true };

            }
            int Reminderstatus = 8;
            if (obj.ReminderTypeId == (int)ReminderType.Notification || obj.ReminderTypeId == (int)ReminderType.Reminder)
            {
                if (obj.ReminderDate >= DateTime.UtcNow)
                    Reminderstatus = 9;
            }
            else if (obj.ReminderTypeId == (int)ReminderType.RulePorcessConfirmation && obj.ReminderStatusId == 0)
            {
                Reminderstatus = obj.ReminderStatusId;
            }


            var redirectoptionsentity = new RedirectOptionsEntity()
            {
                InstalledAppId = obj.RedirectOptions.InstalledAppId,
                CreateFormId = obj.RedirectOptions.CreateFormId,
                RefId = obj.RedirectOptions.RefId,
                FormPkId = obj.RedirectOptions.FormPkId,
                DashBoardGrpId = obj.RedirectOptions.DashBoardGrpId,
                DashBoardId = obj.RedirectOptions.DashBoardId,
                ReportId = obj.RedirectOptions.ReportId
            };
            entity.Message = obj.Message;
            entity.Subject = obj.Subject;
            entity.FromUserId = obj.FromUserId;
            entity.ToUserId = obj.ToUserId;
            entity.ReminderStatusId = Reminderstatus;
            entity.ReminderTypeId = obj.ReminderTypeId;
            entity.RoleRecipients = obj.RoleRecipients;
            entity.ReminderUrl = obj.ReminderUrl;
            entity.UrlType = obj.UrlType;
            entity.RuleActionId = obj.RuleActionId;
            entity.ExecutedActionId = obj.ExecutedActionId;
            entity.ReminderDate = obj.ReminderDate;
            entity.TaskId = obj.TaskId;
            entity.IconUrl = obj.IconUrl;
            entity.RedirectOptions = JsonHelper.Serialize(redirectoptionsentity).Result;
            if (!string.IsNullOrEmpty(obj.RefGuid))
            {
                entity.RefGuid = obj.RefGuid;
            }
            await _nsRepository.SaveAsync(request, entity);
            var info = await GetReminderAsync(srequest, entity.ReminderId);
            return ActionResponse<Reminder>.CreateSuccessResponse("Reminder saved successfully", info.Result);
        }
        #endregion



        #region send reminder
        [ActionMethod(
        ApiName = "send reminder",
        AppName = "reminders",
        Description = "to send reminder",
        UniqueName = "ellano_reminders_sendreminder",
        MethodName = "sendreminder",
        ModuleName = "platform",
        PackageName = "ellano")]
        public async Task<ActionResponse> SendReminderAsync(ActionRequest Srequest, Reminders.Requests.Reminder ReminderRequest)
        {
            SelectRequest request = new(null) { Identity = Srequest.Identity };
            var _appManager = DependencyConfig.Resolve<IAppManager>();

            long contactid = ReminderRequest.ToUserId;
            if (contactid == 0)
            {
                return ActionResponse.CreateErrorResponse("1", "RecipientId cannot be 0");
            }

            if (ReminderRequest.RedirectOptions == null)
            {
                ReminderRequest.RedirectOptions = new Reminders.Requests.RedirectOptions();
            }
            if (ReminderRequest.RedirectOptions.InstalledAppId != 0)
            {
                var appInfo = await _appManager.GetInstalledAppAsync(request, ReminderRequest.RedirectOptions.InstalledAppId);
                if (appInfo.Result != null)
                {
                    ReminderRequest.IconUrl = appInfo.Result.ImageUrl;
                }
            }
            else
            {
                var installedappinfo = await _appManager.GetInstalledAppAsync(request, "Ellano_Platform_Analytics_Reports_App_Reports");
                if (installedappinfo.Result != null)
                {
                    ReminderRequest.IconUrl = installedappinfo.Result.ImageUrl;
                }
            }


            ActionResponse<Reminder> result = await SaveReminderAsync(Srequest, ReminderRequest);
            Reminder Reminderinfo = result.Result;

            bool IsActionApproved = true;
            if (Reminderinfo != null)
            {
                var rulemanager = DependencyConfig.Resolve<IRuleManager>();
                SelectResponse<RuleAction> ruleaction = await rulemanager.GetRuleActionAsync(request, Reminderinfo.RuleActionId);
                if (ruleaction.Result != null && ruleaction.Result.ExecuteStatusId != 2)
                {
                    IsActionApproved = false;
                }

            }

            // send push to recipient
            long recpid = ReminderRequest.ToUserId;

            var membershipmanager = DependencyConfig.Resolve<IMembershipManager>();
            var commonManager = DependencyConfig.Resolve<ICommonManager>();

            var contactinfo = await membershipmanager.GetUserAsync(request, contactid);

            var regex = new System.Text.RegularExpressions.Regex("<[^>]*>");
            var messagebody = regex.Replace(ReminderRequest.Message, String.Empty);

            if (IsActionApproved)
            {
                if (contactinfo.Result != null)
                {
                    var obj = new ReminderObject() { RefId = Reminderinfo.RedirectOptionsObject.RefId, ReminderType = Reminderinfo.ReminderTypeId, Message = messagebody, Subject = Reminderinfo.Subject, EllanoId = contactinfo.Result.EllanoId, RefGuId = Reminderinfo.RefGuid };
                    ReminderBrocker.QueueNotification(obj);
                }
            }


            List<string> Androidtokens = new();
            List<string> Iostokens = new();

            string isproduction = ConfigurationRegistry.Configuration["Environment"];
            if (!string.IsNullOrEmpty(isproduction) && isproduction.ToLower().Contains("prod"))
            {
                if (contactinfo.Result != null)
                {
                    IEnumerable<UserDevice> devices = await commonManager.GetUserDevicesAsync(request, contactinfo.Result.EllanoId);

                    foreach (var deviceinfo in devices)
                    {
                        if (deviceinfo.DeviceTypeId == 1)
                        {
                            if (!string.IsNullOrEmpty(deviceinfo.Token))
                                Androidtokens.Add(deviceinfo.Token);
                        }
                        else
                        {
                            if (!string.IsNullOrEmpty(deviceinfo.Token))
                                Iostokens.Add(deviceinfo.Token);
                        }
                    }
                }

            }

            if (Androidtokens.Count != 0 && Reminderinfo != null)
            {

                string senderid = "";
                string sendersettingname = TenantSettings.AndroidSenderId;
                var senderinfo = await commonManager.GetTenantSettingAsync(request, sendersettingname, contactinfo.Result.TenantId);
                if (senderinfo != null && senderinfo.Result != null)
                    senderid = senderinfo.Result.SettingValue;


                string settingname = TenantSettings.AndroidFCMServerKey;

                var fcmsettinginfo = await commonManager.GetTenantSettingAsync(request, settingname, contactinfo.Result.TenantId);

                ReminderType ReminderType = (ReminderType)Enum.Parse(typeof(ReminderType), ReminderRequest.ReminderTypeId.ToString());

                ReminderCount reminderCount = new ReminderCount();
                var RemindersCountInfo = await GetUnreadRemindersCountAsync(request, contactid);

                if (RemindersCountInfo.Result != null)
                {
                    reminderCount.NotificationCount = RemindersCountInfo.Result.NotificationCount;
                    reminderCount.TasksCount = RemindersCountInfo.Result.TasksCount;
                    reminderCount.ChatsCount = RemindersCountInfo.Result.ChatsCount;
                }


                AndroidRedirectOptions redirectoptions = new AndroidRedirectOptions
                {
                    InstalledAppId = Reminderinfo.RedirectOptionsObject.InstalledAppId,
                    CreateFormId = Reminderinfo.RedirectOptionsObject.CreateFormId,
                    RefId = Reminderinfo.RedirectOptionsObject.RefId,
                    FormPkId = Reminderinfo.RedirectOptionsObject.FormPkId,
                    DashBoardId = Reminderinfo.RedirectOptionsObject.DashBoardId,
                    DashBoardGrpId = Reminderinfo.RedirectOptionsObject.DashBoardGrpId,
                    ReportId = Reminderinfo.RedirectOptionsObject.ReportId,
                };

                AndroidNotification obj = new AndroidNotification
                {

                    FCMServerKey = fcmsettinginfo.Result.SettingValue,
                    SenderId = senderid,
                    Title = ReminderRequest.Subject,
                    Body = messagebody,
                    URL = ReminderRequest.ReminderUrl,
                    ReceipentTokenlist = Androidtokens.Distinct().ToList(),
                    ReminderId = Reminderinfo.ReminderId,
                    UrlType = ReminderRequest.UrlType,
                    ReminderUrl = ReminderRequest.ReminderUrl,
                    ReminderType = ReminderType.ToString(),
                    IconUrl = ReminderRequest.IconUrl,
                    NotificationCount = reminderCount.NotificationCount,
                    TasksCount = reminderCount.TasksCount,
                    ChatsCount = reminderCount.ChatsCount,
                    BadgeCount = reminderCount.NotificationCount + reminderCount.TasksCount,
                    RedirectOptions = redirectoptions
                };
                if (IsActionApproved)
                {

                    ReminderHelper.SendReminderToAndroid(obj);
                }

            }
            if (Iostokens.Count != 0 && Reminderinfo != null)
            {
                string senderid = "";
                string sendersettingname = TenantSettings.AndroidSenderId;
                var senderinfo = await commonManager.GetTenantSettingAsync(request, sendersettingname, contactinfo.Result.TenantId);
                if (senderinfo != null && senderinfo.Result != null)
                    senderid = senderinfo.Result.SettingValue;

                string settingname = TenantSettings.AndroidFCMServerKey;

                var fcmsettinginfo = await commonManager.GetTenantSettingAsync(request, settingname, contactinfo.Result.TenantId);

                ReminderType ReminderType = (ReminderType)Enum.Parse(typeof(ReminderType), ReminderRequest.ReminderTypeId.ToString());

                ReminderCount reminderCount = new ReminderCount();
                var RemindersCountInfo = await GetUnreadRemindersCountAsync(request, contactid);

                if (RemindersCountInfo.Result != null)
                {
                    reminderCount.NotificationCount = RemindersCountInfo.Result.NotificationCount;
                    reminderCount.TasksCount = RemindersCountInfo.Result.TasksCount;
                    reminderCount.ChatsCount = RemindersCountInfo.Result.ChatsCount;

                }

                AndroidRedirectOptions redirectoptions = new AndroidRedirectOptions
                {
                    InstalledAppId = Reminderinfo.RedirectOptionsObject.InstalledAppId,
                    CreateFormId = Reminderinfo.RedirectOptionsObject.CreateFormId,
                    RefId = Reminderinfo.RedirectOptionsObject.RefId,
                    FormPkId = Reminderinfo.RedirectOptionsObject.FormPkId,
                    DashBoardId = Reminderinfo.RedirectOptionsObject.DashBoardId,
                    DashBoardGrpId = Reminderinfo.RedirectOptionsObject.DashBoardGrpId,
                    ReportId = Reminderinfo.RedirectOptionsObject.ReportId,
                };

                AndroidNotification obj = new AndroidNotification
                {

                    FCMServerKey = fcmsettinginfo.Result.SettingValue,
                    SenderId = senderid,
                    Title = ReminderRequest.Subject,
                    Body = messagebody,
                    URL = ReminderRequest.ReminderUrl,
                    ReceipentTokenlist = Iostokens.Distinct().ToList(),
                    ReminderId = Reminderinfo.ReminderId,
                    UrlType = ReminderRequest.UrlType,
                    ReminderUrl = ReminderRequest.ReminderUrl,
                    ReminderType = ReminderType.ToString(),
                    IconUrl = ReminderRequest.IconUrl,
                    NotificationCount = reminderCount.NotificationCount,
                    TasksCount = reminderCount.TasksCount,
                    ChatsCount = reminderCount.ChatsCount,
                    BadgeCount = reminderCount.NotificationCount + reminderCount.TasksCount,
                    RedirectOptions = redirectoptions
                };
                if (IsActionApproved)
                {

                    ReminderHelper.SendNotificationToIOS(obj);
                }


            }

            return ActionResponse.CreateSuccessResponse("Reminder sent successfully");

        }
        #endregion




        #region To Get Unread Tasks
        /// <summary>
        /// To Get Unread Tasks
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>
        public async Task<SelectResponse<List<Reminder>>> GetUnreadTasksAsync(SelectRequest request)
        {
            return await GetUnreadRemindersAsync(request, ReminderType.Reminder);
        }
        #endregion

        #region GetRunnningTask

        public async Task<SelectResponse<List<Reminder>>> GetRunnningProcessAsync(SelectRequest request)
        {
            return await GetUnreadRemindersAsync(request, ReminderType.RulePorcessConfirmation);

        }
        #endregion

        #region Get Unread Reminders

        [SelectMethod(ApiName = "get unread reminders",
            AppName = "reminders",
            Description = "get unread reminders",
            UniqueName = "ellano_reminders_getunreadreminders",
            MethodName = "getunreadreminders",
            ModuleName = "platform",
            PackageName = "ellano",
            ParamName1 = "ReminderType")]
        public async Task<SelectResponse<List<Reminder>>> GetUnreadRemindersAsync(SelectRequest request, ReminderType remindertype)
        {
            return await _GetUnreadRemindersAsync(request, remindertype, PageSize: 10);
        }
        #endregion

        #region Get Unread Reminders Count Async
        [SelectMethod(ApiName = "get unread reminders count",
            AppName = "reminders",
            Description = "get unread reminders count",
            UniqueName = "ellano_reminders_getunreadreminderscount",
            MethodName = "getunreadreminderscount",
            ModuleName = "platform",
            PackageName = "ellano")]
        public async Task<SelectResponse<ReminderCount>> GetUnreadRemindersCountAsync(SelectRequest request)
        {

            long toUserId = request.Identity.UserId;
            ReminderCount reminderCount = new ReminderCount();

            var TaskRemindersInfo = await GetUnreadReminderCountAsync(request, toUserId, TasksOnly: true);
            reminderCount.TasksCount = TaskRemindersInfo.Result;

            var RemindersInfo = await GetUnreadReminderCountAsync(request, toUserId, TasksOnly: false);
            reminderCount.NotificationCount = RemindersInfo.Result;

            return new SelectResponse<ReminderCount>() { Result = reminderCount };
        }

        public async Task<SelectResponse<ReminderCount>> GetUnreadRemindersCountAsync(SelectRequest request, long touserid)
        {

            long toUserId = touserid;
            ReminderCount reminderCount = new ReminderCount();

            var TaskRemindersInfo = await GetUnreadReminderCountAsync(request, toUserId, TasksOnly: true);
            reminderCount.TasksCount = TaskRemindersInfo.Result;

            var RemindersInfo = await GetUnreadReminderCountAsync(request, toUserId, TasksOnly: false);
            reminderCount.NotificationCount = RemindersInfo.Result;

            return new SelectResponse<ReminderCount>() { Result = reminderCount };

        }
        #endregion

        #region To Get Unread Reminders Async
        [SelectMethod(ApiName = "get unread reminders",
            AppName = "reminders",
            Description = "get unread reminders",
            UniqueName = "ellano_reminders_getunreadreminders",
            MethodName = "getunreadreminders",
            ModuleName = "platform",
            PackageName = "ellano",
            ParamName1 = "ReminderType",
            ParamName2 = "PageSize")]
        public async Task<SelectResponse<List<Reminder>>> GetUnreadRemindersAsync(SelectRequest request, ReminderType remindertype, int PageSize)
        {
            return await _GetUnreadRemindersAsync(request, remindertype, PageSize);
        }
        #endregion

        #region Get User Reminders Async
        [SelectMethod(ApiName = "get unread reminders",
            AppName = "reminders",
            Description = "get user reminders",
            UniqueName = "ellano_reminders_getuserreminders",
            MethodName = "getuserreminders",
            ModuleName = "platform",
            PackageName = "ellano",
            ParamName1 = "remindertype",
            ParamName2 = "pageindex")]
        public async Task<SelectResponse<List<Reminder>>> GetUserRemindersAsync(SelectRequest request, ReminderType remindertype, int pageindex)
        {
            var data = new List<Reminder>();

            Exp exp = Exp.And(Exp.Eq(Reminder.Property.ToUserId.ToString(), request.Identity.UserId), Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)remindertype));
            request.Filter(exp);

            var pageSize = 20;

            request.SortBy(new SortList
            {
                new Sort("createddate", Ellano.Data.Enums.SortOrder.Descending)
            });

            var info = new Reminder();
            GetOptions options = new GetOptions
            {
                TableName = info.__TableName,
                PageIndex = pageindex,
                PageSize = pageSize
            };

       

            var list = await _nsRepository.GetListAsync(request, options);

            if (!string.IsNullOrEmpty(list.Data))
                data = JsonHelper.DeserializeJson<List<Reminder>>(list.Data);

            return new SelectResponse<List<Reminder>>() { Result = data, TotalRecords = list.Count };

        }



        private async Task<SelectResponse<List<Reminder>>> _GetUnreadRemindersAsync(SelectRequest request, ReminderType remindertype, int PageSize)
        {
            long ToUserId = request.Identity.UserId;

            List<Reminder> RemList = new List<Reminder>();

            try
            {
                var filter = Exp.Eq(Reminder.Property.ToUserId.ToString(), ToUserId);

                filter &= !Exp.Eq(Reminder.Property.ReminderStatusId.ToString(), (int)RecipientStatus.Openned);

                //Command Id(Reminder type)
                if (remindertype == ReminderType.Reminder)
                {
                    filter &= Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.Reminder);
                }
                else if (remindertype == ReminderType.Notification)
                {
                    filter &= Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.Notification);
                }
                else if (remindertype == ReminderType.RulePorcessConfirmation)
                {
                    filter &= Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.RulePorcessConfirmation);
                    filter &= Exp.Eq(Reminder.Property.ReminderStatusId.ToString(), (int)RecipientStatus.NotStarted);
                }

                filter = request.Filter() == null ? filter : request.Filter() & filter;
                request.SetPaging(0, PageSize);


                request.Filter(filter);

                var reminders = await GetListAsync<Reminder>(request);

                RemList = reminders.Result;



            }
            catch (Exception)
            {
            }


            return new SelectResponse<List<Reminder>>() { Result = RemList };


        }
        #endregion

        #region Get Unread Reminders Count
        private async Task<SelectResponse<long>> GetUnreadReminderCountAsync(SelectRequest request, bool TasksOnly)
        {
            long ToUserId = request.Identity.UserId;
            long count = 0;
            try
            {
                var filter = Exp.Eq(Reminder.Property.ToUserId.ToString(), ToUserId);
                filter &= !Exp.Eq(Reminder.Property.ReminderStatusId.ToString(), (int)RecipientStatus.Openned);

                if (TasksOnly)
                    filter &= Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.Reminder);
                else
                    filter &= Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.Notification);
                var info = new Reminder();
                filter = request.Filter() == null ? filter : request.Filter() & filter;

                count = await _nsdbContext.CountAsync(GetConnection(request), info.__TableName, filter);


            }
            catch (Exception)
            {
            }

            return new SelectResponse<long>() { Result = count };
        }


        private async Task<SelectResponse<long>> GetUnreadReminderCountAsync(SelectRequest request, long ToUserId, bool TasksOnly)
        {

            long count = 0;
            try
            {
                var filter = Exp.Eq(Reminder.Property.ToUserId.ToString(), ToUserId);
                filter &= !Exp.Eq(Reminder.Property.ReminderStatusId.ToString(), (int)RecipientStatus.Openned);

                if (TasksOnly)
                    filter &= Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.Reminder);
                else
                    filter &= Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.Notification);
                var info = new Reminder();
                filter = request.Filter() == null ? filter : request.Filter() & filter;

                count = await _nsdbContext.CountAsync(GetConnection(request), info.__TableName, filter);


            }
            catch (Exception)
            {
            }

            return new SelectResponse<long>() { Result = count };
        }
        #endregion

        #region RunEllanoTaskAsync

        public async Task RunEllanoTaskAsync<T>(ActionRequest request, string ProcessName, Func<T> function, bool RemindOnCompleted, long InstalledAppId)
        {
            Reminder Process = null;

            Reminders.Requests.RedirectOptions redirectoptions = new()
            {
                InstalledAppId = InstalledAppId
            };

            var remobj = new Reminders.Requests.Reminder
            {
                Message = ProcessName, ReminderTypeId = (int)ReminderType.RulePorcessConfirmation, ToUserId = request.Identity.UserId,
                ReminderStatusId = (int)RecipientStatus.NotStarted,
                RedirectOptions = redirectoptions
            };

            var reminder = await SaveReminderAsync(request, remobj);

            var treminder = Task.Run(function);
            await treminder.ContinueWith(async t =>
            {
                Process = reminder.Result;
                if (Process != null)
                {
                    await ChangeReminderStatusAsync(request, Process.ReminderId, RecipientStatus.Archived);
                }
                if (RemindOnCompleted)
                {
                    var fields = ProcessName + " Completed Successfully";

                    var property = t.Result.GetType().GetProperty("Result");
                    var message = property == null ? fields : property.GetValue(t.Result) != null ? property.GetValue(t.Result).ToString() : fields;

                    remobj = new Reminders.Requests.Reminder
                    {
                        Message = message, Subject = fields + " !",
                        ReminderTypeId = (int)ReminderType.Notification,
                        ToUserId = request.Identity.UserId, ReminderDate = DateTime.UtcNow,
                        UrlType = Automation.Enums.NotificationType.InApp.ToString(), RedirectOptions = redirectoptions
                    };

                    await SaveReminderAsync(request, remobj);
                }

            });

        }

        public async Task RunEllanoTaskAsync<T>(ActionRequest request, string ProcessName, Func<T> function, bool RemindOnCompleted, long InstalledAppId, long PrimaryKeyKId)
        {
            Reminder Process = null;

            Reminders.Requests.RedirectOptions redirectoptions = new()
            {
                InstalledAppId = InstalledAppId,
                RefId = PrimaryKeyKId
            };

            var remobj = new Reminders.Requests.Reminder
            {
                Message = ProcessName,
                ReminderTypeId = (int)ReminderType.RulePorcessConfirmation,
                ToUserId = request.Identity.UserId,
                ReminderStatusId = (int)RecipientStatus.NotStarted,
                RedirectOptions = redirectoptions
            };

            var reminder = await SaveReminderAsync(request, remobj);

            var treminder = Task.Run(function);
            await treminder.ContinueWith(async t =>
            {
                Process = reminder.Result;
                if (Process != null)
                {
                    await ChangeReminderStatusAsync(request, Process.ReminderId, RecipientStatus.Archived);
                }
                if (RemindOnCompleted)
                {
                    var fields = ProcessName + " Completed Successfully ";

                    var property = t.Result.GetType().GetProperty("Result");
                    var message = property == null ? fields : property.GetValue(t.Result) != null && property.GetValue(t.Result).GetType().GetProperty("Message") != null
                                                             ? ((Response)property.GetValue(t.Result)).Message : fields;

                    remobj = new Reminders.Requests.Reminder
                    {
                        Message = message,
                        Subject = fields + " !",
                        ReminderTypeId = (int)ReminderType.Notification,
                        ToUserId = request.Identity.UserId,
                        ReminderDate = DateTime.UtcNow,
                        UrlType = Automation.Enums.NotificationType.Email.ToString(),
                        RedirectOptions = redirectoptions
                    };

                    await SaveReminderAsync(request, remobj);
                }

            });
        }

        #endregion

        #region   Move Data from Pgsql to mongo
        /// <summary>
        /// to move data from pgsql to mongo
        /// </summary>
        /// <param name="request"></param>
        /// <param name="table"></param>
        /// <param name="pkcolumn"></param>
        /// <param name="page"></param>
        /// <param name="size"></param>
        /// <param name="loops"></param>
        /// <returns></returns>
        [SelectMethod(ApiName = "migrate to mongo",
         AppName = "reminders",
         Description = "pgsql to mongo",
         UniqueName = "ellano_reminders_mongomigration",
         MethodName = "migrate",
         ModuleName = "platform",
         PackageName = "ellano",
          ParamName1 = "table",
         ParamName2 = "pkcolumn",
         ParamName3 = "page",
         ParamName4 = "size",
         ParamName5 = "loops")]
        public async Task MigrateTomongoAsync(SelectRequest request, string table, string pkcolumn, int page, int size, int loops)
        {
            var identifier = new System.Text.RegularExpressions.Regex("^[A-Za-z_][A-Za-z0-9_.]*$");
            if (string.IsNullOrEmpty(table) || string.IsNullOrEmpty(pkcolumn) || !identifier.IsMatch(table) || !identifier.IsMatch(pkcolumn))
                return;

            try
            {
                for (int i = 0; i < loops; i++)
                {
                    page++;
                    Select select = new Select().FromQuery("select * from " + table + " order by " + pkcolumn + " desc  limit " + size.ToString() + " offset " + page * size).AllColumns();
                    var dt = await GetDataTableAsync(request, select);
                    List<object> objs = new List<object>
                    {
                        GetConnection(request)
                    };

                    objs.Add(dt);

                    objs.Add(table);
                    _nsdbContext.GetType().GetMethod("SaveDataTableToCollection").Invoke(_nsdbContext, objs.ToArray());
                    select = null;
                    dt = null;
                    objs = null;

                }



            }
            catch (Exception)
            {
                throw;
            }
        }

        /// <summary>
        /// To Get popup reminder
        /// </summary>
        /// <param name="request"></param>
        /// <returns></returns>

        [SelectMethod(ApiName = "get popup reminders",
        AppName = "reminders",
        Description = "get pop reminders",
        UniqueName = "ellano_reminders_getunreadpopupreminders",
        MethodName = "GetPopReminders",
        ModuleName = "platform",
        PackageName = "ellano"
         )]
        public async Task<SelectResponse<List<Reminder>>> GetPopReminders(SelectRequest request)
        {
            long userid = request.Identity.UserId;
            Exp exp1 = Exp.Eq(Reminder.Property.ToUserId.ToString(), userid);
            Exp exp2 = Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.ChatPrivate);
            Exp exp3 = !Exp.Eq(Reminder.Property.ReminderStatusId.ToString(), (int)RecipientStatus.Openned);
            Exp exp = exp1 & exp2 & exp3;
            request.Filter(exp);
            var pInfo = await GetListAsync<Reminder>(request);

            return pInfo;
        }
        #endregion

        public async Task MigrateAsync(SelectRequest request)
        {
            await MigrateTomongoAsync(request, "galmeliopaybacks_coupons_active", "couponid", 1, 1000000, 1);
        }

        #endregion

        #region online users Online Offline by Signalr

        public async Task<ActionResponse<OnlineUser>> SaveOnlineUserAsync(ActionRequest request, Reminders.Requests.OnlineUser obj)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            Exp exp = Exp.Eq(Membership.Infos.User.Property.UserId.ToString(), obj.UserId);

            exp = srequest.Filter() == null ? exp : srequest.Filter() & exp;

            srequest.Filter(exp);

            var userinfo = await GetSingleAsync<Membership.Infos.User>(srequest);

            var UserType = "Employee";

            if (userinfo.Result != null)
            {
                if (userinfo.Result.IsRestrictedUser == true)
                {
                    UserType = "Distributor";
                }
            }
            bool iscommon = request.IsCommonRequest;
            request.IsCommonRequest = true;
            if (request.Identity == null)
            {
                return ActionResponse<OnlineUser>.CreateErrorResponse(ErrorCodes.InvalidToken, Tenants.Localization.AppMessages.InvalidToken);
            }

            SelectRequest selectRequest = new(request.Transaction) { Identity = request.Identity, IsCommonRequest = true };

            using (var requestTrans = await request.BeginTransactionAsync())
            {
                OnlineUserEntity entity;


                if (obj.OnlineUserId == 0)
                {
                    entity = new OnlineUserEntity() { __IsNewEntity = true };
                }
                else
                {

                    entity = await _repository.GetAsync<OnlineUserEntity>(selectRequest, obj.OnlineUserId);

                }

                entity.EllanoId = request.Identity.EllanoId;
                entity.UserId = obj.UserId;
                entity.UserName = obj.UserName;
                entity.UserTenantId = obj.UserTenantId;
                entity.SessionId = obj.SessionId;
                entity.ConnectionId = obj.ConnectionId;
                entity.FromDate = DateTime.UtcNow;
                entity.ToDate = DateTime.UtcNow;
                entity.UserType = UserType;

                var subres = await _repository.SaveAsync(request, entity);
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                request.IsCommonRequest = iscommon;
                return ActionResponse<OnlineUser>.CreateSuccessResponse("Device saved Successfully");
            }
        }


        [SelectMethod(
            ApiName = "Get Online Users",
            AppName = "platform",
            Description = "To Get Online Users",
            UniqueName = "ellano_common_onlineusers",
            MethodName = "getonlineusers",
            ModuleName = "common",
            PackageName = "ellano")]

        public async Task<SelectResponse<List<OnlineUser>>> GetOnlineUsersAsync(SelectRequest request)
        {
            bool iscommon = request.IsCommonRequest;
            request.IsCommonRequest = true;
            Exp exp = Exp.Eq(OnlineUser.Property.UserTenantId.ToString(), request.Identity.TenantId);

            exp = request.Filter() == null ? exp : request.Filter() & exp;

            request.Filter(exp);


            var usersinfo = await GetListAsync<OnlineUser>(request);
            request.IsCommonRequest = iscommon;
            return usersinfo;
        }


        public async Task<SelectResponse<OnlineUser>> GetOnlineUserAsync(SelectRequest request, string connectionId)
        {
            bool iscommon = request.IsCommonRequest;
            request.IsCommonRequest = true;
            Exp exp = Exp.Eq(OnlineUser.Property.ConnectionId.ToString(), connectionId);

            exp = request.Filter() == null ? exp : request.Filter() & exp;

            request.Filter(exp);


            var userinfo = await GetSingleAsync<OnlineUser>(request);
            request.IsCommonRequest = iscommon;
            return userinfo;
        }

        public async Task<ActionResponse<OnlineUser>> DeleteOnlineUserAsync(ActionRequest request, string connectionId)
        {

            bool iscommon = request.IsCommonRequest;
            request.IsCommonRequest = true;
            SelectRequest srequest = SelectRequest.FromRequest(request);
            long OnlineUserId = 0;

            var onlineuserinfo = await GetOnlineUserAsync(srequest, connectionId);



            if (onlineuserinfo.Result != null)
            {
                OnlineUserId = onlineuserinfo.Result.OnlineUserId;
                using (var requestTrans = await request.BeginTransactionAsync())
                {
                    await _repository.DeleteAsync<OnlineUserEntity>(request, OnlineUserId);
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                }
                request.IsCommonRequest = iscommon;
                return ActionResponse<OnlineUser>.CreateSuccessResponse("Online User Deleted successfully");
            }


            return ActionResponse<OnlineUser>.CreateErrorResponse("404", "User Not Found");


        }


        public async Task<ActionResponse> ChangeUserStatusToOfflineAsync(ActionRequest request, string connectionId)
        {
            bool iscommon = request.IsCommonRequest;
            request.IsCommonRequest = true;
            SelectRequest srequest = SelectRequest.FromRequest(request);

            var onlineuserinfo = await GetOnlineUserAsync(srequest, connectionId);

            if (onlineuserinfo.Result != null)
            {
                var OnlineUserId = onlineuserinfo.Result.OnlineUserId;
                using (var requestTrans = await request.BeginTransactionAsync())
                {


                    srequest = SelectRequest.FromRequest(request);
                    var onlineuser = await _repository.GetAsync<OnlineUserEntity>(srequest, OnlineUserId);
                    if (onlineuser != null)
                    {
                        onlineuser.statusid = 2;
                        onlineuser.ToDate = DateTime.UtcNow;
                        await _repository.SaveAsync(request, onlineuser);

                    }

                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                }
                request.IsCommonRequest = iscommon;
                return ActionResponse.CreateSuccessResponse("Online User Deleted successfully");
            }


            return ActionResponse.CreateErrorResponse("404", "User Not Found");


        }



        #endregion

    }
}
