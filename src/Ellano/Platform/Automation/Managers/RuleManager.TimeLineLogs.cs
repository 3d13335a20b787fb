/*
 * Builds a record's event-log timeline, saves single event-log entries, and runs ad hoc queries
 * that return one row. GetTimeLineLogsAsync loads the logs for a reference GUID and attaches a
 * template note to each one. It then appends related logs that GetSecondaryTimeLineAsync gathers
 * through SQL built at run time, and sorts the combined list newest first. SaveEventLogAsync
 * validates an entry, then inserts or updates it inside a transaction it commits only when it
 * started one. GetDataFromQuery returns the first row of a query, or null, and logs any failure.
 */
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Text.Json;
using System.Threading.Tasks;
using System.Net.Mail;
using System.Net.Http;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Requests;
using Newtonsoft.Json.Linq;
using Newtonsoft.Json;
using System;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        #region Timeline log
        /// <summary>
        /// The three parameters named here (refid, installedappid, ispriority) map in order to
        /// RefGuId, InstalledAppId and IsPriority.
        /// </summary>
        [SelectMethod(ApiName = "get TimeLine Logs", AppName = "notificationrule", Description = "get TimeLine Logs",
                 UniqueName = "ellano_automation_eventlogs_gettimelinelogs", MethodName = "gettimelinelogs", ModuleName = "platform",
                PackageName = "ellano", ParamName1 = "refid", ParamName2 = "installedappid", ParamName3 = "ispriority")]
        public async Task<SelectResponse<List<EventLog>>> GetTimeLineLogsAsync(SelectRequest request, string RefGuId, long InstalledAppId, bool IsPriority)
        {
            var eventlogs = new SelectResponse<List<EventLog>>
            {
                Result = new List<EventLog>()
            };
            eventlogs = await _GetEventLogsAsync(request, RefGuId);
            if (eventlogs.Result.Count > 0)
            {
                // Each primary log is looked up by its EventId. A note is attached only when a
                // template is found and the EventId is not zero; otherwise EventTemplateNote keeps
                // whatever _GetEventLogsAsync set.
                foreach (var eventlog in eventlogs.Result)
                {
                    var templateinfo = await GetEventTemplateByEventIdAsync(request, eventlog.EventId);
                    if (templateinfo.Result != null && eventlog.EventId != 0)
                    {
                        var templatenotesinfo = await _GetEventTemplateNoteByTemplateIdAsync(request, templateinfo.Result.TemplateId);
                        if (templatenotesinfo.Result != null)
                        {
                            eventlog.EventTemplateNote = templatenotesinfo.Result;
                        }
                    }
                }
            }
            
            //Added Secondary timeline and sorted the records based on last updated date
            var secondarylog = await GetSecondaryTimeLineAsync(request, InstalledAppId, RefGuId, IsPriority);
            // Secondary logs keep the SecondaryTemplateNote filled by SQL and do not go through
            // the template lookup above.
            if (secondarylog.Result != null)
            {
                eventlogs.Result.AddRange(secondarylog.Result);
            }
            // Primary and secondary entries are interleaved purely by date. For example, a
            // secondary log updated at 10:05 comes before a primary one updated at 09:00.
            eventlogs.Result = eventlogs.Result.OrderByDescending(x => x.LastUpdatedDate).ToList();
            return eventlogs;
        }

        /// <summary>
        /// For each relation from GetPrimaryAndSecondaryLogsAsync, one query is run. It finds the
        /// main-table row with the given version GUID, joins it to the related table on the
        /// configured columns, and collects the event logs of the matching related rows. Results
        /// from all relations are concatenated unsorted and empty relations add nothing.
        /// </summary>
        public async Task<SelectResponse<List<EventLog>>> GetSecondaryTimeLineAsync(SelectRequest srequest, long installedappId, string refguid, bool ispriority)
        {
            var resultinfo = new List<EventLog>();
            var logrelation = await GetPrimaryAndSecondaryLogsAsync(srequest, installedappId, ispriority);
            if (logrelation.Result != null && logrelation.Result.Count > 0)
            {
                foreach (var record in logrelation.Result)
                {
                    string NoteFormat = "{'NotesText':%I,'EventAliasName':%I,'EventName':'%I'}".Replace("'", "\"");
                    // The table and column names come straight from the relation record. The
                    // ::text casts let columns of different types be compared. Only refguid is
                    // escaped, by doubling single quotes, so a'b becomes 'a''b'. A null refguid
                    // concatenates as an empty literal, so the filter reads versionguid = ''.
                    string query = "select us.username as parentusername,u.username,e.eventtypeid,ev.*,format('" + NoteFormat + "',en.notestext,et.eventaliasname,e.eventname) as SecondaryTemplateNote " +
                        " from " + record.DocTypeName + " as maintable" +
                        " inner join " + record.RelationDocTypeName + " as relationdc" +
                        " on maintable." + record.DocPropertyName + "::text=relationdc. " + record.RelationDocPropertyName + "::text" +
                        " inner join ellanoautomation_eventlogs as ev on ev.refguid=relationdc.versionguid" +
                        " inner join ellanoautomation_eventtemplates et on et.eventid=ev.eventid" +
                        " inner join ellanoautomation_eventtemplatenotes en on en.templateid=et.templateid" +
                        " left join ellanocmn_users u on u.userid=ev.userid" +
                        " left join ellanocmn_users as us on us.userid=ev.parentuserid" +
                        " inner join ellanoautomation_events e on e.eventid=ev.eventid " +
                        " where maintable.versionguid ='" + refguid?.Replace("'", "''") + "'";
                    var select = new Select().AllColumns().FromQuery(query);
                    var dt = await GetDataTableAsync(srequest, select);
                    if (dt != null && dt.Rows.Count > 0)
                    {
                        // The DataTable is serialized by Newtonsoft.Json into an array of row
                        // objects and read back as EventLog. The column aliases in the query, such
                        // as parentusername and SecondaryTemplateNote, must therefore match
                        // EventLog property names for the values to land.
                        var data = JsonConvert.SerializeObject(dt);
                        var newresult = JsonConvert.DeserializeObject<List<EventLog>>(data);
                        resultinfo.AddRange(newresult);
                    }
                }
            }
            return new SelectResponse<List<EventLog>>
            {
                Result = resultinfo
            };
        }

        public async Task<ActionResponse<EventLog>> SaveEventLogAsync(ActionRequest request, Eventlog obj)
        {
            // A missing identity yields a null response rather than a failed one, so callers must
            // check for null.
            if (request.Identity == null) return null;

            ActionResponse result = await obj.ValidateAsync(request);
            if (result.Status == ResponseStatus.Failed)
            {
                return new ActionResponse<EventLog>
                {
                    Code = "1",
                    Message = result.Message,
                    Status = ResponseStatus.Failed,
                };
            }
            EventLogEntity entity;
            // Commit and rollback run only when StartedLocal is set. When the caller already holds
            // a transaction, the caller keeps ownership of committing it.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
                // An EventLogId of zero means insert. Any other value loads the stored entity and
                // overwrites every mapped field below.
                if (obj.EventLogId == 0)
                {
                    entity = new EventLogEntity();
                    entity.__Id = 0;
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = await _repository.GetAsync<EventLogEntity>(srequest, obj.EventLogId);

                }
                entity.UserId = obj.UserId == 0 ? srequest.Identity.UserId : obj.UserId;
                entity.CommentId = obj.CommentId;
                entity.EventId = obj.EventId;
                entity.OldValue = obj.OldValue;
                entity.NewValue = obj.NewValue;
                entity.EventLogStatusId = (int)obj.EventLogStatus;
                entity.RefId = obj.RefId;
                entity.RefGuId = obj.RefGuId;
                entity.IconColor = obj.IconColor;
                entity.Keys = obj.Keys;
                entity.UpdatedColumnName = obj.UpdatedColumnName;
                entity.RuleActionId = obj.RuleActionId;
                entity.ParentUserId = obj.ParentUserId == 0 ? srequest.Identity.ParentUserId : obj.ParentUserId;
                // The whole request identity is stored as JSON in AuthenticationToken.
                entity.AuthenticationToken = System.Text.Json.JsonSerializer.Serialize(request.Identity);
                // Turned off only for the save of the entry; the caller's setting is put back
                // after it.
                var previousDisableEventLog = request.DisableEventLog;
                request.DisableEventLog = true;
                var subres = await _repository.SaveAsync<EventLogEntity>(request, entity);
                request.DisableEventLog = previousDisableEventLog;
                if (subres.Status == ResponseStatus.Failed)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    // Failures from both validation and the repository use Code "1" and pass the
                    // underlying message through.
                    return new ActionResponse<EventLog> { Code = "1", Message = subres.Message, Status = ResponseStatus.Failed };
                }
                entity = subres.Result;
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
            }

            // The success response carries only a message, not the saved entity assigned above.
            return ActionResponse<EventLog>.CreateSuccessResponse("EventLog Saved Successfully");

        }
        #endregion

        /// <summary>
        /// Returns the first row of the query, or null when it returns no rows or throws, so an
        /// empty result and an error look the same to the caller.
        /// </summary>
        public async Task<DataRow> GetDataFromQuery(SelectRequest srequest, string query)
        {
            DataRow datarow = null;
            var arequest = ActionRequest.FromRequest(srequest);
            // Only Identity is copied into the new request, so any transaction on srequest is not
            // passed to this query.
            var selectrequest = new SelectRequest { Identity = arequest.Identity };
            try
            {
                var select = new Select().AllColumns().FromQuery(query);
                var data = await GetDataTableAsync(selectrequest, select);
                if (data != null && data.Rows.Count > 0)
                {
                    datarow = data.Rows[0];
                }
            }
            catch (Exception ex)
            {
                // An inner message is appended only when it differs. For example, "A" with inner
                // "B" gives "A | B", while "A" with inner "A" stays "A".
                var msg = ex.Message;
                if (ex.InnerException != null)
                {
                    if (ex.Message != ex.InnerException.Message) msg += " | " + ex.InnerException.Message;
                }
                // The full query text goes into the error log so the failing statement can be
                // seen.
                await SaveErrorLogAsync(arequest, string.Empty, "Failed to replace tokens:{Query:" + query + ", ErrorMessage:" + msg + "}", ex.StackTrace.ToString(), "");
                return null;
            }
            return datarow;
        }
    }
}
