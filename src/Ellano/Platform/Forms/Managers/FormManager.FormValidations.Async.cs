/*
 * Runs a form's configured validations against posted values and saves validation definitions with
 * their settings. FormValidationAsync decides whether the post is a create or an edit from the
 * primary key, copies a parent key into sub form rows, then sends each applicable validation to a
 * data API call, a report query or ExecuteFormValidationAsync. Values that a validation fills are
 * written into the shared ExpandoObject, which then serves as the request dictionary for the next
 * validation, so later validations see earlier fills. Saving writes the validation, then its
 * settings, then refreshes the stored JSON of each listed form inside one transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Linq.Expressions;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Managers;
using DataApi = Ellano.Platform.DataSources.Infos.DataApi;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {
        #region execute validation method Async

        /// <summary>
        /// Builds a report filter from the validation's static filter plus the posted values and
        /// reads the report's table data. For a Result validation, columns of the first row are
        /// copied into InfoObj. For a Validation validation, any non-empty data yields a 417 error.
        /// A null report result is also a 417 error.
        /// </summary>
        private async Task<ActionResponse<ExpandoObject>> ExecuteReportValidationAsync(SelectRequest srequest, FormValidation FormValidationInfo, IDictionary<string, object> ReqObj, ExpandoObject InfoObj)
        {
            var _reportManager = DependencyConfig.Resolve<IReportManager>();
            // Converting to object and calling ToString gives the filter's text form whatever type
            // the stored value has, so it can be parsed as a QueryBuilderRule.
            var staticFilterObj = Convert.ChangeType(FormValidationInfo.StaticFilter, typeof(object)).ToString();
            var staticFilter = JsonHelper.DeserializeJson<QueryBuilderRule>(staticFilterObj);
            // The parsed rule goes to AssignStaticFilterValuesAsync with the posted values, and
            // the rule it returns replaces the parsed one before being serialized again.
            staticFilter = await AssignStaticFilterValuesAsync(staticFilter, ReqObj);
            var filter = System.Text.Json.JsonSerializer.Serialize<Analytics.Infos.QueryBuilderRule>(staticFilter);
            var reportObj = new Analytics.Requests.ReportViewer { ReportId = FormValidationInfo.ReportId, StaticFilter = filter, IsJson = true };
            var aRequest = new ActionRequest { Identity = srequest.Identity, Transaction = srequest.Transaction };
            dynamic reportData = await _reportManager.GetTableDataAsync(aRequest, reportObj);
            if (reportData.Result != null)
            {
                // An empty Data string skips both branches and ends in success with InfoObj
                // unchanged.
                if (reportData.Result.Data != "")
                {
                    var jsonRes = JsonHelper.DeserializeJson(reportData.Result.Data, typeof(IDictionary<string, object>[])) as IDictionary<string, object>[];
                    if (FormValidationInfo.ValidationTypeId == (int)Forms.Enums.ValidationType.Result)
                    {
                        foreach (var validationSetting in FormValidationInfo.ValidationSettings)
                        {
                            var formPropsInfo = await GetFormPropertyAsync(srequest, validationSetting.FormPropertyId);
                            var reportColumnInfo = await _reportManager.GetReportColumnAsync(srequest, validationSetting.ReportColumnId);
                            // Only the first row is read, and keys are matched against the
                            // lower-cased column name. For example, column CustomerName is looked
                            // up as customername, and its value is stored under the form
                            // property's name.
                            var result = jsonRes[0].Where(x => x.Key == reportColumnInfo.Result.ReportColumnName.ToLower()).Select(x => x).FirstOrDefault();
                            if (jsonRes[0].ContainsKey(reportColumnInfo.Result.ReportColumnName.ToLower()))
                            {
                                ((IDictionary<string, object>)InfoObj)[formPropsInfo.Result.FormPropertyName] = result.Value;
                            }
                        }
                    }
                    else if (FormValidationInfo.ValidationTypeId == (int)Forms.Enums.ValidationType.Validation)
                    {
                        var formValidationErrorMsg = FormValidationInfo.ErrorMessage;
                        // Placeholders take values from the first row. For example, "Limit
                        // {{limit}} exceeded" with a row {limit: 5} becomes "Limit 5 exceeded". A
                        // null value becomes an empty string, and placeholder names must match the
                        // JSON keys exactly.
                        if (formValidationErrorMsg.Contains("{{"))
                        {
                            foreach (var formProp in jsonRes[0])
                                formValidationErrorMsg = formValidationErrorMsg.Replace("{{" + formProp.Key + "}}", formProp.Value == null ? "" : formProp.Value.ToString());
                        }
                        // For this type, a returned row means the check failed, so the error is
                        // returned whatever the row holds.
                        return ActionResponse<ExpandoObject>.CreateErrorResponse("417", formValidationErrorMsg);
                    }
                }
            }
            else
            {
                return ActionResponse<ExpandoObject>.CreateErrorResponse("417", "Report Data Not Found.");
            }
            // Reached when data was empty or the validation type is neither Result nor Validation.
            return ActionResponse<ExpandoObject>.CreateSuccessResponse("success", InfoObj);
        }

        /// <summary>
        /// Calls the default data API of the validation's method provider and copies fields of its
        /// JSON reply into InfoObj. This path has no error result: missing fields are skipped and
        /// InfoObj is returned.
        /// </summary>
        private async Task<ExpandoObject> ExecuteMethodValidationAsync(SelectRequest srequest, FormSaveObject FormObj, FormValidation FormValidationInfo, IDictionary<string, object> ReqObj, ExpandoObject InfoObj)
        {
            var formPropsInfo = FormObj.FormProperties;
            // Parameters maps form property ids, as string keys, to API parameter names. For
            // example, {"12":"custId"} with property 12 named Customer and a posted Customer of 7
            // gives custId = "7".
            var deserializeParams = JsonHelper.DeserializeJson(FormValidationInfo.Parameters, typeof(Dictionary<string, string>)) as Dictionary<string, string>;
            var parameters = new Dictionary<string, object>();
            foreach (var pr in deserializeParams)
            {
                var validList = formPropsInfo.Where(x => x.FormPropertyId == Convert.ToInt64(pr.Key)).Select(x => x.FormPropertyName).FirstOrDefault();
                // Ids that match no form property add no parameter.
                if (validList != null)
                {
                    parameters.Add(pr.Value, ReqObj[validList].ToString());
                }
            }

            var _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();
            // Selects the DataApi row whose MethodProviderId matches and whose IsDefault is true,
            // so only the provider's default API is called.
            srequest.Filter(Exp.And(Exp.Eq(DataApi.Property.MethodProviderId.ToString(), FormValidationInfo.MethodProviderId), Exp.Eq(DataApi.Property.IsDefault.ToString(), true)));
            var dataApiInfo = await GetSingleAsync<DataApi>(srequest);
            var getApiOptions = new Get_ApiOptions { DataApiId = dataApiInfo.Result.DataApiId, Parameters = parameters };
            var res = await _dataApiManager.GetAsync(srequest, getApiOptions);
            // The reply is first parsed loosely to learn its JSON kind, which decides whether it
            // is read as an array of rows or as a single object.
            JsonValueKind type = ((JsonElement)JsonHelper.DeserializeJson(res.Result, typeof(object))).ValueKind;
            if (type == JsonValueKind.Array)
            {
                var jsonRes = JsonHelper.DeserializeJson(res.Result, typeof(IDictionary<string, object>[])) as IDictionary<string, object>[];
                foreach (var validationSetting in FormValidationInfo.ValidationSettings)
                {
                    var validList = formPropsInfo.Where(x => x.FormPropertyId == validationSetting.FormPropertyId).Select(x => x.FormPropertyName).FirstOrDefault();
                    // Only the first array element is used, and an empty array leaves InfoObj as
                    // it was.
                    if (validList != null && jsonRes.Length > 0 && jsonRes[0].ContainsKey(validationSetting.InfoPropertyName))
                    {
                        ((IDictionary<string, object>)InfoObj)[validList] = jsonRes[0][validationSetting.InfoPropertyName];
                    }
                }
            }
            else
            {
                var jsonRes = JsonHelper.DeserializeJson(res.Result, typeof(IDictionary<string, object>)) as IDictionary<string, object>;
                foreach (var validationSetting in FormValidationInfo.ValidationSettings)
                {
                    var validList = formPropsInfo.Where(x => x.FormPropertyId == validationSetting.FormPropertyId).Select(x => x.FormPropertyName).FirstOrDefault();
                    // Each setting maps a reply field (InfoPropertyName) to a form property; a
                    // field missing from the reply leaves that property untouched.
                    if (validList != null && jsonRes.ContainsKey(validationSetting.InfoPropertyName))
                    {
                        ((IDictionary<string, object>)InfoObj)[validList] = jsonRes[validationSetting.InfoPropertyName];
                    }
                }
            }

            return InfoObj;
        }

        /// <summary>
        /// Runs the form's validations held in the save object on the posted values, those whose
        /// form type applies (both, create for a new record, edit for an existing one), in order.
        /// Method and report validations may fill values; the first failing one ends the run with
        /// its error. A sub form row first gets its parent's key from the parent's parameters.
        /// </summary>
        private async Task<ActionResponse<ExpandoObject>> FormValidationAsync(SelectRequest srequest, long FormId, ExpandoObject obj, List<Requests.DocParameter> docParameters, long subFormId, FormSaveObject FormObj)
        {
            IDictionary<string, object> reqObj = obj;
            // With no validations, the posted object is returned unchanged as success.
            if (FormObj.FormValidations == null || FormObj.FormValidations.Count == 0)
                return ActionResponse<ExpandoObject>.CreateSuccessResponse("Success", obj);

            var pkProperty = FormObj.FormProperties.Find(x => x.DocPropertyName == FormObj.PrimaryKeyColumn);
            // A missing key property, a missing or null value, or a value whose text is "0" counts
            // as a create. For example, an id of 15 makes this an edit, so only Both and Edit
            // validations run.
            bool isCreateForm = pkProperty == null || !reqObj.ContainsKey(pkProperty.FormPropertyName)
                || reqObj[pkProperty.FormPropertyName] == null || reqObj[pkProperty.FormPropertyName].ToString() == "0";

            // For a sub form row, the relation is found through the sub form's RelationPropertyId,
            // and the parent entry is found by the relation's parent doc type name.
            if (subFormId != 0 && docParameters != null && docParameters.Count > 0)
            {
                var subFormInfo = await GetSubFormAsync(srequest, subFormId);
                var relation = subFormInfo.Result == null || FormObj.DocTypeRelations == null ? null
                    : FormObj.DocTypeRelations.Find(x => x.DocPropertyId == subFormInfo.Result.RelationPropertyId);
                var parent = relation == null ? null : docParameters.Find(a => a.DocType == relation.ParentDoctypeName);
                if (parent != null && reqObj.ContainsKey(parent.PrimaryKeyColumn))
                    reqObj[parent.PrimaryKeyColumn] = Convert.ChangeType(parent.Parameters[parent.PrimaryKeyColumn].ToString(), Type.GetType(parent.Pk_DatatypeUniqueKey));
            }

            foreach (var formValidation in FormObj.FormValidations)
            {
                int formType = formValidation.FormTypeId;
                // Skips validations whose form type does not fit this post, so Create runs only on
                // new records and Edit only on existing ones.
                if (!(formType == (int)FormType.Both || (isCreateForm && formType == (int)FormType.Create) || (!isCreateForm && formType == (int)FormType.Edit)))
                    continue;

                // Data API validations return no status, so they cannot stop the run.
                if (formValidation.ExecutionTypeId == (int)DataSources.Enums.ExecutionType.DataApi)
                {
                    obj = await ExecuteMethodValidationAsync(srequest, FormObj, formValidation, reqObj, obj);
                }
                else
                {
                    var result = formValidation.ExecutionTypeId == (int)DataSources.Enums.ExecutionType.Report
                        ? await ExecuteReportValidationAsync(srequest, formValidation, reqObj, obj)
                        : await ExecuteFormValidationAsync(srequest, formValidation, reqObj, obj, FormObj);
                    if (result.Status == ResponseStatus.Error)
                        return result;
                    // A null result keeps the previous object, so filled values are not lost.
                    obj = result.Result ?? obj;
                }
                // Realigns the dictionary view with the possibly replaced object so the next
                // validation reads the filled values.
                reqObj = obj;
            }
            return ActionResponse<ExpandoObject>.CreateSuccessResponse("Success", obj);
        }

        #endregion execute validation method Async

        #region Save FormValidation Async

        [DataSources.Attributes.ActionMethod(ApiName = "save form action validation", PackageName = "ellano", AppName = "platform", ModuleName = "forms", MethodName = "formvalidations", UniqueName = "ellano_platform_forms_saveformvalidation", Description = "to save form action validations")]
        public async Task<ActionResponse<FormValidation>> SaveFormValidationAsync(ActionRequest request, Requests.FormValidation obj)
        {
            // All writes below share this transaction, including the setting saves and form JSON
            // refreshes.
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    var sRequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
                    var entity = new FormValidationEntity();
                    // An id of 0 creates a row. Otherwise the stored entity is loaded and the
                    // request's id is set from it.
                    if (obj.FormValidationId == 0)
                        entity.__IsNewEntity = true;
                    else
                    {
                        entity.__IsNewEntity = false;
                        entity = await _repository.GetAsync<FormValidationEntity>(sRequest, obj.FormValidationId);
                        obj.FormValidationId = entity.__Id;
                    }

                    entity.FormValidationName = obj.FormValidationName;
                    entity.FormIds = obj.FormIds;
                    entity.ErrorMessage = obj.ErrorMessage;
                    entity.ExecutionTypeId = obj.ExecutionTypeId;
                    entity.ValidationTypeId = obj.ValidationTypeId;
                    entity.FormTypeId = obj.FormTypeId;
                    entity.ReportId = obj.ReportId;
                    entity.StaticFilter = obj.StaticFilter;
                    entity.SystemName = obj.SystemName;
                    entity.MethodProviderId = obj.MethodProviderId;
                    entity.MethodName = obj.MethodName;
                    entity.Parameters = obj.Parameters;
                    // Every field of the entity is overwritten from the request, so a value the
                    // request leaves unset clears the stored one.
                    var result = await _repository.SaveAsync(request, entity);

                    var info = await GetFormValidationAsync(sRequest, result.Result.__Id);
                    // Each setting is linked to the saved validation's id before it is saved. The
                    // result of each setting save is not inspected here.
                    foreach (var setting in obj.ValidationSettings)
                    {
                        setting.FormValidationId = result.Result.__Id;
                        await SaveValidationSettingAsync(request, setting);
                    }

                    if (!string.IsNullOrEmpty(obj.FormIds))
                    {
                        // FormIds is pipe-separated. For example, "4|9" refreshes the JSON of
                        // forms 4 and 9, and a non-numeric part throws inside Convert.ToInt64 and
                        // ends in the catch.
                        var listformids = obj.FormIds.Split('|').ToList();
                        var _formManager = DependencyConfig.Resolve<IFormManager>();
                        if (listformids != null)
                        {
                            if (listformids.Count > 0)
                            {
                                foreach (var form in listformids)
                                {
                                    await _formManager.UpdateFormJsonsAsync(request, false, true, Convert.ToInt64(form));
                                }
                            }
                        }
                    }

                    // Commits only when this call started the transaction. Inside a caller's
                    // transaction, committing is left to that caller.
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                    return ActionResponse<FormValidation>.CreateSuccessResponse("FormValidation Saved Successfully", info.Result);
                }
                catch (Exception ex)
                {
                    // Any exception becomes an error response whose code is built from the class
                    // name, the method name and the message.
                    return ActionResponse<FormValidation>.CreateErrorResponse(GetErrorCode(GetType().Name, System.Reflection.MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
                }
            }
        }

        /// <summary>
        /// Saves one setting of a form validation: a new row for id 0, else the stored one.
        /// </summary>
        public async Task<ActionResponse<ValidationSetting>> SaveValidationSettingAsync(ActionRequest request, Requests.ValidationSetting obj)
        {
            // The select request uses the caller's transaction, so the lookups see rows saved
            // earlier in it.
            var sRequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
            var entity = new ValidationSettingEntity();
            if (obj.ValidationSettingId == 0)
                entity.__IsNewEntity = true;
            else
            {
                entity = await _repository.GetAsync<ValidationSettingEntity>(sRequest, obj.ValidationSettingId);
                entity.__IsNewEntity = false;
            }

            entity.FormValidationId = obj.FormValidationId;
            entity.ExecutionTypeId = obj.ExecutionTypeId;
            entity.FormPropertyId = obj.FormPropertyId;
            entity.FormPropertyId2 = obj.FormPropertyId2;
            entity.InfoPropertyName = obj.InfoPropertyName;
            entity.ReportColumnId = obj.ReportColumnId;
            entity.ExpOperator = obj.ExpOperator;
            entity.ErrorMessage = obj.ErrorMessage;
            entity.ValidationText = obj.ValidationText;
            var result = await _repository.SaveAsync(request, entity);
            // A failed save is returned as a 417 error carrying the repository's message.
            if (result.Status != ResponseStatus.Success)
                return ActionResponse<ValidationSetting>.CreateErrorResponse("417", result.Message);

            // Reloads the saved row by its id so the response carries the stored values.
            var info = await GetValidationSettingAsync(sRequest, result.Result.__Id);
            return ActionResponse<ValidationSetting>.CreateSuccessResponse("Validation setting saved successfully", info.Result);
        }

        #endregion Save FormValidation Async
    }
}
