/*
 * Stores field validation rules and checks submitted form values against the form's properties.
 * The lookup methods read Validation rows by id, by pattern plus form property, or as lists, and
 * SaveValidationAsync inserts or updates one rule inside the request's transaction.
 * ValidationAsync works directly from the property metadata in a FormSaveObject, not from stored
 * Validation rows. It checks required values, regular expressions and uniqueness for each document
 * table, then returns every error message together.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Text.RegularExpressions;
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
using Validation = Ellano.Platform.Forms.Infos.Validation;
using DataTable = System.Data.DataTable;

namespace Ellano.Platform.Forms.Managers
{
    /// <summary>
    /// FormManager Manager
    /// </summary>
    partial class FormManager
    {
        #region Validations

        public async Task<SelectResponse<Validation>> GetValidationAsync(SelectRequest request, string RegularExpression, long FormPropertyId)
        {
            // Both conditions are ANDed onto the caller's existing filter, and a single matching
            // rule is returned.
            Exp exp = request.Filter();
            exp &= Exp.And(
                    Exp.Eq(Validation.Property.RegularExp.ToString(), RegularExpression),
                    Exp.Eq(Validation.Property.FormPropertyId.ToString(), FormPropertyId)
                );
            request.Filter(exp);
            return await base.GetSingleAsync<Validation>(request);
        }

        public async Task<SelectResponse<Validation>> GetValidationAsync(SelectRequest request, long ValidationId)
        {
            // This replaces any filter already on the request, unlike the other lookups, which
            // extend it.
            request.Filter(Exp.Eq(Validation.Property.ValidationId.ToString(), ValidationId));
            return await base.GetSingleAsync<Validation>(request);
        }

        public async Task<SelectResponse<List<Validation>>> GetValidationsAsync(SelectRequest request)
        {
            return await base.GetListAsync<Validation>(request);
        }

        public async Task<SelectResponse<List<Validation>>> GetValidationsAsync(SelectRequest request, long DocPropertyId)
        {
            Exp exp = request.Filter();
            // The value passed as DocPropertyId is matched against the FormPropertyId column.
            exp &= Exp.Eq(Validation.Property.FormPropertyId.ToString(), DocPropertyId);
            request.Filter(exp);
            return await base.GetListAsync<Validation>(request);
        }

        public async Task<ActionResponse<Validation>> SaveValidationAsync(ActionRequest request, Ellano.Platform.Forms.Requests.Validation reqobj)
        {
            try
            {
                SelectRequest srequest = SelectRequest.FromRequest(request);
                long ValidationId = reqobj.ValidationId;
                using (var requestTrans = await request.BeginTransactionAsync())
                {
                    ValidationEntity entity;
                    // An id of 0 means insert; any other id loads the stored entity and updates
                    // it.
                    if (ValidationId == 0)
                    {
                        entity = new ValidationEntity();
                        entity.__IsNewEntity = true;
                    }
                    else
                    {
                        entity = await _repository.GetAsync<ValidationEntity>(srequest, reqobj.ValidationId);
                        ValidationId = entity.__Id;
                        entity.__IsNewEntity = false;

                    }
                    entity.__Id = ValidationId;
                    entity.ValidationType = reqobj.ValidationType;
                    entity.ErrorMessage = reqobj.ErrorMessage;
                    entity.RegularExp = reqobj.RegularExp;
                    entity.FormPropertyId = reqobj.FormPropertyId;
                    // RemoteId is written only when it is non-empty, so an update that omits it
                    // keeps the stored value.
                    if (!string.IsNullOrEmpty(reqobj.RemoteId))
                    {
                        entity.remoteid = reqobj.RemoteId;
                    }
                    var result = await _repository.SaveAsync<ValidationEntity>(request, entity);
                    if (result.Status == ResponseStatus.Success)
                    {
                        // The saved rule is read back through the same transaction before the
                        // commit, so the response reflects the uncommitted row.
                        var validationInfo = await GetValidationAsync(srequest, result.Result.__Id);

                        if (requestTrans.StartedLocal)
                            await request.CommitTransactionAsync();

                        return ActionResponse<Validation>.CreateSuccessResponse("ValidationType saved successfully", validationInfo.Result);
                    }
                    else
                    {
                        if (requestTrans.StartedLocal)
                            await request.RollbackTransactionAsync();

                        return ActionResponse<Validation>.CreateErrorResponse("417", "Failed");//expectation failed

                    }
                }
            }
            catch (Exception ex)
            {
                throw ex;
            }
        }

        public async Task<ActionResponse> ValidationAsync(ActionRequest request, ExpandoObject reqobj, FormSaveObject FormObj)
        {
            List<string> errors = new List<string>();
            // Queries run on the caller's transaction and identity, so uniqueness checks can see
            // rows written earlier in the same transaction.
            SelectRequest srequest = new SelectRequest(request.Transaction) { Identity = request.Identity };

            List<SimpleFormProperty> formpropinfo = FormObj.FormProperties;
            IDictionary<String, Object> req = (IDictionary<String, Object>)reqobj;
            // Properties are checked one document table at a time, grouped by DocTypeTableName.
            IEnumerable<string> tables = formpropinfo.Select(a => a.DocTypeTableName).Distinct();

            foreach (var table in tables)
            {
                var tableformprops = formpropinfo.FindAll(a => a.DocTypeTableName == table);
                // Static controls without a DocPropertyId are taken from the whole property list
                // and removed from each table's group, because they have no column to check.
                List<SimpleFormProperty> staticformproperties = formpropinfo.FindAll(a => a.IsStaticControl == true && a.DocPropertyId == 0).Select(a => a).ToList();

                foreach (var staticcon in staticformproperties)
                {
                    tableformprops.Remove(staticcon);
                }
                if (tableformprops.Count > 0)
                {
                    string pkcolumn = formpropinfo.Find(a => a.DocTypeTableName == table).PrimaryKeyColumn;
                    // A table whose group contains a SubForm control is skipped entirely,
                    // including any required or regex checks on its other properties.
                    bool isSubform = tableformprops.Find(a => a.ControlName == "SubForm") != null ? true : false;
                    if (!isSubform)
                    {
                        // The data type of the table's primary key, later used to convert the
                        // submitted key value for the uniqueness query.
                        var Pk_DatatypeUniqueKey = formpropinfo.Find(a => a.DocTypeTableName == table && a.DocPropertyName == pkcolumn).DataTypeUniqueId;

                        foreach (var pr in tableformprops)
                        {
                            List<KeyValuePair<string, object>> reqlist = req.ToList();
                            // FirstOrDefault on KeyValuePair gives a default pair with a null Key
                            // when the field is absent, which routes to the required-only check
                            // below.
                            var validList = reqlist.FirstOrDefault(x => x.Key == pr.FormPropertyName);

                            if (!string.IsNullOrEmpty(validList.Key))
                            {
                                bool isrequired = pr.IsRequired;
                                var validListString = validList.Value != null ? validList.Value.ToString() : "";
                                // A null value counts as empty, so a required field sent as null
                                // fails the same way as a missing one.
                                if (isrequired && string.IsNullOrEmpty(validListString))
                                {
                                    errors.Add(pr.LabelName + " is Required");
                                }
                                // The pattern is tested only against non-empty values, so an
                                // optional empty field never fails its regex.
                                if (!string.IsNullOrEmpty(pr.RegularExp) && !string.IsNullOrEmpty(validListString))
                                {
                                    Regex regexpr = new Regex(pr.RegularExp);

                                    if (!regexpr.IsMatch(validListString))
                                    {
                                        errors.Add(pr.ErrorMessage);
                                    }
                                }

                                if (pr.IsUnique && !string.IsNullOrEmpty(validListString))
                                {
                                    List<Parameter> parameters = new List<Parameter>();
                                    // The value is converted to the .NET type named by
                                    // DataTypeUniqueId, such as "System.Int64". The request must
                                    // also carry the table's primary key, or req[pkcolumn] throws.
                                    object changeTypeVal = Convert.ChangeType(validListString, Type.GetType(pr.DataTypeUniqueId));
                                    parameters.Add(new Parameter("@" + pr.DocPropertyName, changeTypeVal));
                                    var changeTypeVal2 = Convert.ChangeType(req[pkcolumn].ToString(), Type.GetType(Pk_DatatypeUniqueKey));

                                    parameters.Add(new Parameter("@" + pkcolumn, changeTypeVal2));
                                    string value = validListString;
                                    // Finds other rows with the same column value by excluding the
                                    // current primary key, so re-saving a record doesn't conflict
                                    // with itself.
                                    var sql = new Select(pr.DocTypeTableName)
                                    .AllColumns()
                                    .Where(pr.PropColumnName, value)
                                    .Where(!Exp.Eq(pr.PrimaryKeyColumn, req[pkcolumn].ToString()));

                                    // For strings, LIKE replaces equality, with the parameter
                                    // updated to match.
                                    if (pr.DataTypeUniqueId == "System.String")
                                    {
                                        sql = new Select(pr.DocTypeTableName)
                                    .AllColumns()
                                    .Where(Exp.Like(pr.PropColumnName, value.ToString()))
                                    .Where(!Exp.Eq(pr.PrimaryKeyColumn, req[pkcolumn].ToString()));

                                        // The parameter goes back to the raw string, because the
                                        // LIKE comparison uses the text value, not a converted
                                        // one.
                                        parameters.Find(x => x.ParameterName == "@" + pr.DocPropertyName).Value = value;
                                    }

                                    DataTable dt = await GetDataTableAsync(srequest, sql, parameters);

                                    if (dt != null && dt.Rows != null && dt.Rows.Count > 0)
                                    {
                                        errors.Add(pr.LabelName + " Already Exists");
                                    }
                                }
                            }
                            else
                            {

                                if (pr.IsRequired)
                                {
                                    errors.Add(pr.LabelName + " is Required");
                                }
                            }
                        }
                    }
                }
            }
            // Errors from all tables are returned together, so the caller sees every failed field
            // at once rather than only the first.
            if (errors != null && errors.Count > 0)
            {

                return ActionResponse.CreateErrorResponse("Error", errors);

            }

            return ActionResponse.CreateSuccessResponse("Success");
            #endregion
        }
    }
}
