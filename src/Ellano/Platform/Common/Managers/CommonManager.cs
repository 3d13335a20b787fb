/*
 * Registers a template tenant in three variants that share one pipeline. Each saves the common
 * user and tenant records, saves an industry, refreshes default settings, creates a database named
 * from a prefix and the new short code, runs a template script file on it, and then points the
 * request at the new tenant. The number of users then picks the path: a database with no users is
 * seeded by procedures, otherwise its constraints are dropped and a template procedure is rerun
 * with the old short code. App import comes last and is optional. The variants differ in the
 * placeholder tenant id they start from (0 or -2), which common-data method they call, whether an
 * anonymous user is made, which prefix wins, and how import failures are reported.
 */
using System;
using System.Threading.Tasks;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Tenants.Infos;
using Ellano.Platform.Tenants.Managers;
using Ellano.Configurations;
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Common.Infos;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager : BaseManager, ICommonManager
    {

        /// <summary>
        /// Runs with the request's tenant set to 0, creates the anonymous user, and stops at the
        /// first failure in app or notification-rule import.
        /// </summary>
        public async Task<ActionResponse> RegisterFirstTemplateTenantAsync(ActionRequest request, RegisterTenantUser tempObj)
        {
            try
            {               
                // A request without an identity is rejected before any state changes.
                if (request.Identity == null) return ActionResponse.CreateErrorResponse(Resources.ErrorCodes.InvalidToken, Tenants.Localization.AppMessages.InvalidToken);              

                // srequest is built before the tenant id changes, and both identities are set to 0
                // because the later user lookup goes through srequest, not request.
                SelectRequest srequest = SelectRequest.FromRequest(request);

                request.Identity.TenantId = 0;
                srequest.Identity.TenantId = 0;
                // Trace: the request is on tenant 0, so the common save records parent 0 for the
                // new tenant, and its restore step leaves request.Identity.TenantId at 0, not at
                // the caller's original tenant.
                ActionResponse<RegisteredTenantUser> commonDataInfo = await SaveCommonDBDataAsync(request, tempObj);

                // A success with no result also counts as failure, because every later step reads
                // commonData.
                if (commonDataInfo.Status == ResponseStatus.Error || commonDataInfo.Result == null) return ActionResponse.CreateErrorResponse(commonDataInfo.Code, "Common Data Save Failed");
                RegisteredTenantUser commonData = commonDataInfo.Result;

                var anonymousEllanoId = String.Empty;

                // This must follow the common save, since it needs the new tenant's id and short
                // code. The returned id is carried into the template inserts as AnonymousUserId.
                ActionResponse<string> anonymousUserRes = await SaveAnonymousUserAsync(request, commonData.TenantId, commonData.ShortCode);

                if (anonymousUserRes.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(anonymousUserRes.Code, anonymousUserRes.Message);

                anonymousEllanoId = anonymousUserRes.Result;

                // First and last name are joined with one space, so "First" and "Last" become
                // "First Last" for the contact name. Proc_TemplateDbInsertsAsync converts the
                // short code carried here to an int.
                Requests.User userRequest = new Requests.User(commonData.ContactNumber, commonData.UserName, commonData.Password, commonData.TenantId)
                {
                    
                    FirstName = commonData.FirstName + " " + commonData.LastName,
                    Email = commonData.Email,
                    ContactNumber = commonData.ContactNumber,
                    TenantId = commonData.TenantId,
                    ShortCode = commonData.ShortCode,
                    TenantName = commonData.TenantName,
                    UserName = commonData.UserName,
                    AnonymousUserId = anonymousEllanoId
                };

                var industryManager = DependencyConfig.Resolve<IIndustryManager>();

                var tenancyManager = DependencyConfig.Resolve<ITenancyManager>();

                // The industry is tied to the new tenant and carries the caller's IsDefaultData
                // flag.
                var industry = new Requests.Industry()
                {
                    IndustryName = tempObj.IndustryName,
                    TenantId = commonData.TenantId,
                    IsDefaultData = tempObj.IsDefaultData
                };

               
                var industryInfo = await industryManager.SaveIndustryAsync(request, industry);
                if (industryInfo.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(industryInfo.Code, "Industry Save Failed");


                // Default setting providers are refreshed while the request is still on tenant 0.
                // Nothing checks the outcome.
                await RefreshDefaultSettingProvidersAsync(request);

                // The new database's server password comes from TemplateSettings:Password.
                string _servpwd = ConfigurationRegistry.Configuration["TemplateSettings:Password"];
                var dbprefix = ConfigurationRegistry.Configuration["TemplateSettings:Prefix"];

                // In this variant a non-empty Prefix on the registration overrides
                // TemplateSettings:Prefix.
                if (!string.IsNullOrEmpty(tempObj.Prefix)) dbprefix = tempObj.Prefix;

                // Prefix tpl and short code 1042 give tpl_1042. A null prefix concatenates as
                // empty, giving _1042.
                var dbname = dbprefix + "_" + commonData.ShortCode;

                // A non-empty TemplateDbName replaces the derived name entirely.
                if (tempObj.TemplateDbName != "" && tempObj.TemplateDbName != null) dbname = tempObj.TemplateDbName;

                // If creation fails, a note is appended to the message and the method stops before
                // any script runs.
                ActionResponse tempdbInfo = await CreateNewDatabaseAsync(request, dbname, _servpwd);

                if (tempdbInfo.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(tempdbInfo.Code, $"{tempdbInfo.Message} (Database not Created)");

                var textFilePath = ConfigurationRegistry.Configuration["DBScriptPath:TemplateDB"];
                // The configured path is appended to the current directory string with no
                // separator added, so the setting must begin with one. A missing file throws and
                // ends in the outer catch.
                var query = System.IO.File.ReadAllText(System.Environment.CurrentDirectory + textFilePath);
                var _dbContext = DependencyConfig.Resolve<IDbContext>();

                ConnectionInfo cInfo = new ConnectionInfo();
                // The script runs on the connection whose database id is the new tenant id as
                // text, so tenant 57 uses "57".
                cInfo.DatabaseId = commonData.TenantId.ToString() ?? "";
                string result = await _dbContext.ExecuteScalarAsync<string>(cInfo, query);

                // From here the request targets the new tenant. The seeding procedures and
                // SaveDefaultDataAsync, which reads request.Identity.TenantId, therefore act on
                // it.
                request.Identity.TenantId = commonData.TenantId;
                tempObj.TenantId = commonData.TenantId;

               
                var identityManager = DependencyConfig.Resolve<IIdentityManager>();
                // An empty user list takes the seeding branch. Any users send the method to the
                // branch that drops constraints and reruns the template procedure.
                var cmnUserInfo = await identityManager.GetUsersAsync(srequest);


                if (cmnUserInfo.Result.Count == 0)
                {                   
                    // The template inserts run first and include proc_defaultdata for the tenant.
                    // SaveDefaultDataAsync then calls proc_defaultdata for the request's tenant.
                    ActionResponse templateData = await Proc_TemplateDbInsertsAsync(request, userRequest);

                    if (templateData.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(templateData.Code, "Tenant Data Save failed");


                    ActionResponse defaultData = await SaveDefaultDataAsync(request, tempObj);

                    if (defaultData.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(defaultData.Code, "Default Data Save failed");

                    var refreshProviders = false;

                    // A missing or unparsable setting leaves refreshProviders false, so providers
                    // are refreshed only when the value parses as true.
                    bool.TryParse(ConfigurationRegistry.Configuration["TemplateSettings:RefreshProviders"], out refreshProviders);

                    // Errors from the provider refresh are caught and discarded, so they never
                    // fail the registration.
                    try
                    {
                        if (refreshProviders)
                        {
                            await RefreshProvidersAsync(request, commonData.TenantId);
                        }
                    }
                    catch (Exception ex) { ex.ToString(); }
                }
                else
                {
                    
                    SelectResponse<Ellano.Platform.Tenants.Infos.Tenant> tenantDataRes = await tenancyManager.GetCurrentTenantAsync(srequest);
                    Ellano.Platform.Tenants.Infos.Tenant tenantData = tenantDataRes.Result;

                    // If no current tenant is found, an empty old short code goes to both steps
                    // below.
                    var oldShortCode = tenantData != null ? tenantData.ShortCode : "";

                    // Foreign-key constraints are dropped before the template procedure runs, and
                    // a failure in either stops the registration.
                    ActionResponse<Ellano.Platform.Common.Infos.Tenant> resultt = await DropFkConstraintsAsync(request, userRequest, oldShortCode);
                    if (resultt.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(resultt.Code, "Drop constraints failed");
                    var templateResult = await SaveTemplateDBAsync(request, userRequest, oldShortCode);
                    if (templateResult.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(templateResult.Code, "Template procedure failed");

                }

                try
                {
                    // Apps are imported from an export folder; with none given or set (ExportFilePath:XmlFilePath) there is nothing to import.
                    if (tempObj.IsImportApp && (!string.IsNullOrEmpty(tempObj.XmlFilePath) || !string.IsNullOrEmpty(ConfigurationRegistry.Configuration["ExportFilePath:XmlFilePath"])))
                    {
                        IAppManager _appManager = DependencyConfig.Resolve<IAppManager>();

                        // Notification rules are imported only after the app import succeeds, both
                        // from the same folder argument.
                        ActionResponse importResult = await ExecuteAppImportAsync(request, tempObj.XmlFilePath);
                        
                        if (importResult.Status == ResponseStatus.Error)
                        {   
                            return ActionResponse.CreateErrorResponse(importResult.Code, importResult.Message);
                        }

                        ActionResponse rulesImportResult = await ExecuteNotificationRulesImportAsync(request, tempObj.XmlFilePath);
                        
                        if (rulesImportResult.Status == ResponseStatus.Error)
                        {                              
                            return ActionResponse.CreateErrorResponse(rulesImportResult.Code, rulesImportResult.Message);
                        }
                    }                    
                }
                catch(Exception ex)
                {
                    // An import exception returns an error whose code is this fixed text and whose
                    // message is the exception's.
                    return ActionResponse.CreateErrorResponse("Error in Import Apps", ex.Message);
                }

                return ActionResponse.CreateSuccessResponse("Tenant Created sucessfully", "");
            }
            catch (Exception ex)
            {
                // This method opens no transaction of its own, so any error return, including this
                // one, leaves in place what earlier calls have already saved or created.
                return ActionResponse.CreateErrorResponse(GetErrorCode(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
        }

        /// <summary>
        /// Compared with RegisterFirstTemplateTenantAsync, this variant runs with tenant id -2 and
        /// saves common data through SaveCommonDBData_ApiAsync. It creates no anonymous user, lets
        /// the configured prefix win over the registration's, and ignores the outcome of app
        /// import.
        /// </summary>
        public async Task<ActionResponse> RegisterFirstTemplateTenant_ApiAsync(ActionRequest request, RegisterTenantUser tempObj)
        {
            try
            {                
                if (request.Identity == null) return ActionResponse.CreateErrorResponse(Resources.ErrorCodes.InvalidToken, Tenants.Localization.AppMessages.InvalidToken);
                
                SelectRequest srequest = SelectRequest.FromRequest(request);

                var ParentTenant = request.Identity.TenantId;

                // With -2 on the request, SaveCommonDBData_ApiAsync records -2 as the parent
                // tenant and restores -2 when it returns.
                request.Identity.TenantId = -2;
                srequest.Identity.TenantId = -2;

                ActionResponse<RegisteredTenantUser> commonDataInfo = await SaveCommonDBData_ApiAsync(request, tempObj);

                if (commonDataInfo.Status == ResponseStatus.Error || commonDataInfo.Result == null) return ActionResponse.CreateErrorResponse(commonDataInfo.Code, "Common Data Save Failed");
                RegisteredTenantUser commonData = commonDataInfo.Result;

               
                // No AnonymousUserId is set, because this path creates no anonymous user.
                Requests.User userRequest = new Requests.User(commonData.ContactNumber, commonData.UserName, commonData.Password, commonData.TenantId)
                {
                    
                    FirstName = commonData.FirstName + " " + commonData.LastName,
                    Email = commonData.Email,
                    ContactNumber = commonData.ContactNumber,
                    TenantId = commonData.TenantId,
                    ShortCode = commonData.ShortCode,
                    TenantName = commonData.TenantName,
                    UserName = commonData.UserName
                };

                var industryManager = DependencyConfig.Resolve<IIndustryManager>();

                var tenancyManager = DependencyConfig.Resolve<ITenancyManager>();

                var industry = new Requests.Industry()
                {
                    IndustryName = tempObj.IndustryName,
                    TenantId = commonData.TenantId,
                    IsDefaultData = tempObj.IsDefaultData
                };

               
                var industryInfo = await industryManager.SaveIndustryAsync(request, industry);
                if (industryInfo.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(industryInfo.Code, "Industry Save Failed");


                await RefreshDefaultSettingProvidersAsync(request);

                string _servpwd = ConfigurationRegistry.Configuration["TemplateSettings:Password"];
                var dbprefix = ConfigurationRegistry.Configuration["TemplateSettings:Prefix"];

                // The registration's Prefix is used only when TemplateSettings:Prefix is null or
                // empty. For example, an empty setting with Prefix abc and short code 1042 gives
                // abc_1042.
                if (string.IsNullOrEmpty(dbprefix)) dbprefix = tempObj.Prefix;

                var dbname = dbprefix + "_" + commonData.ShortCode;

                if (tempObj.TemplateDbName != "" && tempObj.TemplateDbName != null) dbname = tempObj.TemplateDbName;

                ActionResponse tempdbInfo = await CreateNewDatabaseAsync(request, dbname, _servpwd);

                if (tempdbInfo.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(tempdbInfo.Code, $"{tempdbInfo.Message} (Database not Created)");

                var textFilePath = ConfigurationRegistry.Configuration["DBScriptPath:TemplateDB"];
                var query = System.IO.File.ReadAllText(System.Environment.CurrentDirectory + textFilePath);
                var _dbContext = DependencyConfig.Resolve<IDbContext>();

                ConnectionInfo cInfo = new ConnectionInfo();
                cInfo.DatabaseId = commonData.TenantId.ToString() ?? "";
                string result = await _dbContext.ExecuteScalarAsync<string>(cInfo, query);              

                request.Identity.TenantId = commonData.TenantId;
                tempObj.TenantId = commonData.TenantId;

              
                var identityManager = DependencyConfig.Resolve<IIdentityManager>();
                var cmnUserInfo = await identityManager.GetUsersAsync(srequest);

                // The same no-users test chooses between seeding and rebuilding from the template.
                if (cmnUserInfo.Result.Count == 0)
                {                    
                    ActionResponse templateData = await Proc_TemplateDbInsertsAsync(request, userRequest);

                    if (templateData.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(templateData.Code, "Tenant Data Save failed");


                    ActionResponse defaultData = await SaveDefaultDataAsync(request, tempObj);

                    if (defaultData.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(defaultData.Code, "Default Data Save failed");

                    var refreshProviders = false;

                    bool.TryParse(ConfigurationRegistry.Configuration["TemplateSettings:RefreshProviders"], out refreshProviders);

                    try
                    {

                        if (refreshProviders)
                        {
                            await RefreshProvidersAsync(request, commonData.TenantId);
                        }
                    }
                    catch (Exception ex) { ex.ToString(); }
                }
                else
                {
                    
                    SelectResponse<Ellano.Platform.Tenants.Infos.Tenant> tenantDataRes = await tenancyManager.GetCurrentTenantAsync(srequest);
                    Ellano.Platform.Tenants.Infos.Tenant tenantData = tenantDataRes.Result;

                    var oldShortCode = tenantData != null ? tenantData.ShortCode : "";

                    ActionResponse<Ellano.Platform.Common.Infos.Tenant> resultt = await DropFkConstraintsAsync(request, userRequest, oldShortCode);
                    if (resultt.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(resultt.Code, "Drop constraints failed");
                    var templateResult = await SaveTemplateDBAsync(request, userRequest, oldShortCode);
                    if (templateResult.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(templateResult.Code, "Template procedure failed");
                }

                try
                {
                    // Only apps are imported, not notification rules. The result is never checked
                    // and exceptions are discarded, so the method reports success either way.
                    if (tempObj.IsImportApp)
                    {
                        ActionResponse importResult = await ExecuteAppImportAsync(request, tempObj.XmlFilePath);              
                    }
                        
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }

                return ActionResponse.CreateSuccessResponse("Tenant Created sucessfully", "");
            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse(GetErrorCode(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
        }

        /// <summary>
        /// Like the _Api variant, this runs with tenant id -2 and creates no anonymous user, but it
        /// saves common data through SaveCommonDBDataAsync. That method switches to tenant 0
        /// internally and restores -2 on return, so the new tenant's parent is -2.
        /// </summary>
        public async Task<ActionResponse> RegisterFirstTemplateTenant_TestAsync(ActionRequest request, RegisterTenantUser tempObj)
        {
            try
            {
                
                if (request.Identity == null) return ActionResponse.CreateErrorResponse(Resources.ErrorCodes.InvalidToken, Tenants.Localization.AppMessages.InvalidToken);
                
                SelectRequest srequest = SelectRequest.FromRequest(request);

                var ParentTenant = request.Identity.TenantId;

                request.Identity.TenantId = -2;
                srequest.Identity.TenantId = -2;

                ActionResponse<RegisteredTenantUser> commonDataInfo = await SaveCommonDBDataAsync(request, tempObj);

                if (commonDataInfo.Status == ResponseStatus.Error || commonDataInfo.Result == null) return ActionResponse.CreateErrorResponse(commonDataInfo.Code, "Common Data Save Failed");
                RegisteredTenantUser commonData = commonDataInfo.Result;

               
                Requests.User userRequest = new Requests.User(commonData.ContactNumber, commonData.UserName, commonData.Password, commonData.TenantId)
                {
                    
                    FirstName = commonData.FirstName + " " + commonData.LastName,
                    Email = commonData.Email,
                    ContactNumber = commonData.ContactNumber,
                    TenantId = commonData.TenantId,
                    ShortCode = commonData.ShortCode,
                    TenantName = commonData.TenantName,
                    UserName = commonData.UserName
                };

                var industryManager = DependencyConfig.Resolve<IIndustryManager>();

                var tenancyManager = DependencyConfig.Resolve<ITenancyManager>();

                var industry = new Requests.Industry()
                {
                    IndustryName = tempObj.IndustryName,
                    TenantId = commonData.TenantId,
                    IsDefaultData = tempObj.IsDefaultData
                };

               
                var industryInfo = await industryManager.SaveIndustryAsync(request, industry);
                if (industryInfo.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(industryInfo.Code, "Industry Save Failed");


                await RefreshDefaultSettingProvidersAsync(request);

                string _servpwd = ConfigurationRegistry.Configuration["TemplateSettings:Password"];
                var dbprefix = ConfigurationRegistry.Configuration["TemplateSettings:Prefix"];


                // Only TemplateSettings:Prefix is used here, so the registration's Prefix has no
                // effect on the database name.
                var dbname = dbprefix + "_" + commonData.ShortCode;

                if (tempObj.TemplateDbName != "" && tempObj.TemplateDbName != null) dbname = tempObj.TemplateDbName;

                ActionResponse tempdbInfo = await CreateNewDatabaseAsync(request, dbname, _servpwd);

                if (tempdbInfo.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(tempdbInfo.Code, $"{tempdbInfo.Message} (Database not Created)");

                var textFilePath = ConfigurationRegistry.Configuration["DBScriptPath:TemplateDB"];
                var query = System.IO.File.ReadAllText(System.Environment.CurrentDirectory + textFilePath);
                var _dbContext = DependencyConfig.Resolve<IDbContext>();

                ConnectionInfo cInfo = new ConnectionInfo();
                cInfo.DatabaseId = commonData.TenantId.ToString() ?? "";
                string result = await _dbContext.ExecuteScalarAsync<string>(cInfo, query);

                request.Identity.TenantId = commonData.TenantId;
                tempObj.TenantId = commonData.TenantId;

              
                var identityManager = DependencyConfig.Resolve<IIdentityManager>();
                var cmnUserInfo = await identityManager.GetUsersAsync(srequest);

                if (cmnUserInfo.Result.Count == 0)
                {                    
                    ActionResponse templateData = await Proc_TemplateDbInsertsAsync(request, userRequest);

                    if (templateData.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(templateData.Code, "Tenant Data Save failed");

                    

                    ActionResponse defaultData = await SaveDefaultDataAsync(request, tempObj);

                    if (defaultData.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(defaultData.Code, "Default Data Save failed");

                    var refreshProviders = false;

                    bool.TryParse(ConfigurationRegistry.Configuration["TemplateSettings:RefreshProviders"], out refreshProviders);

                    try
                    {

                        if (refreshProviders)
                        {
                            await RefreshProvidersAsync(request, commonData.TenantId);
                        }
                    }
                    catch (Exception ex) { ex.ToString(); }
                }
                else
                {
                    
                    SelectResponse<Ellano.Platform.Tenants.Infos.Tenant> tenantDataRes = await tenancyManager.GetCurrentTenantAsync(srequest);
                    Ellano.Platform.Tenants.Infos.Tenant tenantData = tenantDataRes.Result;

                    var oldShortCode = tenantData != null ? tenantData.ShortCode : "";

                    ActionResponse<Ellano.Platform.Common.Infos.Tenant> resultt = await DropFkConstraintsAsync(request, userRequest, oldShortCode);
                    if (resultt.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(resultt.Code, "Drop constraints failed");
                    var templateResult = await SaveTemplateDBAsync(request, userRequest, oldShortCode);
                    if (templateResult.Status == ResponseStatus.Error) return ActionResponse.CreateErrorResponse(templateResult.Code, "Template procedure failed");
                }

                try
                {
                    // Error results from app or rule import are returned. Exceptions thrown during
                    // import are discarded, and the method still reports success.
                    if (tempObj.IsImportApp)
                    {
                        ActionResponse importResult = await ExecuteAppImportAsync(request, tempObj.XmlFilePath);

                        if (importResult.Status == ResponseStatus.Error)
                        {   
                            return ActionResponse.CreateErrorResponse(importResult.Code, importResult.Message);
                        }

                        ActionResponse rulesImportResult = await ExecuteNotificationRulesImportAsync(request, tempObj.XmlFilePath);

                        if (rulesImportResult.Status == ResponseStatus.Error)
                        {                            
                            return ActionResponse.CreateErrorResponse(rulesImportResult.Code, rulesImportResult.Message);
                        }
                    }
                }
                catch (Exception ex)
                {
                    ex.ToString();
                }

                return ActionResponse.CreateSuccessResponse("Tenant Created sucessfully", "");
            }
            catch (Exception ex)
            {
                return ActionResponse.CreateErrorResponse(GetErrorCode(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
        }
    }
}
