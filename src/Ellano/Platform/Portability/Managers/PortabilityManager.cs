/*
 * Exposes provider, import column and connected form data through API-registered wrapper methods,
 * and saves providers, import columns, connected forms and imports through the repository. Each
 * wrapper only awaits the matching internal method and returns its result. Saving a provider
 * validates the request, opens a request transaction, inserts or updates the provider row, and
 * then reconciles its connected forms and import columns against the request. For execution type 4
 * it also drops and rebuilds a flat table. The child saves open their own transactions but commit
 * or roll back only when they started them, so when called from the provider save they join its
 * transaction.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Linq;
using System.IO;
using System.Threading.Tasks;
using Ellano.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Portability.Requests;
using Ellano.Platform.Portability.Entities;
using Ellano.Platform.Portability.Infos;
using Ellano.Core.Helpers.Files.Infos;
using System.Linq.Expressions;
using System.Text.RegularExpressions;
using RestSharp;
using ResponseStatus = Ellano.Platform.Data.ResponseStatus;

namespace Ellano.Platform.Portability.Managers
{
    internal partial class PortabilityManager : BaseManager_Ext, IPortabilityManager
    {
        /// <summary>
        /// The attribute registers the wrapper under its API and unique names; the body forwards
        /// the request and id unchanged, so any change in behavior belongs in the internal method.
        /// </summary>
        [SelectMethod(ApiName = "Get Portability Provider", PackageName = "ellano", AppName = "platform", ModuleName = "portability", MethodName = "get", Description = "To get Portability by id", UniqueName = "ellano_platform_portability_get", HasIdValue = true)]
        public async Task<SelectResponse<Infos.PortabilityProvider>> GetPortabilityProviderApiAsync(SelectRequest request, long Id)
        {
            return await this.GetPortabilityProviderAsync(request, Id);
        }

        [SelectMethod(ApiName = "Get Import Columns", PackageName = "ellano", AppName = "platform", ModuleName = "portability", MethodName = "importcolumns", Description = "To get import columns by portability provider", UniqueName = "ellano_platform_portability_importcolumns", HasIdValue = true)]
        public async Task<SelectResponse<List<Infos.ImportColumn>>> GetImportColumnsApiAsync(SelectRequest request, long Id)
        {
            return await this.GetImportColumnsAsync(request, Id);
        }

        [SelectMethod(ApiName = "Get Connected Forms Portability Provider", PackageName = "ellano", AppName = "platform", ModuleName = "portability", MethodName = "connectedforms", Description = "To get Portability connected forms portability provider", UniqueName = "ellano_platform_portability_connectedforms", HasIdValue = true)]
        public async Task<SelectResponse<List<Infos.ConnectedForm>>> GetConnectedFormsApiAsync(SelectRequest request, long Id)
        {
            return await this.GetConnectedFormsAsync(request, Id);
        }

        /// <summary>
        /// The wrapper receives the request-shaped provider, including its child lists, and returns
        /// the provider as re-read after the save.
        /// </summary>
        [ActionMethod(ApiName = "Save Portability", PackageName = "ellano", AppName = "platform", ModuleName = "portability", MethodName = "save", Description = "To save Portability Provider", UniqueName = "ellano_platform_portability_saveportability")]
        public async Task<ActionResponse<Infos.PortabilityProvider>> SavePortabilityApiAsync(ActionRequest request, Ellano.Platform.Portability.Requests.PortabilityProvider obj)
        {
            return await this.SavePortabilityAsync(request, obj);
        }

        [SelectMethod(ApiName = "Get Portability Providers", PackageName = "ellano", AppName = "platform", ModuleName = "portability", MethodName = "getportabilityproviders", Description = "To get PortabilityProviders by Installedappid", UniqueName = "ellano_platform_portability_getproviders", ParamName1 = "installedappid")]
        public async Task<SelectResponse<List<Infos.PortabilityProvider>>> GetPortabilityProvidersApiAsync(SelectRequest request, long Installedappid)
        {
            return await this.GetPortabilityProvidersAsync(request, Installedappid);
        }

        /// <summary>
        /// The file argument is forwarded as is, and the result is a list of strings from the
        /// import.
        /// </summary>
        [ActionMethod(ApiName = "import provider", AppName = "platform", Description = "import provider", UniqueName = "ellano_platform_portability_importprovider", MethodName = "importprovider", ModuleName = "portability", PackageName = "ellano")]
        public async Task<ActionResponse<List<string>>> ImportProviderApiAsync(ActionRequest request, Ellano.Core.Helpers.Files.Infos.File FilePath)
        {
            return await this.ImportProviderAsync(request, FilePath);
        }

        [SelectMethod(ApiName = "export provider", AppName = "platform", Description = "export provider", UniqueName = "ellano_platform_portability_exportprovider", MethodName = "exportprovider", ModuleName = "portability", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse> ExportProviderApiAsync(SelectRequest request, long PortabilityProviderId)
        {
            return await this.ExportProviderAsync(request, PortabilityProviderId);
        }

        /// <summary>
        /// Forwards the report id, which the attribute registers under the parameter name
        /// "reportid".
        /// </summary>
        [ActionMethod(ApiName = "Download Data", AppName = "platform", Description = "Download Data", UniqueName = "ellano_platform_portability_downloaddata", MethodName = "downloaddata", ModuleName = "portability", PackageName = "ellano", ParamName1 = "reportid")]
        public async Task<ActionResponse<string>> DownloadDataApiAsync(ActionRequest request, long ReportId)
        {
            return await this.DownloadDataAsync(request, ReportId);
        }


        /// <summary>
        /// Saves the provider and then its connected forms and import columns, with an optional
        /// flat table rebuild, all in one request transaction. Every failure after the transaction
        /// opens rolls back only when this call started that transaction.
        /// </summary>
        public async Task<ActionResponse<Infos.PortabilityProvider>> SavePortabilityAsync(ActionRequest request, Requests.PortabilityProvider obj)
        {
            // Validation runs before any transaction is opened, so a rejected request writes
            // nothing. Unlike the child save methods, the failure response here also carries the
            // validator's Errors.
            ActionResponse validateResult = await obj.ValidateAsync(request);
            if (validateResult.Status == ResponseStatus.Failure)
            {
                return new ActionResponse<Infos.PortabilityProvider> { Code = "1", Message = validateResult.Message, Status = ResponseStatus.Failure, Errors = validateResult.Errors };
            }
            // Disposing the using block does not commit anything; only the explicit
            // CommitTransactionAsync further down does.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);
                PortabilityProviderEntity portabilityEntity = new PortabilityProviderEntity();
                string oldFlatTableName = null;
                // A provider id of 0 means insert. Any other id loads the stored row, so fields
                // not copied below keep their stored values.
                if (obj.PortabilityProviderId == 0)
                {
                    portabilityEntity.__IsNewEntity = true;
                }
                else
                {
                    portabilityEntity.__IsNewEntity = false;
                    portabilityEntity = await _repository.GetAsync<PortabilityProviderEntity>(srequest, obj.PortabilityProviderId);
                    // The stored table name must be read here, because the field is overwritten
                    // with the requested name a few lines below and the drop step needs the old
                    // one.
                    oldFlatTableName = portabilityEntity.FlatTableName;
                }
                portabilityEntity.UniqueId = obj.UniqueId;
                portabilityEntity.PortabilityProviderName = obj.PortabilityProviderName;
                portabilityEntity.Description = obj.Description;
                portabilityEntity.AppId = obj.AppId;
                portabilityEntity.RoleSetting = obj.RoleSetting;
                portabilityEntity.InstalledAppId = obj.InstalledAppId;
                portabilityEntity.ExecutionTypeId = obj.ExecutionTypeId;
                portabilityEntity.FlatTableName = obj.FlatTableName;
                portabilityEntity.ReportId = obj.ReportId;
                // An empty or null RemoteId leaves the stored value in place instead of clearing
                // it.
                if (!string.IsNullOrEmpty(obj.RemoteId))
                    portabilityEntity.remoteid = obj.RemoteId;

                // Children are written only after this save, so that a new provider's generated id
                // can be used as their parent key.
                var _portabilityResult = await _repository.SaveAsync<PortabilityProviderEntity>(request, portabilityEntity);
                if (_portabilityResult.Status == ResponseStatus.Success)
                {
                    portabilityEntity = _portabilityResult.Result;
                    // With an id of 0 the child reconciliation and table steps are skipped, and
                    // the flow goes straight to the re-read and commit.
                    if (portabilityEntity.__Id != 0)
                    {
                        //Connected Forms
                        var getAllConnectedForms = await this.GetConnectedFormsAsync(srequest, portabilityEntity.__Id);
                        // Stored forms whose id is missing from the request are deleted.
                        // FirstOrDefault returns 0 when nothing matches. Example: stored ids 5 and
                        // 7, with request ids 5 and 0, deletes 7; 5 is then updated and the 0
                        // entry inserted.
                        foreach (var item in getAllConnectedForms.Result)
                        {
                            var del = obj.ConnectedForms.Where(x => x.ConnectedFormId == item.ConnectedFormId).Select(x => x.ConnectedFormId).FirstOrDefault();
                            if (del == 0)
                            {
                                await _repository.DeleteAsync<ConnectedFormEntity>(request, item.ConnectedFormId);
                            }
                        }
                        // An empty form list is rejected after the deletions above have run; the
                        // rollback undoes them only when this call owns the transaction.
                        if (obj.ConnectedForms.Count > 0)
                        {
                            foreach (var item in obj.ConnectedForms)
                            {
                                // Each form is pointed at the saved provider id before saving, so
                                // new child rows get the id generated by the insert.
                                item.PortabilityProviderId = portabilityEntity.__Id;
                                var formRes = await this.SaveConnectedFormsAsync(request, item);
                                if (formRes.Status == ResponseStatus.Failure)
                                {
                                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                                    // The error names the form by its Index, not by its id,
                                    // because new forms still have id 0.
                                    return ActionResponse<Infos.PortabilityProvider>.CreateErrorResponse("417", "ConnectedForm - " + item.Index + " Save failed");
                                }
                            }
                        }
                        else
                        {
                            if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                            return ActionResponse<Infos.PortabilityProvider>.CreateErrorResponse("417", "Please Select Form");
                        }
                        //Import Columns
                        var getAllImportColumns = await this.GetImportColumnsAsync(srequest, portabilityEntity.__Id);
                        foreach (var item in getAllImportColumns.Result)
                        {
                            // Same reconciliation as for forms: a stored column whose id is absent
                            // from the request list is deleted.
                            var del = obj.ImportColumns.Where(x => x.ImportColumnId == item.ImportColumnId).Select(x => x.ImportColumnId).FirstOrDefault();
                            if (del == 0)
                            {
                                await _repository.DeleteAsync<ImportColumnEntity>(request, item.ImportColumnId);
                            }
                        }
                        // The provider must keep at least one import column. As with forms, the
                        // check runs only after the stale columns have been deleted.
                        if (obj.ImportColumns.Count > 0)
                        {
                            foreach (var column in obj.ImportColumns)
                            {
                                column.PortabilityProviderId = portabilityEntity.__Id;
                                // Any failed column save stops the loop, rolls back when owned,
                                // and reports that column's name.
                                var columnRes = await this.SaveImportColumnAsync(request, column);
                                if (columnRes.Status == ResponseStatus.Failure)
                                {
                                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                                    return ActionResponse<Infos.PortabilityProvider>.CreateErrorResponse("417", column.ColumnName + " - Column Save failed");
                                }
                            }
                        }
                        else
                        {
                            if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                            return ActionResponse<Infos.PortabilityProvider>.CreateErrorResponse("417", "Please Select Atleast one Column");
                        }

                        // Create Flat Table
                        if (obj.ExecutionTypeId == 4)
                        {
                            // The name must be an identifier of letters, digits and underscores,
                            // not starting with a digit, with at most one dotted prefix. For
                            // example, "dbo.Sales_2" passes, while "2sales" and "a.b.c" fail.
                            if (string.IsNullOrEmpty(obj.FlatTableName) || !Regex.IsMatch(obj.FlatTableName, @"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)?$"))
                            {
                                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                                return ActionResponse<Infos.PortabilityProvider>.CreateErrorResponse("417", "Invalid Flat Table Name");
                            }
                            // An existing provider's table, under its stored name, is dropped and
                            // rebuilt so its columns follow the import columns saved above; the
                            // stored name (unchecked unless saved as type 4) must pass the same
                            // check. The drop result is not checked, and "if exists" keeps a first
                            // rebuild from failing when no table was made before.
                            if (!portabilityEntity.__IsNewEntity && Regex.IsMatch(oldFlatTableName ?? "", @"^[A-Za-z_][A-Za-z0-9_]*(\.[A-Za-z_][A-Za-z0-9_]*)?$"))
                            {
                                // The table name is joined into the SQL text directly, which is
                                // why it must pass the identifier pattern first.
                                var deletetable = "drop table if exists " + oldFlatTableName;
                                var result = await this.ExecuteAsync(srequest, deletetable);
                            }
                            // The table is created only after the import columns are saved, with
                            // the saved provider's id passed alongside the new name.
                            var tableRes = await CreateFlatTableAsync(request, obj.FlatTableName, portabilityEntity.__Id);
                            if (tableRes.Status == ResponseStatus.Failure)
                            {
                                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                                return ActionResponse<Infos.PortabilityProvider>.CreateErrorResponse("417", tableRes.Message);
                            }
                        }
                    }
                    // The response is re-read inside the transaction before the commit, so it
                    // reflects the saved provider together with its reconciled children.
                    var portabilityInfo = await this.GetPortabilityProviderAsync(srequest, portabilityEntity.__Id);
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    return ActionResponse<Infos.PortabilityProvider>.CreateSuccessResponse("Portability Provider saved Successfuly", portabilityInfo.Result);
                }
                // Reached only when the provider row itself failed to save; no children have been
                // touched at that point.
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                return ActionResponse<Infos.PortabilityProvider>.CreateErrorResponse("417", "Portability Provider Save failed");

            }

        }

        /// <summary>
        /// Inserts or updates one import column. When called from the provider save it joins that
        /// transaction, and it commits or rolls back only if it opened the transaction itself.
        /// </summary>
        public async Task<ActionResponse<Infos.ImportColumn>> SaveImportColumnAsync(ActionRequest request, Requests.ImportColumn obj)
        {

            ActionResponse validateResult = await obj.ValidateAsync(request);
            if (validateResult.Status == ResponseStatus.Failure)
            {
                // This failure response carries the validator's message but not its Errors list.
                return new ActionResponse<Infos.ImportColumn> { Code = "1", Message = validateResult.Message, Status = ResponseStatus.Failure };
            }
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);
                ImportColumnEntity importColumnEntity = new ImportColumnEntity();
                // An id of 0 means insert; otherwise the stored column is loaded and every field
                // below is overwritten from the request.
                if (obj.ImportColumnId == 0)
                {
                    importColumnEntity.__IsNewEntity = true;
                }
                else
                {
                    importColumnEntity.__IsNewEntity = false;
                    importColumnEntity = await _repository.GetAsync<ImportColumnEntity>(srequest, obj.ImportColumnId);
                }
                importColumnEntity.ColumnName = obj.ColumnName;
                importColumnEntity.UniqueId = obj.UniqueId;
                importColumnEntity.FormId = obj.FormId;
                importColumnEntity.FormPropertyId = obj.FormPropertyId;
                importColumnEntity.PortabilityProviderId = obj.PortabilityProviderId;
                importColumnEntity.CustomJson = obj.CustomJson;
                importColumnEntity.IsDefault = obj.IsDefault;
                importColumnEntity.DefaultValue = obj.DefaultValue;
                // As with the provider, an empty RemoteId keeps the stored value.
                if (!string.IsNullOrEmpty(obj.RemoteId))
                    importColumnEntity.remoteid = obj.RemoteId;
                var _portabilityResult = await _repository.SaveAsync<ImportColumnEntity>(request, importColumnEntity);
                if (_portabilityResult.Status == ResponseStatus.Success)
                {
                    importColumnEntity = _portabilityResult.Result;
                    // The saved id is used to re-read the column, and that read result is what the
                    // caller receives.
                    var importColumnInfo = await this.GetImportColumnAsync(srequest, importColumnEntity.__Id);
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    return ActionResponse<Infos.ImportColumn>.CreateSuccessResponse("Import Column saved Successfuly", importColumnInfo.Result);
                }
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                return ActionResponse<Infos.ImportColumn>.CreateErrorResponse("417", "Import Column Save failed");
            }

        }

        /// <summary>
        /// Inserts or updates one connected form, linking a form to a provider at a given Index,
        /// and follows the same validate, load-or-create, save and re-read steps as the column
        /// save.
        /// </summary>
        public async Task<ActionResponse<Infos.ConnectedForm>> SaveConnectedFormsAsync(ActionRequest request, Requests.ConnectedForm obj)
        {

            ActionResponse validateResult = await obj.ValidateAsync(request);
            if (validateResult.Status == ResponseStatus.Failure)
            {
                return new ActionResponse<Infos.ConnectedForm> { Code = "1", Message = validateResult.Message, Status = ResponseStatus.Failure };
            }
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);
                ConnectedFormEntity connectedFormEntity = new ConnectedFormEntity();
                if (obj.ConnectedFormId == 0)
                {
                    connectedFormEntity.__IsNewEntity = true;
                }
                else
                {
                    connectedFormEntity.__IsNewEntity = false;
                    // For an existing form the stored row is loaded first, so its other columns
                    // survive the update.
                    connectedFormEntity = await _repository.GetAsync<ConnectedFormEntity>(srequest, obj.ConnectedFormId);
                }
                connectedFormEntity.FormId = obj.FormId;
                connectedFormEntity.Index = obj.Index;
                connectedFormEntity.PortabilityProviderId = obj.PortabilityProviderId;
                if (!string.IsNullOrEmpty(obj.RemoteId))
                    connectedFormEntity.remoteid = obj.RemoteId;
                var _portabilityResult = await _repository.SaveAsync<ConnectedFormEntity>(request, connectedFormEntity);
                if (_portabilityResult.Status == ResponseStatus.Success)
                {
                    connectedFormEntity = _portabilityResult.Result;
                    // The re-read runs before the commit, inside the same transaction.
                    var connectedFormInfo = await this.GetConnectedFormAsync(srequest, connectedFormEntity.__Id);
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    return ActionResponse<Infos.ConnectedForm>.CreateSuccessResponse("ConnectedForm saved Successfuly", connectedFormInfo.Result);
                }
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                // When nested in the provider save, this error makes that caller roll back and
                // report the form's Index.
                return ActionResponse<Infos.ConnectedForm>.CreateErrorResponse("417", "ConnectedForm Save failed");
            }

        }

        /// <summary>
        /// Inserts or updates an import record with its paths, counts and status. There is no
        /// RemoteId handling here, and every listed field, including ImportedCount and ErrorCount,
        /// is replaced by the request values.
        /// </summary>
        public async Task<ActionResponse<Infos.Import>> SaveImportAsync(ActionRequest request, Requests.Import obj)
        {

            ActionResponse validateResult = await obj.ValidateAsync(request);
            if (validateResult.Status == ResponseStatus.Failure)
            {
                return new ActionResponse<Infos.Import> { Code = "1", Message = validateResult.Message, Status = ResponseStatus.Failure };
            }
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                var srequest = SelectRequest.FromRequest(request);
                ImportEntity importEntity = new ImportEntity();
                if (obj.ImportId == 0)
                {
                    importEntity.__IsNewEntity = true;
                }
                else
                {
                    importEntity.__IsNewEntity = false;
                    importEntity = await _repository.GetAsync<ImportEntity>(srequest, obj.ImportId);
                }
                importEntity.PortabilityProviderId = obj.PortabilityProviderId;
                importEntity.ActualPath = obj.ActualPath;
                // Counts are taken from the request as given; they are not computed or checked
                // against any stored value here.
                importEntity.ImportedCount = obj.ImportedCount;
                importEntity.ErrorCount = obj.ErrorCount;
                importEntity.ImportStatusId = obj.ImportStatusId;
                importEntity.ImportFilePath = obj.ImportFilePath;
                var _importResult = await _repository.SaveAsync<ImportEntity>(request, importEntity);
                if (_importResult.Status == ResponseStatus.Success)
                {
                    importEntity = _importResult.Result;
                    // The import is re-read by its saved id, and the commit happens only when this
                    // call opened the transaction.
                    var connectedFormInfo = await this.GetImportAsync(srequest, importEntity.__Id);
                    if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                    return ActionResponse<Infos.Import>.CreateSuccessResponse("Import saved Successfuly", connectedFormInfo.Result);
                }
                if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                // When the save fails, a locally started transaction is rolled back and a generic
                // 417 error is returned.
                return ActionResponse<Infos.Import>.CreateErrorResponse("417", "Import Save failed");
            }

        }

    }
}
