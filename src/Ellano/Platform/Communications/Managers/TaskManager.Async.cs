/*
 * Manages tasks. It reads them through filtered queries, saves new or changed tasks, moves tasks
 * between workflow stages, records approval outcomes for the rule engine, and generates approval
 * tasks for leads from a raw SQL query. Collaborating managers are resolved from DependencyConfig
 * inside each method rather than held in fields. Writes run inside a request transaction from
 * BeginTransactionAsync and commit only when StartedLocal is set. SaveTaskAsync commits before it
 * reloads the task and updates followers and reminders. ChangeApprovalStatusAsync commits its
 * event log before it calls the rule engine, and ChangeStageAsync is the step every stage move
 * goes through.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Infos;
using Ellano.Dependency;
using Ellano.Platform.Comments.Managers;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Communications.Enums;
using Ellano.Platform.Communications.Infos;
using Ellano.Platform.Communications.Entities;
using Ellano.Platform.Communications.Managers;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Comments.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Objects;
using Ellano.Platform.Managers;
using Ellano.Platform.Reminders.Managers;
using Ellano.Platform.Series.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Series.Requests;
using Ellano.Platform.Series.Infos;
using Ellano.Data.Sql;
using Ellano.Data;
using Ellano.Core.Helpers;
using Task = Ellano.Platform.Communications.Infos.Task;
using SeriesFormat = Ellano.Platform.Series.Infos.SeriesFormat;
using Event = Ellano.Platform.Automation.Infos.Event;
using ActiveEventLog = Ellano.Platform.Automation.Requests.ActiveEventLog;
using RuleAction = Ellano.Platform.Automation.Infos.RuleAction;
using System.Text.Json;
using System.Web;
using Ellano.Core;
using Ellano.Platform.Communications.Resources;
using Ellano.Platform.Reminders.Requests;
using Ellano.Platform.Apps.Enums;
namespace Ellano.Platform.Communications.Managers
{
    /// <summary>
    /// Builds on BaseManager's GetListAsync, GetSingleAsync, GetDataTableAsync, GetConnection,
    /// _repository and _dbContext; it has no fields of its own, so every call works only from its
    /// request and arguments.
    /// </summary>
    internal class TaskManager : BaseManager, ITaskManager
    {
        /// <summary>
        /// Fetches one task by id. The TaskId equality is ANDed onto whatever filter the request
        /// already carries and written back with request.Filter, so caller-supplied conditions
        /// still apply. If no row matches both, Result comes back null, which DeleteTaskAsync,
        /// SaveTaskAsync and ChangeStageAsync each inspect.
        /// </summary>
        [SelectMethod(AppName = "communications", PackageName = "ellano", ModuleName = "tasks", ApiName = "get taskByid", UniqueName = "ellano_platform_communications_gettaskbyid", MethodName = "gettask", ParamName1 = "taskid", Description = "get task based on taskid")]
        public async Task<SelectResponse<Task>> GetTaskAsync(SelectRequest request, long TaskId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Task.Property.TaskId.ToString(), TaskId);
            request.Filter(exp);
            return await GetSingleAsync<Task>(request);
        }


        /// <summary>
        /// Returns every task stamped with the given executed-action id.
        /// ChangeApprovalStatusAsync's overload uses it to move all tasks created by one
        /// rule-action execution together. The id is compared as a string, and the request's
        /// existing filter is kept.
        /// </summary>
        public async Task<SelectResponse<List<Task>>> GetTasksByExecutionActionIdAsync(SelectRequest request, string ExecutionActionId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Task.Property.ExecutedActionId.ToString(), ExecutionActionId);
            request.Filter(exp);
            return await GetListAsync<Task>(request);
        }

        /// <summary>
        /// Lists the caller's own tasks attached to a record, whether the record is the task's
        /// RefGuid or its ParentRefGuid, and leaves out tasks in the on-hold stage status. The
        /// on-hold status id comes from the stage set up for the tasks app, looked up by its fixed
        /// app name.
        /// </summary>
        [SelectMethod(AppName = "communications", PackageName = "ellano", ModuleName = "tasks", ApiName = "get tasksByrefid", UniqueName = "ellano_platform_communications_gettasksByrefid", MethodName = "gettasksByrefid", ParamName1 = "refid", Description = "get task based on taskrefid")]
        public async Task<SelectResponse<List<Task>>> GetTasksAsync(SelectRequest request, string RefId)
        {
            IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();
            IStageManager _stageManager = DependencyConfig.Resolve<IStageManager>();
            int stagestatusid = 0;
            //Get Stage status

            var installedappinfo = await _appManager.GetInstalledAppAsync(request, "Galmelio_Extension_Communication_Tasks_App_Tasks");
            // If the tasks app or its on-hold stage is not found, stagestatusid stays 0. The
            // exclusion below then drops only tasks whose RefStatusId is 0 rather than skipping
            // the exclusion.
            if (installedappinfo.Result != null)
            {
                var stageinfo = await _stageManager.GetStageByStageStatusAsync(request, installedappinfo.Result.InstalledAppId, TaskResult.OnHold.ToString());

                if (stageinfo.Result != null)
                {
                    stagestatusid = stageinfo.Result.RefStatusId;
                }
            }


            Exp exp = request.Filter();
            // Matches tasks directly on the record or on a child of it. For example, RefId "abc"
            // matches a task with RefGuid "abc" and also one with ParentRefGuid "abc".
            exp &= Exp.Or(Exp.Eq(Task.Property.RefGuid.ToString(), RefId), Exp.Eq(Task.Property.ParentRefGuid.ToString(), RefId));
            exp &= Exp.Eq(Task.Property.AssignTo.ToString(), request.Identity.UserId);
            // With an on-hold RefStatusId of, say, 4, a task whose RefStatusId is 4 is left out,
            // and tasks with any other value, including 0, are returned.
            exp &= !Exp.Eq(Task.Property.RefStatusId.ToString(), stagestatusid);
            request.Filter(exp);
            return await GetListAsync<Task>(request);

        }

        /// <summary>
        /// Single-task variant of the previous lookup. The task must carry this exact RefGuid
        /// (ParentRefGuid is not considered), match TaskId, be assigned to the caller and not be in
        /// the on-hold stage status. Any failed condition yields a null Result.
        /// </summary>
        [SelectMethod(AppName = "communications", PackageName = "ellano", ModuleName = "tasks", ApiName = "get taskByrefid", UniqueName = "ellano_platform_communications_gettaskByrefid", MethodName = "gettaskByrefid", ParamName1 = "refid", Description = "get task based on taskrefid and taskid", ParamName2 = "taskid")]
        public async Task<SelectResponse<Task>> GetTaskAsync(SelectRequest request, string RefId, long TaskId)
        {
            IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();
            IStageManager _stageManager = DependencyConfig.Resolve<IStageManager>();
            int stagestatusid = 0;
            //Get Stage status

            var installedappinfo = await _appManager.GetInstalledAppAsync(request, "Galmelio_Extension_Communication_Tasks_App_Tasks");
            if (installedappinfo.Result != null)
            {
                var stageinfo = await _stageManager.GetStageByStageStatusAsync(request, installedappinfo.Result.InstalledAppId, TaskResult.OnHold.ToString());

                if (stageinfo.Result != null)
                {
                    stagestatusid = stageinfo.Result.RefStatusId;
                }
            }


            Exp exp = request.Filter();
            exp &= Exp.Eq(Task.Property.RefGuid.ToString(), RefId);
            exp &= Exp.Eq(Task.Property.TaskId.ToString(), TaskId);
            exp &= Exp.Eq(Task.Property.AssignTo.ToString(), request.Identity.UserId);
            // Uses the same on-hold exclusion as GetTasksAsync, including the fallback to 0 when
            // the app or stage lookup finds nothing.
            exp &= !Exp.Eq(Task.Property.RefStatusId.ToString(), stagestatusid);
            request.Filter(exp);
            return await GetSingleAsync<Task>(request);
        }


        /// <summary>
        /// Removes a task row with a direct parameterised DELETE on the tasks table's primary key.
        /// It does not go through the repository, so followers, reminders and other rows that refer
        /// to the task are not touched here.
        /// </summary>
        [ActionMethod(AppName = "communications", PackageName = "ellano", ModuleName = "tasks", ApiName = "delete task", UniqueName = "ellano_platform_tasks_deletetask", MethodName = "deletetask", ParamName1 = "taskid", Description = "delete task by taskid")]

        public async Task<ActionResponse> DeleteTaskAsync(ActionRequest request, long TaskId)
        {
            SelectRequest sRequest = SelectRequest.FromRequest(request);
            string __TableName = "EllanoCommunications_Tasks";
            string __PkColumn = "TaskId";
            // The existence check goes through GetTaskAsync, so the request's own filter also
            // applies. A task excluded by that filter is treated as absent and is not deleted.
            var taskinfo = await GetTaskAsync(sRequest, TaskId);
            if (taskinfo.Result != null)
            {
                // Only the id is sent as a parameter. Table and key column are the fixed local
                // strings above, so no caller input reaches the SQL text.
                var sql = $"DELETE FROM {__TableName} WHERE {__PkColumn}=@PkId";
                var parameters = new List<Parameter>();
                parameters.Add(new Parameter("@PkId", TaskId));
                var connection = GetConnection(request);
                var returnvalue = await _dbContext.ExecuteAsync(connection, sql, InstructionType.Text, parameters);
            }
            // Returns success whether or not a row was found or deleted, and the ExecuteAsync row
            // count is not checked.
            return ActionResponse.CreateSuccessResponse("Task deleted successfully");
        }



        /// <summary>
        /// Creates a task when obj.TaskId is 0, otherwise updates the stored task with that id. It
        /// normalises type, dates and alert duration, and assigns a series code and first stage to
        /// new tasks. It saves and commits, then reloads the task, syncs its followers and sends
        /// reminders. Fields not copied onto the entity below are not persisted.
        /// </summary>
        [ActionMethod(AppName = "communications", PackageName = "ellano", ModuleName = "tasks", ApiName = "save Task", UniqueName = "ellano_platform_communications_tasks_savetask", MethodName = "savetask", Description = "save task")]
        public async Task<ActionResponse<Task>> SaveTaskAsync(ActionRequest request, Ellano.Platform.Communications.Requests.Task obj)
        {
            // Without an identity there is no user id to stamp as sender or acceptor, so it fails
            // before opening a transaction.
            if (request.Identity == null)
                return ActionResponse<Task>.CreateErrorResponse("1", "InvalidToken");
            // Every early error return after a series failure rolls back only when this call
            // opened the transaction. Inside an outer transaction, the outer owner decides.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                if (obj.InstalledAppId != 0)
                {
                    IAppManager installedAppManager = DependencyConfig.Resolve<IAppManager>();
                    var installedAppInfo = await installedAppManager.GetInstalledAppAsync(sRequest, obj.InstalledAppId);
                }
                // A task type given by name is converted to its numeric enum value, and Enum.Parse
                // throws for an unknown name. A supplied non-zero TaskTypeId always wins and
                // TaskType is left as sent. When both are empty the task becomes General in both
                // forms.
                if (!string.IsNullOrEmpty(obj.TaskType) && obj.TaskTypeId == 0)
                {
                    obj.TaskTypeId = (int)(TaskType)Enum.Parse(typeof(TaskType), obj.TaskType);
                }
                else if (obj.TaskTypeId == 0)
                {
                    obj.TaskTypeId = (int)TaskType.General;
                    obj.TaskType = TaskType.General.ToString();
                }
                // AlertDate is reset to DateTime.MinValue on every save, whatever the caller sent.
                obj.AlertDate = DateTime.MinValue;

                // Converts the start date to UTC, formats it without fractions and parses it back.
                // For example, local 10:15:30.789 at UTC+2 becomes 08:15:30 with the milliseconds
                // dropped. ToUniversalTime treats a value whose Kind is Unspecified as local time,
                // and the parsed result comes back with Kind Unspecified.
                if (!string.IsNullOrEmpty(obj.StartDate.ToString()))
                {
                    DateTime aDate = Convert.ToDateTime(obj.StartDate);
                    var sTime = aDate.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss");
                    var sDate = Convert.ToDateTime(sTime);
                    obj.StartDate = sDate;
                }
                if (!string.IsNullOrEmpty(obj.DueDate.ToString()))
                {


                    // Does the same UTC round trip as StartDate but keeps milliseconds through the
                    // ".fff" format. Unlike StartDate, DueDate is not copied onto the entity
                    // below, so this normalised value is only held on obj.
                    DateTime dDate = Convert.ToDateTime(obj.DueDate);
                    var dTime = dDate.ToUniversalTime().ToString("yyyy-MM-dd HH:mm:ss.fff");
                    DateTime date = Convert.ToDateTime(dTime);
                    obj.DueDate = date;




                }

                // AlertTime is read as "<whole number> <unit>" and turned into minutes in
                // obj.Duration. The split expects a space, and a value without one fails on
                // duration[1]. An unrecognised unit leaves Duration as the caller sent it.
                if (!string.IsNullOrEmpty(obj.AlertTime))
                {
                    var duration = obj.AlertTime.Split(' ');
                    // Only "day", "days", "hrs" and "mins" are recognised, with an exact match.
                    // For example, "2 days" gives 2*24*60 = 2880, "3 hrs" gives 180, "45 mins"
                    // gives 45, and "1 hour" matches nothing.
                    if (duration[1] == "days" || duration[1] == "day")
                    {
                        var day = Convert.ToInt32(duration[0]);
                        obj.Duration = Convert.ToDecimal(day * 24 * 60);
                    }
                    else if (duration[1] == "hrs")
                    {
                        var hour = Convert.ToInt32(duration[0]);
                        obj.Duration = Convert.ToDecimal(hour * 60);
                    }
                    else if (duration[1] == "mins")
                    {
                        obj.Duration = Convert.ToDecimal(Convert.ToInt32(duration[0]));
                    }

                }


                var sysDateTime = DateTime.UtcNow;
                var systemDate =  sysDateTime.AddMinutes(1);
                // A status id of 0 defaults to 1, the same value the lead task generators below
                // pass explicitly.
                if (obj.TaskStatusId == 0)
                {
                    obj.TaskStatusId = 1;
                }
                // The sender is always the calling user, so any FromUserId in the request body is
                // overwritten.
                obj.FromUserId = request.Identity.UserId;
                IReminderManager _reminderManager = DependencyConfig.Resolve<IReminderManager>();
                IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();
                IFollowerManager _followerManager = DependencyConfig.Resolve<IFollowerManager>();
                string Code = "";
                TaskEntity entity = null;
                Reminder reminder = new Reminder();
                // New tasks get a fresh entity stamped with the caller's tenant and flagged
                // __IsNewEntity, so the repository inserts rather than updates.
                if (obj.TaskId == 0)
                {
                    entity = new TaskEntity { tenantid = request.Identity.TenantId, __IsNewEntity = true };
                    var AppName = "Galmelio_Extension_Communication_Tasks_App_Tasks";
                    var ruleManager = DependencyConfig.Resolve<IRuleManager>();
                    // With no SeriesId supplied, the series comes from the installed tasks app and
                    // its app key. It must have a format valid for today before a code can be
                    // generated.
                    if (obj.SeriesId == 0)
                    {
                        var installedapp = await _appManager.GetInstalledAppAsync(sRequest, AppName);
                        ISeriesManager seriesManager = DependencyConfig.Resolve<ISeriesManager>();
                        var ser = await seriesManager.GetSeriesByInstallAppIdandAppKeyidAsync(sRequest, installedapp.Result.InstalledAppId, installedapp.Result.AppKeyId);

                        // No current format for today's date is treated as an expired series. The
                        // error is logged through the rule manager and the save is abandoned.
                        SelectResponse<SeriesFormat> seriesFormatResponse = await seriesManager.GetCurrentFormatAsync(sRequest, ser.Result.SeriesId, DateTime.Today);
                        if (seriesFormatResponse?.Result == null)
                        {
                            await ruleManager.SaveErrorLogAsync(request, (object)null, "Series is Expired", "at GetSeriesFormatBySeriesIdAsync Method");
                            if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                            return ActionResponse<Task>.CreateErrorResponse("1", "Series is Expired");
                        }
                        var SerRes = await seriesManager.GetSeriesAsync(sRequest, ser.Result.SeriesId);
                        if (SerRes.Result != null)
                        {
                            // Asks the series manager for the next code against the tasks table's
                            // code column, dated with local DateTime.Now rather than the UTC
                            // values used elsewhere in this method.
                            GenerateSeries gser = new GenerateSeries
                            {
                                SeriesId = SerRes.Result.SeriesId,
                                TransactionDate = DateTime.Now,
                                TableName = "EllanoCommunications_Tasks",
                                SeriesColumnName = "code"
                            };
                            var serres = await seriesManager.GenerateSeriesCodeAsync(request, gser);
                            if (serres.Status == ResponseStatus.Error)
                            {
                                await ruleManager.SaveErrorLogAsync(request, (object)null, serres?.Message, "at AddSeriesCodeGenerationToQueueAsync Method");
                                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                                return ActionResponse<Task>.CreateErrorResponse("Error", serres.Message);
                            }

                            Code = serres.Result.SeriesCode;
                        }
                        // A caller-supplied Code takes precedence over the generated one. The
                        // series is still advanced above even when the generated code is then
                        // discarded.
                        if (String.IsNullOrEmpty(obj.Code))
                            entity.Code = Code;
                        else
                            entity.Code = obj.Code;
                        entity.SeriesId = ser.Result.SeriesId;

                    }
                    else
                    {
                        // When the caller supplies a SeriesId, no code is generated. The entity
                        // keeps exactly the Code sent, which may be empty.
                        entity.SeriesId = obj.SeriesId;
                        entity.Code = obj.Code;
                    }
                    // New tasks without a stage start in the first stage of the tasks app whose
                    // stage status is 1. If no such stage exists, StageId is left unset.
                    if (obj.StageId == 0)
                    {

                        var instalapp = await _appManager.GetInstalledAppAsync(sRequest, AppName);
                        if (instalapp.Result == null)
                        {
                            // Returns an error if the tasks app is not installed for this request;
                            // no stage can be resolved without it.
                            return ActionResponse<Task>.CreateErrorResponse("417", "Invalid app key id");
                        }
                        IStageManager _stageManager = DependencyConfig.Resolve<IStageManager>();
                        var stageInfo = await _stageManager.GetFirstStageAsync(sRequest, instalapp.Result.InstalledAppId, 1);
                        if (stageInfo.Result != null)
                            entity.StageId = stageInfo.Result.StageId;
                    }
                    else
                    {
                        entity.StageId = obj.StageId;
                    }
                }
                else
                {
                    // Updates start from the stored entity, so fields not overwritten below keep
                    // their saved values; for example, Code, SeriesId and StageId are not
                    // reassigned on this path.
                    entity = await _repository.GetAsync<TaskEntity>(sRequest, obj.TaskId);
                }

                if (obj.TaskId != 0)
                {
                    entity.StageId = entity.StageId;
                }

                long assignToUserId = 0;
                // When an existing task moves to a different assignee, the previous assignee's id
                // is remembered. After the save it is used to remove that user's follower rows for
                // this task.
                if (obj.TaskId != 0 && obj.AssignedTo != entity.AssignedTo)
                {
                    assignToUserId = entity.AssignedTo;
                }
                // From here every listed field is overwritten from the request, even when the
                // request leaves it at its default, so a partial update clears the fields it
                // omits.
                entity.FromUserId = obj.FromUserId;
                entity.Subject = obj.Subject;
                entity.Body = obj.Body;
                // AcceptedBy is always the current caller, not the value carried in obj.
                entity.AcceptedBy = request.Identity.UserId;
                entity.AcceptedDate = obj.AcceptedDate;
                entity.ClosedDate = obj.ClosedDate;
                entity.TaskStatusId = obj.TaskStatusId;
                entity.RuleId = obj.RuleId;
                entity.ParentTaskId = obj.ParentTaskId;
                entity.RuleActionId = obj.RuleActionId;
                entity.RefId = obj.RefId.ToString();
                entity.RefGuid = obj.RefGuid;
                entity.StartDate = obj.StartDate;
                // An AccessType of 0 is stored as AccessType.System. Any other value is stored as
                // its integer.
                entity.AccessTypeId = (obj.AccessType == 0) ? (int)AccessType.System : (int)obj.AccessType;
                entity.Points = Convert.ToDecimal(obj.Points);
                entity.InstalledAppId = obj.InstalledAppId;

                entity.AssignedTo = obj.AssignedTo;

                entity.AlertTime = obj.AlertTime;
                entity.PriorityId = obj.PriorityId;
                entity.ExecutedActionId = obj.ExecutedActionId;
                entity.ApprovalFormId = obj.ApprovalFormId;
                entity.ApprovalFormPkId = obj.ApprovalFormPkId;
                entity.RejectFormId = obj.RejectFormId;
                entity.RejectFormPkId = obj.RejectFormPkId;
                entity.ConfirmKeyText = obj.ConfirmKeyText;
                entity.RejectKeyText = obj.RejectKeyText;
                entity.ParentRefGuid = obj.ParentRefGuid;
                entity.ActualStartDate = obj.ActualStartDate;
                entity.ActualEndDate = obj.ActualEndDate;
                entity.Duration = obj.Duration;




                // If the repository returns a saved entity, it replaces the local one so
                // entity.__Id holds the new key for the reload below.
                var result = await _repository.SaveAsync(request, entity);
                if (result.Result != null)
                {
                    entity = result.Result;
                }

                // Commits before the follower and reminder work, so the task row is persisted even
                // if those later steps throw.
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();


                var sRequest2 = SelectRequest.FromRequest(request);
                // Reloads through GetTaskAsync with a fresh request so the returned task is the
                // stored row, including its VersionGuid, which identifies the task to the follower
                // manager.
                var taskinfo = await GetTaskAsync(sRequest2, entity.__Id);

                // Save into Form Follower

                if (taskinfo.Result != null)
                {
                    var follower = await _followerManager.GetFollowersAsync(sRequest2, taskinfo.Result.VersionGuid);

                    // Followers arrive as a pipe-separated user id list, and empty pieces are
                    // dropped: for example "12|34|" gives ["12","34"]. If the field is empty,
                    // existing followers are left untouched.
                    if (!string.IsNullOrEmpty(obj.Followers))
                    {
                        List<string> Taskfollower = obj.Followers.Split('|').Where(x => !string.IsNullOrEmpty(x)).ToList();
                        // Existing followers whose UserId is not in the new list are deleted. For
                        // example, current followers 12 and 56 with list "12|34" delete 56.
                        var followerData = follower.Result.Where(a => !Taskfollower.Contains(a.UserId.ToString())).ToList();

                        if (follower.Result.Count > 0)
                        {
                            foreach (var del in followerData)
                            {
                                await _repository.DeleteAsync<FollowerEntity>(request, del.FollowerId);
                            }
                        }

                        // Calls AddFollowerAsync for every id in the list, including ones already
                        // following. Convert.ToInt64 throws on a piece that is not a number.
                        foreach (var a in Taskfollower)
                        {
                            Ellano.Platform.Forms.Requests.Follower followed = new Ellano.Platform.Forms.Requests.Follower
                            {
                                UserId = Convert.ToInt64(a),
                                FollowGuid = taskinfo.Result.VersionGuid,
                                IsSystemGenerated = false,
                                IsManager = false,
                                FollowId = taskinfo.Result.TaskId
                            };
                            var folRes = await _followerManager.AddFollowerAsync(request, followed);
                        }
                    }
                    // Runs only on reassignment. It deletes the follower rows linking the previous
                    // assignee (matched on ContactId) to this task id, so the old assignee stops
                    // following the task.
                    if (assignToUserId != 0)
                    {
                        // Selects follower ids by contact and follow id with bound parameters.
                        // Each id found is then deleted through the repository one at a time.
                        var sql = "select followerId from GalmelioCommunications_Followers where ContactId =@ContactId and followId=@FollowId";
                        var parameters = new List<Parameter>();
                        parameters.Add(new Parameter("@ContactId", assignToUserId));
                        parameters.Add(new Parameter("@FollowId", taskinfo.Result.TaskId));

                        var connection = GetConnection(request);

                        Select select = new Select().AllColumns().FromQuery(sql);
                        var dt = await GetDataTableAsync(sRequest2, select, parameters);
                        foreach (DataRow row in dt.Rows)
                        {
                            var deleteid = Convert.ToInt64(row["followerId"]);
                            await _repository.DeleteAsync<FollowerEntity>(request, deleteid);
                        }

                    }

                    // Sends reminders for the reloaded task on both create and update. It is
                    // skipped only when the reload found nothing.
                    await SendTaskReminderAsync(request, taskinfo.Result, obj.ExecutedActionId);
                }




                // The message depends on obj.TaskId from the request: a non-zero id means an
                // update. The reloaded task is returned either way.
                if (obj.TaskId != 0)
                    return ActionResponse<Task>.CreateSuccessResponse("Task Updated Successfully", taskinfo.Result);

                return ActionResponse<Task>.CreateSuccessResponse("Task Saved Successfully", taskinfo.Result);
            }
        }

        /// <summary>
        /// Sends one reminder to each distinct user the task is assigned to, drawn from the
        /// pipe-separated AssignedUsers list plus AssignTo. Each reminder links back to the task
        /// through TaskId, RefGuid and redirect options built from the installed app and reference
        /// id.
        /// </summary>
        private async System.Threading.Tasks.Task SendTaskReminderAsync(ActionRequest request, Task taskinfo, string ExecutedActionId)
        {
            if (taskinfo != null && (!String.IsNullOrEmpty(taskinfo.AssignedUsers) || taskinfo.AssignTo != 0))
            {
                // Any exception while resolving or sending is caught and discarded. The caller,
                // SaveTaskAsync, still returns its success response, and reminders already sent
                // are not withdrawn.
                try
                {
                    IReminderManager _reminderManager = DependencyConfig.Resolve<IReminderManager>();

                    List<long> users = new List<long>();
                    // Blank pieces are skipped. A piece that does not parse as a number leaves
                    // userid at 0 and is skipped too, so "5|x|7|" yields 5 and 7.
                    if (!String.IsNullOrEmpty(taskinfo.AssignedUsers))
                    {
                        var assignedusers = taskinfo.AssignedUsers.Split('|');
                        foreach (var user in assignedusers)
                        {
                            if (!String.IsNullOrEmpty(user))
                            {
                                long userid = 0;
                                long.TryParse(user, out userid);
                                if (userid != 0)
                                {
                                    users.Add(userid);
                                }
                            }
                        }
                    }
                    // AssignTo is added even when it already appears in AssignedUsers; Distinct
                    // below removes the duplicate.
                    if (taskinfo.AssignTo != 0)
                    {
                        users.Add(taskinfo.AssignTo);
                    }
                    // The redirect reference defaults to the task id. If RefId is present,
                    // TryParse overwrites it, and a non-numeric RefId sets it to 0 rather than
                    // keeping the task id.
                    long refid = taskinfo.TaskId;
                    if (!String.IsNullOrEmpty(taskinfo.RefId))
                    {
                        long.TryParse(taskinfo.RefId, out refid);
                    }
                    // For example, AssignedUsers "5|7" with AssignTo 7 gives [5,7,7], which
                    // Distinct reduces to [5,7], so two reminders are sent.
                    var distinctUsers = users.Distinct();
                    foreach (var user in distinctUsers)
                    {
                        RedirectOptions redirectoptions = new RedirectOptions() { InstalledAppId = taskinfo.InstalledAppId, RefId = refid };
                        // Each reminder carries the task's subject and body, the caller as sender,
                        // the current UTC time as reminder date, the executed-action id passed in,
                        // and the task's assigned roles as role recipients.
                        Reminder reminder = new Reminder
                        {
                            Message = taskinfo.Body,
                            Subject = taskinfo.Subject,
                            ReminderUrl = "",
                            ReminderTypeId = 1,
                            RoleRecipients = taskinfo.AssignedRoles,
                            FromUserId = request.Identity.UserId,
                            ReminderDate = DateTime.UtcNow,
                            ReminderStatusId = 1,
                            RuleActionId = taskinfo.RuleActionId,
                            ExecutedActionId = ExecutedActionId,
                            ToUserId = user,
                            RefGuid = taskinfo.RefGuid,
                            UrlType = NotificationType.WebView.ToString(),
                            TaskId = taskinfo.TaskId,
                            RedirectOptions = redirectoptions
                        };
                        // Reminders go out one at a time. An exception on one user stops the loop,
                        // and the remaining users get no reminder.
                        await _reminderManager.SendReminderAsync(request, reminder);
                    }
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Returns every task whose RefGuid equals the given value, ANDed with the request's own
        /// filter. Unlike GetTasksAsync, it applies no assignee, parent or on-hold condition.
        /// </summary>
        [SelectMethod(AppName = "communications", PackageName = "ellano", ModuleName = "tasks", ApiName = "get tasksByrefguid", UniqueName = "ellano_platform_communications_gettasksByrefguid", MethodName = "gettasksByrefguid", ParamName1 = "refguid", Description = "get task based on taskrefguid")]
        public async Task<SelectResponse<List<Task>>> GetTasksByRefGuidAsync(SelectRequest request, string RefGuid)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Task.Property.RefGuid.ToString(), RefGuid);
            request.Filter(exp);
            return await GetListAsync<Task>(request);
        }

        /// <summary>
        /// Applies an approval decision read from a dynamic body to one task. It moves the task,
        /// and every task sharing its executed action, to the stage for the resolved status. It
        /// then updates the action's reminders, writes a system comment and an active event log,
        /// commits, and finally runs the rules for the referenced record.
        /// </summary>
        [ActionMethod(AppName = "communications", PackageName = "ellano", ModuleName = "tasks", ApiName = "change approval status", UniqueName = "ellano_platform_communications_tasks_changeapprovalstatus", MethodName = "changeapprovalstatus", Description = "save task")]
        public async Task<ActionResponse<Task>> ChangeApprovalStatusAsync(ActionRequest request, ExpandoObject expObj)
        {
            // This transaction wraps the nested ChangeStageAsync calls. Those commit only when
            // they started it locally, so the whole approval commits together below.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                IDictionary<string, object> expOb = expObj;

                // TaskId, Status and Reason must all be present in the body. A missing key throws
                // before any work is done, and a non-numeric TaskId fails in long.Parse.
                long TaskId = long.Parse(expOb["TaskId"].ToString());
                string taskResultInfo = expOb["Status"].ToString();
                string reason = expOb["Reason"].ToString();
                // Status must name a TaskResult member, with exact case since no ignoreCase flag
                // is passed; otherwise Enum.Parse throws.
                Object taskResult = Enum.Parse(typeof(TaskResult), taskResultInfo);

                SelectRequest selrequest = SelectRequest.FromRequest(request);
                Task info = null;
                string eventname = string.Empty;
                int stagestatusid = 0;
                // The stage status name starts as OnHold and every case below assigns OnHold
                // again. The parsed status therefore only selects the event name; the target stage
                // is always the on-hold one.
                string stagestatusname = TaskResult.OnHold.ToString();

                // Accepted maps to the TaskApproved event, Rejected to TaskRejected, and both
                // Cancelled and OnHold to TaskOnHold.
                switch (taskResult)
                {
                    case TaskResult.Accepted:
                        stagestatusname = TaskResult.OnHold.ToString();
                        eventname = Resources.Resources.ResultActions.TaskApproved.ToString();
                        break;
                    case TaskResult.Rejected:
                        stagestatusname = TaskResult.OnHold.ToString();
                        eventname = Resources.Resources.ResultActions.TaskRejected.ToString();
                        break;

                    case TaskResult.Cancelled:
                        stagestatusname = TaskResult.OnHold.ToString();
                        eventname = Resources.Resources.ResultActions.TaskOnHold.ToString();
                        break;

                    case TaskResult.OnHold:
                        stagestatusname = TaskResult.OnHold.ToString();
                        eventname = Resources.Resources.ResultActions.TaskOnHold.ToString();
                        break;

                    // Any other status keeps eventname empty. That empty name is still passed to
                    // GetOrCreateEventAsync later.
                    default:
                        break;
                }

                //Get Stage status
                IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();
                IStageManager _stageManager = DependencyConfig.Resolve<IStageManager>();
                ICommentManager _commentManager = DependencyConfig.Resolve<ICommentManager>();
                IRuleManager _ruleManager = DependencyConfig.Resolve<IRuleManager>();
                IReminderManager _reminderManager = DependencyConfig.Resolve<IReminderManager>();
                // If the tasks app is not installed, nothing changes and the method still returns
                // success with a null task.
                var installedappinfo = await _appManager.GetInstalledAppAsync(selrequest, "Galmelio_Extension_Communication_Tasks_App_Tasks");
                if (installedappinfo.Result != null)
                {
                    // With no stage for the status name, stagestatusid stays 0, and
                    // ChangeStageAsync then looks for a first stage with status 0.
                    var stageinfo = await _stageManager.GetStageByStageStatusAsync(selrequest, installedappinfo.Result.InstalledAppId, stagestatusname);

                    if (stageinfo.Result != null)
                    {
                        stagestatusid = stageinfo.Result.RefStatusId;
                    }

                    // The first stage move targets only this task. The follow-up steps run only
                    // when it reports success.
                    var stageres = await ChangeStageAsync(request, TaskId, installedappinfo.Result.InstalledAppId, stagestatusid, reason);
                    if (stageres.Status == ResponseStatus.Success)
                    {
                        // Reloads the task after the move. Its ExecutedActionId ties together the
                        // reminders and sibling tasks handled next.
                        var taskinfo = await GetTaskAsync(selrequest, TaskId);
                        if (taskinfo.Result != null)
                        {
                            info = taskinfo.Result;
                            // Changes the status of the reminders belonging to the task's executed
                            // action; the returned response is not inspected.
                            var reminderinfo = await _reminderManager.ChangeReminderStatusAsync(request, taskinfo.Result.ExecutedActionId);
                            var taskreq = new  Ellano.Platform.Communications.Requests.Task
                            {
                                ExecutedActionId = taskinfo.Result.ExecutedActionId,
                                Remarks = taskinfo.Result.Remarks,
                                AcceptedBy = taskinfo.Result.AcceptedBy,
                                StageId = taskinfo.Result.StageId
                            };
                            // Moves every task created by the same executed action, including this
                            // one again, to the same stage, using the reloaded task's Remarks as
                            // the reason.
                            var tasksinfo = await ChangeApprovalStatusAsync(request, taskreq, installedappinfo.Result.InstalledAppId, stagestatusid);
                            // Records a system-generated comment on the referenced record. Its
                            // subject and body are fixed text whatever status was applied.
                            var comment = new Comment
                            {
                                CommentSubject = "Approval Task Accepted",
                                CommentBody = "Approval Task Accepted",
                                RefGuId = taskinfo.Result.RefGuid,
                                FromUserId = request.Identity.UserId,
                                IsSystemGenerated = true
                            };
                            var commentres = await _commentManager.SaveCommentAsync(request, comment);
                            if (commentres.Result != null)
                            {
                                // The task's RefId must be numeric here; Convert.ToInt64 throws
                                // otherwise.
                                long refid = Convert.ToInt64(taskinfo.Result.RefId);

                                // Looks up or creates the event named by the switch above. Its id
                                // is read from Result without a null check.
                                SelectResponse<Event> eventinfo = await _ruleManager.GetOrCreateEventAsync(selrequest, eventname);
                                // The log's EventName is fixed text, while NewValue and Notes
                                // carry the applied status name, such as "Rejected". The log is
                                // linked to the comment just saved and to the task's rule action.
                                var activeeventlog = new ActiveEventLog
                                {
                                    EventName = "Task Approved",
                                    EventId = eventinfo.Result.EventId,
                                    OldValue = "",
                                    NewValue = taskResult.ToString(),
                                    RefId = refid,
                                    RefGuId = taskinfo.Result.RefGuid,
                                    CommentId = commentres.Result.CommentId,
                                    Notes = taskResult.ToString(),
                                    EventLogStatus = EventLogStatus.Active,
                                    RuleActionId = taskinfo.Result.RuleActionId,
                                    Priority = 3
                                };
                                await _ruleManager.SaveActiveEventLogAsync(request, activeeventlog);
                                // Commits before the rule engine runs, so rules act on the stored
                                // stage, comment and event log.
                                if (requestTrans.StartedLocal) await request.CommitTransactionAsync(true);
                                // Runs the rules for the referenced record after the commit; a
                                // failure here does not undo the committed approval.
                                await _ruleManager._executeRulesAsync(request, refid);
                            }
                        }
                    }
                }
                // Returns success even when the app, stage move, task reload or comment save
                // failed. In those cases info is null.
                return ActionResponse<Task>.CreateSuccessResponse("stage updated successfully.", info);
            }
        }

        /// <summary>
        /// Closes the caller's first-stage tasks that are at least three days old by sending each
        /// through ChangeApprovalStatusAsync with status "Completed". All of it runs in one
        /// transaction, and any exception rolls it back and is reported as error "501".
        /// </summary>
        [ActionMethod(AppName = "communications", PackageName = "ellano", ModuleName = "tasks", ApiName = "Clear user tasks", UniqueName = "ellano_platform_communications_tasks_clearusertasks", MethodName = "clearusertasks", Description = "clear user task")]
        public async Task<ActionResponse> ClearAllTasksAsync(ActionRequest arequest)
        {
            using (RequestTransaction requestTrans = await arequest.BeginTransactionAsync())
            {
                try
                {
                    var srequest = SelectRequest.FromRequest(arequest);
                    // The cutoff is three days before now in UTC. A task created 72 hours and one
                    // minute ago is included; one created 71 hours ago is not.
                    var datetime = DateTime.UtcNow.AddDays(-3);
                    var tasks = await GetUserTasksAsync(srequest);
                    if (tasks.Result != null && tasks.Result.Count > 0)
                    {
                        // The age check is done in memory on the list returned by
                        // GetUserTasksAsync, not in the query.
                        foreach (var task in tasks.Result.Where(x => x.CreatedDate <= datetime))
                        {
                            dynamic expObj = new ExpandoObject();
                            expObj.TaskId = task.TaskId;
                            expObj.Status = "Completed";
                            expObj.Reason = $"Task is Closed by {arequest.Identity.Name}";
                            // Each nested call joins this transaction. Its own commit is skipped
                            // unless it started the transaction, and the rules it triggers run
                            // before the outer commit below.
                            await ChangeApprovalStatusAsync(arequest, expObj);
                        }
                    }
                    // Commits once for all tasks processed. Nothing is committed if any task fails
                    // and the catch rolls back.
                    if (requestTrans.StartedLocal) await arequest.CommitTransactionAsync("ClearAllTasksAsync");
                    return ActionResponse.CreateSuccessResponse("Successfully updated");
                }
                catch (Exception ex)
                {
                    // Rolls back only when this call opened the transaction, and returns the
                    // exception message in the error response.
                    if (requestTrans.StartedLocal) await arequest.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("501" ,ex.Message);
                }
            }
        }

        /// <summary>
        /// Returns tasks assigned to the caller that sit in stage id 1.
        /// </summary>
        public async Task<SelectResponse<List<Task>>> GetUserTasksAsync(SelectRequest srequest)
        {
            Exp filter = Exp.Eq(Task.Property.AssignTo.ToString(), srequest.Identity.UserId)
                       & Exp.Eq(Task.Property.StageId.ToString(), 1) ;

            // Sets a new filter rather than ANDing onto the existing one, so conditions already on
            // srequest are discarded.
            srequest.Filter(filter);
            return await GetListAsync<Task>(srequest); ;
        }

        /// <summary>
        /// Moves every task sharing the given task's ExecutedActionId to the first stage with the
        /// given stage status, using the given task's Remarks as the reason for each.
        /// </summary>
        public async Task<ActionResponse<Task>> ChangeApprovalStatusAsync(ActionRequest request, Ellano.Platform.Communications.Requests.Task task, long InstalledAppId, int StageStatusId)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);

            var tasksinfo = await GetTasksByExecutionActionIdAsync(srequest, task.ExecutedActionId);

            // Each move runs ChangeStageAsync separately, so with three sibling tasks there are
            // three loads, saves and reloads.
            if (tasksinfo.Result.Count > 0)
            {
                foreach (var tsk in tasksinfo.Result)
                {
                    await ChangeStageAsync(request, tsk.TaskId, InstalledAppId, StageStatusId, task.Remarks);
                }

            }

            // Reports success with a null result whether or not any task was found or moved.
            return ActionResponse<Task>.CreateSuccessResponse("stage updated successfully.", null); ;
        }

        /// <summary>
        /// Returns the most recently updated task for a record and rule action.
        /// </summary>
        public async Task<SelectResponse<Task>> GetLatestTaskAsync(SelectRequest request, string refguId, long ruleactionid)
        {


            // When nothing matches, Result is an empty Task object rather than null, so callers
            // should check its TaskId instead of testing for null.
            Task taskData = new Task();
            Exp exp = request.Filter();
            exp &= Exp.Eq(Task.Property.RefGuid.ToString(), refguId);
            exp &= Exp.Eq(Task.Property.RuleActionId.ToString(), ruleactionid);
            request.Filter(exp);
            var tasksinfo = await GetListAsync<Task>(request);
            // The ordering is done in memory. With tasks last updated at 09:00 and 11:00, the
            // 11:00 one is returned.
            if (tasksinfo.Result.Count > 0)
                taskData = tasksinfo.Result.OrderByDescending(x => x.LastUpdatedDate).FirstOrDefault();


            // The response carries only Result; no status or message is set.
            return new SelectResponse<Task> { Result = taskData };
        }




        /// <summary>
        /// Moves one task to the first stage of the installed app that has the given stage status.
        /// It records the reason as Remarks and the caller as AcceptedBy, then returns a Task
        /// holding only TaskId and IsReopened from the reloaded row.
        /// </summary>
        public async Task<ActionResponse<Task>> ChangeStageAsync(ActionRequest request, long TaskId, long InstalledAppId, int StageStatusId, string reason)
        {
            // Commits only if it opened the transaction. Called from ChangeApprovalStatusAsync it
            // joins that transaction and leaves the commit to it.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest selrequest = SelectRequest.FromRequest(request);
                //Get Stage status
                IStageManager _stageManager = DependencyConfig.Resolve<IStageManager>();
                TaskEntity entity = null;
                // If no stage has that status, the task is not modified, but the method still
                // reloads it and returns success.
                SelectResponse<Stage> stageInfo = await _stageManager.GetFirstStageAsync(selrequest, InstalledAppId, StageStatusId);
                if (stageInfo.Result != null)
                {
                    // Loads the stored entity so that only StageId, Remarks and AcceptedBy change,
                    // and every other column keeps its value.
                    entity = await _repository.GetAsync<TaskEntity>(selrequest, TaskId);
                    entity.StageId = stageInfo.Result.StageId;
                    entity.Remarks = reason;
                    entity.AcceptedBy = request.Identity.UserId;

                    var result = await _repository.SaveAsync(request, entity);
                    if (result.Result != null)
                    {
                        entity = result.Result;
                    }

                    // The commit runs inside the stage-found branch, so a call that changed
                    // nothing never commits.
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                }
                var info = new SelectResponse<Task>();


                // The reload goes through GetTaskAsync, so the request's filter applies to what is
                // read back.
                info = await GetTaskAsync(selrequest, TaskId);


                // Returns a trimmed Task: callers get TaskId and IsReopened and nothing else.
                var sinfo = new Task{ TaskId = info.Result.TaskId, IsReopened = info.Result.IsReopened};

                return ActionResponse<Task>.CreateSuccessResponse("stage updated successfully.", sinfo);
            }
        }

        /// <summary>
        /// Finds every lead of the caller's tenant that is waiting in the TM, RM or marketing
        /// approval stage and creates one approval task per lead. Each task goes to the approver
        /// for that stage and is recorded as an executed rule action under the matching named rule
        /// action. Tasks are created through SaveTaskAsync one row at a time.
        /// </summary>
        [ActionMethod(AppName = "communications", PackageName = "ellano", ModuleName = "tasks", ApiName = "Send Tasks To MBCMCCMTCLeads", UniqueName = "ellano_platform_communications_tasks_SendTasksToMBCMCCMTCLeads", MethodName = "SendTasksToMBCMCCMTCLeads", Description = "Send Tasks To MBCMCCMTCLeads")]
        public async Task<ActionResponse> SendTasksToMBCMCCMTCLeadsAsync(ActionRequest request)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            IUserManager _userManager = DependencyConfig.Resolve<IUserManager>();
            IRuleManager _ruleManager = DependencyConfig.Resolve<IRuleManager>();
            // Joins each lead to its hierarchy, contacts, workshop type, proposed category and
            // stage. It filters on the three approval stage names and the tenant id, which is
            // bound as a parameter. The column aliases used below (globalcin, leadname,
            // distributorname, iwstype, proposedcategory, tmid, rmid, marketingid, versionguid,
            // installedappid) come from this SELECT list.
            string Query = "select * from (select mbclh.mbcleadhirarchyid,leadcontact.globalcin,c.contactname as distributorname,leadcontact.contactname as leadname, mbclh.rmid,e.CONTACTNAME as rmapproval,e1.CONTACTNAME as tmapproval,e2.CONTACTNAME as bdmapproval,mbclh.organizationid,mbclh.tmid,mbclh.bdmid,mbclh.marketingid,mbclh.portalid,mbclead.createddate,mbclead.createdby,mbclead.lastupdateddate,mbclead.lastupdatedby,mbclead.installedappid,mbclead.versionguid,mbclead.tenantid,mbclead.stageid,stage.stagename,mbclead.mbcmccmtcleadid,iws.iwstype,pc.proposedcategory,mbclead.ownerid,mbclead.renewtype, tsk.remarks\n                            from galmeliomobil_mbcleadhirarchy mbclh\n                            inner join galmeliocrm_organizations org on org.assaignedtenantid=mbclh.organizationid\n                            inner join galmeliomobil_mbcmccmtcleads mbclead on mbclead.ownerid=org.assaignedtenantid\n                            inner join galmeliocrm_contacts e on e.contactid=mbclh.rmid \n                            inner join galmeliocrm_contacts e1 on e1.contactid=mbclh.tmid\n                            left join galmeliocrm_contacts e2 on e2.contactid=mbclh.bdmid\n                            inner join galmeliomobil_workshoptype iws on iws.iwstypeid=mbclead.iwstypeid\n                            inner join galmeliomobil_proposedcategory pc on pc.proposedcategoryid=mbclead.proposedcategoryid\n                            inner join galmeliocrm_contacts c on c.contactid=org.organizationid\n                            inner join galmeliocrm_contacts as leadcontact on leadcontact.contactid=mbclead.contactid\t   \n                            inner join ellano_stages stage on stage.stageid=mbclead.stageid \n                            and  mbclead.portalid=mbclh.portalid\t\t\t \n                            left join (select * from ellanocommunications_tasks order by lastupdateddate desc limit 1) as tsk on tsk.refguid = mbclead.versionguid)q where stagename in('MarketingApproval', 'TM_Approval', 'RM_Approval') " +
                "and tenantid=@TenantId";
            List<Parameter> parameters = new List<Parameter>();
            // Only the tenant id is bound; the stage names are literals in the query text.
            parameters.Add(new Parameter("@TenantId", request.Identity.TenantId));

            Select select = new Select().AllColumns().FromQuery(Query);
            var dt = await GetDataTableAsync(srequest, select, parameters);
            // Loads the rule actions once for the whole loop. Each row then picks one by exact
            // RuleActionName.
            var ruleactionsinfo = await GetListAsync<RuleAction>(srequest);
            if (dt.Rows.Count > 0)
            {
                foreach (DataRow Row in dt.Rows)
                {
                    // Subject and body are templates with {{...}} placeholders, filled from the
                    // row's columns with plain string Replace.
                    string subject = "Workshop for Approval – {{GlobalCIN}} {{LeadName}}, {{DistributorName}}";
                    string body = "Hi, {{IwsType}} {{ProposedCategory}} – {{GlobalCIN}} {{LeadName}}, {{DistributorName}} is pending for your review.";
                    // For example, globalcin "G1", leadname "L1" and distributorname "D1" give the
                    // subject "Workshop for Approval – G1 L1, D1". A null column becomes an empty
                    // string through ToString.
                    subject = subject.Replace("{{GlobalCIN}}", Row["globalcin"].ToString()).Replace("{{LeadName}}", Row["leadname"].ToString()).Replace("{{DistributorName}}", Row["distributorname"].ToString());
                    body = body.Replace("{{GlobalCIN}}", Row["globalcin"].ToString()).Replace("{{LeadName}}", Row["leadname"].ToString()).Replace("{{DistributorName}}", Row["distributorname"].ToString()).Replace("{{IwsType}}", Row["iwstype"].ToString()).Replace("{{ProposedCategory}}", Row["proposedcategory"].ToString());
                    // Each lead gets a new Approval-type task (TaskId 0) that refers to the lead
                    // by its id and VersionGuid. Start and due dates are the current UTC time, and
                    // the caller is both sender and acceptor.
                    var taskReq = new Ellano.Platform.Communications.Requests.Task
                    {
                        TaskId = 0,
                        DueDate = DateTime.UtcNow,
                        TaskType = Communications.Enums.TaskType.Approval.ToString(),
                        StartDate = DateTime.UtcNow,
                        AcceptedBy = request.Identity.UserId,
                        AcceptedDate = DateTime.UtcNow,
                        TaskStatusId = 1,
                        RefId = Row["mbcmccmtcleadid"].ToString(),
                        Body = body,
                        IsSystemGenerated = true,
                        Subject = subject,
                        RefGuid = Row["versionguid"].ToString(),
                        FromUserId = request.Identity.UserId,
                        InstalledAppId = (long)Row["installedappid"]
                    };
                    // The stage name picks both the assignee column and the rule action name; the
                    // query only returns these three stages.
                    string stagename = Row["stagename"].ToString();
                    long userid = 0;
                    var ruleaction = new RuleAction();
                    if (stagename == "TM_Approval")
                    {
                        // The unboxing cast needs the column to hold a non-null 64-bit integer; a
                        // DBNull or other type throws InvalidCastException.
                        userid = (long)Row["tmid"];
                        ruleaction = ruleactionsinfo.Result.Find(x => x.RuleActionName == "Send Task to TM when workshop is for TM_Approval");

                    }
                    else if (stagename == "RM_Approval")
                    {
                        userid = (long)Row["rmid"];
                        ruleaction = ruleactionsinfo.Result.Find(x => x.RuleActionName == "Send Task to RM/BDM when workshop is for RM_Approval");
                    }
                    else if (stagename == "MarketingApproval")
                    {
                        userid = (long)Row["marketingid"];
                        ruleaction = ruleactionsinfo.Result.Find(x => x.RuleActionName == "Send Task to MKT when workshop is for MarketingApproval");
                    }

                    // Records an executed action for the chosen rule action before the task is
                    // saved, so the task can carry its ExecutedActionId. This record is written
                    // even when the row later fails the assignee check.
                    Ellano.Platform.Automation.Requests.ExecuteAction exactionobj = new Ellano.Platform.Automation.Requests.ExecuteAction
                    {
                        RuleActionId = ruleaction.RuleActionId,
                        StartDate = DateTime.UtcNow,
                        EndDate = DateTime.UtcNow,
                        ExecuteStatusId = ruleaction.ExecuteStatusId,
                        ActionTypeName = ruleaction.ActionName
                    };
                    // If saving the executed action returns nothing, ExecuteActionId on the rule
                    // action keeps whatever value it already had.
                    var ExeActionRes = await _ruleManager._SaveExecutedRuleActionAsync(request, exactionobj);
                    var ExeActiondata = ExeActionRes.Result;
                    if (ExeActionRes.Result != null)
                    {
                        ruleaction.ExecuteActionId = ExeActiondata.ExecutedActionId;
                    }
                    // Only a non-zero assignee gets a task; the task takes its rule, rule action
                    // and executed action ids from the chosen rule action.
                    if (userid != 0)
                    {
                        taskReq.AssignedTo = userid;
                        taskReq.RuleId = ruleaction.RuleId;
                        taskReq.RuleActionId = ruleaction.RuleActionId;
                        taskReq.ExecutedActionId = ruleaction.ExecuteActionId;


                        // The SaveTaskAsync response is not inspected, so a failed save does not
                        // stop the loop.
                        await SaveTaskAsync(request, taskReq);
                    }
                    else
                    {
                        // The first row without an assignee ends the whole run with "404". Tasks
                        // already created for earlier rows stay saved.
                        return ActionResponse.CreateErrorResponse("404", "No User Found");
                    }
                }
            }

            // Success is also returned when the query finds no rows.
            return ActionResponse.CreateSuccessResponse("Leads Tasks Generated Successfully");
        }

        /// <summary>
        /// Same generation as SendTasksToMBCMCCMTCLeadsAsync, narrowed to one lead id. The lead
        /// must still be in one of the three approval stages for the caller's tenant, or nothing is
        /// created and success is returned.
        /// </summary>
        [ActionMethod(AppName = "communications", PackageName = "ellano", ModuleName = "tasks", ApiName = "Send Task To MBCMCCMTCLead", UniqueName = "ellano_platform_communications_tasks_SendTaskToMBCMCCMTCLead", MethodName = "SendTaskToMBCMCCMTCLead", ParamName1 = "leadid", Description = "Send Task To MBCMCCMTCLead")]
        public async Task<ActionResponse> SendTaskToMBCMCCMTCLeadAsync(ActionRequest request, long leadId)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            IUserManager _userManager = DependencyConfig.Resolve<IUserManager>();
            IRuleManager _ruleManager = DependencyConfig.Resolve<IRuleManager>();
            // The same query as the bulk version, with an extra bound condition on the lead id.
            string Query = "select * from (select mbclh.mbcleadhirarchyid,leadcontact.globalcin,c.contactname as distributorname,leadcontact.contactname as leadname, mbclh.rmid,e.CONTACTNAME as rmapproval,e1.CONTACTNAME as tmapproval,e2.CONTACTNAME as bdmapproval,mbclh.organizationid,mbclh.tmid,mbclh.bdmid,mbclh.marketingid,mbclh.portalid,mbclead.createddate,mbclead.createdby,mbclead.lastupdateddate,mbclead.lastupdatedby,mbclead.installedappid,mbclead.versionguid,mbclead.tenantid,mbclead.stageid,stage.stagename,mbclead.mbcmccmtcleadid,iws.iwstype,pc.proposedcategory,mbclead.ownerid,mbclead.renewtype, tsk.remarks\n                            from galmeliomobil_mbcleadhirarchy mbclh\n                            inner join galmeliocrm_organizations org on org.assaignedtenantid=mbclh.organizationid\n                            inner join galmeliomobil_mbcmccmtcleads mbclead on mbclead.ownerid=org.assaignedtenantid\n                            inner join galmeliocrm_contacts e on e.contactid=mbclh.rmid \n                            inner join galmeliocrm_contacts e1 on e1.contactid=mbclh.tmid\n                            left join galmeliocrm_contacts e2 on e2.contactid=mbclh.bdmid\n                            inner join galmeliomobil_workshoptype iws on iws.iwstypeid=mbclead.iwstypeid\n                            inner join galmeliomobil_proposedcategory pc on pc.proposedcategoryid=mbclead.proposedcategoryid\n                            inner join galmeliocrm_contacts c on c.contactid=org.organizationid\n                            inner join galmeliocrm_contacts as leadcontact on leadcontact.contactid=mbclead.contactid\t   \n                            inner join ellano_stages stage on stage.stageid=mbclead.stageid \n                            and  mbclead.portalid=mbclh.portalid\t\t\t \n                            left join (select * from ellanocommunications_tasks order by lastupdateddate desc limit 1) as tsk on tsk.refguid = mbclead.versionguid)q where stagename in('MarketingApproval', 'TM_Approval', 'RM_Approval') " +
                "and tenantid=@TenantId and mbcmccmtcleadid=@LeadId";
            List<Parameter> parameters = new List<Parameter>();
            parameters.Add(new Parameter("@TenantId", request.Identity.TenantId));
            // The lead id is bound as a parameter next to the tenant id.
            parameters.Add(new Parameter("@LeadId", leadId));

            Select select = new Select().AllColumns().FromQuery(Query);
            var dt = await GetDataTableAsync(srequest, select, parameters);
            var ruleactionsinfo = await GetListAsync<RuleAction>(srequest);
            if (dt.Rows.Count > 0)
            {
                // Usually a single row, but each matching row is processed exactly as in the bulk
                // method.
                foreach (DataRow Row in dt.Rows)
                {
                    string subject = "Workshop for Approval – {{GlobalCIN}} {{LeadName}}, {{DistributorName}}";
                    string body = "Hi, {{IwsType}} {{ProposedCategory}} – {{GlobalCIN}} {{LeadName}}, {{DistributorName}} is pending for your review.";
                    subject = subject.Replace("{{GlobalCIN}}", Row["globalcin"].ToString()).Replace("{{LeadName}}", Row["leadname"].ToString()).Replace("{{DistributorName}}", Row["distributorname"].ToString());
                    body = body.Replace("{{GlobalCIN}}", Row["globalcin"].ToString()).Replace("{{LeadName}}", Row["leadname"].ToString()).Replace("{{DistributorName}}", Row["distributorname"].ToString()).Replace("{{IwsType}}", Row["iwstype"].ToString()).Replace("{{ProposedCategory}}", Row["proposedcategory"].ToString());
                    var taskReq = new Ellano.Platform.Communications.Requests.Task
                    {
                        TaskId = 0,
                        DueDate = DateTime.UtcNow,
                        TaskType = Communications.Enums.TaskType.Approval.ToString(),
                        StartDate = DateTime.UtcNow,
                        AcceptedBy = request.Identity.UserId,
                        AcceptedDate = DateTime.UtcNow,
                        TaskStatusId = 1,
                        RefId = Row["mbcmccmtcleadid"].ToString(),
                        Body = body,
                        IsSystemGenerated = true,
                        Subject = subject,
                        RefGuid = Row["versionguid"].ToString(),
                        FromUserId = request.Identity.UserId,
                        InstalledAppId = (long)Row["installedappid"]
                    };
                    string stagename = Row["stagename"].ToString();
                    long userid = 0;
                    var ruleaction = new RuleAction();
                    // Stage name chooses assignee column and rule action exactly as in the bulk
                    // method, with the same 64-bit cast requirement on the id columns.
                    if (stagename == "TM_Approval")
                    {
                        userid = (long)Row["tmid"];
                        ruleaction = ruleactionsinfo.Result.Find(x => x.RuleActionName == "Send Task to TM when workshop is for TM_Approval");

                    }
                    else if (stagename == "RM_Approval")
                    {
                        userid = (long)Row["rmid"];
                        ruleaction = ruleactionsinfo.Result.Find(x => x.RuleActionName == "Send Task to RM/BDM when workshop is for RM_Approval");
                    }
                    else if (stagename == "MarketingApproval")
                    {
                        userid = (long)Row["marketingid"];
                        ruleaction = ruleactionsinfo.Result.Find(x => x.RuleActionName == "Send Task to MKT when workshop is for MarketingApproval");
                    }

                    Ellano.Platform.Automation.Requests.ExecuteAction exactionobj = new Ellano.Platform.Automation.Requests.ExecuteAction
                    {
                        RuleActionId = ruleaction.RuleActionId,
                        StartDate = DateTime.UtcNow,
                        EndDate = DateTime.UtcNow,
                        ExecuteStatusId = ruleaction.ExecuteStatusId,
                        ActionTypeName = ruleaction.ActionName
                    };
                    var ExeActionRes = await _ruleManager._SaveExecutedRuleActionAsync(request, exactionobj);
                    var ExeActiondata = ExeActionRes.Result;
                    if (ExeActionRes.Result != null)
                    {
                        ruleaction.ExecuteActionId = ExeActiondata.ExecutedActionId;
                    }
                    // Tasks are assigned and saved only for a non-zero approver; the executed
                    // action above is recorded either way.
                    if (userid != 0)
                    {
                        taskReq.AssignedTo = userid;
                        taskReq.RuleId = ruleaction.RuleId;
                        taskReq.RuleActionId = ruleaction.RuleActionId;
                        taskReq.ExecutedActionId = ruleaction.ExecuteActionId;


                        await SaveTaskAsync(request, taskReq);
                    }
                    else
                    {
                        // With no approver for the lead's stage, returns "404" after the executed
                        // action has already been saved.
                        return ActionResponse.CreateErrorResponse("404", "No User Found");
                    }
                }
            }

            // Reports success whenever no row hit the missing-approver case, including when no row
            // matched.
            return ActionResponse.CreateSuccessResponse("Leads Tasks Generated Successfully");
        }
    }
}
