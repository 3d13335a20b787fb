/*
 * These methods support portability imports: they download a stored import file, start a large
 * report export, and check an uploaded CSV and optional zip before import. Both validators first
 * sort the uploaded files by extension, resolve the portability provider, read the CSV into a
 * DataTable through ReadImportDataAsync, and get form properties and import columns from
 * BuildImportAsync. ValidateAsync then checks date columns against the caller's format.
 * ValidateDocumnetsAsync passes everything to ValidateDocumentFilesAsync, which matches document
 * columns against zip entry names. Problems are collected as one text line per bad row and
 * returned together; an empty list means success.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.Threading.Tasks;
using System.Data.Common;
using System.Net.Http;
using System.IO;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Data;
using Ellano.Dependency;
using Ellano.Helpers;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Objects;
using Ellano.Platform.Portability.Entities;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.Portability.Providers;
using Ellano.Platform.Portability.Requests;
using Ellano.Core;
using Ellano.Platform.Forms.Infos;


using File = Ellano.Core.Helpers.Files.Infos.File;
using System.Transactions;
using Ellano.Platform.DataSources.Infos;
using Ellano.Platform.DataSources;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Analytics;
using Npgsql;
using NpgsqlTypes;
using System.IO.Compression;


namespace Ellano.Platform.Portability.Managers
{
    /// <summary>Represents the class that manages the methods of the Portability entity.</summary>
    internal partial class PortabilityManager : BaseManager_Ext, IPortabilityManager
    {
        /// <summary>
        /// Returns the stored file of an import, read from its ImportFilePath. The download name
        /// comes from ActualPath with the folder and extension removed, so "uploads/data.csv"
        /// becomes "data".
        /// </summary>
        [SelectMethod(ApiName = "download excel",
       UniqueName = "ellano_platform_portability_downloadexcel", AppName = "platform", Description = "download excel", ModuleName = "portability", MethodName = "downloadexceldata", PackageName = "ellano", ParamName1 = "importid")]
        public async Task<SelectResponse<File>> DownloadExcelDataAsync(SelectRequest srequest, long importId)
        {
            var helper = DependencyConfig.Resolve<IFileHelper>();

            var importInfo = await GetImportAsync(srequest, importId);

            var fileInfo = helper.GetFileInfo(importInfo.Result.ImportFilePath);

            // The name is set on fileInfo before the copy below, so the new File carries the
            // cleaned name and not the one the helper produced.
            fileInfo.FileName = Path.GetFileNameWithoutExtension(Path.GetFileName(importInfo.Result.ActualPath));

            var File = new File
            {
                FileName = fileInfo.FileName,
                FileType = fileInfo.FileType,
                FileData = fileInfo.FileData,
                ByteData = fileInfo.ByteData
            };

            // The response always wraps the built File; the status of the GetImportAsync response
            // is not checked here.
            SelectResponse<File> r = new SelectResponse<File>();
            r.Result = File;
            return r;
        }

        /// <summary>
        /// Asks the report manager to start a large-file export for the report and returns its
        /// message with a null payload. Any status on the export result is not passed on, because a
        /// success response is always built.
        /// </summary>
        public async Task<ActionResponse<string>> DownloadDataAsync(ActionRequest request, long ReportId)
        {
            var _reportManager = DependencyConfig.Resolve<IReportManager>();

            var data = new Ellano.Platform.Analytics.Requests.ReportViewer();
            data.ReportId = ReportId;
            var result = await _reportManager.StartDownloadLargeFileExportAsync(request, data);

            return ActionResponse<string>.CreateSuccessResponse(result.Message, null);
        }

        [ActionMethod(ApiName = "import exceldata",
             AppName = "platform",
             ParamName1 = "id",
             ParamName2 = "dateformat",
             Description = "import excel",
             UniqueName = "ellano_platform_portability_validate",
             MethodName = "validate",
             ModuleName = "portability", 
             PackageName = "ellano"
             )]
        public async Task<ActionResponse<List<string>>> ValidateAsync(ActionRequest request, long PortabilityId, string DateFormat, List<File> FilePath)
        {
            List<string> errors = new List<string>();
            DataTable dt = new DataTable();
            var srequest = SelectRequest.FromRequest(request);
            File masterFile = null;
            File imgRarFile = null;
            // Extensions must match ".csv" or ".zip" exactly. Any other type stops validation at
            // once with code 417. If several files share an extension, the last one in the list is
            // used.
            foreach (var path in FilePath)
            {
                if (path.FileType == ".csv")
                    masterFile = path;
                else if (path.FileType == ".zip")
                    imgRarFile = path;
                else
                    return ActionResponse<List<string>>.CreateErrorResponse("417", "Please check file formats");
            }

            var portabilityInfo = await GetPortabilityProviderAsync(srequest, PortabilityId);

            // The last argument is null here, and the CSV rows come back as a DataTable in
            // ExcelData.
            var readImport = await ReadImportDataAsync(request, portabilityInfo.Result, masterFile, null);
            var buildImport = await BuildImportAsync(request, PortabilityId);
            dt = readImport.Result.ExcelData;


            // FormProperties is grouped by form key, and only properties whose data type is
            // System.DateTime are checked.
            foreach (var formProps in buildImport.FormProperties)
            {
                var dateFormProperty = formProps.Value.Where(a => a.DataTypeUniqueId == "System.DateTime").ToList();
                foreach (var dateProperty in dateFormProperty)
                {
                    var importColumns = buildImport.ImportColumns[formProps.Key];
                    // A date property that has no mapped import column in the CSV is skipped
                    // without an error.
                    var column = importColumns.Where(x => x.FormPropertyId == dateProperty.FormPropertyId).FirstOrDefault();

                    if (column != null)
                    {
                        // Row positions in this list match DataTable rows, so i + 1 gives a
                        // 1-based row number: the third data row is reported as "RowId 3".
                        var dateValues = dt.AsEnumerable().Select(r => r.Field<string>(column.ColumnName)).ToList();

                        for (int i = 0; i < dateValues.Count; i++)
                        {
                            string date = dateValues[i];
                            try
                            {
                                // ParseExact needs the whole value to fit the format, using the
                                // current culture because the provider is null. With "dd/MM/yyyy",
                                // a one-digit day fails because dd needs two digits. Null or empty
                                // cells also throw and are counted as invalid.
                                DateTime convertedDate = DateTime.ParseExact(date, DateFormat, null);
                            }
                            catch (Exception)
                            {
                                errors.Add($"RowId {i + 1} - Invalid Date Format\n");
                            }
                        }
                    }

                }

            }



            // Errors are not deduplicated, so one row can appear once for each date column it
            // breaks.
            if (errors.Count > 0)
                return ActionResponse<List<string>>.CreateErrorResponse("Error", errors);

            return ActionResponse<List<string>>.CreateSuccessResponse("Success");
        }

        [ActionMethod(ApiName = "import document",
            AppName = "platform",
            ParamName1 = "id",
            ParamName2 = "dateformat",
            Description = "import excel",
            UniqueName = "ellano_platform_portability_validatedocumnets",
            MethodName = "validatedocuments",
            ModuleName = "portability", 
            PackageName = "ellano")]
        public async Task<ActionResponse<List<string>>> ValidateDocumnetsAsync(ActionRequest request, long PortabilityId, string DateFormat, List<File> FilePath)
        {
            List<string> errors = new List<string>();
            DataTable dt = new DataTable();
            var srequest = SelectRequest.FromRequest(request);
            File masterFile = null;
            File imgRarFile = null;
            foreach (var path in FilePath)
            {
                if (path.FileType == ".csv")
                    masterFile = path;
                else if (path.FileType == ".zip")
                    imgRarFile = path;
                else
                    return ActionResponse<List<string>>.CreateErrorResponse("417", "Please check file formats");
            }

            var portabilityInfo = await GetPortabilityProviderAsync(srequest, PortabilityId);

            var readImport = await ReadImportDataAsync(request, portabilityInfo.Result, masterFile, null);
            var buildImport = await BuildImportAsync(request, PortabilityId);
            dt = readImport.Result.ExcelData;

            // Passes the parsed CSV and the zip to the validator, so the CSV is not read a second
            // time.
            var importMaster = new Portability.Requests.ImportMaster
            {
                PortabilityId = PortabilityId,
                DocumentsFile = imgRarFile,
                FormProperties = buildImport.FormProperties,
                ImportColumns = buildImport.ImportColumns,
                ConnectedForms = buildImport.ConnectedForms,  // Map connected forms from import to ImportMaster
                ExcelData = dt
            };

            // Without a .zip, each FileDragNDrop property reports a missing documents file.
            var validateRes = await ValidateDocumentFilesAsync(request, importMaster);

            // On failure, the validator's Message becomes the payload of this error response.
            if (validateRes.Status == ResponseStatus.Error)
            {
                return ActionResponse<List<string>>.CreateErrorResponse("Error", validateRes.Message);
            }

            return ActionResponse<List<string>>.CreateSuccessResponse("Success");
        }

        /// <summary>
        /// Walks the connected forms in Index order. For each form it loads form properties and
        /// import columns, and for each FileDragNDrop property it checks that every CSV row names
        /// an entry in the documents zip. Column mapping is read from obj.ImportColumns.
        /// </summary>
        public async Task<ActionResponse> ValidateDocumentFilesAsync(ActionRequest request, Portability.Requests.ImportMaster obj)
        {
            List<string> errors = new List<string>();

            var srequest = SelectRequest.FromRequest(request);
            var portabilityInfo = await GetPortabilityProviderAsync(srequest, obj.PortabilityId);

            var connectedForms = await GetConnectedFormsAsync(srequest, obj.PortabilityId);
            var forms = connectedForms.Result.OrderBy(a => a.Index).ToList();


            var _formManager = DependencyConfig.Resolve<IFormManager>();

            Dictionary<long, List<Infos.ImportColumn>> importDict = new Dictionary<long, List<Infos.ImportColumn>>();
            Dictionary<long, List<FormProperty>> propDict = new Dictionary<long, List<FormProperty>>();

            foreach (var form in forms)
            {
                long formId = form.FormId;

                // Getting form props of form based on FormId
                var formPropertiesRes = await _formManager.GetFormPropertyByFormIdAsync(srequest, formId);
                // Dictionary.Add throws if the same FormId appears twice among the connected
                // forms.
                propDict.Add(formId, formPropertiesRes.Result);

                // Getting import columns of portabilityid and formid
                var formImportColumnsRes = await GetImportColumnsAsync(srequest, obj.PortabilityId, formId);
                importDict.Add(formId, formImportColumnsRes.Result);

                // Read Excel data
                DataTable dt = obj.ExcelData;

                // Getting form prop stored in dict
                var formProperties = propDict[formId];

                // File path to zip file
                var file = obj.DocumentsFile?.FullName;

                // Only FileDragNDrop controls are checked; other property types add no errors
                // here.
                foreach (var formProps in formProperties)
                {
                    if (formProps.ControlName == "FileDragNDrop")
                    {
                        // Without a zip, one "missing" error is added for each FileDragNDrop
                        // property rather than for each row.
                        if (file == null)
                        {
                            errors.Add("Documents file is missing\n");
                            continue;
                        }
                        // The archive is opened again for each document property and closed by the
                        // using block when that property is done.
                        using (ZipArchive archive = ZipFile.OpenRead(file))
                        {
                            // Get all files in the archive.
                            List<ZipArchiveEntry> files = archive.Entries.ToList();
                            var importColumns = obj.ImportColumns[form.FormId];
                            var column = importColumns.Where(x => x.FormPropertyId == formProps.FormPropertyId).FirstOrDefault();

                            // A document property with no mapped column is skipped, like in the
                            // date check.
                            if (column == null)
                                continue;

                            var filep = dt.AsEnumerable().Select(r => r.Field<string>(column.ColumnName)).ToList();

                            for (int i = 0; i < filep.Count; i++)
                            {

                                // ZipArchiveEntry.Name leaves out the folder path and == compares
                                // case-sensitively. A cell "a.pdf" matches an entry "docs/a.pdf",
                                // but "A.pdf" does not. Each row scans the whole entry list.
                                var entry = files.Where(a => a.Name.ToString() == dt.Rows[i][column.ColumnName].ToString()).FirstOrDefault();

                                if (entry == null)
                                {
                                    errors.Add($"RowId {i + 1} - Invalid DocumentFile\n");
                                }
                            }

                        }
                    }

                }

            }
            // All missing-document rows from all forms are returned together in one error
            // response.
            if (errors.Count > 0)
                return ActionResponse.CreateErrorResponse("Error", errors);

            return ActionResponse.CreateSuccessResponse("Success");
        }
    }
}
