/*
 * Stores active event log rows and reads event logs and user timelines. SaveActiveEventLogAsync
 * validates the request, loads or creates the row, and saves it inside a request transaction that
 * it commits only when it opened that transaction. _GetEventLogsAsync filters logs by RefGuId
 * through the expression API. The two SelectMethod endpoints instead build raw SQL text, run it
 * through GetDataTableAsync, and turn the rows into dictionaries keyed by column alias.
 */
using System;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using System.Collections.Generic;
using System.Linq;
using Ellano.Data.Expressions;
using Ellano.Platform.Managers;
using System.Text.Json;
using Ellano.Data.Sql;
using Ellano.Platform.Objects;
using Newtonsoft.Json;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {

        /// <summary>
        /// With no identity on the request this returns null rather than an error response. A
        /// failed validation comes back with Code "1" and the validation message and status, and a
        /// successful save returns only a message with no saved record.
        /// </summary>
        public async Task<ActionResponse<Infos.ActiveEventLog>> SaveActiveEventLogAsync(ActionRequest request, Requests.ActiveEventLog obj)
        {
           
            if(request.Identity == null) return null;
            var validationresult = await obj.ValidateAsync(request);
            if(validationresult.Status == ResponseStatus.Error)
            {
                var error = new ActionResponse<Infos.ActiveEventLog>();
                error.Code = "1";
                error.Message = validationresult.Message;
                error.Status = validationresult.Status;
                return error;
            }
            ActiveEventLogEntity entity;
            using(RequestTransaction requestTrans = await ((Request)(request)).BeginTransactionAsync("SaveActiveEventLogAsync", "/opt/galmelio/ellano/platform.automation/Platform.Automation/Managers/Rules/RuleManager.EventLogs.Async.cs", 522))
            {
                SelectRequest srequest = new SelectRequest(request.Transaction){ Identity = ((Request)(request)).Identity };
                // An ActiveEventLogId of zero starts a new entity. Any other value loads the
                // stored row, and every field below then overwrites it.
                if(obj.ActiveEventLogId == 0)
                {
                    entity = new ActiveEventLogEntity { __Id = (long)0 };
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = await _repository.GetAsync<ActiveEventLogEntity>(srequest, obj.ActiveEventLogId);
                }
                
                // A zero UserId or ParentUserId falls back to the matching value on the caller's
                // identity.
                entity.UserId = obj.UserId == 0 ? srequest.Identity.UserId : obj.UserId;
                entity.CommentId = obj.CommentId;
                entity.EventId = obj.EventId;
                entity.OldValue = obj.OldValue;
                entity.NewValue = obj.NewValue;
                entity.EventLogStatusId = (Int32)obj.EventLogStatus;
                entity.RefId = obj.RefId;
                entity.RefGuId = obj.RefGuId;
                entity.IconColor = obj.IconColor;
                entity.Keys = obj.Keys;
                entity.UpdatedColumnName = obj.UpdatedColumnName;
                entity.RuleActionId = obj.RuleActionId;
                entity.ParentUserId = obj.ParentUserId == 0 ? srequest.Identity.ParentUserId : obj.ParentUserId;
                // The whole request identity is serialized with System.Text.Json and stored on the
                // row.
                entity.AuthenticationToken = System.Text.Json.JsonSerializer.Serialize(request.Identity);
                entity.AuditId = obj.AuditId;
                // A priority of zero is stored as 1, while any other value is kept, so 0 becomes 1
                // and 3 stays 3.
                entity.Priority = obj.Priority == 0 ? 1 : obj.Priority;
                entity.TransactionId = obj.TransactionId;


                // Event logging is switched off so that saving this log row is not itself logged.
                // The flag is not reset here, so it stays true on the request for later work in
                // the same request.
                request.DisableEventLog = true;
                var subres = await _repository.SaveAsync<ActiveEventLogEntity>(request, entity);
                entity = subres.Result;

                // Only the call that opened the transaction commits it; inside an outer
                // transaction the outer caller decides.
                if(requestTrans.StartedLocal) await ((Request)(request)).CommitTransactionAsync(false, "SaveActiveEventLogAsync", "/opt/galmelio/ellano/platform.automation/Platform.Automation/Managers/Rules/RuleManager.EventLogs.Async.cs", 558);
            }
            
            return ActionResponse<Infos.ActiveEventLog>.CreateSuccessResponse("EventLog Saved Successfully");
        }

        /// <summary>
        /// The RefGuId match is ANDed with any filter already on the request, and the combined
        /// filter is set back on it.
        /// </summary>
        async Task<SelectResponse<List<EventLog>>> _GetEventLogsAsync(SelectRequest request, string RefGuId)
        {
            var filter = Exp.Eq(EventLog.Property.RefGuId.ToString(), RefGuId);
            filter = request.Filter()==null ? filter : request.Filter() & filter;
           return await base.GetListAsync<EventLog>(request.Filter(filter));

        }
        [SelectMethod(ApiName = "get TimeLine Logs by userid", AppName = "notificationrule", Description = "get TimeLine Logs", UniqueName = "ellano_automation_eventlogs_gettimelinelogsbyuserid", MethodName = "gettimelinelogsbyuserid", ModuleName = "platform", PackageName = "ellano", ParamName1 = "userid", ParamName2 = "pageindex", ParamName3 = "fromdate", ParamName4 = "todate")]
        public async Task<SelectResponse<List<Dictionary<string,object>>>> GetTimeLineLogsbyuseridAsync(SelectRequest request,long userid, int pageindex, string fromdate,string todate)
        {
                // Single quotes are doubled so the dates can sit inside SQL string literals.
                string safefromdate = fromdate?.Replace("'", "''");
                string safetodate = todate?.Replace("'", "''");
                // There are two copies of the date clause because the main query uses the ev alias
                // and the count subquery has none. Dates are compared as 'yyyy-mm-dd' text, so
                // inputs must use that same form for between to order them correctly.
                string filterdt = "and to_char(ev.createddate, 'yyyy-mm-dd') between '"+safefromdate+"'  and '"+safetodate+"'";
                string filterdt1 = "and to_char(createddate, 'yyyy-mm-dd') between '" + safefromdate + "'  and '" + safetodate + "'";

                // Only the literal text "null" in fromdate drops both date clauses, and todate is
                // not checked.
                filterdt =  fromdate == "null" ? filterdt = "" : filterdt;

                filterdt1 = fromdate == "null" ? filterdt1 = "" : filterdt1;

                var resultinfo = new List<Dictionary<string, object>>();
                try
                {
                    string addwrapperjson = @"{'NotesText':%I,'EventAliasName':%I,'EventName':'%I'}".Replace("'", "\"");
                    // TotalRecords repeats on every row as the user's full log count in the date
                    // range, regardless of paging. The offset is the pageindex value counted in
                    // rows, not pages, so pageindex 20 skips 20 rows, and each call returns at
                    // most 20 rows. Because of the inner joins, logs with no template, note,
                    // comment, user or tenant row are left out.
                    string query = @"select * from (select format('"+ addwrapperjson + "',en.notestext,et.eventaliasname,e.eventname) as \"EventTemplateNote\"," +
                        "null as \"SecondaryTemplateNote\"," +
                        @"(select count(*) from ellanoautomation_eventlogs where userid='" + userid.ToString()+"' "+ filterdt1 + ") as \"TotalRecords\", " +
                        "ev.createddate as \"CreatedDate\",e.eventid as \"EventId\",e.eventtypeid as \"EventTypeId\",e.eventname as \"EventName\",ev.createdby as \"CreatedBy\"," +
                        "c.commentid as \"CommentId\",u.username as \"UserName\"," +
                        "u.photourl as \"UserPhotoPath\",t.servercode as \"ServerCode\",ev.oldvalue as \"OldValue\",ev.newvalue as \"NewValue\",ev.keys as \"Keys\" from ellanoautomation_eventlogs ev " +
                        @"inner join ellanoautomation_eventtemplates et on et.eventid=ev.eventid " +
                        @"inner join ellanoautomation_eventtemplatenotes en on en.templateid=et.templateid " +
                        @"inner join ellanoautomation_events e on e.eventid=ev.eventid " +
                        @"inner join ellanoautomation_comments c on c.commentid=ev.commentid " +
                        @"inner join ellanocmn_users u on u.userid=ev.userid " +
                        @"inner join ellano_tenants t on t.tenantid=ev.tenantid "+
                        @"where ev.userid='" + userid.ToString() + "' "+ filterdt + " "+
                        @" order by ev.createddate desc)q offset('" + pageindex.ToString() + "') limit 20";

                    Select select = new Select().AllColumns().FromQuery(query);

                    var dt = await base.GetDataTableAsync(request, select);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // The DataTable goes through a Newtonsoft JSON round-trip so each row
                        // becomes one dictionary keyed by its quoted column alias.
                        var data = JsonConvert.SerializeObject(dt);
                        resultinfo = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(data);
                    }
                }
                catch (Exception)
                {
                }
                // When the query returns no rows, the result is an empty list, not null.
                return new SelectResponse<List<Dictionary<string, object>>>
                {
                    Result = resultinfo
                };

        }
        /// <summary>
        /// The query returns login-enabled users holding any role flagged isadminrole, as userid
        /// and username dictionaries. Because of the inner joins, a user with several admin roles
        /// appears once per such role.
        /// </summary>
        [SelectMethod(ApiName = "get  super admin for user", AppName = "notificationrule", Description = "get super admin info for user", UniqueName = "ellano_automation_eventlogs_getsuperadminforusers", MethodName = "getsuperadminusers", ModuleName = "platform", PackageName = "ellano")]
        public async Task<SelectResponse<List<Dictionary<string, object>>>> GetSuperAdminUsers(SelectRequest request)
        {
            try
            {
                var resultdata = new List<Dictionary<string, object>>();

                string query = @"select u.userid,u.username from ellanocmn_users  u " +
                               @"inner join ellanopermissions_userroles ur on ur.userid=u.userid " +
                               @"inner join ellanopermissions_roles r on r.roleid=ur.roleid " +
                               @"where r.isadminrole=true and u.loginenabled=true";
                var select = new Select().AllColumns().FromQuery(query);

                var dt = await base.GetDataTableAsync(request, select);
                if (dt != null && dt.Rows.Count > 0)
                {
                    var data = JsonConvert.SerializeObject(dt);
                    resultdata = JsonConvert.DeserializeObject<List<Dictionary<string, object>>>(data);
                }

                return new SelectResponse<List<Dictionary<string, object>>>
                {
                    Result = resultdata
                };
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }
    }
}
