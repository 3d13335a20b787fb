/*
 * Creates or updates a support-user record for the caller's tenant inside a request transaction.
 * SaveSupportUsersAsync follows the same sequence as the connected-tenant save: load or create,
 * copy fields, save, then commit or roll back. Unlike that save, it takes the tenant id from the
 * request identity rather than from the input. Commit and rollback happen only when the
 * transaction reports StartedLocal, and disposal always happens in finally.
 */
using System;
using System.Threading.Tasks;

using Ellano;
using Ellano.Security.Principal;
using Ellano.Data;
using Ellano.Platform.Data;
using Ellano.Platform.Tenants;

using Ellano.Platform.Common.Entities;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Requests;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager
    {
        #region Async Methods

        public async Task<ActionResponse<Infos.SupportUser>> SaveSupportUsersAsync(ActionRequest arequest, Requests.SupportUser obj)
        {
            RequestTransaction _localTransaction = null;
            try
            {
                // This read sits outside the inner catch, so a null Identity throws to the caller
                // instead of becoming an error response.
                long _tenantId = arequest.Identity.TenantId;
                _localTransaction = await arequest.BeginTransactionAsync();
                try
                {
                    var _identity = arequest.Identity;
                    var _dbRequest = SelectRequest.FromRequest(arequest);
                    SupportUserEntity _entity = null;

                    // A zero id and an id with no matching row both produce a new entity.
                    if (obj.SupportUserId != 0)
                    {
                        _entity = await _repository.GetAsync<SupportUserEntity>(_dbRequest, obj.SupportUserId);
                    }

                    if (_entity == null)
                    {
                        _entity = new SupportUserEntity();
                        _entity.__IsNewEntity = true;
                    }
                    else
                    {
                        _entity.__IsNewEntity = false;
                        _entity.__Id = obj.SupportUserId;
                    }
                    _entity.UserId = obj.UserId;
                    _entity.EllanoId = obj.EllanoId;
                    _entity.StaticListUrl = obj.StaticListUrl;
                    _entity.StaticCreateUrl = obj.StaticCreateUrl;
                    // The tenant is always the caller's own, taken from the identity read before
                    // the transaction began, and not from obj.
                    _entity.tenantid = _tenantId;
                    var response = await _repository.SaveAsync(arequest, _entity);

                    // The same success test as the connected-tenant save applies here: a nonzero
                    // __Id after SaveAsync.
                    if (_entity.__Id != 0)
                    {
                        if (_localTransaction.StartedLocal)
                            await arequest.CommitTransactionAsync();

                        return ActionResponse<Infos.SupportUser>.CreateSuccessResponse("Support User Saved Successfully");
                    }
                    if (_localTransaction.StartedLocal)
                        await arequest.RollbackTransactionAsync();

                    return ActionResponse<Infos.SupportUser>.CreateErrorResponse(response.Code, "Support User Save Failed");
                }
                catch (Exception ex)
                {
                    // Rolls back only if this call started the transaction, then builds the error
                    // code from the class name, the method name and the exception message.
                    if (_localTransaction.StartedLocal)
                        await arequest.RollbackTransactionAsync();
                    return ActionResponse<Infos.SupportUser>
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
