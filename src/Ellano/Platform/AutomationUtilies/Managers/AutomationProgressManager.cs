/*
 * Manages automation workflows and their progress to-dos, stored in a workflows table and a to-dos
 * table, through action and select methods. Workflow status is held in statusid: the by-id change
 * writes 1 or 2, and the bulk change writes the requested status to the listed workflows, 2 to the
 * other workflows, and 1 to those flagged preactive. A to-do is judged filled by running the SQL
 * text stored in its query column and checking whether it returns rows. The open-task method
 * rewrites that column, and both percentage methods read it. Writes go either through the
 * repository with the Update builder or as raw SQL through a resolved IDbContext on the connection
 * from GetConnectionAsync.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Threading.Tasks;
using System.Dynamic;
using System.Text.Json;
using Ellano.Data;
using Ellano.Platform;
using Ellano.Platform.AutomationUtilities.Infos;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;
using Ellano.Dependency;

namespace Ellano.Platform.AutomationUtilies.Managers
{
    public class AutomationProgressManager : BaseManager, IManager
    {
        //table variables
        public readonly string WORKFLOW_TABLE = "ellanoautomationutilies_workflows";
        /// <summary>
        /// Some queries below spell these table names inline instead of using the fields, so
        /// renaming a table means changing both places.
        /// </summary>
        public readonly string WORKFLOWTODO_TABLE = "ellanoautomationutilities_progesstodos";
        /// <summary>
        /// To Delete workflows todo
        /// </summary>
        [ActionMethod(PackageName = "ellano", ModuleName = "automationutilies", AppName = "workflows", MethodName = "workflowstododeletebyid", Description = "To delete workflows todo", ApiName = "ellanoautomationutilies workflows todo delete item", UniqueName = "ellanoplatform_ellanoautomationutiliesworkflowtododeletebyid", ParamName1 = "todoid")]
        public async Task<ActionResponse> WorkFlowsTodoDeleteByIdAsync(ActionRequest request, long todoid)
        {
            //DbContext
            var dbcon = DependencyConfig.Resolve<IDbContext>();
            string query = $"delete from  {WORKFLOWTODO_TABLE} where todoid={todoid}";
            // This delete runs through the resolved IDbContext on the connection from
            // GetConnectionAsync(request), not through _repository.ExecuteAsync.
            await dbcon.ExecuteAsync( GetConnectionAsync(request), query, Ellano.Data.Enums.InstructionType.Sql);
            return ActionResponse.CreateSuccessResponse(Message: "Delete todo Successfully");
        }


        // To Change Status Workflows
        [ActionMethod(PackageName = "ellano", ModuleName = "automationutilies", AppName = "workflows", MethodName = "workflowsstatuschange", Description = "To change workflow status", ApiName = "ellanoautomationutilies workflows status change", UniqueName = "ellanoplatform_ellanoautomationutiliesworkflowstatuschange")]
        public async Task<ActionResponse> WorkFlowsStatusChangeAsync(ActionRequest request, ExpandoObject Obj)
        {
            //list of id to update
            IDictionary<string, object> dictObj = Obj as IDictionary<string, object>;
            // Both values are read by key, so a missing "workflowsids" or "statusid" throws
            // KeyNotFoundException. The dynamic cast lets the runtime pick the
            // JsonSerializer.Deserialize overload from the stored value's actual type.
            List<long> workflowsids = JsonSerializer.Deserialize<List<long>>((dynamic)dictObj["workflowsids"]);
            int statusidValue = JsonSerializer.Deserialize<int>((dynamic)dictObj["statusid"]);
            //create query
            Update update = new Update(WORKFLOW_TABLE);
            // params for the update
            var parameters = new Dictionary<string, object>();
            parameters.Add("statusid", statusidValue);
            // Step one gives each listed workflow the requested status.
            update.Values(parameters).Where(Exp.In("workflowid", workflowsids));
            var response = await _repository.ExecuteAsync(request, update);
            string workIdsString = string.Join(",", workflowsids);
            //DbContext
            var dbcon = DependencyConfig.Resolve<IDbContext>();
            //Query
            string query = "update "+ WORKFLOW_TABLE + " set statusid = 2 where " + (workflowsids.Count > 0 ? "workflowid not in (" + workIdsString + ") and " : "") + " preactive=false";
            await dbcon.ExecuteAsync(GetConnectionAsync(request), query, Ellano.Data.Enums.InstructionType.Sql);
            // This step runs last, so preactive workflows end at 1 even when they were listed with
            // another status. Example: ids [4,7] with statusid 3, where 7 is preactive and 4 is
            // not. Workflow 4 ends at 3, 7 at 1, and every other non-preactive workflow at 2.
            string differntQuery = "update " + WORKFLOW_TABLE + " set statusid=1 where preactive=true";
            await dbcon.ExecuteAsync(GetConnectionAsync(request), differntQuery, Ellano.Data.Enums.InstructionType.Sql);
            return ActionResponse.CreateSuccessResponse(Message: "Status Changed Successfully");
        }
        // To Change Status Workflows By Id
        [ActionMethod(PackageName = "ellano", ModuleName = "automationutilies", AppName = "workflows", MethodName = "workflowsstatuschangebyid", Description = "To change workflow status by id", ApiName = "ellanoautomationutilies workflows status change by id", UniqueName = "ellanoplatform_ellanoautomationutiliesworkflowstatuschangebyid", ParamName1 = "workflowid", ParamName2 = "istrue")]
        public async Task<ActionResponse> WorkFlowsStatusChangeByIdAsync(ActionRequest request, long workflowid, bool istrue)
        {
            //create query
            Update update = new Update(WORKFLOW_TABLE);
            // params for the update
            var parameters = new Dictionary<string, object>();
            // true maps to status 1 and false to 2. The repository result is discarded and success
            // is always returned.
            if (istrue)
            {
                parameters.Add("statusid", 1);
            }
            else
            {
                parameters.Add("statusid", 2);
            }
            //list of id to update
            var ids = new List<long>() { workflowid };
            // A one-item IN list targets only this workflow.
            update.Values(parameters).Where(Exp.In("workflowid", ids));
            var response = await _repository.ExecuteAsync(request, update);
            return ActionResponse.CreateSuccessResponse(Message: "Status Changed Successfully");
        }
        // To Change Default Workflows By Id
        [ActionMethod(PackageName = "ellano", ModuleName = "automationutilies", AppName = "workflows", MethodName = "workflowsdefaultchangebyid", Description = "To change workflow default by id", ApiName = "ellanoautomationutilies workflows default change by id", UniqueName = "ellanoplatform_ellanoautomationutilieworkflowsdefaultchangebyid", ParamName1 = "workflowid", ParamName2 = "istrue")]
        public async Task<ActionResponse> WorkFlowsDefaultChangeByIdAsync(ActionRequest request, long workflowid, bool istrue)
        {
            //create query
            Update update = new Update(WORKFLOW_TABLE);
            // params for the update
            var parameters = new Dictionary<string, object>();
            // preactive decides which workflows WorkFlowsStatusChangeAsync forces to 1. Changing
            // it here does not touch statusid, so it takes effect on the next bulk change.
            if (istrue)
            {
                parameters.Add("preactive", true);
            }
            else
            {
                parameters.Add("preactive", false);
            }
            //list of id to update
            var ids = new List<long>() { workflowid };
            update.Values(parameters).Where(Exp.In("workflowid", ids));
            var response = await _repository.ExecuteAsync(request, update);
            return ActionResponse.CreateSuccessResponse(Message: "Status Changed Successfully");
        }

        // To Change OpenTask
        [ActionMethod(PackageName = "ellano", ModuleName = "automationutilies", AppName = "workflows", MethodName = "workflowsopentask", Description = "To change workflow opentask", ApiName = "ellanoautomationutilies workflows opentask", UniqueName = "ellanoplatform_ellanoautomationutilieworkflowsopentask", ParamName1 = "todoid", ParamName2 = "istrue")]
        public async Task<ActionResponse> WorkFlowsOpenTaskAsync(ActionRequest request, long todoid, bool istrue)
        {

            //To get status
            var srequest= SelectRequest.FromRequest(request);
            // filter for set the value
            var exp = srequest.Filter();
            exp &= Exp.Eq(AutomationTodos.Property.TodoId.ToString(), todoid);
            srequest.Filter(exp);
            var list = await GetListAsync<AutomationTodos>(srequest);
            // A missing to-do and a to-do that is not an open task both get a success response, so
            // callers can tell these outcomes apart only by the message.
            if (list.Result.Count > 0)
            {
                AutomationTodos curr = list.Result[0];
                if (!curr.TaskOpen)
                    return ActionResponse.CreateSuccessResponse(Message: "Workflow Todo is not opentask type");

                Update update = new Update(WORKFLOWTODO_TABLE);
                // params for the update
                var parameters = new Dictionary<string, object>();
                if (istrue)
                {
                    // Instead of a flag, the to-do's query column is overwritten. Both percentage
                    // methods count a to-do as filled when its query returns rows, so this text
                    // marks it filled whenever the to-dos table holds any row.
                    parameters.Add("query", $"select workflowid from ellanoautomationutilities_progesstodos limit 1");
                }
                else
                {
                    // This text returns rows only if some to-do has workflowid 0, so the to-do
                    // reads as unfilled unless such a row exists.
                    parameters.Add("query", $"select workflowid from ellanoautomationutilities_progesstodos where workflowid=0 limit 1");
                }
                //list of id to update
                var ids = new List<long>() { todoid };
                update.Values(parameters).Where(Exp.In("todoid", ids));
                var response = await _repository.ExecuteAsync(request, update);
                return ActionResponse.CreateSuccessResponse(Message: "Status Changed Successfully");
            }
            // Reached when no to-do has this id.
            return ActionResponse.CreateSuccessResponse(Message: "Workflow Todo Id not found");
        }

        // To get todo workflows by id with pertanage
        [SelectMethod(PackageName = "ellano", ModuleName = "automationutilies", AppName = "workflows", MethodName = "getworkflowstatusbyid", Description = "To get todo workflows by id with pertanage", ApiName = "ellanoautomationutilies get status id", UniqueName = "ellanoplatform_ellanoautomationutiliesgetstatusworkflows", ParamName1 = "workflowid")]
        public async Task<SelectResponse<IDictionary<string, object>>> GetWorkflowstatusByIdAsync(SelectRequest srequest, long workflowid)
        {
            String queryString;
            bool ifOptional = false;
            var exp = srequest.Filter();
            // The caller's filter is narrowed to one workflow, and the same srequest is then
            // passed to every GetDataTableAsync call in the loop.
            exp &= Exp.Eq(AutomationTodos.Property.WorkflowId.ToString(), workflowid);
            srequest.Filter(exp);
            var rowList = await GetListAsync<AutomationTodos>(srequest);
            List<AutomationTodos> npColumns = new List<AutomationTodos>();
            List<AutomationTodos> pColumns = new List<AutomationTodos>();
            // count of non optional todos
            decimal requiredTodos = 0;

            // count of total todos
            decimal totalTodos = 0;

            // Each to-do starts at StageId 0 and moves to 1 only if its query returns rows.
            // requiredTodos counts the non-excluded to-dos and is the divisor. totalTodos is
            // incremented only for the to-dos that move to 1.
            foreach (var currRow in rowList.Result)
            {
                currRow.StageId = 0;
                queryString = currRow.Query;
                ifOptional = currRow.Exclude;
                if (!ifOptional)
                    requiredTodos++;
                // For action type 5, PKItemGroup must hold "table,column", or the [1] index
                // throws. This lookup runs even for excluded to-dos.
                if (currRow.ActionType == 5)
                {
                    // To split the pkitem.
                    var pkItemSplit = currRow.PKItemGroup.Split(',');
                    var pkItems = pkItemSplit[0];
                    var pkItemIdName = pkItemSplit[1];
                    var pkQueryString = "select * from " + pkItems + " limit 1";
                    //Query to get the table columns
                    var npres = await GetDataTableAsync(srequest, pkQueryString, null);
        
                    if (npres.Rows.Count > 0)
                    {
                        // The first row's value in the named column becomes PkItemId. An empty
                        // table leaves it unchanged, and Convert.ToInt64 throws on DBNull or
                        // non-numeric text.
                        long pkItemId = Convert.ToInt64(npres.Rows[0][pkItemIdName]);
                        currRow.PkItemId = pkItemId;
                    }

                }
                // Excluded to-dos and those with a null or empty query go to pending without
                // running anything.
                if (queryString != null && queryString != "" && !ifOptional)
                {
                    //Query to get the table columns
                    var pres = await GetDataTableAsync(srequest, queryString, null);
                    if (pres.Rows.Count > 0)
                    {
                        currRow.StageId = 1;
                        totalTodos++;
                        pColumns.Add(currRow);
                    }
                    else
                    {
                        npColumns.Add(currRow);
                    }
                }
                else
                {
                    npColumns.Add(currRow);
                }
            }
            decimal percentage = 0;
            // With 3 non-excluded to-dos, of which 2 queries return rows, decimal math gives 2 / 3
            // * 100 = 66.666…. With no non-excluded to-dos the percentage stays 0 instead of
            // dividing by zero.
            if (requiredTodos != 0)
                percentage = (totalTodos) / requiredTodos * 100;
            var filledandnonfill = new Dictionary<String, Object>();
            filledandnonfill["completedTodos"] = pColumns;
            filledandnonfill["pendingTodos"] = npColumns;
            filledandnonfill["percentage"] = percentage;
            return new SelectResponse<IDictionary<string, object>>
            {
                Result = filledandnonfill,
            };
        }

        // by get total percentage workflow todos
        [SelectMethod(PackageName = "ellano", ModuleName = "automationutilies", AppName = "workflows", MethodName = "getworkflowspercentage", Description = "To get total percentage of workflow todos", ApiName = "ellanoautomationutilies get total percentage todo", UniqueName = "ellanoplatform_ellanoautomationutiliesgetpercentageworkflowtodo")]
        public async Task<SelectResponse<decimal>> GetTotalPercentageWorkflowTodos(SelectRequest srequest)
        {
            //query string
            string queryString;


            // count of filled todos
            decimal filledTodos = 0;
            // count of total todos
            decimal totalTodos = 0;
            decimal percentage = 0;

            //Query to get the table columns
            var options = await GetDataTableAsync(srequest, "select * from ellanoautomationutilies_workflows workflow inner join ellanoautomationutilities_progesstodos todos on workflow.workflowid=todos.workflowid where workflow.statusid=1 and exclude=false", null);

            // The join keeps only non-excluded to-dos of workflows with statusid 1, so to-dos of
            // workflows at other statuses are ignored. With no such rows the result is 0.
            if (options.Rows.Count > 0)
            {


                // get the total no of todos
                totalTodos = options.Rows.Count;
                foreach (DataRow dRow in options.Rows)
                {
                    // to get query for each row
                    queryString = dRow["query"] as string;
                    // A row with a null or empty query still counts in the total but can never be
                    // filled.
                    if (queryString != null && queryString != "")
                    {
                        //Query to get the table columns
                        var pres = await GetDataTableAsync(srequest, queryString, null);
                        if (pres.Rows.Count > 0)
                        {
                            filledTodos++;
                        }
                    }
                }

                // using formula 
                // (count of filled todos / count of total todos * 100) to get percentage
                if (totalTodos == 0)
                    return SelectResponse<decimal>.CreateSuccessResponse(Message: "success",percentage);
                // For example, 4 joined rows of which 1 query returns rows gives 1 / 4 * 100 = 25.
                percentage = (filledTodos / totalTodos) * 100;
            }
            return SelectResponse<decimal>.CreateSuccessResponse(Message: "success",percentage);
        }
        /// <summary>
        /// The select is built from the workflows table with all columns and no where clause.
        /// </summary>
        public async Task<SelectResponse<DataTable>> GetAllWorkflows(SelectRequest srequest)
        {
            Select WorkFlowData = new Select().AllColumns()
                                       .From(WORKFLOW_TABLE);
            DataTable WorkFlowRes = await this.GetDataTableAsync(srequest, WorkFlowData, null);


            if (WorkFlowRes.Rows.Count > 0)
            {
                return new SelectResponse<DataTable>
                {
                    Result = WorkFlowRes,
                };
            }
            // An empty table gives a null Result rather than an empty DataTable, so callers must
            // check for null.
            return new SelectResponse<DataTable> { Result = null };
        }
    }
}
