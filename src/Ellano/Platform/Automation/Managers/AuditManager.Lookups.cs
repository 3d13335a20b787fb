/*
 * Serves the audit manager's lookups of document types, properties, relations, app document types,
 * events and tenants, each kept in a static per-process list and queried only on a cache miss.
 * Most cached lookups match by their keys plus the caller's TenantId, query through GetSingleAsync
 * or GetListAsync when nothing matches, and add any non-null result to the list. Alongside these
 * sit the audit pipeline's helpers: reading a reference GUID out of entity JSON, turning an
 * AuditProcess into an AuditEntity, saving a system-generated comment, changing audit statuses,
 * and classifying a change as created, deleted or updated from which JSON snapshots are present.
 */
using Ellano.Data.Expressions;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Automation.Requests;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Comments.Enums;
using Ellano.Platform.Comments.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Entities;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using CommentManager = Ellano.Platform.Comments.Managers.CommentManager;
using ICommentManager = Ellano.Platform.Comments.Managers.ICommentManager;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Common.Managers;
using System.Dynamic;
using Ellano.Platform.Apps.Requests;
using Newtonsoft.Json;
using Ellano.Dependency;
using Ellano.Configurations;
using System.Text.Json;
using DocType = Ellano.Platform.Forms.Infos.DocType;
using DocProperty = Ellano.Platform.Forms.Infos.DocProperty;
using DocPropertyRelation = Ellano.Platform.Forms.Infos.DocPropertyRelation;
using AppDoctype = Ellano.Platform.Apps.Infos.AppDoctype;
using AuditProcess = Ellano.Platform.Data.AuditProcess;

namespace Ellano.Platform.Automation.Managers
{
    internal partial class AuditManager : BaseManager, IAuditManager
    {
        // Per-process caches the lookups below fill on a miss (tenant-checked on read).
        private static List<DocType> doctypes = new List<DocType>();
        private static List<DocProperty> docproperties = new List<DocProperty>();
        private static List<DocPropertyRelation> docpropertyrelations = new List<DocPropertyRelation>();
        private static List<AppDoctype> appDoctypes = new List<AppDoctype>();
        /// <summary>
        /// GetAppDocTypeRelationsAsync replaces this whole list rather than appending to it.
        /// </summary>
        private static List<AppDoctypeRelation> appDoctypeRelations = new List<AppDoctypeRelation>();
        private static List<Ellano.Platform.Automation.Infos.Event> eventslist = new List<Ellano.Platform.Automation.Infos.Event>();
        /// <summary>
        /// GetTenantAsync appends each tenant it finds here.
        /// </summary>
        private static List<Tenant> commontenants = new List<Tenant>();

        /// <summary>
        /// Builds the subject and body from docname plus the lower-cased enum name, and saves the
        /// comment as system-generated from the caller's user. A null docname leaves both empty.
        /// Returns the new CommentId, or 0 when the save reports failure.
        /// </summary>
        private async Task<long> CreateCommentAsync(ActionRequest arequest, string docname, long refid, string refguid, EventType eventtype, CommentType commenttype)
        {
            string comment = "";
            if (docname != null)
            {
                // For example, docname "Invoice" with EventType.Updated gives "Invoice modified".
                comment = docname + " " + eventtype.ToString().ToLower();
            }
            Comments.Requests.Comment commreq = new Comments.Requests.Comment()
            {
                CommentBody = comment,
                CommentSubject = comment,
                MessageUrl = "",
                RefId = refid,
                RefGuId = refguid,
                FromUserId = arequest.Identity.UserId,
                IsSystemGenerated = true,
                CommentTypeId = (int)commenttype,
                CommentType = commenttype
            };
            // Event logging is switched off only for the comment save, so the save does not log an
            // event of its own; the caller's setting is then put back.
            var backup = arequest.DisableEventLog;
            arequest.DisableEventLog = true;
            ActionResponse<Comments.Infos.Comment> subres = await _commentsManager.SaveCommentAsync(arequest, commreq);
            arequest.DisableEventLog = backup;
            // 0 is the "no comment" value callers get on a failed save.
            if (subres.Status == ResponseStatus.Failed) return 0;
            return subres.Result.CommentId;
        }

        /// <summary>
        /// Loads every audit row that srequest's filter matches and saves each one separately with
        /// the new status id and name. An empty result changes nothing. The save request carries
        /// only the caller's identity, so no other request flags reach the save.
        /// </summary>
        private async Task UpdateAuditStatusAsync(SelectRequest srequest, AuditStatus status)
        {
            ActionRequest request = new ActionRequest()
            {
                Identity = srequest.Identity
            };

            List<AuditEntity> entitylist = await _nsRepository.GetListAsync<AuditEntity>(srequest);

            foreach (AuditEntity item in entitylist)
            {
                item.AuditStatusId = (int)status;
                item.AuditStatusName = status.ToString();
                await _nsRepository.SaveAsync(request, item);
            }
        }

        /// <summary>
        /// Uncached wrapper that returns the list result as is.
        /// </summary>
        private async Task<List<DocType>> GetDocTypesAsync(SelectRequest request)
        {
            SelectResponse<List<DocType>> response = await GetListAsync<DocType>(request);
            return response.Result;
        }

        /// <summary>
        /// Uncached wrapper that returns the list result as is.
        /// </summary>
        private async Task<List<AppDoctype>> GetAppDocTypesAsync(SelectRequest request)
        {
            SelectResponse<List<AppDoctype>> appDoctypesres = await GetListAsync<AppDoctype>(request);
            return appDoctypesres.Result;
        }

        /// <summary>
        /// The cache compares the table name with exact string equality, scoped to the caller's
        /// tenant. A lookup that finds nothing is not cached, so the same table name queries again
        /// on every call.
        /// </summary>
        private async Task<DocType> GetDocTypeByTableNameAsync(SelectRequest request, string table)
        {
            DocType res = doctypes.Where(d => d.DocTypeTableName == table
            && d.TenantId == request.Identity.TenantId).FirstOrDefault();
            if (res == null)
            {
                request = request.Filter(Exp.EqString("DocTypeTableName", table));
                SelectResponse<DocType> response = await GetSingleAsync<DocType>(request);
                res = response.Result;
                if (res != null) doctypes.Add(res);
            }

            return res;
        }

        /// <summary>
        /// Same cache-then-query pattern as the table-name lookup, keyed by DocTypeId and tenant.
        /// </summary>
        private async Task<DocType> GetDocTypeAsync(SelectRequest request, long DoctypeId)
        {
            DocType res = doctypes.Where(d => d.DocTypeId == DoctypeId
            && d.TenantId == request.Identity.TenantId).FirstOrDefault();
            if (res == null)
            {
                request = request.Filter(Exp.Eq("DocTypeId", DoctypeId));
                SelectResponse<DocType> response = await GetSingleAsync<DocType>(request);
                res = response.Result;
                if (res != null) doctypes.Add(res);
            }

            return res;
        }

        /// <summary>
        /// A property is identified by document type, property name and tenant.
        /// </summary>
        private async Task<DocProperty> GetDocPropertyAsync(SelectRequest request, long DoctypeId, string DocPropertyName)
        {
            DocProperty res = docproperties.Where(d => d.DocTypeId == DoctypeId
            && d.DocPropertyName == DocPropertyName
            && d.TenantId == request.Identity.TenantId).FirstOrDefault();
            if (res == null)
            {
                Exp exp = Exp.Eq("DocTypeId", DoctypeId);
                // The query matches the lower-cased name, while the cache check above compares the
                // name exactly as passed. For "Amount", the cache hits only on a stored name of
                // "Amount", but the query looks for "amount".
                exp &= Exp.Eq("DocPropertyName", DocPropertyName.ToLower());
                request = request.Filter(exp);
                SelectResponse<DocProperty> response = await GetSingleAsync<DocProperty>(request);
                res = response.Result;
                if (res != null) docproperties.Add(res);
            }
            return res;
        }

        /// <summary>
        /// A relation matches only when document type, app document type, property and tenant all
        /// agree.
        /// </summary>
        private async Task<DocPropertyRelation> GetDocPropertyRelationAsync(SelectRequest request, long DoctypeId, long appdoctypeid, long docpropertyid)
        {
            DocPropertyRelation res = docpropertyrelations.Where(d => d.DocTypeId == DoctypeId
            && d.AppDocTypeId == appdoctypeid
            && d.DocPropertyId == docpropertyid
            && d.TenantId == request.Identity.TenantId).FirstOrDefault();
            if (res == null)
            {
                Exp exp = Exp.Eq("DocTypeId", DoctypeId);
                exp &= Exp.Eq("AppDocTypeId", appdoctypeid);
                exp &= Exp.Eq("DocPropertyId", docpropertyid);
                request = request.Filter(exp);
                SelectResponse<DocPropertyRelation> response = await GetSingleAsync<DocPropertyRelation>(request);
                res = response.Result;
                if (res != null) docpropertyrelations.Add(res);
            }
            return res;
        }

        /// <summary>
        /// An app document type is identified by document type, installed app and tenant.
        /// </summary>
        private async Task<AppDoctype> GetAppDocTypeAsync(SelectRequest request, long DoctypeId, long InstalledAppId)
        {
            AppDoctype res = appDoctypes.Where(d => d.DocTypeId == DoctypeId
            && d.InstalledAppId == InstalledAppId
            && d.TenantId == request.Identity.TenantId).FirstOrDefault();
            if (res == null)
            {
                Exp filter = Exp.Eq("DocTypeId", DoctypeId);
                filter &= Exp.Eq("InstalledAppId", InstalledAppId);
                request = request.Filter(filter);
                SelectResponse<AppDoctype> response = await GetSingleAsync<AppDoctype>(request);
                res = response.Result;
                if (res != null) appDoctypes.Add(res);
            }
            return res;
        }

        /// <summary>
        /// Unlike the other lookups, a miss adds no filter of its own and fetches whatever the
        /// caller's request selects.
        /// </summary>
        private async Task<List<AppDoctypeRelation>> GetAppDocTypeRelationsAsync(SelectRequest request, long AppDoctypeId)
        {
            List<AppDoctypeRelation> res = appDoctypeRelations.Where(d => d.AppDocTypeId == AppDoctypeId && d.TenantId == request.Identity.TenantId).ToList();
            if (res.Count == 0)
            {
                SelectResponse<List<AppDoctypeRelation>> appdoctyperelationsinfores = await GetListAsync<AppDoctypeRelation>(request);
                List<AppDoctypeRelation> appdoctyperelationsinfo = appdoctyperelationsinfores.Result;
                // A non-empty result becomes the whole cache; an empty one leaves the cache
                // untouched and the empty list is returned.
                if (appdoctyperelationsinfo.Count > 0)
                {
                    // Replacing the list drops entries cached earlier for other app document types
                    // or tenants.
                    appDoctypeRelations = appdoctyperelationsinfo;
                    res = appDoctypeRelations.Where(d => d.AppDocTypeId == AppDoctypeId && d.TenantId == request.Identity.TenantId).ToList();
                }
            }
            // Returns a new list, so callers cannot change the cache through it.
            return res.ToList();
        }

        /// <summary>
        /// Joins the document type's table name, the optional column and the event name with
        /// underscores and lower-cases the result. Table "Orders", column "Status" and event
        /// "Changed" give "orders_status_changed"; without a column they give "orders_changed". An
        /// unknown DoctypeId gives an empty string.
        /// </summary>
        private async Task<string> GetUniqueEventNameAsync(SelectRequest srequest, string Columnname, string EventName, long DoctypeId)
        {
            string uniquename = string.Empty;

            DocType info = await GetDocTypeAsync(srequest, DoctypeId);
            if (info != null)
            {
                if (!string.IsNullOrEmpty(Columnname))
                {
                    uniquename = info.DocTypeTableName + "_" + Columnname + "_" + EventName;
                }
                else
                {
                    uniquename = info.DocTypeTableName + "_" + EventName;
                }

            }
            return uniquename.ToLower();
        }

        /// <summary>
        /// Uncached wrapper that returns the list result as is.
        /// </summary>
        private async Task<List<Ellano.Platform.Automation.Infos.Event>> GetEventsAsync(SelectRequest request)
        {
            SelectResponse<List<Ellano.Platform.Automation.Infos.Event>> response = await GetListAsync<Ellano.Platform.Automation.Infos.Event>(request);
            return response.Result;
        }

        /// <summary>
        /// The cache key is only SystemName and tenant; EventType and DoctypeId take part only when
        /// the rules manager is called on a miss.
        /// </summary>
        private async Task<Ellano.Platform.Automation.Infos.Event> GetOrCreateEventAsync(SelectRequest request, string EventName, EventType EventType, long DoctypeId)
        {
            Ellano.Platform.Automation.Infos.Event res = eventslist.Where(e => e.SystemName == EventName
            && e.TenantId == request.Identity.TenantId).FirstOrDefault();
            if (res == null)
            {
                SelectResponse<Ellano.Platform.Automation.Infos.Event> response = await _rulesManager.GetOrCreateEventAsync(request, EventName, EventType, DoctypeId);
                res = response.Result;
                if (res != null) eventslist.Add(res);
            }
            return res;
        }

        private async Task<Tenant> GetTenantAsync(SelectRequest request, long tenantId)
        {
            // The tenant query runs as a common request, and the caller's flag is put back before
            // returning.
            bool isCommon = request.IsCommonRequest;
            request.IsCommonRequest = true;
            request = request.Filter(Exp.Eq("TenantId", tenantId));
            SelectResponse<Tenant> tenantInfoRes = await GetSingleAsync<Tenant>(request);
            Tenant tenantInfo = tenantInfoRes.Result;
            if (tenantInfo != null)
            {
                commontenants.Add(tenantInfo);
            }
            request.IsCommonRequest = isCommon;
            return tenantInfo;
        }

        /// <summary>
        /// Fills RefGuId only when it is empty, taking it from NewEntity if present and from
        /// OldEntity otherwise.
        /// </summary>
        private async Task _SetRefIdOrRefGuidAsync(AuditProcess obj)
        {
            if (String.IsNullOrEmpty(obj.RefGuId))
            {
                obj.RefGuId = !String.IsNullOrEmpty(obj.NewEntity) ? await GetRefGuIdAsync(obj.NewEntity) : await GetRefGuIdAsync(obj.OldEntity);
            }
        }

        /// <summary>
        /// Reads a top-level property, "versionguid" unless another name is given, from the JSON
        /// root. Empty JSON or a missing property gives an empty string. System.Text.Json matches
        /// the property name case-sensitively, throws on malformed JSON, and GetString throws if
        /// the value is not a JSON string or null.
        /// </summary>
        private async Task<string> GetRefGuIdAsync(string json, string propname = null)
        {
            await Task.Delay(0);
            string refid = String.Empty;
            if (String.IsNullOrEmpty(propname))
            {
                propname = "versionguid";
            }
            if (!string.IsNullOrEmpty(json))
            {
                // Trailing commas in the stored JSON are accepted rather than rejected.
                var options = new JsonDocumentOptions
                {
                    AllowTrailingCommas = true,
                };
                JsonDocument document = JsonDocument.Parse(json, options);
                if (document != null)
                {
                    JsonElement element;
                    bool _hasKey = document.RootElement.TryGetProperty(propname, out element);
                    if (_hasKey)
                    {
                        refid = element.GetString();
                    }
                }
            }
            return refid;
        }
        /// <summary>
        /// Every new audit row starts in the Voted status, stamped with the current UTC time and
        /// the caller's identity name. CommentId and DisableRuleAction come from the request, and
        /// the remaining fields from the audit process.
        /// </summary>
        private AuditEntity _ConvertAuditRequestToEntity(ActionRequest request, AuditProcess obj)
        {
            return new AuditEntity
            {
                OldEntity = obj.OldEntity,
                NewEntity = obj.NewEntity,
                TableName = obj.TableName,
                TransactionId = obj.TransactionId,
                AuditStatusId = (int)AuditStatus.Voted,
                AuditStatusName = AuditStatus.Voted.ToString(),
                AuthToken = obj.AuthToken,
                CommentId = request.CommentId,
                createddate = DateTime.UtcNow,
                RefId = obj.RefId,
                RefGuId = obj.RefGuId,
                DisableRuleAction = request.DisableRuleAction,
                InstalledAppId = obj.InstalledAppId,
                SyncStatusId = obj.SyncStatusId,
                LogStatusId = obj.LogStatusId,
                IsSyncedData = obj.IsSyncedData,
                createdbyname = request.Identity.Name
            };
        }

        /// <summary>
        /// Returns null when no reference GUID can be found, so no audit row is built for that
        /// change.
        /// </summary>
        private async Task<AuditEntity> _PrepareAudit(ActionRequest request, AuditProcess obj)
        {
            await _SetRefIdOrRefGuidAsync(obj);
            if (!String.IsNullOrEmpty(obj.RefGuId))
            {
                // Runs before the conversion below, which copies whatever request.CommentId holds
                // at that point.
                await _SetCommentAsync(request, obj);
                AuditEntity Auditentity = _ConvertAuditRequestToEntity(request, obj);
                // Marks the entity as new for the save that follows.
                Auditentity.__IsNewEntity = true;
                return Auditentity;
            }
            return null;
        }

        /// <summary>
        /// Only the exact setting "1" enables auditing; any other value, or no configuration at
        /// all, disables it.
        /// </summary>
        private bool IsAuditEnabled()
        {
            string audit = String.Empty;
            if (ConfigurationRegistry.Configuration != null)
            {
                audit = ConfigurationRegistry.Configuration["IsAuditEnabled"];
            }
            return audit == "1" ? true : false;
        }

        /// <summary>
        /// Empty old and non-empty new give Created; non-empty old and empty new give Deleted.
        /// Every other case gives Updated, including both sides empty.
        /// </summary>
        private async Task<EventType> GetEventTypeAsync(string oldobj, string newobj)
        {
            await Task.Delay(0);
            if (string.IsNullOrEmpty(oldobj) && !String.IsNullOrEmpty(newobj)) return EventType.Created;
            if (!string.IsNullOrEmpty(oldobj) && string.IsNullOrEmpty(newobj)) return EventType.Deleted;
            return EventType.Updated;
        }

        /// <summary>
        /// Same rule as GetEventTypeAsync, mapped to Added, Deleted and Edited comment types.
        /// </summary>
        private async Task<CommentType> GetCommentTypeAsync(string oldobj, string newobj)
        {
            await Task.Delay(0);
            if (string.IsNullOrEmpty(oldobj) && !String.IsNullOrEmpty(newobj)) return CommentType.Added;
            if (!string.IsNullOrEmpty(oldobj) && string.IsNullOrEmpty(newobj)) return CommentType.Deleted;
            return CommentType.Edited;
        }

        private async Task<string> getpropvalueasync(Dictionary<string, object> obj, string prop)
        {
            await Task.Delay(0);
            string _result = String.Empty;
            // Finds the key case-insensitively, so prop "Name" matches a stored key "name". When
            // several keys differ only in case, the first one enumerated wins.
            string propkey = obj.Keys.Where(x=>x.ToLower() ==prop.ToLower()).FirstOrDefault();

            // A missing key or a null value both give an empty string; any other value comes back
            // through ToString.
            if (!String.IsNullOrEmpty(propkey) && obj.ContainsKey(propkey)) _result = obj[propkey] == null ? String.Empty : obj[propkey].ToString();
            return _result;

        }
    }
}
