/*
 * Updates the sync status on a transaction's audit rows and carries references between the tenant
 * DB and the secondary DB. The reference steps must run in order: the tenant step stores the
 * referenced row's text under a "__synctext_" key, and the secondary step reads that key, finds
 * the row with that text, removes the key and writes the destination id. Both steps change the
 * passed records in place, and an error in one record does not stop the others.
 * DefaultDataManipulationAsync stamps the target tenant and installed app on a record.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Platform.Automation.Entities;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using AppSyncSettings = Ellano.Platform.Apps.Requests.AppSyncSettings;
using ManipulationSettings = Ellano.Platform.Apps.Infos.ManipulationSettings;
using SyncStatus = Ellano.Platform.Data.Enums.SyncStatus;

namespace Ellano.Platform.Automation.Managers
{
    /// <summary>
    /// The steps SyncSecondaryDataAsync (AuditAction.Async) runs on a transaction's audit rows,
    /// written from that caller: sync status updates on the audits, and the manipulation settings
    /// that carry a reference between the tenant DB and the secondary DB by its text (the tenant
    /// step reads the text of the referenced row, the secondary step finds the row with that text
    /// there and sets the destination id).
    /// </summary>
    partial class AuditManager
    {
        private async Task UpdateSyncStatusAsync(ActionRequest aRequest, Exp filter, SyncStatus status, string error = null)
        {
            // A null list counts as empty. Each matching audit is saved on its own, so a failure
            // partway leaves the earlier ones updated.
            var audits = await _nsRepository.GetListAsync<AuditEntity>(SelectRequest.FromRequest(aRequest).Filter(filter));
            foreach (var audit in audits ?? new List<AuditEntity>())
            {
                audit.SyncStatusId = (int)status;
                // The status is always set, but the existing error log is replaced only when an
                // error is given.
                if (error != null) audit.SyncErrorLog = error;
                await _nsRepository.SaveAsync<AuditEntity>(aRequest, audit);
            }
        }

        private Task UpdateSyncStatusByTrnIdAsync(ActionRequest aRequest, Guid transactionId, SyncStatus status, string error)
        {
            return UpdateSyncStatusAsync(aRequest, Exp.Eq(Infos.AuditProcess.Property.TransactionId.ToString(), transactionId), status, error);
        }

        private Task UpdateSyncStatusByAuditIdAsync(ActionRequest aRequest, string auditId, SyncStatus status, string error)
        {
            return UpdateSyncStatusAsync(aRequest, Exp.Eq(Infos.AuditProcess.Property.AuditId.ToString(), auditId), status, error);
        }

        /// <summary>
        /// For example, SrcTextPropertyName "name" gives the entity key "__synctext_name".
        /// </summary>
        private static string TextKey(ManipulationSettings s) => "__synctext_" + s.SrcTextPropertyName;

        private static IEnumerable<AppSyncSettings> Matching(List<AppSyncSettings> objs, ManipulationSettings s)
        {
            // DocTypeName is matched ignoring case, and records without an EntityObject are
            // skipped.
            return objs.Where(o => string.Equals(o.DocTypeName, s.DoctypeName, StringComparison.OrdinalIgnoreCase) && o.EntityObject != null);
        }

        private async Task<ActionResponse<List<AppSyncSettings>>> TenantDataManipulationAsync(SelectRequest sRequest, List<AppSyncSettings> objs, List<ManipulationSettings> settings)
        {
            var errors = new List<string>();
            foreach (var s in settings ?? new List<ManipulationSettings>())
            {
                // Entity keys are read in lower case, so only records holding the lower-cased
                // source id property are looked up.
                foreach (var obj in Matching(objs, s).Where(o => o.EntityObject.ContainsKey(s.SrcIdPropertyName.ToLower())))
                {
                    // For example, "code", "country" and "countryid" give "select code from
                    // country where countryid = @id".
                    var sql = "select " + s.SrcTextPropertyName + " from " + s.JoinDocTypeName + " where " + s.JoinDocPropertyName + " = @id";
                    var dt = await GetDataTableAsync(sRequest, sql, new List<Parameter> { new Parameter("@id", obj.EntityObject[s.SrcIdPropertyName.ToLower()]) });
                    // A missing row adds an error and moves on; otherwise the first column of the
                    // first row is stored.
                    if (dt == null || dt.Rows.Count == 0) { errors.Add(s.DoctypeName + "." + s.SrcIdPropertyName + ": no " + s.JoinDocTypeName + " row"); continue; }
                    obj.EntityObject[TextKey(s)] = dt.Rows[0][0];
                }
            }
            // Any error turns the whole result into code "1", even though the other records were
            // already changed.
            return errors.Count == 0 ? ActionResponse<List<AppSyncSettings>>.CreateSuccessResponse(null, objs) : ActionResponse<List<AppSyncSettings>>.CreateErrorResponse("1", errors);
        }

        private async Task<ActionResponse<List<AppSyncSettings>>> SecondaryDataManipulationAsync(SelectRequest secRequest, List<AppSyncSettings> objs, List<ManipulationSettings> settings)
        {
            var errors = new List<string>();
            foreach (var s in settings ?? new List<ManipulationSettings>())
            {
                foreach (var obj in Matching(objs, s).Where(o => o.EntityObject.ContainsKey(TextKey(s))))
                {
                    var sql = "select " + s.JoinDocPropertyName + " from " + s.JoinDocTypeName + " where " + s.SrcTextPropertyName + " = @text";
                    var dt = await GetDataTableAsync(secRequest, sql, new List<Parameter> { new Parameter("@text", obj.EntityObject[TextKey(s)]) });
                    // The temporary key is removed before the result is checked, so it never stays
                    // on the record.
                    obj.EntityObject.Remove(TextKey(s));
                    if (dt == null || dt.Rows.Count == 0) { errors.Add(s.DoctypeName + "." + s.DstIdPropertyName + ": no " + s.JoinDocTypeName + " row in the secondary data"); continue; }
                    obj.EntityObject[s.DstIdPropertyName.ToLower()] = dt.Rows[0][0];
                }
            }
            return errors.Count == 0 ? ActionResponse<List<AppSyncSettings>>.CreateSuccessResponse(null, objs) : ActionResponse<List<AppSyncSettings>>.CreateErrorResponse("1", errors);
        }

        /// <summary>
        /// The secondary row keeps the source's tenant and app: both columns are set when the
        /// record has them.
        /// </summary>
        private Task<AppSyncSettings> DefaultDataManipulationAsync(SelectRequest secRequest, AppSyncSettings obj, long installedAppId, long tenantId)
        {
            if (obj.EntityObject != null)
            {
                if (obj.EntityObject.ContainsKey("tenantid")) obj.EntityObject["tenantid"] = tenantId;
                // An installedAppId of 0 leaves the record's own installedappid value unchanged.
                if (obj.EntityObject.ContainsKey("installedappid") && installedAppId != 0) obj.EntityObject["installedappid"] = installedAppId;
            }
            return Task.FromResult(obj);
        }
    }
}
