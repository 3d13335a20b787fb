/*
 * Imports portability provider definitions into the current tenant, and pushes spreadsheet rows
 * from a provider's import into connected child tenants. The provider import resolves app,
 * permission, form and form-property references by unique id. It carries over ids of records that
 * already exist, then saves each provider inside one transaction. The tenant import hands the real
 * work to a background task through the reminder manager and returns at once. That worker reads
 * the file and builds rows once. For each target tenant it signs in as that tenant's admin and
 * writes each row's forms in its own transaction. It tracks progress in a data API log: one master
 * entry per tenant, an item entry per failed row, and an update at the end.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using Ellano.Core.Helpers.FileHelper.Object;
using Ellano.Core.Helpers.RestHelper;
using Ellano.Dependency;
using Ellano.Platform.Portability.Constants;
using Ellano.Platform.Portability.Enums;
using Ellano.Platform.Portability.Exceptions;
using Ellano.Platform.Portability.Infos;
using Ellano.Platform.Portability.Providers;
using Ellano.Platform.Portability.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Reminders.Managers;
using Ellano.Platform.Portability.ThirdParty;
using Ellano.Platform.Common.Managers;
using Ellano.Security.Principal;
using Ellano.Platform.Common.Infos;
using Ellano.Platform.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Requests;

namespace Ellano.Platform.Portability.Managers
{
    internal partial class PortabilityManager : BaseManager_Ext, IPortabilityManager
    {
        /// <summary>
        /// Maps each incoming provider to a save request that holds this tenant's ids, then saves
        /// it. A connected form that cannot be found, or a failed save, rolls back and returns an
        /// error. A column whose form or property cannot be found is only reported in the success
        /// result's list. With an empty list nothing is saved and success is returned with an empty
        /// list.
        /// </summary>
        public ActionResponse<List<string>> ImportPortabilityProvider_old(ActionRequest request, List<Providers.PortabilityProvider> objList)
        {
            // Warnings pile up here; each append builds a new sequence with ToList and Concat, and
            // the final ToList becomes the success result.
            IEnumerable<string> Errors = new List<string>();
            using (RequestTransaction trans = request.BeginTransaction())
            {
                // An empty list skips the loop entirely, so control goes straight to the commit
                // and success response.
                if (objList.Count > 0)
                {
                    foreach (var masterObj in objList)
                    {
                        var selectRequest = SelectRequest.FromRequest(request);
                        var formManager = DependencyConfig.Resolve<IFormManager>();
                        var appManager = DependencyConfig.Resolve<IAppManager>();
                        // Zero means "not resolved". These stay 0 when AppUniqueId is null or when
                        // a lookup returns no result, and the 0 is saved as is.
                        long appId = 0, roleSetting = 0, installedAppId = 0;
                        // Both the app and the parent installed app are looked up only when
                        // AppUniqueId is set; a provider without it keeps all three ids at 0 even
                        // if InstalledAppUniqueId has a value.
                        if (masterObj.AppUniqueId != null)
                        {
                            var app = appManager.GetInstalledApp(selectRequest, masterObj.AppUniqueId.ToString());
                            if (app.Result != null)
                                appId = app.Result.InstalledAppId;

                            if (!string.IsNullOrEmpty(masterObj.RoleSetting))
                            {
                                // The permission is searched within appId, which is still 0 here
                                // if the installed app was not found.
                                var permissions = appManager.GetAppPermissionBySystemName(selectRequest, appId, masterObj.RoleSetting);
                                if (permissions.Result != null)
                                    roleSetting = permissions.Result.AppPermissionId;
                            }

                            var parentapp = appManager.GetInstalledApp(selectRequest, masterObj.InstalledAppUniqueId.ToString());
                            if (parentapp.Result != null)
                                installedAppId = parentapp.Result.InstalledAppId;

                        }

                        // PortabilityProviderId starts at 0 and ExecutionType is stored as its
                        // integer value; the id is replaced below when a provider with the same
                        // UniqueId already exists.
                        var requestObj = new Requests.PortabilityProvider()
                        {
                            PortabilityProviderId = 0,
                            PortabilityProviderName = masterObj.PortabilityProviderName,
                            UniqueId = masterObj.UniqueId.ToString(),
                            AppId = appId,
                            RoleSetting = roleSetting,
                            InstalledAppId = installedAppId,
                            ExecutionTypeId = (int)masterObj.ExecutionType,
                            FlatTableName = masterObj.FlatTableName,
                            RemoteId = masterObj.RemoteId
                        };
                        // The existing provider is matched on UniqueId, so importing the same
                        // definition twice carries the stored provider id into the request instead
                        // of 0.
                        var getExistingProvider = GetPortabilityProvider_old(selectRequest, masterObj.UniqueId.ToString());
                        var existingProvider = getExistingProvider.Result;
                        if (existingProvider != null)
                        {
                            requestObj.PortabilityProviderId = existingProvider.PortabilityProviderId;
                        }

                        var connectedForms = new List<Requests.ConnectedForm>();
                        foreach (var item in masterObj.ConnectedForms)
                        {
                            // A missing connected form ends the whole import. When the transaction
                            // was opened here, providers saved in earlier iterations are rolled
                            // back too.
                            var formResponse = formManager.GetForm(selectRequest, item.FormUniqueId.ToString());
                            if (formResponse.Result == null)
                            {
                                if (trans.StartedLocal) request.RollbackTransaction();
                                return ActionResponse<List<string>>.CreateErrorResponse("Failed", item.FormName + " - Connected form is not found");
                            }
                            var connected = new Requests.ConnectedForm()
                            {
                                ConnectedFormId = 0,
                                FormId = formResponse.Result.FormId,
                                PortabilityProviderId = 0,
                                Index = item.Index
                            };
                            // For an existing provider, the connected form takes the provider id
                            // and reuses the id of a stored ConnectedForm row with the same form
                            // and provider. Otherwise both ids stay 0.
                            if (existingProvider != null)
                            {
                                connected.PortabilityProviderId = existingProvider.PortabilityProviderId;
                                // The filter is read from the shared selectRequest, extended with
                                // the form and provider conditions, and written back before
                                // GetConnectedForms reads it.
                                var filter = selectRequest.Filter();
                                filter &= Exp.Eq(Infos.ConnectedForm.Property.FormId.ToString(), formResponse.Result.FormId);
                                filter &= Exp.Eq(Infos.ConnectedForm.Property.PortabilityProviderId.ToString(), existingProvider.PortabilityProviderId);
                                selectRequest.Filter(filter);
                                var existingForms = GetConnectedForms(selectRequest).Result;
                                if (existingForms.Count > 0)
                                {
                                    connected.ConnectedFormId = existingForms[0].ConnectedFormId;
                                }
                            }
                            connectedForms.Add(connected);
                        }
                        requestObj.ConnectedForms = connectedForms;

                        var importColumns = new List<Requests.ImportColumn>();
                        // Unlike connected forms, an import column whose form or property is
                        // missing is skipped and reported as a warning, and the import carries on.
                        foreach (var item in masterObj.ImportColumns)
                        {
                            var selectedConnectedForm = formManager.GetForm(selectRequest, item.FormUniqueId.ToString()).Result;
                            if (selectedConnectedForm == null)
                            {
                                Errors = Errors.ToList().Concat(new List<string>() { item.FormName + " - Connected form is not imported" });
                                continue;
                            }
                            // The property is looked up by name within the form just found, so the
                            // same property name under another form does not match.
                            var selectedFormProperty = formManager.GetFormPropertyByName(selectRequest, item.FormPropertyName, selectedConnectedForm.FormId).Result;
                            if (selectedFormProperty == null)
                            {
                                Errors = Errors.ToList().Concat(new List<string>() { (item.FormPropertyName + " form property is not there in " + item.FormName + " selected form") });
                                continue;
                            }
                            var columns = new Requests.ImportColumn()
                            {
                                ImportColumnId = 0,
                                FormId = selectedConnectedForm.FormId,
                                FormPropertyId = selectedFormProperty.FormPropertyId,
                                ColumnName = item.ColumnName,
                                DefaultValue = item.DefaultValue,
                                IsDefault = item.IsDefault,
                                CustomJson = item.CustomJson
                            };
                            // Only when the provider already exists does the column get a provider
                            // id. It then takes over the id of a stored column with the same form,
                            // property and provider.
                            if (existingProvider != null)
                            {
                                columns.PortabilityProviderId = existingProvider.PortabilityProviderId;
                                var filter = selectRequest.Filter();
                                filter &= Exp.Eq(Infos.ImportColumn.Property.FormId.ToString(), selectedConnectedForm.FormId);
                                filter &= Exp.Eq(Infos.ImportColumn.Property.FormPropertyId.ToString(), selectedFormProperty.FormPropertyId);
                                filter &= Exp.Eq(Infos.ImportColumn.Property.PortabilityProviderId.ToString(), existingProvider.PortabilityProviderId);
                                selectRequest.Filter(filter);
                                var existingColumns = GetImportColumns_old(selectRequest).Result;
                                if (existingColumns.Count > 0)
                                {
                                    columns.ImportColumnId = existingColumns[0].ImportColumnId;
                                }
                            }
                            importColumns.Add(columns);
                        }
                        requestObj.ImportColumns = importColumns;

                        // A failed save rolls back (if the transaction started here) and returns
                        // that save's message. Warnings gathered so far are dropped.
                        var response = Save_old(request, requestObj);
                        if (response.Status == ResponseStatus.Failed)
                        {
                            if (trans.StartedLocal) request.RollbackTransaction();
                            return ActionResponse<List<string>>.CreateErrorResponse("Failed", response.Message);
                        }
                    }
                }
                // The commit happens only when this method opened the transaction; a transaction
                // opened by a caller is left for that caller to finish.
                if (trans.StartedLocal) request.CommitTransaction();
                return ActionResponse<List<string>>.CreateSuccessResponse("Provider Import Successfully", Errors.ToList());
            }
        }

        /// <summary>
        /// Schedules _ImportConnectedTenants_old through the reminder manager and returns at once
        /// with an informational success. The task is named after the provider and tagged with its
        /// installed app id and provider id. The outcome is recorded only in the data API logs the
        /// worker writes.
        /// </summary>
        public ActionResponse<List<string>> ImportConnectedTenants_old(ActionRequest request, long PortabilityId, string TenantIds, bool IsAllTenants, FileInfo FilePath)
        {
            SelectRequest selectRequest = SelectRequest.FromRequest(request);

            var portability = GetPortabilityProvider_old(selectRequest, PortabilityId).Result;

            var scheduleManager = DependencyConfig.Resolve<IReminderManager>();
            // This request copies the caller's identity with rule actions turned off and is used
            // only to schedule the task. The lambda captures the original request, so the worker
            // runs with the caller's request as given.
            var req = new ActionRequest { Identity = request.Identity, DisableRuleAction = true };
            scheduleManager.RunEllanoTask<ActionResponse<List<string>>>(req, portability.PortabilityProviderName + " import ", () => _ImportConnectedTenants_old(request, PortabilityId, TenantIds, IsAllTenants, FilePath), true, portability.InstalledAppId, portability.PortabilityProviderId);

            return ActionResponse<List<string>>.CreateSuccessResponse("You will get notification once data imported", null);

        }

        /// <summary>
        /// Does the tenant import. It picks the target tenants, builds the import rows once from
        /// the file, then writes those rows into every target tenant with that tenant's admin
        /// identity. The only error response is for a provider without connected forms. All other
        /// failures are logged, and the method still returns Success.
        /// </summary>
        public ActionResponse<List<string>> _ImportConnectedTenants_old(ActionRequest request, long PortabilityId, string TenantIds, bool IsAllTenants, FileInfo FilePath)
        {
            List<long> tenantIdList = new List<long>();
            SelectResponse<List<ConnectedTenant>> resp = new SelectResponse<List<ConnectedTenant>>();
            SelectRequest selectRequest = SelectRequest.FromRequest(request);
            var formManager = DependencyConfig.Resolve<IFormManager>();
            var _iApiManager = DependencyConfig.Resolve<IDataApiManager>();
            ICommonManager _commonManager = DependencyConfig.Resolve<ICommonManager>();
            IUserManager _userManager = DependencyConfig.Resolve<IUserManager>();


            string tenantName = string.Empty;

            // With IsAllTenants, the targets are the child tenants connected to the caller's
            // tenant. Otherwise TenantIds is split on commas and parsed with long.Parse, so
            // "12,40" becomes [12, 40] and a non-numeric part throws FormatException.
            if (IsAllTenants)
            {
                // The connected-tenant lookup uses an identity built from an empty string and
                // tenant id 0, and passes the caller's tenant id as the parent.
                var masterTenant = new AppIdentity("", 0);
                var reqAdmin = new ActionRequest { Identity = masterTenant };
                var selectReqMaster = SelectRequest.FromRequest(reqAdmin);
                resp = _commonManager.GetConnectedTenants(selectReqMaster, request.Identity.TenantId);
                tenantIdList = resp.Result.Select(a => a.ChildTenantId).ToList();
            }
            else
            {
                // A null or empty TenantIds leaves the list empty; the method then skips all work
                // and returns Success.
                if (!string.IsNullOrEmpty(TenantIds))
                {
                    tenantIdList = TenantIds.Split(',').Select(long.Parse).ToList();
                }
            }

            if (tenantIdList.Count > 0)
            {
                string Ref = string.Empty;
                long refId = 0;
                List<ImportRow> rowsData = new List<ImportRow>();
                // The provider, its connected forms and the row data are all read in the caller's
                // tenant. The rows built here are reused unchanged for every target tenant.
                var portabilityProvider = GetPortabilityProvider_old(selectRequest, PortabilityId).Result;
                var connectedForms = GetConnectedForms(selectRequest, PortabilityId).Result;
                if (connectedForms.Count > 0)
                {
                    // If the file yields no data or BuildImport_old returns null, rowsData stays
                    // empty. Then no tenant is touched and Success is returned.
                    var excelData = this.ReadImportData_old(request, portabilityProvider, FilePath);
                    if (excelData.Result != null)
                    {
                        var objImport = this.BuildImport_old(request, PortabilityId);
                        if (objImport != null)
                        {
                            // Ref and refId tie every log entry written below to this import's
                            // version guid and import id.
                            Ref = excelData.Result.Import.VersionGuid;
                            refId = excelData.Result.Import.ImportId;
                            var iMaster = new Requests.ImportMaster
                            {
                                ExcelData = excelData.Result.ExcelData,
                                Import = excelData.Result.Import,
                                FormProperties = objImport.FormProperties,
                                ImportColumns = objImport.ImportColumns,
                                ConnectedForms = objImport.ConnectedForms
                            };
                            rowsData = Import_old(request, iMaster);
                        }
                    }
                }
                else
                {
                    return ActionResponse<List<string>>.CreateErrorResponse("417", "Connected Forms are empty");
                }
                if (rowsData.Count > 0)
                {
                    foreach (long id in tenantIdList)
                    {
                        // The tenant name comes from the connected-tenant list when IsAllTenants
                        // filled it. That list is matched on TenantId, not ChildTenantId.
                        // Otherwise each tenant is read with GetTenant.
                        if (resp.Result != null && resp.Result.Count > 0)
                        {
                            var selectElement = (resp.Result.Where(x => x.TenantId == id)).ToList().FirstOrDefault();
                            tenantName = selectElement.TenantName;
                        }
                        else
                        {
                            // Any failure in GetTenant is rethrown unchanged, so it ends the whole
                            // background run for the remaining tenants as well.
                            try
                            {
                                var tenant = _commonManager.GetTenant(selectRequest, id);
                                tenantName = tenant.Result.TenantName;
                            }
                            catch (Exception ex)
                            {
                                throw;
                            }

                        }

                        DataApiLog objLogMaster = new DataApiLog();
                        // A null admin identity means the tenant cannot be signed into. A master
                        // log with status 500 and a "Tenant Not Found" message is still written,
                        // then the tenant is skipped.
                        var authReponse = _userManager.GenerateAdminAuthentication(id);
                        bool IsAuthFailedOrCompleted = false;
                        if (authReponse == null)
                        {
                            objLogMaster.StatusCode = (int)HttpStatusCode.InternalServerError;
                            objLogMaster.ExceptionMessage = tenantName + " - Tenant Not Found";
                            IsAuthFailedOrCompleted = true;
                        }
                        else
                        {
                            objLogMaster.StatusCode = (int)HttpStatusCode.OK;
                        }
                        string LogGuidMaster = string.Empty;
                        objLogMaster.RefId = refId;
                        objLogMaster.RefGuid = Ref;
                        objLogMaster.ApiTypeId = (int)ApiTypes.Scheduler;
                        objLogMaster.ApiName = portabilityProvider.PortabilityProviderName;
                        objLogMaster.IsNew = true;
                        objLogMaster.TotalCount = rowsData.Count;
                        objLogMaster.RefColumnName1 = "Import Status for Child Tenant";
                        objLogMaster.RefColumnValue1 = ImportStatus.Process.ToString();
                        objLogMaster.RefColumnName2 = "Tenant Name";
                        objLogMaster.RefColumnValue2 = tenantName;
                        // Creates the per-tenant master log with status Process and the total row
                        // count. Its returned result becomes LogGuidMaster, which links the item
                        // logs and the final update to this entry. If the save fails,
                        // LogGuidMaster stays empty.
                        var response = _iApiManager.SaveDataApiLog(request, objLogMaster);
                        if (response.Status == ResponseStatus.Success)
                        {
                            if (response.Result != null)
                                LogGuidMaster = response.Result.ToString();
                        }
                        if (IsAuthFailedOrCompleted)
                        {
                            continue;
                        }
                        var req = new ActionRequest { Identity = authReponse };
                        var selectReq = SelectRequest.FromRequest(req);
                        // Caches form unique id to form id for this tenant, so each form is
                        // fetched once per tenant rather than once per row.
                        var idictionary = new Dictionary<string, long>();
                        int errorCount = 0;
                        bool isExceptionOccured = false, isFormFound = false;
                        string execeptionMessage = "";
                        if (rowsData.Count > 0)
                        {
                            foreach (var data in rowsData)
                            {
                                isFormFound = false;
                                isExceptionOccured = false;
                                // Each row gets its own transaction on the tenant's request. A
                                // failing row undoes only its own forms; rows before it stay
                                // committed.
                                using (RequestTransaction trans = req.BeginTransaction())
                                {
                                    // From here objLogMaster is a fresh object for each row. The
                                    // final update after the loop is built on the last row's
                                    // object, not on the one used to create the master log.
                                    objLogMaster = new DataApiLog();
                                    try
                                    {
                                        long formId = 0;
                                        var rowId = data.RowId;
                                        // A row's forms are handled in order. A form unknown in
                                        // the target tenant throws, which the catch below turns
                                        // into a failed row.
                                        for (int i = 0; i < data.FormsData.Count; i++)
                                        {
                                            isFormFound = false;
                                            var setData = data.FormsData[i];
                                            string formName = setData.FormUniqueId;
                                            if (idictionary.ContainsKey(formName))
                                            {
                                                formId = idictionary[formName];
                                            }
                                            else
                                            {
                                                var formResponse = formManager.GetForm(selectReq, formName);
                                                if (formResponse.Result != null)
                                                {
                                                    formId = formResponse.Result.FormId;
                                                    idictionary.Add(formName, formId);
                                                }
                                                else
                                                {
                                                    throw new Exception(formName + " - Form is not found");
                                                }
                                            }
                                            // Queries check for records that already exist. For
                                            // any form but the last, a match marks the form as
                                            // found and skips saving it. For the last form, the
                                            // first matching row's key is copied into Body so the
                                            // save gets that id; no match sets the key to 0.
                                            // Example: forms [A, B], A's query matches, so A is
                                            // skipped; B's query returns id 57, so Body[key]=57
                                            // and B is saved.
                                            if (setData.Queries.Count > 0)
                                            {
                                                foreach (var query in setData.Queries)
                                                {
                                                    var dt = base.GetDataTable(selectReq, query.QueryString, query.Parameters);
                                                    if (dt != null)
                                                    {
                                                        if (dt.Rows.Count > 0)
                                                        {
                                                            if (i + 1 == data.FormsData.Count)
                                                            {
                                                                var idValue = dt.Rows[0][query.PrimaryKeyColumn];
                                                                setData.Body[query.PrimaryKeyColumn] = idValue;
                                                            }
                                                            else
                                                            {
                                                                isFormFound = true;
                                                                // Breaking here leaves the remaining queries of this
                                                                // form unrun, since the form is skipped anyway.
                                                                break;
                                                            }
                                                        }
                                                        else
                                                            setData.Body[query.PrimaryKeyColumn] = 0;
                                                    }
                                                    else
                                                        setData.Body[query.PrimaryKeyColumn] = 0;
                                                }
                                            }
                                            if (isFormFound)
                                                continue;
                                            var iDictionary = setData.Body;
                                            //remoteid for connectedform
                                            if (iDictionary.ContainsKey("versionguid"))
                                            {
                                                var versionguid = iDictionary["versionguid"];
                                                iDictionary.Add("remoteid", versionguid);
                                                iDictionary.Remove("versionguid");
                                            }
                                            var formResp = formManager.SaveDynForm(req, formId, setData.Body);
                                            // A failed save counts an error, marks the master
                                            // status as Aborted, rolls back this row's transaction
                                            // and stops processing its remaining forms.
                                            if (formResp.Status == ResponseStatus.Failed)
                                            {
                                                errorCount = errorCount + 1;
                                                isExceptionOccured = true;
                                                execeptionMessage = tenantName + " - RowId " + (data.RowId + 1).ToString() + " --" + formResp.Message;
                                                objLogMaster.StatusCode = (int)HttpStatusCode.InternalServerError;
                                                objLogMaster.ErrorCount = errorCount;
                                                objLogMaster.DataApiLogId = LogGuidMaster;
                                                objLogMaster.RefColumnValue1 = ImportStatus.Aborted.ToString();
                                                // The success count is the row total minus errors so
                                                // far: with 10 rows and the second failure, it is 8.
                                                objLogMaster.SuccessCount = (rowsData.Count) - errorCount;
                                                if (trans.StartedLocal) req.RollbackTransaction();
                                                break;
                                            }
                                        }
                                        if (trans.StartedLocal) req.CommitTransaction();
                                    }
                                    catch (Exception ex)
                                    {
                                        if (trans.StartedLocal) req.RollbackTransaction();
                                        errorCount = errorCount + 1;
                                        isExceptionOccured = true;
                                        string exmessage = ex.InnerException == null ? ex.Message : ex.InnerException.Message;
                                        execeptionMessage = tenantName + " - RowId " + (data.RowId + 1).ToString() + " - " + exmessage;
                                        objLogMaster.ErrorCount = errorCount;
                                        objLogMaster.TenantName = tenantName;
                                        objLogMaster.StackTrace = ex.InnerException == null ? ex.StackTrace : ex.InnerException.StackTrace;
                                        objLogMaster.InnerException = ex.InnerException == null ? "" : ex.InnerException.Message;
                                        objLogMaster.StatusCode = (int)HttpStatusCode.InternalServerError;
                                        continue;
                                    }
                                    finally
                                    {
                                        // For every failed row, an item log linked to the master
                                        // by LogGuidMaster is saved. It is saved through the
                                        // caller's request, not the tenant's, and carries the
                                        // tenant id and name. The flag is reset at the start of
                                        // each row, so successful rows write nothing.
                                        if (isExceptionOccured)
                                        {
                                            objLogMaster.DataApiLogId = LogGuidMaster;
                                            objLogMaster.RefGuid = Ref;
                                            objLogMaster.RefId = refId;
                                            objLogMaster.ApiName = "Portability - " + portabilityProvider.PortabilityProviderName;
                                            objLogMaster.ExceptionMessage = execeptionMessage;
                                            objLogMaster.ApiTypeId = (int)ApiTypes.Scheduler;
                                            objLogMaster.RefColumnName1 = "TenantId";
                                            objLogMaster.RefColumnValue1 = req.Identity.TenantId.ToString();
                                            objLogMaster.RefColumnName2 = "Tenant Name";
                                            objLogMaster.RefColumnValue2 = tenantName;
                                            objLogMaster.ErrorCount = errorCount;
                                            objLogMaster.TenantName = tenantName;
                                            var apilogResponse = _iApiManager.SaveApiLogItem(request, objLogMaster);
                                        }
                                    }
                                }
                            }
                            // After all rows, the master entry is updated to Complete with the
                            // total error count. Math.Abs keeps the success count non-negative;
                            // for example, 5 rows with 2 errors gives 3.
                            objLogMaster.ErrorCount = errorCount;
                            objLogMaster.DataApiLogId = LogGuidMaster;
                            objLogMaster.RefColumnName1 = "Import Status for Child Tenant";
                            objLogMaster.RefColumnValue1 = ImportStatus.Complete.ToString();
                            objLogMaster.RefColumnName2 = "Tenant Name";
                            objLogMaster.RefColumnValue2 = tenantName;
                            objLogMaster.SuccessCount = Math.Abs(rowsData.Count - errorCount);
                            response = _iApiManager.UpdateDataApiLog(request, objLogMaster);
                        }
                    }
                }
            }

            // Success is returned whatever happened per tenant or row; the outcome lives only in
            // the logs written above.
            return ActionResponse<List<string>>.CreateSuccessResponse("Success", null);
        }
    }
}
