/*
 * Imports every row of a DataTable into an ordered set of connected forms and saves each row
 * through the form manager's dynamic save, with one transaction per row. It first caches, for each
 * connected form and each of its sub-forms, the form properties and import columns. If a zip of
 * documents is supplied, it reads the entry names once. For each row it builds a dynamic value per
 * form, column by column: documents are extracted from the zip and sent as file data, dates are
 * re-formatted, and defaults, static dropdown JSON, autocomplete lookups and child-form JSON are
 * filled in. Row failures are logged and counted, while some conditions stop the whole import. At
 * the end the import record's status and error count are updated.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Data.Extensions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Helpers.FileHelper;
using Ellano.Platform.Core.Portability.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Entities;
using Ellano.Platform.Entities.Extensions;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Portability.Entities;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.Portability.Requests;
using FileMode = Ellano.Helpers.FileHelper.Models.FileMode;
using System.Net.NetworkInformation;
using Ellano.Platform.Common.Managers;
using System.IO.Compression;
using System.IO;
using Ellano.Platform.DataSources.Requests;

namespace Ellano.Platform.Portability.Managers
{
    internal partial class PortabilityManager : BaseManager_Ext, IPortabilityManager, IManager
    {
        /// <summary>
        /// ImageFilePath is the optional documents zip. In DateFormat, "@" stands for "/", and "0"
        /// means no format was chosen. Returns the stopping message if the import was stopped,
        /// otherwise the text "Error Count - " followed by the number of failed rows.
        /// </summary>
        public async Task<string> ImportAllDataAsync_v2(ActionRequest request, long PortabilityId, ImportMaster ImportInfo, DataTable dt, FileProperty DocumentsFile, string DateFormat, FileProperty ImageFilePath)
        {
            // Counts the rows that were logged as failed in the finally block.
            int totalErrorCount = 0;
            // hasError marks a row to be logged. saveError also skips the row's remaining forms
            // and rolls the row back. stopImport ends the whole import after the current row.
            // saveCondition skips saving the current form when an autocomplete match is found on a
            // form that is not the last one.
            bool hasError = false, stopImport = false, saveError = false, saveCondition = false;
            // Holds the name of the file property that receives the extracted document's data for
            // the current form.
            string childFormPropName = string.Empty;
            string exceptionMessage = string.Empty;
            string curPath = string.Empty;
            string newPath = string.Empty;
            // Replaced by the file data's properties each time a document is found in the zip, and
            // then sent as the file property's payload.
            Dictionary<string, object> childFormParameterList = new Dictionary<string, object>();
            // Stays null unless a .zip documents file is supplied, and file columns check for
            // this.
            List<ZipArchiveEntry> zipEntries = null;
            SelectRequest selectRequest = SelectRequest.FromRequest(request);
            var formManager = DependencyConfig.Resolve<IFormManager>();
            var docTypeManager = DependencyConfig.Resolve<IDocTypeManager>();

            // Gets the forms connected to this portability, which are processed in their Index
            // order for every row.
            var portabilityMaster = await GetConnectedFormsAsync(selectRequest, PortabilityId);

            var portabilityMasterList = portabilityMaster.Result.OrderBy(a => a.Index).ToList();
            // Used to tell whether the current form is the last one, which decides how an
            // autocomplete match is handled.
            var portabilityMasterCount = portabilityMaster.Result.Count;
            // A single log object is shared by all rows and filled in inside the finally block
            // before each log save.
            DataApiLog log = new DataApiLog();

            // These caches are keyed by form id, and the child caches by child form id.
            // Dictionary.Add throws ArgumentException if the same id is added twice, so each
            // connected form and each child form must appear only once.
            Dictionary<long, List<ImportColumn>> importColumns = new Dictionary<long, List<ImportColumn>>();
            Dictionary<long, List<ImportColumn>> importColumns_Child = new Dictionary<long, List<ImportColumn>>();
            Dictionary<long, List<FormProperty>> formProperties = new Dictionary<long, List<FormProperty>>();
            Dictionary<long, List<FormProperty>> formProperties_Child = new Dictionary<long, List<FormProperty>>();
            Dictionary<long, List<long>> form_childIds = new Dictionary<long, List<long>>();

            // Loads every form's metadata once, before any row is processed, so the row loop only
            // reads from the dictionaries.
            foreach (var item in portabilityMasterList)
            {
                var formId = item.FormId;

                var formProperty = (await formManager.GetFormPropertyByFormIdAsync(selectRequest, formId)).Result;
                formProperties.Add(formId, formProperty);

                var column = (await GetImportColumnsAsync(selectRequest, PortabilityId, formId)).Result;
                importColumns.Add(formId, column);

                var form = await formManager.GetFormAsync(selectRequest, formId);
                var docTypeId = form.Result.DocTypeId;

                // form_childIds gets an entry only for forms that have sub-forms. The row loop
                // checks ContainsKey before building any child JSON.
                var subForms = await formManager.GetSubFormsByParentAsync(selectRequest, formId);
                if (subForms.Result.Count != 0)
                {
                    var lst_childId = new List<long>();
                    foreach (var subFormItem in subForms.Result)
                    {
                        var formProperty_Child = (await formManager.GetFormPropertyByFormIdAsync(selectRequest, subFormItem.ChildFormId)).Result;
                        formProperties_Child.Add(subFormItem.ChildFormId, formProperty_Child);

                        var column_Child = (await GetImportColumnsAsync(selectRequest, PortabilityId, subFormItem.ChildFormId)).Result;
                        importColumns_Child.Add(subFormItem.ChildFormId, column_Child);

                        lst_childId.Add(subFormItem.ChildFormId);
                    }
                    form_childIds.Add(formId, lst_childId);
                }

            }


            // The zip is only used when FileType is exactly ".zip". This is an ordinal comparison,
            // so ".ZIP" does not match and file columns then behave as if no zip was given.
            if (ImageFilePath != null)
            {
                if (ImageFilePath.FileType == ".zip")
                {
                    // Bundles the cached metadata and the Excel data into an ImportMaster for
                    // ValidateDocumentFiles.
                    ImportMaster import = new ImportMaster
                    {
                        PortabilityId = PortabilityId,
                        DocumentsFile = null,
                        FormProperties = formProperties,
                        ImportColumns = importColumns,
                        ConnectedForms = portabilityMaster.Result,
                        ExcelData = dt
                    };
                    var response = ValidateDocumentFiles(request, import);
                    string filePath = ImageFilePath.FullName;
                    // Extracted documents are written under the folder that contains the zip.
                    curPath = ImageFilePath.DirectoryName;
                    // GetFullPath("1") resolves to the current directory plus "1". Removing the
                    // last character leaves the directory with its trailing separator; for example
                    // "/app/1" becomes "/app/".
                    newPath = Path.GetFullPath("1");
                    newPath = newPath.Remove(newPath.Length - 1);
                    // Only the entry list is kept here, and later lookups use just each entry's
                    // FullName. Extraction opens the archive again, because this one is disposed
                    // when the using block ends.
                    using (ZipArchive archive = ZipFile.OpenRead(filePath))
                    {
                        zipEntries = archive.Entries.ToList();
                    }
                }
            }

            // Each DataTable row is imported on its own, so a failed row does not undo rows that
            // were already committed.
            for (int i = 0; i < dt.Rows.Count; i++)
            {
                // The per-row flags are reset for each row. stopImport is not reset, because once
                // it is set the loop ends.
                hasError = false;
                saveError = false;
                saveCondition = false;
                // All connected forms for one row are saved in this transaction. StartedLocal is
                // checked before each commit or rollback.
                using (RequestTransaction trans = await request.BeginTransactionAsync())
                {
                    try
                    {
                        try
                        {
                            SelectRequest rowSelectRequest = SelectRequest.FromRequest(request);

                            // Forms are filled and saved in Index order. A break here leaves the
                            // row's remaining forms unsaved.
                            for (int connectedFormValue = 0; connectedFormValue < portabilityMasterList.Count; connectedFormValue++)
                            {
                                // No code changes this value from 0, so the document payload
                                // always carries Pk_Id 0.
                                long insertedId = 0;
                                bool childFormIsSet = false;
                                saveCondition = false;

                                var connectedForm = portabilityMasterList[connectedFormValue];
                                // Builds the save payload dynamically. It is cast to
                                // IDictionary<string, object> so that keys can be set from
                                // property names held at runtime.
                                dynamic finalValue = new ExpandoObject();
                                var formId = connectedForm.FormId;

                                var formProps = formProperties[formId];

                                var importColumn = importColumns[formId];
                                var form = await formManager.GetFormAsync(rowSelectRequest, formId);

                                var docTypeName = form.Result.DocTypeName;
                                string primaryKeyColumn = form.Result.PrimaryKeyColumn;

                                // The unique properties are used by the autocomplete branch to
                                // decide whether an existing record should be looked up.
                                var isUnique = formProps.Where(a => a.IsUnique).ToList();


                                // A break in this loop sets one of the flags, and those flags are
                                // acted on right after the loop. A continue moves on to the next
                                // column.
                                foreach (var column in importColumn)
                                {
                                    // Columns are matched to form properties by ColumnName. If any
                                    // column has no property, the whole import stops.
                                    var prop = formProps.Where(a => a.ColumnName == column.ColumnName).FirstOrDefault();

                                    if (prop == null)
                                    {
                                        stopImport = true;
                                        exceptionMessage = "FormProperty not found for column : " + column.ColumnName;
                                        break;
                                    }
                                    else
                                    {
                                        if (prop.ControlName == "FileDragNDrop")
                                        {
                                            if (ImageFilePath != null && zipEntries != null)
                                            {
                                                // The expected entry path combines the property's
                                                // Caption as a folder with the cell value as the
                                                // file name. For example, caption "Photos" and cell
                                                // "a.jpg" give "Photos/a.jpg" where the separator is
                                                // '/'. The (string) cast throws if the cell is
                                                // DBNull, and the outer catch records that as a row
                                                // error.
                                                var zipName = zipEntries.Where(a => a.FullName == Path.Combine(formProps.Where(p => p.ColumnName == column.ColumnName).First().Caption,
                                                                                            (string)dt.Rows[i][column.ColumnName])).FirstOrDefault();
                                                if (zipName != null)
                                                {
                                                    // A trailing separator is added so the prefix test
                                                    // below compares whole folders. Without it,
                                                    // "/data/imports2/x" would pass a check against
                                                    // "/data/imports".
                                                    string extractBase = Path.GetFullPath(string.IsNullOrEmpty(curPath) ? "." : curPath);
                                                    if (!extractBase.EndsWith(Path.DirectorySeparatorChar.ToString()))
                                                        extractBase += Path.DirectorySeparatorChar;
                                                    // An entry name containing ".." segments can resolve
                                                    // outside the zip's folder. Such a row fails before
                                                    // anything is extracted.
                                                    string extractPath = Path.GetFullPath(Path.Combine(curPath, zipName.FullName));
                                                    if (!extractPath.StartsWith(extractBase, StringComparison.Ordinal))
                                                    {
                                                        exceptionMessage = "Error : Invalid document path in given zip file";
                                                        hasError = true;
                                                        saveError = true;
                                                        break;
                                                    }

                                                    // Marks that this form's payload must get the
                                                    // document data under this property after all
                                                    // columns are processed.
                                                    childFormIsSet = true;
                                                    childFormPropName = prop.FormPropertyName;

                                                    // Removing the current directory text turns the path
                                                    // into a relative one for FileHelper. For example,
                                                    // "/app/docs/Photos/a.jpg" with current directory
                                                    // "/app" becomes "/docs/Photos/a.jpg".
                                                    string filePath = Path.Combine(curPath, zipName.FullName);
                                                    filePath = filePath.Replace(Directory.GetCurrentDirectory(), string.Empty);

                                                    using (ZipArchive archive = ZipFile.OpenRead(ImageFilePath.FullName))
                                                    {
                                                        // The same Caption and cell lookup is used to find
                                                        // the entry in the reopened archive.
                                                        var entry = archive.Entries.ToList().Where(x => x.FullName == Path.Combine(formProps.Where(fp => fp.ColumnName == column.ColumnName).First().Caption, (string)dt.Rows[i][column.ColumnName])).FirstOrDefault();
                                                        // The entry's folder is created when missing, and a
                                                        // file already extracted for an earlier row is
                                                        // overwritten.
                                                        Directory.CreateDirectory(Path.GetDirectoryName(extractPath));
                                                        entry.ExtractToFile(extractPath, true);
                                                    }

                                                    // Reads the extracted file back and copies every
                                                    // public instance property of the returned object
                                                    // into a name-to-value dictionary.
                                                    var fileData = FileHelper.GetBase64(filePath);
                                                    childFormParameterList = ((object)fileData).GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
                                                    .ToDictionary(prop => prop.Name, prop => prop.GetValue(fileData));
                                                }
                                                else
                                                {
                                                    // The file is named in the row but missing from the
                                                    // zip. This fails only the row if the property is
                                                    // required; otherwise the property is set to an
                                                    // empty string.
                                                    if (prop.IsRequired)
                                                    {
                                                        exceptionMessage = "Error : Document not found in given zip file";
                                                        hasError = true;
                                                        saveError = true;
                                                        break;
                                                    }
                                                    ((IDictionary<string, object>)finalValue)[prop.FormPropertyName] = string.Empty;
                                                }
                                            }
                                            else
                                            {
                                                // Without a zip no row could supply a required
                                                // document, so the whole import stops instead of
                                                // failing every row.
                                                if (prop.IsRequired)
                                                {
                                                    stopImport = true;
                                                    exceptionMessage = "Error : Please select Documents zip file";
                                                    break;
                                                }
                                                else
                                                {
                                                    ((IDictionary<string, object>)finalValue)[prop.FormPropertyName] = string.Empty;
                                                    continue;
                                                }
                                            }
                                        }
                                        else if (prop.ControlName == "DatePicker")
                                        {


                                            // If the Excel table has no such column, the date
                                            // property is simply not set.
                                            if (dt.Columns.Contains(column.ColumnName))
                                            {
                                                string ID = dt.Rows[i][column.ColumnName].ToString();
                                                if (!string.IsNullOrEmpty(ID))
                                                {
                                                    // "0" is treated as no date format chosen. That
                                                    // holds for every row, so the import stops.
                                                    if (DateFormat != "0")
                                                    {
                                                        try
                                                        {
                                                            // For example, the DateFormat "dd@MM@yyyy" parses
                                                            // cells as "dd/MM/yyyy" using the current culture.
                                                            // The value is written as "yyyy-MM-dd H:mm:ss", so
                                                            // midnight gives the hour as "0".
                                                            string formatedDate = DateFormat.Replace("@", "/");
                                                            DateTime dateOfBirth = DateTime.ParseExact(ID, formatedDate, null);
                                                            string newDOB = dateOfBirth.ToString("yyyy-MM-dd H:mm:ss");

                                                            ((IDictionary<string, object>)finalValue)[prop.FormPropertyName] = newDOB;
                                                        }
                                                        catch (Exception ex)
                                                        {
                                                            // A cell that does not match the format fails only
                                                            // this row.
                                                            exceptionMessage = "Please Select Correct Date Format " + column.ColumnName;
                                                            hasError = true;
                                                            saveError = true;
                                                            break;
                                                        }
                                                    }
                                                    else
                                                    {
                                                        // error , select dateFormat properly
                                                        stopImport = true;
                                                        exceptionMessage = "Error : Please select Date Format";

                                                        break;
                                                    }
                                                }
                                                else
                                                {
                                                    // An empty required date fails the row. An empty
                                                    // optional date is stored as an empty string.
                                                    if (prop.IsRequired)
                                                    {
                                                        hasError = true;
                                                        saveError = true;
                                                        exceptionMessage = "Error : " + column.ColumnName + " is required";
                                                        break;
                                                    }
                                                    else
                                                    {
                                                        ((IDictionary<string, object>)finalValue)[prop.FormPropertyName] = string.Empty;
                                                        continue;
                                                    }
                                                }
                                            }

                                        }
                                        else if (column.IsDefault)
                                        {
                                            // A value already set by an earlier column for this
                                            // property is kept. The default value "importguid", in
                                            // any letter case, is replaced by the import's
                                            // VersionGuid.
                                            if (!((IDictionary<string, object>)finalValue).ContainsKey(prop.FormPropertyName))
                                            {
                                                if (column.DefaultValue.ToLower() == "importguid")
                                                    ((IDictionary<string, object>)finalValue)[prop.FormPropertyName] = ImportInfo.VersionGuid;
                                                else
                                                    ((IDictionary<string, object>)finalValue)[prop.FormPropertyName] = column.DefaultValue;
                                            }


                                            continue;
                                        }
                                        else if (!string.IsNullOrEmpty(column.CustomJson))
                                        {
                                            // for FS_DropDown 
                                            if (prop.IsStaticControl)
                                            {
                                                // CustomJson maps output keys to alias names. Each
                                                // alias takes the row's cell when the table has a
                                                // column of that name, and otherwise keeps the JSON
                                                // value itself. For example, {"Code":"C1"} with
                                                // column C1 holding "X" produces [{"Code":"X"}],
                                                // serialized as a one-item list.
                                                object classObj = JsonSerializer.Deserialize(column.CustomJson, typeof(Dictionary<string, object>));
                                                List<Dictionary<string, object>> lst = new List<Dictionary<string, object>>();

                                                Dictionary<string, object> fs_dd = new Dictionary<string, object>();
                                                foreach (var key in classObj as Dictionary<string, object>)
                                                {
                                                    var aliasName = key.Value.ToString();
                                                    var column_col = importColumn.Where(a => a.ColumnName == aliasName).FirstOrDefault();
                                                    object ss = "";
                                                    if (dt.Columns.Contains(aliasName))
                                                        ss = dt.Rows[i][aliasName];
                                                    else
                                                        ss = key.Value;

                                                    fs_dd[key.Key] = ss;

                                                }

                                                lst.Add(fs_dd);

                                                ((IDictionary<string, object>)finalValue)[prop.FormPropertyName] = JsonSerializer.Serialize(lst);
                                            }


                                            continue;
                                        }
                                        else // for AutoComplete
                                        {
                                            // The lookup runs only when a unique autocomplete
                                            // property's ColumnName equals this column's
                                            // DefaultValue.
                                            int cnt = isUnique.Where(a => a.IsAutoComplete && a.ColumnName == column.DefaultValue).ToList().Count;
                                            if (cnt > 0)
                                            {
                                                // Looks for existing records in the property's doc
                                                // type whose DocPropertyName equals the cell value.
                                                // The value is also passed as a parameter.
                                                var sql = new Select(prop.DocTypeName).AllColumns()
                                                            .Where(prop.DocPropertyName, dt.Rows[i][column.ColumnName]);
                                                List<Parameter> parameters = new List<Parameter>();
                                                parameters.Add(new Parameter(prop.DocPropertyName, dt.Rows[i][column.ColumnName]));


                                                DataTable matchingRows = await GetDataTableAsync(rowSelectRequest, sql, parameters);

                                                if (matchingRows != null)
                                                {
                                                    if (matchingRows.Rows.Count != 0)
                                                    {
                                                        // A match on the last connected form puts the
                                                        // matched record's key into the payload. A match on
                                                        // an earlier form stops building that form, and that
                                                        // form is not saved for this row.
                                                        if ((portabilityMasterCount - 1) == connectedFormValue)
                                                            ((IDictionary<string, object>)finalValue)[prop.PrimaryKeyColumn] = matchingRows.Rows[0][prop.PrimaryKeyColumn];
                                                        else
                                                        {
                                                            saveCondition = true;
                                                            break;
                                                        }
                                                    }
                                                    else
                                                        ((IDictionary<string, object>)finalValue)[primaryKeyColumn] = 0;
                                                }
                                                else
                                                    ((IDictionary<string, object>)finalValue)[primaryKeyColumn] = 0;

                                            }


                                            // The raw cell value is used for the property, and it
                                            // overwrites any value an earlier column set for it.
                                            if (dt.Columns.Contains(column.ColumnName))
                                                ((IDictionary<string, object>)finalValue)[prop.FormPropertyName] = dt.Rows[i][column.ColumnName];

                                            // If the property has autocomplete settings, the
                                            // property bound to AutoLoadColumn defaults to 0
                                            // unless a column has already set it. A missing
                                            // property for that column ends in the row's exception
                                            // handler.
                                            var autoCompleteInfo = await formManager.GetAutoCompletePropertyByIdAsync(rowSelectRequest, prop.FormPropertyId);

                                            if (autoCompleteInfo.Result != null)
                                            {
                                                var chkProp = formProps.Where(a => a.ColumnName == autoCompleteInfo.Result.AutoLoadColumn).FirstOrDefault();

                                                if (!((IDictionary<string, object>)finalValue).ContainsKey(chkProp.FormPropertyName))
                                                    ((IDictionary<string, object>)finalValue)[chkProp.FormPropertyName] = 0;
                                            }

                                            continue;
                                        }


                                    }
                                }

                                // A stop or a row error leaves the row's remaining forms unsaved.
                                // The code after the form loop then decides between commit and
                                // rollback.
                                if (stopImport || saveError)
                                    break;


                                // The form matched an existing record, so nothing is saved for it
                                // and the row continues with the next form.
                                if (saveCondition)
                                    continue;


                                // Each sub-form becomes a one-item JSON list. It is stored under
                                // the parent property whose ChildFormId matches that sub-form.
                                if (form_childIds.ContainsKey(formId))
                                {
                                    var lst_child = form_childIds[formId];
                                    foreach (var id in lst_child)
                                    {
                                        var childFormProp = formProps.Where(a => a.ChildFormId == id).FirstOrDefault();

                                        List<Dictionary<string, object>> final = new List<Dictionary<string, object>>();
                                        Dictionary<string, object> dict = new Dictionary<string, object>();

                                        var formProps_child = formProperties_Child[id];
                                        var importColumn_child = importColumns_Child[id];
                                        foreach (var column in importColumn_child)
                                        {
                                            // Child defaults are stored as written, keyed by the
                                            // column's FormPropertyName. Unlike the parent form,
                                            // "importguid" is not replaced here.
                                            if (column.IsDefault)
                                                dict[column.FormPropertyName] = column.DefaultValue;
                                            else
                                            {
                                                var prop_child = formProps_child.Where(a => a.ColumnName == column.ColumnName).FirstOrDefault();
                                                dict[prop_child.FormPropertyName] = dt.Rows[i][column.ColumnName];
                                            }
                                        }

                                        final.Add(dict);
                                        ((IDictionary<string, object>)finalValue)[childFormProp.FormPropertyName] = JsonSerializer.Serialize(final);
                                    }

                                }

                                // Makes sure the payload always contains the primary key column,
                                // with 0 when nothing set it.
                                if (!((IDictionary<string, object>)finalValue).ContainsKey(primaryKeyColumn))
                                    ((IDictionary<string, object>)finalValue)[primaryKeyColumn] = 0;

                                // The document payload gets Pk_Id and the IsPortabilityProvider
                                // flag, and is then stored as a one-item JSON list under the file
                                // property.
                                if (childFormIsSet)
                                {
                                    childFormParameterList.Add("Pk_Id", insertedId);
                                    childFormParameterList.Add("IsPortabilityProvider", true);

                                    List<Dictionary<string, object>> final = new List<Dictionary<string, object>> { childFormParameterList };
                                    ((IDictionary<string, object>)finalValue)[childFormPropName] = JsonSerializer.Serialize(final);

                                }


                                // The save uses the original request, not rowSelectRequest, so it
                                // runs inside the row's transaction.
                                var result = await formManager.SaveDynFormAsync(request, formId, finalValue);
                                // A failed save rolls the row back, marks the log status 2 and
                                // skips the row's remaining forms. The message includes the
                                // 1-based row number.
                                if (result.Status == ResponseStatus.Failed)
                                {
                                    hasError = true;
                                    exceptionMessage = "RowId " + (i + 1) + " --" + result.Message;
                                    log.StatusCode = 2;
                                    if (trans.StartedLocal)
                                        await request.RollbackTransactionAsync();

                                    break;
                                }

                            }

                            // The row is committed only if no stop and no row error flagged by
                            // saveError occurred.
                            if (trans.StartedLocal && !stopImport && !saveError)
                                await request.CommitTransactionAsync();

                            if (saveError)
                            {
                                if (trans.StartedLocal)
                                    await request.RollbackTransactionAsync();
                            }
                        }
                        catch (Exception ex)
                        {
                            // Any exception fails only this row. Inner exception details are
                            // preferred for the message, stack trace and log.
                            hasError = true;
                            if (trans.StartedLocal)
                                await request.RollbackTransactionAsync();

                            string errMessage = ex.InnerException == null ? ex.Message : ex.InnerException.Message;
                            exceptionMessage = "RowId " + (i + 1) + " - " + errMessage;

                            log.StackTrace = ex.InnerException == null ? ex.StackTrace : ex.InnerException.StackTrace;
                            log.InnerException = ex.InnerException == null ? "" : ex.InnerException.Message;
                            log.StatusCode = 2;
                        }
                    }
                    finally
                    {
                        // Every failed or stopping row is counted and written as an API log entry
                        // tagged with the import's VersionGuid and ImportId.
                        if (hasError || stopImport)
                        {
                            totalErrorCount++;
                            var DataApiManager = DependencyConfig.Resolve<IDataApiManager>();
                            log.RefGuid = ImportInfo.VersionGuid;
                            log.RefId = ImportInfo.ImportId;
                            log.ApiName = "Portability - " + ImportInfo.PortabilityProviderName;
                            log.ExceptionMessage = exceptionMessage;
                            log.ApiTypeId = 3;
                            var response = await DataApiManager.SaveApiLogItemAsync(request, log);
                            response = null;
                        }
                    }

                    // A stop rolls back anything left open for this row and ends the row loop.
                    // Rows committed earlier remain saved.
                    if (stopImport)
                    {
                        if (trans.StartedLocal)
                            await request.RollbackTransactionAsync();
                        break;
                    }
                }

            }

            var importEntity = new ImportEntity();
            importEntity.__IsNewEntity = false;
            // The entity is reloaded from the repository by ImportId, replacing the new instance
            // created on the line before.
            importEntity = await _repository.GetAsync<ImportEntity>(selectRequest, ImportInfo.ImportId);

            // Status 3 is used when the import was stopped, and 4 when every row was attempted. On
            // a stop, one is added to the error count; for example, a stop after two failed rows
            // saves 3 if only those two rows were counted.
            importEntity.ImportStatusId = stopImport ? 3 : 4;
            importEntity.ErrorCount = stopImport ? totalErrorCount + 1 : totalErrorCount;
            var resultImportEnity = await _repository.SaveAsync<ImportEntity>(request, importEntity);

            // The caller gets either the reason for the stop or a summary of the number of failed
            // rows.
            return stopImport ? exceptionMessage : "Error Count - " + totalErrorCount;
        }
    }
}
