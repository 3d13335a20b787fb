/*
 * Manages the sub-form links between a parent form and a child form, and saves the child rows a
 * parent form submits for them. SaveSubFormAsync works as an upsert keyed on FormPropertyId and
 * runs in the request's transaction, committing only when it opened that transaction itself.
 * SaveDynamicSubformDataAsync is the write path for submitted data: it fills in each child row's
 * foreign key from the parent's document parameters, then hands the row to SaveDynamicFormAsync.
 * DeleteSubFormPropertyAsync removes one sub-form link by its id.
 */
using System;
using System.Collections.Generic;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;

using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Core.Helpers;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using Ellano.Platform.DataSources.Attributes;
using SubForm = Ellano.Platform.Forms.Infos.SubForm;
using FormProperty = Ellano.Platform.Forms.Infos.FormProperty;
using DocTypeRelation = Ellano.Platform.Forms.Infos.DocTypeRelation;

namespace Ellano.Platform.Forms.Managers
{
    /// <summary>
    /// FormManager Manager
    /// </summary>
    partial class FormManager
    {
        #region SubForms

        [SelectMethod(ApiName = "Get SubForms By Parent", Description = "Get SubForms By Parent", AppName = "platform", ModuleName = "forms", PackageName = "ellano", MethodName = "getsubformsbyparent", UniqueName = "ellano_forms_getsubformsbyparent", HasIdValue = true)]
        public async Task<SelectResponse<List<SubForm>>> GetSubFormsByParentAsync(SelectRequest request, long ParentFormId)
        {
            // The caller's existing filter is kept and ANDed with the parent id, so any paging or
            // extra conditions already on the request still apply.
            Exp exp = request.Filter();
            exp &= Exp.Eq(SubForm.Property.ParentFormId.ToString(), ParentFormId);
            request.Filter(exp);
            return await base.GetListAsync<SubForm>(request);
        }

        public async Task<ActionResponse<SubForm>> SaveSubFormAsync(ActionRequest request, Ellano.Platform.Forms.Requests.SubForm obj)
        {
            SubForm formresult = new SubForm();
            SubFormEntity entity = new SubFormEntity();
            long SubFormId = obj.SubFormId;
            try
            {
                using (var requestTrans = await request.BeginTransactionAsync())
                {
                    var srequest = SelectRequest.FromRequest(request);

                    // An existing sub-form is found by FormPropertyId, not by the incoming
                    // SubFormId, so each form property maps to at most one sub-form row.
                    var subformdata = await GetSubFormByFormPropertyIdAsync(srequest, obj.FormPropertyId);

                    if ((subformdata.Result != null))
                    {
                        // The stored id replaces whatever SubFormId the caller sent, so saving
                        // twice for the same property updates the row instead of inserting a
                        // duplicate.
                        SubFormId = subformdata.Result.SubFormId;
                        obj.SubFormId = SubFormId;
                    }
                    // When no sub-form exists for the property, a new row is inserted even if the
                    // caller sent a non-zero SubFormId.
                    if (SubFormId == 0 || subformdata.Result == null)
                    {
                        entity.__IsNewEntity = true;
                    }
                    else
                    {
                        entity = await _repository.GetAsync<SubFormEntity>(srequest, obj.SubFormId);
                        SubFormId = entity.__Id;
                    }
                    // On insert this is 0; on update it is the loaded entity's id, which makes the
                    // save an update.
                    entity.__Id = SubFormId;
                    entity.SubFormName = obj.SubFormName;
                    entity.ParentFormId = obj.ParentFormId;
                    entity.ChildFormId = obj.ChildFormId;
                    entity.EnableSubFormSettings = obj.EnableSubFormSettings;
                    entity.EnableListFormSettings = obj.EnableListFormSettings;
                    entity.ButtonName = obj.ButtonName;
                    entity.RelationPropertyId = obj.RelationPropertyId;
                    entity.InstalledAppId = obj.InstalledAppId;
                    entity.FormPropertyId = obj.FormPropertyId;
                    entity.IsGridView = obj.IsGridView;
                    entity.SubFormPropertiesListJson = obj.SubFormPropertiesListJson;
                    entity.TemplateHtml = obj.TemplateHtml;
                    var result = await _repository.SaveAsync<SubFormEntity>(request, entity);
                    if (result.Status == ResponseStatus.Success)
                    {
                        entity = result.Result;
                        // StartedLocal means this call opened the transaction, so a caller's outer
                        // transaction is left for that caller to commit.
                        if (requestTrans.StartedLocal)
                            await request.CommitTransactionAsync();
                        // The saved row is read back after the commit, so the response carries the
                        // stored state rather than the request object.
                        var formresultInfo = await GetSubFormAsync(srequest, entity.__Id);
                        formresult = formresultInfo.Result;
                        return ActionResponse<SubForm>.CreateSuccessResponse("Form Saved Successfuly", formresult);
                    }
                    if (requestTrans.StartedLocal)
                        await request.RollbackTransactionAsync();
                    return ActionResponse<SubForm>.CreateErrorResponse("417", "Failed");//expectation failed
                }
            }
            catch (Exception ex)
            {
                // The error code is built from the class name, the method name and the exception
                // message.
                return ActionResponse<SubForm>.CreateErrorResponse(
                    GetErrorCode(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()),
                    ex.Message.ToString()
                );
            }
        }

        /// <summary>
        /// Returns the last child save's response, or a fresh empty ActionResponse when no row was
        /// saved. Rows saved before a failing row are not undone here, because this method opens no
        /// transaction of its own.
        /// </summary>
        private async Task<ActionResponse> SaveDynamicSubformDataAsync(ActionRequest request, List<SimpleFormProperty> tableformprops, long FormId, IDictionary<string, object> objDict, FormSaveObject forminfo, List<DocParameter> docParameters, bool FromForm)
        {
            ActionResponse subformResult = new ActionResponse();

            foreach (var subformObj in tableformprops)
            {
                // Only sub-form properties present in the submitted data are processed; missing
                // ones are skipped silently.
                if (objDict.ContainsKey(subformObj.FormPropertyName))
                {
                    var subforminfo = forminfo.SubFormObject
                                                       .Where(x => x.FormPropertyId == subformObj.FormPropertyId)
                                                       .Select(x => x).ToList();
                    if (subforminfo != null && subforminfo.Count > 0)
                    {
                        foreach (var subf in subforminfo)
                        {
                            long childFormId = subf.ChildFormId;
                            dynamic fkId = 0L;
                            string fkColumnName = "";

                            // The foreign key is found in three steps: the relation for the
                            // sub-form's RelationPropertyId, then the first relation with the same
                            // DocTypeId, then the document parameter whose DocType is that
                            // relation's parent doctype name.
                            DocTypeRelation subFormRelationInfo = forminfo.DocTypeRelations.Find(x => x.DocPropertyId == subf.RelationPropertyId);
                            if (subFormRelationInfo != null)
                            {
                                DocTypeRelation doctyperelation = forminfo.DocTypeRelations.Find(x => x.DocTypeId == subFormRelationInfo.DocTypeId);
                                if (doctyperelation != null)
                                {
                                    DocParameter docTypeList = docParameters.Find(a => a.DocType == doctyperelation.ParentDoctypeName);
                                    if (docTypeList != null)
                                    {
                                        fkColumnName = docTypeList.PrimaryKeyColumn;

                                        // The key value is read from the parent's document
                                        // parameters, not from objDict, and converted to the type
                                        // named by Pk_DatatypeUniqueKey. For example, with
                                        // PrimaryKeyColumn "OrderId" and a parameter value of
                                        // "42", fkId becomes 42 as the parent's key type.
                                        if (objDict.ContainsKey(fkColumnName))
                                        {
                                            object parentPkVal;
                                            parentPkVal = Convert.ChangeType(((IDictionary<string, object>)docTypeList.Parameters)[fkColumnName].ToString(), Type.GetType(docTypeList.Pk_DatatypeUniqueKey));
                                            fkId = parentPkVal;
                                        }
                                    }
                                }
                            }

                            // The property value is expected to be a JSON array, with one object
                            // per child row.
                            var value = objDict[subformObj.FormPropertyName].ToString();
                            List<object> listObj = JsonHelper.DeserializeJson(value, typeof(List<object>)) as List<object>;
                            foreach (var val in listObj)
                            {
                                ExpandoObject list = (ExpandoObject)JsonHelper.DeserializeJson(val.ToString(), typeof(ExpandoObject));
                                IDictionary<String, Object> dictObj = list;

                                // Existing foreign key fields are overwritten only when a parent
                                // key was resolved. For example, {"OrderId":0,"Qty":3} becomes
                                // {"OrderId":42,"Qty":3}, and a row without an OrderId field gets
                                // none added.
                                if (fkColumnName != "" && dictObj.ContainsKey(fkColumnName) && fkId != 0)
                                {
                                    dictObj[fkColumnName] = fkId;
                                }
                                ExpandoObject expandoObj = dictObj as ExpandoObject;
                                // Rows that deserialize to an empty object are skipped, not saved.
                                if (expandoObj.Any())
                                {
                                    long curSubFormId = subf.SubFormId;
                                    subformResult = await this.SaveDynamicFormAsync(request, childFormId, expandoObj, docParameters, curSubFormId, FromForm);
                                    // The first failing row stops all further processing, and only
                                    // its message is passed back.
                                    if (subformResult.Status == ResponseStatus.Error)
                                    {
                                        return ActionResponse.CreateErrorResponse("error", subformResult.Message.ToString());
                                    }

                                }
                            }
                        }
                    }
                }
            }
            return subformResult;
        }

        public async Task<ActionResponse<FormProperty>> DeleteSubFormPropertyAsync(ActionRequest request, long SubFormId)
        {
            // The delete's own response isn't checked, so success with a null payload is returned
            // whenever the delete doesn't throw.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                await _repository.DeleteAsync<SubFormEntity>(request, SubFormId);
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            return ActionResponse<FormProperty>.CreateSuccessResponse("success", null);

        }
        #endregion SubForms

    }
}
