/*
 * Computes default values for a form record and checks the record against the form's configured
 * validations. DefaultFormPropertiesAsync loads the form and its properties and uses the primary
 * key value to decide whether the record is new or existing. For a subform, it first copies the
 * parent record's key into the posted body. It then walks the validations that apply to that mode,
 * and each one's execution type picks its source: a default data API, a report query, or a
 * comparison between form fields. Value-producing branches write into the posted object, which
 * later validations read, while failing checks stop at once with a 417 error response; otherwise
 * the object is returned as a success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Text.Json.Nodes;
using System.Threading.Tasks;
using System.Web;
using Ellano.Core.Helpers;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;

using static Ellano.Platform.Forms.Infos.FormValidation;
using static Ellano.Platform.Forms.Infos.ValidationSetting;


using System.Xml.Serialization;
using FormProperty = Ellano.Platform.Forms.Infos.FormProperty;
using DataApi = Ellano.Platform.DataSources.Infos.DataApi;
using ValidationSetting = Ellano.Platform.Forms.Infos.ValidationSetting;
using ReportViewer = Ellano.Platform.Analytics.Requests.ReportViewer;
using FormValidation = Ellano.Platform.Forms.Infos.FormValidation;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {
        // Posted with the record's values as its body (forms/defaultformproperties/formid/{id}/subformid/{id}/frombody).
        [ActionMethod(PackageName = "ellano", ModuleName = "forms", ApiName = "get default formproperty values", UniqueName = "ellano_platform_forms_getdefaultformpropertybyformid", MethodName = "defaultformproperties", AppName = "platform", Description = "get default formproperty value by formid", ParamName1 = "formid", ParamName2 = "subformid")]
        public async Task<ActionResponse<ExpandoObject>> DefaultFormPropertiesAsync(ActionRequest request, long FormId, ExpandoObject obj, List<DocParameter> docParameters, long subFormId)
        {
            try
            {
                // srequest is reused for every lookup below, and each list or single query uses
                // whatever filter was set on it just before, so the order of Filter calls and
                // queries matters.
                var srequest = SelectRequest.FromRequest(request);
                // req_obj is a dictionary view of the same ExpandoObject as obj, so values written
                // through either name are seen by later validations and end up in the response.
                IDictionary<string, object> req_obj = (ExpandoObject)obj;
                // 1. Get formprops
                var formInfo = await GetFormAsync(srequest, FormId);
              
                // Loaded only when GetFormAsync left FormProperties null, so properties already on
                // the form are kept.
                formInfo.Result.FormProperties ??= (await GetFormPropertiesAsync(SelectRequest.FromRequest(request), FormId, 0)).Result;
                // The primary key column comes from the property whose doc type table is the
                // form's own doc type, not from properties of related tables.
                string pkcolumn =  formInfo.Result.FormProperties.Find(a => a.DocTypeTableName == formInfo.Result.DocTypeName).PrimaryKeyColumn;

                // Maps that doc property column to its form property; without one, no validation
                // runs and the body is returned unchanged as a success.
                FormProperty pk_fp = formInfo.Result.FormProperties.Where(x => x.DocPropertyName == pkcolumn).Select(x => x).FirstOrDefault();
                if (pk_fp != null)
                {
                    // The body must carry the key under the form property name, because reading a
                    // missing key from the dictionary throws.
                    var id = req_obj[pk_fp.FormPropertyName];
                    bool isCreateForm = true;
                    // A key whose text is "0" marks a new record; any other value, such as 42,
                    // marks an edit, and this choice decides which validations apply.
                    if (id.ToString() != "0")
                    {
                        isCreateForm = false;
                    }

                    // 2. Get Form Validation
                    Exp exp = srequest.Filter() & Exp.Eq(FormValidation.Property.FormId.ToString(), FormId);

                    // Adds the form id condition to whatever filter srequest already carried, so
                    // only this form's validations are listed.
                    srequest.Filter(exp);
                    var formValidationsInfo = await GetListAsync<FormValidation>(srequest);
                    if (formValidationsInfo.Result != null)
                    {
                        // Parent key propagation runs only for a subform that has at least one
                        // validation; a subFormId of 0 skips it.
                        if (formValidationsInfo.Result.Count > 0 && subFormId != 0)
                        {
                          
                            var subFormInfo = await GetSubFormAsync(srequest, subFormId);
                            if (subFormInfo.Result != null)
                            {
                                // The subform's relation property leads to its doc type relation,
                                // whose parent doc type name selects the docParameters entry that
                                // holds the parent record.
                                var docPropInfo = await doctypeManager.GetDocPropertyByDocProperyIdAsync(srequest, subFormInfo.Result.RelationPropertyId);
                                if (docPropInfo.Result != null)
                                {
                                    var doctyperelation = await doctypeManager.GetDocTypeRelationAsync(srequest, docPropInfo.Result.DocTypeId, docPropInfo.Result.DocPropertyId);
                                    if (doctyperelation.Result != null)
                                    {
                                        DocParameter docTypeList = docParameters.Find(a => a.DocType == doctyperelation.Result.ParentDoctypeName);
                                                          
                                        if (docTypeList != null)
                                        {
                                            // The parent key is overwritten only when the body
                                            // already has that column, so no new field is added to
                                            // the record.
                                            if (req_obj.ContainsKey(docTypeList.PrimaryKeyColumn))
                                            {
                                                // The parent's key text is converted to the type
                                                // named by Pk_DatatypeUniqueKey; for example "15"
                                                // with "System.Int64" becomes the long 15.
                                                object parentPkVal = Convert.ChangeType(((IDictionary<string, object>)docTypeList.Parameters)[docTypeList.PrimaryKeyColumn].ToString(),
                                                    Type.GetType(docTypeList.Pk_DatatypeUniqueKey));
                                                req_obj[docTypeList.PrimaryKeyColumn] = parentPkVal;
                                            }
                                        }
                                    }
                                }
                            }
                        }

                        // Validations run in list order; the first failing one returns at once,
                        // and values written by an earlier one are visible to the next.
                        foreach (FormValidation formValidationInfo in formValidationsInfo.Result)
                        {
                            int FormType = formValidationInfo.FormTypeId;
                            int ApplyType = formValidationInfo.ValidationTypeId;
                            // Both applies in every mode, Create only when the key is "0", and
                            // Edit only for any other key.
                            if (FormType == (int)Forms.Enums.FormType.Both || (isCreateForm && FormType == (int)Forms.Enums.FormType.Create) || (!isCreateForm && FormType == (int)Forms.Enums.FormType.Edit))
                            {
                                // The filter passed here selects only by this validation's id and
                                // does not include the form condition used for the validation
                                // list.
                                srequest.Filter(Exp.Eq(ValidationSetting.Property.FormValidationId.ToString(), formValidationInfo.FormValidationId));
                                var validationSettingsInfo = await GetListAsync<ValidationSetting>(srequest);
                                // The settings are stored on the validation so every branch below
                                // reads them from there.
                                formValidationInfo.ValidationSettings = validationSettingsInfo.Result;

                                // DataApi branch: calls the method provider's default data API
                                // with values taken from the record and copies fields of its
                                // answer into the body.
                                if (formValidationInfo.ExecutionTypeId == (int)DataSources.Enums.ExecutionType.DataApi)
                                {
                                    List<FormProperty> formPropsInfo = formInfo.Result.FormProperties;

                                    // Parameters is a JSON object mapping form property ids to API
                                    // parameter names, such as {"12":"customerId"}; each key must
                                    // parse as a long.
                                    Dictionary<string, string> deserializeParams = JsonHelper.DeserializeJson(formValidationInfo.Parameters, typeof(Dictionary<string, string>)) as Dictionary<string, string>;

                                    Dictionary<string, object> parameters = new Dictionary<string, object>();
                                    foreach (KeyValuePair<string, string> pr in deserializeParams)
                                    {
                                        // With property 12 named Customer, this yields
                                        // parameters["customerId"] set to the Customer value as
                                        // text; ids not on the form are skipped, and two ids
                                        // mapping to one parameter name make Add throw.
                                        string validList = formPropsInfo.Where(x => x.FormPropertyId == Convert.ToInt64(pr.Key)).Select(x => x.FormPropertyName).FirstOrDefault();

                                        if (validList != null)
                                        {
                                            parameters.Add(pr.Value, req_obj[validList].ToString());
                                        }
                                    }

                                    IDataApiManager _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();

                                    // Picks the API flagged IsDefault for the validation's method
                                    // provider; a match must exist because its DataApiId is read
                                    // directly.
                                    srequest.Filter(Exp.And(Exp.Eq(DataApi.Property.MethodProviderId.ToString(), formValidationInfo.MethodProviderId),
                                        Exp.Eq(DataApi.Property.IsDefault.ToString(), true)));
                                    var dataApiInfo = await GetSingleAsync<DataApi>(srequest);

                                    Get_ApiOptions getApiOptions = new Get_ApiOptions
                                    {
                                        DataApiId = dataApiInfo.Result.DataApiId,
                                        Parameters = parameters
                                    };

                                    var res = await _dataApiManager.GetAsync(srequest, getApiOptions);
                                    // The answer is parsed once only to learn its JSON kind: an
                                    // array is read as rows, and anything else as a single object.
                                    var type = ((System.Text.Json.JsonElement)JsonHelper.DeserializeJson(res.Result, typeof(object))).ValueKind;
                                    if (type == System.Text.Json.JsonValueKind.Array)
                                    {
                                        // Only the first row is used; an empty or null array
                                        // leaves the body unchanged.
                                        var jsonRes = JsonHelper.DeserializeJson(res.Result, typeof(IDictionary<string, object>[])) as IDictionary<string, object>[];
                                        foreach (ValidationSetting validationSetting in formValidationInfo.ValidationSettings)
                                        {
                                            string validList = formPropsInfo.Where(x => x.FormPropertyId == validationSetting.FormPropertyId).Select(x => x.FormPropertyName).FirstOrDefault();
                                            // Each setting maps an answer field (InfoPropertyName)
                                            // to a form property; fields missing from the row are
                                            // skipped, so the record keeps its current value.
                                            if (validList != null && jsonRes != null && jsonRes.Length > 0 && jsonRes[0].ContainsKey(validationSetting.InfoPropertyName))
                                            {
                                                ((IDictionary<string, object>)obj)[validList] = jsonRes[0][validationSetting.InfoPropertyName];
                                            }
                                        }
                                    }
                                    else
                                    {
                                        IDictionary<string, object> jsonRes = JsonHelper.DeserializeJson(res.Result, typeof(IDictionary<string, object>)) as IDictionary<string, object>;
                                        foreach (ValidationSetting validationSetting in formValidationInfo.ValidationSettings)
                                        {
                                            string validList = formPropsInfo.Where(x => x.FormPropertyId == validationSetting.FormPropertyId).Select(x => x.FormPropertyName).FirstOrDefault();
                                            // Same mapping as the array case, read from the single
                                            // returned object.
                                            if (validList != null && jsonRes.ContainsKey(validationSetting.InfoPropertyName))
                                            {
                                                ((IDictionary<string, object>)obj)[validList] = jsonRes[validationSetting.InfoPropertyName];
                                            }
                                        }
                                    }
                                }

                                else if (formValidationInfo.ExecutionTypeId == (int)DataSources.Enums.ExecutionType.Report)
                                {
                                    // Report branch: placeholders in StaticFilter such as
                                    // {CustomerId} are filled from the record, so "CustomerId =
                                    // {CustomerId}" with 7 becomes "CustomerId = 7"; null values
                                    // become empty text and names absent from the body stay as
                                    // written.
                                    string filter = formValidationInfo.StaticFilter;
                                    if (filter.Contains('{'))
                                    {
                                        foreach (KeyValuePair<string, object> parameter in req_obj)
                                            filter = filter.Replace("{" + parameter.Key + "}", (parameter.Value == null) ? "" : parameter.Value.ToString());
                                    }

                                    ReportViewer reportObj = new ReportViewer
                                    {
                                        ReportId = formValidationInfo.ReportId,
                                        StaticFilter = filter,
                                        IsJson = true

                                    };

                                    // The report call gets a fresh request carrying only the
                                    // caller's identity and transaction, so it runs inside the
                                    // same transaction without srequest's filter.
                                    ActionRequest aRequest = new ActionRequest
                                    {
                                        Identity = srequest.Identity,
                                        Transaction = srequest.Transaction
                                    };

                                    // dynamic is used because the result is read by member name
                                    // (Result, Data) at run time.
                                    dynamic reportData1 = await reportManager.GetTableDataAsync(aRequest, reportObj);

                                    dynamic reportData = reportData1.Result;
                                    if (reportData != null)
                                    {
                                        // An empty Data string skips this validation without
                                        // changing the record or raising an error.
                                        if (reportData.Data != "")
                                        {
                                            IDictionary<string, object>[] jsonRes = JsonHelper.DeserializeJson(reportData.Data, 
                                                typeof(IDictionary<string, object>[])) as IDictionary<string, object>[];

                                            // Result type: copies report columns from the first
                                            // row into form properties; column names are
                                            // lowercased to match the parsed keys, so a column
                                            // named Total is read as total.
                                            if (formValidationInfo.ValidationTypeId == (int)Forms.Enums.ValidationType.Result)
                                            {
                                                foreach (ValidationSetting validationSetting in formValidationInfo.ValidationSettings)
                                                {
                                                    // Each setting fetches its form property and its
                                                    // report column by id, so there are two lookups per
                                                    // setting.
                                                    var formPropsInfo = await GetFormPropertyAsync(srequest, validationSetting.FormPropertyId);

                                                    var reportColumnInfo = await reportManager.GetReportColumnAsync(srequest, validationSetting.ReportColumnId);

                                                    var result = jsonRes[0].Where(x => x.Key == reportColumnInfo.Result.ReportColumnName.ToLower()).Select(x => x).FirstOrDefault();

                                                    // Only columns present in the row are written; other
                                                    // properties keep the record's value.
                                                    if (jsonRes[0].ContainsKey(reportColumnInfo.Result.ReportColumnName.ToLower()))
                                                    {
                                                        ((IDictionary<string, object>)obj)[formPropsInfo.Result.FormPropertyName] = result.Value;
                                                    }
                                                }
                                            }
                                            else if (formValidationInfo.ValidationTypeId == (int)Forms.Enums.ValidationType.Validation)
                                            {
                                                // Validation type: any returned report data means
                                                // the record fails, and {{column}} tokens in the
                                                // message take values from the first row, so "Code
                                                // {{code}} exists" with code A1 gives "Code A1
                                                // exists".
                                                string formValidationErrorMsg = formValidationInfo.ErrorMessage;
                                                if (formValidationErrorMsg.Contains("{{"))
                                                {
                                                    foreach (var item in jsonRes[0])
                                                        formValidationErrorMsg = formValidationErrorMsg.Replace("{{" + item.Key + "}}", (item.Value == null) ? "" : item.Value.ToString());
                                                }
                                                // The 417 response ends the method, so the remaining
                                                // validations are not run.
                                                return ActionResponse<ExpandoObject>.CreateErrorResponse("417", formValidationErrorMsg);
                                            }
                                        }
                                    }
                                    else
                                    {
                                        
                                        // A null report result is treated as a failure, unlike
                                        // empty data, which is passed over.
                                        return ActionResponse<ExpandoObject>.CreateErrorResponse("417", "Report Data Not Found.");
                                    }

                                }
                                else if (formValidationInfo.ExecutionTypeId == (int)DataSources.Enums.ExecutionType.Form)
                                {
                                    // Form branch: compares two fields of the body, or one field
                                    // against fixed text when FormPropertyId2 is 0.
                                    List<FormProperty> formPropsInfo = formInfo.Result.FormProperties;
                                    foreach (ValidationSetting validationSetting in formValidationInfo.ValidationSettings)
                                    {
                                        // The body must hold the setting's first property; its
                                        // text is converted to a typed value before comparing.
                                        string valueProperty = req_obj[validationSetting.FormPropertyName].ToString();
                                        string valueProperty2 = "";
                                        FormProperty tableformprop = formPropsInfo.Find(a => a.FormPropertyName == validationSetting.FormPropertyName);
                                        FormProperty tableformprop2 = new FormProperty();
                                        // With no second property, ValidationText is the constant,
                                        // and the placeholder FormProperty copies the first
                                        // property's types so the type check below passes.
                                        if (validationSetting.FormPropertyId2 == 0)
                                        {
                                            valueProperty2 = validationSetting.ValidationText;
                                            tableformprop2.DataTypeId = tableformprop.DataTypeId;
                                            tableformprop2.DataTypeUniqueId = tableformprop.DataTypeUniqueId;
                                        }
                                        else
                                        {
                                            valueProperty2 = req_obj[validationSetting.FormPropertyName2].ToString();
                                            tableformprop2 = formPropsInfo.Find(a => a.FormPropertyName == validationSetting.FormPropertyName2);
                                        }



                                        // Both sides need the same DataTypeId before conversion;
                                        // otherwise the whole request fails with 417.
                                        if (tableformprop.DataTypeId == tableformprop2.DataTypeId)
                                        {
                                            // For Result types, no comparison is made: the first
                                            // property is set from the constant text or from the
                                            // second field's raw value.
                                            if (ApplyType == (int)Forms.Enums.ValidationType.Validation)
                                            {


                                                // Each side is converted to the .NET type named by
                                                // DataTypeUniqueId, and dynamic resolves the
                                                // operators below at run time, so "10.5" and "8" as
                                                // System.Decimal compare numerically rather than as
                                                // text.
                                                dynamic typeValueProp = Convert.ChangeType(valueProperty, Type.GetType(tableformprop.DataTypeUniqueId));
                                                dynamic typeValueProp2 = Convert.ChangeType(valueProperty2, Type.GetType(tableformprop2.DataTypeUniqueId));

                                                // The operator names the condition that rejects the
                                                // record: with greater, 10.5 against 8 returns the
                                                // error, while 8 against 10.5 passes.
                                                switch (validationSetting.ExpOperator)
                                                {
                                                    case "equal":

                                                        if (typeValueProp == typeValueProp2)
                                                        {
                                                            return ActionResponse<ExpandoObject>.CreateErrorResponse("417", validationSetting.ErrorMessage);
                                                        }
                                                        break;
                                                    case "not_equal":

                                                        if (typeValueProp != typeValueProp2)
                                                        {
                                                            return ActionResponse<ExpandoObject>.CreateErrorResponse("417", validationSetting.ErrorMessage);
                                                        }
                                                        break;
                                                    case "greater":

                                                        if (typeValueProp > typeValueProp2)
                                                        {
                                                            return ActionResponse<ExpandoObject>.CreateErrorResponse("417", validationSetting.ErrorMessage);
                                                        }
                                                        break;
                                                    case "less":

                                                        if (typeValueProp < typeValueProp2)
                                                        {
                                                            return ActionResponse<ExpandoObject>.CreateErrorResponse("417", validationSetting.ErrorMessage);
                                                        }
                                                        break;
                                                    case "greater_or_equal":

                                                        if (typeValueProp >= typeValueProp2)
                                                        {
                                                            return ActionResponse<ExpandoObject>.CreateErrorResponse("417", validationSetting.ErrorMessage);
                                                        }
                                                        break;
                                                    case "less_or_equal":

                                                        if (typeValueProp <= typeValueProp2)
                                                        {
                                                            return ActionResponse<ExpandoObject>.CreateErrorResponse("417", validationSetting.ErrorMessage);
                                                        }
                                                        break;
                                                    default:
                                                        // An unrecognized operator neither fails the record
                                                        // nor changes it.
                                                        break;
                                                }
                                            }
                                            else if (ApplyType == (int)Forms.Enums.ValidationType.Result)
                                            {
                                                ((IDictionary<string, object>)obj)[validationSetting.FormPropertyName] = validationSetting.FormPropertyId2 == 0 ? (object)valueProperty2 : req_obj[validationSetting.FormPropertyName2];
                                            }
                                        }
                                        else
                                        {
                                            // Raised when the two compared form properties have
                                            // different data types.
                                            return ActionResponse<ExpandoObject>.CreateErrorResponse("417", "Data Types for FormProperties Not Matched in Validation Settings");
                                        }
                                    }
                                }

                            }
                        }
                    }
                }

                // Reached when no validation failed, or when the form has no primary key property;
                // obj carries every value written above.
                return ActionResponse<ExpandoObject>.CreateSuccessResponse("Success", obj);



            }
            catch (Exception ex)
            {
                // Any exception from the lookups, conversions or calls goes to the caller, and no
                // error response is built for it.
                throw ex;
            }
        }


    }
}
