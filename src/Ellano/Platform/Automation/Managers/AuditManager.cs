/*
 * Records audit entries for data changes and later processes them one transaction at a time.
 * Single audits go through _PrepareAuditAsync, which resolves the reference guid and comment, and
 * are saved through the repository. Audits for a transaction are taken from AuditPool and saved
 * the same way. UpdateTransactionAuditsAsync marks a transaction's audits COMPLETED and updates
 * the tenant event row, then may sync and process audits. Processing loads the oldest completed
 * audits in a batch, groups them by transaction, runs each group, archives some failed rows and
 * executes rules. Most methods catch exceptions and store an ErrorLog through the rule manager
 * instead of rethrowing.
 */
namespace Ellano.Platform.Automation.Managers
{
    #region Namespaces
    using System;
    using System.Linq;
    using System.Reflection;
    using System.Threading.Tasks;
    using Newtonsoft.Json.Linq;
    using System.Collections.Generic;
    using Ellano.Core.Helpers;
    using Ellano.Platform.Managers;
    using Ellano.Platform.Data;
    using Ellano.Platform.Automation.Entities;
    using Ellano.Platform.Automation.Requests;
    using Ellano.Data;
    using Ellano.Dependency;
    using Ellano.Data.Expressions;
    using Ellano.Data.Sorting;
    using Ellano.Platform.Membership;
    using Ellano.Platform.Automation.Enums;
    using Ellano.Platform.Objects;
    using Ellano.Core;
    using Ellano.Platform.Common.Infos;
    using Ellano.Security.Principal;
    using Comments.Managers;
    using Ellano.Configurations;
    using AuditProperty = Ellano.Platform.Automation.Infos.AuditProcess.Property;

    #endregion

    internal partial class AuditManager : BaseManager, IAuditManager
    {
        #region Properties

        /// <summary>
        /// Resolved once in the constructor from DependencyConfig.
        /// </summary>
        private readonly ICommentManager _commentsManager = null;
        /// <summary>
        /// Resolved in the constructor; every catch block writes its ErrorLog through this manager,
        /// and ProcessAuditObjectsAsync also runs rules through it.
        /// </summary>
        private readonly IRuleManager _rulesManager = null;
        #endregion

        public AuditManager()
        {
            this._commentsManager = DependencyConfig.Resolve<ICommentManager>();
            this._rulesManager = DependencyConfig.Resolve<IRuleManager>();
        }
        /// <summary>
        /// A zero CommentId saves on the caller's flow. Otherwise the save runs on the thread pool
        /// with a new request carrying only Identity, TransactionId, CommentId and
        /// DisableRuleAction. Task.Run with an async lambda unwraps the inner task, so the await
        /// still waits for the save to finish.
        /// </summary>
        public async Task SaveAuditObjectAsync(ActionRequest request, AuditProcess obj)
        {
            if (request.CommentId == 0)
            {
                await this._SaveAuditObjectAsync(request, obj);
            }
            else
            {
                await Task.Run(() =>
                      {
                          ActionRequest rulerequest = new ActionRequest()
                          {
                              Identity = request.Identity,
                              TransactionId = request.TransactionId,
                              CommentId = request.CommentId,
                              DisableRuleAction = request.DisableRuleAction,
                          };

                          return this._SaveAuditObjectAsync(rulerequest, obj);
                      });
            }
        }

        /// <summary>
        /// Counts the audits recorded for one record version.
        /// </summary>
        public async Task<int> GetAuditCountByRefGuidAsync(ActionRequest request, string VersionGuid)
        {
            // Counts rows in the AuditEntity table whose RefGuId column equals VersionGuid, then
            // casts the count result to int.
            return (int)await _nsdbContext.CountAsync(GetConnection(request), new AuditEntity().__TableName, Exp.Eq("RefGuId", VersionGuid));
        }

        #region Sync forms (the same work as the async methods)
        /// <summary>
        /// These wrappers block the calling thread until the async version completes.
        /// GetAwaiter().GetResult() rethrows the original exception rather than an
        /// AggregateException.
        /// </summary>
        public void SaveAuditObject(ActionRequest request, AuditProcess obj) => SaveAuditObjectAsync(request, obj).GetAwaiter().GetResult();

        public void ProcessAuditObjects(ActionRequest request) => ProcessAuditObjectsAsync(request).GetAwaiter().GetResult();

        public void UpdateTransactionAudits(ActionRequest request) => UpdateTransactionAuditsAsync(request).GetAwaiter().GetResult();

        public void SyncSecondaryData(ActionRequest aRequest) => SyncSecondaryDataAsync(aRequest).GetAwaiter().GetResult();

        public void SaveAudits(ActionRequest request) => SaveAuditsAsync(request).GetAwaiter().GetResult();
        #endregion

        #region Private Methods

        /// <summary>
        /// Returns null when no reference guid can be set, and callers skip saving in that case.
        /// The comment is only set, and the entity only built, for audits that have a guid.
        /// </summary>
        private async Task<AuditEntity> _PrepareAuditAsync(ActionRequest request, AuditProcess obj)
        {
            // Runs first because the guid check on the next line depends on what it sets on obj.
            await this._SetRefIdOrRefGuidAsync(obj);
            if (!String.IsNullOrEmpty(obj.RefGuId))
            {
                await this._SetCommentAsync(request, obj);
                AuditEntity Auditentity = this._ConvertAuditRequestToEntity(request, obj);
                // Flags the entity as new for the repository save that callers make next.
                Auditentity.__IsNewEntity = true;
                return Auditentity;
            }
            return null;
        }

        /// <summary>
        /// Does nothing for an empty TransactionId. The pooled audits are saved inside
        /// _GetTransactionAuditsAsync as each one is prepared.
        /// </summary>
        public async Task SaveAuditsAsync(ActionRequest request)
        {
            if (request.TransactionId != Guid.Empty)
            {
                List<AuditEntity> _audits = await this._GetTransactionAuditsAsync(request);
                if (_audits != null && _audits.Count > 0)
                {
                    foreach (AuditEntity _audit in _audits)
                    {
                        await _nsRepository.SaveAsync<AuditEntity>(request, _audit);
                    }
                }
                // The tenant event is set to COMPLETED even when the pool held no audits for the
                // transaction.
                await UpdateTenanateventAsync(request, AuditStatus.COMPLETED);
            }
        }

        private async Task<List<AuditEntity>> _GetTransactionAuditsAsync(ActionRequest request)
        {
            List<AuditEntity> auditslist = new List<AuditEntity>();
            if (request.TransactionId != Guid.Empty)
            {
                // The pool is keyed by the transaction id in string form.
                var audits = AuditPool.Fetch(request.TransactionId.ToString());
                if (audits != null && audits.Count > 0)
                {
                    // The comment is set from the first pooled audit before the loop; the Count >
                    // 0 check guarantees ElementAt(0) exists.
                    await this._SetCommentAsync(request, audits.ElementAt(0));
                    foreach (AuditProcess _audit in audits)
                    {
                        // Audits whose reference guid stays empty come back null and are not
                        // saved.
                        var auditEntity = await _PrepareAuditAsync(request, _audit);
                        if (auditEntity != null)
                            await _nsRepository.SaveAsync<AuditEntity>(request, auditEntity);
                    }
                }
            }
            return auditslist;
        }

        /// <summary>
        /// Exceptions are caught and logged, never rethrown, so callers cannot tell that the save
        /// failed.
        /// </summary>
        public async Task _SaveAuditObjectAsync(ActionRequest request, AuditProcess obj)
        {
            try
            {
                var Auditentity = await _PrepareAuditAsync(request, obj);
                if (Auditentity != null) await _nsRepository.SaveAsync<AuditEntity>(request, Auditentity);
            }
            catch (Exception ex)
            {
                // The outer and inner messages are joined unless they are the same text. For
                // example, "A" with inner "B" gives "A | B", while "A" with inner "A" stays "A".
                string error = ex.Message;
                if (ex.InnerException != null)
                {
                    if (ex.Message != ex.InnerException.Message)
                        error = error + " | " + ex.InnerException.Message;
                }
                ErrorLog errorlog = new ErrorLog();
                errorlog.ErrorMessage = "Error While Saving Audit";
                errorlog.ErrorObject = obj;
                errorlog.Message = error;
                // Each optional exception field falls back to an empty string, so the ErrorLog
                // never holds null for these fields.
                errorlog.Source = !String.IsNullOrEmpty(ex.Source) ? ex.Source : "";
                errorlog.InnerException = ex.InnerException != null ? ex.InnerException.ToString() : "";
                errorlog.StackTrace = !String.IsNullOrEmpty(ex.StackTrace) ? ex.StackTrace : "";
                errorlog.Data = ex.Data != null ? ex.Data.ToString() : "";
                errorlog.HelpLink = !String.IsNullOrEmpty(ex.HelpLink) ? ex.HelpLink : "";
                errorlog.TargetSite = ex.TargetSite != null ? ex.TargetSite.ToString() : "";
                errorlog.Identity = request.Identity != null ? request.Identity.ToString() : "";
                await _rulesManager.SaveErrorLogAsync(request, errorlog);
            }

        }

        /// <summary>
        /// Builds the entity inline instead of calling _PrepareAuditAsync. It saves even when the
        /// resolved guid is empty, and it always uses status AUDITED.
        /// </summary>
        public async Task SaveAuditObject_oldAsync(ActionRequest request, AuditProcess obj)
        {
            try
            {
                long _refid = obj.RefId;
                string _refguid = obj.RefGuId;
                long InstalledAppId = obj.InstalledAppId;
                if (String.IsNullOrEmpty(obj.RefGuId))
                {
                    // The guid comes from NewEntity when that JSON is present and from OldEntity
                    // only when NewEntity is empty.
                    _refguid = String.IsNullOrEmpty(obj.NewEntity) ? await GetRefGuIdAsync(obj.OldEntity, null) : await GetRefGuIdAsync(obj.NewEntity, null);
                }
                else
                {
                    _refguid = obj.RefGuId;
                }
                await _SetCommentAsync(request, obj);

                var refobject = !String.IsNullOrEmpty(obj.OldEntity) ? JsonHelper.DeserializeJson<Dictionary<string, object>>(obj.OldEntity.ToLower()) : JsonHelper.DeserializeJson<Dictionary<string, object>>(obj.NewEntity.ToLower());

                // The creation date is in UTC and the creator name comes from request.Identity. A
                // null Identity here throws and is caught below.
                AuditEntity Auditentity = new AuditEntity
                {
                    OldEntity = obj.OldEntity,
                    NewEntity = obj.NewEntity,
                    TableName = obj.TableName,
                    TransactionId = obj.TransactionId,
                    AuditStatusId = (int)AuditStatus.AUDITED,
                    AuditStatusName = AuditStatus.AUDITED.ToString(),
                    AuthToken = obj.AuthToken,
                    CommentId = request.CommentId,
                    createddate = DateTime.UtcNow,
                    RefId = _refid,
                    RefGuId = _refguid,
                    DisableRuleAction = request.DisableRuleAction,
                    InstalledAppId = InstalledAppId,
                    SyncStatusId = obj.SyncStatusId,
                    LogStatusId = obj.LogStatusId,
                    IsSyncedData = obj.IsSyncedData,
                    createdbyname = request.Identity.Name

                };
                // Flags the entity as new for the repository save on the next line.
                Auditentity.__IsNewEntity = true;
                await _nsRepository.SaveAsync<AuditEntity>(request, Auditentity);
            }
            catch (Exception ex)
            {
                // Builds the same ErrorLog as in _SaveAuditObjectAsync, with the same message join
                // and empty-string fallbacks.
                string error = ex.Message;
                if (ex.InnerException != null)
                {
                    if (ex.Message != ex.InnerException.Message)
                        error = error + " | " + ex.InnerException.Message;
                }
                ErrorLog errorlog = new ErrorLog();
                errorlog.ErrorMessage = "Error While Saving Audit";
                errorlog.ErrorObject = obj;
                errorlog.Message = error;
                errorlog.Source = !String.IsNullOrEmpty(ex.Source) ? ex.Source : "";
                errorlog.InnerException = ex.InnerException != null ? ex.InnerException.ToString() : "";
                errorlog.StackTrace = !String.IsNullOrEmpty(ex.StackTrace) ? ex.StackTrace : "";
                errorlog.Data = ex.Data != null ? ex.Data.ToString() : "";
                errorlog.HelpLink = !String.IsNullOrEmpty(ex.HelpLink) ? ex.HelpLink : "";
                errorlog.TargetSite = ex.TargetSite != null ? ex.TargetSite.ToString() : "";
                errorlog.Identity = request.Identity != null ? request.Identity.ToString() : "";
                await _rulesManager.SaveErrorLogAsync(request, errorlog);
            }

        }

        /// <summary>
        /// The order matters. ProcessAuditObjectsAsync selects audits with status COMPLETED, so
        /// this transaction's audits must be set to COMPLETED first, and the tenant event is
        /// updated before any sync or processing.
        /// </summary>
        public async Task UpdateTransactionAuditsAsync(ActionRequest request)
        {
            var srequest = SelectRequest.FromRequest(request);
            srequest.Filter(Exp.Eq(AuditProperty.TransactionId.ToString(), request.TransactionId));
            await UpdateAuditStatusAsync(srequest, AuditStatus.COMPLETED);
            await UpdateTenanateventAsync(request, AuditStatus.COMPLETED);
            // The sync step runs only when the configuration registry reports sync as enabled.
            var isSyncEnabled = ConfigurationRegistry.IsSyncEnabled();
            if (isSyncEnabled)
                await SyncSecondaryDataAsync(request);
            // Audit processing is skipped when IsAuditEnabled returns false.
            if (IsAuditEnabled())
                await ProcessAuditObjectsAsync(request);
        }

        /// <summary>
        /// Handles one batch per call: at most limit completed audits for the caller's tenant,
        /// oldest first. Failures in one transaction group are logged and the loop moves on to the
        /// next group.
        /// </summary>
        public async Task ProcessAuditObjectsAsync(ActionRequest request)
        {
            try
            {
                var limit = 100;

                var tenantid = request.Identity.TenantId;
                var dbcontxt = DependencyConfig.Resolve<IDbContext>();
                // Calls RegisterDatabase by reflection with the tenant id as a string. If the
                // context has no such method, GetMethod returns null and the resulting exception
                // goes to the outer catch.
                dbcontxt.GetType().GetMethod("RegisterDatabase").Invoke(dbcontxt, new string[] { tenantid.ToString() });
                var srequest = SelectRequest.FromRequest(request);
                Exp filter = Exp.Eq(AuditProperty.AuditStatusId.ToString(), (int)AuditStatus.COMPLETED);
                filter &= Exp.Eq(AuditProperty.tenantid.ToString(), tenantid);
                srequest.SetPaging(0, limit);
                srequest.SortBy(new SortList { new Sort("createddate", Ellano.Data.Enums.SortOrder.ASCENDING) });
                var list = await _nsRepository.GetListAsync<AuditEntity>(srequest.Filter(filter));

                // The batch is grouped by TransactionId. An empty list gives zero groups, so
                // isSingleTransaction is false in that case.
                var groupedlist = list.GroupBy(x => x.TransactionId);
                var isSingleTransaction = groupedlist.Count() == 1;
                if (list.Count > 0)
                {
                    // A full batch that spans several transactions may have cut off the newest
                    // one. All of that transaction's rows are dropped so it is handled whole in a
                    // later run. For example, with 100 rows where the last transaction has 3 rows
                    // in the batch, 97 rows stay. A single transaction that fills the whole batch
                    // is kept.
                    if (list.Count == limit && !isSingleTransaction)
                    {
                        var element = list.ElementAt(list.Count - 1);
                        var transactionid = element.TransactionId;
                        list.RemoveAll(ele => ele.TransactionId == transactionid);
                        groupedlist = list.GroupBy(x => x.TransactionId);
                    }
                }
                Console.WriteLine(groupedlist.Count() + " Transactions for Tenant : " + tenantid.ToString() + " started at " + DateTime.UtcNow.ToString("yyyy/MM/dd hh:mm:ss"));
                foreach (var item in groupedlist)
                {
                    try
                    {
                        // Each group runs under the identity found from the first audit's
                        // AuthToken. The transaction id and transaction object still come from the
                        // incoming request, not from the group key.
                        var firstAudit = item.ElementAt(0);
                        var arequest = new ActionRequest();
                        arequest.Identity = IdentityRegistry.GetIdentityByAuthToken(firstAudit.AuthToken);
                        arequest.TransactionId = request.TransactionId;
                        arequest.Transaction = request.Transaction;
                        filter = Exp.Eq(AuditProperty.TransactionId.ToString(), item.Key);
                        // The INPROGRESS status is written only when the batch holds more than one
                        // transaction.
                        if (!isSingleTransaction)
                        {
                            await UpdateAuditStatusAsync(srequest.Filter(filter), AuditStatus.INPROGRESS);
                        }
                        await ProcessAuditObjectAsync(arequest, item, firstAudit.CommentId, isSingleTransaction);
                        // Selects this tenant's FAILED audits for the current transaction whose
                        // LogStatusId is 2 or 4, newest first, so they can be moved to the
                        // archive.
                        Exp filter1 = Exp.Eq(AuditProperty.AuditStatusId.ToString(), (int)AuditStatus.FAILED);
                        filter1 &= Exp.Eq(AuditProperty.tenantid.ToString(), tenantid);
                        filter1 &= Exp.Eq(AuditProperty.TransactionId.ToString(), item.Key);
                        Exp filter2 = Exp.Eq(AuditProperty.LogStatusId.ToString(), 2);
                        filter2 |= Exp.Eq(AuditProperty.LogStatusId.ToString(), 4);
                        filter1 &= filter2;
                        srequest.SortBy(new SortList { new Sort("createddate", Ellano.Data.Enums.SortOrder.DESCENDING) });
                        var audits = await _nsRepository.GetListAsync<AuditEntity>(srequest.Filter(filter1));


                        // Rows are copied to the archive collection before the same filter deletes
                        // them. If the copy throws, the delete never runs.
                        await _nsdbContext.SaveObjectsToCollectionAsync(GetConnection(request), audits, "ellanoautomation_audits_archives");
                        await _nsdbContext.DeleteObjectsFromCollectionAsync(GetConnection(request), filter1, "ellanoautomation_audits");
                        // Rules run for this transaction under the identity taken from its first
                        // audit.
                        await _rulesManager.ExecuteRulesAsync(arequest);
                    }
                    catch (Exception ex)
                    {
                        string error = ex.Message;
                        if (ex.InnerException != null)
                        {
                            if (ex.Message != ex.InnerException.Message)
                                error = error + " | " + ex.InnerException.Message;
                        }
                        ErrorLog errorlog = new ErrorLog();
                        errorlog.ErrorMessage = "Exception While Processing The Audits Result After Groupby";
                        // The failing group itself is stored as the ErrorObject.
                        errorlog.ErrorObject = item;
                        errorlog.Message = error;
                        errorlog.Source = !String.IsNullOrEmpty(ex.Source) ? ex.Source : "";
                        errorlog.InnerException = ex.InnerException != null ? ex.InnerException.ToString() : "";
                        errorlog.StackTrace = !String.IsNullOrEmpty(ex.StackTrace) ? ex.StackTrace : "";
                        errorlog.Data = ex.Data != null ? ex.Data.ToString() : "";
                        errorlog.HelpLink = !String.IsNullOrEmpty(ex.HelpLink) ? ex.HelpLink : "";
                        errorlog.TargetSite = ex.TargetSite != null ? ex.TargetSite.ToString() : "";
                        errorlog.Identity = request.Identity != null ? request.Identity.ToString() : "";
                        await _rulesManager.SaveErrorLogAsync(request, errorlog);
                    }
                }
                Console.WriteLine("Transactions for Tenant : " + tenantid.ToString() + " ended at " + DateTime.UtcNow.ToString("yyyy/MM/dd hh:mm:ss"));
                Console.WriteLine("Rules execution for Tenant : " + tenantid.ToString());
                // After all groups, rules run once more under the original request. The result is
                // only written to the console and does not change the outcome.
                var result = await _rulesManager.ExecuteRulesAsync(request);
                if (result.Status == ResponseStatus.ERROR)
                {
                    Console.WriteLine("ERROR : " + result.Message);
                }
                else
                {
                    Console.WriteLine("SUCCESS : " + result.Message);
                }
                Console.WriteLine("Rules execution for Tenant : " + tenantid.ToString() + " ended at " + DateTime.UtcNow.ToString("yyyy/MM/dd hh:mm:ss"));
            }
            catch (Exception ex)
            {
                // Catches failures outside the per-group loop, such as tenant registration or the
                // batch query, and logs them with an empty ErrorObject.
                Console.WriteLine("ERROR : " + ex.Message);
                string error = ex.Message;
                if (ex.InnerException != null)
                {
                    if (ex.Message != ex.InnerException.Message)
                        error = error + " | " + ex.InnerException.Message;
                }
                ErrorLog errorlog = new ErrorLog();
                errorlog.ErrorMessage = "Exception While Processing The Group Audits";
                errorlog.ErrorObject = "";
                errorlog.Message = error;
                errorlog.Source = !String.IsNullOrEmpty(ex.Source) ? ex.Source : "";
                errorlog.InnerException = ex.InnerException != null ? ex.InnerException.ToString() : "";
                errorlog.StackTrace = !String.IsNullOrEmpty(ex.StackTrace) ? ex.StackTrace : "";
                errorlog.Data = ex.Data != null ? ex.Data.ToString() : "";
                errorlog.HelpLink = !String.IsNullOrEmpty(ex.HelpLink) ? ex.HelpLink : "";
                errorlog.TargetSite = ex.TargetSite != null ? ex.TargetSite.ToString() : "";
                errorlog.Identity = request.Identity != null ? request.Identity.ToString() : "";
                await _rulesManager.SaveErrorLogAsync(request, errorlog);
            }

        }

        /// <summary>
        /// Tenant 0 returns at once. Otherwise every tenant event row assigned to the tenant gets
        /// the status, and when no row exists one is created.
        /// </summary>
        private async Task UpdateTenanateventAsync(ActionRequest arequest, AuditStatus status)
        {
            var tenantid = arequest.Identity.TenantId;
            var selectrequest = SelectRequest.FromRequest(arequest);

            if (tenantid == 0)
                return;
            try
            {
                // The lookup and saves use a copy of the identity with TenantId set to 0. This
                // means the event rows are read and written under tenant 0 rather than the
                // caller's tenant.
                var identity = new AppIdentity(arequest.Identity.EllanoId, arequest.Identity.UserId) { TenantId = 0 };
                var srequest = new SelectRequest() { Identity = identity };
                var actionrequest = ActionRequest.FromRequest(srequest);
                srequest.Filter(Exp.Eq("AssignedTenantId", tenantid));
                var entitylist = await _nsRepository.GetListAsync<TenantEventEntity>(srequest);
                if ((entitylist != null && entitylist.Count > 0))
                {
                    foreach (TenantEventEntity item in entitylist)
                    {
                        item.AuditStatusId = (int)status;
                        await _nsRepository.SaveAsync<TenantEventEntity>(actionrequest, item);
                    }
                }
                else
                {
                    var serviceId = 0;
                    // The ServiceId comes from the cached commontenants list first and from
                    // GetTenantAsync otherwise. If neither finds the tenant, it stays 0.
                    var tenantinfo = commontenants.Find(x => x.TenantId == tenantid);
                    if (tenantinfo != null)
                    {
                        serviceId = tenantinfo.ServiceId;
                    }
                    else
                    {
                        var tenantInfo = await GetTenantAsync(selectrequest, tenantid);
                        if (tenantInfo != null)
                        {
                            serviceId = tenantInfo.ServiceId;
                        }
                    }
                    var entity = new TenantEventEntity
                    {
                        AssignedTenantId = tenantid,
                        AuditStatusId = (int)status,
                        LastExecutedDate = DateTime.UtcNow,
                        ServiceId = serviceId
                    };
                    // Flags the new event row as new before it is saved.
                    entity.__IsNewEntity = true;
                    await _nsRepository.SaveAsync<TenantEventEntity>(actionrequest, entity);
                }
            }
            catch (Exception ex)
            {
                string error = ex.Message;
                if (ex.InnerException != null)
                {
                    if (ex.Message != ex.InnerException.Message)
                        error = error + " | " + ex.InnerException.Message;
                }
                ErrorLog errorlog = new ErrorLog();
                errorlog.ErrorMessage = "Exception While Updating Tenant Event";
                // The status being written is stored as the ErrorObject.
                errorlog.ErrorObject = status;
                errorlog.Message = error;
                errorlog.Source = !String.IsNullOrEmpty(ex.Source) ? ex.Source : "";
                errorlog.InnerException = ex.InnerException != null ? ex.InnerException.ToString() : "";
                errorlog.StackTrace = !String.IsNullOrEmpty(ex.StackTrace) ? ex.StackTrace : "";
                errorlog.Data = ex.Data != null ? ex.Data.ToString() : "";
                errorlog.HelpLink = !String.IsNullOrEmpty(ex.HelpLink) ? ex.HelpLink : "";
                errorlog.TargetSite = ex.TargetSite != null ? ex.TargetSite.ToString() : "";
                errorlog.Identity = arequest.Identity != null ? arequest.Identity.ToString() : "";
                await _rulesManager.SaveErrorLogAsync(arequest, errorlog);
            }
        }
        #endregion
    }
}
