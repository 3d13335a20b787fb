/*
 * Creates event templates, and secondary logs for primary events, from a list of template
 * definitions by resolving the names they carry into stored ids. For each definition, the doc type
 * is looked up by CallTypeName. Then each primary and alert event is matched to a report by its
 * title, its notes are copied and its keys are resolved to doc property ids before
 * API_CreateEventTemplate is called. A secondary log needs the TargetRecordRef returned when its
 * primary template is created, so logs are only made after their template exists. Any lookup that
 * finds nothing makes that item be skipped quietly rather than failing the whole call.
 */
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Providers;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Automation.Managers;
internal partial class RuleManager : BaseManager_Ext, IRuleManager
{
    /// <summary>
    /// Walks TempList in order and issues one create call per event whose report is found, so the
    /// number of templates created can be lower than the number of events given. The success path
    /// and the exception path are the only returns, and neither reports how many items were created
    /// or skipped.
    /// </summary>
    public async Task<ActionResponse> CreateEventTemplate(ActionRequest request, List<Template> TempList)
    {
        RequestTransaction Transaction = null;
        try
        {
            // The three managers are fetched once and reused by every lookup in all the nested
            // loops below.
            var ReportManager = Get_InstanceOf<IReportManager>();
            var DocTypeManager = Get_InstanceOf<IDocTypeManager>();
            var AppManager = Get_InstanceOf<IAppManager>();

            foreach (var temp in TempList)
            {
                // A definition whose CallTypeName matches no doc type is skipped whole, alert
                // events included. When it matches, the first item's DoctypeId becomes the owner
                // of every template and the scope of every key lookup for this definition.
                var response = await DocTypeManager.Select(new() { CallerRef = request.CallerRef, FilterObj = new { DocTypeName = temp.CallTypeName }, Inflate = false });
                if (response.Status == ActionStatus.Successful && response.TotalCount > 0)
                {
                    #region -- create primary event templates --
                    // Each primary event becomes at most one template, and only primary events go
                    // on to create secondary logs.
                    foreach (Providers.EventTemplate primaryEvent in temp.PrimaryEvents)
                    {
                        // The event title also serves as the report name, and the first matching
                        // report supplies ReportId. An event with no such report is dropped before
                        // any of its notes or keys are read.
                        var pResponse = await ReportManager.Select(
                            new()
                            {
                                CallerRef = request.CallerRef,
                                FilterObj = new { ReportName = primaryEvent.EventTemplateTitle },
                                Inflate = false,
                            });
                        if (pResponse.Status == ActionStatus.Successful && pResponse.TotalCount > 0)
                        {
                            // Notes and Keys start as empty lists, so a template can be created
                            // with none of either if every key lookup below misses.
                            var pEveRequest = new Requests.EventTemplate()
                            {
                                CallerRef = request.CallerRef,
                                DocTypeId = response.Items[0].DoctypeId,
                                EventTemplateTitle = primaryEvent.EventTemplateTitle,
                                ReportId = pResponse.Items[0].ReportId,
                                Notes = new List<Requests.EventTemplateNote>(),
                                Keys = new List<Requests.EventTemplateKey>()
                            };

                          
                            #region -- adding notes for primary event templates --
                            // Notes need no lookup, so every note is copied with its own NoteOrder
                            // and none is dropped.
                            foreach (EventTemplateNote note in primaryEvent.Notes)
                            {
                                var key = new Requests.EventTemplateNote()
                                {
                                    CallerRef = request.CallerRef,
                                    Content = note.Content,
                                    NoteOrder = note.NoteOrder
                                };
                                pEveRequest.Notes.Add(key);
                            }
                            #endregion 
                            #region -- adding keys for primary event templates --
                            // A key is added only when its Title matches a property of this
                            // definition's doc type; unmatched keys are left out without error.
                            foreach (EventTemplateKey key in primaryEvent.Keys)
                            {

                                var keyResponse = await DocTypeManager.Select(
                                     new()
                                     {
                                         CallerRef = request.CallerRef,
                                         FilterObj = new { DocPropTitle = key.Title, DoctypeId = response.Items[0].DoctypeId },
                                         Inflate = false,
                                     });
                                if (keyResponse.Status == ActionStatus.Successful && keyResponse.TotalCount > 0)
                                {
                                    // LinkedKey is looked up by DocPropName within the same doc
                                    // type, and only TotalCount is checked. For example, a key
                                    // whose Title is found but whose LinkedKey matches nothing is
                                    // still added, with LinkedKeyId null.
                                    var keyResponse2 = await DocTypeManager.Select(new()
                                    {
                                        CallerRef = request.CallerRef,
                                        FilterObj = new { DocPropName = key.LinkedKey, DoctypeId = response.Items[0].DoctypeId },
                                        Inflate = false,
                                    });

                                    var eveKey = new Requests.EventTemplateKey()
                                    {
                                        TitleKeyId = keyResponse.Items[0].DocPropId,
                                        TitleSource = key.TitleSource,
                                        LinkedKeyId = keyResponse2.TotalCount > 0 ? keyResponse2.Items[0].DocPropId : null,
                                        NoteOrder = key.NoteOrder,
                                    };
                                    pEveRequest.Keys.Add(eveKey);
                                }
                            }
                            #endregion
                            // The response is kept because its TargetRecordRef is used as
                            // EventTemplateId for every secondary log of this event.
                            var pEveResponse = await this.API_CreateEventTemplate(pEveRequest);

                            // If the template was not created, none of this event's secondary logs
                            // are attempted.
                            if (pEveResponse.Status == ActionStatus.Successful)
                            {
                                #region -- create secondary log for primary event templates --
                                // Each log needs five lookups, covering the app, the report, the
                                // target doc type, the target key and the value key, and is
                                // created only if all of them find a match.
                                foreach (Providers.SecondaryLog log in primaryEvent.SecondaryLogs)
                                {
                                    var initResponse = await AppManager.Select(new()
                                    {
                                        CallerRef = request.CallerRef,
                                        FilterObj = new { AppName = log.TargetApp },
                                        Inflate = false,
                                    });

                                    var rResponse = await ReportManager.Select(new()
                                    {
                                        CallerRef = request.CallerRef,
                                        FilterObj = new { ReportName = log.LogCreateReportName },
                                        Inflate = false,
                                    });

                                    // The TargetApp name is also used as a doc type name, because
                                    // TargetAppKey must be resolved within that target doc type.
                                    var key1Response = await DocTypeManager.Select(new()
                                    {
                                        CallerRef = request.CallerRef,
                                        FilterObj = new { DocTypeName = log.TargetApp },
                                        Inflate = false,
                                    });

                                    // The next query filters by key1's DoctypeId, so the log is
                                    // skipped here before Items[0] is read. The app and report
                                    // lookups above have already run by then.
                                    if (key1Response.Status != ActionStatus.Successful || key1Response.TotalCount == 0) continue;

                                    var key2Response = await DocTypeManager.Select(new()
                                    {
                                        CallerRef = request.CallerRef,
                                        FilterObj = new { DocPropTitle = log.TargetAppKey, DoctypeId = key1Response.Items[0].DoctypeId },
                                        Inflate = false,
                                    });

                                    // ValueMapKey is resolved against the source definition's doc
                                    // type, not the target app's, which pairs a source property
                                    // with a target property.
                                    var key3Response = await DocTypeManager.Select(new()
                                    {
                                        CallerRef = request.CallerRef,
                                        FilterObj = new { DocPropTitle = log.ValueMapKey, DoctypeId = response.Items[0].DoctypeId },
                                        Inflate = false,
                                    });

                                    // key1's count is not rechecked here because the continue
                                    // above already guarantees at least one item.
                                    if (initResponse.Status == ActionStatus.Successful && initResponse.TotalCount > 0 &&
                                        rResponse.Status == ActionStatus.Successful && rResponse.TotalCount > 0 &&
                                        key1Response.Status == ActionStatus.Successful &&
                                        key2Response.Status == ActionStatus.Successful && key2Response.TotalCount > 0 &&
                                        key3Response.Status == ActionStatus.Successful && key3Response.TotalCount > 0)
                                    {
                                        // IsCreate is always true for logs made here, and
                                        // ValueMapMathod and ValueType are passed through from the
                                        // definition unchanged.
                                        var sLogRequest = new Requests.SecondaryLog()
                                        {
                                            Action = log.Action,
                                            AppId = initResponse.Items[0].AppId,
                                            CallerRef = request.CallerRef,
                                            IsCreate = true,
                                            LogCreateReportId = rResponse.Items[0].ReportId,
                                            TargetAppKey = key2Response.Items[0].DocPropId,
                                            ValueMapKey = key3Response.Items[0].DocPropId,
                                            ValueMapMathod = log.ValueMapMathod,
                                            ValueType = log.ValueType,
                                            EventTemplateId = pEveResponse.TargetRecordRef
                                        };

                                        // The result is not inspected, so a failed log does not
                                        // stop the remaining logs or events.
                                        await this.API_CreateSecondaryLog(sLogRequest);
                                    }
                                }
                                #endregion
                            }
                        }
                    }
                    #endregion
                    #region -- create alert event templates --
                    // Alert events follow the same report, note and key steps as primary events,
                    // but they create no secondary logs.
                    foreach (Providers.EventTemplate alert in temp.AlertEvents)
                    {
                        var aResponse = await ReportManager.Select(
                            new()
                            {
                                CallerRef = request.CallerRef,
                                FilterObj = new { ReportName = alert.EventTemplateTitle },
                                Inflate = false,
                            });
                        // As with primary events, an alert whose title matches no report is
                        // skipped with its notes and keys.
                        if (aResponse.Status == ActionStatus.Successful && aResponse.TotalCount > 0)
                        {
                            var aEveRequest = new Requests.EventTemplate()
                            {
                                CallerRef = request.CallerRef,
                                DocTypeId = response.Items[0].DoctypeId,
                                EventTemplateTitle = alert.EventTemplateTitle,
                                ReportId = aResponse.Items[0].ReportId,
                                Notes = new List<Requests.EventTemplateNote>(),
                                Keys = new List<Requests.EventTemplateKey>()
                            };
                            #region -- add notes for alert event templates --
                            foreach (EventTemplateNote note in alert.Notes)
                            {
                                var key = new Requests.EventTemplateNote()
                                {
                                    CallerRef = request.CallerRef,
                                    Content = note.Content,
                                    NoteOrder = note.NoteOrder
                                };
                                aEveRequest.Notes.Add(key);
                            }
                            #endregion
                            #region -- add keys for alert event templates --
                            // Same rule as for primary keys: only keys whose Title resolves within
                            // this doc type are added.
                            foreach (EventTemplateKey key in alert.Keys)
                            {

                                var keyResponse = await DocTypeManager.Select(
                                     new()
                                     {
                                         CallerRef = request.CallerRef,
                                         FilterObj = new { DocPropTitle = key.Title, DoctypeId = response.Items[0].DoctypeId },
                                         Inflate = false,
                                     });
                                if (keyResponse.Status == ActionStatus.Successful && keyResponse.TotalCount > 0)
                                {
                                    // For alerts, LinkedKey is matched by DocPropTitle rather than
                                    // DocPropName, and an empty result leaves LinkedKeyId null.
                                    var keyResponse2 = await DocTypeManager.Select(new()
                                    {
                                        CallerRef = request.CallerRef,
                                        FilterObj = new { DocPropTitle = key.LinkedKey, DoctypeId = response.Items[0].DoctypeId },
                                        Inflate = false,
                                    });

                                    var eveKey = new Requests.EventTemplateKey()
                                    {
                                        TitleKeyId = keyResponse.Items[0].DocPropId,
                                        TitleSource = key.TitleSource,
                                        LinkedKeyId = keyResponse2.TotalCount > 0 ? keyResponse2.Items[0].DocPropId : null,
                                        NoteOrder = key.NoteOrder,
                                    };
                                    aEveRequest.Keys.Add(eveKey);
                                }
                            }
                            #endregion
                            // The create result is discarded because nothing later depends on an
                            // alert template's id.
                            await this.API_CreateEventTemplate(aEveRequest);
                        }
                    }
                    #endregion
                }
            }

            // Reached once every definition has been walked, with the same fresh response whether
            // everything or nothing was created.
            return await Task.FromResult(new ActionResponse());
        }
        catch (Exception ex)
        {
            if (Transaction != null) { await Transaction.Rollback(); }
            // An exception from any lookup or create ends the whole run at that point. Create
            // calls made earlier in the loops have already been issued, and the exception is
            // wrapped in the returned response.
            return await Task.FromResult(new ActionResponse(ex));
        }
    }

}
