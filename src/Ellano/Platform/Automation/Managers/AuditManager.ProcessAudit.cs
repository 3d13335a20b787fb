/*
 * Turns stored audit records, each holding a row's JSON before and after a change, into active
 * event logs for the rules manager, and keeps each audit's status up to date along the way.
 * ProcessAuditObjectAsync walks a group of audits and can first mark each one InProgress. It then
 * asks GetActiveEventsAsync which events the change implies, resolves or creates each event
 * definition and its templates, and saves the logs. Both event builders compare the old and new
 * JSON: no old entity gives one Created event, no new entity gives one Deleted event, and
 * otherwise each audited property whose value differs gives one Updated or StageChanged event.
 * Failures are saved as ErrorLog entries and the audit is set to ErrorInProcess. The one
 * ActionRequest is shared by every call, so the DisableRuleAction and CommentId values set on it
 * reach later steps.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Comments.Enums;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Automation.Managers
{
    partial class AuditManager : BaseManager, IAuditManager
    {
        /// <summary>
        /// Processes every audit in the group in sequence and stamps commentid and the request's
        /// user on every event they produce. movetoinprogress decides whether each audit is set to
        /// InProgress before its events are built. The audit status, not an exception, is how the
        /// outcome reaches the caller.
        /// </summary>
        private async Task ProcessAuditObjectAsync(ActionRequest request, IGrouping<Guid, AuditEntity> auditgroups, long commentid,bool movetoinprogress)
        {
            try
            {
                // One SelectRequest is reused for all status updates and lookups. The audit filter
                // is attached for each status write and cleared after a successful save.
                SelectRequest srequest = SelectRequest.FromRequest(request);
                // Holds the audit being processed so that the per-audit catch below can attach it
                // to the error log as ErrorObject.
                object _audit = new();
                Console.WriteLine("-------------------------------------");
                Console.WriteLine("Comment to inprogress : " + commentid + " transaction " + request.TransactionId);
                Console.WriteLine("-------------------------------------");
                foreach (AuditEntity audit in auditgroups)
                {
                    // Each status update is scoped to this audit's AuditId, so the other audits in
                    // the group are not touched.
                    Exp filter = Exp.Eq(Infos.AuditProcess.Property.AuditId.ToString(), audit.AuditId);
                    if(movetoinprogress)
                    {
                        await this.UpdateAuditStatusAsync(srequest.Filter(filter), AuditStatus.InProgress);
                    }
                    
                    _audit = audit;
                    
                    // This is written onto the shared request, so each audit's own flag replaces
                    // the previous audit's. Both the Disabled checks below and the rules manager
                    // calls that receive the request see it.
                    request.DisableRuleAction = audit.DisableRuleAction;
                    
                    // allevents is created fresh for each audit, so after the Concat it holds only
                    // this audit's events.
                    List<ActiveEventLog> allevents = new();
                    List<ActiveEventLog> events = null;
                    try
                    {
                        AuditProcess auditobj = new();
                            auditobj.OldEntity = audit.OldEntity;
                            auditobj.NewEntity = audit.NewEntity;
                            auditobj.TableName = audit.TableName;
                            auditobj.RefId = audit.RefId;
                            auditobj.RefGuId = audit.RefGuId;
                            auditobj.InstalledAppId = audit.InstalledAppId;
                            // GetActiveEventsAsync rethrows on failure, so an exception here skips
                            // straight to the per-audit catch, and no logs are saved for this
                            // audit.
                            events = await this.GetActiveEventsAsync(request, auditobj);
                            // The Select mutates each log in place and returns the same objects,
                            // stamping the acting user and the shared comment id on them before
                            // they are saved.
                            events = events.Select(e => { e.UserId = request.Identity.UserId; e.CommentId = commentid; return e; }).ToList();
                            allevents = allevents.Concat(events).ToList();
                        Console.WriteLine(events.Count.ToString() + " events for Tenant : " + audit.tenantid.ToString() + " for table " + audit.TableName + " for transaction " + audit.TransactionId);
                        Console.WriteLine();
                        if (allevents.Count>0)
                        {
                            foreach (ActiveEventLog log in allevents)
                                {
                                    
                                    try
                                    {
                                        Console.WriteLine(log.EventName + " is processing");
                                        // Looks up the event definition by name, type and doc
                                        // type, or creates it. A null result skips this log
                                        // entirely: nothing is saved for it and the audit status
                                        // is left as it was.
                                        Infos.Event eventinfo = await this.GetOrCreateEventAsync(srequest, log.EventName, log.EventType, log.DocTypeId);
                                        if (eventinfo == null) continue;
                                        // Templates for the event are ensured before the log that
                                        // refers to the event is saved.
                                        await _rulesManager.CreateEventTemplatesAsync(request, eventinfo.EventId);
                                        log.EventId = eventinfo.EventId;
                                        log.EventLogStatus = EventLogStatus.InProgress;
                                        log.AuditId = audit.AuditId;
                                        log.TransactionId = audit.TransactionId.ToString();
                                        string _newentity = audit.NewEntity;
                                        // A delete leaves the record's data only in OldEntity, so
                                        // that JSON is passed to the save instead of the empty new
                                        // entity.
                                        if (log.EventType == EventType.Deleted) _newentity = audit.OldEntity;
                                        // Applies only when the event definition is a stage change
                                        // and the audit carries a RefGuId. Here the log's values
                                        // are replaced by the StageName text from both entities,
                                        // for example a stageid change from 3 to 4 becomes the two
                                        // stage names. If either entity lacks StageName, the
                                        // values built by GetActiveEventsAsync are kept.
                                        if (eventinfo.EventTypeId == (int)EventType.StageChanged && !String.IsNullOrEmpty(audit.RefGuId))
                                        {
                                            Dictionary<string, object> oldobject = JsonHelper.DeserializeJson<Dictionary<string, object>>(audit.OldEntity);
                                            Dictionary<string, object> newobject = JsonHelper.DeserializeJson<Dictionary<string, object>>(audit.NewEntity);

                                            if (oldobject.ContainsKey("StageName") && newobject.ContainsKey("StageName"))
                                            {
                                                log.NewValue = newobject["StageName"].ToString();
                                                log.OldValue =  oldobject["StageName"].ToString();
                                            }

                                            // Logs for the StageName column are never saved in
                                            // either branch. Because continue jumps past the
                                            // Processed update, such a log also leaves the audit
                                            // status unchanged.
                                            if (log.UpdatedColumnName == "StageName") continue;
                                        
                                            // A disabled audit still gets its log saved, but with
                                            // status Disabled instead of InProgress.
                                            if(request.DisableRuleAction)
                                            {
                                                log.EventLogStatus = EventLogStatus.Disabled;
                                            }
                                            await this._rulesManager.SaveActiveEventLogAsync(request, log, _newentity);

                                        }
                                        else
                                        {
                                            // Same StageName skip as in the stage-change branch,
                                            // applied to every other event type.
                                            if (log.UpdatedColumnName == "StageName") continue;
                                        
                                            if(request.DisableRuleAction)
                                            {
                                                log.EventLogStatus = EventLogStatus.Disabled;
                                            }

                                            await this._rulesManager.SaveActiveEventLogAsync(request, log, _newentity);
                                        }
                                        // Processed is written after each successfully saved log,
                                        // not once per audit. As a result, a later success
                                        // overwrites an ErrorInProcess left by an earlier failed
                                        // log, and the audit's final status is set by the last log
                                        // that completed or failed.
                                        await this.UpdateAuditStatusAsync(srequest.Filter(filter), AuditStatus.Processed);
                                        srequest.Filter(null);
                                    }
                                    catch (Exception ex)
                                    {
                                        // The inner exception's message is appended only when it
                                        // differs from the outer one, giving for example "outer
                                        // text | inner text".
                                        string error = ex.Message;

                                        if (ex.InnerException != null && ex.Message != ex.InnerException.Message)
                                            error += " | " + ex.InnerException.Message;

                                        // This error log carries the failing event log and its
                                        // ActiveEventLogId, so a failure can be traced to one
                                        // event rather than only to the audit.
                                        ErrorLog errorlog = new();
                                        {
                                            errorlog.ErrorMessage = "Exception While Getting Events From Dictionary";
                                            errorlog.ErrorObject = log;
                                            errorlog.Message = error;
                                            errorlog.Source = !String.IsNullOrEmpty(ex.Source) ? ex.Source : "";
                                            errorlog.InnerException = ex.InnerException != null ? ex.InnerException.ToString() : "";
                                            errorlog.StackTrace = !String.IsNullOrEmpty(ex.StackTrace) ? ex.StackTrace : "";
                                            errorlog.Data = ex.Data != null ? ex.Data.ToString() : "";
                                            errorlog.HelpLink = !String.IsNullOrEmpty(ex.HelpLink) ? ex.HelpLink : "";
                                            errorlog.TargetSite = ex.TargetSite != null ? ex.TargetSite.ToString() : "";
                                            errorlog.Identity = request.Identity != null ? request.Identity.ToString() : "";
                                            errorlog.AuditId = audit.AuditId;
                                            errorlog.EventLogId = log.ActiveEventLogId;
                                        }
                                        await this._rulesManager.SaveErrorLogAsync(request, errorlog);
                                        // The audit is marked ErrorInProcess and the loop moves on
                                        // to the remaining logs. A later successful log sets the
                                        // status back to Processed.
                                        await this.UpdateAuditStatusAsync(srequest.Filter(filter), AuditStatus.ErrorInProcess);
                                        continue;
                                    }
                                }
                        }
                        else
                        {
                            // No events means nothing needs handling, for example an excluded doc
                            // type or an update where no audited property changed, so the audit is
                            // closed at once.
                            await this.UpdateAuditStatusAsync(srequest.Filter(filter), AuditStatus.Processed);
                        }
                        Console.WriteLine();
                    }
                    
                    catch (Exception ex)
                    {
                        // Catches failures outside the per-log handler, mainly the exception
                        // rethrown by GetActiveEventsAsync and a failed Processed update at the
                        // no-events branch. The current audit is logged and marked ErrorInProcess,
                        // and the loop continues with the next audit.
                        string error = ex.Message;

                        if (ex.InnerException != null && ex.Message != ex.InnerException.Message)
                            error += " | " + ex.InnerException.Message;

                        ErrorLog errorlog = new();
                        {
                            errorlog.ErrorMessage = "Exception While Processing Audit";
                            errorlog.ErrorObject = _audit;
                            errorlog.Message = error;
                            errorlog.Source = !String.IsNullOrEmpty(ex.Source) ? ex.Source : "";
                            errorlog.InnerException = ex.InnerException != null ? ex.InnerException.ToString() : "";
                            errorlog.StackTrace = !String.IsNullOrEmpty(ex.StackTrace) ? ex.StackTrace : "";
                            errorlog.Data = ex.Data != null ? ex.Data.ToString() : "";
                            errorlog.HelpLink = !String.IsNullOrEmpty(ex.HelpLink) ? ex.HelpLink : "";
                            errorlog.TargetSite = ex.TargetSite != null ? ex.TargetSite.ToString() : "";
                            errorlog.Identity = request.Identity != null ? request.Identity.ToString() : "";
                            errorlog.AuditId = audit.AuditId;
                        }
                        await this._rulesManager.SaveErrorLogAsync(request, errorlog);
                        await this.UpdateAuditStatusAsync(srequest.Filter(filter), AuditStatus.ErrorInProcess);
                        
                        continue;
                    }
                    events = null;
                }
            }
            catch
            {
                
            }
            finally
            {
                
                
            }
        }

        /// <summary>
        /// Builds plain Eventlog entries from an audit's old and new JSON. Unlike
        /// GetActiveEventsAsync, it resolves the parent record through a single view and does not
        /// translate related ids to text. Errors are logged and not rethrown, so the caller
        /// receives whatever list was built before the failure, possibly empty.
        /// </summary>
        private async Task<List<Requests.Eventlog>> GetEventsAsync(ActionRequest request, AuditProcess obj)
        {
            List<Requests.Eventlog> events = null;
            try
            {
                events = new List<Requests.Eventlog>();

                SelectRequest srequest = SelectRequest.FromRequest(request);


                DocType doctypeinfo = await this.GetDocTypeByTableNameAsync(srequest, obj.TableName);
                // An unknown table gives an empty list rather than null. The list is created
                // before the lookup for that reason.
                if (doctypeinfo == null) return events;
                bool IsExcludefromAudit = doctypeinfo.IsExcludeFromAudit;
                if (!IsExcludefromAudit)
                {

                    Dictionary<string, object> oldobject = null;
                    Dictionary<string, object> newobject = null;
                    Dictionary<string, object> refobject = null;
                    // With neither entity present there is nothing to compare, so no event is
                    // produced.
                    if (String.IsNullOrEmpty(obj.OldEntity) && String.IsNullOrEmpty(obj.NewEntity))
                    {
                        return events;
                    }
                    if (!String.IsNullOrEmpty(obj.OldEntity))
                    {
                        oldobject = JsonHelper.DeserializeJson<Dictionary<string, object>>(obj.OldEntity);
                        // refobject supplies the fallback versionguid. With both entities present
                        // it ends up as the old entity: it is set here and kept at the next step
                        // because it is not null. With only a new entity present, it is the new
                        // entity.
                        refobject = oldobject != null ? oldobject : null;
                    }
                    if (!String.IsNullOrEmpty(obj.NewEntity))
                    {
                        newobject = JsonHelper.DeserializeJson<Dictionary<string, object>>(obj.NewEntity);
                        refobject = (refobject == null ? newobject : oldobject);
                    }
                    // These default to the audit's own reference. The view lookup below may
                    // replace both with the parent record's values.
                    string refguId = obj.RefGuId;
                    long refId = obj.RefId;
                    AppDoctype appDoctypeInfo = await GetAppDocTypeAsync(srequest, doctypeinfo.DocTypeId, obj.InstalledAppId);
                    if (appDoctypeInfo != null)
                    {
                        // The parent lookup runs only when the app doc type names both a view and
                        // a reference column. The value of that column in the new entity is read
                        // as a long, for example "42" becomes 42.
                        if (!String.IsNullOrEmpty(appDoctypeInfo.ViewName) && !String.IsNullOrEmpty(appDoctypeInfo.RefColumn))
                        {
                            Exp exp = Exp.Eq(appDoctypeInfo.RefColumn, Convert.ToInt64(newobject[appDoctypeInfo.RefColumn].ToString()));
                            Select select = new Select(appDoctypeInfo.ViewName).AllColumns().Where(exp);
                            List<Parameter> parameters = new List<Parameter>();
                            parameters.Add(new Parameter(appDoctypeInfo.RefColumn, Convert.ToInt64(newobject[appDoctypeInfo.RefColumn].ToString())));
                            DataTable dt = await this.GetDataTableAsync(srequest, select, parameters);



                            // Resets filter and sort on the shared srequest so that the doc
                            // property lookups below start without them.
                            srequest.Filter(null);
                            srequest.SortBy(null);
                            if (dt.Rows.Count > 0)
                            {
                                // The view must expose columns named parentversionguid and
                                // parentpkid. Only the first row is used when several rows match.
                                int vindex = dt.Columns.IndexOf("parentversionguid");
                                refguId = dt.Rows[0].ItemArray[vindex].ToString();
                                int pkindex = dt.Columns.IndexOf("parentpkid");
                                refId = Convert.ToInt64(dt.Rows[0].ItemArray[pkindex]);
                            }

                        }
                    }
                    // When no reference guid came from the audit or the view, the record's own
                    // versionguid is used, which requires that key in the old entity, or in the
                    // new one for a create.
                    if (String.IsNullOrEmpty(refguId)) refguId = refobject != null ? refobject["versionguid"].ToString() : "";

                    // A record with only a new entity is a create, giving a single event with an
                    // empty column name.
                    if (oldobject == null && newobject != null)
                    {
                        events.Add(new Requests.Eventlog
                        {
                            EventId = 0,
                            RefId = refId,
                            RefGuId = refguId.ToString(),
                            EventName = await GetUniqueEventNameAsync(srequest, "", EventType.Created.ToString().ToLower(), doctypeinfo.DocTypeId),
                            EventType = EventType.Created,
                            DocTypeId = doctypeinfo.DocTypeId
                        });
                    }
                    else if (oldobject != null && newobject == null)
                    {
                        // A record with only an old entity is a delete, giving a single Deleted
                        // event.
                        events.Add(new Requests.Eventlog
                        {
                            EventId = 0,
                            RefId = refId,
                            RefGuId = refguId.ToString(),
                            EventName = await GetUniqueEventNameAsync(srequest, "", EventType.Deleted.ToString().ToLower(), doctypeinfo.DocTypeId),
                            EventType = EventType.Deleted,
                            DocTypeId = doctypeinfo.DocTypeId
                        });
                    }
                    else
                    {

                        // Only keys of the new entity are compared, so a property present only in
                        // the old entity produces no event.
                        foreach (KeyValuePair<string, object> kvp in newobject)
                        {
                            string propname = kvp.Key;
                            // Keys without a DocProperty definition for this doc type, and
                            // properties excluded from audit, are skipped.
                            DocProperty docpropertyinfo = await GetDocPropertyAsync(srequest, doctypeinfo.DocTypeId, propname);
                            if (docpropertyinfo!=null)
                            {
                                
                                if (!docpropertyinfo.IsExcludeFromAudit)
                                {
                                    string oldvalue = await this.getpropvalueasync(oldobject, propname);
                                    string newvalue = await this.getpropvalueasync(newobject, propname);
                                    // Lowercasing StageId to stageid is what later picks
                                    // EventType.StageChanged. It also makes the lowercase name the
                                    // one stored as UpdatedColumnName and passed to
                                    // GetUniqueEventNameAsync.
                                    if (propname == "StageId")
                                    {
                                        propname = propname.ToLower();
                                    }
                                    // Values are compared as the strings returned by
                                    // getpropvalueasync. For example, StageId going from 3 to 4
                                    // yields one StageChanged event for stageid, while an
                                    // unchanged Amount yields none.
                                    if (newvalue != oldvalue)
                                    {
                                        events.Add(new Requests.Eventlog
                                        {
                                            EventId = 0,
                                            OldValue = oldvalue,
                                            NewValue = newvalue,
                                            RefId = refId,
                                            RefGuId = refguId.ToString(),
                                            UpdatedColumnName = propname,
                                            EventName = await GetUniqueEventNameAsync(srequest, propname, EventType.Updated.ToString().ToLower(), doctypeinfo.DocTypeId),
                                            EventType = propname == "stageid" ? EventType.StageChanged : EventType.Updated,
                                            DocTypeId = doctypeinfo.DocTypeId

                                        });
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                
                // Builds the same combined message as the processing loop. The error is saved
                // without rethrowing, and the method then returns the events collected so far.
                string error = ex.Message;

                if (ex.InnerException != null && ex.Message != ex.InnerException.Message)
                    error += " | "+ex.InnerException.Message;

                ErrorLog errorlog = new();
                {
                    errorlog.ErrorMessage = "Exception While Returning Events By Audit";
                    errorlog.ErrorObject = obj;
                    errorlog.Message = error;
                    errorlog.Source = !String.IsNullOrEmpty(ex.Source) ? ex.Source : "";
                    errorlog.InnerException = ex.InnerException != null ? ex.InnerException.ToString() : "";
                    errorlog.StackTrace = !String.IsNullOrEmpty(ex.StackTrace) ? ex.StackTrace : "";
                    errorlog.Data = ex.Data != null ? ex.Data.ToString() : "";
                    errorlog.HelpLink = !String.IsNullOrEmpty(ex.HelpLink) ? ex.HelpLink : "";
                    errorlog.TargetSite = ex.TargetSite != null ? ex.TargetSite.ToString() : "";
                    errorlog.Identity = request.Identity != null ? request.Identity.ToString() : "";
                }
                await this._rulesManager.SaveErrorLogAsync(request, errorlog);
            }
            return events;
        }
        /// <summary>
        /// Same extraction as GetEventsAsync, except that it resolves the parent record through app
        /// doc type relations and swaps id values for their related text values. Each event also
        /// keeps the audit's own RefGuId in OldRefGuId. An exception is logged and rethrown, so the
        /// caller marks the audit ErrorInProcess.
        /// </summary>
        private async Task<List<ActiveEventLog>> GetActiveEventsAsync(ActionRequest request, AuditProcess obj)
        {
            // Starts as null so that the catch can rethrow without a list having been built.
            List<ActiveEventLog> events = null;
            try
            {
                events = new List<ActiveEventLog>();

                SelectRequest srequest = SelectRequest.FromRequest(request);


                DocType doctypeinfo = await this.GetDocTypeByTableNameAsync(srequest, obj.TableName);
                // An unknown table or a doc type excluded from audit gives an empty list, which
                // the caller treats as no events and marks Processed.
                if (doctypeinfo == null) return events;
                bool IsExcludefromAudit = doctypeinfo.IsExcludeFromAudit;
                if (!IsExcludefromAudit)
                {
                    Dictionary<string, object> oldobject = null;
                    Dictionary<string, object> newobject = null;
                    Dictionary<string, object> refobject = null;
                    if (String.IsNullOrEmpty(obj.OldEntity) && String.IsNullOrEmpty(obj.NewEntity))
                    {
                        return events;
                    }
                    if (!String.IsNullOrEmpty(obj.OldEntity))
                    {
                        // refobject follows the same rule as in GetEventsAsync: it is the old
                        // entity when one exists, otherwise the new entity.
                        oldobject = JsonHelper.DeserializeJson<Dictionary<string, object>>(obj.OldEntity);
                        refobject = oldobject != null ? oldobject : null;

                    }
                    if (!String.IsNullOrEmpty(obj.NewEntity))
                    {
                        newobject = JsonHelper.DeserializeJson<Dictionary<string, object>>(obj.NewEntity);
                        refobject = (refobject == null ? newobject : oldobject);
                       
                    }
                    string refguId = obj.RefGuId;
                    long refId = obj.RefId;
                    // appDoctypeInfo is looked up per installed app. It controls both the
                    // parent-record query and the relation key used for value translation further
                    // down.
                    AppDoctype appDoctypeInfo = await GetAppDocTypeAsync(srequest, doctypeinfo.DocTypeId, obj.InstalledAppId);
                    if(appDoctypeInfo!=null)
                    {
                        // The relations are read in order as a chain from the audited doc type up
                        // to the top parent. The first entry supplies the FROM table, and the last
                        // entry supplies the parent whose key and versionguid are selected.
                        List<AppDoctypeRelation> appdoctyperelationinfo = await GetAppDocTypeRelationsAsync(srequest, appDoctypeInfo.AppDocTypeId);
                        
                        // The query is built only when a relation chain exists and the audit's
                        // RefGuId parses as a Guid. That RefGuId is placed as text in the WHERE
                        // clause.
                        if (appdoctyperelationinfo.Count>0 && Guid.TryParse(obj.RefGuId, out _))
                        {
                            // For example, relations Item.OrderId to Order.Id and then
                            // Order.CustomerId to Customer.Id give: select Customer.<key> as
                            // parentpkid, Customer.versionguid as parentversionguid from <first
                            // relation table>, inner join Order on Item.OrderId=Order.Id, inner
                            // join Customer on Order.CustomerId=Customer.Id.
                            string sql = "select " + appdoctyperelationinfo[appdoctyperelationinfo.Count-1].ParentDocTypeName + "."+ appdoctyperelationinfo[appdoctyperelationinfo.Count - 1].PrimaryKeyColumn + " as parentpkid," + appdoctyperelationinfo[appdoctyperelationinfo.Count - 1].ParentDocTypeName + ".versionguid as parentversionguid from " + appdoctyperelationinfo[0].ParentRelationDoctTypeName;
                            for (int i = 0; i <= appdoctyperelationinfo.Count-1; i++)
                            {
                                sql += " inner join " + appdoctyperelationinfo[i].ParentDocTypeName + " on " + appdoctyperelationinfo[i].DocTypeName + "." + appdoctyperelationinfo[i].DocPropertyName + "=" + appdoctyperelationinfo[i].ParentDocTypeName + "." + appdoctyperelationinfo[i].ParentDocPropertyName + " ";
                            }
                            // The row is matched by the audited doc type's versionguid equal to
                            // the audit's RefGuId. The guid is inlined in the SQL, which is why
                            // the parameter list stays empty.
                            sql +=" where "+appDoctypeInfo.DocTypeName+".versionguid='"+obj.RefGuId+ "'";

                            Select select = new Select().AllColumns().FromQuery(sql);
                            List<Parameter> parameters = new List<Parameter>();
                            
                            DataTable dt = await this.GetDataTableAsync(srequest, select, parameters);



                            // Resets filter and sort on the shared srequest before the doc
                            // property and relation lookups reuse it.
                            srequest.Filter(null);
                            srequest.SortBy(null);
                            if (dt.Rows.Count > 0)
                            {
                                // Columns are found by the aliases given in the SQL. Only the
                                // first matching row sets refguId and refId.
                                int vindex = dt.Columns.IndexOf("parentversionguid");
                                refguId = dt.Rows[0].ItemArray[vindex].ToString();
                                int pkindex = dt.Columns.IndexOf("parentpkid");
                                refId = Convert.ToInt64(dt.Rows[0].ItemArray[pkindex]);
                            }

                        }
                    }
                    // This falls back to the record's own versionguid when neither the audit nor
                    // the relation query provided a reference guid.
                    if (String.IsNullOrEmpty(refguId)) refguId = refobject != null ? refobject["versionguid"].ToString() : "";

                    if (oldobject == null && newobject != null)
                    {
                        
                        events.Add(new ActiveEventLog
                        {
                            EventId = 0,
                            RefId = refId,
                            RefGuId = refguId.ToString(),
                            OldRefGuId = obj.RefGuId,
                            EventName = await GetUniqueEventNameAsync(srequest, "", EventType.Created.ToString().ToLower(), doctypeinfo.DocTypeId),
                            EventType = EventType.Created,
                            DocTypeId = doctypeinfo.DocTypeId
                        });
                    }
                    else if (oldobject != null && newobject == null)
                    {
                        events.Add(new ActiveEventLog
                        {
                            EventId = 0,
                            RefId = refId,
                            RefGuId = refguId.ToString(),
                            OldRefGuId = obj.RefGuId,
                            EventName = await GetUniqueEventNameAsync(srequest, "", EventType.Deleted.ToString().ToLower(), doctypeinfo.DocTypeId),
                            EventType = EventType.Deleted,
                            DocTypeId = doctypeinfo.DocTypeId
                        });
                    }
                    else
                    {

                        // The comparison works as in GetEventsAsync: only new-entity keys with an
                        // audited DocProperty are checked, and an event is added only when the
                        // string values differ.
                        foreach (KeyValuePair<string, object> kvp in newobject)
                        {
                            string propname = kvp.Key;
                            DocProperty docpropertyinfo = await GetDocPropertyAsync(srequest, doctypeinfo.DocTypeId, propname);
                            if (docpropertyinfo!=null)
                            {
                                if (!docpropertyinfo.IsExcludeFromAudit)
                                {
                                    string oldvalue = await this.getpropvalueasync(oldobject, propname);
                                    string newvalue = await this.getpropvalueasync(newobject, propname);
                                    if (propname == "StageId")
                                    {
                                        propname = propname.ToLower();
                                    }
                                    if (newvalue != oldvalue)
                                    {

                                        // Without an app doc type, zero is passed as the app doc
                                        // type id for the relation lookup.
                                        long appdoctype = (appDoctypeInfo == null ? 0 : appDoctypeInfo.AppDocTypeId);
                                        DocPropertyRelation docpropertyrelationinfo = await GetDocPropertyRelationAsync(srequest, doctypeinfo.DocTypeId, appdoctype, docpropertyinfo.DocPropertyId);
                                        // For a related property, both the old and new ids are
                                        // replaced by the parent record's text value. If a
                                        // lookup returns no rows, that value keeps its raw id.
                                        if(docpropertyrelationinfo!=null)
                                        {
                                            List<Parameter> parameters = new List<Parameter>();
                                            parameters.Add(new Parameter(docpropertyrelationinfo.ParentDocTypeIdValueName, oldvalue));
                                            Exp old_exp = Exp.Eq(docpropertyrelationinfo.ParentDocTypeIdValueName, oldvalue);
                                            Select old_select = new Select(docpropertyrelationinfo.ParentDoctypeName).AllColumns().Where(old_exp);
                                            
                                            // The parent table is filtered by its id column, whose
                                            // name is also used as the parameter name, against the
                                            // old id string.
                                            DataTable olddt = await this.GetDataTableAsync(srequest, old_select, parameters);



                                            if (olddt.Rows.Count > 0) oldvalue = olddt.Rows[0][docpropertyrelationinfo.ParentDocTypeTextValueName].ToString();

                                            List<Parameter> new_parameters = new List<Parameter>();
                                            new_parameters.Add(new Parameter(docpropertyrelationinfo.ParentDocTypeIdValueName, newvalue));
                                            Exp new_exp = Exp.Eq(docpropertyrelationinfo.ParentDocTypeIdValueName, newvalue);
                                            Select new_select = new Select(docpropertyrelationinfo.ParentDoctypeName).AllColumns().Where(new_exp);

                                            DataTable newdt = await this.GetDataTableAsync(srequest, new_select, new_parameters);

                                            
                                            if (newdt.Rows.Count > 0) newvalue = newdt.Rows[0][docpropertyrelationinfo.ParentDocTypeTextValueName].ToString();
                                        }
                                        // The event is added whether or not the values were
                                        // translated, and it carries the audit's original RefGuId
                                        // as OldRefGuId alongside the resolved parent reference.
                                        events.Add(new ActiveEventLog
                                        {
                                            EventId = 0,
                                            OldValue = oldvalue,
                                            NewValue = newvalue,
                                            RefId = refId,
                                            RefGuId = refguId.ToString(),
                                            OldRefGuId = obj.RefGuId,
                                            UpdatedColumnName = propname,
                                            EventName = await GetUniqueEventNameAsync(srequest, propname, EventType.Updated.ToString().ToLower(), doctypeinfo.DocTypeId),
                                            EventType = propname == "stageid" ? EventType.StageChanged : EventType.Updated,
                                            DocTypeId = doctypeinfo.DocTypeId

                                        });
                                    }
                                }
                            }
                        }

                    }
                }
            }
            catch (Exception ex)
            {
                
                string error = ex.Message;

                if (ex.InnerException != null && ex.Message != ex.InnerException.Message)
                    error += " | " + ex.InnerException.Message;

                ErrorLog errorlog = new();
                {
                    errorlog.ErrorMessage = "Exception While Returning Events By Audit";
                    errorlog.ErrorObject = obj;
                    errorlog.Message = error;
                    errorlog.Source = !String.IsNullOrEmpty(ex.Source) ? ex.Source : "";
                    errorlog.InnerException = ex.InnerException != null ? ex.InnerException.ToString() : "";
                    errorlog.StackTrace = !String.IsNullOrEmpty(ex.StackTrace) ? ex.StackTrace : "";
                    errorlog.Data = ex.Data != null ? ex.Data.ToString() : "";
                    errorlog.HelpLink = !String.IsNullOrEmpty(ex.HelpLink) ? ex.HelpLink : "";
                    errorlog.TargetSite = ex.TargetSite != null ? ex.TargetSite.ToString() : "";
                    errorlog.Identity = request.Identity != null ? request.Identity.ToString() : "";
                }
                await this._rulesManager.SaveErrorLogAsync(request, errorlog);
                // Unlike GetEventsAsync, no partial list is returned. The exception reaches
                // ProcessAuditObjectAsync, which logs the audit again and marks it ErrorInProcess.
                throw;
            }
            return events;
        }
        /// <summary>
        /// Creates a comment only when the request has none yet, so repeated calls reuse the first
        /// comment id. The event type and comment type are derived from the old and new entity
        /// JSON, and the new id is written back to request.CommentId for the calls that follow.
        /// </summary>
        private async Task _SetCommentAsync(ActionRequest request, AuditProcess obj)
        {
            if (request.CommentId == 0)
            {
                var _eventType = await this.GetEventTypeAsync(obj.OldEntity, obj.NewEntity);
                var _commentType = await this.GetCommentTypeAsync(obj.OldEntity, obj.NewEntity);
                request.CommentId = await this.CreateCommentAsync(request, obj.TableName, obj.RefId, obj.RefGuId, _eventType, _commentType);
            }
        }
    }
}
