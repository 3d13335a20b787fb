/*
 * Turns one submitted form field into a typed entry in the shared Parameters dictionary, which
 * maps column names to the values to save. The raw value is read from objDict, trimmed for text
 * and number boxes, and passed through default-value handling. Series fields then get a generated
 * code on create or lose their code entries on edit, and Select2 fields may add their text values.
 * Finally the string is converted to the column's .NET type. Parameters lives on the class, so
 * each call builds on entries left by earlier fields, and failures come back as error responses.
 */
using System.Dynamic;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Infos;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : IFormManager
    {
        /// <summary>
        /// ذخیره سازی فرم
        /// </summary>
        /// <param name="state">نوع کاربر</param>
        /// <param name="srequest">درخواست</param>
        /// <param name="formproperty">پراپرتی فرم</param>
        /// <param name="objDict">لیست الگوها</param>
        /// <param name="IsCreateForm">ایجاد فرم</param>
        /// <param name="FormInfo">اطلاعات فرم</param>
        /// <returns></returns>
        public async Task<ActionResponse<Dictionary<string, dynamic?>?>> AssigningAsync(State state, SelectRequest srequest,
            SimpleFormProperty formproperty, Dictionary<string, dynamic?> objDict, bool IsCreateForm = false,
            FormSaveObject? FormInfo = null)
        {
            // Fields with no column have nothing to store, so they succeed with a null result.
            if (string.IsNullOrEmpty(formproperty.PropColumnName))
                return ActionResponse<Dictionary<string, dynamic?>?>.CreateSuccessResponse("success", null);

            // Hidden fields not tied to a document property return Parameters unchanged.
            if (formproperty.ControlName == "HiddenField" && formproperty.DocPropertyId == 0)
                return ActionResponse<Dictionary<string, dynamic?>?>.CreateSuccessResponse("success", Parameters);

            #region SelectTextValue

            // The dictionary indexer throws KeyNotFoundException if objDict lacks this field,
            // outside the try below; a null value becomes an empty string.
            var SelectTextValue = objDict[formproperty.FormPropertyName]?.ToString() ?? "";
            if (formproperty.ControlName == "TextBox" || formproperty.ControlName == "NumberBox")
            {
                // Only space characters are trimmed, not tabs or newlines.
                SelectTextValue = SelectTextValue.TrimStart(' ');
                SelectTextValue = SelectTextValue.TrimEnd(' ');
            }

            #endregion
            // The returned string fully replaces the submitted value.
            var resCommon = await SetDefaultTypeValuesToFormPropertiesAsync(srequest, formproperty, SelectTextValue);
            SelectTextValue = resCommon;

            // An empty or "0" date becomes 1901-01-01, so the ChangeType call below produces a
            // real date instead of failing.
            if (formproperty.DataTypeUniqueId == "System.DateTime" && (SelectTextValue == "" || SelectTextValue == "0"))
                SelectTextValue = "1901-01-01";

            // This is the value already stored for this column, or "0" when it is absent or null,
            // and it serves as a fallback for series values.
            var longSelectTextValue = Parameters.ContainsKey(formproperty.PropColumnName)
                ? Parameters[formproperty.PropColumnName]?.ToString() ?? "0"
                : "0";

            if (IsCreateForm)
            {
                if (formproperty.ControlName == "Series"
                    && (SelectTextValue != "0"
                    || longSelectTextValue != "0"))
                {
                    #region SeriesCode

                    // For example, a submitted "0" with "12" already stored sends "12" to the
                    // generator.
                    SelectTextValue = SelectTextValue == "0" && longSelectTextValue != "0" ? longSelectTextValue : SelectTextValue;
                    var SeriesCode = await GenerateSeriesCodeAsync(srequest, formproperty.DocPropertyId, SelectTextValue, Parameters, FormInfo);

                    if (SeriesCode.Status == ResponseStatus.Error)
                        return ActionResponse<Dictionary<string, dynamic?>?>.CreateErrorResponse("error", SeriesCode.Message.ToString());

                    // The generator can return a whole new dictionary that replaces Parameters.
                    if (SeriesCode.Result != null)
                        Parameters = SeriesCode.Result;

                    #endregion
                }
            }
            else
            {
                #region Series

                if (formproperty.ControlName == "Series"
                    && (SelectTextValue != "0"
                    || longSelectTextValue != "0"))
                {
                    // The series code field is found by DocPropertyName, with FormPropertyName as
                    // the fallback.
                    var codename = string.IsNullOrEmpty(FormInfo?.SeriesSettings?.DocPropertyName)
                        ? FormInfo?.SeriesSettings?.FormPropertyName
                        : FormInfo?.SeriesSettings?.DocPropertyName;
                    var seriesFormProperty =
                        TableFormProps.Find(predicate: p => p.FormPropertyName.Equals(codename));
                    // On edit, the series code is dropped from both the submitted values and
                    // Parameters, so an edit stores no series code.
                    if (codename != null && objDict.ContainsKey(codename))
                        _ = objDict.Remove(codename!);

                    if (seriesFormProperty != null && Parameters.ContainsKey(seriesFormProperty.PropColumnName))
                    {
                        _ = Parameters.Remove(seriesFormProperty.PropColumnName);
                    }
                }

                #endregion
            }

            #region Select2

            // A Select2 field with a non-"0" value may get back a replaced dictionary.
            Parameters = formproperty.ControlName == "Select2" && SelectTextValue != "0"
                ? await AssigningSelect2TextValuesAsync(srequest, formproperty, SelectTextValue, Parameters)
                : Parameters;

            #endregion

            try
            {
                // For a nullable field whose DataTypeId is 3 or 4, a "0" is stored as null.
                if (SelectTextValue.ToString() == "0" && !formproperty.IsNotNull
                    && (formproperty.DataTypeId == 3 || formproperty.DataTypeId == 4))
                {
                    if (!Parameters.ContainsKey(formproperty.PropColumnName))
                        Parameters.Add(formproperty.PropColumnName, null);
                }
                else
                {
                    // If Type.GetType returns null or the text doesn't parse, the exception is
                    // caught and reported as a 417 error naming the field.
                    var changedType = Convert.ChangeType(SelectTextValue.ToString(), Type.GetType(formproperty.DataTypeUniqueId!));
                    // An entry that is already present wins, and the converted value is discarded.
                    if (!Parameters.ContainsKey(formproperty.PropColumnName))
                        Parameters.Add(formproperty.PropColumnName, changedType);
                }
            }
            catch (Exception ex)
            {
                return ActionResponse<Dictionary<string, dynamic?>?>.CreateErrorResponse("417", formproperty.FormPropertyName + " - " + ex.Message);
            }

            // For stageid, a "0" entry is removed again after conversion, so no stage value is
            // saved.
            if (formproperty.FormPropertyName == "stageid" && SelectTextValue == "0" && Parameters.ContainsKey(formproperty.PropColumnName))
                Parameters.Remove(formproperty.PropColumnName);

            return ActionResponse<Dictionary<string, dynamic?>?>.CreateSuccessResponse("success", Parameters);
        }
    }
}
