/*
 * Creates or updates one connected-tenant record inside a request transaction and reports the
 * outcome as an ActionResponse. SaveConnectedTenantAsync loads the existing entity when an id is
 * given, or else builds a new one. It then copies the input fields onto the entity and hands it to
 * the repository. Commit and rollback happen only when the transaction reports StartedLocal, and
 * the finally block always disposes it.
 */
using System;
using System.Threading.Tasks;

using Ellano;
using Ellano.Security.Principal;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Tenants;
using Ellano.Platform.Tenants.Localization;

using Ellano.Platform.Common.Entities;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Requests;

using _ErrorCodes = Ellano.Platform.Common.Resources.ErrorCodes;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager
    {
        #region Async Methods

        public async Task<ActionResponse<Infos.ConnectedTenant>> SaveConnectedTenantAsync(ActionRequest request, Requests.ConnectedTenant obj)
        {
            // Declared outside the outer try so the finally block can reach it; if
            // BeginTransactionAsync throws, it stays null, which is why Dispose is called
            // null-conditionally.
            RequestTransaction _localTransaction = null;

            try
            {
                _localTransaction = await request.BeginTransactionAsync();

                try
                {
                    // This early return skips both commit and rollback; the finally block still
                    // disposes the transaction.
                    if (request.Identity == null)
                    {
                        return ActionResponse<Infos.ConnectedTenant>.CreateErrorResponse(_ErrorCodes.InvalidToken, AppMessages.InvalidToken);
                    }
                    var _dbRequest = SelectRequest.FromRequest(request);
                    ConnectedTenantEntity _entity = null;

                    // An id of 0 means create, and a nonzero id with no matching row also falls
                    // through to creating a new entity rather than failing.
                    if (obj.ConnectedTenantId != 0)
                    {
                        _entity = await _repository.GetAsync<ConnectedTenantEntity>(_dbRequest, obj.ConnectedTenantId);
                    }

                    if (_entity == null)
                    {
                        _entity = new ConnectedTenantEntity();
                        _entity.__IsNewEntity = true;
                    }
                    else
                    {
                        _entity.__IsNewEntity = false;
                        _entity.__Id = obj.ConnectedTenantId;
                    }

                    _entity.ParentTenantId = obj.ParentTenantId;
                    _entity.ChildTenantId = obj.ChildTenantId;
                    _entity.statusid = obj.StatusId;
                    _entity.Lobs = obj.Lobs;
                    _entity.Portals = obj.Portals;
                    _entity.SupportEnabled = obj.SupportEnabled;
                    _entity.SupportName = obj.SupportName;

                    var response = await _repository.SaveAsync(request, _entity);

                    // Success is judged by the entity's __Id, not by the response: an update keeps
                    // the nonzero id set above, while a new entity passes only if __Id is nonzero
                    // after SaveAsync.
                    if (_entity.__Id != 0)
                    {
                        if (_localTransaction.StartedLocal)
                            await request.CommitTransactionAsync();

                        return ActionResponse<Infos.ConnectedTenant>.CreateSuccessResponse("Connected Tenant Saved Successfully");
                    }

                    if (_localTransaction.StartedLocal)
                        await request.RollbackTransactionAsync();

                    // The failure keeps the repository response's Code but replaces its message
                    // with a fixed text.
                    return ActionResponse<Infos.ConnectedTenant>.CreateErrorResponse(response.Code, "Connected Tenant Save Failed");
                }
                catch (Exception ex)
                {
                    // Any exception from the lookup, the save or the commit ends here and becomes
                    // an error response instead of reaching the caller.
                    if (_localTransaction.StartedLocal)
                        await request.RollbackTransactionAsync();

                    return ActionResponse<Infos.ConnectedTenant>
                        .CreateErrorResponse(GetErrorCode(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
                }
            }
            finally
            {
                _localTransaction?.Dispose();
                _localTransaction = null;
            }
        }

        #endregion
    }
}
