/*
 * Imports spreadsheet rows into a chain of connected forms, using one database transaction per
 * row. For each row it walks the connected forms in order and builds a dynamic record from the
 * import columns, which may be defaults, static-control JSON, reformatted dates or raw cell
 * values. It checks unique properties against existing records and saves the record through the
 * form manager. A row whose save fails or throws is written to the API log and left out of the
 * result. Rows that complete are returned with the body and lookup queries of each saved form, and
 * the import record then gets the error count and an in-progress status.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Ellano.Platform.Portability.Infos;
using static Ellano.Platform.Portability.Constants.PortabilityConstants;
using Ellano.Platform.Portability.Requests;
using Ellano.Data.Sql;
using Ellano.Platform.Portability.Infos.Database;
using Ellano.Platform.Portability.Entities;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Dependency;
using Ellano.Platform.Generators;
using Ellano.Utilities;
using Ellano.Helpers.ExcelHelper;
using System.Data;
using System.Text.Json;
using System.Dynamic;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Data;
using Ellano.Platform.Portability.Providers;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Requests;
using EntityFileProvider = Ellano.Platform.Portability.Providers.EntityFileProvider;

namespace Ellano.Platform.Portability.Managers
{
    internal class PortabilityManager : BaseManager_Ext, IPortabilityManager
    {
				/// <summary>
				/// The ImportMaster supplies the sheet, the ordered connected forms, and the form
				/// properties and import columns keyed by form id. A form id missing from either
				/// dictionary raises an exception inside the row's try block, so it becomes a
				/// logged row error rather than ending the whole import.
				/// </summary>
				private List<ImportRow> Import_old(ActionRequest request, ImportMaster obj)
        {
            Dictionary<int, Dictionary<string, object>> validNewForms = new();
            DataTable dataTable = obj.ExcelData;
            List<ConnectedForm> connectedForms = obj.ConnectedForms;
            Dictionary<long, List<FormProperty>> formProperties = obj.FormProperties;
            Dictionary<long, List<ImportColumn>> importColumns = obj.ImportColumns;
            Import import = obj.Import;
            // errorCount accumulates over all rows and is stored on the import entity at the end,
            // while isError and stop are reset at the start of each row.
            int errorCount = 0;
            bool isError = false;
            bool stop = false;
            string errorDesc = "";
            // selectApi is only used after the loop to reload the import entity; per-row lookups
            // use the checkApi request created inside the transaction.
            SelectRequest selectApi = SelectRequest.FromRequest(request);
            // The same log object is filled in and saved from the finally block of every failed
            // row.
            DataApiLog dataApiLog = new();
            IFormManager formManager = DependencyConfig.Resolve<IFormManager>();
            IDocTypeManager docTypeManager = DependencyConfig.Resolve<IDocTypeManager>();
            List<ImportRow> importData = new();
            for (int i = 0; i < dataTable.Rows.Count; i++)
            {
                ImportRow importRow = new();
                List<FormData> formDatas = new();
                isError = false;
                stop = false;
                // Each row gets its own transaction so that a failure on a later connected form
                // can roll back forms of the same row already saved; commit and rollback are
                // issued only when StartedLocal shows that this call opened the transaction.
                using (var transaction = request.BeginTransaction())
                {
                    try
                    {
                        SelectRequest checkApi = SelectRequest.FromRequest(request);
                        // Forms are handled in list order, and the position matters because only
                        // the last form may reuse an existing record on a unique match.
                        for (int j = 0; j < connectedForms.Count; j++)
                        {
                            FormData formData = new();
                            List<Query> queries = new();
                            stop = false;
                            ConnectedForm connectedForm = connectedForms[j];
                            dynamic saveData = new ExpandoObject();
                            long formId = connectedForm.FormId;
                            List<FormProperty> properties = formProperties[formId];
                            List<ImportColumn> columns = importColumns[formId];
                            Response<Form> formResponse = formManager.GetForm(checkApi, formId);
                            string DocTypeName = formResponse.Result.DocTypeName;
                            string docTypeKey = formResponse.Result.PrimaryKeyColumn;
                            List<FormProperty> uniqueFormProperties = properties.Where(a => a.IsUnique).ToList();

                            foreach (ImportColumn column in columns)
                            {
                                FormProperty formProperty = properties.Where(a => a.FormPropertyId == column.FormPropertyId).FirstOrDefault();
                                // Default columns never read the sheet. Because of the ContainsKey
                                // check, the first default written for a property wins over later
                                // ones.
                                if (column.IsDefault)
                                {
                                    if (!((IDictionary<string, dynamic>)saveData).ContainsKey(formProperty.FormPropertyName))
                                    {
                                        // The comparison lowers the case first, so "ImportGuid"
                                        // and "IMPORTGUID" both stamp the record with the import's
                                        // VersionGuid; any other default is stored as its literal
                                        // text.
                                        if (column.DefaultValue.ToLower() == "importguid")
                                        {
                                            ((IDictionary<string, dynamic>)saveData)[formProperty.FormPropertyName] = import.VersionGuid;
                                        }
                                        else
                                        {
                                            ((IDictionary<string, dynamic>)saveData)[formProperty.FormPropertyName] = column.DefaultValue;
                                        }
                                    }
                                    continue;
                                }

                                // Every branch for a non-empty CustomJson ends with continue, so
                                // such columns skip the unique check, the plain cell copy and the
                                // autocomplete handling below.
                                if (!string.IsNullOrEmpty(column.CustomJson))
                                {
                                    if (formProperty.IsStaticControl)
                                    {
                                        // CustomJson maps output keys to sheet column names or
                                        // fixed values. For example, {"a":"Qty","b":"x"} on a
                                        // sheet that has a Qty column gives a = that row's Qty
                                        // cell and b = the value x as deserialized.
                                        var staticValues = JsonSerializer.Deserialize(column.CustomJson, typeof(Dictionary<string, dynamic>));
                                        List<Dictionary<string, dynamic>> staticData = new List<Dictionary<string, dynamic>>();
                                        Dictionary<string, dynamic> doc = new();
                                        foreach (KeyValuePair<string, dynamic> field in staticValues as Dictionary<string, dynamic>)
                                        {
                                            string aliasName = field.Value.ToString();
                                            ImportColumn ic = columns.Where(a => a.ColumnName == aliasName).FirstOrDefault();
                                            dynamic val = "";
                                            if (dataTable.Columns.Contains(aliasName))
                                                val = dataTable.Rows[i][aliasName];
                                            else
                                                val = field.Value;

                                            doc[field.Key] = val;
                                        }
                                        // The single object is wrapped in a list, so the property
                                        // receives a JSON array holding one element.
                                        staticData.Add(doc);
                                        ((IDictionary<string, dynamic>)saveData)[formProperty.FormPropertyName] = JsonSerializer.Serialize(staticData);
                                        continue;
                                    }
                                    // For date properties CustomJson is used as the output format
                                    // string. DateTime.Parse follows the current culture and
                                    // throws on unparsable text, which the row's catch turns into
                                    // a row error; if the column is absent from the sheet, the
                                    // property stays unset.
                                    if (formProperty.DataTypeId == (long)DataTypeEnum.DateTime)
                                    {
                                        if (dataTable.Columns.Contains(column.ColumnName))
                                        {
                                            string dateVal = dataTable.Rows[i][column.ColumnName].ToString();
                                            DateTime dateParsed = DateTime.Parse(dateVal);
                                            string formattedDate = dateParsed.ToString(column.CustomJson.ToString());
                                            ((IDictionary<string, dynamic>)saveData)[formProperty.FormPropertyName] = formattedDate;
                                        }
                                        continue;
                                    }
                                    continue;
                                }

                                // A non-zero count means the column maps to a property flagged
                                // unique, which triggers a lookup for an existing record with the
                                // same cell value.
                                int isIgnoreUnique = uniqueFormProperties.Where(a => a.FormPropertyId == column.FormPropertyId).ToList().Count();
                                if (isIgnoreUnique != 0)
                                {
                                    // The lookup targets the property's doc type table and filters
                                    // its doc property column by this row's cell value.
                                    Select checkSelect = new Select(formProperty.DocTypeName)
                                      .AllColumns()
                                      .Where(formProperty.DocPropertyName, dataTable.Rows[i][column.ColumnName]);

                                    List<Parameter> parameters = new List<Parameter>();
                                    parameters.Add(new Parameter(formProperty.DocPropertyName, dataTable.Rows[i][column.ColumnName]));
                                    DataTable checkRecord = this.GetDataTable(checkApi, checkSelect, parameters);

                                    Dictionary<string, dynamic> dynamicFormData = new Dictionary<string, dynamic>();

                                    Query formQueries = new();
                                    formQueries.QueryString = checkSelect;
                                    formQueries.Parameters = parameters;
                                    formQueries.PrimaryKeyColumn = formProperty.PrimaryKeyColumn;

                                    // The query is recorded whatever the lookup finds, so the
                                    // returned FormData carries every unique check made for the
                                    // form.
                                    queries.Add(formQueries);

                                    if (checkRecord != null)
                                    {
                                        if (checkRecord.Rows.Count != 0)
                                        {
                                            // A match on the last connected form puts the existing
                                            // primary key into the record, so the save targets
                                            // that record. A match on an earlier form instead sets
                                            // stop, and that form is not saved.
                                            if (j + 1 == connectedForms.Count)
                                            {
                                                ((IDictionary<string, dynamic>)saveData)[formProperty.PrimaryKeyColumn] = checkRecord.Rows[0][formProperty.PrimaryKeyColumn];
                                            }
                                            else
                                            {
                                                // break leaves the column loop, so later columns of
                                                // this form are not copied.
                                                stop = true;
                                                break;
                                            }
                                        }
                                        else
                                        {
                                            ((IDictionary<string, dynamic>)saveData)[docTypeKey] = 0;
                                            ((IDictionary<string, dynamic>)saveData)["versionguid"] = Guid.NewGuid().ToString();
                                        }
                                    }
                                    else
                                    {
                                        ((IDictionary<string, dynamic>)saveData)[docTypeKey] = 0;
                                    }
                                }

                                // The raw cell value overwrites anything set earlier for the
                                // property, but only when the sheet has the column.
                                if (dataTable.Columns.Contains(column.ColumnName))
                                {
                                    ((IDictionary<string, dynamic>)saveData)[formProperty.FormPropertyName] = dataTable.Rows[i][column.ColumnName];
                                }

                                // For an autocomplete property, the linked property is given 0
                                // when nothing has set it yet.
                                var autoCompleteInfo = formManager.GetAutoCompletePropertyById(checkApi, formProperty.FormPropertyId);

                                if (autoCompleteInfo.Result != null)
                                {
                                    FormProperty formProp = properties.Where(a => a.DocPropertyId == autoCompleteInfo.Result.DocPropertyId).FirstOrDefault();
                                    if (!((IDictionary<string, dynamic>)saveData).ContainsKey(formProp.FormPropertyName))
                                    {
                                        ((IDictionary<string, dynamic>)saveData)[formProp.FormPropertyName] = 0;
                                    }
                                }
                            }

                            // The skip applies to this form only; the remaining connected forms of
                            // the row are still processed.
                            if (stop)
                            {
                                continue;
                            }
                            // Records with no key set by a unique check get 0 under the doc type's
                            // primary key column.
                            if (!((IDictionary<string, dynamic>)saveData).ContainsKey(docTypeKey))
                            {
                                ((IDictionary<string, dynamic>)saveData)[docTypeKey] = 0;
                            }
                            // The save uses the row's request, so it runs inside the row
                            // transaction.
                            dynamic response = formManager.SaveDynForm(request, formId, saveData);
                            if (response.Status == ResponseStatus.Error)
                            {
                                errorCount += 1;
                                isError = true;
                                // With i = 0 the message starts "RowId 1 --", so row numbers in
                                // messages are one-based.
                                errorDesc = "RowId " + (i + 1) + " --" + response.Message;
                                dataApiLog.StatusCode = 2;

                                if (transaction.StartedLocal == true)
                                {
                                    request.RollbackTransaction();
                                }
                                // A failed save ends processing of the later forms of this row.
                                break;
                            }
                            else
                            {
                                formData.FormUniqueId = connectedForm.FormUniqueId;
                                formData.Body = saveData;
                                formData.Queries = queries;
                                formDatas.Add(formData);
                            }
                        }

                        if (transaction.StartedLocal == true)
                        {
                            request.CommitTransaction();
                        }
                    }
                    catch (Exception cx)
                    {
                        errorCount += 1;
                        isError = true;
                        if (transaction.StartedLocal == true)
                        {
                            request.RollbackTransaction();
                        }
                        // The inner exception's message, when there is one, is preferred over the
                        // wrapper's.
                        string errMessage = cx.InnerException == null ? cx.Message : cx.InnerException.Message;
                        errorDesc = "RowId " + (i + 1) + " - " + errMessage;
                        dataApiLog.StackTrace = cx.InnerException == null ? cx.StackTrace : cx.InnerException.StackTrace;
                        dataApiLog.InnerException = cx.InnerException == null ? "" : cx.InnerException.Message;
                        dataApiLog.StatusCode = 2;
                        // continue moves on to the next row, and the finally block still runs
                        // first, so the failure is logged.
                        continue;
                    }
                    finally
                    {
                        // Only failed rows are logged. They are also left out of importData, so
                        // the returned list can have gaps in RowId.
                        if (isError)
                        {
                            IDataApiManager _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();
                            dataApiLog.DataApiLogId = obj.DataApiLogId;
                            dataApiLog.RefGuid = import.VersionGuid;
                            dataApiLog.RefId = import.ImportId;
                            dataApiLog.ApiName = "Portability - " + import.PortabilityProviderName;
                            dataApiLog.ExceptionMessage = errorDesc;
                            dataApiLog.ApiTypeId = (int)DataSourceTypeEnum.DocType;
                            dataApiLog.RefColumnName2 = "Tenant Name";
                            dataApiLog.RefColumnValue2 = request.Identity.Name;
                            var apiLogResponse = _dataApiManager.SaveApiLogItem(request, dataApiLog);
                        }
                        else
                        {
                            // RowId keeps the zero-based loop index, unlike the one-based numbers
                            // in error messages.
                            importRow.RowId = i;
                            importRow.FormsData = formDatas;
                            importData.Add(importRow);
                        }
                    }
                }
            }

            // After all rows, the import record is reloaded by id and saved with the in-progress
            // status and the total error count.
            ImportEntity importEntity = new();
            importEntity.__IsNewEntity = false;
            importEntity = _repository.Get<ImportEntity>(selectApi, import.ImportId);
            importEntity.ImportStatusId = (int)ImportStatusEnum.InProgess;
            importEntity.ErrorCount = errorCount;
            var updateResponse = _repository.Save(request, importEntity);

            string result = "Error Count - " + errorCount.ToString();

            return importData;
        }

    }
}
