/*
 * For each exported template it finds the local doc type, rebuilds every event template against
 * that doc type's events, properties and reports, and saves it through SaveEventTemplateAsync. It
 * then rebuilds the template's secondary log relations and saves them through
 * SaveSecondaryLogRelation. Doc types are read once before the loop and reused both for the
 * template match and for the parent and relation lookups of each log. Reads go through a
 * SelectRequest built from the request, while saves and report imports take the ActionRequest
 * itself. The method opens no transaction of its own, so a failed event-template save returns an
 * error after earlier saves are already made.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using Newtonsoft.Json;

namespace Ellano.Platform.Automation.Managers
{
    partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        /// <summary>
        /// Imports what ExportAllTemplatesAsync/ExportSingleDoctemplateAsync write (written from
        /// ImportEventTemplatesAsync, its caller): names are resolved to this installation's ids,
        /// doc types and events by name, reports by unique id or by importing the exported report.
        /// A doc type, event or app not found here is skipped.
        /// </summary>
        private async Task<ActionResponse> ImportTemplatesAsync(ActionRequest request, List<Template> templates)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            IDocTypeManager docmanager = DependencyConfig.Resolve<IDocTypeManager>();
            IAppManager appManager = DependencyConfig.Resolve<IAppManager>();
            IReportManager reportManager = DependencyConfig.Resolve<IReportManager>();
            // A null result is read as an empty list, so every template is skipped and the import
            // still reports success.
            var doctypes = (await docmanager.GetDocTypesAsync(srequest)).Result ?? new List<Forms.Infos.DocType>();

            foreach (var template in templates)
            {
                // DocTypeUniqueId is compared with DocTypeName using ordinary string equality, so
                // case and spacing must match exactly, and the first match wins.
                var doc = doctypes.FirstOrDefault(d => d.DocTypeName == template.DocTypeUniqueId);
                if (doc == null) continue;
                // Events are loaded once per matched template, so only that doc type's events can
                // be matched below.
                var events = (await GetAllEventsByDocTypeIdAsync(srequest, doc.DocTypeId)).Result ?? new List<Infos.Event>();
                foreach (var et in template.EventTemplates ?? new List<Providers.EventTemplate>())
                {
                    // Events are matched by exact name; if two events share a name, the first one
                    // returned is used.
                    var ev = events.FirstOrDefault(e => e.EventName == et.EventName);
                    // Events exported without a template carry only their name.
                    if (ev == null || (et.EventAliasName == null && et.EventTemplateNotes == null && et.EventTemplateKeys == null)) continue;
                    var obj = new Requests.EventTemplate
                    {
                        EventId = ev.EventId,
                        EventAliasName = et.EventAliasName,
                        AutoCompleteObject = et.AutoCompleteObject,
                        EventTempNotes = new List<Requests.EventTemplateNote>(),
                        EventTempKeys = new List<Requests.EventTemplateKey>()
                    };
                    // The export wrote the report's unique id in place of its ReportId.
                    if (!string.IsNullOrEmpty(obj.AutoCompleteObject))
                    {
                        // Newtonsoft throws on text that is not valid JSON, which ends the whole
                        // import; the literal null gives a null dictionary and is passed over.
                        var autocomplete = JsonConvert.DeserializeObject<Dictionary<string, object>>(obj.AutoCompleteObject);
                        if (autocomplete != null && autocomplete.ContainsKey("ReportId") && autocomplete["ReportId"] != null)
                        {
                            var report = await reportManager.GetReportAsync(srequest, autocomplete["ReportId"].ToString());
                            if (report?.Result != null)
                                obj.AutoCompleteObject = obj.AutoCompleteObject.Replace(autocomplete["ReportId"].ToString(), report.Result.ReportId.ToString());
                        }
                    }
                    foreach (var note in et.EventTemplateNotes ?? new List<Providers.EventTemplateNote>())
                    {
                        obj.EventTempNotes.Add(new Requests.EventTemplateNote
                        {
                            NotesText = note.NotesText,
                            LanguageId = int.TryParse(note.Language, out var languageId) ? languageId : 0,
                            IsSystemGenerated = note.IsSystemGenerated
                        });
                    }
                    foreach (var key in et.EventTemplateKeys ?? new List<Providers.EventTemplateKey>())
                    {
                        var keyreq = new Requests.EventTemplateKey { KeyName = key.KeyName };
                        // The property is looked up by name on the template's doc type; when it is
                        // not found, DocpropertyId keeps its default.
                        if (!string.IsNullOrEmpty(key.DocPropertyName))
                        {
                            var prop = await docmanager.GetDocPropertyAsync(srequest, doc.DocTypeId, key.DocPropertyName);
                            if (prop?.Result != null) keyreq.DocpropertyId = prop.Result.DocPropertyId;
                        }
                        if (key.Report != null)
                        {
                            // The key's exported report is imported through ImportReportAsync with
                            // the caller's ActionRequest, once for each key that carries one, and
                            // the ReportId of the imported result is used.
                            var imported = await reportManager.ImportReportAsync(request, key.Report, false);
                            // When the import fails or gives no result, the key is still added
                            // below, just without report or column ids.
                            if (imported.Status != ResponseStatus.Error && imported.Result != null)
                            {
                                keyreq.ReportId = imported.Result.ReportId;
                                if (!string.IsNullOrEmpty(key.ReportColumnName))
                                    keyreq.ReportColumnId = (await reportManager.GetReportColumnAsync(srequest, keyreq.ReportId, key.ReportColumnName)).Result?.ReportColumnId ?? 0;
                                if (!string.IsNullOrEmpty(key.ResultColumnName))
                                    keyreq.ResultColumnId = (await reportManager.GetReportColumnAsync(srequest, keyreq.ReportId, key.ResultColumnName)).Result?.ReportColumnId ?? 0;
                            }
                        }
                        obj.EventTempKeys.Add(keyreq);
                    }
                    // Each event template is saved as soon as it is built, so templates and events
                    // earlier in the loop stay saved if a later one fails.
                    var saved = await SaveEventTemplateAsync(request, obj);
                    // The first failed save stops the whole import with code "1" and the save's
                    // message, so the secondary logs of this template and of all later templates
                    // are not reached.
                    if (saved.Status == ResponseStatus.Error)
                        return ActionResponse.CreateErrorResponse("1", saved.Message);
                }

                foreach (var log in template.SecondaryLogs ?? new List<Providers.SecondaryLog>())
                {
                    // An empty ParentAppUniqueId means no app, so the check below skips the log.
                    var app = string.IsNullOrEmpty(log.ParentAppUniqueId) ? null : (await appManager.GetInstalledAppAsync(srequest, log.ParentAppUniqueId)).Result;
                    var parent = doctypes.FirstOrDefault(d => d.DocTypeName == log.ParentDoctype);
                    var relation = doctypes.FirstOrDefault(d => d.DocTypeName == log.RelationDoctype);
                    if (app == null || parent == null || relation == null) continue;
                    // A doc property name that is not found gives 0 for its id.
                    var logreq = new Requests.SecondaryLog
                    {
                        InstalledAppId = app.InstalledAppId,
                        DocTypeId = parent.DocTypeId,
                        DocPropertyId = (await docmanager.GetDocPropertyAsync(srequest, parent.DocTypeId, log.ParentDocProperty)).Result?.DocPropertyId ?? 0,
                        RelationDocTypeId = relation.DocTypeId,
                        RelationDocPropertyId = (await docmanager.GetDocPropertyAsync(srequest, relation.DocTypeId, log.RelationDocProperty)).Result?.DocPropertyId ?? 0,
                        IsPriority = log.IsPriority
                    };
                    // A relation already stored with the same app, doc type and doc property
                    // passes its LogRelationId into the save; otherwise LogRelationId keeps its
                    // default.
                    var existing = await GetSecondaryLogDataByValuesAsync(srequest, logreq.InstalledAppId, logreq.DocTypeId, logreq.DocPropertyId);
                    if (existing?.Result != null) logreq.LogRelationId = existing.Result.LogRelationId;
                    await SaveSecondaryLogRelation(request, logreq);
                }
            }
            // Success is returned even when every template, event or log was skipped.
            return ActionResponse.CreateSuccessResponse("Templates imported");
        }
    }
}
