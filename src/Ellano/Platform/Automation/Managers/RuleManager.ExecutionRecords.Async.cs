/*
 * Records and advances the run state of automation rules. It moves event log rows from one status
 * to the next with SQL text, copies completed active event logs into the event log table and then
 * clears them from the active table, and works out a scheduler's next run date. It also saves and
 * reads executed-action records, executed-action items and event groups. The status updates open a
 * transaction on the request and commit only when they started it, so a caller that already holds
 * a transaction still owns the commit. Save methods write through a repository and then re-read
 * the row to return its info shape. Lookup helpers AND their key condition onto any filter already
 * on the request.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Dependency;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using E = Ellano.Platform.Automation.Entities;
using I = Ellano.Platform.Automation.Infos;
using R = Ellano.Platform.Automation.Requests;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager
    {
        /// <summary>
        /// Sets the status and icon color on event log rows only when the row is in the predecessor
        /// status: Running when moving to Completed, otherwise Initiated. For example, NewStatus
        /// Completed touches only Running rows, and NewStatus Running touches only Initiated rows.
        /// Rows are further limited to the caller's tenant, the given priority, and comments
        /// created on or before CurrentDate. There is no catch here, so an exception leaves the
        /// using block without an explicit rollback.
        /// </summary>
        private async Task<ActionResponse<EventLog>> _UpdateEventLogStatusAsync(ActionRequest request, DateTime CurrentDate, EventLogStatus NewStatus, string IconColor, int priority)
        {

            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);
                // The cutoff is written as a yyyy-MM-dd HH:mm:ss literal, so sub-second precision
                // is dropped before it is compared with the comment's createddate.
                var currentDateString = CurrentDate.ToString("yyyy-MM-dd HH:mm:ss");
                EventLogStatus oldStatus = EventLogStatus.Initiated;
                if (NewStatus == EventLogStatus.Completed)
                    oldStatus = EventLogStatus.Running;

                // Single quotes in IconColor are doubled to keep them inside the SQL literal. A
                // null IconColor concatenates as nothing, so the column is set to an empty string.
                var UPDATE_EVENTLOGS = "update ellanoautomation_eventlogs set eventlogstatusid=" + (int)NewStatus + ",iconcolor='" + IconColor?.Replace("'", "''") + "'  from ellanoautomation_comments tbMessages where ellanoautomation_eventlogs.commentid=tbMessages.commentid AND tbMessages.createddate<= '" + currentDateString + "' AND ellanoautomation_eventlogs.eventlogstatusid=" + (int)oldStatus + " AND tbMessages.tenantid=" + request.Identity.TenantId + " And priority="+ priority;

                await ExecuteAsync(srequest, UPDATE_EVENTLOGS);

                // Commits only when this call began the transaction; an enclosing transaction is
                // left for its owner to commit.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();

                return ActionResponse<EventLog>.CreateSuccessResponse("Success");
            }
        }
        
        /// <summary>
        /// Does the same predecessor-status update as the event log version, but on the active
        /// event log table. When the new status is Completed, the completed rows are then moved to
        /// the archive table. Any exception rolls back a transaction this call started and comes
        /// back as a 501 error response rather than being thrown.
        /// </summary>
        private async Task<ActionResponse<ActiveEventLog>> _UpdateActiveEventLogStatusAsync(ActionRequest request, DateTime CurrentDate, EventLogStatus NewStatus, string IconColor, int priority)

        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    var srequest = SelectRequest.FromRequest(request);
                    var currentDateString = CurrentDate.ToString("yyyy-MM-dd HH:mm:ss");
                    EventLogStatus oldStatus = EventLogStatus.Initiated;
                    if (NewStatus == EventLogStatus.Completed)
                        oldStatus = EventLogStatus.Running;

                    // Both sides of the date comparison use the same fixed-width year-first text
                    // form, so comparing the strings gives the same order as comparing the dates.
                    var UPDATE_EVENTLOGS = "update ellanoautomation_activeeventlogs set eventlogstatusid=" + (int)NewStatus + ",iconcolor='" + IconColor?.Replace("'", "''") + "'  from ellanoautomation_comments tbMessages where ellanoautomation_activeeventlogs.commentid=tbMessages.commentid AND to_char(tbMessages.createdDate, 'yyyy-MM-dd HH24:mi:ss')<= '" + currentDateString + "' AND ellanoautomation_activeeventlogs.eventlogstatusid=" + (int)oldStatus + " AND tbMessages.tenantid=" + request.Identity.TenantId + " AND ellanoautomation_activeeventlogs.priority="+ priority;

                    await ExecuteAsync(srequest, UPDATE_EVENTLOGS);
                    // Completed logs move to the archive the record's timeline reads.
                    if (NewStatus == EventLogStatus.Completed)
                    {
                        // Archive must run before delete, since the delete removes the very rows
                        // the insert copies. Both statements select every Completed row in the
                        // active table, with no tenant, priority or date condition.
                        await _ArchieveActiveEventLogsAsync(request);
                        await _DeleteActiveEventLogsAsync(request);
                    }

                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();

                    return ActionResponse<ActiveEventLog>.CreateSuccessResponse("Success");
                }
                catch (Exception ex)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();

                    return ActionResponse<ActiveEventLog>.CreateErrorResponse("501", "Failed to update activeeventlogs Exception:{" + ex.Message + "}");
                }

            }
        }


        /// <summary>
        /// Copies each Completed active event log into the event log table column for column, with
        /// activeeventlogid stored as eventlogid. The scalar result is ignored, so the method
        /// reports success unless the statement throws.
        /// </summary>
        public async Task<ActionResponse> _ArchieveActiveEventLogsAsync(ActionRequest request)
        {
            var _dbContext = DependencyConfig.Resolve<IDbContext>();
            var parameters = new List<Parameter>();
            int eventlogstatusid = (int)EventLogStatus.Completed;
            var insertsql = "insert into ellanoautomation_eventlogs (eventlogid, userid, eventid, oldvalue, newvalue, eventlogstatusid, refid, commentid, iconcolor, statusid, versionguid,"
                                 + " createddate, createdby, lastupdateddate, lastupdatedby, latid, lngid, sourceid, ownerid, remoteid, tenantid, updatedcolumnname, ipaddress, deviceid,"
                                 + " keys, ruleactionid, parentuserid, authenticationtoken, refguid,authellanoid,auditid,transactionid,priority) " +

                                 "select activeeventlogid, userid, eventid, oldvalue, newvalue, eventlogstatusid, refid, commentid, iconcolor, statusid, versionguid,"

                                  + " createddate, createdby, lastupdateddate, lastupdatedby, latid, lngid, sourceid, ownerid, remoteid, tenantid, updatedcolumnname, ipaddress, deviceid,"
                                 + "keys, ruleactionid, parentuserid, authenticationtoken, refguid,authellanoid,auditid,transactionid,priority"
                                + " from ellanoautomation_activeeventlogs where eventlogstatusid=" + eventlogstatusid;
            var res = await _dbContext.ExecuteScalarAsync<string>(GetConnection(request), insertsql, InstructionType.QueryString,parameters);

            return ActionResponse.CreateSuccessResponse("Event Logs Archieved Successfully");
        }

        /// <summary>
        /// Removes every Completed row from the active event log table. The scalar result is
        /// ignored.
        /// </summary>
        public async Task<ActionResponse> _DeleteActiveEventLogsAsync(ActionRequest request)
        {
            var _dbContext = DependencyConfig.Resolve<IDbContext>();
            var parameters = new List<Parameter>();
            int eventlogstatusid = (int)EventLogStatus.Completed;
            var deletesql = "Delete From ellanoautomation_activeeventlogs where eventlogstatusid=" + eventlogstatusid;
            var deleteres = await _dbContext.ExecuteScalarAsync<string>(GetConnection(request), deletesql, InstructionType.QueryString, null);

            return ActionResponse.CreateSuccessResponse("ActiveEvent Logs Deleted Successfully");
        }
        /// <summary>
        /// Returns actions for the rule that are active and have ExecuteStatusId 2. These
        /// conditions are ANDed with any filter already on the request.
        /// </summary>
        private async Task<SelectResponse<List<I.RuleAction>>> _GetActiveRuleActionsAsync(SelectRequest request, long RuleId)
        {
            var filter = (nameof(I.RuleAction.RuleId)).Equal(RuleId);
            filter &= (nameof(I.RuleAction.StatusId)).Equal((int)RowStatus.Active);
            filter &= (nameof(I.RuleAction.ExecuteStatusId)).Equal(2);
            filter = request.Filter()==null ? filter : request.Filter() & filter;
            return await GetListAsync<I.RuleAction>(request.Filter(filter));
        }
        /// <summary>
        /// Steps LastDate forward by the scheduler's tenure in its unit until the date is no longer
        /// before the current UTC time. The do-while always takes at least one step, so the result
        /// is later than LastDate even when LastDate is already in the future. For example, with
        /// LastDate 10:00, a 15-minute tenure and now 10:40, the steps are 10:15, 10:30, 10:45, and
        /// 10:45 is returned. A tenure type with no case returns LastDate unchanged.
        /// </summary>
        private async Task<DateTime> _GetNextDateAsync(SelectRequest request, int schedulerId, DateTime LastDate)
        {
            var scheduler = await _GetSchedulerByIdAsync(request, schedulerId);

            var tenure = scheduler.Result.Tenure;

            // The stored id goes through its string form into Enum.Parse. A numeric string parses
            // even when it matches no named member, and such a value falls through the switch.
            var tenureType = (TenureType)Enum.Parse(typeof(TenureType), scheduler.Result.TenureTypeId.ToString());
            switch (tenureType)
            {
                case TenureType.Day:
                    {
                        do
                        {
                            LastDate = LastDate.AddDays(tenure);
                        }
                        while (LastDate < DateTime.UtcNow);
                        break;
                    }
                case TenureType.Hour:
                    {
                        do
                        {
                            LastDate = LastDate.AddHours(tenure);
                        }
                        while (LastDate < DateTime.UtcNow);
                        break;
                    }
                case TenureType.Minute:
                    {
                        do
                        {

                            LastDate = LastDate.AddMinutes(tenure);
                        }
                        while (LastDate < DateTime.UtcNow);
                        break;
                    }
                case TenureType.Month:
                    {
                        do
                        {
                            // AddMonths clamps to the last valid day, so Jan 31 plus one month
                            // gives Feb 28 or 29. Later steps continue from the clamped day rather
                            // than the 31st.
                            LastDate = LastDate.AddMonths(tenure);
                        }
                        while (LastDate < DateTime.UtcNow);
                        break;
                    }
                case TenureType.Year:
                    {
                        do
                        {
                            LastDate = LastDate.AddYears(tenure);
                        }
                        while (LastDate < DateTime.UtcNow);

                        break;
                    }
                case TenureType.Week:
                    {
                        do
                        {
                            // A week is taken as seven days.
                            LastDate = LastDate.AddDays(tenure * 7);
                        }
                        while (LastDate < DateTime.UtcNow);
                        break;
                    }
                case TenureType.Second:
                    {
                        do
                        {
                            LastDate = LastDate.AddSeconds(tenure);
                        }
                        while (LastDate < DateTime.UtcNow);
                        break;
                    }
            }
            return LastDate;

        }

        /// <summary>
        /// Unlike the other lookups, this sets the request's filter to the id match instead of
        /// combining it with an existing filter. The new filter stays on the request object that
        /// was passed in.
        /// </summary>
        private async Task<SelectResponse<I.Scheduler>> _GetSchedulerByIdAsync(SelectRequest request, int SchedulerId)
        {
            request.Filter((nameof(I.Scheduler.SchedulerId)).Equal(SchedulerId));
            return await GetSingleAsync<I.Scheduler>(request);
        }

        /// <summary>
        /// Loads the executed action by id when one is given, otherwise starts a new entity, then
        /// copies the request fields onto it. Note that ActionTypeName is stored as ActionName.
        /// After saving, the row is read back by the saved entity's ExecutedActionId so the
        /// response carries the info shape.
        /// </summary>
        public async Task<ActionResponse<ExecuteAction>> _SaveExecutedRuleActionAsync(ActionRequest request, R.ExecuteAction obj)
        {
            var srequest = SelectRequest.FromRequest(request);
            E.ExecuteActionEntity entity;
            if (!string.IsNullOrEmpty(obj.ExecuteActionId))
            {
                entity = await _nsRepository.GetAsync<E.ExecuteActionEntity>(srequest, obj.ExecuteActionId);
            }
            else
            {
                entity = new E.ExecuteActionEntity { __IsNewEntity = true };
            }
            entity.ExecuteStatusId = obj.ExecuteStatusId;
            entity.StartDate = obj.StartDate;
            entity.EndDate = obj.EndDate;
            entity.RuleActionId = obj.RuleActionId;
            entity.ActionName = obj.ActionTypeName;
            entity.ReminderCount = obj.ReminderCount;
            entity.DataCount = obj.DataCount;
            entity.FilterDataCount = obj.FilterDataCount;
            entity.RefGuId = obj.RefGuId;
            await _nsRepository.SaveAsync(request, entity);
            var ExeActioninfo = await _GetExecutedActionAsync(srequest, entity.ExecutedActionId);
            var robj = ExeActioninfo.Result;
            return ActionResponse<ExecuteAction>.CreateSuccessResponse("saved success", robj);
        }
        /// <summary>
        /// Looks up a single executed action by id, ANDed onto the request's existing filter.
        /// </summary>
        private async Task<SelectResponse<ExecuteAction>> _GetExecutedActionAsync(SelectRequest request, string ExecutedActionId)
        {
            var filter = (nameof(I.ExecuteAction.ExecutedActionId)).Equal(ExecutedActionId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetSingleAsync<I.ExecuteAction>(request.Filter(filter));
        }

        /// <summary>
        /// Exposes executed actions using whatever filter, paging and sorting the caller put on the
        /// request.
        /// </summary>
        [SelectMethod(ApiName = "get executed actions", AppName = "notificationrule", Description = "get executed actions", UniqueName = "ellano_rules_executedactionscoun", MethodName = "executedactions", ModuleName = "platform", PackageName = "ellano")]

        public async Task<SelectResponse<List<I.ExecuteAction>>> GetExecutedActionsAsync(SelectRequest request)
        {
            return await GetListAsync<I.ExecuteAction>(request);
        }

        /// <summary>
        /// Refreshes action providers before recipient providers. If the first refresh throws, the
        /// second does not run. Any exception is returned as a 501 error carrying its message.
        /// </summary>
        [ActionMethod(ApiName = "Refresh Notification Providers", AppName = "notificationrule", Description = "Refersh notication Providers", UniqueName = "ellano_RefreshNotificationProviders", MethodName = "RefreshNotificationProviders", ModuleName = "platform", PackageName = "ellano")]
        public async Task<ActionResponse> RefreshNotificationProvidersAsync(ActionRequest arequest)
        {
            try
            {
                await RefreshActionProvidersAsync(arequest);
                await RefreshRecipientProvidersAsync(arequest);
                return ActionResponse.CreateSuccessResponse("Notification Providers Refreshed Successfully");
            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse("501", ex.Message);
            }
        }

        /// <summary>
        /// Lists executed actions whose StartDate lies after obj.StartDate and before obj.EndDate.
        /// ZeroActions picks rows with DataCount equal to zero, otherwise rows with a non-zero
        /// DataCount. A non-empty ActionTypeName also restricts ActionName. Results are paged and
        /// sorted newest StartDate first.
        /// </summary>
        [ActionMethod(ApiName = "executed actions list", AppName = "notificationrule", Description = "executed actions list", UniqueName = "ellano_rules_executedactionslist", MethodName = "executedactionslist", ModuleName = "platform", PackageName = "ellano")]

        public async Task<ActionResponse<List<I.ExecuteAction>>> GetExecutedActionsAsync(ActionRequest arequest, R.ExecuteAction obj)
        {
            var executeActions = new List<ExecuteAction>();

            var request = SelectRequest.FromRequest(arequest);
            var exp = (nameof(I.ExecuteAction.StartDate)).GraterThen(obj.StartDate);
            exp = exp & (nameof(I.ExecuteAction.StartDate)).LessThen(obj.EndDate);


            if (obj.ZeroActions)
                exp = exp & (nameof(I.ExecuteAction.DataCount)).Equal(0);
            else
                exp = exp & !(nameof(I.ExecuteAction.DataCount)).Equal(0);

            if (!string.IsNullOrEmpty(obj.ActionTypeName))
                exp = exp & (nameof(I.ExecuteAction.ActionName)).Equal(obj.ActionTypeName);

            request.Filter(exp);
            request.SetPaging(obj.PageIndex, obj.PageRows);
            request.SortBy(new SortList { new Sort(nameof(I.ExecuteAction.StartDate), SortOrder.Descending) });

            var executedActionsInfo = await GetListAsync<I.ExecuteAction>(request);

            var executeactioninfo = new ExecuteAction();
            // The count uses the same filter without paging, so it is the total across all pages.
            // It is copied into TotalRecords on every returned row.
            var Count = await _nsdbContext.CountAsync(GetConnection(request), executeactioninfo.__TableName, exp);
            if (executedActionsInfo.Result.Count > 0)
            {
                foreach (var executeAction in executedActionsInfo.Result)
                {
                    // This is one rule action lookup per returned row. When the rule action is
                    // found, its names replace the row's own ActionName and fill in
                    // RuleActionName.
                    var ruleactioninfo = await GetRuleActionAsync(request, executeAction.RuleActionId);

                    if (ruleactioninfo.Result != null)
                    {
                        executeAction.RuleActionName = ruleactioninfo.Result.RuleActionName;
                        executeAction.ActionName = ruleactioninfo.Result.ActionName;
                    }
                    executeAction.TotalRecords = Count;
                    executeActions.Add(executeAction);
                }
            }


            // Builds the response directly rather than through a success factory. When no rows
            // match, the result is an empty list.
            return new ActionResponse<List<ExecuteAction>> { Result = executeActions };
        }

        /// <summary>
        /// Follows the same load-or-create, copy, save and re-read pattern as the executed action
        /// save. The item is linked to its parent through ExecutedActionId and also stores the
        /// per-item response and executed row.
        /// </summary>
        private async Task<ActionResponse<ExecuteActionItem>> _SaveExecutedActionItemAsync(ActionRequest request, R.ExecuteActionItem obj)
        {
            var srequest = SelectRequest.FromRequest(request);
            E.ExecuteActionItemEntity entity;
            if (!string.IsNullOrEmpty(obj.ExecutedActionItmeId))
            {
                entity = await _nsRepository.GetAsync<E.ExecuteActionItemEntity>(srequest, obj.ExecutedActionItmeId);
            }
            else
            {
                entity = new E.ExecuteActionItemEntity { __IsNewEntity = true };
            }
            entity.ExecuteStatusId = obj.ExecuteStatusId;
            entity.StartDate = obj.StartDate;
            entity.EndDate = obj.EndDate;
            entity.RuleActionId = obj.RuleActionId;
            entity.ActionName = obj.ActionName;
            entity.DataCount = obj.DataCount;
            entity.FilterDataCount = obj.FilterDataCount;
            entity.ItemResponse = obj.ItemResponse;
            entity.ExecutedRow = obj.ExecutedRow;
            entity.ExecutedActionId = obj.ExecutedActionId;
            entity.RefGuId = obj.RefGuId;
            await _nsRepository.SaveAsync(request, entity);
            var ExeActioninfo = await _GetExecutedActionItemAsync(srequest, entity.ExecutedActionItemId);
            var robj = ExeActioninfo.Result;
            return ActionResponse<ExecuteActionItem>.CreateSuccessResponse("saved success", robj);
        }

        /// <summary>
        /// Looks up a single executed action item by id, ANDed onto the request's existing filter.
        /// </summary>
        private async Task<SelectResponse<ExecuteActionItem>> _GetExecutedActionItemAsync(SelectRequest request, string ExecutedActionItemId)
        {
            var filter = (nameof(I.ExecuteActionItem.ExecutedActionItmeId)).Equal(ExecutedActionItemId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetSingleAsync<I.ExecuteActionItem>(request.Filter(filter));
        }
        /// <summary>
        /// Returns every item recorded under one executed action.
        /// </summary>
        private async Task<SelectResponse<List<ExecuteActionItem>>> _GetExecutedActionItemsAsync(SelectRequest request, string ExecutedActionId)
        {
            var filter = (nameof(I.ExecuteActionItem.ExecutedActionId)).Equal(ExecutedActionId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetListAsync<I.ExecuteActionItem>(request.Filter(filter));
        }

        /// <summary>
        /// A request with no identity is rejected with error code 1 before any transaction opens.
        /// An EventGroupId of zero creates a new group; any other value loads the existing one.
        /// After saving, the group is re-read by the id on the saved entity. There is no catch, so
        /// exceptions propagate.
        /// </summary>
        private async Task<ActionResponse<EventGroup>> _SaveEventGroupAsync(ActionRequest request, R.EventGroup obj)
        {
            if (request.Identity == null) return ActionResponse<EventGroup>.CreateErrorResponse("1", "InvalidToken");
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);
                var eventgroupinfo = new SelectResponse<EventGroup>();
                E.EventGroupEntity entity;
                if (obj.EventGroupId == 0)
                {
                    entity = new E.EventGroupEntity { __IsNewEntity = true };
                }
                else
                {
                    entity = await _repository.GetAsync<E.EventGroupEntity>(srequest, obj.EventGroupId);
                }
                entity.__Id = obj.EventGroupId;
                entity.RuleId = obj.RuleId;
                // The flag is set on the caller's request and is not reset, so it stays set after
                // this method returns.
                request.DisableEventLog = true;
                var subres = await _repository.SaveAsync(request, entity);
                entity = subres.Result;
                eventgroupinfo = await _GetEventGroupAsync(srequest, entity.__Id);
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse<EventGroup>.CreateSuccessResponse("Event Group Saved Successfully", eventgroupinfo.Result);
            }

        }

        /// <summary>
        /// Looks up a single event group by id, ANDed onto the request's existing filter.
        /// </summary>
        private async Task<SelectResponse<EventGroup>> _GetEventGroupAsync(SelectRequest request, long EventGroupId)
        {
            var filter = (nameof(I.EventGroup.EventGroupId)).Equal(EventGroupId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetSingleAsync<I.EventGroup>(request.Filter(filter));
        }
        /// <summary>
        /// Looks up a single event group for the rule, ANDed onto the request's existing filter.
        /// </summary>
        private async Task<SelectResponse<EventGroup>> _GetEventGroupByRuleIdAsync(SelectRequest request, long RuleId)
        {
            var filter = (nameof(I.EventGroup.RuleId)).Equal(RuleId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetSingleAsync<I.EventGroup>(request.Filter(filter));
        }

        /// <summary>
        /// Lists the event groups for a rule; the rule id is exposed as the method's first
        /// parameter, RuleId.
        /// </summary>
        [SelectMethod(ApiName = "get eventgroups", AppName = "notificationrule", Description = "get eventgroups", UniqueName = "ellano_automation_eventgroup_geteventgroups", MethodName = "geteventgroups", ModuleName = "platform", PackageName = "ellano",ParamName1 = "RuleId")]
        public async Task<SelectResponse<List<EventGroup>>> GetEventGroupsAsync(SelectRequest request, long RuleId)
        {
            var filter = (nameof(I.EventGroup.RuleId)).Equal(RuleId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetListAsync<I.EventGroup>(request.Filter(filter));
        }

    }
}
