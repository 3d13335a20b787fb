/*
 * Imports the rows of a DataTable into a set of connected dynamic forms, using one transaction per
 * row, and then records the outcome on the import record. Form properties, import column mappings
 * and sub-form layouts are loaded once up front into dictionaries keyed by form id. An optional
 * zip of documents is listed so that cells naming a file can be extracted and attached as base64
 * data. Each row then walks the connected forms in Index order, builds an ExpandoObject of field
 * values from the mappings, and hands it to SaveDynFormAsync. Three flags steer each row: isBreak
 * stops the whole import, isRollback undoes only the current row, and isSkip passes over one form
 * whose unique value already exists.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;

using Ellano.Core.Helpers;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Portability.Entities;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.Portability.Requests;
using FileData = Ellano.Core.Helpers.Files.Infos.File;
using ImportInfo = Ellano.Platform.Portability.Infos.Import;
using ImportColumn = Ellano.Platform.Portability.Infos.ImportColumn;
using ConnectedForm = Ellano.Platform.Portability.Infos.ConnectedForm;
using ImportMaster = Ellano.Platform.Portability.Requests.ImportMaster;

namespace Ellano.Platform.Portability.Managers
{
    internal partial class PortabilityManager : BaseManager_Ext, IPortabilityManager
    {
        /// <summary>
        /// Returns either the message that stopped the import or the text "Error Count - n". A
        /// DateFormat of "0" means no date format was chosen. ImageFilePath is the optional
        /// documents zip; when it is null or its type is not ".zip", document lookup is turned off.
        /// </summary>
        public async Task<string> ImportAsync(ActionRequest request, long PortabilityId, DataTable dt, ImportInfo ImportInfo, string DateFormat, FileData ImageFilePath)
        {
            // errorCount counts rows that ended in an error or a stop. isBreak is never reset
            // between rows, because once it is set the row loop ends.
            int errorCount = 0;
            bool isError = false;
            bool isBreak = false;
            bool isRollback = false;
            bool isSkip = false;
            // documentPropertyName and fileDictionary outlive a single form. They are filled when
            // a document is found, and they are read after the column loop only if hasDocument was
            // set for that same form.
            string documentPropertyName = string.Empty;
            string message = string.Empty;
            string directoryName = string.Empty;
            Dictionary<string, object> fileDictionary = new Dictionary<string, object>();
            List<ZipArchiveEntry> zipEntries = null;
            SelectRequest selectRequest = SelectRequest.FromRequest(request);
            IFormManager formManager = DependencyConfig.Resolve<IFormManager>();
            IFileHelper fileHelper = DependencyConfig.Resolve<IFileHelper>();

            // Forms are processed in ascending Index order. formCount equals connectedForms.Count
            // and is used to tell whether the current form is the last one.
            var connectedFormsResponse = await GetConnectedFormsAsync(selectRequest, PortabilityId);
            List<ConnectedForm> connectedForms = connectedFormsResponse.Result.OrderBy(a => a.Index).ToList();
            int formCount = connectedFormsResponse.Result.Count;
            DataApiLog apiLog = new DataApiLog();
            Dictionary<long, List<ImportColumn>> importColumns = new Dictionary<long, List<ImportColumn>>();
            Dictionary<long, List<ImportColumn>> subImportColumns = new Dictionary<long, List<ImportColumn>>();
            Dictionary<long, List<FormProperty>> formProperties = new Dictionary<long, List<FormProperty>>();
            Dictionary<long, List<FormProperty>> subFormProperties = new Dictionary<long, List<FormProperty>>();
            Dictionary<long, List<long>> subFormIds = new Dictionary<long, List<long>>();

            // Every dictionary here is filled with Add, so a form id that appears twice throws
            // before any row is imported.
            foreach (ConnectedForm connectedForm in connectedForms)
            {
                long formId = connectedForm.FormId;
                var propertiesResponse = await formManager.GetFormPropertyByFormIdAsync(selectRequest, formId);
                formProperties.Add(formId, propertiesResponse.Result);
                var columnsResponse = await GetImportColumnsAsync(selectRequest, PortabilityId, formId);
                importColumns.Add(formId, columnsResponse.Result);
                await formManager.GetFormAsync(selectRequest, formId, true);
                var subFormsResponse = await formManager.GetSubFormsByParentAsync(selectRequest, formId);
                // A form without sub forms gets no entry in subFormIds; the row loop checks for
                // this with ContainsKey.
                if (subFormsResponse.Result.Count == 0)
                {
                    continue;
                }
                List<long> childFormIds = new List<long>();
                foreach (SubForm subForm in subFormsResponse.Result)
                {
                    var subPropertiesResponse = await formManager.GetFormPropertyByFormIdAsync(selectRequest, subForm.ChildFormId);
                    subFormProperties.Add(subForm.ChildFormId, subPropertiesResponse.Result);
                    var subColumnsResponse = await GetImportColumnsAsync(selectRequest, PortabilityId, subForm.ChildFormId);
                    subImportColumns.Add(subForm.ChildFormId, subColumnsResponse.Result);
                    childFormIds.Add(subForm.ChildFormId);
                }
                subFormIds.Add(formId, childFormIds);
            }

            // Only an exact, case-sensitive ".zip" file type turns document lookup on. Otherwise
            // zipEntries stays null and every FileDragNDrop column takes the no-zip branch.
            if (ImageFilePath != null && ImageFilePath.FileType == ".zip")
            {
                ImportMaster importMaster = new ImportMaster()
                {
                    PortabilityId = PortabilityId,
                    DocumentsFile = null,
                    FormProperties = formProperties,
                    ImportColumns = importColumns,
                    ConnectedForms = connectedFormsResponse.Result,
                    ExcelData = dt
                };
                // This runs before any row is touched and outside the per-row try blocks, so an
                // exception here leaves the method without updating the import record.
                await ValidateDocumentFilesAsync(request, importMaster);
                directoryName = ImageFilePath.DirectoryName;
                // Only the entry list is kept. The archive is closed at once and reopened for each
                // extraction, and entries are later matched by their Name and FullName strings.
                using (ZipArchive archive = ZipFile.OpenRead(ImageFilePath.FullName))
                {
                    zipEntries = archive.Entries.ToList();
                }
            }

            // Every row gets its own transaction, so a failed row is undone without touching rows
            // already committed.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The per-row flags are reset here; isSkip is also reset for each form below.
                isError = false;
                isRollback = false;
                isSkip = false;
                using (RequestTransaction transaction = await request.BeginTransactionAsync())
                {
                    try
                    {
                        try
                        {
                            // A fresh request copy is used for the lookups made while building
                            // this row's forms. Saves, commits and rollbacks go through the
                            // original request, on which the transaction was begun.
                            SelectRequest actionRequest = SelectRequest.FromRequest(request);
                            for (int formIndex = 0; formIndex < connectedForms.Count; formIndex++)
                            {
                                bool hasDocument = false;
                                isSkip = false;
                                ConnectedForm connectedForm = connectedForms[formIndex];
                                dynamic formData = new ExpandoObject();
                                IDictionary<string, object> formFields = (IDictionary<string, object>)formData;
                                long formId = connectedForm.FormId;
                                List<FormProperty> properties = formProperties[formId];
                                List<ImportColumn> columns = importColumns[formId];
                                // The form's own primary key column names the key field that is
                                // set to 0 for new records.
                                var formResponse = await formManager.GetFormAsync(actionRequest, formId);
                                string primaryKeyColumn = formResponse.Result.PrimaryKeyColumn;
                                // The unique properties drive the duplicate check further down in
                                // the column loop.
                                List<FormProperty> uniqueProperties = properties.Where(a => a.IsUnique).ToList();

                                // A break inside this loop leaves only this loop. The flags set
                                // just before it are read after the loop to decide whether to
                                // stop, roll back or skip the form.
                                foreach (ImportColumn column in columns)
                                {
                                    FormProperty formProperty = properties.FirstOrDefault(a => a.FormPropertyId == column.FormPropertyId);
                                    // A mapping whose property cannot be found stops the whole
                                    // import, not just this row.
                                    if (formProperty == null)
                                    {
                                        isBreak = true;
                                        message = $"FormProperty not found for column : {column.ColumnName}";
                                        break;
                                    }
                                    // For a document column, the cell holds a file name that is
                                    // looked up among the zip entries by Name. The folder inside
                                    // the zip is ignored, and the first entry with that name wins.
                                    if (formProperty.ControlName == "FileDragNDrop")
                                    {
                                        if (ImageFilePath != null && zipEntries != null)
                                        {
                                            ZipArchiveEntry entry = zipEntries.FirstOrDefault(a => a.Name == dt.Rows[i][column.ColumnName].ToString());
                                            if (entry != null)
                                            {
                                                hasDocument = true;
                                                documentPropertyName = formProperty.FormPropertyName;
                                                // The entry's FullName keeps its folders, so
                                                // "docs/a.pdf" is extracted to
                                                // directoryName/docs/a.pdf. A name containing ".."
                                                // could resolve outside directoryName; the check
                                                // below throws in that case, and the outer catch
                                                // rolls the row back.
                                                string filePath = Path.Combine(directoryName, entry.FullName);
                                                if (!IsWithinDirectory(directoryName, filePath))
                                                {
                                                    throw new InvalidDataException($"Document path is outside the extraction folder : {entry.FullName}");
                                                }
                                                // The path handed to GetBase64Async is made relative
                                                // by removing the current working directory from it.
                                                string relativePath = filePath.Replace(Directory.GetCurrentDirectory(), string.Empty);
                                                using (ZipArchive archive = ZipFile.OpenRead(ImageFilePath.FullName))
                                                {
                                                    ZipArchiveEntry archiveEntry = archive.Entries.ToList().FirstOrDefault(a => a.Name == dt.Rows[i][column.ColumnName].ToString());
                                                    // The entry's folder is created when missing, and a
                                                    // file already extracted for an earlier row is
                                                    // overwritten.
                                                    Directory.CreateDirectory(Path.GetDirectoryName(filePath));
                                                    archiveEntry.ExtractToFile(filePath, true);
                                                }
                                                var fileData = await fileHelper.GetBase64Async(relativePath);
                                                // The public instance properties of the result
                                                // become a dictionary that replaces any earlier one,
                                                // so the last document found in a form is the one
                                                // attached.
                                                fileDictionary = fileData.GetType().GetProperties(BindingFlags.Instance | BindingFlags.Public).ToDictionary(prop => prop.Name, prop => prop.GetValue(fileData));
                                            }
                                            else
                                            {
                                                // A file missing from the zip fails only this row
                                                // when the property is required. Otherwise the field
                                                // is left blank.
                                                if (formProperty.IsRequired)
                                                {
                                                    message = "Error : Document not found in given zip file";
                                                    isError = true;
                                                    isRollback = true;
                                                    break;
                                                }
                                                formFields[formProperty.FormPropertyName] = string.Empty;
                                            }
                                        }
                                        else
                                        {
                                            // Without a zip, a required document column stops the
                                            // whole import, since no row could supply it.
                                            if (formProperty.IsRequired)
                                            {
                                                isBreak = true;
                                                message = "Error : Please select Documents zip file";
                                                break;
                                            }
                                            formFields[formProperty.FormPropertyName] = string.Empty;
                                        }
                                        // Document columns never reach the generic value handling
                                        // below.
                                        continue;
                                    }
                                    // Dates are parsed with the chosen format and stored as
                                    // "yyyy-MM-dd H:mm:ss". When the DataTable lacks the column,
                                    // the field is left unset.
                                    if (formProperty.ControlName == "DatePicker")
                                    {
                                        if (dt.Columns.Contains(column.ColumnName))
                                        {
                                            string dateValue = dt.Rows[i][column.ColumnName].ToString();
                                            if (!string.IsNullOrEmpty(dateValue))
                                            {
                                                if (DateFormat != "0")
                                                {
                                                    try
                                                    {
                                                        // Each "@" is turned into "/", so "dd@MM@yyyy"
                                                        // becomes "dd/MM/yyyy". With a null provider,
                                                        // ParseExact uses the current culture, where "/" in
                                                        // a format matches that culture's date separator.
                                                        string format = DateFormat.Replace("@", "/");
                                                        DateTime date = DateTime.ParseExact(dateValue, format, null);
                                                        formFields[formProperty.FormPropertyName] = date.ToString("yyyy-MM-dd H:mm:ss");
                                                    }
                                                    catch (Exception)
                                                    {
                                                        // A cell that does not match the format fails only
                                                        // this row, not the whole import.
                                                        message = $"Please Select Correct Date Format {column.ColumnName}";
                                                        isError = true;
                                                        isRollback = true;
                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    // A non-empty date with no format chosen stops the
                                                    // whole import.
                                                    isBreak = true;
                                                    message = "Error : Please select Date Format";
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                if (formProperty.IsRequired)
                                                {
                                                    isError = true;
                                                    isRollback = true;
                                                    message = $"Error : {column.ColumnName} is required";
                                                    break;
                                                }
                                                formFields[formProperty.FormPropertyName] = string.Empty;
                                            }
                                        }
                                        continue;
                                    }
                                    // A default column takes a fixed value instead of a cell.
                                    // "importguid" in any letter case is replaced by the import's
                                    // VersionGuid. A value already set for the same property by an
                                    // earlier column is kept.
                                    if (column.IsDefault)
                                    {
                                        if (!formFields.ContainsKey(formProperty.FormPropertyName))
                                        {
                                            if (column.DefaultValue.ToLower() == "importguid")
                                            {
                                                formFields[formProperty.FormPropertyName] = ImportInfo.VersionGuid;
                                            }
                                            else
                                            {
                                                formFields[formProperty.FormPropertyName] = column.DefaultValue;
                                            }
                                        }
                                        continue;
                                    }
                                    // For static controls, each key in CustomJson maps either to a
                                    // DataTable column named by its value or to that value taken
                                    // literally. For example, {"Qty":"Quantity","Unit":"kg"} with
                                    // a Quantity column yields [{"Qty":<that row's
                                    // Quantity>,"Unit":"kg"}]. A column with CustomJson on a
                                    // non-static control adds nothing to the form data.
                                    if (!string.IsNullOrEmpty(column.CustomJson))
                                    {
                                        if (formProperty.IsStaticControl)
                                        {
                                            object customJson = JsonHelper.DeserializeJson(column.CustomJson, typeof(Dictionary<string, object>), null);
                                            List<Dictionary<string, object>> staticRows = new List<Dictionary<string, object>>();
                                            Dictionary<string, object> staticRow = new Dictionary<string, object>();
                                            foreach (KeyValuePair<string, object> item in customJson as Dictionary<string, object>)
                                            {
                                                string aliasName = item.Value.ToString();
                                                staticRow[item.Key] = dt.Columns.Contains(aliasName) ? dt.Rows[i][aliasName] : item.Value;
                                            }
                                            staticRows.Add(staticRow);
                                            formFields[formProperty.FormPropertyName] = JsonSerializer.Serialize(staticRows);
                                        }
                                        continue;
                                    }
                                    // For a unique property, the table named by DocTypeName is
                                    // queried for a row whose DocPropertyName equals this cell;
                                    // the cell value is passed as a parameter.
                                    int uniqueCount = uniqueProperties.Count(a => a.FormPropertyId == column.FormPropertyId);
                                    if (uniqueCount != 0)
                                    {
                                        Select query = new Select(formProperty.DocTypeName).AllColumns().Where(formProperty.DocPropertyName, dt.Rows[i][column.ColumnName]);
                                        List<Parameter> parameters = new List<Parameter>();
                                        parameters.Add(new Parameter(formProperty.DocPropertyName, dt.Rows[i][column.ColumnName]));
                                        DataTable existing = await GetDataTableAsync(actionRequest, query, parameters);
                                        if (existing != null)
                                        {
                                            // A match on the last form carries the existing row's
                                            // key into the form data under
                                            // formProperty.PrimaryKeyColumn. A match on an earlier
                                            // form skips that form for this row, while later forms
                                            // still run.
                                            if (existing.Rows.Count != 0)
                                            {
                                                if (formIndex + 1 == formCount)
                                                {
                                                    formFields[formProperty.PrimaryKeyColumn] = existing.Rows[0][formProperty.PrimaryKeyColumn];
                                                }
                                                else
                                                {
                                                    isSkip = true;
                                                    break;
                                                }
                                            }
                                            else
                                            {
                                                // No matching row, or no table returned at all,
                                                // marks the record as new with key 0.
                                                formFields[primaryKeyColumn] = 0;
                                            }
                                        }
                                        else
                                        {
                                            formFields[primaryKeyColumn] = 0;
                                        }
                                    }
                                    // Unique columns fall through to here too, so the cell value
                                    // is copied whenever the column exists, whatever the duplicate
                                    // check found.
                                    if (dt.Columns.Contains(column.ColumnName))
                                    {
                                        formFields[formProperty.FormPropertyName] = dt.Rows[i][column.ColumnName];
                                    }
                                    // If the property has an autocomplete link, the linked
                                    // property is set to 0 unless it already has a value.
                                    var autoCompleteInfo = await formManager.GetAutoCompletePropertyByIdAsync(actionRequest, formProperty.FormPropertyId);
                                    if (autoCompleteInfo.Result != null)
                                    {
                                        FormProperty autoCompleteProperty = properties.FirstOrDefault(a => a.FormPropertyId == autoCompleteInfo.Result.FormPropertyId);
                                        if (!formFields.ContainsKey(autoCompleteProperty.FormPropertyName))
                                        {
                                            formFields[autoCompleteProperty.FormPropertyName] = 0;
                                        }
                                    }
                                }

                                // isBreak or isRollback leaves the form loop, so the later forms
                                // of this row are not saved.
                                if (isBreak || isRollback)
                                {
                                    break;
                                }
                                // A skipped form gets neither its sub forms nor a save, and the
                                // loop moves on to the next connected form.
                                if (isSkip)
                                {
                                    continue;
                                }

                                // Each sub form gets a one-row JSON array built from the same
                                // DataTable row. It is stored in the parent property whose
                                // ChildFormId matches. Default sub columns are keyed by the
                                // column's FormPropertyName; other sub columns are keyed by the
                                // child property's name.
                                if (subFormIds.ContainsKey(formId))
                                {
                                    foreach (long id in subFormIds[formId])
                                    {
                                        FormProperty subFormProperty = properties.FirstOrDefault(a => a.ChildFormId == id);
                                        List<Dictionary<string, object>> subRows = new List<Dictionary<string, object>>();
                                        Dictionary<string, object> subRow = new Dictionary<string, object>();
                                        List<FormProperty> childProperties = subFormProperties[id];
                                        foreach (ImportColumn subColumn in subImportColumns[id])
                                        {
                                            if (subColumn.IsDefault)
                                            {
                                                subRow[subColumn.FormPropertyName] = subColumn.DefaultValue;
                                            }
                                            else
                                            {
                                                FormProperty childProperty = childProperties.FirstOrDefault(a => a.FormPropertyId == subColumn.FormPropertyId);
                                                subRow[childProperty.FormPropertyName] = dt.Rows[i][subColumn.ColumnName];
                                            }
                                        }
                                        subRows.Add(subRow);
                                        formFields[subFormProperty.FormPropertyName] = JsonSerializer.Serialize(subRows);
                                    }
                                }
                                // A form with no key set yet is saved as a new record with key 0.
                                if (!formFields.ContainsKey(primaryKeyColumn))
                                {
                                    formFields[primaryKeyColumn] = 0;
                                }
                                // The document dictionary gets Pk_Id 0 and IsPortabilityProvider
                                // true, and is stored as a one-item JSON array in the document
                                // property.
                                if (hasDocument)
                                {
                                    fileDictionary.Add("Pk_Id", 0L);
                                    fileDictionary.Add("IsPortabilityProvider", true);
                                    List<Dictionary<string, object>> documents = new List<Dictionary<string, object>>() { fileDictionary };
                                    formFields[documentPropertyName] = JsonSerializer.Serialize(documents);
                                }

                                var response = await formManager.SaveDynFormAsync(request, formId, formData);
                                // A failed save rolls back, logs status code 2 and leaves the form
                                // loop. The message starts with the 1-based row number, so the
                                // first data row is "RowId 1".
                                if (response.Status == ResponseStatus.Error)
                                {
                                    isError = true;
                                    message = $"RowId {i + 1} --" + response.Message;
                                    apiLog.StatusCode = 2;
                                    if (transaction.StartedLocal)
                                    {
                                        await request.RollbackTransactionAsync();
                                    }
                                    break;
                                }
                            }

                            // The commit is skipped when isBreak or isRollback is set. Commits and
                            // rollbacks here happen only when StartedLocal is true on the
                            // transaction.
                            if (!isBreak && !isRollback && transaction.StartedLocal)
                            {
                                await request.CommitTransactionAsync();
                            }
                            if (isRollback && transaction.StartedLocal)
                            {
                                await request.RollbackTransactionAsync();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception from building or saving a form rolls the row back and
                            // logs the message and stack trace of the inner exception when there
                            // is one, or of the exception itself otherwise. The import then
                            // continues with the next row.
                            isError = true;
                            if (transaction.StartedLocal)
                            {
                                await request.RollbackTransactionAsync();
                            }
                            string errorMessage = ex.InnerException == null ? ex.Message : ex.InnerException.Message;
                            message = $"RowId {i + 1} - {errorMessage}";
                            apiLog.StackTrace = ex.InnerException == null ? ex.StackTrace : ex.InnerException.StackTrace;
                            apiLog.InnerException = ex.InnerException == null ? "" : ex.InnerException.Message;
                            apiLog.StatusCode = 2;
                        }
                    }
                    finally
                    {
                        // Rows ending in an error or a stop are counted and logged against the
                        // import's VersionGuid and ImportId. Rows rolled back for a missing
                        // document or a bad date also set isError, so they are logged as well.
                        if (isError || isBreak)
                        {
                            errorCount++;
                            IDataApiManager dataApiManager = DependencyConfig.Resolve<IDataApiManager>();
                            apiLog.RefGuid = ImportInfo.VersionGuid;
                            apiLog.RefId = ImportInfo.ImportId;
                            apiLog.ApiName = $"Portability - {ImportInfo.PortabilityProviderName}";
                            apiLog.ExceptionMessage = message;
                            apiLog.ApiTypeId = 3;
                            apiLog.RefColumnName3 = "ChildTenant";
                            apiLog.RefColumnValue3 = "false";
                            await dataApiManager.SaveApiLogItemAsync(request, apiLog);
                        }
                    }
                    // A stop rolls back whatever this row had done and ends the row loop. Rows
                    // committed earlier stay committed.
                    if (isBreak)
                    {
                        if (transaction.StartedLocal)
                        {
                            await request.RollbackTransactionAsync();
                        }
                        break;
                    }
                }
            }

            // The import record is reloaded and given status 3 after a stop, or status 4 when the
            // row loop ran to its end.
            ImportEntity importEntity = await _repository.GetAsync<ImportEntity>(selectRequest, ImportInfo.ImportId);
            importEntity.ImportStatusId = isBreak ? 3 : 4;
            importEntity.ErrorCount = isBreak ? errorCount + 1 : errorCount;
            await _repository.SaveAsync<ImportEntity>(request, importEntity);
            // A stop returns its own message; otherwise the caller gets the number of failed rows
            // as text.
            return isBreak ? message : $"Error Count - {errorCount}";
        }

        /// <summary>
        /// Both paths are resolved with GetFullPath, so ".." segments are collapsed before
        /// comparing, and an empty base means the current directory. Adding the trailing separator
        /// stops "/data/imp" from accepting "/data/import/x.pdf". Letter case is ignored. For
        /// example, base "/data/imp" and path "/data/imp/../x.pdf" resolve to "/data/imp/" and
        /// "/data/x.pdf", so the method returns false.
        /// </summary>
        private static bool IsWithinDirectory(string baseDirectory, string path)
        {
            string basePath = Path.GetFullPath(string.IsNullOrEmpty(baseDirectory) ? "." : baseDirectory);
            if (!basePath.EndsWith(Path.DirectorySeparatorChar.ToString(), StringComparison.Ordinal))
            {
                basePath += Path.DirectorySeparatorChar;
            }
            return Path.GetFullPath(path).StartsWith(basePath, StringComparison.OrdinalIgnoreCase);
        }
    }
}
