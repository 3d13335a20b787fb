/*
 * Imports each row of an uploaded data table into a chain of connected dynamic forms, using one
 * transaction per row. For every row, each connected form gets a dynamic body built from its
 * import columns. A column supplies a default value, a custom JSON mapping (static-control option
 * list or date format), or a plain cell value, and unique columns also trigger a lookup for an
 * existing record. A form whose unique value matches a record, when it is not the last form, is
 * carried forward with its lookup queries instead of being saved; all other forms go through
 * SaveDynFormAsync. A failure rolls back the row (when the transaction started locally) and writes
 * a data API log entry; successful rows are collected. After all rows, the import entity's error
 * count is updated and a trailing ImportRow holding only the ImportId is appended.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Portability.Entities;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.Portability.Providers;
using ImportRow = Ellano.Platform.Portability.Providers.ImportRow;
using ImportColumn = Ellano.Platform.Portability.Infos.ImportColumn;
using ConnectedForm = Ellano.Platform.Portability.Infos.ConnectedForm;
using Query = Ellano.Platform.Portability.Providers.Query;
using LogStatus = Ellano.Platform.Data.ResponseStatus;
using ApiType = Ellano.Platform.DataSources.Enums.ApiType;

namespace Ellano.Platform.Portability.Managers
{
    internal partial class PortabilityManager
    {
        /// <summary>
        /// Returns one ImportRow per successfully imported data row, in row order, followed by a
        /// final ImportRow that carries only ImportId. IsParentTenant only decides whether column
        /// processing stops once a non-final form matches an existing record.
        /// </summary>
        public async Task<List<ImportRow>> ImportAsync(ActionRequest request, Requests.ImportMaster obj, bool IsParentTenant)
        {
            bool isRowError = false;
            bool isExistingRecord = false;
            string resultError = "";
            // Built from the request before any per-row transaction is opened, and used only at
            // the end to reload the import entity.
            var reqSource = SelectRequest.FromRequest(request);
            // One log object is shared by every failed row, so a field set only in the catch block
            // (StackTrace, InnerException) keeps its last value for later failures that do not
            // reach the catch.
            var dataApiLog = new DataApiLog();
            var formManager = DependencyConfig.Resolve<IFormManager>();
            var docTypeManager = DependencyConfig.Resolve<IDocTypeManager>();
            var ResultImport = new List<ImportRow>();

            DataTable excelData = obj.ExcelData;
            List<ConnectedForm> connectedForms = obj.ConnectedForms;
            Dictionary<long, List<FormProperty>> formProperties = obj.FormProperties;
            Dictionary<long, List<ImportColumn>> importColumns = obj.ImportColumns;
            Import import = obj.Import;

            // Counts failed rows across the whole import; it is written to ImportEntity.ErrorCount
            // after the loop.
            int erroCnt = 0;
            for (int excelRowId = 0; excelRowId < excelData.Rows.Count; excelRowId++)
            {

                var importRow = new ImportRow();
                var formsDataList = new List<Portability.Providers.FormData>();
                isRowError = false;
                isExistingRecord = false;
                
                // Each data row gets its own transaction, so one failing row is rolled back
                // without undoing rows already committed.
                using (var tr = await request.BeginTransactionAsync())
                {
                    try
                    {
                        // Built inside the transaction and used for the per-row reads: form
                        // metadata, unique-value lookups and autocomplete properties.
                        var formRequest = SelectRequest.FromRequest(request);

                        for (int formIndex = 0; formIndex < connectedForms.Count; formIndex++)
                        {
                            var formData = new Portability.Providers.FormData();
                            var queryList = new List<Query>();

                            // Reset for each form, so only the current form's unique lookup
                            // decides whether it is saved or carried forward.
                            isExistingRecord = false;

                            var form = connectedForms[formIndex];

                            // Keys of this dynamic body are form property names plus the primary
                            // key column and "versionguid". Values are added column by column, so
                            // a later column can overwrite an earlier one.
                            dynamic fData = new ExpandoObject();

                            var formId = form.FormId;

                            // Form metadata is fetched again for every form of every row; it
                            // supplies the document type name and primary key column used below.
                            var forms = await formManager.GetFormAsync(formRequest, formId);

                            var docName = forms.Result.DocTypeName;
                            var pkName = forms.Result.PrimaryKeyColumn;

                            // The dictionary indexers throw KeyNotFoundException if formId has no
                            // entry; the catch block then counts the row as failed.
                            var columns = importColumns[formId];
                            var properties = formProperties[formId];
                            var uniqueFormPropertys = properties.Where(a => a.IsUnique).ToList();

                            foreach (var column in columns)
                            {
                                // May be null when the column's FormPropertyId is not among the
                                // form's properties; only the default-value branch checks for
                                // that.
                                var fProperty = properties.Where(a => a.FormPropertyId == column.FormPropertyId).FirstOrDefault();

                                if (column.IsDefault)
                                {
                                    if (fProperty != null)
                                    {
                                        // A default never replaces a value already placed by an
                                        // earlier column. A plain cell value assigned later in the
                                        // loop still overwrites the default.
                                        if (!((IDictionary<string, object>)fData).ContainsKey(fProperty.FormPropertyName))
                                        {
                                            // The comparison ignores case, so "ImportGuid" or
                                            // "IMPORTGUID" also puts the import's VersionGuid into
                                            // the field instead of the literal text.
                                            if (column.DefaultValue.ToLower() == "importguid")
                                            {
                                                ((IDictionary<string, object>)fData)[fProperty.FormPropertyName] = import.VersionGuid;
                                            }
                                            else
                                            {
                                                ((IDictionary<string, object>)fData)[fProperty.FormPropertyName] = column.DefaultValue;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A default column whose property cannot be resolved fails
                                        // the whole row: the count and message are set, and the
                                        // transaction is rolled back before leaving the loops.
                                        erroCnt += 1;
                                        isRowError = true;
                                        resultError = column.FormPropertyName + "- FormProperty is Null";
                                        dataApiLog.StatusCode = (int)LogStatus.Warning;
                                        if (tr.StartedLocal)
                                        {
                                            await request.RollbackTransactionAsync();
                                        }
                                        // The column loop is left here, then the form loop.
                                        break;
                                    }
                                }
                                else if (!string.IsNullOrEmpty(column.CustomJson))
                                {
                                    if (fProperty.IsStaticControl)
                                    {
                                        // CustomJson is read as a map from option keys to values.
                                        // Each value is either the name of a data-table column or
                                        // a literal.
                                        dynamic jsonObject = Ellano.Core.Helpers.JsonHelper.DeserializeJson(column.CustomJson, typeof(Dictionary<string, object>));
                                        List<Dictionary<string, object>> newOptionList = new List<Dictionary<string, object>>();
                                        Dictionary<string, object> newOption = new Dictionary<string, object>();
                                        foreach (var item in jsonObject as Dictionary<string, object>)
                                        {
                                            var aliasName = item.Value.ToString();
                                            var column1 = columns.Where(a => a.ColumnName == aliasName).FirstOrDefault();
                                                    
                                            object value = "";
                                            // A value naming a column of the data table is
                                            // replaced by that row's cell; any other value is kept
                                            // as written. For example {"text":"City","kind":"x"}
                                            // with a City cell of "Oslo" becomes
                                            // [{"text":"Oslo","kind":"x"}].
                                            if (excelData.Columns.Contains(aliasName))
                                                value = excelData.Rows[excelRowId][aliasName];
                                            else
                                                value = item.Value;

                                            newOption[item.Key] = value;
                                        }
                                        newOptionList.Add(newOption);
                                        ((IDictionary<string, object>)fData)[fProperty.FormPropertyName] = System.Text.Json.JsonSerializer.Serialize(newOptionList);
                                        jsonObject = null;
                                        newOptionList = null;
                                        newOption = null;
                                    }
                                    else if (fProperty.DataTypeId == 7/*DateTime*/)
                                    {
                                        if (excelData.Columns.Contains(column.ColumnName))
                                        {
                                            string DateStringValue = excelData.Rows[excelRowId][column.ColumnName].ToString();
                                            // DateTime.Parse uses the current culture and throws
                                            // on text it cannot read. The exception reaches the
                                            // catch block and fails the row.
                                            DateTime outDate = DateTime.Parse(DateStringValue);
                                            ((IDictionary<string, object>)fData)[fProperty.FormPropertyName] = outDate.ToString(column.CustomJson.ToString());
                                            DateStringValue = null;
                                        }
                                    }
                                    // Custom JSON columns skip the unique lookup, the plain cell
                                    // copy and the autocomplete step below.
                                    continue;
                                }
                                else
                                {
                                    // Only columns bound to a unique form property look up an
                                    // existing record in the property's document table, matching
                                    // on its document property and the cell value.
                                    if (uniqueFormPropertys.Where(a => a.FormPropertyId == column.FormPropertyId).ToList().Count() != 0)
                                    {
                                        var sql = new Ellano.Data.Sql.Select(fProperty.DocTypeName).AllColumns().Where(fProperty.DocPropertyName, excelData.Rows[excelRowId][column.ColumnName]);
                                        List<Parameter> parameters1 = new List<Parameter> { new Parameter(fProperty.DocPropertyName, excelData.Rows[excelRowId][column.ColumnName]) };
                                        var dt = await GetDataTableAsync(formRequest, sql, parameters1);

                                        Dictionary<string, object> fData1 = new Dictionary<string, object>();

                                        var query = new Ellano.Platform.Portability.Providers.Query();
                                        query.QueryString = sql;
                                        query.Parameters = parameters1;
                                        query.PrimaryKeyColumn = fProperty.PrimaryKeyColumn;

                                        // The lookup query is kept whether or not it finds a row.
                                        // It ends up in FormData.Queries for this form.
                                        queryList.Add(query);

                                        if (dt != null)
                                        {
                                            if (dt.Rows.Count > 0)
                                            {
                                                // On the last connected form, a match puts the
                                                // existing record's key into the body that is then
                                                // saved. On earlier forms, a match marks the form as
                                                // existing, so it is not saved.
                                                if ((formIndex + 1) == connectedForms.Count)
                                                {
                                                    ((IDictionary<string, object>)fData)[fProperty.PrimaryKeyColumn] = dt.Rows[0][fProperty.PrimaryKeyColumn];
                                                }
                                                else
                                                {
                                                    isExistingRecord = true;
                                                    ((IDictionary<string, object>)fData)["versionguid"] = dt.Rows[0]["versionguid"].ToString();

                                                    // For a non-parent tenant, the remaining columns of
                                                    // this form are skipped once a match is found, so
                                                    // the carried-forward body holds only the values set
                                                    // so far.
                                                    if (!IsParentTenant)
                                                        break;
                                                }
                                            }
                                            else
                                            {
                                                ((IDictionary<string, object>)fData)[pkName] = 0;
                                                ((IDictionary<string, object>)fData)["versionguid"] = Guid.NewGuid().ToString();
                                            }
                                        }
                                        else
                                        {
                                            ((IDictionary<string, object>)fData)[pkName] = 0;
                                        }

                                        sql = null;
                                        parameters1 = null;
                                        dt = null;
                                        fData1 = null;
                                        query = null;
                                    }

                                    // A column absent from the data table leaves the property
                                    // unset; if it is present, the cell overwrites any value set
                                    // earlier for the same property.
                                    if (excelData.Columns.Contains(column.ColumnName))
                                        ((IDictionary<string, object>)fData)[fProperty.FormPropertyName] = excelData.Rows[excelRowId][column.ColumnName];



                                    // This is looked up for every plain column. When the property
                                    // has autocomplete info, the related property named by that
                                    // info gets 0 unless some column has already set it.
                                    var autoCompleteInfo = await formManager.GetAutoCompletePropertyByIdAsync(formRequest, fProperty.FormPropertyId);

                                    if (autoCompleteInfo.Result != null)
                                    {
                                        var formProperty = properties.Where(a => a.FormPropertyId == autoCompleteInfo.Result.FormPropertyId).FirstOrDefault();
                                        if (!((IDictionary<string, object>)fData).ContainsKey(formProperty.FormPropertyName))
                                            ((IDictionary<string, object>)fData)[formProperty.FormPropertyName] = 0;
                                        formProperty = null;
                                    }

                                }

                            }



                            // Carries a column-level failure out of the form loop; the rollback
                            // has already run in the column loop.
                            if (isRowError)
                                break;

                            // Forms with no unique match and no key column still send primary key
                            // 0.
                            if (!((IDictionary<string, object>)fData).ContainsKey(pkName))
                                ((IDictionary<string, object>)fData)[pkName] = 0;

                            // An existing record found on a non-final form is not saved. Its body
                            // and lookup queries are only recorded for the result.
                            if (isExistingRecord)
                            {
                                formData.FormUniqueId = form.FormUniqueId;
                                formData.Body = fData;
                                formData.Queries = queryList;
                                formsDataList.Add(formData);
                            }
                            else
                            {
                                var result1 = await formManager.SaveDynFormAsync(request, formId, fData);
                                if (result1.Status == Ellano.Platform.Data.ResponseStatus.Error)
                                {
                                    isRowError = true;
                                    erroCnt += 1;
                                    // Row numbers in messages are 1-based: data-table row index 0
                                    // is reported as "RowId 1".
                                    resultError = "RowId " + (excelRowId + 1) + " --" + result1.Message;
                                    dataApiLog.StatusCode = (int)LogStatus.Warning;
                                    // A save error stops the remaining forms of this row, and
                                    // forms already saved in the same transaction are rolled back
                                    // with it.
                                    if (tr.StartedLocal)
                                    {
                                        await request.RollbackTransactionAsync();
                                    }
                                    break;
                                }
                                else
                                {
                                    formData.FormUniqueId = form.FormUniqueId;
                                    formData.Body = fData;
                                    formData.Queries = queryList;
                                    formsDataList.Add(formData);
                                }
                            }

                        }
                        // Commits only when this call started the transaction and every form
                        // succeeded. Otherwise nothing is committed here.
                        if (tr.StartedLocal && !isRowError)
                        {
                            await request.CommitTransactionAsync();
                        }
                        formRequest = null;
                    }
                    catch (Exception Ex)
                    {
                        erroCnt += 1;
                        isRowError = true;

                        if (tr.StartedLocal)
                        {
                            await request.RollbackTransactionAsync();
                        }

                        // The inner exception's message is preferred because it usually carries
                        // the underlying cause rather than a wrapper message.
                        string error = Ex.InnerException == null ? Ex.Message : Ex.InnerException.Message;
                        resultError = "RowId " + (excelRowId + 1) + " - " + error;

                        dataApiLog.StackTrace = Ex.InnerException == null ? Ex.StackTrace : Ex.InnerException.StackTrace;
                        dataApiLog.InnerException = Ex.InnerException == null ? "" : Ex.InnerException.Message;


                        dataApiLog.StatusCode = (int)LogStatus.Warning;
                    }
                    finally
                    {
                        // Runs for every row. Failed rows are logged against the import's
                        // VersionGuid and ImportId and are left out of the result, while
                        // successful rows are added to it.
                        if (isRowError)
                        {
                            var dataApiManager = DependencyConfig.Resolve<IDataApiManager>();

                            // Every entry uses obj.DataApiLogId, so all failed rows of one import
                            // refer to the same log id.
                            dataApiLog.DataApiLogId = obj.DataApiLogId;

                            dataApiLog.RefGuid = import.VersionGuid;
                            dataApiLog.RefId = import.ImportId;

                            dataApiLog.ApiName = "Portability - " + import.PortabilityProviderName;
                            dataApiLog.ExceptionMessage = resultError;

                            dataApiLog.ApiTypeId = (int)ApiType.Portability;

                            dataApiLog.RefColumnName2 = "Tenant Name";
                            // The tenant is taken from the caller's identity name. ChildTenant is
                            // always written as "false", whatever IsParentTenant is.
                            dataApiLog.RefColumnValue2 = request.Identity.Name;
                            dataApiLog.RefColumnName3 = "ChildTenant";
                            dataApiLog.RefColumnValue3 = "false";

                            var saveApiLogResp = await dataApiManager.SaveApiLogItemAsync(request, dataApiLog);
                        }
                        else
                        {
                            // RowId is the 0-based data-table index, unlike the 1-based numbers
                            // used in error messages.
                            importRow.RowId = excelRowId;
                            importRow.FormsData = formsDataList;
                            ResultImport.Add(importRow);
                        }
                    }
                } //end Using
            }

            var importEntity = new ImportEntity();
            importEntity.__IsNewEntity = false;
            // The entity is reloaded through the pre-loop select request, so it reflects the
            // stored import rather than any per-row transaction.
            importEntity = await _repository.GetAsync<ImportEntity>(reqSource, import.ImportId);
            // The count includes every failed row, whichever path failed it: missing property,
            // save error or exception.
            importEntity.ErrorCount = erroCnt;
            var importEnity_update = await _repository.SaveAsync<ImportEntity>(request, importEntity);
            var name = "Error Count - " + erroCnt;
            // The trailing row holds only ImportId and always comes last, after the imported rows.
            // It is appended even when no row succeeded.
            var importResultRow = new ImportRow();
            importResultRow.ImportId = import.ImportId;
            ResultImport.Add(importResultRow);
            return ResultImport;
        }
    }



}
