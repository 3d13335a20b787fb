/*
 * Adds to CommonManager the save actions for setting types and per-domain settings, autocomplete
 * lookups over domains and setting types, and two flows that set up a new tenant. Each save runs
 * inside a request transaction. It looks for an existing row (by name for a setting type, by
 * domain and setting-type Index for a domain setting) to choose between insert and update, then
 * saves through _repository. The lookups add a search term and an active-status condition to the
 * request's current filter and turn the rows into text/value options. Both tenant flows save
 * common data and an anonymous user, switch request.Identity.TenantId to the new tenant partway
 * through, and do their remaining calls on its behalf.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Managers;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Configurations;
using Ellano.Platform.Tenants.Localization;

namespace Ellano.Platform.Common.Managers
{
    internal partial class CommonManager : BaseManager, ICommonManager
    {
        #region Post

        /// <summary>
        /// Inserts or updates a setting type after checking that no other setting type uses the
        /// same Index. An id of 0 means "match by name", so saving a new type whose name already
        /// exists updates that row rather than adding a second one. Returns error 417 on an Index
        /// clash, a missing name or a failed save.
        /// </summary>
        [ActionMethod(ApiName = "savesettingtype", PackageName = "ellano", ModuleName = "common", AppName = "platform", MethodName = "savesettingtype", Description = "To Save Setting Type")]
        public async Task<ActionResponse> SaveSettingTypeAsync(ActionRequest request, Requests.SettingType data)
        {
            try
            {
                request.IsCommonRequest = true;
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                // Commit and rollback inside this block only happen when requestTrans.StartedLocal
                // is set, so a transaction begun by a caller is left for that caller to finish.
                using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
                {
                    Entities.SettingTypeEntity entity = new Entities.SettingTypeEntity();
                    // All setting types visible to the request are read here only to check the
                    // Index clash below.
                    SelectResponse<List<Common.Infos.SettingType>> indexInfo = await GetSettingTypesAsync(sRequest);
                    // The save is rejected if any other setting type already has the same
                    // Index. For example, with stored indexes 1 and 2, saving Index 2 for the
                    // type with Index 1 returns error 417; the type saved keeps its own Index.
                    if (indexInfo.Result.Count > 0)
                    {
                        // The name clause only matters for a save with id 0. A row with the same
                        // name is not counted as a clash, because the code below turns that save
                        // into an update of that row. Example: stored {id 5, name A, Index 3};
                        // saving {id 0, name A, Index 3} passes the check and then updates id 5.
                        int index = indexInfo.Result.FindIndex(x => x.Index == data.Index && x.SettingTypeId != data.SettingTypeId && (data.SettingTypeId != 0 || x.SettingTypeName != data.SettingTypeName));
                        if (index != -1)
                        {
                            return ActionResponse.CreateErrorResponse("417", "Index Already Exist.");
                        }
                    }
                    // With no id, the name is required and decides whether this is an insert or an
                    // update.
                    if(data.SettingTypeId == 0)
                    {
                        if(!string.IsNullOrEmpty(data.SettingTypeName))
                        {
                            SelectResponse<Common.Infos.SettingType> info = await GetSettingTypeByNameAsync(sRequest, data.SettingTypeName);
                            if (info.Result is not null)
                            {
                                // Reusing the id of the row with the same name makes the
                                // repository update that row instead of inserting a duplicate.
                                entity.__Id = info.Result.SettingTypeId;
                                entity.__IsNewEntity = false;
                            }
                            else
                            {
                                // A fresh entity flagged as new, so the repository inserts it.
                                entity = new Entities.SettingTypeEntity() { __IsNewEntity = true };
                            }
                        }
                        else
                        {
                            return ActionResponse.CreateErrorResponse("417", "Please Enter Setting Type Name");
                        }
                        
                    }
                    else
                    {
                        // A non-zero id is always saved as an update of that id; it is not looked
                        // up first.
                        entity.__Id = data.SettingTypeId;
                        entity.__IsNewEntity = false;
                    }
                    // Name and Index are copied for every path, so an update overwrites both
                    // fields.
                    entity.SettingTypeName = data.SettingTypeName;
                    entity.Index = data.Index;
                    ActionResponse<Entities.SettingTypeEntity> settingTypeinfo = await _repository.SaveAsync(request, entity);
                    if (settingTypeinfo.Status == ResponseStatus.Failed)
                    {
                        // The failure text replaces the repository's own message in the response.
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse.CreateErrorResponse("417", "Setting Type Saving Failed ");
                    }
                    entity = settingTypeinfo.Result;
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                }
            }
            catch (Exception ex)
            {
                // Any exception, including one from the lookups, ends here. The exception message
                // goes back with the failure text in the code slot.
                await request.RollbackTransactionAsync();
                return ActionResponse.CreateErrorResponse("Setting Type Saving Failed :", ex.Message);
            }
            return ActionResponse.CreateSuccessResponse("Setting Type Saved Sucessfully");
        }

        /// <summary>
        /// Inserts or updates the value of one setting type for one domain. The setting type is
        /// loaded by data.SettingTypeId, and its Index, not its id, identifies the setting. With
        /// DomainSettingId 0, an existing row for DomainId plus that Index is updated; otherwise a
        /// new row is inserted.
        /// </summary>
        [ActionMethod(ApiName = "savedomainsettings", PackageName = "ellano", ModuleName = "common", AppName = "platform", MethodName = "savedomainsettings", Description = "To Save Domain Setting")]
        public async Task<ActionResponse> SaveDomainSettingsAsync(ActionRequest request, DomainSettings data)
        {
            try
            {
                request.IsCommonRequest = true;
                SelectRequest srequest = SelectRequest.FromRequest(request);
                using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
                {
                    Entities.DomainSettingsEntity entity = new Entities.DomainSettingsEntity();
                    // If no setting type matches, reading index.Result.Index below throws, and the
                    // catch block returns the failure response.
                    SelectResponse<Common.Infos.SettingType> index = await GetSettingTypeAsync(srequest, data.SettingTypeId);
                    if (data.DomainSettingId == 0)
                    {
                        // The lookup key is the domain plus the setting type's Index, so one
                        // domain holds at most one row per Index through this path.
                        SelectResponse<Domainsettings> info = await GetDomainSettingAsync(srequest, data.DomainId,index.Result.Index);
                        if (info.Result is not null)
                        {
                            entity.__Id = info.Result.DomainSettingId;
                            entity.__IsNewEntity = false;
                        }
                        else
                        {
                            entity = new Entities.DomainSettingsEntity() { __IsNewEntity = true };
                        }
                    }
                    else
                    {
                        // A non-zero DomainSettingId is saved as an update without checking that
                        // the row exists.
                        entity.__Id = data.DomainSettingId;
                        entity.__IsNewEntity = false;
                    }
                    entity.DomainId = data.DomainId;
                    // The entity's SettingTypeId receives the Index, the same key the id-0 lookup
                    // above uses.
                    entity.SettingTypeId = index.Result.Index;
                    entity.SettingValue = data.SettingValue;
                    entity.SettingValue1 = data.SettingValue1;
                    entity.SettingValue2 = data.SettingValue2;
                    ActionResponse<Entities.DomainSettingsEntity> settingTypeinfo = await _repository.SaveAsync(request, entity);
                    // This return happens inside the using block without a commit, so the
                    // transaction is only disposed.
                    if (settingTypeinfo.Status == ResponseStatus.Failed)
                    {
                        return ActionResponse.CreateErrorResponse("417", "Domain Settings Saving Failed.");
                    }
                    entity = settingTypeinfo.Result;
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                }
            }
            catch (Exception ex)
            {
                await request.RollbackTransactionAsync();
                return ActionResponse.CreateErrorResponse("Domain Settings Saving Failed :", ex.Message);
            }
            return ActionResponse.CreateSuccessResponse("Domain Settings Saved Sucessfully");
        }

        #endregion

        #region Get

        /// <summary>
        /// Returns active domains whose DomainUrl matches term, as options with the URL as text and
        /// DomainId as value. An empty term, or the literal string "undefined", skips the URL
        /// match. With no rows, the list holds one "No Data found" option with an empty value, so
        /// TotalRecords is 1 rather than 0.
        /// </summary>
        [SelectMethod(ApiName = "Get Active Domains", AppName = "platform", Description = "To Get Active Domains", UniqueName = "ellano_platform_common_domains_autocomplete", MethodName = "domainsautocomplete", ModuleName = "common", PackageName = "ellano", ParamName1 = "term", ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> DomainsAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
        {
            srequest.IsCommonRequest = true;
            // exp starts from the filter the request already carries, so the conditions below are
            // ANDed onto it instead of replacing it.
            Exp exp = srequest.Filter();
            if (!string.IsNullOrEmpty(term) && term != "undefined")
            {
                exp = srequest.Filter();
                exp &= Exp.Like(Domains.Property.DomainUrl.ToString(), term);
                srequest.Filter(exp);
            }
            // The StatusId 1 condition is added whether or not a term was given.
            exp &= Exp.Eq(Domains.Property.StatusId.ToString(), 1);
            srequest.Filter(exp);
            SelectResponse<List<Domains>> data = await GetDomainsAsync(srequest);

            List<Option> options = new List<Option>();
            // Every returned row becomes an option; no paging or trimming is applied here.
            if (data.Result.Count > 0)
                options = data.Result.Select(obj => new Option(obj.DomainUrl, obj.DomainId.ToString())).ToList();
            else
                options.Add(new Option("No Data found", ""));
            // TotalRecords counts options, so it includes the placeholder when nothing matched.
            return new SelectResponse<List<Option>>() { Result = options, TotalRecords = options.Count };
        }

        /// <summary>
        /// Works like DomainsAutoCompleteAsync, but over setting types. It matches the term against
        /// SettingTypeName and returns the name as text and SettingTypeId as value, limited to
        /// StatusId 1.
        /// </summary>
        [SelectMethod(ApiName = "Get Active SettingType", AppName = "platform", Description = "To Get Active SettingType", UniqueName = "ellano_platform_common_setting_type_autocomplete", MethodName = "settingtypeautocomplete", ModuleName = "common", PackageName = "ellano", ParamName1 = "term", ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> SettingTypeAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
        {
            srequest.IsCommonRequest = true;
            Exp exp = srequest.Filter();
            // The literal "undefined" is treated the same as no term.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
            {
                exp = srequest.Filter();
                exp &= Exp.Like(Common.Infos.SettingType.Property.SettingTypeName.ToString(), term);
                srequest.Filter(exp);
            }
            exp &= Exp.Eq(Common.Infos.SettingType.Property.StatusId.ToString(), 1);
            srequest.Filter(exp);
            SelectResponse<List<Common.Infos.SettingType>> data = await GetSettingTypesAsync(srequest);

            List<Option> options = new List<Option>();
            if (data.Result.Count > 0)
                options = data.Result.Select(obj => new Option(obj.SettingTypeName, obj.SettingTypeId.ToString())).ToList();
            else
                options.Add(new Option("No Data found", ""));
            // An empty result still yields one placeholder option with an empty value.
            return new SelectResponse<List<Option>>() { Result = options, TotalRecords = options.Count };
        }

        #endregion

        #region Allocation

        /// <summary>
        /// Registers a tenant in order: common data, anonymous user, a new database copied from the
        /// industry template tenant's database, template data, tenant details, optional default
        /// data and an optional provider refresh. Each failing step returns an error at once,
        /// leaving the earlier steps in place.
        /// </summary>
        public async Task<ActionResponse> RegisterEmptyTenantAsync(ActionRequest request, RegisterTenantUser userObj)
        {
            try
            {
                // Without an identity nothing is saved; the identity is needed because its
                // TenantId is switched below.
                if (request.Identity == null) return ActionResponse.CreateErrorResponse(Common.Resources.ErrorCodes.InvalidToken, AppMessages.InvalidToken);
                SelectRequest srequest = SelectRequest.FromRequest(request);
                long ParentTenant = request.Identity.TenantId;
                ActionResponse<RegisteredTenantUser> commonDataInfo = await SaveCommonDBDataAsync(request, userObj);
                // The returned code is kept, but the message is replaced with a fixed text.
                if (commonDataInfo.Status == ResponseStatus.Failed || commonDataInfo.Result == null) return ActionResponse.CreateErrorResponse(commonDataInfo.Code, "Common Data Save Failed");
                RegisteredTenantUser commonData = commonDataInfo.Result;
                string anonymousEllanoId = string.Empty;
                // The anonymous user's id is carried into userRequest as AnonymousUserId.
                var anonymousUserRes = await SaveAnonymousUserAsync(request, commonData.TenantId, commonData.ShortCode);
                if (anonymousUserRes.Status == ResponseStatus.Failed) return ActionResponse.CreateErrorResponse(anonymousUserRes.Code, anonymousUserRes.Message);
                anonymousEllanoId = anonymousUserRes.Result;

                // FirstName holds first and last name joined by a space; for example, Ann and Lee
                // give "Ann Lee".
                Requests.User userRequest = new Requests.User(commonData.ContactNumber, commonData.UserName, "", commonData.TenantId)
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

                // The tenant given by IndustryTenantId serves as the template. Its ShortCode, with
                // the configured prefix and an underscore, names the template database; for
                // example, prefix P and short code ABC give "P_ABC".
                SelectResponse<Infos.Tenant> templateDbInfo = await GetTenantAsync(srequest, userObj.IndustryTenantId);

                //Create database for the tenant
                Requests.Tenant tenantreq = new Requests.Tenant
                {
                    ShortCode = commonData.ShortCode,
                    TemplateDbName = $"{ConfigurationRegistry.Configuration["TemplateSettings:Prefix"]}_{templateDbInfo.Result.ShortCode}"
                };
                // Database creation runs with TenantId 0 on the identity. If it fails, the method
                // returns with TenantId still 0.
                request.Identity.TenantId = 0;
                var dbInfo = await CreateNewDatabaseForTenantAsync(request, tenantreq);
                if (dbInfo.Status == ResponseStatus.Failed) return ActionResponse.CreateErrorResponse(dbInfo.Code, dbInfo.Message + " (Database not Created)");
                // From here on the identity is the new tenant, so the template, update and
                // default-data calls act for it.
                request.Identity.TenantId = commonData.TenantId;
                var updatetenantInfo = await SaveTemplateDBAsync(request, userRequest, templateDbInfo.Result.ShortCode);
                if (updatetenantInfo.Status == ResponseStatus.Failed) return ActionResponse.CreateErrorResponse(updatetenantInfo.Code, "Template procedure failed");

                // The update's response is not checked; the flow continues to default data
                // regardless.
                ActionResponse<Infos.Tenant> res = await UpdateTenantDataAsync(request, userRequest);

                // Default data is saved only when IsDefaultData is false.
                if (!userObj.IsDefaultData)
                {
                    var defaultDataInfo = await SaveDefaultDataAsync(request, userObj);
                    if (defaultDataInfo.Status == ResponseStatus.Failed) return ActionResponse.CreateErrorResponse(defaultDataInfo.Code, "Default Data Save Failed");
                }

                bool refreshProviders = false;
                // A missing or unparsable setting leaves refreshProviders false, and then no
                // refresh runs.
                bool.TryParse(ConfigurationRegistry.Configuration["TemplateSettings:RefreshProviders"], out refreshProviders);
                try
                {
                    // Any exception from the refresh is swallowed, so the tenant is still reported
                    // as created.
                    if (refreshProviders)
                    {
                        await this.RefreshProvidersAsync(request, commonData.TenantId);
                    }
                }
                catch (Exception ex)
                {

                }

                return ActionResponse.CreateSuccessResponse("Tenant Created sucessfully", "");
            }
            catch (Exception ex)
            {
                // The error code is built from the class name, the current method name and the
                // exception message.
                return ActionResponse.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
        }

        /// <summary>
        /// Follows RegisterEmptyTenantAsync but creates no database and saves no template data.
        /// Instead it records the tenant in the common shared tenant table, and it uses
        /// SaveCommonDBDataAsync_Auto for the common data.
        /// </summary>
        public async Task<ActionResponse> AllocateEmptyTenantAsync(ActionRequest request, RegisterTenantUser userObj)
        {
            try
            {
                if (request.Identity == null) return ActionResponse.CreateErrorResponse(Common.Resources.ErrorCodes.InvalidToken, AppMessages.InvalidToken);
                SelectRequest srequest = SelectRequest.FromRequest(request);
                long ParentTenant = request.Identity.TenantId;
                ActionResponse<RegisteredTenantUser> commonDataInfo = await SaveCommonDBDataAsync_Auto(request, userObj);
                // Unlike the register flow, the common-data step's own message is passed through.
                if (commonDataInfo.Status == ResponseStatus.Failed || commonDataInfo.Result == null) return ActionResponse.CreateErrorResponse(commonDataInfo.Code, commonDataInfo.Message);
                RegisteredTenantUser commonData = commonDataInfo.Result;
                string anonymousEllanoId = string.Empty;
                var anonymousUserRes = await SaveAnonymousUserAsync(request, commonData.TenantId, commonData.ShortCode);
                if (anonymousUserRes.Status == ResponseStatus.Failed) return ActionResponse.CreateErrorResponse(anonymousUserRes.Code, anonymousUserRes.Message);
                anonymousEllanoId = anonymousUserRes.Result;

                Requests.User userRequest = new Requests.User(commonData.ContactNumber, commonData.UserName, "", commonData.TenantId)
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

                // The identity is switched straight to the new tenant; there is no TenantId 0 step
                // here.
                request.Identity.TenantId = commonData.TenantId;

                ActionResponse<Infos.Tenant> res = await UpdateTenantDataAsync(request, userRequest);

                //Share tenant data to common tenant shared table
                ActionResponse<Infos.Tenant> sharedTenantInfo = await SaveCommonSharedTenantAsync(request, commonData.TenantId);

                // Default data is saved only when IsDefaultData is false, and its failure is the
                // only later step that returns an error.
                if (!userObj.IsDefaultData)
                {
                    var defaultDataInfo = await SaveDefaultDataAsync(request, userObj);
                    if (defaultDataInfo.Status == ResponseStatus.Failed) return ActionResponse.CreateErrorResponse(defaultDataInfo.Code, "Default Data Save Failed");
                }

                bool refreshProviders = false;
                // Refresh is controlled by the same configuration key as in the register flow.
                bool.TryParse(ConfigurationRegistry.Configuration["TemplateSettings:RefreshProviders"], out refreshProviders);
                try
                {
                    if (refreshProviders)
                    {
                        // Exceptions from the refresh are caught and ignored, as in the register
                        // flow.
                        await this.RefreshProvidersAsync(request, commonData.TenantId);
                    }
                }
                catch (Exception ex)
                {

                }
                return ActionResponse.CreateSuccessResponse("Tenant Created sucessfully", "");
            }
            catch (Exception ex)
            {
                // Exceptions from any earlier step return an error code built from the class and
                // method names, and the identity keeps whatever TenantId it last held.
                return ActionResponse.CreateErrorResponse(this.GetErrorCode(this.GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
            }
        }

        #endregion

    }
}
