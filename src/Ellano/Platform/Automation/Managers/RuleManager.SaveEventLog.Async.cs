/*
 * Saves one event log record inside a transaction. It checks the caller and validates the input,
 * then loads the existing record or starts a new one. When entity JSON is supplied, it resolves
 * key values from the report data behind the event's template and stores them on the record as a
 * JSON name-to-value map. The record is saved with event logging turned off. Commit or rollback
 * happens only when this call opened the transaction, so an outer transaction stays in the
 * caller's control.
 */
using Microsoft.CSharp.RuntimeBinder;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Security.Principal;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        #region "Method(s)"
        /// <summary>
        /// Returns null when the request has no identity. Validation and save failures come back as
        /// a Failed response with Code "1" and the underlying message.
        /// </summary>
        public async Task<ActionResponse<EventLog>> SaveEventLogAsync(ActionRequest request, Requests.Eventlog obj, string entityobj)
        {
            if (request.Identity == null)
                return null;

            var validateResponse = await obj.ValidateAsync(request);
            if (validateResponse.Status == ResponseStatus.Failed)
                return new ActionResponse<EventLog>() { Code = "1", Message = validateResponse.Message, Status = ResponseStatus.Failed };

            using (var transaction = await request.BeginTransactionAsync())
            {
                var _request = SelectRequest.FromRequest(request);

                EventLogEntity entity = null;

                // An EventLogId of zero means insert: a fresh entity is flagged as new instead of
                // being loaded.
                if (obj.EventLogId == 0)
                {
                    entity = new EventLogEntity() { __Id = 0, __IsNewEntity = true };
                }
                else
                {
                    entity = await _repository.GetAsync<EventLogEntity>(_request, obj.EventLogId);
                }

                string lastSavedReportGuId = "";

                Dictionary<string, object> _entityObj = null;
                Dictionary<string, string> _keys = new Dictionary<string, string>();

                // Key resolution runs only for non-empty entity JSON; otherwise _keys stays empty
                // and Keys is saved as "{}".
                if (!string.IsNullOrEmpty(entityobj))
                {
                    _entityObj = entityobj.DeserializeJson<Dictionary<string, object>>();

                    var eventTemplateResponse = await GetEventTemplateByEventIdAsync(_request, obj.EventId);

                    if (eventTemplateResponse.Result != null)
                    {
                        var eventTemplateKeysResponse = await GetEventTemplateKeysAsync(_request, eventTemplateResponse.Result.TemplateId);

                        if (eventTemplateKeysResponse.Result.Count > 0)
                        {
                            // Caches one fetched row per positive ReportId, so keys that share a
                            // report cause only one fetch.
                            Dictionary<long, DataRow> _pairs = new Dictionary<long, DataRow>();

                            foreach (var _template in eventTemplateKeysResponse.Result)
                            {
                                // The query details go into an ExpandoObject, so the call below is
                                // bound at run time.
                                dynamic reportKeyJson = new ExpandoObject();
                                reportKeyJson.ReportQuery = _template.ReportQuery;
                                reportKeyJson.ReportColumn = _template.ReportColumnName;
                                reportKeyJson.DoctypeName = _template.DoctypeName;
                                reportKeyJson.DocProperty = _template.DocpropertyName;
                                reportKeyJson.Versionguid = obj.RefGuId;
                                reportKeyJson.ReportId = _template.ReportId;

                                if (_template.ReportId > 0)
                                {
                                    // Example: two keys with ReportId 7. The first fetches the row
                                    // and caches it, and the second reads the cached row. If the
                                    // fetch returns null, nothing is cached, so the next key with
                                    // ReportId 7 fetches again.
                                    if (!_pairs.ContainsKey(_template.ReportId))
                                    {
                                        var dt = await GetReportKeyDataAsync(_request, reportKeyJson);

                                        if (dt != null)
                                            _pairs.Add(_template.ReportId, dt);
                                    }

                                    if (_pairs.ContainsKey(_template.ReportId))
                                    {
                                        var data = _pairs[_template.ReportId];
                                        // Dictionary.Add throws if two template keys have the same
                                        // KeyName.
                                        _keys.Add(_template.KeyName, data[_template.KeyName].ToString());
                                    }
                                }
                                else
                                {
                                    // A ReportId of zero or less is never cached, so each such key
                                    // does its own fetch.
                                    var dt = await GetReportKeyDataAsync(_request, reportKeyJson);

                                    if (dt != null)
                                        _keys.Add(_template.KeyName, dt[_template.KeyName].ToString());
                                }
                            }
                        }
                    }
                }

                // Zero means not supplied. For example, UserId 0 with a caller whose UserId is 42
                // stores 42.
                entity.UserId = obj.UserId == 0 ? _request.Identity.UserId : obj.UserId;
                entity.CommentId = obj.CommentId;
                entity.EventId = obj.EventId;
                entity.OldValue = obj.OldValue;
                entity.NewValue = obj.NewValue;
                entity.EventLogStatusId = (int)obj.EventLogStatus;
                entity.RefId = obj.RefId;
                entity.RefGuId = obj.RefGuId;
                entity.IconColor = obj.IconColor;
                entity.Keys = JsonSerializer.Serialize(_keys);
                entity.UpdatedColumnName = obj.UpdatedColumnName;
                entity.RuleActionId = obj.RuleActionId;
                // ParentUserId falls back to the caller's identity in the same way.
                entity.ParentUserId = (obj.ParentUserId == 0 ? _request.Identity.ParentUserId : obj.ParentUserId);
                // The caller's whole identity is stored as JSON with the record.
                entity.AuthenticationToken = JsonSerializer.Serialize(request.Identity);

                // The save runs with event logging off. The caller's previous setting is kept and
                // put back right after the save.
                var previousDisableEventLog = request.DisableEventLog;
                request.DisableEventLog = true;
                var response = await _repository.SaveAsync<EventLogEntity>(request, entity);
                request.DisableEventLog = previousDisableEventLog;
                if (response.Status == ResponseStatus.Failed)
                {
                    // Rolls back only a transaction opened here, then reports the save's own
                    // message.
                    if (transaction.StartedLocal) await request.RollbackTransactionAsync();
                    return new ActionResponse<EventLog>() { Code = "1", Message = response.Message, Status = ResponseStatus.Failed };
                }
                entity = response.Result;

                //Commit the transaction
                if (transaction.StartedLocal)
                    await request.CommitTransactionAsync();

                // The success response carries only a message and no saved EventLog.
                return ActionResponse<EventLog>.CreateSuccessResponse("EventLog Saved Successfully");

            }


        }



        #endregion
    }
}
