/*
 * Checks the settings of a workflow to-do form action held in a dynamic request object, then
 * returns that same object as the action's result. ExecuteAsync reads text fields from the object,
 * test-runs the configured query unless the task is open or excluded, and for action type 5
 * confirms that a named table and column exist. Any failed check returns an error response before
 * the success response is built.
 */
using System.Dynamic;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;

namespace Ellano.Platform.AutomationUtilities.Providers.ActionProviders
{
    public class WorkFlowToDoActionProvider : BaseFormActionProvider, IFormActionProvider
    {
        public string ControllerClass => "Ellano.Platform.AutomationUtilities.Providers.ActionProviders.WorkFlowToDoActionProvider";
        public string FormActionName => "WorkFlowToDo";
        public string Description => "WorkFlowToDo";
        public UniqueKey UniqueId => Actions.WorkFlowToDo;
        public int ActionType => 1;
        public List<UniqueKey> AppliedApps => new List<UniqueKey>() { Actions.WorkFlowAutomation };

        public async Task<ActionResponse<FormActionResponse>> ExecuteAsync(ActionRequest request, FormActionProviderObject providerObject)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            ExpandoObject obj = providerObject.RequestObject;
            long DefaultPKValue = providerObject.DefaultPKValue;
            IDictionary<string, dynamic> dictObj = obj;
            // Each key must exist with a non-null value. "taskopen" and "exclude" must read as
            // "true" or "false", or bool.Parse below throws.
            string TaskOpen = dictObj["taskopen"].ToString();
            string Exclude = dictObj["exclude"].ToString();
            string Qry = dictObj["query"].ToString();
            int ActionTypeId = Convert.ToInt32(dictObj["actiontype"].ToString());
            string PkItemGroup = dictObj["pkitemgroup"].ToString();
            // The query is required and test-run only when the task is neither excluded nor open.
            if (!bool.Parse(Exclude) && !bool.Parse(TaskOpen))
            {
                if (string.IsNullOrEmpty(Qry))
                {
                    return ActionResponse<FormActionResponse>.CreateErrorResponse("1", "Query is Mandatory");
                }
                try
                {
                    // The returned table is unused. The call only proves that the query runs, and
                    // any exception is reported as an invalid query.
                    var dt = await GetDataTableAsync(srequest, Qry, null);
                }
                catch (Exception)
                {
                    return ActionResponse<FormActionResponse>.CreateErrorResponse("1", "Invalid Query");
                }
            }
            if (ActionTypeId == 5)
            {
                // For example, "orders,order_id" splits into "orders" and "order_id". Only the
                // first two parts are used afterwards.
                if (string.IsNullOrEmpty(PkItemGroup) || !PkItemGroup.Contains(",") || PkItemGroup.Split(",").Count() < 2)
                {
                    return ActionResponse<FormActionResponse>.CreateErrorResponse("fail", "Table Name & Pk Col Name are Mandatory");
                }
                var tableName_Pk = PkItemGroup.Split(',');
                Select select = new Select($"information_schema.columns").Where(Exp.Eq("table_name", tableName_Pk[0]))
             .Where(Exp.Eq("column_name", tableName_Pk[1]))
         .SelectCount();
                // The count is the number of information_schema rows matching both table and
                // column name, so zero means the pair does not exist.
                var count = await _dbContext.ExecuteScalarAsync<int>(GetConnectionAsync(srequest), select.ToString(), InstructionType.Query, select.GetParameters(SqlDialect.Default()));
                if (count == 0)
                {
                    return ActionResponse<FormActionResponse>.CreateErrorResponse("fail", "InCorrect Table Name or PK Col Name");
                }
            }
            if (!bool.Parse(TaskOpen))
            {
                // A closed task has its open count reset on the returned object.
                dictObj["todoopencount"] = 0;
            }
            FormActionResponse formAction_res = new FormActionResponse();
            // This is the same instance as obj, so the reset count above is part of the response.
            formAction_res.Obj = dictObj as ExpandoObject;
            formAction_res.PkValue = DefaultPKValue;
            return ActionResponse<FormActionResponse>.CreateSuccessResponse("Sucess", formAction_res);
        }
    }
}
