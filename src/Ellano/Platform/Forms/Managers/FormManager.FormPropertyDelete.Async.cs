/*
 * Deletes one form property inside a transaction and also serves a short lookup of a form's
 * properties. The delete reads the property and maps it to a request object that is handed to a
 * deleting hook and a deleted hook. It refuses when a form-level validation setting names the
 * property; otherwise it removes the property's settings, its validations, any provider-side data
 * and finally the property row. Rollback and commit run only when this call opened the
 * transaction, so a caller's outer transaction is left to the caller. The lookup filters a form's
 * properties by an optional term and returns at most ten options.
 */
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Entities;
using Ellano.Data.Interfaces;
using Ellano.Data.Expressions;
using Ellano.Platform;
using Ellano.Data;
using Ellano.Platform.Entities;
using Ellano.Platform.Data;
using Ellano.Platform.Apps;
using Microsoft.Extensions.Configuration;
using Ellano.Platform.Forms.Delegates;
using Ellano.Core.Helpers.AutoComplete;
using Ellano.Core.Helpers;
using Ellano.Platform.DataSources.Attributes;

namespace  Ellano.Platform.Forms.Managers
{   
    internal partial class FormManager
    {

        #region FormProperties
        [ActionMethodAttribute(ApiName = "Delete Formproperty",AppName ="platform", ParamName1 = "formpropertyid", Description = "Deleting Formproperty", UniqueName = "ellano_forms_deleteformproperty", MethodName="DeleteFormProperty",
         ModuleName = "forms", PackageName = "ellano")]
        public async Task<ActionResponse<FormProperty>> DeleteFormPropertyAsync(ActionRequest request,long FormPropertyId)
        {
            // StartedLocal on this handle tells each later branch whether this call owns the
            // transaction and may commit or roll it back.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {                   
                    // A select request derived from the action request is reused for every read
                    // below.
                    var srequest = SelectRequest.FromRequest(request);
                    var formpropertyinfo = await GetFormPropertyAsync(srequest, FormPropertyId);
                    // When no property is found, formpropRequest stays null and both hooks receive
                    // null; PropertyHtmlText is carried over as ControlJsonText.
                    var formpropRequest = formpropertyinfo.Result==null? null: new Ellano.Platform.Forms.Requests.FormProperty { ControlId=formpropertyinfo.Result.ControlId,
                        FormPropertyId= formpropertyinfo.Result.FormPropertyId,
                        DocPropertyId= formpropertyinfo.Result.DocPropertyId,
                        FormId= formpropertyinfo.Result.FormId,
                        DocTypeId = formpropertyinfo.Result.DocTypeId,
                        ControlJsonText= formpropertyinfo.Result.PropertyHtmlText,
                        SectionId= formpropertyinfo.Result.SectionId,
                        ControlUniqueId= formpropertyinfo.Result.ControlUniqueId,
                        DataTypeId= formpropertyinfo.Result.DataTypeId,
                        DoctypeUniqueId= formpropertyinfo.Result.DocTypeUniqueKey,
                        ExcludedRoles= formpropertyinfo.Result.ExcludedRoles,
                        ExcludedStages = formpropertyinfo.Result.ExcludedStages,
                        IncludedRoles = formpropertyinfo.Result.IncludedRoles,
                        IncludedStages= formpropertyinfo.Result.IncludedStages,
                        IsRequired= formpropertyinfo.Result.IsRequired,
                        LabelName= formpropertyinfo.Result.LabelName,
                        PlaceHolder= formpropertyinfo.Result.PlaceHolder,
                        ParentFormPropertyId= formpropertyinfo.Result.ParentFormPropertyId
                    };
                    // The deleting hook can veto the delete before anything is read or removed
                    // further; a Fail status rolls back and returns its message under the code
                    // "error".
                    var deleResult = FormDelegates._OnFormPropertyDeleting(request,formpropRequest);
                    if(deleResult.Status  == ResponseStatus.Fail){
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse<FormProperty>.CreateErrorResponse("error", deleResult.Message);
                    }
                   
                    // Every form-level check of the same form is loaded with its settings. A
                    // setting that names this field on either side, FormPropertyId or
                    // FormPropertyId2, stops the delete with a 417 response before any row is
                    // touched.
                    var formvalidationinfo = await GetFormValidationsWithSettingsAsync(srequest,formpropertyinfo.Result.FormId);
                    // When the property was not found, reading FormId on the line above throws,
                    // and the catch block answers with 417 and the exception message.
                    foreach(var validation in formvalidationinfo.Result){
                        // The list only supplies IDs; each validation is loaded again on its own
                        // to get its ValidationSettings, and a null result is skipped.
                        var validationsettinginfo = await GetFormValidationAsync(srequest, validation.FormValidationId);
                        if(validationsettinginfo.Result != null){
                            foreach(var validationsetting in validationsettinginfo.Result.ValidationSettings){
                                if(validationsetting.FormPropertyId == FormPropertyId || validationsetting.FormPropertyId2 == FormPropertyId){
                                    if (requestTrans.StartedLocal)
                                        await request.RollbackTransactionAsync();
                                    return ActionResponse<FormProperty>.CreateErrorResponse("417", formpropertyinfo.Result.FormPropertyName+" is in formvalidations First Remove from formvalidations");
                                }
                            }
                        }                        
                    }
                    // Dependent property settings are deleted one by one through the repository,
                    // sharing the request and so the same transaction.
                    var propsettinginfo = await GetPropertySettingsAsync(srequest,FormPropertyId);
                    foreach (var DeleteSettings in propsettinginfo.Result)
                    {                        
                        await FormManager._repository.DeleteAsync<PropertySettingEntity>(request, DeleteSettings.PropertySettingId);
                    }
                    // Per-property validations are removed the same way, before the property row
                    // itself.
                    var validationinfo = await GetValidationsAsync(srequest, FormPropertyId);
                    foreach(var validation in validationinfo.Result){
                        await FormManager._repository.DeleteAsync<ValidationEntity>(request, validation.ValidationId);
                    }
                    if(formpropertyinfo.Result != null)
					{
                        // ControlAssembly names a provider type built by reflection; when it is
                        // empty, or creation returns null, no provider cleanup runs.
                        if (string.IsNullOrEmpty(formpropertyinfo.Result.ControlAssembly) == false)
                        {
                            var providerObj = reflectionHelper.Create<Ellano.Platform.Forms.Providers.FormProperty>(formpropertyinfo.Result.ControlAssembly);
                            if (providerObj != null)
                            {
                                // The provider removes its own data for this property ID before
                                // the property row is deleted.
                                await providerObj.DeleteAsync(request,FormPropertyId);
                            }
                        }
                        // The property row goes last, after its settings and validations.
                        await FormManager._repository.DeleteAsync<FormPropertyEntity>(request, FormPropertyId);
                    }
                    // Commit happens before the deleted hook runs, so the hook sees the delete as
                    // already stored.
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                    var deletedResult = FormDelegates._OnFormPropertyDeleted(request,formpropRequest);
                    // A Fail from the deleted hook returns its message under the code "error"
                    // instead of success.
                    if(deletedResult.Status  == ResponseStatus.Fail){
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse<FormProperty>.CreateErrorResponse("error", deletedResult.Message);
                    }
                    // A successful delete returns no FormProperty, only the "success" message.
                    return ActionResponse<FormProperty>.CreateSuccessResponse("success", null);
                }
                catch (System.Exception ex)
                {
                    // Any exception in the steps above rolls back a locally started transaction
                    // and is reported as a 417 response carrying the exception message.
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<FormProperty>.CreateErrorResponse("417", ex.Message);
                }
            }
        }
        #endregion

        #region FormProperty AutoComplete
        [SelectMethod(ApiName = "get formproperties autocomplete", AppName="platform", Description = "get formproperties autocomplete by formid", UniqueName = "ellano_platform_forms_getformpropertiesautoCompletebyformid", MethodName = "getformpropertiesbyformid",
        ModuleName = "forms", PackageName = "ellano",ParamName1="formid",ParamName2="term",ParamName3="authtoken")]
        public async Task<SelectResponse<List<Option>>> GetFormsAutoCompleteAsync(SelectRequest request,long formid,string term,string authtoken) 
        {
            // Starts from whatever filter the request already carries and narrows it to the given
            // form.
            var exp = request.Filter();
            exp &= Exp.Eq(FormProperty.Property.FormId.ToString(), formid);
            var options = new System.Collections.Generic.List<Option>();
            // The literal text "undefined" is treated like an empty term, so no name filter is
            // added.
            if (!string.IsNullOrEmpty(term) && term != "undefined")
                exp &= Exp.Like(FormProperty.Property.FormPropertyName.ToString(), term);
            request.Filter(exp);
            // Paging from zero with ten rows caps the option list at ten entries.
            request.SetPaging(0, 10);
            var result = await this.GetListAsync<FormProperty>(request);
            // Each option gets the ID followed by the ID in brackets, then the name and the ID as
            // text; for ID 42 the first argument is "42 (42)".
            if (result.Result.Count > 0)
                options = result.Result.Select(obj => new Option(obj.FormPropertyId.ToString() + " (" + obj.FormPropertyId.ToString() + ")", obj.FormPropertyName, obj.FormPropertyId.ToString())).ToList();
            else
            {
                // With no match, a single placeholder option with the value "0" is returned, so
                // the list is never empty.
                options.Add(new Option("No item found", "", "0"));
            }
            return new SelectResponse<List<Option>>() { Result = options };
        }
        #endregion
    }
}
