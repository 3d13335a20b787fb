/*
 * Imports dashboards, refreshes the platform's registries, and rewrites a template database for a
 * new tenant code. The dashboard import reads a fixed file under the working directory and returns
 * an error response when the file is missing or the portlet manager reports an error.
 * RefreshProvidersAsync awaits a series of manager refreshes one after another and reports failure
 * only when one of them throws. SaveTemplateDBAsync runs a fixed sequence of stored procedures
 * through the class's _repository inside one transaction: it drops foreign keys, updates columns
 * with the new short code, re-adds the keys and reseeds identities. DropFkConstraintsAsync runs
 * only the drop step, inside its own request and transaction.
 */
using Ellano.Platform.Data;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Dependency;
using Ellano.Core.Helpers;
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.IO;
using Ellano.Platform.Tenants.Managers;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Files.Managers;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Templates.Managers;
using Ellano.Platform.Apps.Managers;
using Ellano.Security.Principal;
using Ellano.Data;
using Ellano.Configurations;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Tenants.Infos;
using Ellano.Platform.Common.Entities;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Common.Infos;
using Tenant = Ellano.Platform.Common.Infos.Tenant;
using User = Ellano.Platform.Common.Requests.User;

namespace Ellano.Platform.Common.Managers
{
    partial class CommonManager
    {
        /// <summary>
        /// Import Dashboard
        /// </summary>
        [ActionMethod(ApiName = "Execute Import DashBoard", PackageName = "ellano", ModuleName = "common", AppName = "platform", UniqueName = "ellano_platform_common_executedashboardimport", MethodName = "executedashboardimport", Description = "To import all dashboards")]
        public async Task<ActionResponse> ExecuteImportDashBoardAsync(ActionRequest request)
        {
            // Both services are resolved before the file check, so a resolution failure throws to
            // the caller, because this method has no try/catch.
            var portletManager = DependencyConfig.Resolve<IPortletManager>();
            var _fileHelper = DependencyConfig.Resolve<Core.Helpers.IFileHelper>();

            // The path is always the working directory plus the configured DashBoardFilePath,
            // whatever path the app import was given.
            var xmlPath = Directory.GetCurrentDirectory() + ConfigurationRegistry.Configuration["ExportFilePath:DashBoardFilePath"];
            var iSFileExists = await _fileHelper.IsFileExistsAsync(xmlPath);
            if (iSFileExists)
            {
                var fileInfo = await _fileHelper.GetFileInfoAsync(xmlPath);
                ActionResponse<List<string>> response = await portletManager.ImportDashboardAsync(request, fileInfo);
                // A failure reported by the portlet manager is returned with its message; on
                // success the portlet manager's own message is not passed on.
                if (response.Status == ResponseStatus.Error)
                {
                    return ActionResponse.CreateErrorResponse("404", response.Message);
                }
            }
            else
            {
                return ActionResponse.CreateErrorResponse("404", "Dashboard xml file doesn't exists in specified path ");
            }
            return ActionResponse.CreateSuccessResponse("200", "Dashboards imported successfully");
        }

        #region methods
        /// <summary>
        /// TenantId is used only for the doc type refresh; every other refresh works from the
        /// request alone.
        /// </summary>
        public async Task<ActionResponse> RefreshProvidersAsync(ActionRequest request, long TenantId)
        {
            // This call sits before the try, so an exception from it reaches the caller directly,
            // and its result is not used.
            var doctyperefresh = await Proc_DocTypeRefreshAsync(request, TenantId);
            try
            {                
                var dataApiManager = DependencyConfig.Resolve<IDataApiManager>();
                // Each refresh result is stored but not checked, so the method reports success
                // unless a step throws.
                var refreshDataApis = await dataApiManager.RefreshDataApisAsync(request);

                var formManager = DependencyConfig.Resolve<IFormManager>();
                var refreshactionProviders = await formManager.RefreshActionProvidersAsync(request);

                // Controls and forms are refreshed through the same form manager, one after the
                // other, after the action providers.
                var refreshControls = await formManager.RefreshControlsAsync(request);
                var refreshForms = await formManager.RefreshFormsAsync(request); ;


                var widgetManager = DependencyConfig.Resolve<ILayoutManager>();
                var refreshWidgetLayouts = await widgetManager.RefreshLayoutsAsync(request);

                var fileManager = DependencyConfig.Resolve<IFileManager>();
                var fileProviders = await fileManager.RefreshFileProvidersAsync(request);
                // A default file provider is assigned only when the provider refresh returned
                // Success.
                if (fileProviders.Status == ResponseStatus.Success) await fileManager.AssignDefaultFileProviderAsync(request);                

            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse("Error", "Error while refresh providers - " + ex.Message);
            }
            return ActionResponse.CreateSuccessResponse("Refresh successful");
        }

        #endregion


        /// <summary>
        /// Rewrites the template database's tenant data for the new ShortCode in one transaction;
        /// any exception rolls back all the procedures.
        /// </summary>
        public async Task<ActionResponse<Tenant>> SaveTemplateDBAsync(ActionRequest request, User obj,string OldDbCode)
        {
            // StartedLocal is true only when this call opened the transaction, so an outer owner
            // still controls commit and rollback.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    var identity = request.Identity;
                    if (identity is null)
                    {
                        return ActionResponse<Tenant>.CreateErrorResponse(ErrorCodes.InvalidToken, Tenants.Localization.AppMessages.InvalidToken);
                    }

                    SelectRequest sRequest = SelectRequest.FromRequest(request);
                    // The foreign keys are dropped before the column updates and re-added after
                    // them, so the updates run without the constraints in place.
                    var procedure = "Drop_FkConstraints";
                    var @params = new List<Parameter>();
                    @params.Add(new Parameter("defaultparam", ""));
                    var result = await _repository.ExecuteProcedureAsync(request, procedure, @params);

                    #region Update New DB and TenantCode
                    @params = new List<Parameter>();
                    @params.Add(new Parameter("TenantId", obj.TenantId));
                    // A ShortCode that cannot convert to a 64-bit integer throws here, which leads
                    // to the catch block and a rollback.
                    @params.Add(new Parameter("ShortCode", Convert.ToInt64(obj.ShortCode)));
                    procedure = "proc_update_DefaultColumns";
                    result = await _repository.ExecuteProcedureAsync(request, procedure, @params);
                    #endregion

                    #region Update ShortCode in All Columns
                    @params = new List<Parameter>();
                    @params.Add(new Parameter("OldDbCode", OldDbCode));
                    // The old and new codes are passed as strings so the procedure can replace one
                    // with the other in the bigint columns.
                    @params.Add(new Parameter("NewDbCode", obj.ShortCode.ToString()));
                    procedure = "proc_changedbcode_bigintColumns";
                    result = await _repository.ExecuteProcedureAsync(request, procedure, @params);
                    #endregion

                    procedure = "Add_FkConstraints";
                    @params = new List<Parameter>();
                    @params.Add(new Parameter("defaultparam", ""));
                    result = await _repository.ExecuteProcedureAsync(request, procedure, @params);
                    // Both identity reseed procedures run without parameters after the constraints
                    // are back.
                    procedure = "Proc_SeedIdentity";
                    result = await _repository.ExecuteProcedureAsync(request, procedure);

                    procedure = "Proc_SeedIdentity_New";
                    result = await _repository.ExecuteProcedureAsync(request, procedure);

                    // Procedure results are not inspected, so only an exception stops the commit.
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    return ActionResponse<Tenant>.CreateSuccessResponse("Template DB Data Updated Successfully");

                }
                catch (Exception ex)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    // The error code is built from the type name, the current method's name and
                    // the exception message.
                    return ActionResponse<Tenant>.CreateErrorResponse(GetErrorCode(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
                }
            }
        }


        /// <summary>
        /// Runs only the foreign key drop, in a transaction that belongs to a fresh request; obj
        /// and OldDbCode are not used.
        /// </summary>
        public async Task<ActionResponse<Tenant>> DropFkConstraintsAsync(ActionRequest request, User obj, string OldDbCode)
        {
            // The new request copies only Identity, so its transaction is separate from any
            // transaction open on the incoming request.
            ActionRequest actionRequest = new ActionRequest { Identity = request.Identity };
            using (var requestTrans = await actionRequest.BeginTransactionAsync())
            {
                try
                {
                    var identity = actionRequest.Identity;
                    if (identity is null)
                    {
                        return ActionResponse<Tenant>.CreateErrorResponse(ErrorCodes.InvalidToken, Tenants.Localization.AppMessages.InvalidToken);
                    }
                    string procedure = "Drop_FkConstraints";
                    var @params = new List<Parameter>();
                    @params.Add(new Parameter("defaultparam", ""));
                    var result = await _repository.ExecuteProcedureAsync(actionRequest, procedure, @params);
                }
                catch (Exception ex)
                {
                    if (requestTrans.StartedLocal) await actionRequest.RollbackTransactionAsync();
                    return ActionResponse<Tenant>.CreateErrorResponse(GetErrorCode(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());

                }
                // This point is reached only when the drop did not throw, so success is reported
                // only after the drop worked.
                if (requestTrans.StartedLocal) await actionRequest.CommitTransactionAsync();
                // The returned message is fixed and does not depend on the procedure's result.
                return ActionResponse<Tenant>.CreateSuccessResponse("DataBase Created");
            }
        }
    }
}
