/*
 * Provisions and stores industries. Each industry is a record that pairs a name, a file path and a
 * comma-separated list of app keys with a tenant. Reads go through the inherited list and
 * single-row helpers, filtered on the industry id. A save creates or updates the entity and then
 * re-reads it through GetIndustryAsync to build its response. CreateIndustryTemplateDBAsync runs
 * the full provisioning chain in a fixed order: common tenant, industry record, database, schema
 * script, constraint drop, template procedure, app activation. It switches the caller's identity
 * to tenant 0 and then to the new tenant, and restores the original tenant id when it finishes.
 */
using System.Collections.Generic;
using Ellano.Platform.Data;
using Ellano.Platform.Common.Infos;
using System.Threading.Tasks;
using Ellano.Platform.Tenants.Localization;
using Ellano.Data.Expressions;
using System;
using Ellano.Platform.Common.Entities;
using System.Reflection;
using Ellano.Configurations;
using Ellano.Data;
using Ellano.Dependency;
using Ellano.Platform.Tenants.Managers;
using Resources = Ellano.Platform.Common.Resources;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Managers;
using Ellano.Platform.Reminders.Managers;
using Ellano.Security.Principal;
using System.IO;
using Industry = Ellano.Platform.Common.Infos.Industry;
using Tenant = Ellano.Platform.Common.Requests.Tenant;
using User = Ellano.Platform.Common.Requests.User;

namespace Ellano.Platform.Common.Managers
{
    /// <summary>
    /// Manager for industry records and for building a template tenant database for an industry; it
    /// uses the inherited _repository and helper methods, and resolves other managers on demand
    /// through DependencyConfig.
    /// </summary>
    internal class IndustryManager : BaseManager, IIndustryManager
    {
        public async Task<SelectResponse<List<Industry>>> GetIndustriesAsync(SelectRequest request)
        {
            // A request without an identity gets a null response rather than an error response, so
            // callers must check for null before reading Status.
            if (request.Identity is null)
                return (null);

            return (await GetListAsync<Industry>(request));
        }
        /// <summary>
        /// Updates the entity when obj.IndustryId names an existing row; otherwise it creates a new
        /// one. An id of 0, or an id that is not found, both lead to an insert.
        /// </summary>
        public async Task<ActionResponse<Industry>> SaveIndustryAsync(ActionRequest request, Ellano.Platform.Common.Requests.Industry obj)
        {
            // The transaction is committed or rolled back here only when this call started it
            // (StartedLocal); when an outer caller owns the transaction, this method leaves the
            // commit to that caller.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    if (request.Identity is null)
                        return (ActionResponse<Infos.Industry>.CreateErrorResponse(Resources.ErrorCodes.InvalidToken, AppMessages.InvalidToken));

                    // A single SelectRequest derived from the action request is used both for the
                    // lookup and for the re-read after saving.
                    SelectRequest srequest = SelectRequest.FromRequest(request);

                    IndustryEntity industryEntity = null;

                    IUserManager userManager = DependencyConfig.Resolve<IUserManager>();
                    if (obj.IndustryId != 0)
                        industryEntity = await _repository.GetAsync<IndustryEntity>(srequest, obj.IndustryId);

                    if (industryEntity == null)
                    {
                        industryEntity = new IndustryEntity() { __IsNewEntity = true };

                    }
                    else
                    {
                        industryEntity.__IsNewEntity = false;
                        // Setting __Id together with __IsNewEntity = false tells the repository to
                        // update the existing row instead of inserting one.
                        industryEntity.__Id = obj.IndustryId;
                    }

                    industryEntity.IndustryName = obj.IndustryName;
                    industryEntity.FilePath = obj.FilePath;
                    industryEntity.AppUniqueKeys = obj.AppUniqueKeys;
                    industryEntity.IsDefaultData = obj.IsDefaultData;
                    industryEntity.IndustryTenantId = obj.TenantId;

                    // All five fields are copied from obj, so a null or empty value in obj
                    // overwrites the stored value.
                    ActionResponse<IndustryEntity> _result = await _repository.SaveAsync<IndustryEntity>(request, industryEntity);
                    if (_result.Status == ResponseStatus.Success)
                    {
                        industryEntity = _result.Result as IndustryEntity;
                        // Re-reads the saved row through GetIndustryAsync so the response carries
                        // the stored Industry info and not the entity.
                        SelectResponse<Industry> industryinfo = await GetIndustryAsync(srequest, industryEntity.__Id);
                        if(requestTrans.StartedLocal)
                        await request.CommitTransactionAsync(false);
                        return (ActionResponse<Industry>.CreateSuccessResponse("Industry Saved Successfuly", industryinfo.Result));

                    }
                    if(requestTrans.StartedLocal)
                    await request.RollbackTransactionAsync();
                    return (ActionResponse<Industry>.CreateErrorResponse("417", "Industry Save Failed"));

                }
                catch (Exception esc)
                {
                    return (ActionResponse<Industry>.CreateErrorResponse(GetErrorCode(GetType().Name, MethodBase.GetCurrentMethod().Name, esc.Message.ToString()), esc.Message.ToString()));
                }
                finally
                {

                }
            }
        }
        /// <summary>
        /// Returns the single industry with this id. Errors are returned as an error response,
        /// never thrown.
        /// </summary>
        public async Task<SelectResponse<Industry>> GetIndustryAsync(SelectRequest request, long IndustryId)
        {
            try
            {
                var exp = Exp.Eq(Industry.Property.IndustryId.ToString(), IndustryId);

                // The id condition is ANDed onto any filter already on the request, and the
                // request is changed in place. A request reused across calls therefore carries
                // every earlier condition as well.
                request.Filter(request.Filter() == null ? exp : request.Filter() & exp);
                return (await GetSingleAsync<Industry>(request));
            }
            catch (Exception esc)
            {
                return SelectResponse<Industry>.CreateErrorResponse(GetErrorCode(GetType().Name, MethodBase.GetCurrentMethod().Name, esc.Message.ToString()), esc.Message.ToString());
            }
        }

        /// <summary>
        /// The steps run in order and each one depends on the one before. The tenant id and short
        /// code from step one name the database, the database must exist before the script runs,
        /// and the template procedure needs the dropped constraints. The first failing step returns
        /// an error; steps already completed are not undone.
        /// </summary>
        public async Task<ActionResponse> CreateIndustryTemplateDBAsync(ActionRequest request, RegisterTenantUser Obj)
        {
            AppIdentity identity = null;
            long tenantid = 0;
            try
            {
                identity = request.Identity;
                tenantid = identity.TenantId;
                // identity is the same object as request.Identity, so setting TenantId to 0 makes
                // every request built from it work against tenant 0 until the id is restored.
                identity.TenantId = 0;
                ActionRequest commonRequest = new ActionRequest() { Identity = identity };

                if (identity == null)
                    return ActionResponse.CreateErrorResponse(Ellano.Platform.Common.Resources.ErrorCodes.InvalidToken, AppMessages.InvalidToken);
                long ParentTenant = request.Identity.TenantId;
                ICommonManager commonManager = DependencyConfig.Resolve<ICommonManager>();
                IAppManager appManager = DependencyConfig.Resolve<IAppManager>();
                //SAVE TENANT
                Tenant tenantreq = new Tenant()
                {
                    EllanoId = Guid.NewGuid().ToString().Replace("-", ""),
                    RDbVersion = 1,
                    NsDbVersion = 1,
                    ADbVersion = 1,
                    TenantName = Obj.IndustryName,
                    StatusId = 1,
                    AssignedTenantId = 0
                };

                ActionResponse<Common.Infos.Tenant> tenantInfo = await commonManager.SaveCommonTenantAsync(commonRequest, tenantreq);
                if (tenantInfo.Status == ResponseStatus.Error)
                    return ActionResponse.CreateErrorResponse(tenantInfo.Code, "Common Tenant Update failed");

                // The short code and id assigned by the common tenant save are copied back so the
                // user request and the database name can use them.
                tenantreq.ShortCode = tenantInfo.Result.ShortCode;
                tenantreq.TenantId = tenantInfo.Result.TenantId;
                Ellano.Platform.Common.Requests.Industry industryRequest = new Ellano.Platform.Common.Requests.Industry()
                {
                    IndustryName = Obj.IndustryName,
                    AppUniqueKeys = Obj.AppUniqueKeys,
                    TenantId = tenantInfo.Result.TenantId,
                    FilePath = Obj.FilePath,
                    IsDefaultData = true
                };

                // Stores the industry against the new tenant and marks it as default data, reusing
                // the tenant-0 request.
                ActionResponse<Infos.Industry> industryInfo = await SaveIndustryAsync(commonRequest, industryRequest);
                if (industryInfo.Status == ResponseStatus.Error)
                    return ActionResponse.CreateErrorResponse(industryInfo.Code, "Common Industry Update failed");


                // These requests share the same identity object, so the tenant switch made further
                // down also applies to them.
                ActionRequest tenantArequest = new ActionRequest() { Identity = identity };
                SelectRequest tenantSrequest = SelectRequest.FromRequest(tenantArequest);
                // SAVE USER
                string userName = Guid.NewGuid().ToString().Replace("-", "");
                User userRequest = new User("", userName, Guid.NewGuid().ToString("N"), tenantreq.TenantId)
                {
                    FirstName = Obj.IndustryName,
                    LastName = Obj.IndustryName,
                    Email = Obj.Email,
                    TenantId = tenantreq.TenantId,
                    ShortCode = tenantreq.ShortCode,
                    TenantName = tenantreq.TenantName,
                };


                string _servpwd = ConfigurationRegistry.Configuration["TemplateSettings:Password"];
                string dbprefix = ConfigurationRegistry.Configuration["TemplateSettings:Prefix"];
                // The database name is the configured prefix, an underscore and the tenant short
                // code; for example, prefix "tpl" and short code "ab12" give "tpl_ab12".
                string dbname = dbprefix + "_" + tenantreq.ShortCode;

                // CREATE DB
                ActionResponse tempdbInfo = await commonManager.CreateNewDatabaseAsync(commonRequest, dbname, _servpwd);
                if (tempdbInfo.Status == ResponseStatus.Error)
                    return ActionResponse.CreateErrorResponse(tempdbInfo.Code, tempdbInfo.Message + " (Database not Created)");


                // CREATE DB SCHEMA FROM DB TEMPLATE
                string textFilePath = ConfigurationRegistry.Configuration["DBScriptPath:IndustryTemplate"];
                // The configured script path is appended directly to the working directory with no
                // separator added, so the setting must begin with one.
                string query = File.ReadAllText(Directory.GetCurrentDirectory() + textFilePath);
                var dbContext = DependencyConfig.Resolve<IDbContext>();
                // The template schema script runs as plain text against the connection selected by
                // the new tenant's id.
                string result = await dbContext.ExecuteScalarAsync<string>(new Ellano.Data.ConnectionInfo() { DatabaseId = tenantInfo.Result.TenantId.ToString() ?? "" }, query, Ellano.Data.Enums.InstructionType.Text);
                // From here on the shared identity points at the new tenant, so tenantSrequest and
                // tenantArequest act within it.
                request.Identity.TenantId = tenantreq.TenantId;
                ITenancyManager tenancyManager = DependencyConfig.Resolve<ITenancyManager>();
                var tenantDataRes = await tenancyManager.GetCurrentTenantAsync(tenantSrequest);
                var tenantData = tenantDataRes.Result;
                // If no current tenant is found, an empty short code is passed to the constraint
                // drop and to the template procedure.
                var oldShortCode = tenantData != null ? tenantData.ShortCode : "";
                ActionResponse<Common.Infos.Tenant> resultt = await commonManager.DropFkConstraintsAsync(request, userRequest, oldShortCode);
                if (resultt.Status == ResponseStatus.Error)
                    return ActionResponse.CreateErrorResponse(resultt.Code, "Drop constraints failed");
                long InstalledAppId = 0;


                IReminderManager _reminderManager = DependencyConfig.Resolve<IReminderManager>();
                Task<ActionResponse<Common.Infos.Tenant>> _procResult = commonManager.SaveTemplateDBAsync(tenantArequest, userRequest, oldShortCode);
                // Races the template procedure against a 300-second delay. If the delay finishes
                // first, an error is returned while the procedure task is left running.
                if (await Task.WhenAny(_procResult, Task.Delay(TimeSpan.FromSeconds(300))) != _procResult)
                    return ActionResponse.CreateErrorResponse(GetErrorCode(GetType().Name, MethodBase.GetCurrentMethod().Name, "Template procedure timed out"), "Template procedure timed out");
                ActionResponse<Common.Infos.Tenant> procInfo = await _procResult;
                if (procInfo.Status == ResponseStatus.Error)
                    return ActionResponse.CreateErrorResponse(procInfo.Code, "Template procedure failed");


                // Leading and trailing commas are stripped before splitting; for example,
                // ",crm,hr," becomes ["crm", "hr"]. An empty list splits to [""], which the next
                // check treats as no keys.
                string[] appUniqueKeys = Obj.AppUniqueKeys.TrimStart(',').TrimEnd(',').Split(',');

                if (appUniqueKeys[0].ToString() != "")
                {
                    for (int i = 0; i < appUniqueKeys.Length; i++)
                    {
                        SelectResponse<InstalledApp> installedAppId = await appManager.GetInstalledAppAsync(tenantSrequest, appUniqueKeys[i]);

                        // Each key that matches an app installed for the new tenant has that app
                        // set to Active; keys with no installed app are skipped.
                        if (installedAppId.Result != null)
                        {
                            ActionResponse _res = await appManager.UpdateAppStatusAsync(tenantArequest, installedAppId.Result.InstalledAppId, RowStatus.Active);
                        }
                    }
                }

                // Restores the caller's tenant id before returning success. The finally block
                // below does the same on every other exit path, including early error returns and
                // exceptions.
                identity.TenantId = tenantid;
                return (ActionResponse.CreateSuccessResponse("Tenant Created sucessfully", ""));
            }
            catch (Exception esc)
            {
                return ActionResponse.CreateErrorResponse(GetErrorCode(GetType().Name, MethodBase.GetCurrentMethod().Name, esc.Message.ToString()), esc.Message.ToString());
            }
            finally
            {
                if (identity != null)
                    identity.TenantId = tenantid;
            }
        }

    }
}
