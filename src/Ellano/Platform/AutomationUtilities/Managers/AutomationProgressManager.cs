/*
 * Reads automation workflows and their to-dos through the base manager's query helpers, and pushes
 * a status change from a workflow down to the installed apps, portlets and reports it lists. A
 * workflow's AppGroup, DashboardGroup and ReportGroup strings are parsed into ids and given the
 * same status id before the workflow row itself is updated. Progress is measured by running each
 * to-do's stored SQL query, where a non-empty result or, in some cases, an open count above zero
 * marks it done. The bulk status method first changes statuses with table-wide updates, then sends
 * each selected workflow through the single-workflow path.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.AutomationUtilities.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;

namespace Ellano.Platform.AutomationUtilities.Managers
{
    /// <summary>
    /// Holds no state of its own and works through the inherited _repository and the BaseManager
    /// helpers GetSingleAsync, GetListAsync, GetDataTableAsync and ExecuteAsync.
    /// </summary>
    public class AutomationProgressManager : BaseManager, IAutomationProgressManager
    {
        [SelectMethod(ApiName = "get automation workflow by id", Description = "Get workflow by id", AppName = "platform", UniqueName = "ellano_platform_automationutilities_getworkflowbyid", MethodName = "getworkflowbyid", ModuleName = "automationutilities", PackageName = "ellano", ParamName1 = "workflowid")]
        public async Task<SelectResponse<AutomationWorkFlow>> GetWorkFlowAsync(SelectRequest srequest, long WorkFlowId)
        {
            // The id condition is ANDed onto whatever filter the request already carries, and the
            // combined filter is written back to the request before the query runs.
            var exp = srequest.Filter();
            exp &= Exp.Eq(AutomationWorkFlow.Property.WorkFlowId.ToString(), WorkFlowId);
            srequest.Filter(exp);
            return await GetSingleAsync<AutomationWorkFlow>(srequest);
        }
        public async Task<SelectResponse<List<AutomationWorkFlow>>> GetAllWorkFlows(SelectRequest srequest)
        {
            // The request's filter is applied as is, so the caller must set it first, as
            // UpdateWorkFlowsStatusAsync does.
            var exp = srequest.Filter();
            srequest.Filter(exp);
            return await GetListAsync<AutomationWorkFlow>(srequest);
        }

        #region "update_status"
        /// <summary>
        /// Each group string is a list of ids separated by '|' or ','. A null or empty string
        /// yields no ids and no update. Apps and portlets are updated directly, and reports go
        /// through IReportManager. Only a report failure produces an error response, and by then
        /// the app and portlet updates have already run.
        /// </summary>
        public async Task<ActionResponse> UpdateStatusAsync(ActionRequest request, string AppGroups, string DashBoardGroups, string ReportGroups, int StatusId)
        {
            if (string.IsNullOrEmpty(AppGroups))
            {
                AppGroups = "";
            }
            if (string.IsNullOrEmpty(DashBoardGroups))
            {
                DashBoardGroups = "";
            }
            if (string.IsNullOrEmpty(ReportGroups))
            {
                ReportGroups = "";
            }
            // For example, "3|5,,7" becomes "3,5,,7", splits into four pieces, and the empty piece
            // is dropped, leaving the ids 3, 5 and 7.
            var AppGroupIds = AppGroups.Replace("|", ",").Split(',').Where(x => !string.IsNullOrEmpty(x)).ToArray();
            var DashBoardGroupIds = DashBoardGroups.Replace("|", ",").Split(',').Where(x => !string.IsNullOrEmpty(x)).ToArray();
            var ReportGroupIds = ReportGroups.Replace("|", ",").Split(',').Where(x => !string.IsNullOrEmpty(x)).ToArray();
            if (AppGroupIds.Length > 0)
            {
                // long.Parse throws on any non-numeric piece, which stops the method before the
                // later groups are processed.
                var AppGroup_Ids = Array.ConvertAll(AppGroupIds, s => long.Parse(s));
                var appgroups_update = new Ellano.Data.Sql.Update("ellano_installedapps")
                        .Value("statusid", StatusId)
                        .Where(Exp.In("installedappid", AppGroup_Ids));
                await _repository.ExecuteAsync(request, appgroups_update);
            }
            if (DashBoardGroupIds.Length > 0)
            {
                var DashboardGroup_Ids = Array.ConvertAll(DashBoardGroupIds, s => long.Parse(s));
                var dashboardgroups_update = new Ellano.Data.Sql.Update("ellano_portlets")
                        .Value("statusid", StatusId)
                        .Where(Exp.In("portletid", DashboardGroup_Ids));
                await _repository.ExecuteAsync(request, dashboardgroups_update);
            }
            if (ReportGroupIds.Length > 0)
            {
                // The report manager is resolved from DependencyConfig on each call rather than
                // held in a field.
                var _reportManager = DependencyConfig.Resolve<IReportManager>();
                var ReportGroup_Ids = Array.ConvertAll(ReportGroupIds, s => long.Parse(s));
                var res = await _reportManager.UpdateReports_StatusAsync(request, ReportGroup_Ids, StatusId);
                if (res.Status == ResponseStatus.Failure)
                {
                    return ActionResponse.CreateErrorResponse("1", res.Message);
                }
            }


            return ActionResponse.CreateSuccessResponse("Status Changed Successfully", null);
        }
        #endregion "update_status"
        #region "UpdateWorkFlowStatusAync"
        /// <summary>
        /// Loads the workflow first and returns an error if it does not exist. It then applies the
        /// status to the workflow's groups, updates the workflow row, and reloads the workflow so
        /// the response carries the stored values after the change.
        /// </summary>
        [ActionMethod(ApiName = "update workflow status", Description = "To update workflow status", AppName = "platform", UniqueName = "ellano_platform_automationutilities_updateworkflowstatus", MethodName = "updateworkflowstatus", ModuleName = "automationutilities", PackageName = "ellano", ParamName1 = "workflowid", ParamName2 = "statusid")]
        public async Task<ActionResponse> UpdateWorkFlowStatusAsync(ActionRequest request, long WorkFlowId, int StatusId)
        {
            var srequest = SelectRequest.FromRequest(request);
            var workFlowInfo = await GetWorkFlowAsync(srequest, WorkFlowId);
            if (workFlowInfo.Result == null)
            {
                return ActionResponse.CreateErrorResponse("1", "WorkFlow Not Found");
            }

            //update appgroups
            var AppGroups = workFlowInfo.Result.AppGroup;
            var DashboardGroups = workFlowInfo.Result.DashboardGroup;
            var ReportGroups = workFlowInfo.Result.ReportGroup;
            // The group cascade runs before the workflow row is written, so the groups receive the
            // new status even when the later workflow update does not take effect.
            await UpdateStatusAsync(request, AppGroups, DashboardGroups, ReportGroups, StatusId);
            var workflow_update = new Ellano.Data.Sql.Update("ellanoautomationutilities_workflows")
                     .Value("statusid", StatusId)
                     .Where(Exp.Eq("workflowid", WorkFlowId));
            await _repository.ExecuteAsync(request, workflow_update);
            // The same srequest is reused here, so the id filter is ANDed with itself, which still
            // selects only this workflow.
            workFlowInfo = await GetWorkFlowAsync(srequest, WorkFlowId);
            return ActionResponse.CreateSuccessResponse("Status Changed Successfully", workFlowInfo);
        }
        #endregion "UpdateWorkFlowStatusAync"
        #region "UpdateWorkFlowsStatusAync"
        /// <summary>
        /// Obj must contain the key "workflowids" holding a JSON array of longs, and a missing key
        /// throws from the dictionary indexer.
        /// </summary>
        [ActionMethod(ApiName = "update workflows status", Description = "To update workflows status", AppName = "platform", UniqueName = "ellano_platform_automationutilities_updateworkflowsstatus", MethodName = "updateworkflowsstatus", ModuleName = "automationutilities", PackageName = "ellano")]
        public async Task<ActionResponse> UpdateWorkFlowsStatusAsync(ActionRequest request, ExpandoObject Obj)
        {
            IDictionary<string, object> dictObj = Obj;
            // The cast to dynamic makes the DeserializeJson overload bind at run time to the
            // value's actual type.
            List<long> WorkFlowIds = JsonHelper.DeserializeJson<List<long>>((dynamic)dictObj["workflowids"]);
            var srequest = SelectRequest.FromRequest(request);
            // Sets statusid 2 on every workflow that is not preactive and not in the list. This
            // changes only the workflow rows and leaves their groups as they are.
            var query = new Ellano.Data.Sql.Update("ellanoautomationutilities_workflows")
                        .Value("statusid", 2)
                        .Where(Exp.Eq("preactive", false))
                        .Where(!Exp.In("workflowid", WorkFlowIds));
            await _repository.ExecuteAsync(request, query);

            // Sets statusid 1 on every preactive workflow, whether or not it is listed.
            var updatequery = new Ellano.Data.Sql.Update("ellanoautomationutilities_workflows")
                        .Value("statusid", 1)
                        .Where(Exp.Eq("preactive", true));
            await _repository.ExecuteAsync(request, updatequery);

            // Selects the listed workflows plus all preactive ones for the cascade below. For
            // example, with ids [4, 9], preactive workflow 6 and unlisted workflow 7, workflow 7
            // gets status 2 on its row only, while 4, 9 and 6 each go through
            // UpdateWorkFlowStatusAsync with status 1.
            var exp = Exp.In(AutomationWorkFlow.Property.WorkFlowId.ToString(), WorkFlowIds);
            exp |= Exp.Eq(AutomationWorkFlow.Property.PreActive.ToString(), true);

            // Unlike the getters, this replaces the request's filter instead of ANDing onto it.
            srequest.Filter(exp);
            var _workFlowsInfo = await GetAllWorkFlows(srequest);
            for (int i = 0; i < _workFlowsInfo.Result.Count; i++)
            {
                var _workFlow = _workFlowsInfo.Result[i];
                // Each call builds its own SelectRequest from request, so the filter set above
                // does not reach it.
                var res = await UpdateWorkFlowStatusAsync(request, _workFlow.WorkFlowId, 1);
            }
            return ActionResponse.CreateSuccessResponse("Status Changed Successfully", null);
        }
        #endregion "UpdateWorkFlowsStatusAync"
        #region "GetWorkFlowToDoAsync"
        /// <summary>
        /// Fetches one to-do by id, ANDed onto the request's existing filter.
        /// </summary>
        public async Task<SelectResponse<AutomationToDo>> GetWorkFlowToDoAsync(SelectRequest srequest, long ToDoId)
        {
            var exp = srequest.Filter();
            exp &= Exp.Eq(AutomationToDo.Property.ToDoId.ToString(), ToDoId);
            srequest.Filter(exp);
            return await GetSingleAsync<AutomationToDo>(srequest);
        }
        #endregion "GetWorkFlowToDoAsync"
        #region "GetWorkFlowToDosAsync"
        /// <summary>
        /// Fetches every to-do of one workflow, ANDed onto the request's existing filter.
        /// </summary>
        public async Task<SelectResponse<List<AutomationToDo>>> GetWorkFlowToDosAsync(SelectRequest srequest, long WorkFlowId)
        {
            var exp = srequest.Filter();
            exp &= Exp.Eq(AutomationToDo.Property.WorkFlowId.ToString(), WorkFlowId);
            srequest.Filter(exp);
            return await GetListAsync<AutomationToDo>(srequest);
        }
        #endregion "GetWorkFlowToDosAsync"
        #region "DeleteWorkFlowToDoAsync"
        [ActionMethod(ApiName = "delete workflow todo", Description = "To Delete workflow todo", AppName = "platform", UniqueName = "ellano_platform_automationutilities_deleteworkflowtodo", MethodName = "deleteworkflowtodo", ModuleName = "automationutilities", PackageName = "ellano", ParamName1 = "todoid")]
        public async Task<ActionResponse> DeleteWorkFlowToDoAsync(ActionRequest request, long ToDoId)
        {
            var srequest = SelectRequest.FromRequest(request);
            // The delete is built as raw SQL text with the numeric id appended. An id with no
            // matching row still returns success.
            var del_qry = "delete from ellanoautomationutilities_progesstodos where todoid = " + ToDoId.ToString();
            await ExecuteAsync(srequest, del_qry);
            return ActionResponse.CreateSuccessResponse("Deleted ToDo Successfully", null);
        }
        #endregion "DeleteWorkFlowToDoAsync"
        #region "UpdateToDoOpenCountAsync"
        /// <summary>
        /// Applies only to to-dos whose TaskOpen flag is set. The column is set to 1 or 0 rather
        /// than incremented, so opening a to-do repeatedly keeps it at 1.
        /// </summary>
        [ActionMethod(ApiName = "workflows opentask", Description = "To change workflow opentask", AppName = "platform", UniqueName = "ellanoplatform_ellanoautomationutilieworkflowsopentask", MethodName = "workflowsopentask", ModuleName = "automationutilities", PackageName = "ellano", ParamName1 = "todoid", ParamName2 = "istodoopened")]
        public async Task<ActionResponse> UpdateToDoOpenCountAsync(ActionRequest request, long ToDoId, bool IsToDoOpened)
        {
            var srequest = SelectRequest.FromRequest(request);
            var toDoInfo = await GetWorkFlowToDoAsync(srequest, ToDoId);
            if (toDoInfo.Result == null)
            {
                return ActionResponse.CreateErrorResponse("1", "Work Flow ToDo Not Found");
            }
            if (toDoInfo.Result.TaskOpen == false)
            {
                return ActionResponse.CreateErrorResponse("1", "Work Flow ToDo is not Open Task Type");
            }
            int ToDoOpenCount = IsToDoOpened == true ? 1 : 0;
            var query = new Ellano.Data.Sql.Update("ellanoautomationutilities_progesstodos")
                        .Value("ToDoOpenCount", ToDoOpenCount)
                        .Where(Exp.Eq("todoid", ToDoId));
            await _repository.ExecuteAsync(request, query);
            return ActionResponse.CreateSuccessResponse("To Do Open Status Changed Successfully", null);
        }
        #endregion "UpdateToDoOpenCountAsync"
        #region "GetOverAllPercentage"
        [SelectMethod(ApiName = "get overall percentage", Description = "To get overall percentage", AppName = "platform", UniqueName = "ellano_platform_automationutilities_getoverallpercentage", MethodName = "getoverallpercentage", ModuleName = "automationutilities", PackageName = "ellano")]
        public async Task<SelectResponse<decimal>> GetOverAllPercentage(SelectRequest srequest)
        {
            decimal Percentage = 0;
            var exp = srequest.Filter();
            exp &= Exp.Eq(AutomationToDo.Property.IsPreTask.ToString(), 1);
            exp &= Exp.Eq(AutomationToDo.Property.IsCompleted.ToString(), false);
            srequest.Filter(exp);
            var todosInfo = await GetListAsync<AutomationToDo>(srequest);
            if (todosInfo.Result.Count > 0)
            {
                decimal TotalToDosCount = todosInfo.Result.Count;
                decimal CompletedToDosCount = 0;
                if (TotalToDosCount == 0)
                    return SelectResponse<decimal>.CreateSuccessResponse("Success", Percentage, 0);
                for (int i = 0; i < TotalToDosCount; i++)
                {
                    var query = todosInfo.Result[i].Query;
                    var ToDoOpenCount = todosInfo.Result[i].ToDoOpenCount;
                    if (!string.IsNullOrEmpty(query))
                    {
                        // Each to-do's query runs as a separate round trip, so the cost grows with
                        // the number of to-dos.
                        var dt = await GetDataTableAsync(srequest, query);
                        if (dt.Rows.Count > 0)
                            CompletedToDosCount++;
                    }
                    else
                    {
                        if (ToDoOpenCount > 0)
                            CompletedToDosCount++;

                    }
                }
                // The division is done in decimal and is not rounded. For example, 1 done out of 3
                // gives 33.33… rather than 33.
                Percentage = CompletedToDosCount / TotalToDosCount * 100;
            }
            return SelectResponse<decimal>.CreateSuccessResponse("Success", Percentage, 0);
        }
        #endregion "GetOverAllPercentage"
        #region "GetWorkFlowToDosDetailsAsync"
        /// <summary>
        /// Splits a workflow's to-dos into completed and pending lists and computes a completion
        /// percentage. StageId is reset to 0 and set to 1 only for completed to-dos, and ActionType
        /// 5 to-dos also get a RecordId filled in.
        /// </summary>
        [SelectMethod(ApiName = "get workflow to do details", Description = "To get workflow to dos details", AppName = "platform", UniqueName = "ellano_platform_automationutilities_getworkflowtododetails", MethodName = "getworkflowtodosdetails", ModuleName = "automationutilities", PackageName = "ellano", ParamName1 = "workflowid")]
        public async Task<SelectResponse<IDictionary<string, object>>> GetWorkFlowToDosDetailsAsync(SelectRequest srequest, long WorkFlowId)
        {
            var todosInfo = await GetWorkFlowToDosAsync(srequest, WorkFlowId);
            var completedTodos = new List<AutomationToDo>();
            var pendingTodos = new List<AutomationToDo>();
            decimal percentage = 0;
            decimal completedTodosCount = 0;
            // Excluded to-dos are left out of the divisor but still appear in the pending list.
            decimal requiredTodosCount = todosInfo.Result.Count(t => !t.Exclude);
            for (int i = 0; i < todosInfo.Result.Count; i++)
            {
                var todo = todosInfo.Result[i];
                todo.StageId = 0;
                var query = todo.Query;
                var exclude = todo.Exclude;
                if (todo.ActionType == 5)
                {
                    // PKItemGroup must have the form "table,keycolumn". A value without a comma
                    // throws when pkinfo[1] is read.
                    var pkinfo = todo.PKItemGroup.Split(',');
                    var schemaname = pkinfo[0];
                    var keyitem = pkinfo[1];
                    var firstRowQuery = "select * from " + schemaname + " limit 1";
                    var dt = await GetDataTableAsync(srequest, firstRowQuery);
                    if (dt.Rows.Count > 0)
                    {
                        // The key column of the first row returned becomes the to-do's RecordId.
                        // If the table is empty, RecordId keeps whatever value it had.
                        var recordid = Convert.ToInt64(dt.Rows[0][keyitem]);
                        todo.RecordId = recordid;
                    }
                }
                // To-dos that are excluded or have no query go straight to pending without running
                // anything.
                if (!string.IsNullOrEmpty(query) && !exclude)
                {
                    var dt = await GetDataTableAsync(srequest, query);
                    // Here an open count above zero also completes a to-do that has a query,
                    // unlike GetOverAllPercentage, which looks at the open count only for to-dos
                    // without a query.
                    if (dt.Rows.Count > 0 || todo.ToDoOpenCount > 0)
                    {
                        todo.StageId = 1;
                        completedTodosCount++;
                        completedTodos.Add(todo);
                    }
                    else
                    {
                        pendingTodos.Add(todo); ;
                    }
                }
                else
                {
                    pendingTodos.Add(todo);
                }
            }
            if (requiredTodosCount != 0)
            {
                // The divisor counts the to-dos that are not excluded, including ones without a
                // query, which always land in pending. For example, 1 completed out of 4 listed
                // gives 25.
                percentage = (completedTodosCount) / requiredTodosCount * 100;
            }
            // The response is built with an initializer that sets only Result, holding the two
            // lists and the percentage under fixed keys.
            return new SelectResponse<IDictionary<string, object>>
            {
                Result = new Dictionary<string, object>
                {
                    { "completedTodos", completedTodos },
                    { "pendingTodos", pendingTodos },
                    { "percentage", percentage }
                }
            };
        }
        #endregion "GetWorkFlowToDosDetailsAsync"
    }
}
