/*
 * Checks submitted form values against the form's property rules and reads and deletes the
 * cross-form validation records and their settings. ValidateAsync loads the form's properties,
 * groups them by table and checks each submitted value for required, regex and uniqueness rules,
 * collecting every message into one response. Most query methods add their condition to the filter
 * already on the incoming SelectRequest and write it back, so that request object is changed for
 * later calls that reuse it. DeleteFormValidationAsync removes the child settings before the
 * parent record.
 */
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Managers;

namespace Ellano.Platform.Forms.Managers
{
    internal partial class FormManager : BaseManager, IFormManager
    {
        /// <summary>
        /// Checks each submitted value and collects all failures rather than stopping at the first,
        /// so the caller gets one response listing every message. Keys in reqobj are matched to
        /// FormPropertyName; properties with no matching key are not checked.
        /// </summary>
        public async Task<ActionResponse> ValidateAsync(ActionRequest request, long FormId, ExpandoObject reqobj)
        {
            List<string> errors = new List<string>();
            SelectRequest srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };
            SelectResponse<List<SimpleFormProperty>> formpropinfo = await _GetFormPropertiesAsync(srequest, FormId);

            IDictionary<string, object> req = reqobj;
            IEnumerable<string> tables = formpropinfo.Result.Select(a => a.DocTypeTableName).Distinct();
            foreach (string table in tables)
            {
                // Rebuilt for each table so that removing static controls below does not change
                // formpropinfo.Result.
                List<SimpleFormProperty> tableformprops = formpropinfo.Result.FindAll(a => a.DocTypeTableName == table);

                // Static controls with DocPropertyId 0 are collected from every table. Remove does
                // nothing for entries that are not in tableformprops, so only this table's entries
                // are dropped.
                List<SimpleFormProperty> staticformproperties = formpropinfo.Result.FindAll(a => a.IsStaticControl && a.DocPropertyId == 0).Select(a => a).ToList();
                foreach (SimpleFormProperty staticcon in staticformproperties)
                {
                    tableformprops.Remove(staticcon);
                }

                if (tableformprops.Count > 0)
                {
                    // The primary key column name is taken from the first property of this table.
                    string pkcolumn = formpropinfo.Result.Find(a => a.DocTypeTableName == table).PrimaryKeyColumn;
                    // Tables that contain a SubForm control are skipped entirely.
                    bool isSubform = tableformprops.Find(a => a.ControlName == "SubForm") is not null;
                    if (!isSubform)
                    {

                        // Holds the type name used to convert the record's primary key value for
                        // the uniqueness query.
                        string Pk_DatatypeUniqueKey = formpropinfo.Result.Find(a => a.DocTypeTableName == table && a.DocPropertyName == pkcolumn).DataTypeUniqueId;

                        foreach (var pr in tableformprops)
                        {
                            List<KeyValuePair<string, object>> reqlist = req.ToList();
                            // FirstOrDefault returns a default pair with a null Key when nothing
                            // matches, which the next check treats as "not submitted".
                            KeyValuePair<string, object> validList = reqlist.FirstOrDefault(x => x.Key == pr.FormPropertyName);
                            if (!string.IsNullOrEmpty(validList.Key))
                            {
                                bool isrequired = pr.IsRequired;
                                // A null value becomes "", so required and regex checks treat null
                                // and empty alike.
                                string validListString = validList.Value != null ? validList.Value.ToString() : "";
                                if (isrequired && string.IsNullOrEmpty(validListString))
                                {
                                    errors.Add(pr.LabelName + " is Required");
                                }

                                // The regex also runs on empty values. A field that is not
                                // required but left blank still fails if its pattern cannot match
                                // "".
                                if (!string.IsNullOrEmpty(pr.RegularExp))
                                {
                                    Regex regexpr = new Regex(pr.RegularExp);
                                    if (!regexpr.IsMatch(validListString))
                                    {
                                        errors.Add(pr.ErrorMessage);
                                    }
                                }

                                // Uniqueness is checked only for non-empty values. The query looks
                                // for other rows with the same value, excluding the record being
                                // saved through the primary-key inequality.
                                if (pr.IsUnique && !string.IsNullOrEmpty(validListString))
                                {
                                    List<Parameter> parameters = new List<Parameter>();
                                    // DataTypeUniqueId holds a .NET type name such as
                                    // "System.String" and is resolved with Type.GetType. The
                                    // submitted text is converted to that type for the parameter.
                                    parameters.Add(new Parameter("@" + pr.DocPropertyName, System.Convert.ChangeType(validList.Value.ToString(), System.Type.GetType(pr.DataTypeUniqueId))));
                                    // The primary key value is read straight from the request by
                                    // column name, so the request must contain a key equal to
                                    // pkcolumn.
                                    parameters.Add(new Parameter("@" + pkcolumn, System.Convert.ChangeType(req[pkcolumn].ToString(), System.Type.GetType(Pk_DatatypeUniqueKey))));

                                    object value = validList.Value;
                                    Select sql = new Select(pr.DocTypeTableName).AllColumns().Where(pr.PropColumnName, value).Where(!Exp.Eq(pr.PrimaryKeyColumn, req[pkcolumn].ToString()));
                                    // For string properties the equality query is replaced by a
                                    // LIKE query.
                                    if (pr.DataTypeUniqueId == "System.String")
                                    {
                                        // For strings, a LIKE match is used. The parameter is
                                        // updated to match.
                                        sql = new Select(pr.DocTypeTableName).AllColumns().Where(Exp.Like(pr.PropColumnName, value.ToString())).Where(!Exp.Eq(pr.PrimaryKeyColumn, req[pkcolumn].ToString()));

                                        // The parameter's converted value is swapped for the raw
                                        // submitted value.
                                        parameters.Find(x => x.ParameterName == "@" + pr.DocPropertyName).Value = value;
                                    }

                                    DataTable dt = await GetDataTableAsync(srequest, sql, parameters);
                                    // Any returned row means another record already holds this
                                    // value.
                                    if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
                                    {
                                        errors.Add(pr.LabelName + " Already Exists");
                                    }
                                }
                            }
                        }
                    }
                }
            }
            // Any collected message makes the whole validation fail. The messages go back in the
            // error response.
            if (errors != null && errors.Count > 0)
            {
                return ActionResponse.CreateErrorResponse("Error", errors);
            }
            else
            {
                return ActionResponse.CreateSuccessResponse("Success");
            }
        }
        #region Formvalidation
        [SelectMethod(UniqueName = "ellano_platform_forms_getformvalidation", ApiName = "get formvalidation", ModuleName = "forms", PackageName = "ellano", AppName = "platform", MethodName = "formvalidation", Description = "get formvalidation by formvalidationid", HasIdValue = true)]
        public async Task<SelectResponse<FormValidation>> GetFormValidationAsync(SelectRequest srequest, long FormValidationId)
        {
            // The id condition is ANDed onto the caller's existing filter.
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(FormValidation.Property.FormValidationId.ToString(), FormValidationId);
            srequest.Filter(exp);

            SelectResponse<FormValidation> result = await GetSingleAsync<FormValidation>(srequest);

            // This replaces the filter rather than extending it, so the settings query uses only
            // the FormValidationId condition. srequest is left holding that filter.
            srequest.Filter(Exp.Eq(ValidationSetting.Property.FormValidationId.ToString(), FormValidationId));

            SelectResponse<List<ValidationSetting>> validationSettingsInfo = await GetListAsync<ValidationSetting>(srequest);

            // Result.Result is dereferenced here, so a lookup that returns no record is not
            // handled.
            result.Result.ValidationSettings = validationSettingsInfo.Result;

            return result;
        }

        /// <summary>
        /// Loads a form's validations and then fetches each validation's settings one at a time.
        /// </summary>
        public async Task<SelectResponse<List<FormValidation>>> GetFormValidationsWithSettingsAsync(SelectRequest srequest, long FormId)
        {
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(FormValidation.Property.FormId.ToString(), FormId);
            srequest.Filter(exp);

            SelectResponse<List<FormValidation>> newResult = new();

            SelectResponse<List<FormValidation>> result = await GetListAsync<FormValidation>(srequest);

            newResult.Result = new();

            foreach (FormValidation formvalidation in result.Result)
            {
                // The same srequest is passed for every validation. GetValidationSettingsAsync
                // ANDs its FormValidationId condition onto whatever filter srequest holds at that
                // moment.
                SelectResponse<List<ValidationSetting>> validationSettingsInfo = await GetValidationSettingsAsync(srequest, formvalidation.FormValidationId);

                formvalidation.ValidationSettings = validationSettingsInfo.Result;

                newResult.Result.Add(formvalidation);
            }
            return newResult;
        }

        /// <summary>
        /// Deletes a cross-form validation with its settings.
        /// </summary>
        public async Task<ActionResponse<FormValidation>> DeleteFormValidationAsync(ActionRequest request, long FormValidationId)
        {
            // The settings are loaded through a SelectRequest built from the action request, so
            // they are read and deleted within the same request context.
            var settings = await GetValidationSettingsAsync(SelectRequest.FromRequest(request), FormValidationId);
            // A null settings list is treated as empty, and the parent is still deleted.
            foreach (ValidationSetting setting in settings.Result ?? new List<ValidationSetting>())
            {
                // Settings are deleted first and one at a time. The first failed delete returns a
                // "417" error before the parent is touched, and settings already deleted in this
                // loop are not restored here.
                var deleted = await _repository.DeleteAsync<Entities.ValidationSettingEntity>(request, setting.ValidationSettingId);
                if (deleted.Status != ResponseStatus.Success)
                    return ActionResponse<FormValidation>.CreateErrorResponse("417", deleted.Message);
            }
            // The parent record is deleted only after all of its settings are gone.
            var result = await _repository.DeleteAsync<Entities.FormValidationEntity>(request, FormValidationId);
            if (result.Status != ResponseStatus.Success)
                return ActionResponse<FormValidation>.CreateErrorResponse("417", result.Message);
            return ActionResponse<FormValidation>.CreateSuccessResponse("Form validation deleted successfully", null);
        }

        /// <summary>
        /// Returns the validations of one form without their settings, ANDing the FormId condition
        /// onto the caller's filter.
        /// </summary>
        public async Task<SelectResponse<List<FormValidation>>> GetFormValidationsAsync(SelectRequest srequest, long FormId)
        {
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(FormValidation.Property.FormId.ToString(), FormId);
            srequest.Filter(exp);

            return await GetListAsync<FormValidation>(srequest);
        }

        #endregion

        #region ValidationSetting
        /// <summary>
        /// Fetches one setting by id, ANDed onto any filter the request already carries.
        /// </summary>
        public async Task<SelectResponse<ValidationSetting>> GetValidationSettingAsync(SelectRequest srequest, long ValidationSettingId)
        {
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(ValidationSetting.Property.ValidationSettingId.ToString(), ValidationSettingId);
            srequest.Filter(exp);
            return await GetSingleAsync<ValidationSetting>(srequest);
        }

        /// <summary>
        /// Lists the settings of one validation. It extends rather than replaces srequest's filter,
        /// so conditions already on the request narrow the result.
        /// </summary>
        public async Task<SelectResponse<List<ValidationSetting>>> GetValidationSettingsAsync(SelectRequest srequest, long FormValidationId)
        {
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(ValidationSetting.Property.FormValidationId.ToString(), FormValidationId);
            srequest.Filter(exp);
            return await GetListAsync<ValidationSetting>(srequest);
        }

        #endregion
    }

}
