/*
 * Supports notification-rule setup and processing. It lists the column names a rule provider's
 * data exposes, either as tokens from running its source query or as contact columns taken from
 * report or doctype metadata. It writes error log records and builds three SQL texts that select
 * due work: rules fired by event logs, rules fired by rule actions, and scheduled active rules. It
 * also reads and deletes rule conditions, where a RuleActionId of 0 marks conditions on the rule
 * itself. Finally it joins comments with their event logs and template notes. Deletes use the
 * request's transaction and commit only when they started it.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Comments.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Automation.Managers
{
    partial class RuleManager : BaseManager_Ext, IRuleManager
    {

        [SelectMethod(ApiName = "get Tokenss", AppName = "notificationrule", Description = "get Tokenss", UniqueName = "ellano_rules_getTokenss", MethodName = "getTokenss", ModuleName = "platform", PackageName = "ellano", ParamName1 = "RuleProviderId")]
        public async Task<SelectResponse<object>> GetTokensAsync(SelectRequest request, long RuleProviderId)
        {
            // Provider, report, data list and doctype lookups go through srequest, while the final
            // data table query at the end uses the original request.
            SelectRequest srequest = SelectRequest.FromRequest(request);
            SelectResponse<RuleProvider> ruleproviderinfo = await GetRuleProviderAsync(srequest, RuleProviderId);
            // Each branch below assigns query only when its lookup result is non-null, so
            // otherwise query keeps this initial value and is still passed to the select.
            string query = "";
            List<string> Tokenlist = new List<string>();
            if(ruleproviderinfo.Result != null)
            {
            // A ReportId of 0 means the provider is backed by a doctype, identified by DoctypeId,
            // rather than by a report.
            if(ruleproviderinfo.Result.ReportId != 0)
            {
                // The report manager is resolved from the container on each call instead of being
                // held in a field.
                IReportManager _reportManager = DependencyConfig.Resolve<IReportManager>();
                SelectResponse<Analytics.Infos.Report> reportinfo = await _reportManager.GetReportAsync(srequest, ruleproviderinfo.Result.ReportId);
                    if(reportinfo.Result != null)
                    {
                // The report's DataListId locates the data list whose QueryString is inserted into
                // the report query.
                var datalistInfo = await _datalistManager.GetDataListAsync(srequest, reportinfo.Result.DataListId);
                    // string.Replace swaps every "@dataquery" occurrence, so a report query may
                    // embed the data list query more than once.
                    if(datalistInfo.Result != null)
                        query = reportinfo.Result.ReportQuery.Replace("@dataquery", datalistInfo.Result.QueryString) ?? "";
                    }
            }
            else
            {
                    SelectResponse<Forms.Infos.DocType> doctypeinfo = await _doctypeManager.GetDocTypeAsync(srequest, ruleproviderinfo.Result.DoctypeId);
                    if(doctypeinfo.Result != null)
                    {
                        // The whole doctype table is selected, but only the column names of the
                        // result are used afterwards.
                        query = "Select * from "+doctypeinfo.Result.DocTypeTableName;
                    }
            }
            }
            string sql = query;
            // The source query is wrapped as a subquery with all columns selected, so the result's
            // columns match the source query's columns.
            var select = new Select().AllColumns()
                        .FromQuery(sql);

            System.Data.DataTable dt = await GetDataTableAsync(request, select);
            // Only column metadata is read and row values are ignored. For plain result columns,
            // DataColumn.ToString yields the column name.
            foreach (System.Data.DataColumn dc in dt.Columns)
            {
                Tokenlist.Add(dc.ToString());
            }
            // The result is typed as object but holds the List<string> of column names.
            SelectResponse<object> ele = new SelectResponse<object>();
            ele.Result = Tokenlist;
            return ele;
        }



        /// <summary>
        /// Unlike GetTokensAsync, this runs no data query. It asks the report manager for a
        /// report's contact columns, or the doctype manager for a doctype's contact properties, and
        /// collects their names in the order returned. The list stays empty when the provider or
        /// the source result is null.
        /// </summary>
        [SelectMethod(ApiName = "get ContactColumns", AppName = "notificationrule", Description = "get ContactColumns", UniqueName = "ellano_rules_getContactColumns", MethodName = "getContactColumns", ModuleName = "platform", PackageName = "ellano", ParamName1 = "RuleProviderId")]
        public async Task<SelectResponse<object>> GetContactColumnsAsync(SelectRequest request, long RuleProviderId)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            SelectResponse<RuleProvider> ruleproviderinfo = await GetRuleProviderAsync(srequest, RuleProviderId);
            List<string> Tokenlist = new List<string>();
            if(ruleproviderinfo.Result != null)
            {
            // The same rule as in GetTokensAsync applies: a nonzero ReportId means report columns,
            // otherwise doctype properties.
            if(ruleproviderinfo.Result.ReportId != 0)
            {
                IReportManager _reportManager = DependencyConfig.Resolve<IReportManager>();
                SelectResponse<List<Analytics.Infos.ReportColumn>> reportcolumnsinfo = await _reportManager.GetReportContactColumnsAsync(srequest, ruleproviderinfo.Result.ReportId);
                if(reportcolumnsinfo.Result != null)
                {
                    foreach (Analytics.Infos.ReportColumn reportcolumn in reportcolumnsinfo.Result)
                    {
                        Tokenlist.Add(reportcolumn.ReportColumnName);
                    }
                }
            }
            else
            {
                SelectResponse<List<Forms.Infos.DocProperty>> docpropertiesinfo = await _doctypeManager.GetContactColumnPropertiesAsync(srequest, ruleproviderinfo.Result.DoctypeId);
                if(docpropertiesinfo.Result != null)
                {
                foreach (Forms.Infos.DocProperty docproperty in docpropertiesinfo.Result)
                {
                    Tokenlist.Add(docproperty.DocPropertyName);
                }
                }
            }
            }
            SelectResponse<object> ele = new SelectResponse<object>();
            ele.Result = Tokenlist;
            return ele;
        }







        // Error Logs
        public async Task SaveErrorLogAsync(ActionRequest request, Requests.ErrorLog errorLog)
        {
            // Every exception field is copied from the request object. ErrorObject is serialized
            // to JSON with System.Text.Json, and CreatedDate is taken in UTC.
            var errlogEntity = new ErrorLogEntity
            {
                ErrorObject = System.Text.Json.JsonSerializer.Serialize(errorLog.ErrorObject),
                ErrorMessage = errorLog.ErrorMessage,
                StackTrace = errorLog.StackTrace,
                Source = errorLog.Source,
                InnerException = errorLog.InnerException,
                Message = errorLog.Message,
                HelpLink = errorLog.HelpLink,
                TargetSite = errorLog.TargetSite,
                Data = errorLog.Data,
                CreatedDate = DateTime.UtcNow,
                AuditId = errorLog.AuditId,
                EventLogId = errorLog.EventLogId
            };
            errlogEntity.__IsNewEntity = true;
            // Error logs are written through _nsRepository, not through the _repository used by
            // the condition deletes below.
            await _nsRepository.SaveAsync(request, errlogEntity);
        }

        /// <summary>
        /// This overload takes only an object, a message and a trace. Fields it does not receive,
        /// such as Source or InnerException, are left unset. auditid defaults to an empty string
        /// and eventlogid to 0.
        /// </summary>
        public async Task SaveErrorLogAsync(ActionRequest request, object obj, string error, string trace, string auditid = "", long eventlogid = 0)
        {
            var errlogEntity = new ErrorLogEntity
            {
                ErrorObject = System.Text.Json.JsonSerializer.Serialize(obj),
                ErrorMessage = error,
                StackTrace = trace,
                CreatedDate = DateTime.UtcNow,
                AuditId = auditid,
                EventLogId = eventlogid
            };
            errlogEntity.__IsNewEntity = true;
            await _nsRepository.SaveAsync(request, errlogEntity);
        }
        private string _GetParentRules(string currentdate)
        {
            // currentdate is compared as text against 'yyyy-MM-dd HH24:mi:ss'. That order is
            // chronological only if the caller passes the same fixed-width format.
            return " SELECT distinct tbruleevents.ruleid,tbactiveeventlogs.refid,tbactiveeventlogs.refguid,\n                                        tbactiveeventlogs.oldvalue, tbactiveeventlogs.newvalue,'0' as activeruleid,tbactiveeventlogs.createdby,tbactiveeventlogs.priority,\n                                        tbactiveeventlogs.activeeventlogid,0 as activeruleactionid,tbruleevents.ruleactionid as ruleactionid,tbactiveeventlogs.eventid,tbactiveeventlogs.authenticationtoken,tblevents.eventtypeid,tbactiveeventlogs.userid,tbactiveeventlogs.authellanoid,tbactiveeventlogs.auditid,now() as nextscheduledate FROM ellanoautomation_activeeventlogs AS tbactiveeventlogs\n                                        INNER JOIN ellanoautomation_ruleevents AS tbruleevents\n                                        ON tbactiveeventlogs.eventid = tbruleevents.eventid\n                                        AND tbactiveeventlogs.eventlogstatusid = @eventLogstatusid INNER JOIN ellanoautomation_rules AS tbrules\n                                        ON tbrules.tenantid = @tenantid AND tbrules.ruleid = tbruleevents.ruleid AND \n                                        tbrules.statusid =@rowstatus  INNER JOIN ellanoautomation_events tblevents on tblevents.eventid=tbactiveeventlogs.eventid INNER JOIN ellanoautomation_comments AS tbMessages\n                                        ON tbMessages.commentid = tbactiveeventlogs.commentid AND \n                                         to_char(tbMessages.createdDate, 'yyyy-MM-dd HH24:mi:ss')<= '" + currentdate + "' And tbactiveeventlogs.ruleactionid = 0";
        }
        /// <summary>
        /// Has the same column list as _GetParentRules, but joins rule actions on the log's own
        /// ruleactionid. It therefore selects logs raised for a specific rule action, and it has no
        /// ruleactionid = 0 condition.
        /// </summary>
        private string _GetChildRules(string currentdate)
        {
            return " SELECT distinct tbruleactions.ruleid,tbactiveeventlogs.refid,tbactiveeventlogs.refguid, \n                                        tbactiveeventlogs.oldvalue, tbactiveeventlogs.newvalue,'0' as activeruleid,tbactiveeventlogs.createdby,tbactiveeventlogs.priority,\n                                        tbactiveeventlogs.activeeventlogid,0 as activeruleactionid,tbruleactions.ruleactionid as ruleactionid,tbactiveeventlogs.eventid,tbactiveeventlogs.authenticationtoken,tblevents.eventtypeid,tbactiveeventlogs.userid,tbactiveeventlogs.authellanoid,tbactiveeventlogs.auditid,now() as nextscheduledate FROM ellanoautomation_activeeventlogs AS tbactiveeventlogs\n                                        INNER JOIN ellanoautomation_ruleactions AS tbruleactions\n                                        ON tbactiveeventlogs.ruleactionid = tbruleactions.ruleactionid\n                                        AND tbactiveeventlogs.eventlogstatusid = @eventLogstatusid INNER JOIN ellanoautomation_rules AS tbrules\n                                        ON tbrules.tenantid = @tenantid AND tbrules.ruleid = tbruleactions.ruleid AND \n                                        tbrules.statusid = @rowstatus  INNER JOIN ellanoautomation_events tblevents on tblevents.eventid=tbactiveeventlogs.eventid INNER JOIN ellanoautomation_comments AS tbMessages\n                                        ON tbMessages.commentid = tbactiveeventlogs.commentid AND \n                                         to_char(tbMessages.createdDate, 'yyyy-MM-dd HH24:mi:ss') <= '" + currentdate + "'";
        }
        private string _GetScheduledRules(string currentdate)
        {
            return " SELECT ellanoautomation_activerules.ruleid, 0 as refid,'' as refid, '' as oldvalue, '' as newvalue,CAST (activeruleid AS character varying(50))  as activeruleid,0 as createdby,1 as priority,0 as  activeeventlogid,0 as activeruleactionid,0 as ruleactionid,0 as eventid,'' as authenticationtoken,0 as eventtypeid,0 as userid,'' as authellanoid,'' as auditid,nextscheduledate from ellanoautomation_activerules where  to_char(nextscheduledate, 'yyyy-MM-dd HH24:mi:ss')<='" + currentdate + "' and statusid=@activerulestatus";
        }

        /// <summary>
        /// Returns one condition matching both RuleId and RuleActionId. Any filter already on the
        /// request is ANDed with it, so caller restrictions still apply.
        /// </summary>
        [SelectMethod(ApiName = "get ruleaction condition", AppName = "notificationrule", Description = "get ruleaction conditions", UniqueName = "ellano_ruleconditions_getruleactioncondition", MethodName = "getruleactioncondition", ModuleName = "platform", PackageName = "ellano", ParamName1 = "RuleId", ParamName2 = "RuleActionId")]
        public async Task<SelectResponse<RuleCondition>> GetActionConditionAsync(
        SelectRequest request, 
        long RuleId, 
        long RuleActionId)
        {
            Exp filter = Exp.Eq(RuleCondition.Property.RuleId.ToString(), RuleId);
            filter = filter & Exp.Eq(RuleCondition.Property.RuleActionId.ToString(), RuleActionId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetSingleAsync<RuleCondition>(request.Filter(filter));
        }

        /// <summary>
        /// Uses the same filter as GetActionConditionAsync but returns every matching condition
        /// instead of a single one.
        /// </summary>
        [SelectMethod(ApiName = "get ruleaction conditions", AppName = "notificationrule", Description = "get ruleaction conditions", UniqueName = "ellano_ruleconditions_getruleactionconditions", MethodName = "getruleactionconditions", ModuleName = "platform", PackageName = "ellano", ParamName1 = "RuleId", ParamName2 = "RuleActionId")]
        public async Task<SelectResponse<List<RuleCondition>>> GetActionConditionsAsync(
        SelectRequest request, 
        long RuleId, 
        long RuleActionId)
        {
            Exp filter = Exp.Eq(RuleCondition.Property.RuleId.ToString(), RuleId);
            filter = filter & Exp.Eq(RuleCondition.Property.RuleActionId.ToString(), RuleActionId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetListAsync<RuleCondition>(request.Filter(filter));
        }
        
        /// <summary>
        /// RuleActionId 0 marks conditions attached to the rule itself rather than to one of its
        /// actions. For example, RuleId 7 returns the rows with RuleId 7 and RuleActionId 0.
        /// </summary>
        [SelectMethod(ApiName = "get ruleconditions", AppName = "notificationrule", Description = "get ruleconditions", UniqueName = "ellano_automation_rulecondition_getruleconditions", MethodName = "getruleconditions", ModuleName = "platform", PackageName = "ellano", ParamName1 = "RuleId")]
        public async Task<SelectResponse<List<RuleCondition>>> GetRuleConditionsAsync(
        SelectRequest request, 
        long RuleId)
        {
            Exp filter = Exp.Eq(RuleCondition.Property.RuleId.ToString(), RuleId);
            filter = filter & Exp.Eq(RuleCondition.Property.RuleActionId.ToString(), 0);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetListAsync<RuleCondition>(request.Filter(filter));
        }

        /// <summary>
        /// Looks up a single condition by its own id, combined with any filter already on the
        /// request.
        /// </summary>
        private async Task<SelectResponse<RuleCondition>> _GetRuleConditionAsync(
        SelectRequest request, 
        long RuleConditionId)
        {
            Exp filter = Exp.Eq(RuleCondition.Property.RuleConditionId.ToString(), RuleConditionId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetSingleAsync<RuleCondition>(request.Filter(filter));
        }       

        private async Task<ActionResponse> _DeleteRuleConditionAsync(
        ActionRequest request, 
        long RuleConditionId)
        {            
            // Commits only when this call opened the transaction (StartedLocal). When it runs
            // inside an outer transaction, that outer owner commits. The DeleteAsync result is not
            // inspected, so success is reported whenever the delete does not throw.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var Result = await _repository.DeleteAsync<RuleConditionEntity>(request, RuleConditionId);
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("Rulecondition Deleted successfully");
            }
        }

          /// <summary>
          /// Rejects requests without an identity with error code "1". Otherwise it deletes the
          /// rule-level conditions one at a time under a single transaction.
          /// </summary>
          private async Task<ActionResponse> _DeleteConditionsAsync(
        ActionRequest request, 
        long RuleId)
        {   
            if (request.Identity == null)
            {
                return ActionResponse.CreateErrorResponse("1", "InvalidToken");

            }         
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);
                // Only conditions with RuleActionId 0 are loaded here, so conditions attached to
                // the rule's actions are not deleted.
                var info = await GetRuleConditionsAsync(srequest, RuleId);
                foreach (RuleCondition con in info.Result)
                {
                    // Each inner delete commits only if it started its own transaction, so the
                    // deletes are committed together by the step below when this method owns the
                    // transaction.
                    await _DeleteRuleConditionAsync(request, con.RuleConditionId);
                }
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse.CreateSuccessResponse("Conditions Deleted Successfully");
            }    
        }

        #region GetComments

        /// <summary>
        /// Loads the comments for refId, then the event logs for those comment ids, then the
        /// template notes for those logs' event ids. Each note is attached to its matching log, and
        /// the matching logs are attached to each comment.
        /// </summary>
        [SelectMethod(ApiName = "get Comments", AppName = "notificationrule", Description = "get Comments", UniqueName = "ellano_automation_events_getComments", MethodName = "getcomments", ModuleName = "platform", PackageName = "ellano", ParamName1 = "refid")]
        public async Task<SelectResponse<List<Comments.Infos.NComment>>> GetCommentsAsync(SelectRequest sRequest, string refId)
        {
            SelectResponse<List<Comments.Infos.NComment>> comments = new SelectResponse<List<Comments.Infos.NComment>>();
            comments.Result = new List<Comments.Infos.NComment>();
            List<EventLog> eventlogs = new List<EventLog>();
            ICommentManager _commentmanager = DependencyConfig.Resolve<ICommentManager>();

            SelectResponse<List<Comments.Infos.NComment>> commentsinfo = await _commentmanager.GetNCommentsAsync(sRequest, refId);

            // Exp.In builds one IN condition over every comment id returned, and that condition
            // filters the EventLog list query.
            Exp filter = Exp.In(Comments.Infos.Comment.Property.CommentId.ToString(), commentsinfo.Result.Select(x => x.CommentId).ToList());
           
            filter = sRequest.Filter() == null ? filter : sRequest.Filter() & filter;

            SelectResponse<List<EventLog>> eventlogsinfo = await GetListAsync<EventLog>(sRequest.Filter(filter));

            // The filter is cleared so the comment-id condition is not ANDed into the template
            // note query.
            sRequest.Filter(null);

            filter = Exp.In(EventTemplateNote.Property.EventId.ToString(), eventlogsinfo.Result.Select(x => x.EventId).ToList());
            filter = sRequest.Filter() == null ? filter : sRequest.Filter() & filter;

            SelectResponse<List<EventTemplateNote>> templatenotesinfo = await GetListAsync<EventTemplateNote>(sRequest.Filter(filter));

            eventlogs = eventlogsinfo.Result;
            // comments.Result now refers to the same list as commentsinfo.Result, so the Find
            // below locates the very comment being iterated and sets its EventLogs.
            comments.Result = commentsinfo.Result;
            foreach (EventLog eventlog in eventlogsinfo.Result)
            {
                // eventlogs refers to the same list as eventlogsinfo.Result. Each log, including
                // logs that share an event, gets the note for its own event.
                eventlog.EventTemplateNote = templatenotesinfo.Result.Where(x => x.EventId == eventlog.EventId).FirstOrDefault();
            }

            // Mapping eventlogs withe comments
            foreach (Comments.Infos.NComment comment in commentsinfo.Result)
            {
                // ToList returns an empty list when no log matches, so a comment without logs gets
                // an empty EventLogs list.
                List<EventLog> res = eventlogsinfo.Result.Where(x => x.CommentId == comment.CommentId).ToList();
                if (res != null)
                {
                    comments.Result.Find(x => x.CommentId == comment.CommentId).EventLogs = res;
                }
            }
            return comments;
        }
        #endregion
    }
}
