/*
 * Manages event templates, their keys and their per-language notes. It starts a notes refresh
 * through the reminder manager, deletes keys or notes belonging to a template, and looks up
 * templates and notes. Keys and notes are saved inside a request transaction. Secondary logs and
 * event templates are exported into provider objects that carry names and report unique ids in
 * place of internal ids. The lookups share one pattern: the caller's filter is ANDed with a single
 * equality filter. The save and export methods build on these lookups.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Reminders.Managers;
using Newtonsoft.Json;

namespace Ellano.Platform.Automation.Managers
{
    partial class RuleManager
    {
        [ActionMethod(ApiName = "refresh notes", AppName = "notificationrule", Description = "refresh notes",
                    UniqueName = "ellano_automation__refreshnotes", MethodName = "refreshnotes", ModuleName = "platform",
                    PackageName = "ellano", ParamName1 = "DoctypeId", ParamName2 = "Isrefresh")]
        public async Task<ActionResponse> RefreshNotesAsync(ActionRequest request, long DoctypeId, bool Isrefresh = true)
        {
            // The label depends only on whether a doctype was given. For example, DoctypeId 0
            // gives "Multiple Event Notes Refreshed ", and any other id gives a message starting
            // with "Single".
            string message = DoctypeId == 0 ? "Multiple" : "Single ";
            message = message + " Event Notes Refreshed ";
            IReminderManager _reminderManager = DependencyConfig.Resolve<IReminderManager>();
            // The refresh delegate, the message and the request are handed to RunEllanoTaskAsync.
            // Its result is awaited but never inspected, so the success response below is returned
            // whenever this call does not throw.
            await _reminderManager.RunEllanoTaskAsync<Task<ActionResponse>>(request, message, () => RefreshEventNotesAsync(request, DoctypeId, Isrefresh), true, 0);
            return ActionResponse.CreateSuccessResponse("Notes Refreshed Successfully", null);
        }

        /// <summary>
        /// Deletes the keys one at a time through DeleteEventTemplateKeyAsync, with no transaction
        /// opened here. If the template has no keys, or the lookup returns no list, the method
        /// still reports success.
        /// </summary>
        public async Task<ActionResponse> DeleteKeysByTemplateIdAsync(ActionRequest request, long templateid)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            SelectResponse<List<EventTemplateKey>> templatekeys = await GetEventTemplateKeysAsync(srequest, templateid);
            if (templatekeys.Result != null && templatekeys.Result.Count > 0)
            {
                foreach (EventTemplateKey temp in templatekeys.Result)
                {
                    await DeleteEventTemplateKeyAsync(request, temp.TemplateKeyId);
                }
            }
            return ActionResponse.CreateSuccessResponse("SuccessFully Deleted");
        }

        /// <summary>
        /// Deletes a template's notes directly through the repository, one row per call. Deleting
        /// nothing still reports success.
        /// </summary>
        public async Task<ActionResponse> DeleteTemplateNotesByTemplateIdAsync(ActionRequest arequest, long templateid)
        {
            SelectRequest srequest = SelectRequest.FromRequest(arequest);
            var filter = Exp.Eq(EventTemplateNote.Property.TemplateId.ToString(), templateid);
            // The template-id filter replaces whatever filter the copied request had, unlike the
            // lookups below, which AND with the caller's filter.
            SelectResponse<List<EventTemplateNote>> records = await GetListAsync<EventTemplateNote>(srequest.Filter(filter));

            if (records.Result != null && records.Result.Count > 0)
            {
                foreach (var record in records.Result)
                {
                    await _repository.DeleteAsync<EventTemplateNoteEntity>(arequest, record.TemplateNoteId);
                }
            }

            return ActionResponse.CreateSuccessResponse("Deleted SuccessFully");
        }

        #region EventTemplate
        /// <summary>
        /// Finds the single template attached to an event. Any filter already on the request is
        /// kept and narrowed by the event id.
        /// </summary>
        public async Task<SelectResponse<EventTemplate>> GetEventTemplateByEventIdAsync(SelectRequest request, long EventId)
        {
            var filter = Exp.Eq(EventTemplate.Property.EventId.ToString(), EventId);
            // Filter() without arguments reads the current filter. A null filter cannot be
            // combined, so the new filter is used alone in that case.
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetSingleAsync<EventTemplate>(request.Filter(filter));
        }
        #endregion

        #region EventTemplateNote

        /// <summary>
        /// Looks a note up by its exact text, ANDed with any filter already on the request.
        /// </summary>
        public async Task<SelectResponse<EventTemplateNote>> GetEventTemplateNoteAsync(SelectRequest request, string NotesText)
        {
            var filter = Exp.Eq(EventTemplateNote.Property.NotesText.ToString(), NotesText);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetSingleAsync<EventTemplateNote>(request.Filter(filter));
        }
        #endregion


        /// <summary>
        /// Returns every key that the request's own filter allows, with nothing added.
        /// </summary>
        public async Task<SelectResponse<List<EventTemplateKey>>> GetAllEventTemplateKeysAsync(SelectRequest request)
        {
            return await GetListAsync<EventTemplateKey>(request);
        }

        #region Save
        /// <summary>
        /// Inserts or updates a key. A missing identity or a failed validation returns code "1"
        /// before any transaction starts.
        /// </summary>
        private async Task<ActionResponse<EventTemplateKey>> _SaveEventTemplateKeyAsync(ActionRequest request, Requests.EventTemplateKey obj)
        {
            if (request.Identity == null)
            {
                return ActionResponse<EventTemplateKey>.CreateErrorResponse("1", "InvalidToken");
            }
            ActionResponse result = await obj.ValidateAsync(request);
            if (result.Status == ResponseStatus.Failed)
            {
                return new ActionResponse<EventTemplateKey>() { Code = "1", Errors = result.Errors, Status = ResponseStatus.Failed, Message = result.Message };
            }
            // The commit below runs only when this call opened the transaction. If an outer caller
            // already holds one, committing is left to that caller.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                IReflectionHelper helper = _reflectionHelper;

                EventTemplateKeyEntity entity;
                // An id of 0 means a new row. Any other id loads the stored entity, and all of its
                // key fields are then overwritten from the request object.
                if (obj.TemplateKeyId == 0)
                    entity = new EventTemplateKeyEntity { __IsNewEntity = true };
                else
                    entity = await _repository.GetAsync<EventTemplateKeyEntity>(srequest, obj.TemplateKeyId);

                entity.KeyName = obj.KeyName;
                entity.ReportId = obj.ReportId;
                entity.TemplateId = obj.TemplateId;
                entity.DocpropertyId = obj.DocpropertyId;
                entity.ReportColumnId = obj.ReportColumnId;
                entity.ResultColumnId = obj.ResultColumnId;

                // This flag is set on the caller's request object and is not reset in this method.
                request.DisableEventLog = true;
                ActionResponse<EventTemplateKeyEntity> tempkeyres = await _repository.SaveAsync(request, entity);
                // The id is read after the save. A value of 0 is treated below as a failed save,
                // and it is checked only after the transaction has been committed.
                long templateKeyId = entity.__Id;

                Infos.EventTemplateKey etkeyinfo = new Infos.EventTemplateKey()

                {
                    TemplateKeyId = tempkeyres.Result.__Id,
                    KeyName = tempkeyres.Result.KeyName,
                    ReportId = tempkeyres.Result.ReportId,
                    TemplateId = tempkeyres.Result.TemplateId,
                    DocpropertyId = tempkeyres.Result.DocpropertyId,
                    ResultColumnId = tempkeyres.Result.ResultColumnId,
                    ReportColumnId = tempkeyres.Result.ReportColumnId
                };

                // Commit comes before the failure check, so a 417 response can follow a committed
                // transaction.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                if (templateKeyId == 0)
                {
                    return ActionResponse<EventTemplateKey>.CreateErrorResponse("417", "Event TemplateKey Saved fiailed");
                }
                return ActionResponse<EventTemplateKey>.CreateSuccessResponse("Event TemplateKey Saved successfully", etkeyinfo);
            }
        }

        /// <summary>
        /// Saves a template's note in one language, creating or updating it as decided below. Requires
        /// an identity and passing validation.
        /// </summary>
        public async Task<ActionResponse<EventTemplateNote>> _SaveEventTemplateNoteAsync(ActionRequest request, Requests.EventTemplateNote obj)
        {
            if (request.Identity == null)
            {
                return ActionResponse<EventTemplateNote>.CreateErrorResponse("1", "InvalidToken");
            }
            ActionResponse result = await obj.ValidateAsync(request);
            if (result.Status == ResponseStatus.Failed)
            {
                return new ActionResponse<EventTemplateNote>() { Code = "1", Errors = result.Errors, Status = ResponseStatus.Failed, Message = result.Message };
            }
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                IReflectionHelper helper = _reflectionHelper;

                EventTemplateNoteEntity entity;
                if (obj.TemplateNoteId == 0)
                    entity = new EventTemplateNoteEntity { __IsNewEntity = true };
                else
                    entity = await _repository.GetAsync<EventTemplateNoteEntity>(srequest, obj.TemplateNoteId);

                // An existing note for the same template and language takes precedence over the id
                // passed in, so each template keeps one note row per language; saving with a new
                // TemplateNoteId of 0 updates that row instead of inserting a second one.
                var templatenoteinfo = await _GetEventTemplateNoteByTemplateIdAsync(srequest.Filter(Exp.Eq(EventTemplateNote.Property.LanguageId.ToString(), obj.LanguageId)), obj.TemplateId);
                // A non-null result means a note already exists for this template and language.
                // For example, with TemplateId 5 and LanguageId 2, if row 40 is stored, the
                // entity's id becomes 40 and the save updates row 40. This happens even if a
                // different non-zero TemplateNoteId was loaded above.
                if (templatenoteinfo.Result != null)
                {
                    entity.__Id = templatenoteinfo.Result.TemplateNoteId;
                    entity.__IsNewEntity = false;
                }

                entity.NotesText = obj.NotesText;
                entity.LanguageId = obj.LanguageId;
                entity.TemplateId = obj.TemplateId;
                entity.IsSystemGenerated = obj.IsSystemGenerated;

                request.DisableEventLog = true;
                ActionResponse<EventTemplateNoteEntity> tempnoteres = await _repository.SaveAsync(request, entity);
                // As with keys, an id still 0 after the save is reported below as code "417",
                // after any local commit.
                long templateNoteId = entity.__Id;

                Infos.EventTemplateNote etkeyinfo = new Infos.EventTemplateNote()
                {
                    TemplateNoteId = tempnoteres.Result.__Id,
                    NotesText = tempnoteres.Result.NotesText,
                    LanguageId = tempnoteres.Result.LanguageId,
                    TemplateId = tempnoteres.Result.TemplateId,
                    IsSystemGenerated = tempnoteres.Result.IsSystemGenerated
                };
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                if (templateNoteId == 0)
                {
                    return ActionResponse<EventTemplateNote>.CreateErrorResponse("417", "Event Template Saved fiailed");
                }
                return ActionResponse<EventTemplateNote>.CreateSuccessResponse("Event Template Saved successfully", etkeyinfo);
            }
        }

        /// <summary>
        /// Returns one note for the template. The save method calls it with a language filter
        /// already on the request, so the match is narrowed to one language.
        /// </summary>
        private async Task<SelectResponse<EventTemplateNote>> _GetEventTemplateNoteByTemplateIdAsync(SelectRequest request, long TemplateId)
        {
            var filter = Exp.Eq(EventTemplateNote.Property.TemplateId.ToString(), TemplateId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetSingleAsync<EventTemplateNote>(request.Filter(filter));
        }
        /// <summary>
        /// Returns all notes of the template across every language, combined with any filter
        /// already on the request. The export uses this to list each language's note.
        /// </summary>
        private async Task<SelectResponse<List<EventTemplateNote>>> GetEventTemplateNotesByTemplateIdAsync(SelectRequest request, long TemplateId)
        {
            var filter = Exp.Eq(EventTemplateNote.Property.TemplateId.ToString(), TemplateId);
            filter = request.Filter() == null ? filter : request.Filter() & filter;
            return await GetListAsync<EventTemplateNote>(request.Filter(filter));
        }

        #endregion
        /// <summary>
        /// Builds one export entry per secondary log of the doctype. Parent and relation doctypes
        /// and properties are exported by name, and the parent app by its unique id.
        /// </summary>
        public async Task<List<Providers.SecondaryLog>> ExportSecondaryLogsAsync(SelectRequest request, long doctypeid)
        {
            // The copy is used for the app lookups, while the logs themselves are read with the
            // caller's request.
            SelectRequest srequest = SelectRequest.FromRequest(request);
            IDocTypeManager docmanager = DependencyConfig.Resolve<IDocTypeManager>();
            IAppManager appManager = DependencyConfig.Resolve<IAppManager>();
            List<Providers.SecondaryLog> listoflogs = new List<Providers.SecondaryLog>();
            SelectResponse<List<Infos.SecondaryLog>> logs = await GetSecondaryLogsByDoctypeIdAsync(request, doctypeid);
            if (logs.Result != null)
            {
                foreach (Infos.SecondaryLog log in logs.Result)
                {
                    Providers.SecondaryLog reqobj = new Providers.SecondaryLog();
                    // One app lookup per log. If the app is not found, ParentAppUniqueId stays
                    // unset and the log is still exported.
                    SelectResponse<Apps.Infos.InstalledApp> parentApp = await appManager.GetInstalledAppAsync(srequest, log.InstalledAppId);
                    if (parentApp.Result != null)
                    {
                        reqobj.ParentAppUniqueId = parentApp.Result.UniqueId;
                    }
                    reqobj.ParentDocProperty = log.DocPropertyName;
                    reqobj.ParentDoctype = log.DocTypeName;
                    reqobj.RelationDocProperty = log.RelationDocPropertyName;
                    reqobj.RelationDoctype = log.RelationDocTypeName;
                    reqobj.IsPriority = log.IsPriority;
                    listoflogs.Add(reqobj);
                }
            }
            // When no logs are found, the result is an empty list, not null.
            return listoflogs;

        }

        /// <summary>
        /// Exports one entry per event of the doctype. An event without a template is still added,
        /// carrying only its event name.
        /// </summary>
        public async Task<List<Providers.EventTemplate>> ExportEventTemplateAsync(SelectRequest request, long doctypeid)
        {
            List<Providers.EventTemplate> EventTemplates = new List<Providers.EventTemplate>();
            IReportManager reportmanager = DependencyConfig.Resolve<IReportManager>();
            SelectRequest srequest = SelectRequest.FromRequest(request);
            SelectResponse<List<Event>> events = await GetAllEventsByDocTypeIdAsync(srequest, doctypeid);
            if (events.Result != null && events.Result.Count > 0)
            {
                foreach (Event eventdata in events.Result)
                {
                    Providers.EventTemplate eventtemplateobj = new Providers.EventTemplate();
                    eventtemplateobj.EventName = eventdata.EventName;
                    SelectResponse<EventTemplate> template = await GetEventTemplateByEventIdAsync(srequest, eventdata.EventId);
                    if (template.Result != null)
                    {
                        eventtemplateobj.EventAliasName = template.Result.EventAliasName;
                        // The event type is exported as the text of its numeric id, and only when
                        // a template exists.
                        eventtemplateobj.EventType = eventdata.EventTypeId.ToString();
                        if (!string.IsNullOrEmpty(template.Result.AutoCompleteObject))
                        {
                            // AutoCompleteObject holds JSON. For example, {"ReportId":12} becomes
                            // a dictionary whose value 12 is converted to a long before the report
                            // lookup.
                            Dictionary<string, object> autocompleteObject = JsonConvert.DeserializeObject<Dictionary<string, object>>(template.Result.AutoCompleteObject);
                            if (autocompleteObject.ContainsKey("ReportId"))
                            {
                                long reportId = Convert.ToInt64(autocompleteObject["ReportId"]);
                                SelectResponse<Analytics.Infos.Report> autoCompleteReportObj = await reportmanager.GetReportAsync(srequest, reportId);
                                // If the report is not found, the JSON is exported unchanged,
                                // still holding the numeric report id.
                                if (autoCompleteReportObj != null && autoCompleteReportObj.Result != null)
                                {
                                    // Only the ReportId value is replaced, and the object is
                                    // serialized again, so other values are left as they are.
                                    autocompleteObject["ReportId"] = autoCompleteReportObj.Result.UniqueId;
                                    template.Result.AutoCompleteObject = JsonConvert.SerializeObject(autocompleteObject);
                                }
                            }
                        }
                        // The changed JSON lives only on the in-memory template result and is not
                        // saved back.
                        eventtemplateobj.AutoCompleteObject = template.Result.AutoCompleteObject;

                        // All language variants of the template's notes are collected. The list is
                        // set only when the lookup returns one, so an empty result gives an empty
                        // list and a null result leaves the property unset.
                        SelectResponse<List<EventTemplateNote>> templatenotes = await GetEventTemplateNotesByTemplateIdAsync(srequest, template.Result.TemplateId);
                        if (templatenotes.Result != null)
                        {
                            List<Providers.EventTemplateNote> templatenotesdata = new List<Providers.EventTemplateNote>();
                            foreach (EventTemplateNote templatenote in templatenotes.Result)
                            {
                                Providers.EventTemplateNote notesobj = new Providers.EventTemplateNote();
                                notesobj.IsSystemGenerated = templatenote.IsSystemGenerated;
                                // The language is exported as the text of its numeric id, not as a
                                // name.
                                notesobj.Language = templatenote.LanguageId.ToString();
                                notesobj.NotesText = templatenote.NotesText;
                                templatenotesdata.Add(notesobj);
                            }
                            eventtemplateobj.EventTemplateNotes = templatenotesdata;
                        }

                        SelectResponse<List<EventTemplateKey>> templatekeys = await GetEventTemplateKeysAsync(srequest, template.Result.TemplateId);
                        if (templatekeys.Result != null)
                        {
                            List<Providers.EventTemplateKey> templatekeysdata = new List<Providers.EventTemplateKey>();
                            foreach (EventTemplateKey templatekey in templatekeys.Result)
                            {
                                Providers.EventTemplateKey keyobj = new Providers.EventTemplateKey();
                                keyobj.KeyName = templatekey.KeyName;
                                // Names are copied only for ids that are set. An id of 0 leaves
                                // the matching name property empty in the export.
                                if (templatekey.DocpropertyId != 0)
                                {
                                    keyobj.DocPropertyName = templatekey.DocpropertyName;
                                }

                                if (templatekey.ReportId != 0)
                                {
                                    // Each key with a report exports that report in full through
                                    // the report manager. The same report is exported again for
                                    // every key that uses it.
                                    SelectResponse<Analytics.Providers.Report> reportdata = await reportmanager.ExportReportAsync(srequest, templatekey.ReportId, string.Empty);
                                    // Only a null response is checked. The column names are
                                    // exported only when the report export returned a response.
                                    if (reportdata != null)
                                    {
                                        keyobj.Report = reportdata.Result;

                                        if (templatekey.ReportColumnId != 0)
                                        {
                                            keyobj.ReportColumnName = templatekey.ReportColumnName;
                                        }
                                        if (templatekey.ResultColumnId != 0)
                                        {
                                            keyobj.ResultColumnName = templatekey.ResultColumnName;
                                        }
                                    }
                                }


                                templatekeysdata.Add(keyobj);
                            }
                            eventtemplateobj.EventTemplateKeys = templatekeysdata;
                        }

                    }
                    // Every event is added, whether or not a template, notes or keys were found
                    // for it.
                    EventTemplates.Add(eventtemplateobj);
                }
            }
            return EventTemplates;
        }
    }
}
