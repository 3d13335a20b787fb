/*
 * Builds a user's activity log as a PDF in the background and reports the outcome through a
 * reminder, or returns the same rows as JSON; both read Fn_GetUserActivity with the same query
 * shape. Events are looked up by system name or id and created on demand: _GetOrCreateEventAsync
 * checks first, then saves through _SaveEventAsync inside a transaction, and logs a failure
 * instead of throwing it. Event templates are saved one at a time or from a list; each save reuses
 * the template already tied to its event, then saves its notes, matched by language, and its keys.
 * Each commit or rollback happens only when that method's BeginTransactionAsync started the
 * transaction locally.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Net;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Core;
using Ellano.Platform.Reminders.Managers;
using Ellano.Platform.Reminders.Requests;
using System.Text.Json;
using Event = Ellano.Platform.Automation.Infos.Event;
using EventTemplate = Ellano.Platform.Automation.Infos.EventTemplate;
using EventTemplateKey = Ellano.Platform.Automation.Infos.EventTemplateKey;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        #region Activity Log
        [ActionMethod(PackageName = "ellano", ModuleName = "platform", AppName = "notificationrule", ApiName = "download activity log", Description = "donload activity log", UniqueName = "ellano_automation_eventlogs_downloadlogs", 
            MethodName = "downloadactivitylog", ParamName1 = "userid",ParamName2= "fromdate", ParamName3 = "todate", ParamName4 = "filename")]
        public async Task<ActionResponse> DownloadActivityLogAsync(ActionRequest arequest, long userid, string fromdate, string todate, string fileName)
        {
            // When fromdate parses, it is shown in dd-MMM-yyyy form; otherwise the raw input
            // string is shown.
            DateTime fdate = DateTime.Now;
            string fromDateString = fromdate.ToString();
            bool frmdate = DateTime.TryParse(fromdate, out fdate);
            if (frmdate)
            {   
                fromDateString = fdate.ToString("dd-MMM-yyyy");
            }
            // Unlike fromdate, the fallback text here is the current local date-time, because
            // todatestring is taken from tdate before TryParse runs. An unparsable todate
            // therefore shows the time of the call, not the value that was sent.
            DateTime tdate = DateTime.Now;
            string todatestring = tdate.ToString();
            bool tmdate = DateTime.TryParse(todate, out tdate);
            if (tmdate)
            {
                todatestring = tdate.ToString("dd-MMM-yyyy");
            }
            // The generation stamp is local time on a 12-hour clock, while the reminder date set
            // further down is UTC.
            string date = System.DateTime.Now.ToString("dd-MMM-yyyy,hh:mm tt");
            // Four of the five placeholders are filled now, each HTML-encoded so that user text
            // such as the file name cannot inject markup. {{tbody-html}} stays in place until the
            // rows are read inside the background task.
            var temphtml = PdfHtml().Replace("{{fromdate}}", WebUtility.HtmlEncode(fromDateString)).Replace("{{todate}}", WebUtility.HtmlEncode(todatestring)).Replace("{{UserType}}", WebUtility.HtmlEncode(fileName)).Replace("{{currentdatetime}}", WebUtility.HtmlEncode(date.ToString()));
            var recordhtml = "";
            var fileHelper = Ellano.Dependency.DependencyConfig.Resolve<IFileHelper>();

            Reminder remobj = new Reminder();
            var _reminderManager = Ellano.Dependency.DependencyConfig.Resolve<IReminderManager>();
            SelectRequest srequest = SelectRequest.FromRequest(arequest);
            // The per-tenant temp path is only the base; the lambda appends the file name once the
            // first row is known.
            var filePath = fileHelper.CreateTempPath(srequest.Identity.TenantId);
            // All of the work below runs in this lambda, and the user learns the result only from
            // the reminder sent at its end. Both the success path and the failure path reach
            // SendReminderAsync, because the catch sits inside the lambda.
            Func<Task> func = async () => {
                try
                {
                    // userid is written in as a number. Each date is put in a quoted literal with
                    // every single quote doubled, so a quote in the input cannot end the literal;
                    // for example, a'b becomes a''b.
                    string query = "select * from Fn_GetUserActivity("+userid+",'"+ fromdate?.Replace("'", "''") + "','"+ todate?.Replace("'", "''") + "')";
                    var dt = await GetDataTableAsync(srequest, query);
                    // The file name is the first column of the first row, then the sanitized from
                    // and to values, joined by underscores and ending in .pdf. With no rows,
                    // Rows[0] throws, the catch reports the failure, and filePath stays the bare
                    // temp directory.
                    filePath = filePath + dt.Rows[0].ItemArray[0]?.ToString() + "_" + SafeFileNamePart(fromdate) + "_" +  SafeFileNamePart(todate)  +".pdf";
                    for (int i = 0; i < dt.Rows.Count; i++)
                    {
                        // Each row becomes one table row built from its first five columns, each
                        // HTML-encoded. A null cell becomes an empty cell, and a result with fewer
                        // than five columns throws into the catch.
                        recordhtml += "<tr><td align=\"left\">" + WebUtility.HtmlEncode(dt.Rows[i].ItemArray[0]?.ToString()) + "</td><td align=\"left\">" + WebUtility.HtmlEncode(dt.Rows[i].ItemArray[1]?.ToString()) + "</td><td align=\"left\">" + WebUtility.HtmlEncode(dt.Rows[i].ItemArray[2]?.ToString()) + "</td><td  align=\"left\">" + WebUtility.HtmlEncode(dt.Rows[i].ItemArray[3]?.ToString()) + "</td><td  align=\"left\">" + WebUtility.HtmlEncode(dt.Rows[i].ItemArray[4]?.ToString()) + "</td></tr>";
                    }
                    temphtml = temphtml.Replace("{{tbody-html}}", recordhtml);
                    // The page is rendered at A3 size. Success is then judged by whether the file
                    // now exists, not by the value CreateFromFileAsync returned.
                    var expfile = await PdfHelper.CreateFromFileAsync(filePath, temphtml, PageSize.A3);
                    if (await fileHelper.IsFileExistsAsync(filePath))
                    {
                        remobj.Subject = fileName + " Activity Log";
                        remobj.Message = "Click here to download report";
                    }
                    else
                    {
                        remobj.Subject = fileName + "  report failed!";
                        remobj.Message = "Failed to save file";
                    }
                }
                catch (Exception ex)
                {
                    // The exception's message becomes the reminder text, so the user sees the raw
                    // error.
                    remobj.Subject = fileName + " report failed!";
                    remobj.Message = ex.Message.ToString();
                }
                // These fields are set on both paths, so a failure reminder still carries
                // filePath. That is the full file path if the failure came after it was built, and
                // the bare temp directory if it came before.
                remobj.ReminderUrl = filePath;
                // The reminder goes from the requesting user to that same user, which notifies
                // whoever asked for the report.
                remobj.ToUserId = srequest.Identity.UserId;
                remobj.FromUserId = srequest.Identity.UserId;
                remobj.ReminderTypeId = 6;

                remobj.ReminderDate = DateTime.UtcNow;
                // PdfView tells the reminder what kind of link ReminderUrl holds.
                remobj.UrlType = NotificationType.PdfView.ToString();

                await _reminderManager.SendReminderAsync(arequest, remobj);
            };
            // func() is started and not awaited, so the success response below returns while the
            // report is still being built.
            func();
            return ActionResponse.CreateSuccessResponse("You will receive a notification");
        }
        private static string SafeFileNamePart(string value)
        {
            // Splitting on every invalid file-name character and rejoining with "-" replaces each
            // such character with a dash; for example, a/b becomes a-b. A null value gives an
            // empty part.
            return string.Join("-", (value ?? "").Split(System.IO.Path.GetInvalidFileNameChars()));
        }
        #endregion

        [SelectMethod(PackageName = "ellano", ModuleName = "platform", AppName = "notificationrule", ApiName = "download activity log in json", Description = "donload activity log in json",
          UniqueName = "ellano_automation_eventlogs_downloadlogs_in_json", MethodName = "downloadactivityloginjson", ParamName1 = "userid", ParamName2 = "fromdate", ParamName3 = "todate")]
        public async Task<SelectResponse> DownloadActivityLogAsyncInJson(SelectRequest request, long userid, string fromdate, string todate)
        {
            var json = "";
            // This uses the same function and the same quote doubling as the PDF export.
            string query = "select * from Fn_GetUserActivity(" + userid + ",'" + fromdate?.Replace("'", "''") + "','" + todate?.Replace("'", "''") + "')";
            var dt = await GetDataTableAsync(request, query);
            // A null table, a null Rows, or zero rows all fail this test and lead to the 402
            // error, because a null count compared with 0 is false.
            if (dt?.Rows?.Count > 0)
            {
                var tabledata = JsonHelper.ToJson(dt);
                // The result of JsonHelper.ToJson is serialized once more with System.Text.Json,
                // and that text is returned as Result.
                json = System.Text.Json.JsonSerializer.Serialize(tabledata);
            }
            else
            {
                return SelectResponse.CreateErrorResponse("402", "No Data Found");
            }
            return new SelectResponse() { Result = json};
        }

        #region Events
        public async Task<SelectResponse<Event>> GetOrCreateEventAsync(SelectRequest request, string SystemName, EventType EventType, long DoctypeId)
        {
            // SystemName is passed as both the system name and the display name, so a newly
            // created event is named after its key.
            return await _GetOrCreateEventAsync(request, SystemName, SystemName, EventType, DoctypeId);
        }

        public async Task<SelectResponse<Event>> GetOrCreateEventAsync(SelectRequest request, string SystemName)
        {
            // Without a type or doc type, the event is created as EventType.Others with doc type
            // 0.
            return await _GetOrCreateEventAsync(request, SystemName, SystemName, EventType.Others, 0);
        }

        private async Task<SelectResponse<Event>> _GetEventAsync(SelectRequest request, string SystemName)
        {
            Exp filter = Exp.Eq(Event.Property.SystemName.ToString(), SystemName);
            // The system-name condition is ANDed onto any filter already on the request, so the
            // lookup keeps the caller's existing scope.
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetSingleAsync<Event>(request.Filter(filter));
        }

        private async Task<SelectResponse<Event>> _GetEventAsync(SelectRequest request, long EventId)
        {
            // This lookup is by primary key, again combined with the request's existing filter.
            Exp filter = Exp.Eq(Event.Property.EventId.ToString(), EventId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetSingleAsync<Event>(request.Filter(filter));
        }
        private async Task<SelectResponse<Event>> _GetOrCreateEventAsync(SelectRequest request, string SystemName, string EventName, EventType EventType, long DoctypeId)
        {
            SelectResponse<Event> eventnfo = new SelectResponse<Event>();
            ActionRequest arequest = ActionRequest.FromRequest(request);

            // Both names are lowercased before the lookup and before the save. Callers that differ
            // only in case therefore resolve to the same stored event.
            SystemName = SystemName.ToLower();
            EventName = EventName.ToLower();


            // The lookup runs on a fresh SelectRequest derived from the action request, so the
            // transaction opened below belongs to arequest.
            SelectRequest srequest = SelectRequest.FromRequest(arequest);
            eventnfo = await _GetEventAsync(srequest, SystemName);
            if (eventnfo.Result == null)
            {
                // An event is created only when none exists with this system name. An existing
                // event is returned unchanged, even if its type or doc type differs from the ones
                // passed in.
                using (var requestTrans = await arequest.BeginTransactionAsync())
                {
                    Requests.Event eventrequest = new Requests.Event
                    {
                        EventName = EventName,
                        SystemName = SystemName,
                        EventId = 0,
                        StatusId = RowStatus.Active,
                        EventTypeId = Convert.ToInt16(EventType),
                        DocTypeId = DoctypeId
                    };
                    try
                    {
                        ActionResponse<Event> ruleresult = await _SaveEventAsync(arequest, eventrequest);
                        // The commit happens only if this call started the transaction; otherwise
                        // the caller that owns it commits.
                        if (requestTrans.StartedLocal)
                            await arequest.CommitTransactionAsync();
                        Event _eventInfo = ruleresult.Result;
                        eventnfo = new SelectResponse<Event>() { Result = _eventInfo };
                    }
                    catch (Exception ex)
                    {
                        // On failure the transaction is rolled back if it was started here, and
                        // the error is logged rather than rethrown. The method then returns
                        // eventnfo with a null Result, which callers must check for.
                        if (requestTrans.StartedLocal)
                            await arequest.RollbackTransactionAsync();
                        string error = ex.Message;
                        if (ex.InnerException != null)
                        {
                            // The inner exception's message is appended after " | " only when it
                            // differs from the outer message, so the same text is not repeated.
                            if (ex.Message != ex.InnerException.Message)
                                error += " | " + ex.InnerException.Message;
                        }
                        // ErrorObject is still null at this point, because eventnfo is only
                        // replaced as the last step of the try block.
                        await SaveErrorLogAsync(arequest, new Requests.ErrorLog
                        {
                            ErrorMessage = "Error While Saving Event",
                            ErrorObject = eventnfo.Result,
                            Message = error,
                            Source = !string.IsNullOrEmpty(ex.Source) ? ex.Source : "",
                            InnerException = ex.InnerException != null ? ex.InnerException.ToString() : "",
                            StackTrace = !string.IsNullOrEmpty(ex.StackTrace) ? ex.StackTrace : "",
                            Data = ex.Data != null ? ex.Data.ToString() : "",
                            HelpLink = !string.IsNullOrEmpty(ex.HelpLink) ? ex.HelpLink : "",
                            TargetSite = ex.TargetSite != null ? ex.TargetSite.ToString() : "",
                            Identity = request.Identity != null ? request.Identity.ToString() : ""
                        });
                    }
                }
            }
            return eventnfo;
        }
        private async Task<ActionResponse<Event>> _SaveEventAsync(ActionRequest request, Requests.Event obj)
        {
            // A request with no identity gets error code 1 before any transaction is opened.
            if (request.Identity == null)
                return ActionResponse<Event>.CreateErrorResponse("1", "InvalidToken");

            EventEntity entity;
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                SelectResponse<Event> eventinfo = new SelectResponse<Event>();
                // A new event that has a system name first looks for an existing one and takes
                // over its id. Saving the same system name twice therefore updates one row instead
                // of adding a second.
                if (obj.EventId == 0 && !string.IsNullOrEmpty(obj.SystemName))
                {
                    eventinfo = await _GetEventAsync(srequest, obj.SystemName);
                    if (eventinfo.Result != null)
                    {
                        obj.EventId = eventinfo.Result.EventId;
                    }
                }
                if (obj.EventId == 0)
                {
                    entity = new EventEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    // With a nonzero id, the stored entity is loaded and every field below is
                    // overwritten from obj, including IconName, which becomes null if obj leaves
                    // it unset.
                    entity = await _repository.GetAsync<EventEntity>(srequest, obj.EventId);
                }

                entity.__Id = obj.EventId;
                entity.EventName = obj.EventName;
                entity.SystemName = obj.SystemName;
                entity.statusid = (int)obj.StatusId;
                entity.IconName = obj.IconName;
                entity.EventTypeId = obj.EventTypeId;
                entity.DocTypeId = obj.DocTypeId;
                // DisableEventLog is set on the caller's request object and is not reset here, so
                // it stays set for later work on that request.
                request.DisableEventLog = true;
                var subres = await _repository.SaveAsync(request, entity);
                entity = subres.Result;
                // The saved row is read back by its id, so the response carries the stored Event
                // as an Info object rather than the raw entity.
                eventinfo = await _GetEventAsync(srequest, entity.__Id);
                // There is no catch in this method: an exception propagates to the caller, and the
                // using block disposes the transaction.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                return ActionResponse<Event>.CreateSuccessResponse("Event Save Successfully", eventinfo.Result);
            }
        }

        private async Task<string> _GetUniqueEventNameAsync(SelectRequest srequest, string Columnname, string EventName, long DoctypeId)
        {
            string uniquename = string.Empty;
            var info = await _doctypeManager.GetDocTypeAsync(srequest, DoctypeId);
            if (!string.IsNullOrEmpty(Columnname))
            {
                // A "stageid" column, matched in any case, replaces the event name with
                // DealStageChange's name, so every stage change on a doc type shares one name.
                if (Columnname.ToLower() == "stageid")
                    EventName = EventType.DealStageChange.ToString();
            }

            if (info.Result != null)
            {
                if (!string.IsNullOrEmpty(Columnname))
                {
                    // The name is the table, column and event joined by underscores, then
                    // lowercased. For example, table Deals, column StageId and any event name give
                    // deals_stageid_dealstagechange.
                    uniquename = info.Result.DocTypeTableName + "_" + Columnname + "_" + EventName;
                }
                else
                {
                    uniquename = info.Result.DocTypeTableName + "_" + EventName;
                }
            }
            // If the doc type is not found, the result is an empty string.
            return uniquename.ToLower();
        }
        #endregion

        public async Task<SelectResponse<List<Infos.Event>>> GetAllEventsByDocTypeIdAsync(SelectRequest srequest, long doctypeid)
        {
            // Unlike _GetEventAsync, this does not AND with a filter already on the request; it
            // passes only the doc-type condition to Filter.
            var filter = Exp.Eq(Event.Property.DoctypeId.ToString(), doctypeid);
            return await GetListAsync<Infos.Event>(srequest.Filter(filter));
        }

        #region EventTemplates
        [ActionMethod(PackageName = "ellano", ModuleName = "platform", AppName = "notificationrule", ApiName = "Save EventTemplates", Description = "save eventtemplates", UniqueName = "ellano_eventtemplate_savesavetemplates",
            MethodName = "savetemplates")]
        public async Task<ActionResponse<EventTemplate>> SaveEventTemplatesAsync(ActionRequest request, List<Automation.Requests.EventTemplate> objlist)
        {
            if (request.Identity == null)
            {
                return ActionResponse<EventTemplate>.CreateErrorResponse("1", "InvalidToken");
            }
            ActionResponse<EventTemplate> templateRes = new ActionResponse<EventTemplate>();
            // Each item is copied into a new request object and saved on its own, with no
            // transaction opened here. Templates saved before a failing item therefore stay saved
            // when the failure stops the loop.
            if (objlist.Count > 0)
            {
                for (int i = 0; i < objlist.Count; i++)
                {
                    var eventTemplate = objlist[i];
                    Automation.Requests.EventTemplate template = new Automation.Requests.EventTemplate
                    {
                        TemplateId = eventTemplate.TemplateId,
                        EventId = eventTemplate.EventId,
                        EventAliasName = eventTemplate.EventAliasName,
                        EventTempKeys = eventTemplate.EventTempKeys,
                        EventTempNotes = eventTemplate.EventTempNotes,
                        AutoCompleteObject = eventTemplate.AutoCompleteObject
                    };
                    templateRes = await SaveEventTemplateAsync(request, template);
                    // The first failed save is returned as-is, and the remaining items are
                    // skipped.
                    if (templateRes.Status == ResponseStatus.Fail)
                        return templateRes;
                }
            }
            // The result is the last template saved; an empty list gives success with a null
            // Result.
            return ActionResponse<EventTemplate>.CreateSuccessResponse("Event Templates Saved successfully", templateRes.Result);
        }

        [ActionMethod(PackageName = "ellano", ModuleName = "platform", AppName = "notificationrule", ApiName = "Delete EventTemplate Key", Description = "Delete EventTemplatekey", UniqueName = "ellano_eventtemplate_DeleteEventTemplateKey",
            MethodName = "DeleteEventTemplateKey", ParamName1 = "templatekeyid")]
        public async Task<ActionResponse> DeleteEventTemplateKeyAsync(ActionRequest request, long templatekeyid)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            var templateinfo = await GetEventTemplateKeyAsync(srequest, templatekeyid);
            // The delete runs only if the key exists; a missing key still returns success, so
            // repeating a delete is harmless.
            if (templateinfo.Result != null)
            {
                await _repository.DeleteAsync<EventTemplateKeyEntity>(request, templatekeyid);
            }
            return ActionResponse.CreateSuccessResponse("Template Key Deletes Successfully");
        }
        public async Task<SelectResponse<EventTemplateKey>> GetEventTemplateKeyAsync(SelectRequest request, long templatekeyid)
        {
            Exp filter = Exp.Eq(EventTemplateKey.Property.TemplateKeyId.ToString(), templatekeyid);
            return await GetSingleAsync<EventTemplateKey>(request.Filter(filter));
        }

        [ActionMethod(PackageName = "ellano", ModuleName = "platform", AppName = "notificationrule", ApiName = "Save EventTemplate", Description = "save eventtemplate", UniqueName = "ellano_eventtemplate_save",
            MethodName = "savetemplate")]
        public async Task<ActionResponse<EventTemplate>> SaveEventTemplateAsync(ActionRequest request, Automation.Requests.EventTemplate obj)
        {
            if (request.Identity == null)
            {
                return ActionResponse<EventTemplate>.CreateErrorResponse("1", "InvalidToken");
            }
            // A validation failure is returned as code 1 with the validator's errors and message,
            // before any transaction is opened.
            var result = await obj.ValidateAsync(request);
            if (result.Status == ResponseStatus.Fail)
                return new ActionResponse<EventTemplate>()
                {
                    Code = "1",
                    Errors = result.Errors,
                    Status = ResponseStatus.Fail,
                    Message = result.Message
                };
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    SelectRequest srequest = SelectRequest.FromRequest(request);
                    IReflectionHelper helper = _reflectionHelper;
                    EventTemplateEntity entity;
                    // A zero TemplateId creates a new entity, and a nonzero one loads the stored
                    // template.
                    if (obj.TemplateId == 0)
                    {
                        entity = new EventTemplateEntity();
                        entity.__IsNewEntity = true;
                    }
                    else
                    {
                        entity = await _repository.GetAsync<EventTemplateEntity>(srequest, obj.TemplateId);
                    }
                    request.DisableEventLog = true;
                    entity.EventId = obj.EventId;
                    entity.EventAliasName = obj.EventAliasName;
                    entity.AutoCompleteObject = obj.AutoCompleteObject;
                    // An existing template for this event wins over the TemplateId that was sent,
                    // taking over its id and marking it as an update. This keeps at most one
                    // template per event through this path.
                    var templateinfo = await GetEventTemplateByEventIdAsync(srequest, obj.EventId);
                    if (templateinfo.Result != null)
                    {
                        entity.__Id = templateinfo.Result.TemplateId;
                        entity.__IsNewEntity = false;
                    }
                    var tempres = await _repository.SaveAsync(request, entity);
                    ActionResponse<Automation.Infos.EventTemplateKey> tempkeyres = new ActionResponse<Automation.Infos.EventTemplateKey>();
                    ActionResponse<Automation.Infos.EventTemplateNote> tempnoteres = new ActionResponse<Automation.Infos.EventTemplateNote>();
                    // Notes and keys are saved only when the template save produced a nonzero id,
                    // and each one is linked to that id.
                    if (tempres.Result.__Id != 0)
                    {
                        if (obj.EventTempNotes != null)
                        {
                            for (int i = 0; i < obj.EventTempNotes.Count; i++)
                            {
                                var templatenotes = obj.EventTempNotes[i];
                                var TemplateNoteId = 0L;
                                // The note lookup is narrowed to the note's language. A note that
                                // already exists for this template and language is updated, and
                                // otherwise a new one is added.
                                var tempnoteinfo = await _GetEventTemplateNoteByTemplateIdAsync(srequest.Filter(Exp.Eq(Automation.Infos.EventTemplateNote.Property.LanguageId.ToString(), templatenotes.LanguageId)), tempres.Result.__Id);
                                if (tempnoteinfo.Result != null)
                                {
                                    TemplateNoteId = tempnoteinfo.Result.TemplateNoteId;
                                }
                                Automation.Requests.EventTemplateNote tempnotes = new Automation.Requests.EventTemplateNote
                                {
                                    TemplateNoteId = TemplateNoteId,
                                    NotesText = templatenotes.NotesText,
                                    LanguageId = templatenotes.LanguageId,
                                    TemplateId = tempres.Result.__Id,
                                    IsSystemGenerated = templatenotes.IsSystemGenerated
                                };
                                tempnoteres = await _SaveEventTemplateNoteAsync(request, tempnotes);
                            }
                        }
                        if (obj.EventTempKeys != null)
                        {
                            for (int i = 0; i < obj.EventTempKeys.Count; i++)
                            {
                                var templatekey = obj.EventTempKeys[i];
                                // Keys keep the TemplateKeyId supplied by the caller, so whether a
                                // key is added or updated depends on that id, not on a lookup.
                                Automation.Requests.EventTemplateKey tempkeys = new Automation.Requests.EventTemplateKey
                                {
                                    TemplateKeyId = templatekey.TemplateKeyId,
                                    KeyName = templatekey.KeyName,
                                    ReportId = templatekey.ReportId,
                                    DocpropertyId = templatekey.DocpropertyId,
                                    ReportColumnId = templatekey.ReportColumnId,
                                    ResultColumnId = templatekey.ResultColumnId,
                                    TemplateId = tempres.Result.__Id
                                };
                                tempkeyres = await _SaveEventTemplateKeyAsync(request, tempkeys);
                            }
                        }
                    }
                    long templateId = entity.__Id;
                    // The response holds only the template id and event id, not the saved notes or
                    // keys.
                    Automation.Infos.EventTemplate etinfo = new Automation.Infos.EventTemplate
                    {
                        TemplateId = tempres.Result.__Id,
                        EventId = tempres.Result.EventId
                    };
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                    return ActionResponse<EventTemplate>.CreateSuccessResponse("Event Template Saved successfully", etinfo);
                }
                catch (Exception)
                {
                    // Any exception from the steps above, including a note or key save, rolls back
                    // the transaction if it started here and returns code 417 without the
                    // exception's details.
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<EventTemplate>.CreateErrorResponse("417", "Failed to save eventtemplate");
                }
            }
        }

        #endregion
	}
}
