/*
 * Part of the portability manager that saves import records and checks uploaded import data before
 * it is imported. The save path copies request fields onto a new or loaded import entity inside a
 * transaction and returns the reloaded import on success. The validation paths split the uploaded
 * files into one CSV and one zip, read the CSV rows into a table and build the per-form properties
 * and column mappings. They then test either the date columns against a caller-supplied format or
 * the file-upload columns against entry names in the zip. Errors are gathered per row with 1-based
 * row numbers and returned together rather than stopping at the first one.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO.Compression;
using System.Linq;
using System.Transactions;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.FileHelper.Object;
using Ellano.Core.Helpers.JsonHelper;
using Ellano.Dependency;
using Ellano.Helpers.ExcelHelper.Data;
using Ellano.Helpers.ExcelHelper.Enums;
using Ellano.Helpers.ExcelHelper.Helpers;
using Ellano.Helpers.FileHelper;
using Ellano.Helpers.FileHelper.Infos;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Common.Managers.Interface;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Managers.Interface;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Managers;
using Ellano.Platform.Portability.Entities;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.Portability.Managers.Interface;
using Ellano.Platform.Portability.Providers.Interface;
using Ellano.Platform.Portability.Requests;
using static Ellano.Platform.Common.Infos.Constants;
using Ellano.Helpers.FileHelper.Object;
using Ellano.Helpers.ReminderHelper.Portability;
using Ellano.Helpers.ReminderHelper.Portability.Interfaces;
using Ellano.Platform.Managers.Hubs;
using Ellano.Core.Extensions;

namespace Ellano.Platform.Portability.Managers
{
    internal partial class PortabilityManager : BaseManager_Ext, IPortabilityManager
    {
        private readonly IReflectionHelper _reflectionHelper = null;
        private readonly ICommonManager _CommonManager = null;

        /// <summary>
        /// Creates or updates an import record from the request and returns the stored import as
        /// read back through GetImport.
        /// </summary>
        public ActionResponse<Infos.Import> SaveImport_old(ActionRequest request, Requests.Import obj)
        {
            // A failed request validation returns at once with code "1" and the validation
            // message, before any transaction is opened.
            var validation = obj.Validate(request);
            if (validation.Status == ResponseStatus.Error)
            {
                var response = new ActionResponse<Infos.Import>();
                response.Code = "1";
                response.Message = validation.Message;
                response.Status = ResponseStatus.Error;
                return response;
            }

            // Commit and rollback below run only when this call started the transaction, so a
            // caller that already holds one keeps control of the outcome.
            using (var transaction = request.BeginTransaction())
            {
                SelectRequest SelectRequest = SelectRequest.FromRequest(request);

                ImportEntity obj_Db = new ImportEntity();

                // An ImportId of 0 marks a new record; any other value loads the existing entity
                // by that id before the fields are overwritten.
                if (obj.ImportId == 0)
                {
                    obj_Db.__IsNewEntity = true;
                }
                else
                {
                    obj_Db.__IsNewEntity = false;
                    obj_Db = _repository.Get<ImportEntity>(SelectRequest, obj.ImportId);
                }

                obj_Db.PortabilityProviderId = obj.PortabilityProviderId;
                obj_Db.ActualPath = obj.ActualPath;
                obj_Db.ImportedCount = obj.ImportedCount;
                obj_Db.ErrorCount = obj.ErrorCount;
                obj_Db.ImportStatusId = obj.ImportStatusId;
                obj_Db.ImportFilePath = obj.ImportFilePath;

                // The saved entity from the response supplies the __Id used to reload the full
                // import info returned to the caller.
                var response = _repository.Save(request, obj_Db);
                if (response.Status == ResponseStatus.Success)
                {
                    obj_Db = response.Result;
                    var imp = GetImport(SelectRequest, obj_Db.__Id);

                    if (transaction.StartedLocal)
                        request.CommitTransaction();

                    return ActionResponse<Infos.Import>.CreateSuccessResponse("Import saved Successfuly", imp.Result);
                }
                else
                {
                    // A failed save returns code "417" with a fixed message, and the repository's
                    // own error details are not passed on.
                    if (transaction.StartedLocal)
                        request.RollbackTransaction();

                    return ActionResponse<Infos.Import>.CreateErrorResponse("417", "Import Save failed");
                }
            }
        }

        #region Validation 
        /// <summary>
        /// Checks every cell in each column mapped to a System.DateTime form property against
        /// DateFormat, using DateTime.ParseExact, and returns one error line per bad cell.
        /// </summary>
        public ActionResponse<List<string>> Validate_old(ActionRequest request, long PortabilityId, string DateFormat, List<FileInfo> FilePath)
        {
            List<string> errors = new List<string>();
            DataTable dt = new DataTable();
            SelectRequest SelectRequest = SelectRequest.FromRequest(request);

            FileInfo csvFileInfo = null;
            FileInfo zipFileInfo = null;

            // Files are sorted by extension, and any other extension aborts the whole validation;
            // if two CSVs are passed, the later one wins.
            foreach (var item in FilePath)
            {
                if (item.FileType == ".csv")
                    csvFileInfo = item;
                else if (item.FileType == ".zip")
                    zipFileInfo = item;
                else
                    return ActionResponse<List<string>>.CreateErrorResponse("417", "Please check file formats");
            }

            var Portability = GetPortabilityProvider(SelectRequest, PortabilityId).Result;

            // The CSV is read with the provider's settings, while BuildImport_old supplies
            // FormProperties and ImportColumns keyed by form id, so the two are joined through the
            // column name.
            var importResponse = ReadImportData_old(request, Portability, csvFileInfo);
            var importModel = BuildImport_old(request, PortabilityId);
            dt = importResponse.Result.ExcelData;

            foreach (var formProperty in importModel.FormProperties)
            {
                // Only properties whose data type id is exactly "System.DateTime" are checked; a
                // date property with no mapped column is skipped.
                var dateProperties = formProperty.Value.Where(a => a.DataTypeUniqueId == "System.DateTime").ToList();
                foreach (var dateProperty in dateProperties)
                {
                    var columns = importModel.ImportColumns[formProperty.Key];

                    var column = columns.Where(x => x.FormPropertyId == dateProperty.FormPropertyId).FirstOrDefault();
                    if (column != null)
                    {
                        List<string> columnValues = dt.AsEnumerable().Select(r => r.Field<string>(column.ColumnName)).ToList();
                        for (int i = 0; i < columnValues.Count; i++)
                        {
                            string row = columnValues[i];
                            try
                            {
                                // ParseExact needs the whole value to match the format, so an
                                // empty or null cell also throws and is counted as invalid; the
                                // parsed value itself is discarded.
                                var parsedDate = DateTime.ParseExact(row, DateFormat, null);
                            }
                            catch (Exception ex)
                            {
                                // Row numbers are the table index plus one, so the first data row
                                // is reported as "RowId 1".
                                errors.Add("RowId " + (i + 1) + " - Invalid Date Format" + "\n");
                            }
                        }
                    }

                }
            }
            // Any single error makes the whole result an error carrying the full list.
            if (errors.Count > 0)
                return ActionResponse<List<string>>.CreateErrorResponse("Error", errors);
            else
                return ActionResponse<List<string>>.CreateSuccessResponse("Success");

        }
        /// <summary>
        /// Classifies the uploaded files and loads the CSV the same way as Validate_old, then packs
        /// the zip, the column mappings and the row table into an ImportMaster and hands it to
        /// ValidateDocumentFiles_old.
        /// </summary>
        public ActionResponse<List<string>> ValidateDocumnets_old(ActionRequest request, long PortabilityId, string DateFormat, List<FileInfo> FilePath)
        {
            List<string> errors = new List<string>();

            DataTable dt = new DataTable();
            SelectRequest SelectRequest = SelectRequest.FromRequest(request);

            FileInfo csvFileInfo = null;
            FileInfo zipFileInfo = null;

            foreach (var item in FilePath)
            {
                if (item.FileType == ".csv")
                    csvFileInfo = item;
                else if (item.FileType == ".zip")
                    zipFileInfo = item;
                else
                    return ActionResponse<List<string>>.CreateErrorResponse("417", "Please check file formats");
            }

            var Portability = GetPortabilityProvider_old(SelectRequest, PortabilityId).Result;

            var importResponse = ReadImportData_old(request, Portability, csvFileInfo);
            var importModel = BuildImport_old(request, PortabilityId);

            dt = importResponse.Result.ExcelData;

            Requests.ImportMaster importMasterRequest = new Requests.ImportMaster
            {
                PortabilityId = PortabilityId,
                DocumentsFile = zipFileInfo,
                FormProperties = importModel.FormProperties,
                ImportColumns = importModel.ImportColumns,
                ConnectedForms = importModel.ConnectedForms,
                ExcelData = dt
            };

            // Only the message of the document check is forwarded, so the caller sees its error
            // list or a plain success.
            var validateFileResponse = ValidateDocumentFiles_old(request, importMasterRequest);
            if (validateFileResponse.Status == ResponseStatus.Error)
            {
                return ActionResponse<List<string>>.CreateErrorResponse("Error", validateFileResponse.Message);
            }
            else
                return ActionResponse<List<string>>.CreateSuccessResponse("Success");
        }
        /// <summary>
        /// For each connected form, checks that every cell in a column mapped to a FileDragNDrop
        /// property names an entry in the uploaded zip.
        /// </summary>
        public ActionResponse ValidateDocumentFiles_old(ActionRequest request, Requests.ImportMaster obj)
        {
            List<string> errors = new List<string>();

            SelectRequest SelectRequest = SelectRequest.FromRequest(request);

            var Portability = GetPortabilityProvider_old(SelectRequest, obj.PortabilityId).Result;
            var ConnectedForms = GetConnectedForms(SelectRequest, obj.PortabilityId).Result;

            // Forms are visited in ascending Index order, so errors from earlier forms come first
            // in the list.
            var orderedConnectedForms = ConnectedForms.OrderBy(a => a.Index).ToList();

            IFormManager formManager = DependencyConfig.Resolve<IFormManager>();


            // These dictionaries are keyed by form id and filled with Add, so a form id that
            // appears twice among the connected forms throws an exception.
            Dictionary<long, List<Infos.ImportColumn>> importColumns = new Dictionary<long, List<Infos.ImportColumn>>();
            Dictionary<long, List<FormProperty>> formProperties = new Dictionary<long, List<FormProperty>>();



            List<ZipArchiveEntry> zipFileEntries = null;

            foreach (var connectedForm in orderedConnectedForms)
            {
                var formId = connectedForm.FormId;

                var formPropertyInfo = formManager.GetFormPropertyByFormId(SelectRequest, formId);
                formProperties.Add(formId, formPropertyInfo.Result);

                var ImportColumnInfo = GetImportColumns_old(SelectRequest, obj.PortabilityId, formId);
                importColumns.Add(formId, ImportColumnInfo.Result);

                DataTable dt = obj.ExcelData;

                List<FormProperty> dragdropFormProps = formProperties[formId];

                // The path of the zip is read only when a FileDragNDrop property is found;
                // ZipFile.OpenRead then throws if no zip was uploaded.
                string Filepath = obj.DocumentsFile?.FullName;

                foreach (var formProps in dragdropFormProps)
                {
                    if (formProps.ControlName == "FileDragNDrop")
                    {
                        // The archive is opened again for each file-upload property and closed
                        // when the using block ends.
                        using (ZipArchive archive = ZipFile.OpenRead(Filepath))
                        {
                            zipFileEntries = archive.Entries.ToList();
                            var columns = obj.ImportColumns[connectedForm.FormId];

                            // The column mapping comes from the ImportColumns passed in, not from
                            // the columns loaded above; a property with no mapped column is
                            // skipped.
                            var column = columns.Where(x => x.FormPropertyId == formProps.FormPropertyId).FirstOrDefault();
                            if (column == null)
                                continue;
                            List<string> columnValues = dt.AsEnumerable().Select(r => r.Field<string>(column.ColumnName)).ToList();
                            for (int i = 0; i < columnValues.Count; i++)
                            {
                                // ZipArchiveEntry.Name is the file name without its folder path,
                                // so a cell value "a.pdf" matches an entry "docs/a.pdf" and the
                                // match is case-sensitive.
                                ZipArchiveEntry entryInfo = zipFileEntries.Where(a => a.Name.ToString() == dt.Rows[i][column.ColumnName].ToString()).FirstOrDefault();

                                if (entryInfo == null)
                                    errors.Add("RowId " + (i + 1) + " - Invalid DocumentFile" + "\n");



                            }
                        }

                    }
                }
            }
            // Errors from all forms and properties are merged into one result, just as in
            // Validate_old.
            if (errors.Count > 0)
                return ActionResponse.CreateErrorResponse("Error", errors);
            else
                return ActionResponse.CreateSuccessResponse("Success");
        }
        #endregion
    }
}
