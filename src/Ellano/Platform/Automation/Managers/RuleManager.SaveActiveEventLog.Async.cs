/*
 * Validates an event-log request, builds a dictionary of display values for it and saves the log
 * entity inside a transaction. The values come from the event template: the app title or document
 * name for the referenced record, the text behind numeric old and new values when the template's
 * autocomplete object names a report, and one value per template key read from report data. The
 * dictionary is stored as JSON in the entity's Keys field next to the request's fields and a
 * serialized copy of the caller's identity. Any exception rolls back a locally started
 * transaction, is written to the error log and becomes a "500" error response. IsSqlIdentifier
 * checks the table name taken from the event name before it is placed into SQL text.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Text.Json;
using System.Threading.Tasks;
using System.Dynamic;
using System.Linq;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Infos;
using Ellano.Core.Helpers;
using Ellano.Platform.Data;
using Ellano.Platform.Analytics.Managers;
using Ellano.Dependency;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class RuleManager : Ellano.Platform.Managers.BaseManager_Ext, IRuleManager
    {
        public async Task<ActionResponse<ActiveEventLog>> SaveActiveEventLogAsync(ActionRequest request, Requests.ActiveEventLog obj, string entityobj = null)
        {
            // A null identity returns null instead of an error response, so callers must handle a
            // null result.
            ActionResponse response = null;
            if (request.Identity == null)
                return null;
            response = await obj.ValidateAsync(request);
            // Validation failures become an error response with Code "1" and the validator's
            // message, before any transaction is opened.
            if (response.Status == ResponseStatus.Error)
            {
                return new ActionResponse<ActiveEventLog>
                {
                    Code = "1",
                    Message = response.Message,
                    Status = ResponseStatus.Error
                };
            }

            // Commit and rollback happen only when rt.StartedLocal is true, so a transaction
            // already on the request is left for its owner to finish.
            using (var rt = await request.BeginTransactionAsync())
            {
                try
                {
                    // The query shares request.Transaction, so every lookup below reads inside the
                    // same transaction as the save.
                    var query = new SelectRequest(request.Transaction)
                    {
                        Identity = request.Identity,
                    };
                    ActiveEventLogEntity entity = default(ActiveEventLogEntity);
                    // An id of 0 creates a new entity with __Id 0 and __IsNewEntity set, and any
                    // other id loads the existing row so the save updates it.
                    if (obj.ActiveEventLogId == 0)
                    {
                        entity = new ActiveEventLogEntity();
                        entity.__Id = 0;
                        entity.__IsNewEntity = true;
                    }
                    else
                        entity = await _repository.GetAsync<ActiveEventLogEntity>(query, obj.ActiveEventLogId);

                    var entityObject = new Dictionary<string, string>();
                    Dictionary<string, dynamic> entityObjects = null;
                    // Lookups run only when entityobj is non-empty and the template exists, and
                    // otherwise Keys is saved as the JSON of an empty dictionary, "{}".
                    if (!string.IsNullOrEmpty(entityobj))
                    {
                        entityObjects = entityobj.DeserializeJson<Dictionary<string, dynamic>>();
                        var evnt = await GetEventTemplateByEventIdAsync(query, obj.EventId);

                        if (evnt.Result != null)
                        {
                            //Fetch Appid and Doctypename
                            var docnamequery = obj.EventName.Split("_");
                            // The table name is the first two underscore-separated parts of
                            // EventName, so "abc_def_Updated" gives "abc_def" with docName "def".
                            // A name with fewer than two parts throws here, and the catch turns
                            // that into the error response.
                            var fetchAppid = $"{docnamequery[0]}_{docnamequery[1]}";
                            // The identifier check runs before the name is placed into the SQL
                            // text below, and a failing name throws into the catch block.
                            if (!IsSqlIdentifier(fetchAppid))
                                throw new ArgumentException("Invalid document table name: " + fetchAppid);
                            var docName = docnamequery[1];
                            // The inner select uses child.installedappid when the table has that
                            // column and 0 otherwise, then joins installed apps. The single quotes
                            // in RefGuId are doubled because the value is placed inside a quoted
                            // SQL literal.
                            var appName = $"select case when displaytext!='' then displaytext else apptitle end as apptitle,defaultdoctypeid from (select  case when (select exists(select 1 from information_schema.columns where column_name='installedappid' and table_name='{fetchAppid}')) then child.installedappid else 0 end as installedappid,versionguid as refguid from {fetchAppid} as child)q left join ellano_installedapps ia on ia.installedappid=q.installedappid where refguid='{obj.RefGuId?.Replace("'", "''")}'";

                            //Fetch Appname
                            var appFetch = await GetDataFromQuery(query, appName);


                            // The app title replaces the document name only when it is non-empty
                            // and the request's DocTypeId matches the app's default doc type,
                            // compared as strings.
                            if (appFetch != null && appFetch["apptitle"].ToString() != "" && obj.DocTypeId.ToString() == appFetch["defaultdoctypeid"].ToString())
                            {
                                docName = appFetch["apptitle"].ToString();
                                entityObject.Add("isdefaultdoctype", "true");
                            }

                            entityObject.Add("apptitle", docName);

                            if (!string.IsNullOrEmpty(evnt.Result.AutoCompleteObject))
                            {
                                var autocompleteproperties = Newtonsoft.Json.JsonConvert.DeserializeObject<Dictionary<string, dynamic>>(evnt.Result.AutoCompleteObject);

                                if (autocompleteproperties.ContainsKey("ReportId"))
                                {
                                    IReportManager reportmanager = DependencyConfig.Resolve<IReportManager>();
                                    var autocompletereport = await reportmanager.GetReportAsync(query, Convert.ToInt64(autocompleteproperties["ReportId"]));
                                    if (autocompletereport?.Result != null)
                                    {
                                        // Report lookups happen only for Updated events. When
                                        // ReportId is present, a missing TextColumn or ValueColumn
                                        // key throws, and the catch handles it.
                                        if (obj.EventType == EventType.Updated)
                                        {
                                            var textColumn = autocompleteproperties["TextColumn"].ToString();
                                            var valueColumn = autocompleteproperties["ValueColumn"].ToString();
                                            var columns = new Dictionary<string, string>
                                            {
                                                {"oldvalue", obj.OldValue},
                                                {"newvalue", obj.NewValue}
                                            };
                                            // The loop reads oldvalue first, then newvalue, and
                                            // queries only values that parse as long. With
                                            // OldValue "12" and NewValue "abc", only the text for
                                            // 12 is fetched and added under "oldvalue".
                                            for (var i = 0; i < columns.Count; i++)
                                            {
                                                var keyValuePair = Enumerable.ElementAt(columns, i);
                                                if (long.TryParse(keyValuePair.Value, out _))
                                                {
                                                    // The report's query is wrapped as a subquery and
                                                    // filtered on its value column, and only the text
                                                    // column is selected.
                                                    var fetchReportData =
                                                        $"select {textColumn} from ({autocompletereport.Result.ReportQuery}) q where {valueColumn} ={Enumerable.ElementAt(columns, i).Value}";
                                                    var report = await GetDataFromQuery(query, fetchReportData);
                                                    if (report != null)
                                                        entityObject.Add(Enumerable.ElementAt(columns, i).Key,
                                                            report[textColumn].ToString());
                                                }
                                            }
                                        }
                                    }
                                }
                            }

                            //Get the Keys for Activity
                            var fetchKeys = await GetEventTemplateKeysAsync(query, evnt.Result.TemplateId);
                            // Each key's KeyName is added with Dictionary.Add, so a name already
                            // present, such as "apptitle" or "oldvalue", throws and rolls back the
                            // whole save.
                            if (fetchKeys.Result.Count > 0)
                            {
                                // reportData caches one row per ReportId, so several keys from the
                                // same report share one query. A null row is not cached, so the
                                // next key with that ReportId queries again.
                                var reportData = new Dictionary<long, DataRow>();
                                foreach (var key in fetchKeys.Result)
                                {
                                    dynamic reportKeyJson = new ExpandoObject();
                                    reportKeyJson.ReportQuery = key.ReportQuery;
                                    reportKeyJson.ReportColumn = key.ReportColumnName;
                                    reportKeyJson.DoctypeName = key.DoctypeName;
                                    reportKeyJson.DocProperty = key.DocpropertyName;
                                    reportKeyJson.Versionguid = obj.RefGuId;
                                    reportKeyJson.ReportId = key.ReportId;

                                    if (key.ReportId != 0)
                                    {
                                        if (!reportData.ContainsKey(key.ReportId))
                                        {
                                            var reportDetails = await GetReportKeyDataAsync(query, reportKeyJson);
                                            if (reportDetails != null)
                                                reportData.Add(key.ReportId, reportDetails);
                                        }
                                        if (reportData.ContainsKey(key.ReportId))
                                        {
                                            var reportDataResult = reportData[key.ReportId];
                                            // The value is read from the key's ResultColumnName
                                            // column of the cached row, which lets keys pick
                                            // different columns from one report row.
                                            entityObject.Add(key.KeyName, reportDataResult[key.ResultColumnName].ToString());
                                        }
                                    }
                                    else
                                    {
                                        // Keys without a report are fetched one at a time, and the
                                        // value is read from a column named after the key itself.
                                        var fetchedValue = await GetReportKeyDataAsync(query, reportKeyJson);
                                        if (fetchedValue != null)
                                            entityObject.Add(key.KeyName, fetchedValue[key.KeyName].ToString());
                                    }
                                }
                            }
                        }
                    }


                    // A zero UserId or ParentUserId falls back to the caller's identity.
                    entity.UserId = obj.UserId == 0 ? request.Identity.UserId : obj.UserId;
                    entity.CommentId = obj.CommentId;
                    entity.EventId = obj.EventId;
                    entity.OldValue = obj.OldValue;
                    entity.NewValue = obj.NewValue;
                    entity.EventLogStatusId = (int)obj.EventLogStatus;
                    entity.RefId = obj.RefId;
                    entity.RefGuId = obj.RefGuId;
                    entity.IconColor = obj.IconColor;
                    entity.Keys = JsonSerializer.Serialize(entityObject);
                    entity.UpdatedColumnName = obj.UpdatedColumnName;
                    entity.RuleActionId = obj.RuleActionId;
                    entity.ParentUserId = obj.ParentUserId == 0 ? request.Identity.ParentUserId : obj.ParentUserId;
                    // The whole identity object is serialized as JSON into AuthenticationToken.
                    entity.AuthenticationToken = JsonSerializer.Serialize(request.Identity);
                    entity.AuditId = obj.AuditId;
                    entity.TransactionId = obj.TransactionId;
                    // A zero priority is stored as 1.
                    entity.Priority = obj.Priority == 0 ? 1 : obj.Priority;
                    request.DisableEventLog = true;
                    var saveResponse = await _repository.SaveAsync(request, entity);

                    entity = saveResponse.Result;

                    if (rt.StartedLocal)
                        await request.CommitTransactionAsync();

                }
                catch (Exception ex)
                {
                    if (rt.StartedLocal)
                        await request.RollbackTransactionAsync();

                    var message = ex.Message;

                    // Inner exception text is appended only when it differs, so "A" with inner "B"
                    // gives "A | B", and an identical inner message is not repeated.
                    if (ex.InnerException != null)
                    {
                        if (ex.Message != ex.InnerException.Message)
                            message = message + " | " + ex.InnerException.Message;
                    }

                    await SaveErrorLogAsync(request, string.Empty, "Failed to save EventLog:{ ErrorMessage:" + message + "}", ex.StackTrace.ToString());
                    // Callers see only the generic message, and the detailed text and stack trace
                    // go to SaveErrorLogAsync.
                    return ActionResponse<ActiveEventLog>.CreateErrorResponse("500", "Failed to save eventlog");
                }
            }

            // A successful save returns a message only and carries no saved entity.
            return ActionResponse<ActiveEventLog>.CreateSuccessResponse("EventLog Saved Successfully");
        }

        /// <summary>
        /// A valid name is non-empty, does not start with a digit and contains only letters,
        /// digits, '_' or '$'. "abc_def" passes, while "1abc" and "a-b" fail. char.IsLetterOrDigit
        /// also accepts non-ASCII letters and digits.
        /// </summary>
        private static bool IsSqlIdentifier(string name)
        {
            return !string.IsNullOrEmpty(name)
                && !char.IsDigit(name[0])
                && name.All(c => char.IsLetterOrDigit(c) || c == '_' || c == '$');
        }
    }
}
