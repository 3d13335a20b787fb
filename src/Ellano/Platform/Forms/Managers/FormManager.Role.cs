/*
 * Reads and writes form role records, plus a form autocomplete lookup and a list of forms per
 * installed app, as one part of FormManager. Most queries read the caller's filter from the
 * SelectRequest, AND extra equality or Like conditions onto it, write it back into the same
 * request and hand that request to GetListAsync or GetSingleAsync. Because the request's filter is
 * changed in place, reusing one SelectRequest for a second call carries these conditions along.
 * Saving and deleting go through _repository on FormRoleEntity, and the stored row is then read
 * back as FormRole info through the private id lookup at the end.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Requests;
using Ellano.Data.Interfaces;
using Ellano.Data.Expressions;
using Ellano.Platform;
using Ellano.Data;
using Ellano.Platform.Entities;
using Ellano.Platform.Data;
using Ellano.Platform.Apps;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Core.Helpers;
using Ellano.Platform.DataSources.Attributes;
using FormRole = Ellano.Platform.Forms.Infos.FormRole;
using Form = Ellano.Platform.Forms.Infos.Form;

namespace  Ellano.Platform.Forms.Managers
{   
    internal partial class FormManager
    {
        #region FormRole

        /// <summary>
        /// Narrows the caller's filter to one app configuration and one form.
        /// </summary>
        public async Task<SelectResponse<List<FormRole>>> GetFormRolesAsync(SelectRequest request,long AppConfigurationId,long FormId)
        {
            var exp = request.Filter();
            exp &= Exp.Eq(FormRole.Property.AppConfigurationId.ToString(), AppConfigurationId);
            exp &= Exp.Eq(FormRole.Property.FormId.ToString(), FormId);
            request.Filter(exp);
            // The combined filter keeps every condition the caller already set, so callers can add
            // paging or extra conditions on top of the configuration and form.
            return await this.GetListAsync<FormRole>(request);
        }

        public async Task<SelectResponse<FormRole>> GetFormRoleAsync(SelectRequest request)
        {
            // The request is passed on untouched, so any filtering must already be on it.
            return await this.GetSingleAsync<FormRole>(request);
        }

        public async Task<SelectResponse<FormRole>> GetFormRoleAsync(SelectRequest request,string UniqueId,string AppUniqueId)
        {
            // The unique-id condition is set alone, then read back in the next step and joined
            // with the app condition, so the query carries both.
            request.Filter(Exp.Eq(FormRole.Property.FormUniqueId.ToString(), UniqueId));
            request.Filter(request.Filter() & Exp.Eq(FormRole.Property.AppUniqueId.ToString(), AppUniqueId));
            return await this.GetSingleAsync<FormRole>(request);
        }

        /// <summary>
        /// InstalledAppId 0 means any installed app, because the installed-app condition is added
        /// only for a non-zero id.
        /// </summary>
        public async Task<SelectResponse<FormRole>> GetFormRoleAsync(SelectRequest request, long FormId, long InstalledAppId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(FormRole.Property.FormId.ToString(), FormId);
            if (InstalledAppId != 0)
                exp &= Exp.Eq(FormRole.Property.InstalledAppId.ToString(), InstalledAppId);
            request.Filter(exp);
            // Without an installed-app id, several rows of the form can match, and only a single
            // result is returned.
            return await GetSingleAsync<FormRole>(request);
        }

        [SelectMethod(ApiName = "get forms AutoComplete",AppName="platform", Description = "get all forms AutoComplete", UniqueName = "ellano_platform_forms_getformsAutoComplete", MethodName = "getformsautocomplete", 
        ModuleName = "forms", PackageName = "ellano",ParamName1="term",ParamName2="authtoken")]
        public async Task<SelectResponse<List<Option>>> GetFormsAutoCompleteAsync(SelectRequest request,string term, string authtoken)
        {

            // Without a usable term the caller's filter is used as it is. Unlike the field lookup,
            // no page size is set here.
            var options = new System.Collections.Generic.List<Option>();
            // The literal "undefined" is treated like an empty term.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
            {
                // The Like condition is added to the caller's filter rather than replacing it.
                Exp exp = request.Filter();
                exp &= Exp.Like(SimpleForm.Property.FormName.ToString(), term);
                request.Filter(exp);
            }
            
            // The rows come from SimpleForm, not FormRole. For form id 12 the first Option
            // argument is built as "12 (12)" and the third as "12".
            var result = await this.GetListAsync<SimpleForm>(request);
            // The shown text joins form name and app title, so form "Orders" in app "Sales" shows
            // as "Orders(Sales)". Key and value hold the form id.
            if (result.Result.Count > 0)
                options = result.Result.Select(obj => new Option(obj.FormId.ToString() + " (" + obj.FormId.ToString() + ")", obj.FormName + "(" + obj.AppTitle +")", obj.FormId.ToString())).ToList();
            else
            {
                // No match yields a single "No item found" option with value "0".
                options.Add(new Option("No item found", "", "0"));
            }
            // Only Result is set on the response built here.
            return new SelectResponse<List<Option>>() { Result = options };
        }

        /// <summary>
        /// The role id is fixed to 1, so only the role-1 entry of the configuration is looked up.
        /// </summary>
        [SelectMethod(ApiName = "get formrole", ParamName1="appconfigurationid",AppName="platform", Description = "get formrole", UniqueName = "ellano_platform_forms_getformrole",MethodName="formroles",
         ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<FormRole>> GetFormRoleAsync(SelectRequest request,long AppConfigurationId)
        {
            // The caller's filter is not read here; the request gets only the configuration and
            // role conditions.
            request.Filter(Exp.And(Exp.Eq(FormRole.Property.AppConfigurationId.ToString(),AppConfigurationId),
            Exp.Eq(FormRole.Property.RoleId.ToString(), 1)));
            return await GetSingleAsync<FormRole>(request);
        }
        [SelectMethod(ApiName = "get formrolesconfiguration",AppName="platform", Description = "get formrolesconfiguration", UniqueName = "ellano_platform_forms_getformrolesconfiguration",MethodName="getformrolesconfiguration", 
        ModuleName = "forms", PackageName = "ellano",ParamName1="appconfigurationid",ParamName2="formid",ParamName3="roleid")]
        public async Task<SelectResponse<FormRole>> GetFormRoleAsync(SelectRequest request, long AppConfigurationId, long FormId,long RoleId)
        {
            // The caller's filter is kept and combined with configuration, form and role.
            Exp exp = request.Filter();
            // filter1 carries the caller's filter, so caller conditions still apply next to
            // configuration, form and role.
            Exp filter1 = exp & Exp.Eq(FormRole.Property.AppConfigurationId.ToString(), AppConfigurationId);
            Exp filter2 = Exp.And(Exp.Eq(FormRole.Property.FormId.ToString(), FormId),
            Exp.Eq(FormRole.Property.RoleId.ToString(),RoleId));
            request.Filter(Exp.And(filter1,filter2));
            // All three ids must match, so this picks at most the one role entry for that form in
            // that configuration.
            return await GetSingleAsync<FormRole>(request);
        }
        [SelectMethod(ApiName = "get formroles", AppName="platform", Description = "get formroles by configurationid", UniqueName = "ellano_platform_forms_getformrolesbyconfigid",MethodName="getformrolesbyconfigid" ,
        ModuleName = "forms", PackageName = "ellano",ParamName1="configurationid")]


        public async Task<SelectResponse<List<FormRole>>> GetFormRolesbyconfigidAsync(SelectRequest request,long AppConfigurationId)
        {
            // All roles of the configuration are returned here, unlike the role-1 overloads.
            var exp = request.Filter();
            exp &= Exp.Eq(FormRole.Property.AppConfigurationId.ToString(), AppConfigurationId);
            request.Filter(exp);

            return await this.GetListAsync<FormRole>(request);
        }

        public async Task<SelectResponse<List<FormRole>>> GetFormRolesAsync(SelectRequest request)
        {
            // The request's filter decides alone which form roles come back.
            return await this.GetListAsync<FormRole>(request);
        }

        /// <summary>
        /// Limits the list to role 1 within the configuration.
        /// </summary>
        public async Task<SelectResponse<List<FormRole>>> GetFormRolesAsync(SelectRequest request, long AppConfigurationId)
        {

            // Configuration and role conditions are set one after the other, then the read-back
            // below adds the configuration condition once more, so the query carries both role 1
            // and the configuration.
            request.Filter(Exp.Eq(FormRole.Property.AppConfigurationId.ToString(),AppConfigurationId));
            request.Filter(Exp.Eq(FormRole.Property.RoleId.ToString(), 1));

            Exp exp = request.Filter();
            exp &= Exp.Eq(FormRole.Property.AppConfigurationId.ToString(), AppConfigurationId);
            request.Filter(exp);
            return await GetListAsync<FormRole>(request);

        }

        /// <summary>
        /// Returns all role entries of one form across configurations, within the caller's filter.
        /// </summary>
        [SelectMethod(ApiName = "get formrole by formid", ParamName1="formid",AppName="platform", Description = "get formrole by formid", UniqueName = "ellano_platform_forms_getformrolebyformid",MethodName="formroles",
         ModuleName = "forms", PackageName = "ellano")]
        public async Task<SelectResponse<List<FormRole>>> GetFormRolesByFormIdAsync(SelectRequest request, long FormId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(FormRole.Property.FormId.ToString(), FormId);
            request.Filter(exp);
            return await GetListAsync<FormRole>(request);

        }

        /// <summary>
        /// Returns all forms of one installed app, within the caller's filter.
        /// </summary>
        public async Task<SelectResponse<List<Form>>> GetFormsByInstalledappidAsync(SelectRequest srequest, long installedappid)
        {
            Exp exp = srequest.Filter();
            // The installed-app condition is on Form's own property, not on a form role.
            exp &= Exp.Eq(Form.Property.FormInstalledAppId.ToString(), installedappid);
            srequest.Filter(exp);
            return await GetListAsync<Form>(srequest);
        }
        #endregion
    

        /// <summary>
        /// Saves a form role; a FormRoleId of 0 creates it.
        /// </summary>
        public async Task<ActionResponse<FormRole>> SaveFormRoleAsync(ActionRequest request, Requests.FormRole fromRole)
        {
            // StartedLocal is checked before commit and rollback, so when an outer transaction is
            // already open this method leaves it to the caller to finish.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                // The same select request serves both the load of an existing entity and the
                // read-back after the save.
                SelectRequest srequest = SelectRequest.FromRequest(request);
                // A FormRoleId of 0 builds a fresh entity flagged as new; any other id loads the
                // stored row so the save updates it.
                FormRoleEntity entity = fromRole.FormRoleId == 0 ? new FormRoleEntity { __IsNewEntity = true } : await _repository.GetAsync<FormRoleEntity>(srequest, fromRole.FormRoleId);
                // Every field below is overwritten from the request, so fields left unset by the
                // caller are saved with their default values.
                entity.FormId = fromRole.FormId;
                entity.RoleId = fromRole.RoleId;
                entity.AppConfigurationId = fromRole.AppConfigurationId;
                entity.IsDuplicateForm = fromRole.IsDuplicateForm;
                entity.DefaultSaveSetting = fromRole.DefaultSaveSetting;
                entity.JsText = fromRole.JsText;
                entity.RefUniqueId = fromRole.RefUniqueId;
                var result = await _repository.SaveAsync<FormRoleEntity>(request, entity);
                // A failed save rolls back only a locally started transaction and returns code
                // "417" with the repository's message.
                if (result.Status != ResponseStatus.Success)
                {
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<FormRole>.CreateErrorResponse("417", result.Message);
                }
                // The commit comes before the read-back, so the returned info reflects the
                // committed row.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
                // result.Result.__Id is used rather than fromRole.FormRoleId, so a newly created
                // role is read back by the id the save gave it.
                var info = await GetFormRoleByIdAsync(srequest, result.Result.__Id);
                return ActionResponse<FormRole>.CreateSuccessResponse("Form role saved successfully", info.Result);
            }
        }

        public async Task<ActionResponse<FormRole>> DeleteFormRoleAsync(ActionRequest request, long FormRoleId)
        {
            // The role is read before deleting so the deleted record can be returned to the
            // caller.
            var info = await GetFormRoleByIdAsync(SelectRequest.FromRequest(request), FormRoleId);
            // A missing role counts as success with a null result, so deleting twice does not
            // produce an error.
            if (info.Result == null)
                return ActionResponse<FormRole>.CreateSuccessResponse("Form role does not exist", null);
            // No transaction is opened here, unlike the save.
            var result = await _repository.DeleteAsync<FormRoleEntity>(request, FormRoleId);
            if (result.Status != ResponseStatus.Success)
                return ActionResponse<FormRole>.CreateErrorResponse("417", result.Message);
            // The info returned is the state read before the delete.
            return ActionResponse<FormRole>.CreateSuccessResponse("Form role deleted successfully", info.Result);
        }

        /// <summary>
        /// The form role (and so the form) of an app configuration, whatever its role.
        /// </summary>
        public async Task<SelectResponse<FormRole>> GetFormByAppConfigurationAsync(SelectRequest srequest, long AppConfigurationId)
        {
            srequest.Filter(srequest.Filter() & Exp.Eq(FormRole.Property.AppConfigurationId.ToString(), AppConfigurationId));
            // If the configuration has several roles, only a single result is returned.
            return await GetSingleAsync<FormRole>(srequest);
        }

        private async Task<SelectResponse<FormRole>> GetFormRoleByIdAsync(SelectRequest request, long FormRoleId)
        {
            // Only the id condition is set; the request's earlier filter is not read.
            request.Filter(Exp.Eq(FormRole.Property.FormRoleId.ToString(), FormRoleId));
            return await GetSingleAsync<FormRole>(request);
        }
}
}
