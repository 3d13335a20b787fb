/*
 * Imports the rows of an uploaded file into form records in a set of connected child tenants, then
 * writes a per-tenant log through the data API manager. ReadImportDataAsync turns the file into a
 * DataTable and saves an import record. BuildImportAsync collects the properties and import
 * columns of each connected form. Import combines these into ImportRow objects.
 * _ImportConnectedTenantsAsync then replays each row in every target tenant under that tenant's
 * admin identity, one transaction per row. It opens a log entry per tenant before the rows, adds
 * an item for each failed row, and closes the entry with the final counts.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Portability.Requests;
using Ellano.Platform.Portability.Infos;
using Ellano.Core.Helpers.FileHelper.Object;
using Ellano.Platform.Forms.Enums;
using System.Data;
using Ellano.Platform.Managers;
using Ellano.Core.Helpers;
using System.Threading.Tasks;
using System.Linq;
using Ellano.Environment;
using Ellano.Dependency;
using Ellano.Data;
using System.Collections.Generic;
using Ellano.Platform.Portability.Enums;
using System;
using System.Collections;
using Ellano.Common.Helpers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Forms;
using Ellano.Forms.Managers;
using Ellano.Platform.Common.Enums;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Common.Enums.ResponseStatus;
using Ellano.Platform.Forms.Enums.ResponseStatus;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Portability.Providers;

namespace Ellano.Platform.Portability.Managers
{

    internal partial class PortabilityManager : BaseManager_Ext, IPortabilityManager
    {
        /// <summary>
        /// Returns success with a null result whenever it runs to the end, including when no tenant
        /// qualifies or the file yields no rows. The only error it returns is for a provider with
        /// no connected forms. Exceptions from the tenant lookup and from long.Parse are not caught
        /// and leave the method.
        /// </summary>
        public async Task<ActionResponse<List<string>>> _ImportConnectedTenantsAsync(ActionRequest request, long PortabilityId, string TenantIds, bool IsAllTenants, FileInfo FilePath)
        {
            // An empty list at the end of tenant selection skips all work and falls through to the
            // success response.
            List<long> connectedTenantIds = new List<long>();
            // Filled only on the all-tenants path. On the explicit-id path it keeps this initial
            // response, so the per-tenant name lookup further down takes the GetTenant branch.
            SelectResponse<List<ConnectedTenant>> connectedTenants = new SelectResponse<List<ConnectedTenant>>();

            SelectRequest srequest = SelectRequest.FromRequest(request);
                        

            // The managers are resolved on every call, not held as fields. Each tenant's admin
            // identity comes from _userManager.
            var _formManager = DependencyConfig.Resolve<IFormManager>();
            var _dataApiManager = DependencyConfig.Resolve<IDataApiManager>();
            var _commonManager = DependencyConfig.Resolve<ICommonManager>();
            var _userManager = DependencyConfig.Resolve<Ellano.Platform.Common.Managers.IUserManager>();
            string tenantName = string.Empty;

            if (IsAllTenants)
            {
                // The connected-tenant lookup runs under a new AppIdentity built from an empty
                // name and zero, not under the caller's identity. The caller's TenantId is passed
                // as the parent.
                var newidentity = new Security.Principal.AppIdentity("", 0);
                var arequest = new ActionRequest { Identity = newidentity };
                var cmnSrequest = SelectRequest.FromRequest(arequest);
                connectedTenants = _commonManager.GetConnectedTenants(cmnSrequest, request.Identity.TenantId);
                // On this path every connected child tenant is a target, taken from ChildTenantId.
                connectedTenantIds = connectedTenants.Result.Select(a => a.ChildTenantId).ToList();
            }
            else
            {
            // If IsAllTenants is false and TenantIds is null or empty, the list stays empty and
            // nothing is imported.
            if (!string.IsNullOrEmpty(TenantIds))
            {
                var lookupIdentity = new Security.Principal.AppIdentity("", 0);
                var lookupRequest = new ActionRequest { Identity = lookupIdentity };
                var lookupSrequest = SelectRequest.FromRequest(lookupRequest);
                SelectResponse<List<ConnectedTenant>> childTenants = _commonManager.GetConnectedTenants(lookupSrequest, request.Identity.TenantId);
                // A null lookup result counts as having no child tenants. Only the caller's own
                // tenant can then pass the filter.
                HashSet<long> allowedTenantIds = new HashSet<long>((childTenants.Result ?? new List<ConnectedTenant>()).Select(a => a.ChildTenantId));
                // The caller's own tenant is always a valid target, along with its connected
                // children.
                allowedTenantIds.Add(request.Identity.TenantId);
                // Example: TenantIds "5,7,9", children {5,9}, caller 3 gives [5,9], and 7 is
                // silently dropped. A blank or non-numeric segment, such as in "5,,7", makes
                // long.Parse throw FormatException.
                connectedTenantIds = TenantIds.Split(',').Select(long.Parse).Where(allowedTenantIds.Contains).ToList();
            }
            }

            if (connectedTenantIds.Count > 0)
            {
                string versionGuid = string.Empty;
                long importId = 0;
                List<ImportRow> formImports = new List<ImportRow>();
                // Both lookups block on .Result instead of awaiting.
                PortabilityProvider portabilityInfo = GetPortabilityProvider(srequest, PortabilityId).Result;
                List<ConnectedForm> connectedForms = GetConnectedForms(srequest, PortabilityId).Result;

                if (connectedForms.Count > 0)
                {

                    // A null DataTable is passed, so ReadImportDataAsync loads the rows from
                    // FilePath. A flat-table provider returns a null Result here, so no rows are
                    // replayed into tenants.
                    ActionResponse<Infos.ImportMaster> readImport = await ReadImportDataAsync(request, portabilityInfo, FilePath, null);
                    if (readImport.Result != null)
                    {
                        // Form metadata is rebuilt from PortabilityId. Only the read file's data
                        // and import record come from readImport.
                        Infos.ImportMaster buildImport = await BuildImportAsync(request, PortabilityId);
                        if (buildImport != null)
                        {
                            // The import's version guid and id go on every log entry written
                            // below, tying them to this import.
                            versionGuid = readImport.Result.Import.VersionGuid;
                            importId = readImport.Result.Import.ImportId;
                            Requests.ImportMaster importMaster = new Requests.ImportMaster
                            {
                                ExcelData = readImport.Result.ExcelData,
                                Import = readImport.Result.Import,
                                FormProperties = buildImport.FormProperties,
                                ImportColumns = buildImport.ImportColumns,
                                ConnectedForms = buildImport.ConnectedForms
                            };
                            // A failed read or build leaves formImports empty, so the tenant loop
                            // is skipped and the method still returns success.
                            formImports = Import(request, importMaster);
                        }
                    }
                }
                else
                {

                    // This is the only error response the method returns, and it is checked only
                    // once at least one target tenant exists.
                    return ActionResponse<List<string>>.CreateErrorResponse("417", "Connected Forms are empty");
                }

                if (formImports.Count > 0)
                {
                    foreach (long id in connectedTenantIds)
                    {

                        // The tenant name comes from the cached all-tenants list when it has
                        // entries, and otherwise from a per-tenant GetTenant call.
                        if (connectedTenants.Result != null && connectedTenants.Result.Count > 0)
                        {
                            ConnectedTenant tenantInfo = (connectedTenants.Result.Where(x => x.TenantId == id)).ToList().FirstOrDefault();
                            tenantName = tenantInfo.TenantName;
                        }
                        else
                        {
                            try
                            {
                                SelectResponse<Tenant> tenantInfo = _commonManager.GetTenant(srequest, id);
                                tenantName = tenantInfo.Result.TenantName;
                            }
                            catch (Exception)
                            {
                                // The bare rethrow keeps the original stack trace. A failed name
                                // lookup aborts the whole method, including tenants not yet
                                // processed.
                                throw;
                            }
                        }

                        DataApiLog dataApiLogReq = new DataApiLog();

                        // A null identity means the tenant cannot be signed into. The tenant is
                        // still logged, with StatusCode 2, and then skipped.
                        var identity = _userManager.GenerateAdminAuthentication(id);
                        bool isError = false;
                        //=========== Tenant Authentication Error===========//
                        if (identity == null)
                        {
                            dataApiLogReq.StatusCode = 2;
                            dataApiLogReq.ExceptionMessage = tenantName + " - Tenant Not Found";
                            isError = true;
                        }
                        else
                        {
                            dataApiLogReq.StatusCode = 0;
                        }
                        //============ Update Data Api Log ===========//

                        string dataApiLogid = string.Empty;
                        // This header log entry is written for every tenant, even one that failed
                        // authentication. Its returned id links the per-row items and the final
                        // update to it.
                        dataApiLogReq.RefId = importId;
                        dataApiLogReq.RefGuid = versionGuid;
                        dataApiLogReq.ApiTypeId = (int)DataApiLogType.Portability;
                        dataApiLogReq.ApiName = portabilityInfo.PortabilityProviderName;
                        dataApiLogReq.IsNew = true;
                        dataApiLogReq.TotalCount = formImports.Count;
                        dataApiLogReq.RefColumnName1 = "Import Status for Child Tenant";
                        dataApiLogReq.RefColumnValue1 = ImportStatus.Process.ToString();
                        dataApiLogReq.RefColumnName2 = "Tenant Name";
                        dataApiLogReq.RefColumnValue2 = tenantName;
                        var dataApiLogResult = _dataApiManager.SaveDataApiLog(request, dataApiLogReq);
                        // If the save fails or returns no id, dataApiLogid stays empty. Later
                        // items and the final update are still sent with that empty id.
                        if (dataApiLogResult.Status == ResponseStatus.Success)
                        {
                            if (dataApiLogResult.Result != null)
                                dataApiLogid = dataApiLogResult.Result.ToString();

                        }
                        // The tenant is skipped only after its header log entry is saved, so
                        // authentication failures stay visible in the log.
                        if (isError)
                            continue;

                        // All reads and saves for this tenant run under its admin identity, not
                        // the caller's.
                        var areq = new ActionRequest { Identity = identity };
                        var sreq = SelectRequest.FromRequest(areq);
                        // Cache from form unique id to this tenant's form id, so each form is
                        // looked up only once per tenant. A new cache is built for each tenant
                        // because ids differ between tenants.
                        var formIds = new Dictionary<string, long>();


                        int errorCount = 0;
                        bool isException = false;
                        bool IsExist = false;
                        string Error = "";
                        // Always true here, because the outer check already needs
                        // formImports.Count > 0.
                        if (formImports.Count > 0)
                        {
                            foreach (ImportRow formImport in formImports)
                            {
                                IsExist = false;
                                isException = false;
                                // Each row gets its own transaction, so one row's failure does not
                                // undo the rows already committed.
                                using (RequestTransaction requestTrans = await areq.BeginTransactionAsync())
                                {
                                    // A new log object per row keeps fields from an earlier row's
                                    // failure out of this row's log item.
                                    dataApiLogReq = new DataApiLog();
                                    try
                                    {
                                        //record process

                                        long formid = 0;

                                        int rowId = formImport.RowId;
                                        // A row may span several forms, saved in order. If a
                                        // form's unique id is not found in this tenant, the row
                                        // fails and is logged as an error.
                                        for (int j = 0; j < formImport.FormsData.Count; j++)
                                        {
                                            IsExist = false;                                      

                                            FormData formData = formImport.FormsData[j];
                                            string formUniqueId = formData.FormUniqueId;
                                            // A unique id found earlier for this tenant reuses the
                                            // cached form id and skips GetForm.
                                            if (formIds.ContainsKey(formUniqueId))
                                            {
                                                formid = formIds[formUniqueId];
                                            }
                                            else
                                            {
                                                SelectResponse<Form> formInfo = _formManager.GetForm(sreq, formUniqueId);
                                                if (formInfo.Result != null)
                                                {
                                                    formid = formInfo.Result.FormId;
                                                    formIds.Add(formUniqueId, formid);
                                                }
                                                else
                                                {
                                                    // Caught below. The row is rolled back, counted as
                                                    // one error, logged, and the next row continues.
                                                    throw new InvalidOperationException("Form " + formUniqueId + " not found");
                                                }
                                            }
                                          
                                            // Each query checks whether a matching record already
                                            // exists, and the result decides the value of its
                                            // primary key column in the body.
                                            if (formData.Queries.Count > 0)
                                            {
                                                foreach (Query query in formData.Queries)
                                                {
                                                    DataTable res = GetDataTable(sreq, query.QueryString, query.Parameters);                                                   
                                                    if (res != null)
                                                    {
                                                        if (res.Rows.Count != 0)
                                                        {
                                                            // On the last form of a row, a match copies the
                                                            // first result row's key into the body, so the save
                                                            // carries the existing key. On an earlier form, a
                                                            // match marks the form as existing and stops its
                                                            // queries. Example: a row spanning two forms, where
                                                            // form 0 matches, skips saving form 0 but still
                                                            // saves form 1.
                                                            if ((j + 1) == formImport.FormsData.Count)
                                                            {
                                                                Object val = res.Rows[0][query.PrimaryKeyColumn];
                                                                formData.Body[query.PrimaryKeyColumn] = val;
                                                            }
                                                            else
                                                            {
                                                                // The break leaves only the query loop. The IsExist
                                                                // check below skips saving this form.
                                                                IsExist = true;
                                                                break;
                                                            }
                                                        }
                                                        else
                                                            formData.Body[query.PrimaryKeyColumn] = 0;
                                                    }

                                                    else
                                                        formData.Body[query.PrimaryKeyColumn] = 0;

                                                }
                                            }
                                            // The continue moves on to the next form in the row.
                                            // It does not end the row or its transaction.
                                            if (IsExist)
                                            {
                                                continue;
                                            }

                                            IDictionary<string, object> expObj = formData.Body;
                                            // The body's "versionguid" value is moved to the key
                                            // "remoteid". IDictionary.Add throws ArgumentException
                                            // if "remoteid" is already present, which fails the
                                            // row through the catch.
                                            if (expObj.ContainsKey("versionguid"))
                                            {
                                                var remoteId = expObj["versionguid"];
                                                expObj.Add("remoteid", remoteId);
                                                expObj.Remove("versionguid");
                                            }

                                            // formid is the tenant-specific form id, resolved
                                            // above.
                                            ActionResponse formResult = _formManager.SaveDynForm(areq, formid, formData.Body);

                                            // A save error stops the rest of this row's forms and
                                            // records the failure for the finally block's log
                                            // item.
                                            if(formResult.Status == ResponseStatus.Error)
                                            {
                                                errorCount++;

                                                isException = true;
                                                // RowId is shown plus one, so a row with RowId 0
                                                // appears as "RowId 1".
                                                Error = tenantName + " - RowId " + (formImport.RowId + 1) + " --" + formResult.Message;

                                                dataApiLogReq.StatusCode = (int)ResponseStatus.Error;

                                                dataApiLogReq.ErrorCount = errorCount;
                                                dataApiLogReq.DataApiLogId = dataApiLogid;

                                                dataApiLogReq.RefColumnValue1 = ImportStatus.Aborted.ToString();

                                                // Example: 10 rows and a first error give
                                                // SuccessCount 9. This value lives only on this
                                                // row's log object.
                                                dataApiLogReq.SuccessCount = formImports.Count - errorCount;

                                                // When the transaction was not started by this
                                                // request, nothing is rolled back here. Only the
                                                // loop over forms is left.
                                                if (!requestTrans.StartedLocal)
                                                {
                                                    break;
                                                }
                                                await areq.RollbackTransactionAsync();
                                                break;

                                            }

                                        }
                                        // The commit is reached after the form loop ends,
                                        // including after a break from the save-error branch.
                                        if (requestTrans.StartedLocal)
                                            await areq.CommitTransactionAsync();
                                    }
                                    catch (Exception ex)
                                    {
                                        // The rollback happens only when this request opened the
                                        // transaction, matching the commit rule above.
                                        if (requestTrans.StartedLocal)
                                            await areq.RollbackTransactionAsync();
                                        errorCount++;
                                        isException = true;
                                        // The inner exception's message is preferred, because it
                                        // usually holds the underlying cause. The stack trace and
                                        // the InnerException field below follow the same rule.
                                        string exception = ex.InnerException == null ? ex.Message : ex.InnerException.Message;
                                        Error = tenantName + " - RowId " + (formImport.RowId + 1) + " - " + exception;
                                        dataApiLogReq.ErrorCount = errorCount;
                                        dataApiLogReq.TenantName = tenantName;
                                        dataApiLogReq.StackTrace = ex.InnerException == null ? ex.StackTrace : ex.InnerException.StackTrace;
                                        dataApiLogReq.InnerException = ex.InnerException == null ? "" : ex.InnerException.Message;
                                        dataApiLogReq.StatusCode = (int)ResponseStatus.Error;
                                        // The finally block still runs after this continue, so the
                                        // failed row is logged before the next row starts.
                                        continue;
                                    }
                                    finally
                                    {

                                        // A log item is written only for rows that failed, through
                                        // a save error or an exception. Successful rows add
                                        // nothing to the log.
                                        if (isException)
                                        {
                                            dataApiLogReq.DataApiLogId = dataApiLogid;
                                            dataApiLogReq.RefGuid = versionGuid;
                                            dataApiLogReq.RefId = importId;
                                            dataApiLogReq.ApiName = "Portability - " + portabilityInfo.PortabilityProviderName;
                                            dataApiLogReq.ExceptionMessage = Error;
                                            dataApiLogReq.ApiTypeId = (int)DataApiLogType.Portability;
                                            dataApiLogReq.RefColumnName1 = "TenantId";
                                            dataApiLogReq.RefColumnValue1 = areq.Identity.TenantId.ToString();
                                            dataApiLogReq.RefColumnName2 = "Tenant Name";
                                            dataApiLogReq.RefColumnValue2 = tenantName;
                                            dataApiLogReq.ErrorCount = errorCount;
                                            dataApiLogReq.TenantName = tenantName;
                                            // The item is saved under the caller's request, not
                                            // the tenant's. It is linked to the tenant's header
                                            // entry through dataApiLogid.
                                            var logResult = _dataApiManager.SaveApiLogItem(request, dataApiLogReq);
                                        }
                                    }
                                }
                            }
                            // This reuses the last row's log object to close the tenant's header
                            // entry with a Complete status and the final counts.
                            dataApiLogReq.ErrorCount = errorCount;
                            dataApiLogReq.DataApiLogId = dataApiLogid;
                            dataApiLogReq.RefColumnName1 = "Import Status for Child Tenant";
                            dataApiLogReq.RefColumnValue1 = ImportStatus.Complete.ToString();
                            dataApiLogReq.RefColumnName2 = "Tenant Name";
                            dataApiLogReq.RefColumnValue2 = tenantName;
                            // Example: 10 rows with 3 errors give SuccessCount 7. Math.Abs keeps
                            // the value non-negative.
                            dataApiLogReq.SuccessCount = Math.Abs(formImports.Count - errorCount);
                            dataApiLogResult = _dataApiManager.UpdateDataApiLog(request, dataApiLogReq);

                        }

                    }
                }

            }

            // Success is returned whatever the per-tenant errors were. Those are reported only
            // through the data API log.
            return ActionResponse<List<string>>.CreateSuccessResponse("Success", null);
        }

        /// <summary>
        /// Rows come either from the caller's dt or from the file at FilePath. A non-null dt skips
        /// reading the file. The import record is saved only once rows or a flat-table count are
        /// available.
        /// </summary>
        public async Task<ActionResponse<Infos.ImportMaster>> ReadImportDataAsync(ActionRequest request, PortabilityProvider PortabilityInfo, FileInfo FilePath, DataTable dt)
        {
            Infos.ImportMaster result = new Infos.ImportMaster();
            // FilePath may be null, which leaves Pathoffile and ImportFilePath null. The forms
            // branch then uses dt as given.
            var Pathoffile = FilePath?.FullName;
            SelectRequest srequest = SelectRequest.FromRequest(request);
            var _fileHelper = DependencyConfig.Resolve<IFileHelper>();
            // The import record starts with the Process status. Its ImportedCount is filled in by
            // whichever branch runs below.
            Ellano.Platform.Portability.Requests.Import importReq = new Ellano.Platform.Portability.Requests.Import
            {
                PortabilityProviderId = PortabilityInfo.PortabilityProviderId,
                ImportFilePath = FilePath?.DirectoryName,
                ActualPath = Pathoffile,
                ImportStatusId = (int)ImportStatus.Process
            };

            // Flat-table providers load the file in one step, and the result carries only a
            // message, with no rows.
            if (PortabilityInfo.ExecutionTypeId == (int)Managers.ExecutionType.FlatTable)
            {
                ActionResponse res = await ImportFlatTableDataAsync(request, PortabilityInfo, Pathoffile);
                if (res.Status == ResponseStatus.Error)
                {
                    return ActionResponse<Infos.ImportMaster>.CreateErrorResponse("417", res.Message);

                }
                // The flat-table import reports its row count through Result. The value is
                // converted through its string form.
                importReq.ImportedCount = Convert.ToInt32(res.Result.ToString());

                // The success path returns a null Result. The data is processed later, as the
                // message says.
                ActionResponse<Infos.Import> importRes = await SaveImportAsync(request, importReq);

                if (importRes.Status == ResponseStatus.Error)
                {
                    return ActionResponse<Infos.ImportMaster>.CreateErrorResponse("417", "Import Data Saving Failed");
                }
                else
                    return ActionResponse<Infos.ImportMaster>.CreateSuccessResponse("Data uploaded to Flattable - '" + PortabilityInfo.FlatTableName + "'. You will get notification once data imported", null);
            }

            else if (PortabilityInfo.ExecutionTypeId == (int)Managers.ExecutionType.Forms)
            {
                // The file is read only when no DataTable was supplied.
                if (FilePath != null && dt == null)
                {
                    if (FilePath.Exists)
                    {
                        // The file type is checked from the helper's FileInfo before the extension
                        // checks that follow.
                        FileInfo fileInfo = await _fileHelper.GetFileInfoAsync(FilePath.FileType);
                        // Both spreadsheet extensions are rejected, not only .xls.
                        if (fileInfo.FileType == ".xls" || fileInfo.FileType == ".xlsx")
                        {
                            return ActionResponse<Infos.ImportMaster>.CreateErrorResponse("417", ".xls format is not supported,Please import CSV file");
                        }
                        // The extension match ignores case; any other type leaves dt null and
                        // ends with "No data found".
                        if (string.Equals(System.IO.Path.GetExtension(Pathoffile), ".csv", StringComparison.OrdinalIgnoreCase))
                        {
                            dt = ExcelHelper.ConvertCSVtoDataTable(Pathoffile);
                        }
                        else if (string.Equals(System.IO.Path.GetExtension(Pathoffile), ".xml", StringComparison.OrdinalIgnoreCase))
                        {
                            dt = ExcelHelper.XmlToDataTable(Pathoffile);
                        }
                    }
                    else
                    {
                        // A missing file returns this error before any import record is saved.
                        return ActionResponse<Infos.ImportMaster>.CreateErrorResponse("417", "Import file is empty or no file is selected for uploading");
                    }
                }

                // An empty table, or a type that is neither CSV nor XML, saves nothing and falls
                // through to "No data found".
                if (dt != null && dt.Rows.Count != 0)
                {
                    importReq.ImportedCount = Convert.ToInt32(dt.Rows.Count);
                    ActionResponse<Infos.Import> importRes = await SaveImportAsync(request, importReq);

                    if (importRes.Status == ResponseStatus.Error)
                    {
                        return ActionResponse<Infos.ImportMaster>.CreateErrorResponse("417", "Import Data Saving Failed");
                    }

                    result.ExcelData = dt;
                    result.Import = importRes.Result;

                    return ActionResponse<Infos.ImportMaster>.CreateSuccessResponse("Success", result);
                }
                // Also reached when the caller passes an empty dt.
                return ActionResponse<Infos.ImportMaster>.CreateErrorResponse("417", "No data found");

            }
            // Execution types other than FlatTable and Forms are rejected before anything is
            // saved.
            return ActionResponse<Infos.ImportMaster>.CreateErrorResponse("417", "Missing Execution type");



        }

        /// <summary>
        /// Gathers the metadata Import needs for each connected form, keyed by form id. The method
        /// has no await, so it completes synchronously.
        /// </summary>
        private async Task<Infos.ImportMaster> BuildImportAsync(ActionRequest request, long PortabilityId)
        {
            SelectRequest srequest = SelectRequest.FromRequest(request);
            var _formManager = DependencyConfig.Resolve<IFormManager>();
            var _doctypeManager = DependencyConfig.Resolve<IDocTypeManager>();
            // The list is fetched again here rather than passed in, and the call blocks on
            // .Result.
            List<ConnectedForm> connectedForms = GetConnectedForms(srequest, PortabilityId).Result;
            // Forms are kept in Index order, and this ordered list is the one returned as
            // ConnectedForms.
            List<ConnectedForm> forms = connectedForms.OrderBy(a => a.Index).ToList();
            int formCount = connectedForms.Count;
            var dataApiLogReq = new DataApiLog();

            Dictionary<long, List<ImportColumn>> importDict = new Dictionary<long, List<ImportColumn>>();
            Dictionary<long, List<ImportColumn>> subformimportDict = new Dictionary<long, List<ImportColumn>>();
            Dictionary<long, List<FormProperty>> propDict = new Dictionary<long, List<FormProperty>>();
            Dictionary<long, List<FormProperty>> subformPropDict = new Dictionary<long, List<FormProperty>>();
            Dictionary<long, List<long>> subformIdDict = new Dictionary<long, List<long>>();

            foreach (ConnectedForm form in forms)
            {
                long formId = form.FormId;

                SelectResponse<List<FormProperty>> formPropertiesRes = _formManager.GetFormPropertyByFormId(srequest, formId);
                // Dictionary.Add throws ArgumentException if the same form id is connected twice.
                propDict.Add(formId, formPropertiesRes.Result);

                SelectResponse<List<ImportColumn>> formImportColumnsRes = GetImportColumns(srequest, PortabilityId, formId);
                importDict.Add(formId, formImportColumnsRes.Result);

                SelectResponse<Form> formInfo = _formManager.GetForm(srequest, formId);
                var docTypeId = formInfo.Result.DocTypeId;

                SelectResponse<List<SubForm>> subforms = _formManager.GetSubFormsByParent(srequest, formId);
                // Child-form properties and import columns are gathered per parent. A child form
                // shared by two parents makes Add throw on the second parent.
                if (subforms.Result.Count != 0)
                {
                    List<long> subformIds = new List<long>();
                    foreach (SubForm subform in subforms.Result)
                    {
                        SelectResponse<List<FormProperty>> fp = _formManager.GetFormPropertyByFormId(srequest, subform.ChildFormId);
                        subformPropDict.Add(subform.ChildFormId, fp.Result);

                        SelectResponse<List<ImportColumn>> subformImportColumnsRes = GetImportColumns(srequest, PortabilityId, subform.ChildFormId);
                        subformimportDict.Add(subform.ChildFormId, subformImportColumnsRes.Result);
                        subformIds.Add(subform.ChildFormId);

                    }
                    subformIdDict.Add(formId, subformIds);
                }
            }
            // Only the top-level form properties, import columns and ordered forms are returned.
            // The subform dictionaries stay inside this method.
            return new Infos.ImportMaster
            {
                FormProperties = propDict,
                ConnectedForms = forms,
                ImportColumns = importDict

            };
        }

    }

}
