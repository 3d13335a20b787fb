/*
 * Creates a tenant database by having a stored procedure copy a template database, within the
 * request's transaction. The method checks that the caller has an identity and names the new
 * database from a configured prefix and the tenant's short code. It passes that name, the trimmed
 * template name and a configured server password to the procedure, clears the Npgsql connection
 * pools, and then runs the procedure. It commits or rolls back only when this call started the
 * transaction, and it turns exceptions into an error response.
 */
using Ellano.Configurations;
using Ellano.Data;
using Ellano.Platform.Data;
using System;
using System.Data.Common;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Platform.Tenants.Localization;
using Ellano.Platform.Common.Resources;
using System.Reflection;
using Ellano.Security.Principal;
using Tenant = Ellano.Platform.Common.Infos.Tenant;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Tenants.Entities;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Tenants.Requests;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Tenants.Providers;
using Ellano.Platform.Comments.Managers;
using Ellano.Platform.Managers;
using JsonElement = System.Text.Json.JsonElement;
using Ellano.Data.Sql;
using Ellano.Core;
using System.Dynamic;
using System.Collections.Generic;
using Ellano.Platform.Reminders.Managers;
using Ellano.Platform.Comments.Requests;
using Ellano.Platform.Reminders.Requests;
using Ellano.Platform.Reminders.Infos;
using System.Diagnostics.Contracts;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Apps.Managers;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager
    {
        public async Task<ActionResponse<Tenant>> CreateNewDatabaseForTenantAsync(ActionRequest request, Requests.Tenant obj)
        {
            // The transaction handle is disposed when the method exits, which includes the early
            // return for a missing identity that neither commits nor rolls back.
            using var trans = await request.BeginTransactionAsync();
            try
            {
                if(request.Identity is null)
                    return ActionResponse<Tenant>.CreateErrorResponse(
                        ErrorCodes.InvalidToken,
                        AppMessages.InvalidToken
                        );
                var serverpassword = ConfigurationRegistry.Configuration["TemplateSettings:Password"];
                var dbPrefix = ConfigurationRegistry.Configuration["TemplateSettings:Prefix"];
                // For example, prefix "tn" and short code "acme" give "tn_acme"; a missing prefix
                // interpolates as empty and gives "_acme".
                var newdbname = $"{dbPrefix}_{obj.ShortCode}";
                List<Parameter> parameters = new();
                var procedurename = "Proc_CreateTenantNewDatabase";
                parameters.Add(new Parameter("newdbname", newdbname));
                // A null TemplateDbName throws here, and the catch block below returns that as an
                // error response.
                parameters.Add(new Parameter("templatedbname", obj.TemplateDbName.Trim()));
                parameters.Add(new Parameter("serverpassword", serverpassword));

                // Idle pooled connections to the template would keep it "accessed by other users"
                // and the copy would fail.
                Npgsql.NpgsqlConnection.ClearAllPools();
                // Only an exception marks failure here, because the returned response is not read
                // before committing.
                var response = await _repository.ExecuteProcedureAsync(request, procedurename, parameters);
                if (trans.StartedLocal)
                     await request.CommitTransactionAsync();
                // The success response carries no Tenant, so callers receive only the message.
                return ActionResponse<Tenant>.CreateSuccessResponse("DataBase Created", null);
            }
            catch (Exception ex)
            {
                if (trans.StartedLocal)
                    await request.RollbackTransactionAsync();
                // The error code is built from the class name, the method name and the exception
                // message, and the message is also returned as text.
                return ActionResponse<Tenant>.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
        }
    }
}
