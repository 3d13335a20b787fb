/*
 * Runs a form's validation settings against submitted values. Each setting pairs a form property
 * with either a second property or a fixed text, looks both up in the form's property list, and
 * requires their data type ids to match. With validation type 2 the two values are converted to a
 * runtime type and compared, and the first comparison that holds ends the run with a 417 error
 * carrying the setting's message. With type 1 the second value is written into the info object
 * instead. If no setting stops the loop, a success response wraps the info object.
 */
using System.Collections.Generic;
using System.Dynamic;
using System;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Managers;
using Microsoft.Extensions.Configuration;


namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {
    

        public async Task<ActionResponse<ExpandoObject>> ExecuteFormValidationAsync(SelectRequest request, FormValidation formValidationInfo,
            IDictionary<string, object> reqObj, ExpandoObject InfoObj, FormSaveObject formObj)
        {

            List<SimpleFormProperty> formPropsInfo = formObj.FormProperties;
            // Only 2 (compare) and 1 (copy) act on values; any other id just checks that data
            // types match for each setting.
            int ApplyType = formValidationInfo.ValidationTypeId;

            foreach (var validationSetting in formValidationInfo.ValidationSettings)
            {
                // The first value is turned into a string here so Convert.ChangeType can parse it
                // into the property's type later.
                var valueProperty = reqObj[validationSetting.FormPropertyName].ToString();
                string valueProperty2 = "";
                SimpleFormProperty tableformprop = formPropsInfo.Find(a => a.FormPropertyName == validationSetting.FormPropertyName);
                SimpleFormProperty tableformprop2 = new SimpleFormProperty();
                // A zero second id means the comparison is against the literal ValidationText. The
                // first property's type ids are copied onto a blank property so the type check
                // passes and the text is parsed as that same type.
                if (validationSetting.FormPropertyId2 == 0)
                {
                    valueProperty2 = validationSetting.ValidationText;
                    tableformprop2.DataTypeId = tableformprop.DataTypeId;
                    tableformprop2.DataTypeUniqueId = tableformprop.DataTypeUniqueId;
                }
                else
                {
                    valueProperty2 = reqObj[validationSetting.FormPropertyName2].ToString();
                    // Otherwise both the second value and its type ids come from the property
                    // named FormPropertyName2.
                    tableformprop2 = formPropsInfo.Find(a => a.FormPropertyName == validationSetting.FormPropertyName2);
                }
                // A mismatch stops the whole run with an error, whichever validation type applies,
                // and skips the remaining settings.
                if (tableformprop.DataTypeId == tableformprop2.DataTypeId)
                {
                    if (ApplyType == 2)
                    {

                        // DataTypeUniqueId is resolved as a type name. For example, with
                        // System.Int32, "10" becomes 10, and against ValidationText "5" under
                        // "greater", 10 > 5 holds and the error is returned.
                        dynamic typeValueProp = Convert.ChangeType(valueProperty, Type.GetType(tableformprop.DataTypeUniqueId));
                        // Holding both values as dynamic lets the operators below bind at runtime
                        // to the converted type's own comparisons.
                        dynamic typeValueProp2 = Convert.ChangeType(valueProperty2, Type.GetType(tableformprop2.DataTypeUniqueId));


                        // An operator text matching no case leaves the setting passing silently.
                        switch (validationSetting.ExpOperator)
                        {
                            case "equal":
                                // Each setting describes the failing condition: a comparison that
                                // evaluates true produces the error response.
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
                        }
                    }
                    else if (ApplyType == 1)
                    {
                        ((IDictionary<string, object>)InfoObj)[validationSetting.FormPropertyName] = validationSetting.FormPropertyId2 == 0 ? valueProperty2 : reqObj[validationSetting.FormPropertyName2];
                    }
                }
                else
                {
                    // This fixed message is returned whenever the two properties' DataTypeId
                    // values differ.
                    return ActionResponse<ExpandoObject>.CreateErrorResponse("417", "Data Types for FormProperties Not Matched in Validation Settings");
                }
            }

            // InfoObj is returned as passed in, plus any values written under validation type 1.
            return ActionResponse<ExpandoObject>.CreateSuccessResponse("sucess", InfoObj);
        }


    }
}
