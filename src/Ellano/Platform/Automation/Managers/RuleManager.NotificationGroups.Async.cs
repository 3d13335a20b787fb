/*
 * Reads single notification groups by id or by name, and saves a group, reading it back afterwards
 * so callers get the info view. Both lookups add one equality test to whatever filter the request
 * already carries, joined with AND. The save runs inside a request transaction and commits or
 * rolls back only when that transaction was started here, so a caller that already holds one keeps
 * control of it.
 */
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using NotificationGroup = Ellano.Platform.Automation.Infos.NotificationGroup;

namespace Ellano.Platform.Automation.Managers
{
    /// <summary>
    /// Notification group lookups and save the rule export/import reads and writes groups through
    /// (written from their callers in RuleManager.RuleExportImport/.NotificationRulesExport/.ImportedEventGroups and .Portability.Async).
    /// </summary>
    partial class RuleManager : BaseManager_Ext, IRuleManager
    {
        public async Task<SelectResponse<NotificationGroup>> GetNotificationGroupByIdAsync(SelectRequest sRequest, long notificationGroupId)
        {
            var filter = Exp.Eq(NotificationGroup.Property.NotificationgroupId.ToString(), notificationGroupId);
            // With no filter on the request the id test stands alone; otherwise it narrows the
            // request's filter.
            filter = sRequest.Filter() == null ? filter : sRequest.Filter() & filter;
            return await GetSingleAsync<NotificationGroup>(sRequest.Filter(filter));
        }

        public async Task<SelectResponse<NotificationGroup>> GetNotificationGroupByNameAsync(SelectRequest sRequest, string notificationGroupName)
        {
            var filter = Exp.Eq(NotificationGroup.Property.NotificationGroupName.ToString(), notificationGroupName);
            filter = sRequest.Filter() == null ? filter : sRequest.Filter() & filter;
            return await GetSingleAsync<NotificationGroup>(sRequest.Filter(filter));
        }

        public async Task<ActionResponse<NotificationGroup>> SaveNotificationGroupAsync(ActionRequest request, Requests.NotificationGroup obj)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync(nameof(SaveNotificationGroupAsync)))
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                Entities.NotificationGroupEntity entity;
                // An id of 0 means a new group; any other id loads the stored row, whose name and
                // index are then overwritten with the request's values.
                if (obj.NotificationGroupId == 0)
                {
                    entity = new Entities.NotificationGroupEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = await _repository.GetAsync<Entities.NotificationGroupEntity>(srequest, obj.NotificationGroupId);
                }
                entity.NotificationGroupName = obj.NotificationGroupName;
                entity.Index = obj.Index;
                var subres = await _repository.SaveAsync<Entities.NotificationGroupEntity>(request, entity);
                if (subres.Status == ResponseStatus.Error)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync(nameof(SaveNotificationGroupAsync));
                    // A failed save rolls back a transaction started here and returns code "417"
                    // with the repository's message.
                    return ActionResponse<NotificationGroup>.CreateErrorResponse("417", subres.Message);
                }
                // The group is read back by the id the save returns, so a new group's generated id
                // is picked up; this happens before the commit, inside the same transaction.
                var info = await GetNotificationGroupByIdAsync(srequest, subres.Result.__Id);
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync(nameof(SaveNotificationGroupAsync));
                return ActionResponse<NotificationGroup>.CreateSuccessResponse("NotificationGroup Saved Successfully", info.Result);
            }
        }
    }
}
