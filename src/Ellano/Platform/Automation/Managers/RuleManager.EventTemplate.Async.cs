/*
 * Handles reads and writes of secondary log relations and event template data for the rule
 * manager. Secondary log relations are read through filtered list or single queries. They are
 * written through one save path, which inserts when LogRelationId is 0 or updates an existing row,
 * then re-reads the row so callers get the stored view. The bulk save runs that path for each item
 * inside one transaction. The event template methods query templates, notes and keys by template,
 * event, document type or language, and build default note text from an event's name and type.
 * RefreshEventNotesAsync combines these: it derives Created, Deleted and per-column events for
 * document types, gets or creates each event, and saves a generated template note for it.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Data.Expressions;
using Ellano.Platform;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {

        #region SecondaryLogRelation
        [SelectMethod(ApiName = "get secondarylogrelation by doctypeid", AppName = "notificationrule", Description = "get secondary log reltion by doctypeid", UniqueName = "ellano_eventtemplate_getsecondarylogbydoctypeid", MethodName = "getsecondarylogrelationbydoctypeid", ModuleName = "platform", PackageName = "ellano", ParamName1 = "doctypeid")]
        public async Task<SelectResponse<List<SecondaryLog>>> GetSecondaryLogsByDoctypeIdAsync(SelectRequest selectRequest, long doctypeid)
        {
            // The doctypeid argument is matched against relationdoctypeid, the relation side of
            // each row, not against DocTypeId.
            Exp filter = Exp.Eq(SecondaryLog.Property.relationdoctypeid.ToString(), doctypeid);
            // The request is given only this condition; unlike GetSecondaryLogRelationById, it is
            // not ANDed with a filter already on the request.
            selectRequest.Filter(filter);
            return await this.GetListAsync<SecondaryLog>(selectRequest);
        }

        /// <summary>
        /// Deletes one relation row by id inside a transaction. Any exception from the delete
        /// becomes an error response with code 501 and the exception message instead of being
        /// rethrown.
        /// </summary>
        [ActionMethod(ApiName = "delete secondarylog relation", AppName = "notificationrule", Description = "delete secondarylogrelation", UniqueName = "ellano_deletesecondarylogrelation", MethodName = "deletesecondaryrelation", ModuleName = "platform", PackageName = "ellano", ParamName1 = "logrelationid")]
        public virtual async Task<ActionResponse> DeleteSeondaryLogRelation(ActionRequest request, long logrelationid)
        {
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    await _repository.DeleteAsync<SecondaryLogEntity>(request, logrelationid);
                    // Commits only when StartedLocal is true, that is, when this call opened the
                    // transaction. When an enclosing caller already holds one, the commit is left
                    // to that caller.
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

                    return ActionResponse.CreateSuccessResponse("deleted successfully");
                }
                catch (Exception ex)
                {
                    // Rolls back under the same StartedLocal condition, so a failure inside an
                    // outer transaction leaves the outer rollback to its owner.
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("501", ex.Message.ToString());
                }
            }
        }
        /// <summary>
        /// Saves every item of obj through SaveSecondaryLogRelation under one transaction, so the
        /// items are committed together when this call owns that transaction.
        /// </summary>
        [ActionMethod(ApiName = "Save secondarylog relation", AppName = "notificationrule", Description = "save secondarylogrelation", UniqueName = "ellano_savebulksecondarylog", MethodName = "savebulksecondaryrelations", ModuleName = "platform", PackageName = "ellano")]
        public virtual async Task<ActionResponse> SaveBulkSecondaryRelations(ActionRequest request, List<Requests.SecondaryLog> obj)
        {
            // A request without an identity is rejected with code 1 before any transaction is
            // started.
            if (request.Identity == null)
            {
                return ActionResponse.CreateErrorResponse("1", "InvalidToken");
            }
            // The transaction is opened before the loop, so each SaveSecondaryLogRelation call
            // opens its own inside it and sees StartedLocal false, leaving the single commit or
            // rollback to this method.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    // Only an exception stops this loop and rolls back; error responses returned
                    // by SaveSecondaryLogRelation are not inspected. An empty list commits nothing
                    // and still reports success. A null list throws inside the try and yields the
                    // 501 response.
                    foreach (var data in obj)
                    {
                        await this.SaveSecondaryLogRelation( request, data);
                    }

                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

                    return ActionResponse.CreateSuccessResponse("Saved successfully");

                }
                catch (Exception ex)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("501", ex.Message.ToString());
                }
            }
        }

        /// <summary>
        /// Inserts or updates one relation and returns it as re-read from the store. Identity is
        /// checked first, and the write runs inside a transaction that is committed here only if
        /// this call opened it.
        /// </summary>
        [ActionMethod(ApiName = "Save secondarylog relation", AppName = "notificationrule", Description = "save secondarylogrelation", UniqueName = "ellano_savesecondarylog", MethodName = "savesecondarylogrelation", ModuleName = "platform", PackageName = "ellano")]
        public virtual async Task<ActionResponse<SecondaryLog>> SaveSecondaryLogRelation(ActionRequest request, Requests.SecondaryLog obj)
        {
            if (request.Identity == null)
            {
                return ActionResponse<SecondaryLog>.CreateErrorResponse("1", "InvalidToken");
            }

            using (var requestTrans = await request.BeginTransactionAsync())
            {
                // This select request is used both to load an existing row and to read the row
                // back after saving.
                SelectRequest srequest = SelectRequest.FromRequest(request);
                var helper = this._reflectionHelper;
                SecondaryLogEntity entity;
                // LogRelationId 0 marks a new relation. Any other value loads the stored entity so
                // that the save updates that row.
                if (obj.LogRelationId == 0)
                {
                entity = new SecondaryLogEntity() { __IsNewEntity = true };

                }
                else
                {
                    entity = await _repository.GetAsync<SecondaryLogEntity>(srequest, obj.LogRelationId);

                }
                // Event logging is switched off only for the duration of this save and switched
                // back on right after it.
                request.DisableEventLog = true;
                // All six fields are copied from the request object, so an update overwrites every
                // mapped column, not only the ones that changed.
                entity.DocPropertyId = obj.DocPropertyId;
                entity.DocTypeId = obj.DocTypeId;
                entity.RelationDocPropertyId = obj.RelationDocPropertyId;
                entity.RelationDocTypeId = obj.RelationDocTypeId;
                entity.InstalledAppId = obj.InstalledAppId;
                entity.IsPriority = obj.IsPriority;

                var savedata = await _repository.SaveAsync<SecondaryLogEntity>(request, entity);
                request.DisableEventLog = false;

                // The commit comes before the read-back, so when this call owns the transaction
                // the returned row is read after the save has been committed.
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                // Success needs both a saved result with a nonzero id and a row found by
                // GetSecondaryLogRelationById for that id. Otherwise the generic 501 Failed To
                // Save response below is returned.
                if (savedata.Result != null && savedata.Result.__Id!=0)
                {
                    SelectResponse<SecondaryLog> data = await this.GetSecondaryLogRelationById(srequest, savedata.Result.__Id);
                    if (data.Result != null)
                        return ActionResponse<SecondaryLog>.CreateSuccessResponse("data Saved successfully", data.Result);
                }
                    return ActionResponse<SecondaryLog>.CreateErrorResponse("501", "Failed To Save");
            }
        }
        /// <summary>
        /// Returns the single relation with the given id. Any filter already on the request is
        /// ANDed with the id condition rather than replaced, so callers can narrow the lookup
        /// further.
        /// </summary>
        [SelectMethod(ApiName = "get secondarylogrelation", AppName = "notificationrule", Description = "get secondary log reltion", UniqueName = "ellano_eventtemplate_getsecondarylog", MethodName = "getsecondarylogrelation", ModuleName = "platform", PackageName = "ellano")]
        public async Task<SelectResponse<SecondaryLog>> GetSecondaryLogRelationById(SelectRequest request, long logrelationid)
        {
            Exp filter = Exp.Eq(SecondaryLog.Property.logrelationid.ToString(), logrelationid);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await this.GetSingleAsync<SecondaryLog>(request.Filter(filter));
        }


        /// <summary>
        /// Looks up one relation matching all three values: installedappid, relationdoctypeid
        /// compared with the doctypeid argument, and DocPropertyId. The request's filter is set to
        /// this combined condition alone.
        /// </summary>
        public async Task<SelectResponse<SecondaryLog>> GetSecondaryLogDataByValuesAsync(SelectRequest selectRequest, long installedappid, long doctypeid, long docpropertyid)
        {
            Exp filter = Exp.Eq(SecondaryLog.Property.installedappid.ToString(), installedappid);
            Exp filter1 = Exp.Eq(SecondaryLog.Property.relationdoctypeid.ToString(), doctypeid);
            Exp filter2 = Exp.Eq(SecondaryLog.Property.DocPropertyId.ToString(), docpropertyid);
            var filter3 = filter & filter1 & filter2;
            selectRequest.Filter(filter3);
            return await this.GetSingleAsync<SecondaryLog>(selectRequest);
        }

        /// <summary>
        /// Lists all relations for one installed app. The request's filter is set to this single
        /// condition.
        /// </summary>
        public async Task<SelectResponse<List<SecondaryLog>>> GetSecondaryLogsByInstalledAppIdAsync(SelectRequest selectRequest, long installedappid)
        {
            Exp filter = Exp.Eq(SecondaryLog.Property.installedappid.ToString(), installedappid);
            selectRequest.Filter(filter);
            return await this.GetListAsync<SecondaryLog>(selectRequest);
        }

        /// <summary>
        /// When ispriority is true, only priority relations of the app are returned. When it is
        /// false, the priority condition is dropped and all relations of the app are returned, not
        /// only the non-priority ones.
        /// </summary>
        public async Task<SelectResponse<List<SecondaryLog>>> GetPrimaryAndSecondaryLogsAsync(SelectRequest selectRequest, long installedappid, bool ispriority)
        {
            Exp filter = Exp.Eq(SecondaryLog.Property.installedappid.ToString(), installedappid);
            if (ispriority == true)
                filter &= Exp.Eq(SecondaryLog.Property.ispriority.ToString(), ispriority);
            selectRequest.Filter(filter);
            return await this.GetListAsync<SecondaryLog>(selectRequest);
        }
        #endregion
        #region EventLogTemplate 
        /// <summary>
        /// This and the template queries below AND their condition onto any filter already set on
        /// the request, keeping the caller's narrowing.
        /// </summary>
        [SelectMethod(ApiName = "get eventtemplate", AppName = "notificationrule", Description = "get eventtemplate", UniqueName = "ellano_eventtemplate_get", MethodName = "geteventtemplate", ModuleName = "platform", PackageName = "ellano")]
        public async Task<SelectResponse<EventTemplate>> GetEventTemplateAsync(SelectRequest request, long TemplateId)
        {
            Exp filter = Exp.Eq(EventTemplate.Property.TemplateId.ToString(), TemplateId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await this.GetSingleAsync<EventTemplate>(request.Filter(filter));
        }
        [SelectMethod(ApiName = "get eventtemplatenotes", AppName = "notificationrule", Description = "get eventtemplate notes", UniqueName = "ellano_eventtemplatenotes_geteventtemplatenotes", MethodName = "geteventtemplatenotes", ModuleName = "platform", PackageName = "ellano", ParamName1 = "TemplateId")]
        public async Task<SelectResponse<List<EventTemplateNote>>> GetEventTemplateNotesAsync(SelectRequest request, long TemplateId)
        {
            Exp filter = Exp.Eq(EventTemplateNote.Property.TemplateId.ToString(), TemplateId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await this.GetListAsync<EventTemplateNote>(request.Filter(filter));
        }
        /// <summary>
        /// Matches notes on both document type and language, plus any filter already on the
        /// request.
        /// </summary>
        [SelectMethod(ApiName = "get eventtemplatenotesbylanguageid", AppName = "notificationrule", Description = "get  event template notes by languageid", UniqueName = "ellano_eventtemplatenotes_geteventtemplatenotesbylanguageid", MethodName = "geteventtemplatenotesbylanguageid", ModuleName = "platform", PackageName = "ellano", ParamName1 = "DoctypeId", ParamName2 = "LanguageId")]
        public async Task<SelectResponse<List<EventTemplateNote>>> GetEventTemplateNotesByLanguageIdAsync(SelectRequest request, long DoctypeId, int LanguageId)
        {
            Exp filter = Exp.Eq(EventTemplateNote.Property.DoctypeId.ToString(), DoctypeId);
            filter &= Exp.Eq(EventTemplateNote.Property.LanguageId.ToString(), LanguageId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await this.GetListAsync<EventTemplateNote>(request.Filter(filter));
        }
        [SelectMethod(ApiName = "get eventtemplatekeys", AppName = "notificationrule", Description = "get eventtemplate keys", UniqueName = "ellano_eventtemplatekeys_get", MethodName = "geteventtemplatekeys", ModuleName = "platform", PackageName = "ellano", ParamName1 = "TemplateId")]
        public async Task<SelectResponse<List<EventTemplateKey>>> GetEventTemplateKeysAsync(SelectRequest request, long TemplateId)
        {
            Exp filter = Exp.Eq(EventTemplateKey.Property.TemplateId.ToString(), TemplateId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await this.GetListAsync<EventTemplateKey>(request.Filter(filter));
        }

        /// <summary>
        /// Matches keys whose EventDocTypeId equals the DocTypeId argument.
        /// </summary>
        [SelectMethod(ApiName = "get eventtemplatekeys by doctypeid", AppName = "notificationrule", Description = "get eventtemplate keys by doctypeid", UniqueName = "ellano_eventtemplatekeysbydoctypeid_get", MethodName = "geteventtemplatekeysbydoctypeid", ModuleName = "platform", PackageName = "ellano", ParamName1 = "doctypeid")]
        public async Task<SelectResponse<List<EventTemplateKey>>> GetEventTemplateKeysByDocTypeIdAsync(SelectRequest request, long DocTypeId)
        {
            Exp filter = Exp.Eq(EventTemplateKey.Property.EventDocTypeId.ToString(), DocTypeId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await this.GetListAsync<EventTemplateKey>(request.Filter(filter));
        }

        /// <summary>
        /// Returns at most one note for an event. The create and refresh paths treat a non-null
        /// result as meaning the event already has a note.
        /// </summary>
        public async Task<SelectResponse<EventTemplateNote>> GetEventTemplateNotesByEventIdAsync(SelectRequest request, long EventId)
        {
            Exp filter = Exp.Eq(EventTemplateNote.Property.EventId.ToString(), EventId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await this.GetSingleAsync<EventTemplateNote>(request.Filter(filter));
        }

        /// <summary>
        /// Builds the default alias and note text for an event and returns them under the keys
        /// EventAliasName and Notes. Created and Deleted events get fixed texts with an
        /// {{apptitle}} placeholder. Updates and custom stageid_updated events get a column-based
        /// text. Any other type keeps the event name with underscores turned into spaces, plus an
        /// empty alias.
        /// </summary>
        public Dictionary<string,string> EventTemplateText(Event eventinfo)
        {
            string EventAliasName = "";
            Dictionary<string, string> contentdictionary = new Dictionary<string, string>();
            string Notes = eventinfo.EventName.Replace("_", " ");
            if (eventinfo.EventTypeId == (long)EventType.Created)
            {
                EventAliasName = "{{apptitle}} Created";
                Notes = "{{apptitle}} Created";
            }
            else if (eventinfo.EventTypeId == (long)EventType.Updated || (eventinfo.EventTypeId == (long)EventType.CustomEvent && eventinfo.EventName.Contains("stageid_updated")))
            {
                // The column name is taken as the second-to-last underscore segment. For example,
                // invoice_customerid_updated splits into invoice, customerid and updated, giving
                // the title customerid.
                string[] Note = eventinfo.EventName.Split('_', System.StringSplitOptions.None);
                string title = Note[Note.Length - 2];
                // The suffix test compares the last two characters case-insensitively. Customerid
                // loses its id and becomes customer, while orderno becomes order plus " No", which
                // reads Order No after capitalising.
                string lastTwo = title[title.Length - 2].ToString() + title[title.Length - 1].ToString();
                string lastTwoLower = lastTwo.ToLower();
                if (lastTwoLower == "id" && title.Length > 2) { title = title.Substring(0, title.Length - 2); }
                else if (lastTwoLower == "no") { title = title.Substring(0, title.Length - 2); title += " No"; }
                // A trailing "id" is removed only when other characters remain, so a column
                // named exactly "id" keeps its name here.
                string firstLetter = title[0].ToString().ToUpper();
                // Capitalising the first character turns customer into Customer, giving the note
                // Customer Changed From {{oldvalue}} To {{newvalue}} and the alias Customer
                // Updated. A stage event such as deal_stageid_updated yields Stage.
                title = firstLetter + title.Substring(1, title.Length - 1);
                Notes = title + " Changed From {{oldvalue}} To {{newvalue}}";
                EventAliasName = title + " Updated";
            }
            else if (eventinfo.EventTypeId == (long)EventType.Deleted)
            {
                EventAliasName = "{{apptitle}} Deleted";
                Notes = "{{apptitle}} Deleted";
            }
            contentdictionary["EventAliasName"] = EventAliasName;
            contentdictionary["Notes"] = Notes;
            return contentdictionary;
        }
        /// <summary>
        /// Creates a system-generated note for one event, but only when the event exists and has no
        /// note yet. In every case, including a missing event, it reports success.
        /// </summary>
        public async Task<ActionResponse> CreateEventTemplatesAsync(ActionRequest request, long EventId)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            SelectResponse<Event> eventinfo = await this._GetEventAsync(srequest, EventId);
            if (eventinfo.Result != null)
            {
                SelectResponse<EventTemplateNote> eventmplte = await GetEventTemplateNotesByEventIdAsync(srequest, EventId);
                if (eventmplte.Result == null)
                {
                    string Notes = "";
                    // Unlike EventTemplateText, this path sets no alias and keeps the raw column
                    // segment, so customerid yields customerid Changed From {{oldvalue}} To
                    // {{newvalue}}. Event types other than the four handled leave the note empty.
                    if (eventinfo.Result.EventTypeId == (long)EventType.Created)
                    {
                        Notes = eventinfo.Result.EventName.Replace("_", " ");
                    }
                    else if (eventinfo.Result.EventTypeId == (long)EventType.Updated)
                    {
                        string[] Note = eventinfo.Result.EventName.Split('_', System.StringSplitOptions.None);
                        Notes = Note[Note.Length - 2] + " Changed From {{oldvalue}} To {{newvalue}}";
                    }
                    else if (eventinfo.Result.EventName.Contains("stageid_updated") && eventinfo.Result.EventTypeId == (long)EventType.CustomEvent)
                    {
                        string[] Note = eventinfo.Result.EventName.Split('_', System.StringSplitOptions.None);
                        Notes = Note[Note.Length - 2] + " Changed From {{oldvalue}} To {{newvalue}}";
                    }
                    else if(eventinfo.Result.EventTypeId == (long)EventType.Deleted)
                    {
                        Notes = eventinfo.Result.EventName.Replace("_", " ");
                    }
                    List<Requests.EventTemplateNote> tempnotes = new List<Requests.EventTemplateNote>();
                    // One note is saved per template, with language id 1 and marked as system
                    // generated.
                    Requests.EventTemplateNote tempnote = new Requests.EventTemplateNote()
                    {
                        NotesText = Notes,
                        LanguageId = 1,
                        IsSystemGenerated = true,
                    };
                    tempnotes.Add(tempnote);
                    Requests.EventTemplate templates = new Requests.EventTemplate()
                    {
                        EventId = eventinfo.Result.EventId,
                        EventTempNotes = tempnotes,
                    };
                    await SaveEventTemplateAsync(request, templates);
                }
            }
            return ActionResponse.CreateSuccessResponse("Successfully created");
        }
        /// <summary>
        /// Generates template notes for the standard events of document types. DoctypeId 0 means
        /// every audited document type; any other value processes only that type. With Isrefresh
        /// true, events that already have a note are skipped, so only missing notes are filled in.
        /// With Isrefresh false, every event gets a newly generated note and the keys of the saved
        /// template are deleted.
        /// </summary>
        public async Task<ActionResponse>  RefreshEventNotesAsync(ActionRequest request,long DoctypeId,bool Isrefresh)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            List<Requests.Eventlog> events = new List<Requests.Eventlog>();
            List<DocType> doctypes = new List<DocType>();
            if (DoctypeId != 0)
            {
                // Only the id is set here; the full document type and its properties are fetched
                // in the loop below.
                doctypes.Add(new DocType() { DocTypeId = DoctypeId});
            }
            else
            {
            // The false argument is passed straight to GetAuditedDocTypesAsync. A null result
            // leaves the list empty, so nothing is processed and success is still returned.
            SelectResponse<List<DocType>> doctypedata = await this._doctypeManager.GetAuditedDocTypesAsync(srequest, false);
            if (doctypedata.Result != null)
            {
                doctypes = doctypedata.Result;
            }
            }
            foreach (DocType doctype in doctypes)
            {
                SelectResponse<DocType> doctypeinfo = await this._doctypeManager.GetDocTypeAsync(srequest, doctype.DocTypeId);
                SelectResponse<List<DocProperty>> docpropertyinfolist = await _doctypeManager.GetDocPropertiesAsync(srequest, doctype.DocTypeId);

                if (doctypeinfo.Result != null)
                {
                    // Each found document type adds one Created and one Deleted event, both with
                    // an empty column name.
                    events.Add(new Requests.Eventlog() { EventType = EventType.Created,DocTypeId= doctypeinfo.Result.DocTypeId,UpdatedColumnName=""});
                    events.Add(new Requests.Eventlog() { EventType = EventType.Deleted, DocTypeId = doctypeinfo.Result.DocTypeId, UpdatedColumnName = "" });
                }
                if (docpropertyinfolist.Result != null)
                {
                    for (int i = 0; i < docpropertyinfolist.Result.Count; i++)
                    {
                        DocProperty docproperty = docpropertyinfolist.Result[i];
                        // Every property adds a column event: stageid is modelled as a CustomEvent
                        // and all others as Updated, with the property name as the updated column.
                        events.Add(new Requests.Eventlog() { EventType = docproperty.DocPropertyName == "stageid" ? EventType.CustomEvent : EventType.Updated, DocTypeId = doctypeinfo.Result.DocTypeId, UpdatedColumnName=docproperty.DocPropertyName});
                    }
                }
                if (events.Count > 0)
                {
                    for (int j = 0; j < events.Count; j++)
                    {
                        var evnt = events[j];
                        EventType EventType = evnt.EventType;
                        // The name is written through events[j], which is the same object as evnt,
                        // so the next GetOrCreateEventAsync call receives the unique name just
                        // computed.
                        events[j].EventName = await this._GetUniqueEventNameAsync(srequest, evnt.UpdatedColumnName, EventType.ToString(), evnt.DocTypeId);
                        SelectResponse<Event> eventinfo = await this.GetOrCreateEventAsync(srequest, evnt.EventName, evnt.EventType, evnt.DocTypeId);
                        if (eventinfo.Result != null)
                        {
                            if (Isrefresh)
                            {
                                // In refresh mode, an existing note marks the event as done, and
                                // it is left untouched.
                                SelectResponse<EventTemplateNote> eventmplte = await GetEventTemplateNotesByEventIdAsync(srequest, eventinfo.Result.EventId);
                                if (eventmplte.Result != null)
                                {
                                    continue;
                                }
                            }
                            // Alias and note text come from EventTemplateText, so they use the
                            // cleaned, capitalised column title rather than the raw segment used
                            // by CreateEventTemplatesAsync.
                            Dictionary<string, string> notesinfo = EventTemplateText(eventinfo.Result);
                            List<Requests.EventTemplateNote> tempnotes = new List<Requests.EventTemplateNote>();
                            Requests.EventTemplateNote tempnote = new Requests.EventTemplateNote()
                            {
                                NotesText = notesinfo["Notes"],
                                LanguageId = 1,
                                IsSystemGenerated = true,
                            };
                            tempnotes.Add(tempnote);
                            Requests.EventTemplate templates = new Requests.EventTemplate()
                            {
                                EventId = eventinfo.Result.EventId,
                                EventTempNotes = tempnotes,
                                EventAliasName = notesinfo["EventAliasName"]
                            };
                            var templateinfo = await SaveEventTemplateAsync(request, templates);
                            // Keys are cleared only on a full regeneration and only when the save
                            // returned a template.
                            if (templateinfo.Result != null && !Isrefresh)
                            {
                                await DeleteKeysByTemplateIdAsync(request, templateinfo.Result.TemplateId);
                            }
                        }
                    }
                }
            }
            return ActionResponse.CreateSuccessResponse("Notes Refreshed Successfully", null);
        }
        #endregion
    }
}
