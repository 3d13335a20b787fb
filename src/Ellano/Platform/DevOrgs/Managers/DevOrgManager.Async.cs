/*
 * Serves three kinds of records through one repeated pattern: dev orgs, module types and modules.
 * Lookups by id or by name add an equality condition to the request's existing filter and read one
 * row through the base class. The save methods validate the request object first, then open a
 * transaction, load or create the entity, copy the request fields onto it, save, commit, and
 * reread the row as the response model. Dev orgs and module types also get an autocomplete that
 * narrows by name and maps each row to an Option pair. The filter helpers write their condition
 * back into the SelectRequest they receive, so a caller that reuses that request keeps the added
 * conditions.
 */
using System.Threading.Tasks;
using System.Collections.Generic;
using System.Linq;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Entities;
using Ellano.Platform.DevOrgs.Entities;
using Ellano.Platform.Tenants.Localization;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DevOrgs.Infos;
using Ellano.Core.Helpers.AutoComplete;

namespace Ellano.Platform.DevOrgs.Managers
{
    /// <summary>
    /// Public members become callable operations through their SelectMethod or ActionMethod
    /// attributes. Reads go through the BaseManager helpers GetSingleAsync and GetListAsync, and
    /// writes go through the inherited _repository.
    /// </summary>
    internal class DevOrgManager : BaseManager, IDevOrgManager
    {
        #region DevOrg Code

        #region Select Methods
        /// <summary>
        /// HasIdValue marks this overload as the one taking the record id. The name-based overload
        /// below has no attribute, so it is reachable only from code.
        /// </summary>
        [SelectMethod(ApiName = "get devorg", AppName = "platform", Description = "get devorg", UniqueName = "ellano_platform_devorgs_getdevorg", MethodName = "get", ModuleName = "devorgs", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<DevOrg>> GetDevOrgAsync(SelectRequest request, long DevOrgId)
        {
            // Whatever filter the caller already set is kept and ANDed with the id condition, so a
            // row is returned only if it matches both. The combined filter is stored back on the
            // request, which changes the request for any later use.
            var exp = request.Filter();
            exp &= Exp.Eq(DevOrg.Property.DevOrgId.ToString(), DevOrgId);
            request.Filter(exp);

            // The base helper runs the filtered query and wraps the single row in a
            // SelectResponse.
            return await GetSingleAsync<DevOrg>(request);
        }

        /// <summary>
        /// Name lookup uses Eq, not Like, so it needs an exact name. A partial name finds nothing
        /// here; partial matching is what the autocomplete is for.
        /// </summary>
        public async Task<SelectResponse<DevOrg>> GetDevOrgAsync(SelectRequest request, string devorgname)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(DevOrg.Property.DevOrgName.ToString(), devorgname);
            request.Filter(exp);

            return await GetSingleAsync<DevOrg>(request);
        }

        [SelectMethod(ApiName = "get devorgs", AppName = "platform", Description = "get devorgs", UniqueName = "ellano_platform_devorgs_getdevorgs", MethodName = "getall", ModuleName = "devorgs", PackageName = "ellano")]
        public async Task<SelectResponse<List<DevOrg>>> GetDevOrgsAsync(SelectRequest request)
        {
            // No filter is added, so the list reflects only the conditions the caller put on the
            // request.
            return await GetListAsync<DevOrg>(request);
        }
        #endregion

        #region Save Methods
        [ActionMethod(ApiName = "save devorg", AppName = "platform", Description = "save devorg", UniqueName = "ellano_platform_devorgs_save", MethodName = "save", ModuleName = "devorgs", PackageName = "ellano")]
        public async Task<ActionResponse<DevOrg>> SaveDevOrgAsync(ActionRequest request, Requests.DevOrg obj)
        {
            // Validation runs before any transaction opens, so a request that fails validation
            // never touches the database.
            var validateResult = await obj.ValidateAsync(request);

            if (validateResult.Status == ResponseStatus.Error)
            {
                // The validation failure is copied into a new response with Code "1", passing
                // through the validator's message and per-field errors unchanged.
                ActionResponse<DevOrg> dr = new ActionResponse<DevOrg>();
                dr.Code = "1";
                dr.Message = validateResult.Message;
                dr.Status = ResponseStatus.Error;
                dr.Errors = validateResult.Errors;
                return dr;
            }
            #region Code

            DevOrgEntity entity;

            // StartedLocal is true only when this call opened the transaction. Rollback and commit
            // are therefore done only in that case, and a transaction begun by an outer caller is
            // left for that caller to finish.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                // The identity check sits inside the transaction, so the early return has to roll
                // back the transaction it may have just opened.
                if (request.Identity == null)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<DevOrg>.CreateErrorResponse(ErrorCodes.InvalidToken, AppMessages.InvalidToken);
                }

                // This select request is derived from the action request. It serves both the
                // entity load and the reread after the save.
                var srequest = SelectRequest.FromRequest(request);

                // An id of 0 means create. Any other id loads the stored entity, and the request
                // values are applied on top of it.
                if (obj.DevOrgId == 0)
                {
                    entity = new DevOrgEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = await _repository.GetAsync<DevOrgEntity>(srequest, obj.DevOrgId);
                    entity.__IsNewEntity = false;
                }

                // Name, short code and description are always overwritten, even with empty values,
                // because the request object is treated as the full state of the record.
                entity.DevOrgName = obj.DevOrgName;
                entity.ShortCode = obj.ShortCode;
                entity.Description = obj.Description;

                // RemoteId is copied only when it has a value, so an update that omits it keeps
                // the remote id already stored.
                if (!string.IsNullOrEmpty(obj.RemoteId))
                {
                    entity.remoteid = obj.RemoteId;
                }


                // The saved entity replaces the local one. The reread below uses its __Id because
                // obj.DevOrgId is still 0 when a new record was created.
                ActionResponse<DevOrgEntity> devOrgResult = await _repository.SaveAsync<DevOrgEntity>(request, entity);
                entity = devOrgResult.Result;

                // The commit happens before the reread, so the read sees the committed row.
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

                // Rereading through GetDevOrgAsync returns the DevOrg model rather than the
                // entity. It also adds an id filter to srequest.
                var info = await GetDevOrgAsync(srequest, entity.__Id);

                // The message depends on the incoming id. Id 0 gives "Company Saved
                // Successfully.", while id 42 gives "Company Updated successfully."
                if (obj.DevOrgId != 0)
                {
                    return ActionResponse<DevOrg>.CreateSuccessResponse("Company Updated successfully.", info.Result);
                }
                return ActionResponse<DevOrg>.CreateSuccessResponse("Company Saved Successfully.", info.Result);
            }
            #endregion
        }
        #endregion
        #endregion


        #region AutoComplete 

        [SelectMethod(ApiName = "Get dev orgs autocomplete", AppName = "platform", Description = "To Get dev orgs autocomplete", UniqueName = "ellano_platform_devorgs_autocomplete", MethodName = "autocomplete", ModuleName = "devorgs", PackageName = "ellano", ParamName1 = "term", ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> DevOrgsAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
        {
            // A null or empty term, or the literal text "undefined", adds no name filter. In those
            // cases every dev org allowed by the request's other filters is offered.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
            {
                var exp = srequest.Filter();
                // Like on the name allows partial matches, unlike the exact Eq used by the name
                // lookup.
                exp &= Exp.Like(DevOrg.Property.DevOrgName.ToString(), term);
                srequest.Filter(exp);
            }
            // The list comes from GetDevOrgsAsync, so it keeps any filter the caller set on
            // srequest as well as the name condition.
            var data = await GetDevOrgsAsync(srequest);
            List<Option> options = new List<Option>();
            // Each dev org becomes an Option of its name and its id as text. When nothing matches,
            // a single "No Data found" option with value "0" is returned instead of an empty list.
            if (data.Result.Count > 0)
                options = data.Result.Select(obj => new Option(obj.DevOrgName, obj.DevOrgId.ToString())).ToList();
            else
                options.Add(new Option("No Data found", "0"));
            // TotalRecords counts the options, so it is 1, not 0, when nothing matched: the
            // placeholder is counted.
            return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };
        }

        #endregion
        #region Module Types Code

        #region Module Types Select Methods
        /// <summary>
        /// Same id lookup shape as for dev orgs: the id condition is ANDed onto the caller's filter
        /// and written back to the request.
        /// </summary>
        [SelectMethod(ApiName = "get module type", AppName = "platform", Description = "get module type", UniqueName = "ellano_platform_devorgs_getmoduletype", MethodName = "getmoduletype", ModuleName = "devorgs", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<ModuleType>> GetModuleTypeAsync(SelectRequest request, long ModuleTypeId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(ModuleType.Property.ModuleTypeId.ToString(), ModuleTypeId);
            request.Filter(exp);

            return await GetSingleAsync<ModuleType>(request);
        }

        /// <summary>
        /// Exact-name lookup for module types. It has no attribute, so it is not exposed as an
        /// operation.
        /// </summary>
        public async Task<SelectResponse<ModuleType>> GetModuleTypeAsync(SelectRequest request, string ModuleTypeName)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(ModuleType.Property.ModuleTypeName.ToString(), ModuleTypeName);
            request.Filter(exp);

            return await GetSingleAsync<ModuleType>(request);
        }

        [SelectMethod(ApiName = "get module types", AppName = "platform", Description = "get module types", UniqueName = "ellano_platform_devorgs_getmoduletypes", MethodName = "getallmoduletypes", ModuleName = "devorgs", PackageName = "ellano")]
        public async Task<SelectResponse<List<ModuleType>>> GetModuleTypesAsync(SelectRequest request)
        {
            // Returns module types matching only the request's own filter.
            return await GetListAsync<ModuleType>(request);
        }
        #endregion

        #region Module Types Save Methods
        [ActionMethod(ApiName = "save module type", AppName = "platform", Description = "save module type", UniqueName = "ellano_platform_devorgs_savemoduletype", MethodName = "savemoduletype", ModuleName = "devorgs", PackageName = "ellano")]
        public async Task<ActionResponse<ModuleType>> SaveModuleTypeAsync(ActionRequest request, Requests.ModuleType obj)
        {
            // Validation failures are returned as Code "1" before any transaction is opened.
            var validateResult = await obj.ValidateAsync(request);

            if (validateResult.Status == ResponseStatus.Error)
            {
                ActionResponse<ModuleType> dr = new ActionResponse<ModuleType>();
                dr.Code = "1";
                dr.Message = validateResult.Message;
                dr.Status = ResponseStatus.Error;
                dr.Errors = validateResult.Errors;
                return dr;
            }
            #region Code

            ModuleTypeEntity entity;

            // Commit and rollback follow StartedLocal, as for dev orgs, so only a transaction
            // opened here is finished here.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                if (request.Identity == null)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<ModuleType>.CreateErrorResponse(ErrorCodes.InvalidToken, AppMessages.InvalidToken);
                }

                var srequest = SelectRequest.FromRequest(request);

                // ModuleTypeId 0 creates a new module type; any other value loads and updates the
                // stored one.
                if (obj.ModuleTypeId == 0)
                {
                    entity = new ModuleTypeEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = await _repository.GetAsync<ModuleTypeEntity>(srequest, obj.ModuleTypeId);
                    entity.__IsNewEntity = false;
                }

                entity.ModuleTypeName = obj.ModuleTypeName;
                entity.Description = obj.Description;

                // An empty RemoteId leaves the stored remote id unchanged.
                if (!string.IsNullOrEmpty(obj.RemoteId))
                {
                    entity.remoteid = obj.RemoteId;
                }


                // The returned entity's __Id drives the reread, because the incoming id is 0 for a
                // new module type.
                ActionResponse<ModuleTypeEntity> moduleTypeResult = await _repository.SaveAsync<ModuleTypeEntity>(request, entity);
                entity = moduleTypeResult.Result;

                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

                // Reread after the commit to return the ModuleType model with its stored values.
                var info = await GetModuleTypeAsync(srequest, entity.__Id);

                // The message follows the incoming id: 0 gives "Module Type Saved Successfully.",
                // and any other value gives the Updated message.
                if (obj.ModuleTypeId != 0)
                {
                    return ActionResponse<ModuleType>.CreateSuccessResponse("Module Type Updated successfully.", info.Result);
                }
                return ActionResponse<ModuleType>.CreateSuccessResponse("Module Type Saved Successfully.", info.Result);
            }
            #endregion
        }
        #endregion

        #region Module Types AutoComplete

        [SelectMethod(ApiName = "Get module types autocomplete", AppName = "platform", Description = "To Get module types autocomplete", UniqueName = "ellano_platform_devorgs_moduletypesautocomplete", MethodName = "moduletypesautocomplete", ModuleName = "devorgs", PackageName = "ellano", ParamName1 = "term", ParamName2 = "authtoken")]
        public async Task<SelectResponse<List<Option>>> ModuleTypesAutoCompleteAsync(SelectRequest srequest, string term, string authtoken)
        {
            // A missing term or the text "undefined" skips the name filter and lists every module
            // type the request allows.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
            {
                var exp = srequest.Filter();
                exp &= Exp.Like(ModuleType.Property.ModuleTypeName.ToString(), term);
                srequest.Filter(exp);
            }
            var data = await GetModuleTypesAsync(srequest);
            List<Option> options = new List<Option>();
            // Each module type becomes an Option of name and id text. With no rows, one "No Data
            // found" option with value "0" is returned and counted in TotalRecords.
            if (data.Result.Count > 0)
                options = data.Result.Select(obj => new Option(obj.ModuleTypeName, obj.ModuleTypeId.ToString())).ToList();
            else
                options.Add(new Option("No Data found", "0"));
            return new SelectResponse<List<Option>> { Result = options, TotalRecords = options.Count };
        }

        #endregion
        #endregion
        #region Modules Code

        #region Modules Select Methods
        /// <summary>
        /// Id lookup for modules. The id condition is ANDed onto the existing filter and written
        /// back to the request.
        /// </summary>
        [SelectMethod(ApiName = "get module", AppName = "platform", Description = "get module", UniqueName = "ellano_platform_devorgs_getmodule", MethodName = "getmodule", ModuleName = "devorgs", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<Module>> GetModuleAsync(SelectRequest request, long ModuleId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(Module.Property.ModuleId.ToString(), ModuleId);
            request.Filter(exp);

            return await GetSingleAsync<Module>(request);
        }

        /// <summary>
        /// Exact-name lookup for modules, not exposed as an operation because it has no attribute.
        /// </summary>
        public async Task<SelectResponse<Module>> GetModuleAsync(SelectRequest request, string ModuleName)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(Module.Property.ModuleName.ToString(), ModuleName);
            request.Filter(exp);

            return await GetSingleAsync<Module>(request);
        }

        [SelectMethod(ApiName = "get modules", AppName = "platform", Description = "get modules", UniqueName = "ellano_platform_devorgs_getmodules", MethodName = "getallmodules", ModuleName = "devorgs", PackageName = "ellano")]
        public async Task<SelectResponse<List<Module>>> GetModulesAsync(SelectRequest request)
        {
            // Lists modules that match only the caller's filter.
            return await GetListAsync<Module>(request);
        }
        #endregion

        #region Modules Save Methods
        [ActionMethod(ApiName = "save module", AppName = "platform", Description = "save module", UniqueName = "ellano_platform_devorgs_savemodule", MethodName = "savemodule", ModuleName = "devorgs", PackageName = "ellano")]
        public async Task<ActionResponse<Module>> SaveModuleAsync(ActionRequest request, Requests.Module obj)
        {
            // Validation errors are returned with Code "1" before any transaction is started.
            var validateResult = await obj.ValidateAsync(request);

            if (validateResult.Status == ResponseStatus.Error)
            {
                ActionResponse<Module> dr = new ActionResponse<Module>();
                dr.Code = "1";
                dr.Message = validateResult.Message;
                dr.Status = ResponseStatus.Error;
                dr.Errors = validateResult.Errors;
                return dr;
            }
            #region Code

            ModuleEntity entity;

            // The rollback and commit below run only when StartedLocal shows this call opened the
            // transaction.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                if (request.Identity == null)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse<Module>.CreateErrorResponse(ErrorCodes.InvalidToken, AppMessages.InvalidToken);
                }

                var srequest = SelectRequest.FromRequest(request);

                // ModuleId 0 creates a module; any other value loads the stored module to update
                // it.
                if (obj.ModuleId == 0)
                {
                    entity = new ModuleEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = await _repository.GetAsync<ModuleEntity>(srequest, obj.ModuleId);
                    entity.__IsNewEntity = false;
                }

                entity.ModuleName = obj.ModuleName;
                entity.Description = obj.Description;
                entity.ShortCode = obj.ShortCode;
                // The module stores the ids of its module type and its dev org as given in the
                // request. These values are written as-is, with no lookup of either parent here.
                entity.ModuleTypeId = obj.ModuleTypeId;
                entity.DevOrgId = obj.DevOrgId;

                // RemoteId is written only when non-empty, keeping the stored value otherwise.
                if (!string.IsNullOrEmpty(obj.RemoteId))
                {
                    entity.remoteid = obj.RemoteId;
                }


                // The saved entity's __Id is used for the reread, since ModuleId is 0 on create.
                ActionResponse<ModuleEntity> ModuleResult = await _repository.SaveAsync<ModuleEntity>(request, entity);
                entity = ModuleResult.Result;

                // The commit precedes the reread so the read returns the committed row.
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

                var info = await GetModuleAsync(srequest, entity.__Id);

                // The message follows the incoming id: 0 gives "Module Saved Successfully.", and
                // any other value gives "Module Updated successfully."
                if (obj.ModuleId != 0)
                {
                    return ActionResponse<Module>.CreateSuccessResponse("Module Updated successfully.", info.Result);
                }
                return ActionResponse<Module>.CreateSuccessResponse("Module Saved Successfully.", info.Result);
            }
            #endregion
        }

        #endregion
        #endregion
    }
}
