/*
 * Writes a user's tenant and contact details to the database through the stored procedure
 * proc_updateuserdata, inside a request transaction. UpdateTenantDataAsync rejects a request that
 * has no identity, builds the parameter list from the input User and runs the procedure. It
 * commits when the transaction reports StartedLocal. Any exception rolls back under the same
 * condition and becomes an error response, and the transaction is always disposed in finally.
 */
using System;
using System.Collections.Generic;
using System.Text.Json;
using System.Threading.Tasks;

using Ellano;
using Ellano.Data;
using Ellano.Security.Principal;
using Ellano.Core;
using Ellano.Platform.Data;
using Ellano.Platform.Tenants;
using Ellano.Platform.Tenants.Localization;

using Ellano.Platform.Common;
using Ellano.Platform.Common.Entities;
using Ellano.Platform.Common.Requests;

using _ErrorCodes = Ellano.Platform.Common.Resources.ErrorCodes;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager
    {
        #region Async Methods

        public async Task<ActionResponse<Ellano.Platform.Common.Infos.Tenant>> UpdateTenantDataAsync(ActionRequest request, Ellano.Platform.Common.Requests.User obj)
        {
            RequestTransaction _localTransaction = null;

            try
            {
                _localTransaction = await request.BeginTransactionAsync();

                try
                {
                    // As in the connected-tenant save, this return disposes the transaction
                    // without committing or rolling back.
                    if (request.Identity == null)
                    {
                        return ActionResponse<Ellano.Platform.Common.Infos.Tenant>.CreateErrorResponse(_ErrorCodes.InvalidToken, AppMessages.InvalidToken);
                    }

                    List<Ellano.Data.Parameter> _parameters = new List<Ellano.Data.Parameter>();

                    // Each parameter name must match one declared by this procedure; several come
                    // from fields with other names: UserName goes to p_ellanoid, ContactNumber to
                    // p_phone and FirstName to p_contactname.
                    string _procedureName = "proc_updateuserdata";
                    _parameters.Add(new Ellano.Data.Parameter("p_tenantid", obj.TenantId));
                    _parameters.Add(new Ellano.Data.Parameter("p_tenantname", obj.TenantName));
                    _parameters.Add(new Ellano.Data.Parameter("p_ellanoid", obj.UserName));
                    _parameters.Add(new Ellano.Data.Parameter("p_phone", obj.ContactNumber));
                    _parameters.Add(new Ellano.Data.Parameter("p_email", obj.Email));
                    _parameters.Add(new Ellano.Data.Parameter("p_contactname", obj.FirstName));
                    _parameters.Add(new Ellano.Data.Parameter("p_shortcode", obj.ShortCode));
                    _parameters.Add(new Ellano.Data.Parameter("p_anonymoususerid", obj.AnonymousUserId));
                    // The success response below depends only on this call finishing without an
                    // exception.
                    var response = await _repository.ExecuteProcedureAsync(request, _procedureName, _parameters);

                    if (_localTransaction.StartedLocal)
                        await request.CommitTransactionAsync();

                    return ActionResponse<Ellano.Platform.Common.Infos.Tenant>.CreateSuccessResponse("User Data Updated Successfully");
                }
                catch (Exception ex)
                {
                    // Undoes the procedure's work only when this call began the transaction;
                    // otherwise the transaction is left open for whoever began it.
                    if (_localTransaction.StartedLocal)
                        await request.RollbackTransactionAsync();

                    return ActionResponse<Ellano.Platform.Common.Infos.Tenant>
                        .CreateErrorResponse(GetErrorCode(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
                }
            }
            finally
            {
                // Runs on every path, including the early identity return, so the transaction
                // object is released exactly once.
                _localTransaction?.Dispose();
                _localTransaction = null;
            }
        }

        #endregion
    }
}
