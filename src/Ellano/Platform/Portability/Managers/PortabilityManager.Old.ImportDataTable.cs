/*
 * Imports the rows of a DataTable into a set of connected forms, using one transaction per row,
 * and returns either the message that stopped the import or a count of failed rows. Form
 * properties, import column mappings and subform mappings are loaded once at the start into
 * dictionaries keyed by form id. When a documents zip is given, its entry list is read. Each row
 * then walks the connected forms in Index order, builds a dynamic object from mapped cells,
 * defaults, static JSON, subform payloads and extracted documents, and saves it through the form
 * manager. Row failures are logged and counted while the loop continues, configuration failures
 * roll back and end it, and the import record's status and error count are updated last.
 */
#region

using Microsoft.AspNetCore.SignalR;
using Microsoft.AspNetCore.SignalR.Client;
using Microsoft.CSharp.RuntimeBinder;
using Ellano.Core.Helpers.ExcelHepler;
using Ellano.Core.Helpers.FileHelper;
using Ellano.Core.Helpers.JsonHelper;
using Ellano.Core.Helpers.ReminderHelper;
using Ellano.Core.Helpers.RestHelper;
using Ellano.Core.Helpers.SignatureHelper;
using Ellano.Data;
using Ellano.Data.Base;
using Ellano.Data.Sql;
using Ellano.Data.Sql.DynamicJson;
using Ellano.Data.Sql.Expression;
using Ellano.Data.Sql.Join;
using Ellano.Dependency;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Managers.Validations;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using Ellano.Platform.Portability.Entities;
using Ellano.Platform.Portability.Enums;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.Portability.Managers.Dml;
using Ellano.Platform.Portability.Managers.Validations;
using Ellano.Platform.Portability.Requests;
using System;
using System.Collections.Generic;
using System.Data;
using System.Dynamic;
using System.IO;
using System.IO.Compression;
using System.Linq;
using System.Reflection;
using System.Text.Json;
using Ellano.Core.Helpers.FileHelper.Object;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.SmtpMail;
using System.Transactions;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Utility.Managers;
using System.Collections;

#endregion

namespace Ellano.Platform.Portability.Managers
{
    // ReSharper disable once InconsistentNaming
    partial class PortabilityManager
    {
        #region Import

        /// <summary>
        /// Processes every row of dt against the connected forms of PortabilityId. DateFormat uses
        /// '@' in place of '/', and the value "0" means no format was chosen. ImageFilePath is the
        /// optional documents archive. The method returns the aborting message when a configuration
        /// error stops the import, and "Error Count - n" otherwise, where n is the number of rows
        /// that were logged as failed.
        /// </summary>
        private string Import_old(
            ActionRequest request,
            long PortabilityId,
            DataTable dt,
            Import ImportInfo,
            string DateFormat,
            Ellano.Core.Helpers.FileHelper.Object.FileInfo ImageFilePath
        )
        {
            // Incremented once for each row that reaches the logging block with an error. It
            // becomes the import's ErrorCount and appears in the returned text.
            var rowId = 0;
            // Set when a unique value already exists in a form that is not the last one. The form
            // is then not saved, and the flag is cleared again before each form.
            var skip = false;
            // exception marks a failed row and is reset for each row. maxReachedException also
            // makes NextRow roll back. exceptionOnArgument marks a configuration error that ends
            // the whole import, so it is never reset.
            var exception = false;
            var maxReachedException = false;
            var exceptionOnArgument = false;
            // Holds the name of the form property that receives the document payload. It is set
            // when a zip entry matches a cell and read just before the form is saved.
            var guidFrameworkProperty = string.Empty;
            var exceptionMessage = string.Empty;
            var rootDirectoryPath = string.Empty;
            // Directory of the uploaded zip, used as the base folder for extracted documents. It
            // stays empty when no zip is given.
            var tPath = string.Empty;
            // Replaced with the properties of each document read as base64. Pk_Id and
            // IsPortabilityProvider are added to it before the form that owns the document is
            // saved.
            var dParam =
                new Dictionary<string, object>();

            // Stays empty unless a zip is supplied, so document cells then take the "not found"
            // path only when ImageFilePath is set.
            var zipEntries = new List<ZipArchiveEntry>();

            var sRequest = SelectRequest.FromRequest(request);


            // Resolved once and shared by the setup loop and every row.
            var formManager = DependencyConfig.Resolve<IFormManager>();
            var docTypeManager = DependencyConfig.Resolve<IDocTypeManager>();


            //Import Connected Forms
            var connForms = GetConnectedForms(
                    sRequest, PortabilityId
                ).Result
                ;

            // Forms are saved in ascending Index order for each row, and the position in this list
            // decides which form counts as the last one for duplicate handling.
            var sortConnFormList = connForms.OrderBy(a => a.Index).ToList();

            // Compared with i + 1 to recognise the last connected form when a unique value already
            // exists.
            var connFormCount = connForms.Count;

            // API Logs
            var dal =
                new DataApiLog();

            // Keyed by form id. ddColumns holds the connected forms' column mappings, and
            // sddColumns holds the mappings of their subforms, keyed by the child form id.
            var ddColumns = new Dictionary<long, List<ImportColumn>>();
            var sddColumns = new Dictionary<long, List<ImportColumn>>();

            // Same split as the column dictionaries: properties of connected forms here, and
            // subform properties keyed by child form id.
            var ddformProperties = new Dictionary<long, List<FormProperty>>();
            var sddformPropertiesParent = new Dictionary<long, List<FormProperty>>();

            // Maps a parent form id to its child form ids. Only parents that have at least one
            // subform get an entry.
            var ChildIdsParentWise =
                new Dictionary<long, List<long>>();

            var fileHelper = DependencyConfig.Resolve<IFileHelper>();


            /* Fetch All Related data */
            foreach (var connectionInfo in sortConnFormList)
            {
                var connFormId = connectionInfo.FormId;

                /*  Form Property  */
                var getFormPropertyResult = formManager.GetFormPropertyByFormId(
                    sRequest,
                    connFormId
                );

                // Dictionary.Add throws if the same form id appears twice among the connected
                // forms, so duplicates fail before any row is read.
                ddformProperties.Add(connFormId, getFormPropertyResult.Result);
                /*  End Form Property */

                /*  ImportColumn */
                var connFormColumns = GetImportColumns_old(
                    sRequest,
                    PortabilityId,
                    connFormId
                );

                ddColumns.Add(connFormId, connFormColumns.Result);
                /*  End ImportColumn */

                /* subform */
                /* To know whether this form have a subform or not */
                /* if this form has a subform then they are an child form of any parent form so get form property from form where current form is a parent form and get import column from subform*/



                /* Parent Form Document Type Id */
                var parentFormInfo = formManager.GetForm(sRequest, connFormId);
                var parentFormDTypeId = parentFormInfo.Result.DocTypeId;
                /* End Parent Form Document Type Id */


                var getSubForms = formManager.GetSubFormsByParent(
                    sRequest, connFormId
                );

                // Forms without subforms are skipped here, so ChildIdsParentWise.ContainsKey later
                // separates parents from plain forms.
                if (getSubForms.Result.Count != 0)
                {
                    var childIds = new List<long>();

                    foreach (var info in getSubForms.Result)
                    {
                        var getFormProperty = formManager.GetFormPropertyByFormId(
                            sRequest,
                            info.ChildFormId
                        );

                        // A child form shared by two parents would be added twice, and Add would
                        // throw.
                        sddformPropertiesParent.Add(info.ChildFormId, getFormProperty.Result);


                        var connToSubFormColumns = GetImportColumns_old(
                            sRequest,
                            PortabilityId,
                            info.ChildFormId
                        );

                        sddColumns.Add(info.ChildFormId, connToSubFormColumns.Result);

                        childIds.Add(info.ChildFormId);
                    }

                    ChildIdsParentWise.Add(connFormId, childIds);
                }

                /* END subform */
            }

            /*   Document Manager Validate  */
            ActionResponse docValidateResponse;
            // Documents are only prepared when the uploaded file is a zip. Without it, zipEntries
            // stays empty and tPath stays empty.
            if (ImageFilePath is not null)
            {
                // Only the exact extension ".zip" is handled. Any other file leaves zipEntries
                // empty and tPath unset.
                if (ImageFilePath.FileType == ".zip")
                {
                    //ID-070543

                    //Validate Documents
                    var importMaster = new ImportMaster
                    {
                        PortabilityId = PortabilityId,
                        DocumentsFile = ImageFilePath,
                        FormProperties = ddformProperties,
                        ImportColumns = ddColumns,
                        ConnectedForms = connForms, ExcelData = dt
                    };

                    // Checks the documents against the whole sheet before any row is imported.
                    docValidateResponse = ValidateDocumentFiles_old(request, importMaster);

                    //Get File Path
                    var zipFilePath = ImageFilePath.FullName;

                    tPath = ImageFilePath.DirectoryName;

                    // GetFullPath resolves the relative name "1" against the current directory,
                    // and removing the last character leaves that directory with a trailing
                    // separator. For example, a current directory of /app gives "/app/1" and then
                    // "/app/".
                    rootDirectoryPath = Path.GetFullPath("1");
                    rootDirectoryPath =
                        rootDirectoryPath.Remove(rootDirectoryPath.Length - 1);
                    //Extract Zip

                    using (var archive = ZipFile.OpenRead(zipFilePath))
                    {
                        // Entries are copied into a list so each document cell can be matched by
                        // name. The archive is opened again later to extract a match.
                        zipEntries = archive.Entries.ToList();
                    }
                }
            }



            /*   End Document Manager Validate  */


            /* Loop The Excel Data */
            for (var index = 0; index < dt.Rows.Count; index++)
            {
                // Flags are reset for each row, but exceptionOnArgument is not, because the row
                // loop breaks as soon as it is set.
                exception = false;
                maxReachedException = false;
                skip = false;
                // StartedLocal is true only when this call opened the transaction, so commit and
                // rollback are skipped when an outer transaction owns it.
                using (var transaction = request.BeginTransaction())
                {
                    try
                    {
                        var selectRequest = SelectRequest.FromRequest(request);

                        /*  Main Connected Forms */
                        for (var i = 0; i < sortConnFormList.Count; i++)
                        {
                            /* once we got the exception we break this for loop */

                            long parentFormPKId = 0;

                            // Set for each form when one of its document columns matched a zip
                            // entry. It decides whether the document payload is attached.
                            var isDoc = false;

                            skip = false;

                            var connectionInfo = sortConnFormList[i];
                            // Handled as IDictionary throughout, so property names taken from
                            // configuration can be used as member names.
                            dynamic objContent = new ExpandoObject();
                            var formId = connectionInfo.FormId;
                            var formProperty = ddformProperties[formId];
                            var columns = ddColumns[formId];
                            var formInfo = formManager.GetForm(selectRequest, formId);
                            var docTypeName = formInfo.Result.DocTypeName;
                            var docPKColumnName = formInfo.Result.PrimaryKeyColumn;
                            // Unique properties of this form. A mapped column whose property is
                            // among them triggers an existence lookup before its value is copied.
                            var isUniqueProperty = formProperty.Where(a => a.IsUnique == true).ToList();
                            

                            // Each column takes the first matching branch: document control, date
                            // control, default value, custom JSON, or the plain cell copy with a
                            // uniqueness check.
                            foreach (var column in columns)
                            {
                                var fProperty = formProperty.Where(a => a.FormPropertyId == column.FormPropertyId).FirstOrDefault();
                                // A mapping that points to a missing form property is a
                                // configuration error. The goto leaves the try block, so finally
                                // logs it, and the label then rolls back and stops the import.
                                if (fProperty is null)
                                {
                                    exceptionOnArgument = true;
                                    exceptionMessage =
                                        "FormProperty not found for column : "
                                        + column.ColumnName;

                                    goto rollbackTransaction;
                                }
                                if (fProperty.ControlName == "FileDragNDrop")
                                {
                                    if (ImageFilePath is not null)
                                    {
                                        // Matches the entry's file name, without its folder,
                                        // against the cell text. The first match wins.
                                        var zipEntry = zipEntries.Where(a => a.Name.ToString() == dt.Rows[index][column.ColumnName].ToString()).FirstOrDefault();
                                        if (zipEntry is not null)
                                        {
                                            isDoc = true;
                                            // Overwritten by every matched document column. If one
                                            // form has several, the last match names the property
                                            // that receives the payload.
                                            guidFrameworkProperty = fProperty.FormPropertyName;
                                            string targetDirectoryPath = Path.Combine(tPath, zipEntry.FullName);
                                            var extractBasePath = Path.GetFullPath(tPath);
                                            // The trailing separator keeps a sibling folder that
                                            // shares the prefix from passing. For example,
                                            // "/tmp/up2/a.pdf" does not start with "/tmp/up/".
                                            if (!extractBasePath.EndsWith(Path.DirectorySeparatorChar.ToString()))
                                                extractBasePath += Path.DirectorySeparatorChar;
                                            // An entry such as "../a.pdf" under "/tmp/up" resolves
                                            // to "/tmp/a.pdf" and fails the check. The
                                            // InvalidDataException is caught below and fails only
                                            // this row.
                                            if (!Path.GetFullPath(targetDirectoryPath).StartsWith(extractBasePath, StringComparison.Ordinal))
                                            {
                                                throw new InvalidDataException(
                                                    "Document entry path is outside the extraction directory : "
                                                    + zipEntry.FullName);
                                            }
                                            // Removing the current directory text turns the
                                            // extraction path into the relative form that
                                            // GetBase64 receives.
                                            string path = targetDirectoryPath.Replace(Directory.GetCurrentDirectory(),string.Empty);
                                            // The archive is reopened for each matched document,
                                            // and the first entry with the same name is extracted.
                                            using (ZipArchive archive = System.IO.Compression.ZipFile.OpenRead(ImageFilePath.FullName))
                                            {
                                                // Extract the matching file to the target directory
                                                var matchingFile = archive.Entries.ToList().Where(a => a.Name.ToString() == dt.Rows[index][column.ColumnName].ToString()).FirstOrDefault();
                                                // The entry's folder is created when missing, and a
                                                // file already extracted for an earlier row is
                                                // overwritten.
                                                Directory.CreateDirectory(Path.GetDirectoryName(targetDirectoryPath));
                                                matchingFile.ExtractToFile(targetDirectoryPath, true);
                                            }

                                            // Reads the extracted file back and returns its base64
                                            // content.
                                            Ellano.Core.Helpers.FileHelper.Object.File fileData = fileHelper.GetBase64(path);
                                            // Reflection copies every public property name and
                                            // value of the returned file object into a fresh
                                            // dictionary.
                                            dParam = fileData.GetType().GetProperties().ToDictionary(prop => prop.Name, prop => prop.GetValue(fileData, null));
                                        }
                                        else
                                        {
                                            // A required document that is missing from the zip
                                            // fails only this row. NextRow is placed after the
                                            // commit, so the goto skips it and rolls back.
                                            if (fProperty.IsRequired)
                                            {
                                                exceptionMessage =
                                                        "Error : Document not found in given zip file"
                                                ;
                                                exception = true;
                                                maxReachedException = true;
                                                goto NextRow;
                                            }
                                            else
                                            {
                                                ((IDictionary<string, object>)objContent)[fProperty.FormPropertyName] = string.Empty;
                                                continue;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        // A required document column with no zip at all is a
                                        // configuration error, so every row would fail the same
                                        // way and the import stops.
                                        if (fProperty.IsRequired)
                                        {
                                            exceptionOnArgument = true;
                                            exceptionMessage =
                                                    "Error : Please select Documents zip file";
                                            goto rollbackTransaction;
                                        }
                                        else
                                        {
                                            ((IDictionary<string, object>)objContent)[fProperty.FormPropertyName] = string.Empty;
                                            continue;
                                        }


                                    }
                                }
                                else if (fProperty.ControlName == "DatePicker")
                                {
                                    // When the sheet lacks the mapped column, the date property is
                                    // left unset.
                                    if (dt.Columns.Contains(column.ColumnName))
                                    {
                                        var strDate = dt.Rows[index][column.ColumnName].ToString();
                                        if (!string.IsNullOrEmpty(strDate))
                                        {
                                            // "0" means no date format was chosen. Any non-empty
                                            // date cell then aborts the import.
                                            if (DateFormat != "0")
                                            {
                                                try
                                                {
                                                    // For example, "dd@MM@yyyy" becomes "dd/MM/yyyy".
                                                    // ParseExact with a null provider uses the current
                                                    // culture, and the value is stored as text in the
                                                    // "yyyy-MM-dd H:mm:ss" pattern.
                                                    string format = DateFormat.Replace("@", "/");
                                                    DateTime dt1 =
                                                        DateTime.ParseExact(strDate, format, null);
                                                    var StrongDate =
                                                        dt1.ToString("yyyy-MM-dd H:mm:ss");

                                                    ((IDictionary<string, object>)objContent)[fProperty.FormPropertyName]
                                                        = StrongDate;
                                                }
                                                catch (Exception ex)
                                                {
                                                    // A cell that does not match the format fails this
                                                    // row only, and the import continues with the next
                                                    // row.
                                                    exceptionMessage =
                                                        "Please Select Correct Date Format "
                                                        + column.ColumnName;
                                                    exception = true;
                                                    maxReachedException = true;
                                                    goto NextRow;
                                                }
                                            }
                                            else
                                            {
                                                exceptionOnArgument =
                                                    true;
                                                exceptionMessage =
                                                    "Error : Please select Date Format";
                                                goto rollbackTransaction;
                                            }
                                        }
                                        else
                                        {
                                            
                                            // An empty required date fails this row. An empty
                                            // optional date is stored as an empty string.
                                            if (fProperty.IsRequired)
                                            {
                                                exception = true;
                                                maxReachedException = true;
                                                exceptionMessage =
                                                        "Error : "
                                                        + column.ColumnName
                                                        + " is required";
                                                goto NextRow;

                                            }
                                            else
                                            {
                                                ((IDictionary<string, object>)objContent)[fProperty.FormPropertyName] = string.Empty;
                                                continue;
                                            }
                                        }
                                    }
                                }
                                else if (column.IsDefault)
                                {
                                    // A key that is already set is kept, so an earlier column that
                                    // wrote the same property takes precedence over a default.
                                    if (!((IDictionary<string, object>)objContent).ContainsKey(fProperty.FormPropertyName))
                                    {
                                        // "importguid" in any casing is replaced by the import's
                                        // VersionGuid. Any other default is stored as it is
                                        // written.
                                        if (column.DefaultValue.ToLower() == "importguid")
                                        {
                                            ((IDictionary<string, object>)objContent)[fProperty.FormPropertyName]
                                                = ImportInfo.VersionGuid;
                                        }
                                        else
                                        {
                                            ((IDictionary<string, object>)objContent)[fProperty.FormPropertyName]
                                                        = column.DefaultValue;
                                        }
                                    }
                                }
                                else if (!string.IsNullOrEmpty(column.CustomJson))
                                {
                                    // Custom JSON is applied only to static controls. Otherwise
                                    // the column adds nothing to the object.
                                    if (fProperty.IsStaticControl)
                                    {
                                        // Each key becomes an output key, and its value names
                                        // either a sheet column or a literal. For example,
                                        // {"code":"ColA","kind":"X"} gives code the ColA cell, and
                                        // kind the text "X" when no column named X exists. The
                                        // result is stored as a one-element JSON array.
                                        var deserializeObject =
                                            JsonSerializer.Deserialize(
                                                column.CustomJson,
                                                typeof(Dictionary<string, object>)
                                            );

                                        var payLoad =
                                            new List<Dictionary<string, object>>();


                                        var childDictionary =
                                            new Dictionary<string, object>();

                                        foreach (var result in deserializeObject as
                                            Dictionary<string, object>
                                        )
                                        {
                                            var aliasName = result.Value.ToString();
                                            var childcolumn =
                                                    columns.Where(
                                                        a =>
                                                            a.ColumnName == aliasName
                                                    )
                                                    .FirstOrDefault();

                                            object resultValue =
                                                    "";

                                            if (dt.Columns.Contains(aliasName))
                                                resultValue = (dt.Rows[index][aliasName]);
                                            else resultValue = result.Value;

                                            childDictionary[result.Key] = resultValue;

                                        }

                                        payLoad.Add(childDictionary);
                                        ((IDictionary<string, object>)objContent)[fProperty.FormPropertyName]
                                                    = JsonSerializer.Serialize(payLoad);
                                    }
                                }
                                else
                                {
                                    // Non-zero only when this column's property is one of the
                                    // form's unique properties.
                                    var count =
                                        isUniqueProperty
                                        .Where(a => a.FormPropertyId == column.FormPropertyId)
                                        .ToList()
                                        .Count();
                                    /*  Build a Dynamic Pk Id Required Done */
                                    if (count != 0)
                                    {

                                        // Looks for an existing record in the document type's
                                        // table whose mapped property equals this cell value.
                                        var uniqueSelect =
                                            new Select(fProperty.DocTypeName)
                                                .AllColumns()
                                                .Where(
                                                    fProperty.DocPropertyName,
                                                    dt.Rows[index][column.ColumnName]
                                                );

                                        var param =
                                            new List<Parameter>();

                                        param.Add(
                                            new Parameter(
                                                fProperty.DocPropertyName,
                                                dt.Rows[index][column.ColumnName]
                                            )
                                        );

                                        var resultTable =
                                            GetDataTable(selectRequest, uniqueSelect, param);

                                        if (resultTable != null)
                                        {
                                            if (resultTable.Rows.Count != 0)
                                            {

                                                // On the last connected form, the existing record's
                                                // primary key is copied in so the save updates that
                                                // record. On earlier forms, the form is skipped, and
                                                // break ends its column loop.
                                                if ((i + 1) == connFormCount)
                                                {
                                                    ((IDictionary<string, object>)objContent)[
                                                    fProperty.PrimaryKeyColumn] = resultTable.Rows[0][fProperty.PrimaryKeyColumn];

                                                }
                                                else
                                                {
                                                    skip = true;
                                                    break;
                                                }

                                            }
                                            else
                                            {
                                                ((IDictionary<string, object>)objContent)[docPKColumnName] = 0;
                                            }
                                        }
                                        else
                                        {
                                            ((IDictionary<string, object>)objContent)[docPKColumnName] = 0;
                                        }
                                    }
                                    // The raw cell value is copied for unique columns too, after
                                    // the lookup.
                                    if (dt.Columns.Contains(column.ColumnName))
                                    {
                                        ((IDictionary<string, object>)objContent)[fProperty.FormPropertyName] = dt.Rows[index][column.ColumnName];
                                    }
                                    /* AutoComplete ID Pair */
                                    var autoCompleteInfo = formManager.GetAutoCompletePropertyById(selectRequest, fProperty.FormPropertyId);

                                    // When the property is paired with an autocomplete id
                                    // property, that id defaults to 0 unless another column
                                    // already set it.
                                    if (autoCompleteInfo.Result is not null)
                                    {
                                        var autoCompleteFormProp = formProperty.Where(a => a.DocPropertyId == autoCompleteInfo.Result.DocPropertyId).FirstOrDefault();
                                        if (!((IDictionary<string, object>)objContent).ContainsKey(autoCompleteFormProp.FormPropertyName))
                                        {
                                            ((IDictionary<string, object>)objContent)[autoCompleteFormProp.FormPropertyName] = 0;
                                        }
                                    }

                                    /* End Auto Complete Pair */
                                }
                            }

                            /* Skip Form When Record Already Exists */
                            if (skip) continue;
                            /* End Skip Form When Record Already Exists */
                            /* Sub Form Properties */
                            /* This For Loop Fileds Made By Assuming That one parent form have one child form */
                            if (ChildIdsParentWise.ContainsKey(formId))
                            {
                                // Each child form of this parent is embedded as a JSON property of
                                // the parent instead of being saved separately.
                                var childIds = ChildIdsParentWise[formId];
                                foreach (var id in childIds)
                                {
                                    // The parent property whose ChildFormId points to this subform
                                    // receives the serialized payload.
                                    var subFormProperty = formProperty.Where(a => a.ChildFormId == id).FirstOrDefault();
                                    var paylaod =
                                                new List<Dictionary<string, object>>();

                                    var childDictionary =
                                        new Dictionary<string, object>();

                                    var subFormProperties = sddformPropertiesParent[id];
                                    var subColumns = sddColumns[id];
                                    foreach (var column in subColumns)
                                    {
                                        // Subform defaults are copied literally. Unlike the main
                                        // form, "importguid" is not replaced here.
                                        if (column.IsDefault)
                                            childDictionary[column.FormPropertyName]
                                                = column.DefaultValue;
                                        else
                                        {
                                            var fProperty = subFormProperties
                                                    .Where(
                                                        a =>
                                                            a.FormPropertyId
                                                            == column.FormPropertyId
                                                    ).FirstOrDefault();
                                            // The cell is taken from the same sheet row under the
                                            // subform property's name, so each row yields exactly
                                            // one child entry.
                                            childDictionary[fProperty.FormPropertyName]
                                                    = dt.Rows[index][column.ColumnName];
                                        }
                                    }

                                    // The payload is stored as a one-element JSON array.
                                    paylaod.Add(childDictionary);
                                    ((IDictionary<string, object>)objContent)[subFormProperty.FormPropertyName]
                                                = JsonSerializer.Serialize(paylaod);
                                }
                            }
                            /* End Sub Form Properties */
                            if (!((IDictionary<string, object>)objContent).ContainsKey(docPKColumnName)) ((IDictionary<string, object>)objContent)[docPKColumnName] = 0;

                            // The document payload gets Pk_Id, which is parentFormPKId and still 0
                            // as declared, plus the IsPortabilityProvider flag. It is serialized
                            // as a one-element list into the matched document property.
                            if (isDoc)
                            {
                                dParam.Add("Pk_Id", parentFormPKId);
                                dParam.Add(
                                        "IsPortabilityProvider",
                                        true
                                    );

                                var paylaod =
                                    new List<Dictionary<string, object>>() { dParam };

                                ((IDictionary<string, object>)objContent)[
                                            guidFrameworkProperty
                                        ]
                                    = JsonSerializer.Serialize(paylaod);
                            }

                            // The save uses the row's request, so it takes part in the row
                            // transaction.
                            var saveResult =
                                formManager.SaveDynForm(
                                    request,
                                    formId,
                                    objContent
                                );

                            // A save error fails the row with the message "RowId n --" plus the
                            // save message, where n is the 1-based row number. break skips the
                            // remaining forms for this row.
                            if (
                                saveResult.Status
                                == ResponseStatus.Error
                            )
                            {
                                exception = true;
                                exceptionMessage = "RowId " + (index + 1) + " --"
                                        + saveResult.Message;
                                dal.StatusCode = 2;
                                if (transaction.StartedLocal) request.RollbackTransaction();
                                break;
                            }
                        }
                        /*  end Main Connected Forms */
                        if (transaction.StartedLocal) request.CommitTransaction();

                        // Reached by the row-error gotos and by the normal path.
                        // maxReachedException is set only on the goto paths, so a rollback happens
                        // only there.
                        NextRow:
                        if (maxReachedException)
                        {
                            if (transaction.StartedLocal) request.RollbackTransaction();
                        }

                    }
                    catch (Exception ex)
                    {
                        // Any exception during the row, including the path check, fails only this
                        // row. The inner exception's message and stack trace are preferred when
                        // there is one.
                        exception = true;
                        if (transaction.StartedLocal) request.RollbackTransaction();
                        
                        var exMessage = ex.InnerException == null ? ex.Message : ex.InnerException.Message;
                        exceptionMessage = "RowId " + (index + 1) + " - " + exMessage;
                        dal.StackTrace = ex.InnerException == null ? ex.StackTrace : ex.InnerException.StackTrace;
                        dal.InnerException =
                            ex.InnerException == null ? "" : ex.InnerException.Message;

                        dal.StatusCode = 2;
                        
                    }
                    finally
                    {
                        // finally also runs when a goto leaves the try for rollbackTransaction, so
                        // the aborting row is logged and counted as well.
                        if (exception || exceptionOnArgument)
                        {
                            rowId++;
                            // API Logs Integration
                            var dataApi = DependencyConfig.Resolve<IDataApiManager>();

                            // dal is a single object reused for every logged row, so fields set
                            // for an earlier failure stay on it unless they are assigned again.
                            dal.RefGuid = ImportInfo.VersionGuid;
                            dal.RefId = ImportInfo.ImportId;
                            dal.ApiName = "Portability - " + ImportInfo.PortabilityProviderName;
                            dal.ExceptionMessage = exceptionMessage;
                            dal.ApiTypeId = 3;
                            var result = dataApi.SaveApiLogItem(request, dal);
                            // END API Logging
                        }
                    }
                    // Reached after every row. A configuration error rolls back and breaks the row
                    // loop, leaving the remaining rows unprocessed.
                    rollbackTransaction:
                    if (exceptionOnArgument)
                    {
                        if (transaction.StartedLocal) request.RollbackTransaction();
                        break;
                    }
                }
            }
            /* END Loop The Excel Data */

            var importInfo = new Entities.ImportEntity();

            importInfo.__IsNewEntity = false;

            // Loads the stored import record by ImportId so its status and error count can be
            // updated.
            importInfo =
                _repository.Get<Entities.ImportEntity>(sRequest, ImportInfo.ImportId);

            // Status 3 is written when the import was aborted, and 4 when all rows were processed.
            // ErrorCount adds one to rowId in the aborted case.
            importInfo.ImportStatusId = exceptionOnArgument ? 3 : 4;
            importInfo.ErrorCount = exceptionOnArgument ? rowId + 1 : rowId;


            var saveOrUpdate =
                _repository.Save(
                    request,
                    importInfo
                );

            // The aborting message takes the place of the error count in the returned text.
            var importResult = exceptionOnArgument
                ? exceptionMessage
                : "Error Count - " + rowId.ToString()
                ;

            return importResult;
        }

        #endregion
    }
}
