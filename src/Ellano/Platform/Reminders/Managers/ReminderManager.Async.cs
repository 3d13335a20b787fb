/*
 * Implements the asynchronous reminder operations of ReminderManager: saving reminders, changing
 * their status one at a time or in bulk, listing and counting unread ones, delivering them to the
 * website queue and to mobile push, tracking background work as Process reminders, copying a table
 * into a document collection, and keeping online-user connection rows. Reads and counts are built
 * from Exp filter expressions over Reminder property names, usually ANDed onto the filter already
 * on the caller's request, and the result is set back onto that same request object. Reminder
 * writes go through _nsRepository and online-user writes through _repository, while counts go
 * straight to _nsdbContext against the reminder table name. SendReminderAsync and both task
 * runners go through SaveReminderAsync, which saves and then reloads the reminder through
 * GetReminderAsync, so its redirect options are expanded before delivery reads them.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Dynamic;
using System.Text.RegularExpressions;
using System.Reflection;

using Ellano.Dependency;
using Ellano.Configurations;
using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Managers;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Reminders.Enums;
using Ellano.Platform.Communications.Enums;
using Ellano.Platform.Reminders.Entities;
using Ellano.Platform.Reminders.Infos;
using Ellano.Data.Sql;

using Ellano.Data;
using Ellano.Platform.Tenants.Localization;
using User = Ellano.Platform.Membership.Infos.User;
using AndroidNotification = Ellano.Platform.Reminders.Requests.AndroidNotification;


namespace Ellano.Platform.Reminders.Managers
{
    internal partial class ReminderManager : BaseManager , IReminderManager
    {

        /// <summary>
        /// Sets one reminder's status to the integer value of a RecipientStatus. An empty id
        /// returns error 417 at once. Otherwise the stored row is loaded, its status is overwritten
        /// and the row is saved. A failed save returns 417 with the repository's message, and any
        /// exception becomes a fixed 417 message. If no reminder has that id, result is never
        /// assigned and the method returns null, so callers that read the response must allow for
        /// that.
        /// </summary>
        [ActionMethod(ApiName = "change reminder status", AppName = "reminders", Description = "change reminder status", UniqueName = "ellano_reminders_changereminderstatus", 
                        MethodName = "changereminderstatus", ModuleName = "platform", PackageName = "ellano", ParamName1 = "reminderid", ParamName2 = "status")]
        public async Task<ActionResponse> ChangeReminderStatusAsync(ActionRequest request, string ReminderId, RecipientStatus status)
        {
            ActionResponse result = null;
            try
            {
                // Built from the action request so the lookup runs with the same identity as the
                // save below.
                SelectRequest srequest = SelectRequest.FromRequest(request);

                if (string.IsNullOrEmpty(ReminderId))
                {
                    return ActionResponse.CreateErrorResponse("417", $"ReminderId can not be empty !");
                }
                var entity = new ReminderEntity()
                {
                    ReminderId = ReminderId,
                    ReminderStatusId = (int)status
                };
                entity.__IsNewEntity = false;
                // The lookup is by primary key. Null means no such reminder, and the whole update
                // is then skipped.
                entity = await _nsRepository.GetAsync<ReminderEntity>(srequest, ReminderId);
                if (entity != null)
                {
                    // The enum is stored as its number, so ReminderStatusId holds whatever integer
                    // RecipientStatus assigns to the chosen member.
                    entity.ReminderStatusId = (int)status;
                    // Setting the flag to false marks the loaded row as existing. It is the same
                    // flag SaveReminderAsync sets to true when it creates a fresh entity.
                    entity.__IsNewEntity = false;
                    var res = await _nsRepository.SaveAsync<ReminderEntity>(request, entity);
                    // Only ResponseStatus.Success counts as updated. Any other status passes the
                    // repository message through under code 417.
                    if (res.Status == ResponseStatus.Success)
                        result = ActionResponse.CreateSuccessResponse("Updated Successfully");
                    else
                        result = ActionResponse.CreateErrorResponse("417", res.Message);
                }
            }
            catch (Exception)
            {
                // The exception detail is dropped. Callers see only this fixed text.
                result = ActionResponse.CreateErrorResponse("417", "Reminder status update failed!");
            }

            return result;
        }
        /// <summary>
        /// Marks every reminder linked to an executed action as read. The id condition is ANDed
        /// onto any filter the caller's request already carries, so a caller can narrow the set
        /// further. Each match goes through the single-reminder overload, which absorbs its own
        /// failures. This method reports success whatever those calls return, including when
        /// nothing matched.
        /// </summary>
        public async Task<ActionResponse> ChangeReminderStatusAsync(ActionRequest request, string ExecutedActionId)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);

            var filter = Exp.Eq(Reminder.Property.ExecutedActionId.ToString(), ExecutedActionId);

            // Combining keeps the caller's conditions. With no existing filter, the new condition
            // stands alone.
            filter = (srequest.Filter() != null) ? srequest.Filter() & filter : filter;
            srequest.Filter(filter);

            SelectResponse<List<Reminder>> remindersinfo = await GetListAsync<Reminder>(srequest);
            // An empty result skips the loop and still falls through to the success response.
            if (remindersinfo.Result.Count > 0)
            {
                foreach (var reminder in remindersinfo.Result)
                {
                    // Updates run one after another, each as a separate load-and-save, so n
                    // matches cost n round trips.
                    await ChangeReminderStatusAsync(request, reminder.ReminderId, RecipientStatus.Read);
                }
            }

            return ActionResponse.CreateSuccessResponse("Updated Successfully");
        }

        /// <summary>
        /// Counts reminders for an executed action, limited to one of two reminder type ids chosen
        /// by TasksOnly. The count goes straight to the database context against the reminder table
        /// name rather than through GetListAsync. Any exception is swallowed and 0 is returned, so
        /// 0 can mean either no rows or a failed query.
        /// </summary>
        public async Task<long> GetReminderCountAsync(SelectRequest request, string id, bool TasksOnly)
        {
            var Count = (long)0;
            try
            {
                // The enum member's name becomes the column name, so ExecuteAction's
                // ExecutedActionId names the same column as the Reminder property of that name.
                var filter = Exp.Eq(ExecuteAction.Property.ExecutedActionId.ToString(), id);
                if (TasksOnly)
                    filter = filter & Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), 1);
                else
                    filter = filter & Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), 6);

                // The new Reminder is only used to read __TableName, which names the table to
                // count in.
                var reminder = new Reminder();
                // The caller's own filter is not combined here, so only the conditions built above
                // apply.
                Count = await _nsdbContext.CountAsync(GetConnection(request), reminder.__TableName, filter);
            }catch (Exception)
            {
            }

            return Count;
        }


        /// <summary>
        /// Loads one reminder by id and expands its RedirectOptions JSON column into
        /// RedirectOptionsObject. request.Filter(filter) replaces any filter already on the request
        /// instead of ANDing onto it. When the JSON column is empty, RedirectOptionsObject is left
        /// as GetSingleAsync returned it. SendReminderAsync depends on this expansion, because it
        /// reads RedirectOptionsObject from the reminder that SaveReminderAsync reloads through
        /// this method.
        /// </summary>
        public virtual async Task<SelectResponse<Reminder>> GetReminderAsync(SelectRequest request, string ReminderId)
        {
            var filter = Exp.Eq(Reminder.Property.ReminderId.ToString(), ReminderId);
            request.Filter(filter);
            var info = await GetSingleAsync<Reminder>(request);
            if (info.Result != null)
            {
                if (!string.IsNullOrEmpty(info.Result.RedirectOptions))
                {
                    // The column holds the RedirectOptionsEntity shape that SaveReminderAsync
                    // serializes, so all seven fields round-trip by name.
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

        /// <summary>
        /// Finds a reminder by RefGuid and also replaces the request's filter. SaveReminderAsync
        /// writes RefGuid only when one is supplied, so reminders saved without one are not found
        /// here.
        /// </summary>
        public virtual async Task<SelectResponse<Reminder>> GetReminderByRefGuidAsync(SelectRequest request, string RefGuid)
        {
            var filter = Exp.Eq(Reminder.Property.RefGuid.ToString(), RefGuid);
            request.Filter(filter);
            return await GetSingleAsync<Reminder>(request);
        }

        /// <summary>
        /// Lists reminders for an executed action, split on type id 1. IsTask true keeps only that
        /// type, and false negates the same condition to keep every other type. The caller's filter
        /// is kept and ANDed on. Each result is given its recipient's user name through the
        /// membership manager, with one lookup per reminder. A user that cannot be found leaves
        /// ToUserName unset.
        /// </summary>
        [SelectMethod(ApiName = "GetReminders", AppName = "reminders", Description = "to get reminders with type", UniqueName = "ellano_reminders_getreminderswithremindertype", 
                        MethodName = "getreminders", ModuleName = "platform", PackageName = "ellano", ParamName1 = "executedactionid", ParamName2 = "istask")]
        public async Task<SelectResponse<List<Reminder>>> GetRemindersAsync(SelectRequest request, string ExecutedActionId, bool IsTask)
        {
            var reminders = new List<Reminder>();
            // The membership manager is resolved from the container on each call rather than held
            // in a field.
            var _membershipManager = DependencyConfig.Resolve<IMembershipManager>();

            var filter = Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), 1);
            // Negating the expression turns the condition into "type id is not 1". It does not
            // select some other specific type.
            if (!IsTask)
                filter = !filter;

            filter = filter & Exp.Eq(Reminder.Property.ExecutedActionId.ToString(), ExecutedActionId);
            filter = request.Filter() != null ? request.Filter() & filter : filter;
            request.Filter(filter);
            var reminderinfo = await GetListAsync<Reminder>(request);
            if (reminderinfo.Result.Count > 0)
            {
                foreach (Reminder reminder in reminderinfo.Result)
                {
                    Reminder rem = new Reminder();
                    // rem now refers to the same object as reminder, so the user name is written
                    // onto the instance from the query result.
                    rem = reminder;
                    // Lookups are awaited in sequence. A page of 50 reminders makes 50 user
                    // queries.
                    var user = await _membershipManager.GetUserAsync(request, rem.ToUserId);
                    if (user.Result != null)
                    {
                        rem.ToUserName = user.Result.UserName;
                    }
                    reminders.Add(rem);
                }

            }

            // The response carries only Result. Status and any other fields of reminderinfo are
            // not copied over.
            SelectResponse<List<Reminder>> by = new SelectResponse<List<Reminder>>();
            by.Result = reminders;
            return by;
        }

        /// <summary>
        /// Returns the caller's unread notifications through the public overload, which uses a page
        /// size of 10.
        /// </summary>
        public async Task<SelectResponse<List<Reminder>>> GetUnreadRemindersAsync(SelectRequest request)
        {
            return await GetUnreadRemindersAsync(request, ReminderType.Notification);
        }

        /// <summary>
        /// Unread count for the current user. ReminderType.Task counts tasks. Every other value,
        /// Notification included, goes to the non-task branch of the private overload, which counts
        /// the Notification type only, not PopUpNotification, unlike the overload keyed by user id.
        /// </summary>
        [SelectMethod(ApiName = "unread reminders count", AppName = "reminders", Description = "unread reminders count", UniqueName = "ellano_reminders_unreadreminderscount", 
                        MethodName = "unreadreminderscount", ModuleName = "platform", PackageName = "ellano", ParamName1 = "remindertype")]
        public async Task<SelectResponse<long>> GetUnreadRemindersCountAsync(SelectRequest request, ReminderType remindertype)
        {
            return await GetUnreadReminderCountAsync(request, remindertype == ReminderType.Task);
        }

        /// <summary>
        /// Marks all of the caller's unread Notification reminders as read in one UpdateManyAsync
        /// call, setting ReminderStatusId on every row the filter matches without loading entities.
        /// PopUpNotification and other types are left alone. Any exception returns an error
        /// response. Otherwise success is returned.
        /// </summary>
        [ActionMethod(ApiName = "Mark all as read", AppName = "reminders", Description = "Mark all notifications as read", UniqueName = "ellano_reminders_ChangeAllReminderStatusAsRead", 
                        MethodName = "ChangeReminderStatusAsRead", ModuleName = "platform", PackageName = "ellano")]
        public async Task<ActionResponse> ChangeAllReminderStatusAsRead(ActionRequest request)
        {
            try
            {
                // The entity is created only to supply __TableName for the bulk update.
                var reminderentity = new ReminderEntity();
                // Three conditions apply: the recipient is the caller, the status is not already
                // Read, and the type is Notification. Rows that are already read are left out, so
                // only rows that actually change are touched.
                var filter = Exp.Eq(Reminder.Property.ToUserId.ToString(), request.Identity.UserId) & !Exp.Eq(Reminder.Property.ReminderStatusId.ToString(), (int)ReminderStatus.Read) & Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.Notification);
                IDictionary<string, object> dict = new Dictionary<string, object>();
                // The key is the column to set, and the value is the enum's integer.
                dict.Add("ReminderStatusId", (int)ReminderStatus.Read);

                var res = await _nsRepository.UpdateManyAsync(request, reminderentity.__TableName, filter, dict);

                await Task.Delay(0);
                return new ActionResponse
                {
                    Status = Ellano.Platform.Data.ResponseStatus.Success,
                    Message = "Status updated successfully"
                };
            }
            catch (Exception)
            {
                return new ActionResponse
                {
                    Status = Ellano.Platform.Data.ResponseStatus.Error,
                    Message = "Status Update failed"
                };
            }
        }

        /// <summary>
        /// Marks a client-supplied list of reminder ids as read. The dynamic body is round-tripped
        /// through JSON so it can be bound to the typed ReminderData request. Each id goes through
        /// ChangeReminderStatusAsync, which catches its own exceptions, so one bad id does not stop
        /// the rest. The catch here covers binding failures, such as a body whose Reminders list is
        /// missing.
        /// </summary>
        [ActionMethod(ApiName = "Mark all as read", AppName = "reminders", Description = "Mark first 20 as read", UniqueName = "ellano_reminders_MarkallUnreadreminder",
                        MethodName = "MarkallUnreadreminders", ModuleName = "platform", PackageName = "ellano")]
        public async Task<ActionResponse> MarkallUnreadremindersAsync(ActionRequest request, ExpandoObject reminder)
        {
            try
            {
                // Serializing the ExpandoObject turns its dynamic members into JSON properties,
                // which can then be read into ReminderData.
                var json = JsonSerializer.Serialize(reminder);
                Ellano.Platform.Reminders.Requests.ReminderData reminders = JsonHelper.DeserializeJson<Ellano.Platform.Reminders.Requests.ReminderData>(json);
                foreach (var reminderid in reminders.Reminders)
                {
                    // Ids are processed in order, one load-and-save each. Duplicate ids simply
                    // repeat the same update.
                    await ChangeReminderStatusAsync(request, reminderid, RecipientStatus.Read);
                }
                return new ActionResponse
                {
                    Status = Ellano.Platform.Data.ResponseStatus.Success,
                    Message = "Status updated successfully"
                };
            }
            catch (Exception)
            {
                return new ActionResponse
                {
                    Status = Ellano.Platform.Data.ResponseStatus.Error,
                    Message = "Status Update failed"
                };
            }
        }

        /// <summary>
        /// Creates or updates a reminder from a request object and returns it reloaded. An existing
        /// id loads the row for update. A missing id, or an id with no stored row, produces a new
        /// entity. The status is derived from the type and date, the redirect options are
        /// serialized to JSON, and after the save the reminder is read back through
        /// GetReminderAsync so RedirectOptionsObject is filled. obj.RedirectOptions is dereferenced
        /// without a check, so callers must supply it, as SendReminderAsync and the task runners
        /// do.
        /// </summary>
        [ActionMethod(ApiName = "save reminder", AppName = "reminders", Description = "to save reminder", UniqueName = "ellano_reminders_savereminder", 
                        MethodName = "savereminder", ModuleName = "platform", PackageName = "ellano")]
        private async Task<ActionResponse<Reminder>> SaveReminderAsync(ActionRequest request, Ellano.Platform.Reminders.Requests.Reminder obj)
        {
            ReminderEntity entity = null;

            // The read request shares the action request's transaction and identity, so the reload
            // after the save can see the row just written.
            SelectRequest srequest = new SelectRequest(request.Transaction);
            srequest.Identity = request.Identity;
            if (string.IsNullOrEmpty(obj.ReminderId) == false)
            {
                entity = await _nsRepository.GetAsync<ReminderEntity>(srequest, obj.ReminderId);
            }

            // Covers both an empty ReminderId and an id with no stored row. In both cases a new
            // row is inserted.
            if (entity == null)
            {
                entity = new ReminderEntity();
                entity.__IsNewEntity = true;
            }

            //to update reminder status according to the reminder type
            int Reminderstatus = (int)ReminderStatus.Created;
            // Status rules: a Notification or Task dated now or later becomes Scheduled, and an
            // earlier one stays Created. A Process keeps the caller's status when it is non-zero.
            // Every other type is Created. Example: a Task dated an hour after DateTime.UtcNow
            // saves as Scheduled, and one dated an hour before saves as Created. A Process sent
            // with Runnning keeps Runnning.
            if (obj.ReminderTypeId == ((int)ReminderType.Notification) || obj.ReminderTypeId == ((int)ReminderType.Task))
            {
                // The comparison is against UtcNow, so ReminderDate is expected in UTC. A local
                // time would shift the Scheduled/Created boundary by the zone offset.
                if (obj.ReminderDate >= DateTime.UtcNow)
                    Reminderstatus = (int)ReminderStatus.Scheduled;
            }
            else if (obj.ReminderTypeId == ((int)ReminderType.Process))
            {
                if (obj.ReminderStatusId != 0)
                    Reminderstatus = obj.ReminderStatusId;
            }

            // Copies the seven redirect fields into the shape that is stored as JSON and read back
            // by GetReminderAsync.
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

            // On update every field below is overwritten from obj, so a caller must resend every
            // value it wants to keep. RefGuid is the one field kept when omitted.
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
            // Serialize returns a task here, and .Result blocks until the JSON string is ready.
            entity.RedirectOptions = JsonHelper.Serialize(redirectoptionsentity).Result;
            if (!string.IsNullOrEmpty(obj.RefGuid))
            {
                entity.RefGuid = obj.RefGuid;
            }

            await _nsRepository.SaveAsync<ReminderEntity>(request, entity);

            // The reload uses entity.ReminderId as it stands after SaveAsync, and it goes through
            // GetReminderAsync so the redirect options come back expanded.
            var info = await GetReminderAsync(srequest, entity.ReminderId);
            // Success is reported with whatever the reload returned. If the reload found nothing,
            // Result is null, and SendReminderAsync checks for that before pushing.
            return ActionResponse<Reminder>.CreateSuccessResponse("Reminder saved successfully", info.Result);
        }

        /// <summary>
        /// Sends a reminder end to end. It checks the recipient, picks an icon, saves the reminder,
        /// decides whether delivery is allowed, queues a website notification, and in production
        /// environments pushes to Android and iOS devices. The save always comes first, because
        /// delivery uses the reloaded reminder's id and redirect options. Every channel is skipped
        /// when the reminder's rule action exists and is not Approved, but the reminder stays
        /// saved.
        /// </summary>
        [ActionMethod(ApiName = "send reminder", AppName = "reminders", Description = "to send reminder", UniqueName = "ellano_reminders_sendreminder", 
                        MethodName = "sendreminder", ModuleName = "platform", PackageName = "ellano")]
        public async Task<ActionResponse> SendReminderAsync(ActionRequest Srequest, Ellano.Platform.Reminders.Requests.Reminder ReminderRequest)
        {
            // The new SelectRequest carries only the identity. It does not take the transaction of
            // Srequest.
            SelectRequest request = new SelectRequest();
            request.Identity = Srequest.Identity;

            var _appManager = DependencyConfig.Resolve<IAppManager>();

            var contactid = ReminderRequest.ToUserId;
            // A zero recipient id returns error code "1" before anything is saved or looked up.
            if (contactid == 0)
            {
                return ActionResponse.CreateErrorResponse("1", "RecipientId cannot be 0");
            }

            if (ReminderRequest.RedirectOptions == null)
            {
                // A missing RedirectOptions is replaced with an empty one, so the InstalledAppId
                // read below and the field copies in SaveReminderAsync have an object to work on.
                ReminderRequest.RedirectOptions = new Ellano.Platform.Reminders.Requests.RedirectOptions();
            }

            // The icon comes from the installed app the reminder redirects to. With no app id, the
            // analytics reports app's image is used. If either lookup finds nothing, IconUrl keeps
            // whatever the caller sent.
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
                //setting default analytics icon
                var installedappinfo = await _appManager.GetInstalledAppAsync(request, "Ellano_Platform_Analytics_Reports_App_Reports");
                if (installedappinfo.Result != null)
                {
                    ReminderRequest.IconUrl = installedappinfo.Result.ImageUrl;
                }
            }


            // Saving happens before any delivery. Even when delivery is later suppressed, the
            // reminder exists and appears in the recipient's lists.
            var result = await SaveReminderAsync(Srequest, ReminderRequest);
            var Reminderinfo = result.Result;

            //to check action is Approved if Reminder is rule based
            var IsActionApproved = true;
            // With no saved reminder, IsActionApproved stays true and no rule lookup is made.
            if (Reminderinfo != null)
            {
                IRuleManager rulemanager = DependencyConfig.Resolve<IRuleManager>();
                var ruleaction = await rulemanager.GetRuleActionAsync(request, Reminderinfo.RuleActionId);
                // Only an existing rule action whose ExecuteStatusId is not Approved blocks
                // delivery. A reminder whose rule action lookup returns nothing is treated as
                // approved.
                if (ruleaction.Result != null && !(ruleaction.Result.ExecuteStatusId == (int)ExecuteActionStatus.Approved))
                {
                    IsActionApproved = false;
                }
            }

            var recpid = ReminderRequest.ToUserId;
            var membershipmanager = DependencyConfig.Resolve<IMembershipManager>();
            var commonManager = DependencyConfig.Resolve<ICommonManager>();
            var contactinfo = await membershipmanager.GetUserAsync(request, contactid);
            // Anything between angle brackets is removed, so every channel gets plain text.
            // Example: "<p>Hi <b>there</b></p>" becomes "Hi there". Message must not be null,
            // because Regex.Replace throws on null input.
            Regex regex = new Regex("<[^>]*>");
            string messagebody = regex.Replace(ReminderRequest.Message, string.Empty);
            //Website Notification
            if (IsActionApproved)
            {
                // The website notification is queued only for a recipient found in membership. It
                // identifies the user by EllanoId, not by the numeric user id.
                if (contactinfo.Result != null)
                {
                    var obj = new ReminderObject()
                    {
                        RefId = Reminderinfo.RedirectOptionsObject.RefId,
                        ReminderType = Reminderinfo.ReminderTypeId,
                        Message = messagebody,
                        Subject = Reminderinfo.Subject,
                        EllanoId = contactinfo.Result.EllanoId,
                        RefGuId=Reminderinfo.RefGuid
                    };
                    // Queuing hands the object to ReminderBrocker. Delivery to the browser happens
                    // outside this method.
                    ReminderBrocker.QueueNotification(obj);
                }
            }


            //to fetch mobile token----->android
            List<string> Androidtokens = new List<string>();

            List<string> Iostokens = new List<string>();

            // Device tokens are gathered only when the Environment setting contains "prod" in any
            // letter case, for example "Production" or "PROD". Anywhere else both token lists stay
            // empty and both push blocks below are skipped.
            var isproduction = ConfigurationRegistry.Configuration["Environment"];

            if (!string.IsNullOrEmpty(isproduction) && isproduction.ToLower().Contains("prod"))
            {
                if (contactinfo.Result != null)
                {
                    var devices = await commonManager.GetUserDevicesAsync(request, contactinfo.Result.EllanoId);
                    // Devices of the Android type go to the Android list, and every other device
                    // type goes to the iOS list. Devices without a token are skipped.
                    foreach (UserDevice deviceinfo in devices)
                    {
                        if (deviceinfo.DeviceTypeId == (int)Ellano.Platform.Common.Enums.UserDeviceTypes.Android)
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

            // Tokens exist only when the recipient was found above, so contactinfo.Result is set
            // inside this block. The sender id and FCM key are read from the recipient's tenant
            // settings, not from the caller's.
            if (Androidtokens.Count > 0 && Reminderinfo != null)
            {
                string senderid = "";
                var sendersettingname = TenantSettings.AndroidSenderId;
                var senderinfo = await commonManager.GetTenantSettingAsync(request, sendersettingname, contactinfo.Result.TenantId);
                // senderid stays empty when no setting response comes back.
                if (senderinfo != null)
                    senderid = senderinfo.Result.SettingValue;

                var settingname = TenantSettings.AndroidFCMServerKey;
                var fcmsettinginfo = await commonManager.GetTenantSettingAsync(request, settingname, contactinfo.Result.TenantId);

                // The numeric type id is parsed back into the enum, so the payload carries the
                // member's name rather than its number.
                var ReminderType = (ReminderType)Enum.Parse(typeof(ReminderType), ReminderRequest.ReminderTypeId.ToString());

                var reminderCount = new ReminderCount();
                // Counts are taken after the save, so the new reminder is included when it is
                // unread and of a counted type. That method fills only TasksCount and
                // NotificationCount, so ChatsCount keeps its default.
                var RemindersCountInfo = await GetUnreadRemindersCountAsync(request, contactid);
                if (RemindersCountInfo.Result != null)
                {
                    reminderCount.NotificationCount = RemindersCountInfo.Result.NotificationCount;
                    reminderCount.TasksCount = RemindersCountInfo.Result.TasksCount;
                    reminderCount.ChatsCount = RemindersCountInfo.Result.ChatsCount;
                }

                // The redirect options come from RedirectOptionsObject, which GetReminderAsync
                // expanded during the reload in SaveReminderAsync.
                Ellano.Core.Helpers.Reminder.Requests.AndroidRedirectOptions redirectoptions = new Ellano.Core.Helpers.Reminder.Requests.AndroidRedirectOptions()
                {
                    InstalledAppId = Reminderinfo.RedirectOptionsObject.InstalledAppId,
                    CreateFormId = Reminderinfo.RedirectOptionsObject.CreateFormId,
                    RefId = Reminderinfo.RedirectOptionsObject.RefId,
                    FormPkId = Reminderinfo.RedirectOptionsObject.FormPkId,
                    DashBoardId = Reminderinfo.RedirectOptionsObject.DashBoardId,
                    DashBoardGrpId = Reminderinfo.RedirectOptionsObject.DashBoardGrpId,
                    ReportId = Reminderinfo.RedirectOptionsObject.ReportId
                };

                // BadgeCount adds notifications and tasks only. For example, 4 unread
                // notifications and 2 tasks give a badge of 6, whatever ChatsCount holds. Distinct
                // removes tokens shared by several device records. URL and ReminderUrl both carry
                // ReminderUrl.
                AndroidNotification obj = new AndroidNotification()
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

                // The payload is always built in this block, but it is sent only when the rule
                // check passed.
                if (IsActionApproved)
                {
                    ReminderHelper.SendReminderToAndroid(obj);
                }
            }
        

            //to fetch mobile token-----> IOS
            if (Iostokens.Count > 0 && Reminderinfo != null)
            {
                // The iOS push repeats the Android block step for step, reading the same tenant
                // settings and building the same payload type with the iOS token list. It then
                // sends through SendNotificationToIOS.
                string senderid = "";
                var sendersettingname = TenantSettings.AndroidSenderId;
                var senderinfo = await commonManager.GetTenantSettingAsync(request, sendersettingname, contactinfo.Result.TenantId);
                if (senderinfo != null)
                    senderid = senderinfo.Result.SettingValue;

                var settingname = TenantSettings.AndroidFCMServerKey;
                var fcmsettinginfo = await commonManager.GetTenantSettingAsync(request, settingname, contactinfo.Result.TenantId);

                var ReminderType = (ReminderType)Enum.Parse(typeof(ReminderType), ReminderRequest.ReminderTypeId.ToString());

                var reminderCount = new ReminderCount();
                var RemindersCountInfo = await GetUnreadRemindersCountAsync(request, contactid);
                if (RemindersCountInfo.Result != null)
                {
                    reminderCount.NotificationCount = RemindersCountInfo.Result.NotificationCount;
                    reminderCount.TasksCount = RemindersCountInfo.Result.TasksCount;
                    reminderCount.ChatsCount = RemindersCountInfo.Result.ChatsCount;
                }

                Ellano.Core.Helpers.Reminder.Requests.AndroidRedirectOptions redirectoptions = new Ellano.Core.Helpers.Reminder.Requests.AndroidRedirectOptions()
                {
                    InstalledAppId = Reminderinfo.RedirectOptionsObject.InstalledAppId,
                    CreateFormId = Reminderinfo.RedirectOptionsObject.CreateFormId,
                    RefId = Reminderinfo.RedirectOptionsObject.RefId,
                    FormPkId = Reminderinfo.RedirectOptionsObject.FormPkId,
                    DashBoardId = Reminderinfo.RedirectOptionsObject.DashBoardId,
                    DashBoardGrpId = Reminderinfo.RedirectOptionsObject.DashBoardGrpId,
                    ReportId = Reminderinfo.RedirectOptionsObject.ReportId
                };

                AndroidNotification obj = new AndroidNotification()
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
            
            // Success is returned whenever execution reaches here, including when delivery was
            // suppressed or no devices were found.
            return ActionResponse.CreateSuccessResponse("Reminder sent successfully");
        }

        /// <summary>
        /// Returns the caller's unread tasks through the overload that uses a page size of 10.
        /// </summary>
        public async Task<SelectResponse<List<Reminder>>> GetUnreadTasksAsync(SelectRequest request)
        {
            return await GetUnreadRemindersAsync(request, ReminderType.Task);
        }

        /// <summary>
        /// Returns the caller's Process reminders still in Runnning status, 10 at most.
        /// </summary>
        public async Task<SelectResponse<List<Reminder>>> GetRunnningProcessAsync(SelectRequest request)
        {
            return await GetUnreadRemindersAsync(request, ReminderType.Process);
        }

        /// <summary>
        /// Public entry with a fixed page size of 10. The filter rules are in
        /// _GetUnreadRemindersAsync.
        /// </summary>
        [SelectMethod(ApiName = "get unread reminders", AppName = "reminders", Description = "get unread reminders", UniqueName = "ellano_reminders_getunreadreminders", 
                        MethodName = "getunreadreminders", ModuleName = "platform", PackageName = "ellano", ParamName1 = "ReminderType")]
        public async Task<SelectResponse<List<Reminder>>> GetUnreadRemindersAsync(SelectRequest request, ReminderType remindertype)
        {
            return await _GetUnreadRemindersAsync(request, remindertype, 10);
        }

        /// <summary>
        /// Counts for the calling identity. It gives the same result as the user-id overload called
        /// with the identity's user id.
        /// </summary>
        [SelectMethod(ApiName = "get unread reminders count", AppName = "reminders", Description = "get unread reminders count", UniqueName = "ellano_reminders_getunreadreminderscount", 
                        MethodName = "getunreadreminderscount", ModuleName = "platform", PackageName = "ellano")]
        public async Task<SelectResponse<ReminderCount>> GetUnreadRemindersCountAsync(SelectRequest request)
        {
            long toUserId = request.Identity.UserId;
            var reminderCount = new ReminderCount();

            //Task Reminders Count
            var TaskRemindersInfo = await GetUnreadReminderCountAsync(request, toUserId, true);
            reminderCount.TasksCount = TaskRemindersInfo.Result;

            //Notification Reminders Count
            var RemindersInfo = await GetUnreadReminderCountAsync(request, toUserId, false);
            reminderCount.NotificationCount = RemindersInfo.Result;

            return new SelectResponse<ReminderCount>
            {
                Result = reminderCount
            };
        }

        /// <summary>
        /// Counts for any user id. SendReminderAsync uses it for the recipient's badge. The
        /// non-task count includes PopUpNotification reminders.
        /// </summary>
        public async Task<SelectResponse<ReminderCount>> GetUnreadRemindersCountAsync(SelectRequest request, long touserid)
        {
            var reminderCount = new ReminderCount();

            //Task Reminders Count
            var TaskRemindersInfo = await GetUnreadReminderCountAsync(request, touserid, true);
            reminderCount.TasksCount = TaskRemindersInfo.Result;

            //Notification Reminders Count
            var RemindersInfo = await GetUnreadReminderCountAsync(request, touserid, false);
            reminderCount.NotificationCount = RemindersInfo.Result;

            return new SelectResponse<ReminderCount>
            {
                Result = reminderCount
            };
        }


        /// <summary>
        /// Same rules as the page-size-10 overload, with the caller choosing the page size.
        /// </summary>
        [SelectMethod(ApiName = "get unread reminders", AppName = "reminders", Description = "get unread reminders", UniqueName = "ellano_reminders_getunreadreminderswithpagesize", 
                        MethodName = "getunreadreminders", ModuleName = "platform", PackageName = "ellano", ParamName1 = "ReminderType", ParamName2 = "PageSize")]
        public async Task<SelectResponse<List<Reminder>>> GetUnreadRemindersAsync(SelectRequest request, ReminderType remindertype, int PageSize)
        {
            return await _GetUnreadRemindersAsync(request, remindertype, PageSize);
        }

        /// <summary>
        /// Pages through all of the caller's reminders, read or not, 20 per page, ordered by
        /// CreatedDate. The recipient filter replaces any filter the request carried, so
        /// client-supplied conditions are dropped. Example: pageindex 2 asks SetPaging for index 2
        /// with size 20. How the index maps to rows is SetPaging's rule.
        /// </summary>
        [SelectMethod(ApiName = "get unread reminders", AppName = "reminders", Description = "get user reminders", UniqueName = "ellano_reminders_getuserreminders", 
                        MethodName = "getuserreminders", ModuleName = "platform", PackageName = "ellano", ParamName1 = "pageindex")]
        public async Task<SelectResponse<List<Reminder>>> GetUserRemindersAsync(SelectRequest request, int pageindex)
        {
            var data = new List<Reminder>();

            var filter = Exp.Eq(Reminder.Property.ToUserId.ToString(), request.Identity.UserId);
            request.Filter(filter);
            int pageSize = 20;
            string sortColumn = "CreatedDate";
            request.SetPaging(pageindex, pageSize);
            // The sort column is given by name, so it must match the stored column exactly.
            request.SortBy(new SortList { new Sort(sortColumn) });

            var records = await GetListAsync<Reminder>(request);

            // Only Result is copied into the new response. Anything else returned by GetListAsync
            // is dropped.
            return new SelectResponse<List<Reminder>>
            {
                Result = records.Result
            };
        }


        /// <summary>
        /// Shared builder for unread lists. The recipient must be the caller and the status must
        /// not be Read, plus a type condition. Task matches Task only. Notification matches
        /// Notification or PopUpNotification. Process matches Process in Runnning status. Any other
        /// type adds no type condition. The caller's filter is ANDed on and the first page of
        /// PageSize rows is fetched. Exceptions are swallowed and an empty list is returned.
        /// </summary>
        private async Task<SelectResponse<List<Reminder>>> _GetUnreadRemindersAsync(SelectRequest request, ReminderType remindertype, int PageSize)
        {
            var ToUserId = request.Identity.UserId;

            var RemList = new List<Reminder>();

            try
            {
                var filter = Exp.Eq(Reminder.Property.ToUserId.ToString(), ToUserId);
                filter = filter & !Exp.Eq(Reminder.Property.ReminderStatusId.ToString(), (int)ReminderStatus.Read);
                if (remindertype == ReminderType.Task)
                    filter = filter & Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.Task);
                else if (remindertype == ReminderType.Notification)
                    filter = filter & Exp.Or(Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.Notification), Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.PopUpNotification));
                else if (remindertype == ReminderType.Process)
                {
                    filter = filter & Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.Process);
                    // For processes, "unread" also requires the Runnning status, so a process
                    // leaves this list once its status is changed to any other value.
                    filter = filter & Exp.Eq(Reminder.Property.ReminderStatusId.ToString(), (int)ReminderStatus.Runnning);
                }

                filter = (request.Filter() != null) ? request.Filter() & filter : filter;


                // Paging always starts at index 0, so this path returns only the first page of
                // matches.
                request.SetPaging(0, PageSize);
                request.Filter(filter);

                var reminders = await GetListAsync<Reminder>(request);
                RemList = reminders.Result;

            }
            catch (Exception)
            {
            }
            return new SelectResponse<List<Reminder>>
            {
                Result = RemList
            };

        }

        /// <summary>
        /// Counts for the caller. The non-task branch counts the Notification type only, excluding
        /// PopUpNotification, which is the difference from the user-id overload below. Exceptions
        /// are swallowed and 0 is returned.
        /// </summary>
        private async Task<SelectResponse<long>> GetUnreadReminderCountAsync(SelectRequest request, bool TasksOnly)
        {
            var ToUserId = request.Identity.UserId;

            var count = (long)0;

            try
            {
                var filter = Exp.Eq(Reminder.Property.ToUserId.ToString(), ToUserId);
                filter = filter & !Exp.Eq(Reminder.Property.ReminderStatusId.ToString(), (int)ReminderStatus.Read);
                if (TasksOnly)
                    filter = filter & Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.Task);
                else
                    filter = filter & Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.Notification);

                var reminder = new Reminder();
                // The caller's filter is ANDed on, so a client can narrow the count further.
                filter = (request.Filter() != null) ? request.Filter() & filter : filter;
                count = await _nsdbContext.CountAsync(GetConnection(request), reminder.__TableName, filter);


            }
            catch (Exception)
            {
            }

            return new SelectResponse<long>
            {
                Result = count
            };
        }


        /// <summary>
        /// Counts for an explicit user id. The non-task branch counts both Notification and
        /// PopUpNotification. As in the caller-based overload, a failure is returned as 0.
        /// </summary>
        private async Task<SelectResponse<long>> GetUnreadReminderCountAsync(SelectRequest request, long ToUserId, bool TasksOnly)
        {
            var count = (long)0;
            try
            {
                var filter = Exp.Eq(Reminder.Property.ToUserId.ToString(), ToUserId);
                filter = filter & !Exp.Eq(Reminder.Property.ReminderStatusId.ToString(), (int)ReminderStatus.Read);
                if (TasksOnly)
                    filter = filter & Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.Task);
                else
                    filter = filter & Exp.Or(Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.Notification), Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), (int)ReminderType.PopUpNotification));

                var reminder = new Reminder();
                filter = (request.Filter() != null) ? request.Filter() & filter : filter;
                count = await _nsdbContext.CountAsync(GetConnection(request), reminder.__TableName, filter);
            }
            catch (Exception)
            {
            }

            return new SelectResponse<long>
            {
                Result = count
            };
        }


        /// <summary>
        /// Runs function on the thread pool and tracks it with a Process reminder. A Runnning
        /// Process reminder is saved for the caller first. When function finishes, that reminder's
        /// status is set to Completed and, if RemindOnCompleted is set, a Notification reminder is
        /// saved with a message taken from the result. The continuation is an async lambda, so
        /// ContinueWith yields a Task&lt;Task&gt;. The await here completes once the lambda hands
        /// back its inner task at its first pending await.
        /// </summary>
        public async Task RunEllanoTaskAsync<T>(ActionRequest request, string ProcessName, Func<T> function, bool RemindOnCompleted, long InstalledAppId)
        {
            Reminder Process = null;
            // The Process reminder is saved before function starts, so it appears among running
            // processes while the work runs.
            var reminder = await SaveReminderAsync(request, new Ellano.Platform.Reminders.Requests.Reminder()
            {
                Message = ProcessName,
                ReminderTypeId = (int)ReminderType.Process,
                ToUserId = request.Identity.UserId,
                ReminderStatusId = (int)ReminderStatus.Runnning,
                RedirectOptions = new Ellano.Platform.Reminders.Requests.RedirectOptions()
                {
                    InstalledAppId = InstalledAppId
                }
            });

            await Task.Run(function).ContinueWith(async t =>
            {
                // reminder.Result is the Process reminder reloaded by SaveReminderAsync. When it
                // is null, the status change is skipped.
                Process = reminder.Result;
                if (Process != null)
                {
                    // RecipientStatus.Completed is stored as its integer in the process reminder's
                    // ReminderStatusId.
                    await ChangeReminderStatusAsync(request, Process.ReminderId, RecipientStatus.Completed);
                }
                if (RemindOnCompleted)
                {
                    var Message = ProcessName + " Completed Successfully";
                    // Reflection picks the completion text. If function's return value has a
                    // Result property whose value is not null, that value's ToString becomes the
                    // message. Otherwise the message is ProcessName plus " Completed
                    // Successfully". Example: a Task<int> that produced 42 gives "42". A plain
                    // string, which has no Result property, gives "Import Completed Successfully"
                    // for ProcessName "Import".
                    var taskProperty = t.Result.GetType().GetProperty("Result");
                    var message = taskProperty != null ? (taskProperty.GetValue(t.Result) != null ? taskProperty.GetValue(t.Result).ToString() : Message) : Message;
                    // The Subject always uses the default text with " !" appended, for example
                    // "Import Completed Successfully !". The date is now, so SaveReminderAsync
                    // stores it as Scheduled.
                    var remobj = new Ellano.Platform.Reminders.Requests.Reminder()
                    {
                        Message = message,
                        Subject = Message + " !",
                        ReminderTypeId = (int)ReminderType.Notification,
                        ToUserId = request.Identity.UserId,
                        ReminderDate = DateTime.UtcNow,
                        UrlType = NotificationType.List.ToString(),
                        RedirectOptions =
                    new Ellano.Platform.Reminders.Requests.RedirectOptions()
                    {
                        InstalledAppId = InstalledAppId
                    }
                    };

                    await SaveReminderAsync(request, remobj);
                }
            });

        }

        /// <summary>
        /// Same flow as the other overload, but PrimaryKeyKId is stored as RefId in the redirect
        /// options. Both the Process reminder and the completion notification share that one
        /// options object, and the notification uses UrlType Details instead of List.
        /// </summary>
        public async Task RunEllanoTaskAsync<T>(ActionRequest request, string ProcessName, Func<T> function, bool RemindOnCompleted, long InstalledAppId, long PrimaryKeyKId)
        {
            Reminder Process = null;
            var redirectoptions = new Ellano.Platform.Reminders.Requests.RedirectOptions()
            {
                InstalledAppId = InstalledAppId,
                RefId = PrimaryKeyKId
            };
            var reminder = await SaveReminderAsync(request, new Ellano.Platform.Reminders.Requests.Reminder()
            {
                Message = ProcessName,
                ReminderTypeId = (int)ReminderType.Process,
                ToUserId = request.Identity.UserId,
                ReminderStatusId = (int)ReminderStatus.Runnning,
                RedirectOptions = redirectoptions
            });

            await Task.Run(function).ContinueWith(async t =>
            {
                Process = reminder.Result;
                if (Process != null)
                {
                    await ChangeReminderStatusAsync(request, Process.ReminderId, RecipientStatus.Completed);
                }
                if (RemindOnCompleted)
                {
                    var Message = ProcessName + " Completed Successfully ";
                    // Here the Result value must also expose a Message property. It is then cast
                    // to Response and its Message is used. Otherwise the default applies, which
                    // has a trailing space, so the Subject becomes "Import Completed Successfully
                    // !" with two spaces.
                    var taskProperty = t.Result.GetType().GetProperty("Result");
                    var message = taskProperty != null ? (taskProperty.GetValue(t.Result) != null && taskProperty.GetValue(t.Result).GetType().GetProperty("Message") != null ?
                        ((Response)taskProperty.GetValue(t.Result)).Message : Message) : Message;
                    var remobj = new Ellano.Platform.Reminders.Requests.Reminder()
                    {
                        Message = message,
                        Subject = Message + " !",
                        ReminderTypeId = (int)ReminderType.Notification,
                        ToUserId = request.Identity.UserId,
                        ReminderDate = DateTime.UtcNow,
                        UrlType = NotificationType.Details.ToString(),
                        RedirectOptions = redirectoptions
                    };
                    var saveResult = await SaveReminderAsync(request, remobj);
                }
            });
        }

        /// <summary>
        /// Copies rows from a relational table into a collection page by page. Each of loops pages
        /// is read in descending primary-key order, and its DataTable is passed to the context's
        /// SaveDataTableToCollection through reflection, together with the connection and the
        /// source table name. The table and column names are placed straight into SQL text, so they
        /// must match the identifier pattern: a letter or underscore, then letters, digits,
        /// underscores or dots.
        /// </summary>
        [SelectMethod(ApiName = "migrate to mongo", AppName = "reminders", Description = "pgsql to mongo", UniqueName = "ellano_reminders_mongomigration", 
                        MethodName = "migrate", ModuleName = "platform", PackageName = "ellano", ParamName1 = "table", ParamName2 = "pkcolumn", ParamName3 = "page",
                        ParamName4 = "size", ParamName5 = "loops")]
        public async Task MigrateTomongoAsync(SelectRequest request, string table, string pkcolumn, int page, int size, int loops)
        {
            try
            {
                var identifier = new Regex("^[A-Za-z_][A-Za-z0-9_.]*$");
                // With loops at 0 or less the loop never runs, so names are checked only when a
                // query will be built. Example: "public.orders" passes and "orders x" fails.
                if (loops > 0 && (table == null || pkcolumn == null || !identifier.IsMatch(table) || !identifier.IsMatch(pkcolumn)))
                    throw new ArgumentException("Invalid table or column name");

                for (var i = 0; i < loops; i++)
                {
                    // page is incremented before the first query, so the offset starts one page
                    // past the argument. Page 1 with size 1000 first reads offset 2000, and with
                    // loops 3 the later reads use offsets 3000 and 4000.
                    page += 1;
                    var select = new Select()
                                    .FromQuery($"select * from {table} order by {pkcolumn} desc " +
                                    $" limit {size.ToString()} offset {page * size}").AllColumns();
                    var table1 = await GetDataTableAsync(request, select);
                    List<object> list = new List<object>();

                    list.Add(GetConnection(request));
                    list.Add(table1);
                    list.Add(table);
                    // Arguments are passed in the order connection, DataTable, table name.
                    // GetMethod matches by name alone, so the context needs exactly one public
                    // method named SaveDataTableToCollection that accepts these three values.
                    _nsdbContext.GetType().GetMethod("SaveDataTableToCollection").Invoke(_nsdbContext, list.ToArray());

                    // Clearing the references lets each page's DataTable be collected before the
                    // next page is read.
                    select = null;
                    table1 = null;
                    list = null;
                }
            }
            catch (Exception ex)
            {
                // Rethrows unchanged, keeping the original stack trace.
                throw;
            }
        }

        /// <summary>
        /// Lists the caller's reminders whose type id is 9 and whose status id is not 2. The filter
        /// replaces any filter on the request, and no paging is set here.
        /// </summary>
        [SelectMethod(ApiName = "get popup reminders",AppName  = "reminders", Description = "get pop reminders", UniqueName = "ellano_reminders_getunreadpopupreminders", 
                        MethodName ="GetPopReminders", ModuleName = "platform", PackageName = "ellano")]
        public async Task<SelectResponse<List<Reminder>>> GetPopReminders(SelectRequest request)
        {
            long userid = request.Identity.UserId;
            var UserFilter = Exp.Eq(Reminder.Property.ToUserId.ToString(), userid);
            var TypeFilter = Exp.Eq(Reminder.Property.ReminderTypeId.ToString(), 9);
            var StatusFilter = !Exp.Eq(Reminder.Property.ReminderStatusId.ToString(), 2);
            var filter = UserFilter & TypeFilter & StatusFilter;
            request.Filter(filter);
            return await GetListAsync<Reminder>(request);
        }

        /// <summary>
        /// Runs a single-page migration of a fixed table keyed by couponid. Page 1 becomes 2 inside
        /// the loop, so with size 1000000 it reads from offset 2000000.
        /// </summary>
        public async Task MigrateAsync(SelectRequest request)
        {
            await MigrateTomongoAsync(request, "galmeliopaybacks_coupons_active", "couponid", 1, 1000000, 1);
        }

        //online user related methods
        public async Task<ActionResponse<OnlineUser>> SaveOnlineUserAsync(ActionRequest request, Ellano.Platform.Reminders.Requests.OnlineUser obj)
        {
            // Records a user connection. The user's type is looked up first. Then the online-user
            // row is inserted when OnlineUserId is 0, or loaded and overwritten otherwise, inside
            // a transaction. The type is Employee by default and Distributor for restricted users,
            // and unknown users stay Employee.
            var srequest = Ellano.Platform.Data.SelectRequest.FromRequest(request);
            var filter = Exp.Eq(User.Property.UserId.ToString(), obj.UserId);
            filter = (srequest.Filter() != null) ? srequest.Filter() & filter : filter;
            srequest.Filter(filter);
            var userinfo = await GetSingleAsync<User>(srequest);
            string UserType = "Employee";
            if(userinfo.Result != null)
            {
                if(userinfo.Result.IsRestrictedUser)
                {
                    UserType = "Distributor";
                }
            }
            // The common-request flag is switched on for the online-user table and put back just
            // before the success return.
            var isCommon = request.IsCommonRequest;
            request.IsCommonRequest = true; 
            // Identity is checked after the user lookup above, which already used the request.
            if (request.Identity == null)
            {
                return ActionResponse<OnlineUser>.CreateErrorResponse(ErrorCodes.InvalidToken, AppMessages.InvalidToken);
            }
            var SelectRequest = new SelectRequest(request.Transaction);
            SelectRequest.Identity = request.Identity;
            SelectRequest.IsCommonRequest = true; 

            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                OnlineUserEntity entity;
                if (obj.OnlineUserId == 0)
                {
                    entity = new OnlineUserEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    // A non-zero id must name an existing row, because the entity is used below
                    // without a null check.
                    entity = await _repository.GetAsync<OnlineUserEntity>(SelectRequest, obj.OnlineUserId);
                }

                // EllanoId comes from the caller's identity, not from obj.
                entity.EllanoId = request.Identity.EllanoId;
                entity.UserId = obj.UserId;
                entity.UserName = obj.UserName;
                entity.UserTenantId = obj.UserTenantId;
                entity.SessionId = obj.SessionId;
                entity.ConnectionId = obj.ConnectionId;
                // FromDate and ToDate both start at now. ChangeUserStatusToOfflineAsync later
                // moves ToDate when the connection ends.
                entity.FromDate = DateTime.UtcNow;
                entity.ToDate = DateTime.UtcNow;
                entity.UserType = UserType;
                var subres = await _repository.SaveAsync<OnlineUserEntity>(request, entity);
                // Commits only when this call opened the transaction. Inside an outer transaction,
                // the caller owns the commit.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                request.IsCommonRequest = isCommon;
                // The response carries no OnlineUser.
                return ActionResponse<OnlineUser>.CreateSuccessResponse("Device saved Successfully",null);
                
            }
        }

        /// <summary>
        /// Lists online users of the caller's tenant, matched on UserTenantId. The common flag is
        /// switched on around the query and then restored.
        /// </summary>
        [SelectMethod(ApiName = "Get Online Users", AppName = "platform", Description = "To Get Online Users", UniqueName = "ellano_common_onlineusers",
                        MethodName = "getonlineusers", ModuleName = "common", PackageName = "ellano")]
        public async Task<SelectResponse<List<OnlineUser>>> GetOnlineUsersAsync(SelectRequest request)
        {
            var isCommon = request.IsCommonRequest;
            request.IsCommonRequest = true;
            var filter = Exp.Eq(OnlineUser.Property.UserTenantId.ToString(), request.Identity.TenantId);
            filter = (request.Filter() != null) ? request.Filter() & filter : filter;
            request.Filter(filter);
            var usersinfo = await GetListAsync<OnlineUser>(request);
            request.IsCommonRequest = isCommon;
            return usersinfo;
        }

        /// <summary>
        /// Finds the online-user row for a connection id, with the caller's filter ANDed on, and
        /// restores the common flag afterwards.
        /// </summary>
        public async Task<SelectResponse<OnlineUser>> GetOnlineUserAsync(SelectRequest request, string connectionId)
        {
            var isCommon = request.IsCommonRequest;
            request.IsCommonRequest = true;
            var filter = Exp.Eq(OnlineUser.Property.ConnectionId.ToString(), connectionId);
            filter = (request.Filter() != null) ? request.Filter() & filter : filter;
            request.Filter(filter);
            var userinfo = await GetSingleAsync<OnlineUser>(request);
            request.IsCommonRequest = isCommon;
            return userinfo;
        }

        /// <summary>
        /// Deletes the online-user row for a connection. The lookup and the delete both run with
        /// IsCommonRequest switched on. When no row matches, 404 is returned.
        /// </summary>
        public async Task<ActionResponse<OnlineUser>> DeleteOnlineUserAsync(ActionRequest request, string connectionId)
        {
            var isCommon = request.IsCommonRequest;
            request.IsCommonRequest = true;
            var srequest = SelectRequest.FromRequest(request);
            long OnlineUserId=0;
            var onlineuserinfo = await GetOnlineUserAsync(srequest, connectionId);
            if (onlineuserinfo.Result != null)
            {
                OnlineUserId = onlineuserinfo.Result.OnlineUserId;
                using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
                {
                    // The delete is by OnlineUserId, taken from the lookup above, inside the
                    // transaction just opened.
                    await _repository.DeleteAsync<OnlineUserEntity>(request, OnlineUserId);
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                }
                request.IsCommonRequest = isCommon;
                return ActionResponse<OnlineUser>.CreateSuccessResponse("Online User Deleted successfully",null);
            }
            else
            {
                return ActionResponse<OnlineUser>.CreateErrorResponse("404", "User Not Found");
            }
        }

        /// <summary>
        /// Marks a connection's user as offline without deleting the row. Inside a transaction it
        /// sets statusid to 2 and ToDate to now. It returns 404 when no row exists for the
        /// connection, and its success text is the same as the delete method's.
        /// </summary>
        public async Task<ActionResponse> ChangeUserStatusToOfflineAsync(ActionRequest request, string connectionId)
        {
            var isCommon = request.IsCommonRequest;
            request.IsCommonRequest = true;
            var srequest = SelectRequest.FromRequest(request);
            var onlineuserinfo = await GetOnlineUserAsync(srequest, connectionId);
            if (onlineuserinfo.Result != null)
            {
                long OnlineUserId = onlineuserinfo.Result.OnlineUserId;
                using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
                {
                    // The request is rebuilt after BeginTransactionAsync, so the row is re-read
                    // from the request as it stands inside the transaction.
                    srequest = SelectRequest.FromRequest(request);
                    OnlineUserEntity onlineuser = await _repository.GetAsync<OnlineUserEntity>(srequest, OnlineUserId);
                    // A row removed between the lookup and this read is skipped, and the
                    // transaction still commits.
                    if (onlineuser != null)
                    {
                        onlineuser.statusid = 2;
                        onlineuser.ToDate = DateTime.UtcNow;
                        await _repository.SaveAsync<OnlineUserEntity>(request, onlineuser);
                    }

                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                }
                request.IsCommonRequest = isCommon;
                return ActionResponse.CreateSuccessResponse("Online User Deleted successfully",null);
            }
            else
            {
                return ActionResponse.CreateErrorResponse("404", "User Not Found");
            }
        }



    }

}
