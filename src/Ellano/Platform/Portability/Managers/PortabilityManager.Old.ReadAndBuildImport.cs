/*
 * Reads import data for a portability provider, saves an import record, and separately gathers the
 * form metadata that imported columns map onto. ReadImportData_old branches on the provider's
 * execution type. Type 4 passes the file path to ImportFlatTableData_old and stores the count it
 * returns. Type 3 loads a CSV or XML file into a DataTable when none is given, stores its row
 * count, and returns the table together with the saved import. Both branches save the record
 * through SaveImport_old before reporting success. BuildImport_old walks the connected forms in
 * Index order and collects each form's properties and import column mappings, keyed by form id.
 */
using System;
using System.Collections.Generic;
using System.Collections.Concurrent;
using System.Data;
using System.IO;
using System.Linq;
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.CsvHelper;
using Ellano.Core.Helpers.PropertyHelper;
using Ellano.Core.Helpers.QHelper;
using Ellano.Dependency;
using Ellano.Persistence;
using Ellano.Platform.Data;
using Ellano.Platform.DataItems;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Notification;
using Ellano.Platform.Objects.Resources;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.Portability.Requests;


namespace Ellano.Platform.Portability.Managers
{
    internal partial class PortabilityManager : BaseManager_Ext, IPortabilityManager
    {
        /// <summary>
        /// PortabilityInfo must not be null, since it is read at once. FilePath may be null, and dt
        /// may already hold the data. For example, with type 3 and a passed table of 120 rows, no
        /// file is read and the import records 120.
        /// </summary>
        public ActionResponse<ImportMaster> ReadImportData_old(ActionRequest request, PortabilityProvider PortabilityInfo, Core.Helpers.FileHelper.Object.FileInfo FilePath, DataTable dt)
        {
            ImportMaster Data = new ImportMaster();
            string ActualPath = FilePath?.FullName;
            SelectRequest filter = SelectRequest.FromRequest(request);
            IFileHelper fileHelper = DependencyConfig.Resolve<IFileHelper>();
            // The import record is built before the branch so both paths save the same provider,
            // paths and status 2. The paths are null when no file is given.
            Requests.Import Import = new Requests.Import
            {
                PortabilityProviderId = PortabilityInfo.PortabilityProviderId,
                ImportFilePath = FilePath?.DirectoryName,
                ActualPath = ActualPath,
                ImportStatusId = 2
            };
            if (PortabilityInfo.ExecutionTypeId == 4)
            {
                // The flat-table path uses only the file path, so any passed dt plays no part
                // here.
                ActionResponse ImportFlat = ImportFlatTableData_old(request, PortabilityInfo, ActualPath);
                if (ImportFlat.Status == ResponseStatus.Error)
                {
                    return ActionResponse<ImportMaster>.CreateErrorResponse(ResponseCode.ExpectationFailed, ImportFlat.Message);
                }
                // Result must be non-null and its string form must be an integer, or the
                // conversion throws instead of returning an error response.
                Import.ImportedCount = (Convert.ToInt32(ImportFlat.Result.ToString()));
                ActionResponse<Infos.Import> ImportRowsAdded = SaveImport_old(request, Import);
                if (ImportRowsAdded.Status == ResponseStatus.Error)
                {
                    return ActionResponse<ImportMaster>.CreateErrorResponse(ResponseCode.ExpectationFailed, "Import Data Saving Failed");
                }
                // Success here carries no ImportMaster data; the caller gets only the message
                // naming the flat table.
                return ActionResponse<ImportMaster>.CreateSuccessResponse("Data uploaded to Flattable - '" + PortabilityInfo.FlatTableName + "'. You will get notification once data imported", null);
            }
            else if (PortabilityInfo.ExecutionTypeId == 3)
            {
                // A table supplied by the caller takes precedence, and the file is read only when
                // dt is null. When FilePath is also null, control falls to the "No data found"
                // check.
                if(FilePath != null && dt == null)
                {
                    if (FilePath.Exists)
                    {
                        var fileinfo = fileHelper.GetFileInfo(FilePath.FileType);
                        // The ".csv" and ".xml" matches ignore case; any other extension leaves dt
                        // null and the run ends as "No data found".
                        if (Path.GetExtension(ActualPath) == ".xls" || Path.GetExtension(ActualPath) == ".xlsx")
                        {
                            // This check is case-sensitive and runs before the CSV and XML checks,
                            // so Excel files are turned away with their own message.
                            return ActionResponse<ImportMaster>.CreateErrorResponse(ResponseCode.ExpectationFailed, ".xls format is not supported,Please import CSV file");
                        }
                        if (string.Equals(Path.GetExtension(ActualPath), ".csv", StringComparison.OrdinalIgnoreCase))
                        {
                            dt = ExcelHelper.ConvertCSVtoDataTable(ActualPath);
                        }
                        else if (string.Equals(Path.GetExtension(ActualPath), ".xml", StringComparison.OrdinalIgnoreCase))
                        {
                            dt = ExcelHelper.XmlToDataTable(ActualPath);
                        }
                    }
                    else
                    {
                        return ActionResponse<ImportMaster>.CreateErrorResponse(ResponseCode.ExpectationFailed, "Import file is empty or no file is selected for uploading");
                    }
                }
                // One check covers several cases: no file and no table, an extension that loaded
                // nothing, and a file that parsed to zero rows.
                if (dt == null || dt.Rows.Count == 0)
                {
                    return ActionResponse<ImportMaster>.CreateErrorResponse(ResponseCode.ExpectationFailed, "No data found");
                }

                // The recorded count is the table's row count. A 250-row CSV, for example, records
                // 250.
                Import.ImportedCount = (Convert.ToInt32(dt.Rows.Count));
                ActionResponse<Infos.Import> ImportRowsAdded = SaveImport_old(request, Import);
                if(ImportRowsAdded.Status == ResponseStatus.Error)
                {
                    return ActionResponse<ImportMaster>.CreateErrorResponse(ResponseCode.ExpectationFailed, "Import Data Saving Failed");
                }
                // ExcelData holds the table whether it was read from the file or passed in by the
                // caller.
                Data.ExcelData = dt;
                Data.Import = ImportRowsAdded.Result;
                return ActionResponse<ImportMaster>.CreateSuccessResponse("Success",Data);
            }
            else
            {
                return ActionResponse<ImportMaster>.CreateErrorResponse(ResponseCode.ExpectationFailed, "Missing Execution type");
            }
        }
        /// <summary>
        /// Calls the form and import-column lookups once per connected form and once per subform,
        /// using .Result directly without checking status.
        /// </summary>
        private ImportMaster BuildImport_old(ActionRequest request, long PortabilityId)
        {
            SelectRequest filter = SelectRequest.FromRequest(request);
            IFormManager formManager = DependencyConfig.Resolve<IFormManager>();
            IDocTypeManager docTypeManager = DependencyConfig.Resolve<IDocTypeManager>();
            List<ConnectedForm> ConnectedForms = GetConnectedForms(filter, PortabilityId).Result;
            // Sorting by Index fixes the order in which the per-form dictionaries are filled and
            // the order of the returned list.
            List<ConnectedForm> cforms = ConnectedForms.OrderBy(a => a.Index).ToList();
            int count = ConnectedForms.Count;
            DataApiLog log = new DataApiLog();
            Dictionary<long, List<ImportColumn>> ImportColumns = new Dictionary<long, List<ImportColumn>>();
            Dictionary<long, List<ImportColumn>> SubImportColumns = new Dictionary<long, List<ImportColumn>>();
            Dictionary<long, List<FormProperty>> FormProperties = new Dictionary<long, List<FormProperty>>();
            Dictionary<long, List<FormProperty>> SubFormProperties = new Dictionary<long, List<FormProperty>>();
            Dictionary<long, List<long>> SubForms = new Dictionary<long, List<long>>();
            foreach (ConnectedForm form in cforms)
            {
                long formId = form.FormId;
                var propRes = formManager.GetFormPropertyByFormId(filter, formId);
                // Dictionary.Add throws on a duplicate key, so the same form id appearing twice
                // among the connected forms raises an ArgumentException.
                FormProperties.Add(formId, propRes.Result);
                var ImportColumnRes = GetImportColumns_old(filter, PortabilityId, formId);
                ImportColumns.Add(formId, ImportColumnRes.Result);
                var formRes = formManager.GetForm(filter, formId);
                long DocTypeId = formRes.Result.DocTypeId;
                SelectResponse<List<SubForm>> SubFormResult = formManager.GetSubFormsByParent(filter, formId);
                // Only forms with at least one subform get an entry in SubForms.
                if (SubFormResult.Result.Count != 0)
                {
                    List<long> SubFormIds = new List<long>();
                    foreach (var item in SubFormResult.Result)
                    {
                        var subpropRes = formManager.GetFormPropertyByFormId(filter, item.ChildFormId);
                        // If one child form sits under two parents, this Add throws on the second
                        // parent.
                        SubFormProperties.Add(item.ChildFormId, subpropRes.Result);
                        var subImportColumnRes = GetImportColumns_old(filter, PortabilityId, item.ChildFormId);
                        SubImportColumns.Add(item.ChildFormId, subImportColumnRes.Result);
                        SubFormIds.Add(item.ChildFormId);
                    }
                    SubForms.Add(formId, SubFormIds);
                }
            }
            // Only the form properties, the ordered forms and the top-level import columns go into
            // the result. ExcelData and Import are left unset.
            ImportMaster Data = new ImportMaster
            {
                FormProperties = FormProperties,
                ConnectedForms = cforms,
                ImportColumns = ImportColumns,
            };
            return Data;
        }
    }
}
