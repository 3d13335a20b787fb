/*
 * Loads rows for automation rules as DataTables by wrapping either a stored report query or a
 * whole document-type table in an outer SELECT that filters by tenant and, optionally, by version
 * GUID and extra caller conditions. The main loader turns any failure into an empty table after
 * writing an error log and calling the admin-notification routine, while the external-report
 * variant has no error handling of its own. A private lookup resolves actions from an in-memory
 * list kept on the instance, reloading that list from storage when the wanted action is missing.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;

using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Automation.Infos;
using Ellano.Dependency;
using Ellano.Security.Principal;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Reminders.Managers;
using Ellano.Platform.Automation.Enums;
using Action = Ellano.Platform.Automation.Infos.Action;

namespace Ellano.Platform.Automation.Managers
{

    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {

        /// <summary>
        /// A non-zero ReportId takes precedence, and DocTypeId is then ignored.
        /// </summary>
        public async Task<DataTable> GetDataTableAsync(SelectRequest srequest, string RefGuId, DateTime LastUpdatedDate, long DocTypeId, long ReportId, string SqlWhere)
        {
            SelectRequest selectreq = SelectRequest.FromRequest(srequest);
            DataTable dt = new DataTable();
            try
            {
                string Param = null;
                string query = "";
                if (ReportId != 0)
                {
                    var _reportManager = DependencyConfig.Resolve<Analytics.Managers.IReportManager>();
                    var reportinfo = await _reportManager.GetReportAsync(selectreq, ReportId);
                    // Appending "" turns a null ReportQuery into an empty string.
                    if (reportinfo.Result != null)
                        query = reportinfo.Result.ReportQuery + "";
                }
                else
                {
                    var doctypeinfo = await _doctypeManager.GetDocTypeAsync(selectreq, DocTypeId);
                    if (doctypeinfo.Result != null)
                    {
                        query = "Select * from " + doctypeinfo.Result.DocTypeTableName;
                    }
                }

                // Param is null, and concatenating null adds nothing, so the filter starts at
                // "tenantid=". For example, the query "Select * from Orders", tenant 7 and RefGuId
                // "ab'c" give "Select * from (Select * from Orders) as q where tenantid=7 And
                // versionguid='ab''c'".
                string sql = "Select * from (" + query + ") as q where " + Param + "tenantid=" + selectreq.Identity.TenantId;

                if (!string.IsNullOrEmpty(RefGuId))
                {
                    // Doubling single quotes keeps the GUID inside its quoted SQL literal.
                    sql = sql + " And  versionguid='" + RefGuId.Replace("'", "''") + "'";
                }
                if (!string.IsNullOrEmpty(SqlWhere))
                {
                    // SqlWhere is inserted verbatim inside parentheses, so its own OR terms cannot
                    // widen the tenant filter.
                    sql = sql + " And  ( " + SqlWhere + " )";
                }

                var select = new Ellano.Data.Sql.Select()
                    .AllColumns()
                    .FromQuery(sql);

                // No generated clause names @lastupdateddate, so only the report query or the
                // SqlWhere text can use this value.
                List<Ellano.Data.Parameter> parameters = new List<Ellano.Data.Parameter> { 
                    new Ellano.Data.Parameter($"@lastupdateddate", LastUpdatedDate) 
                };

                dt = await GetDataTableAsync(selectreq, select, parameters);


                // On success, the result comes from the overload that runs the Select with the
                // parameter list.
                return dt;
            }
            catch (Exception ex)
            {
                // The inner message is added only when it differs, so "Timeout" wrapping "Timeout"
                // stays "Timeout", while "Query failed" wrapping "Timeout" becomes "Query failed |
                // Timeout".
                string msg = ex.Message;
                if (ex.InnerException != null)
                {
                    if (ex.Message != ex.InnerException.Message)
                        msg += " | " + ex.InnerException.Message;
                }
                System.Console.WriteLine("ERROR : " + msg);
                var arequest = ActionRequest.FromRequest(srequest);
                await SaveErrorLogAsync(arequest, new { ReportId, DocTypeId, RefGuId }, msg, ex.StackTrace.ToString(), "", 0);
                await SendErrorNotificationToAdminAsync(arequest, msg, ex.StackTrace.ToString());

                // dt is still the empty table created before the try block, so callers receive a
                // table with no rows and no columns rather than an exception.
                return dt;
            }
        }


        public async Task<DataTable> GetExternalReportAsync(SelectRequest request, string RefGuId, long reportid)
        {
            // The new request carries only the caller's Identity, and nothing else from the
            // incoming request is passed on.
            var srequest = new SelectRequest() { Identity = request.Identity };
            DataTable dt = null;
            string Param = null;
            string query = "";
            List<Dictionary<string, object>> externaltokens = new List<Dictionary<string, object>>();
            if (reportid != 0)
            {
                var _reportManager = DependencyConfig.Resolve<Analytics.Managers.IReportManager>();
                var reportinfo = await _reportManager.GetReportAsync(srequest, reportid);
                if (reportinfo.Result != null)
                    query = reportinfo.Result.ReportQuery + "";

                // When reportid is 0, the report is missing or its query is empty, nothing runs
                // and the method returns null.
                if (!string.IsNullOrEmpty(query))
                {
                    string sql = "Select * from (" + query + ") as q where " + Param + "tenantid=" + request.Identity.TenantId;
                    if (!string.IsNullOrEmpty(RefGuId))
                    {
                        sql = sql + " And  versionguid='" + RefGuId.Replace("'", "''") + "'";
                    }

                    var select = new Ellano.Data.Sql.Select()
                        .AllColumns()
                        .FromQuery(sql);

                    dt = await GetDataTableAsync(srequest, select, null);
                }
            }

            return dt;
        }

        /// <summary>
        /// The actions field acts as a per-instance cache of every loaded action. A match must
        /// agree on both ActionId and the caller's tenant, and the first match wins if there are
        /// duplicates.
        /// </summary>
        private async Task<Action> Get_ActionAsync(SelectRequest request, long ActionId)
        {
            Action res = actions.Where(d => d.ActionId == ActionId && d.TenantId == request.Identity.TenantId).FirstOrDefault();
            if (res == null)
            {
                var actionsres = await GetListAsync<Action>(request);
                // The cache is replaced only by a non-empty list, so an empty reload keeps the old
                // entries and the method returns null.
                if (actionsres.Result.Count > 0)
                {
                    actions = actionsres.Result;
                    res = actions.Where(d => d.ActionId == ActionId && d.TenantId == request.Identity.TenantId).FirstOrDefault();

                }
            }
            return res;
        }
        /// <summary>
        /// The error path passes the combined error message as subject and the stack trace as
        /// message.
        /// </summary>
        public async Task SendErrorNotificationToAdminAsync(ActionRequest request, string subject, string message)
        {
            bool disableerrornotification = true;
            if (disableerrornotification)
            {
                return;
            }
            var _usermanager = DependencyConfig.Resolve<IUserManager>();
            var _remindermanager = DependencyConfig.Resolve<IReminderManager>();
            AdminIdentity = await _usermanager.GenerateAdminAuthenticationAsync(request.Identity.TenantId);
            if (AdminIdentity != null)
            {
                Ellano.Platform.Reminders.Requests.RedirectOptions redoptions = new Platform.Reminders.Requests.RedirectOptions();
                var reminderobj = new Platform.Reminders.Requests.Reminder()
                {
                    FromUserId = request.Identity.UserId,
                    ToEllanoId = AdminIdentity.EllanoId,
                    ToUserId = AdminIdentity.UserId,
                    Subject = subject,
                    Message = message,
                    ReminderTypeId = (int)Platform.Reminders.Enums.ReminderType.Automation,
                    ReminderDate = DateTime.UtcNow,
                    UrlType = NotificationType.Workflow.ToString(),
                    RedirectOptions = redoptions,
                };
                await _remindermanager.SendReminderAsync(request, reminderobj);
            }
        }
    }
}
