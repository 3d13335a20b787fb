/*
 * Reads and saves portability providers together with their connected forms, import columns and
 * imports. The select helpers add an equality condition to the request's existing filter and pass
 * the narrowed request to the base list or single lookup. SaveAsync validates a provider, opens a
 * transaction on the request, inserts or updates the provider row, and then syncs its children.
 * Syncing deletes stored connected forms and import columns that the request no longer lists and
 * saves each listed one through SaveConnectedFormsAsync or SaveImportColumnAsync on the same
 * ActionRequest. When ExecutionTypeId is 4, SaveAsync also rebuilds a flat table from the saved
 * columns with CreateFlatTableAsync, then reads the provider back and commits.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

using Ellano.Data;
using Ellano.Data.Sql;
using Ellano.Data.Expressions;

using Ellano.Platform.Portability.Infos;

using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.Portability.Entities;
namespace Ellano.Platform.Portability.Managers
{
    using Ellano.Platform.DataSources.Attributes;
    using ConnectedForm = Ellano.Platform.Portability.Infos.ConnectedForm;
    using Import = Ellano.Platform.Portability.Infos.Import;
    using ImportColumn = Ellano.Platform.Portability.Infos.ImportColumn;
    using PortabilityProvider = Ellano.Platform.Portability.Infos.PortabilityProvider;

    internal partial class PortabilityManager : BaseManager_Ext, IPortabilityManager
    {
        #region Selects

        /// <summary>
        /// Lists the import columns of one portability provider. The request's current filter is
        /// combined by AND with PortabilityProviderId equal to Id, so any caller filter still
        /// applies.
        /// </summary>
        [SelectMethod(ApiName = "Get Import Columns", PackageName = "ellano", AppName = "platform", ModuleName = "portability",
            MethodName = "importcolumns", Description = "To get import columns by portability provider", UniqueName = "ellano_platform_portability_importcolumns", HasIdValue = true)]
        public async Task<SelectResponse<List<ImportColumn>>> GetImportColumnsAsync(SelectRequest request, long Id)
        {
            // The combined expression is stored back on the request object, so a later call that
            // reuses the same request starts from this narrowed filter.
            Exp exp = request.Filter();
            exp &= Exp.Eq(ImportColumn.Property.PortabilityProviderId.ToString(), Id);
            request.Filter(exp);
            return await base.GetListAsync<ImportColumn>(request);
        }

        /// <summary>
        /// Same narrowing as the Id overload, plus a second AND condition on FormId, so only
        /// columns matching both the provider and the form are returned.
        /// </summary>
        public async Task<SelectResponse<List<ImportColumn>>> GetImportColumnsAsync(SelectRequest request, long PortabilityId, long FormId)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(ImportColumn.Property.PortabilityProviderId.ToString(), PortabilityId);
            exp &= Exp.Eq(ImportColumn.Property.FormId.ToString(), FormId);
            request.Filter(exp);
            return await base.GetListAsync<ImportColumn>(request);
        }

        /// <summary>
        /// Adds no condition of its own; the result is whatever the request's existing filter
        /// selects.
        /// </summary>
        public async Task<SelectResponse<List<ImportColumn>>> GetImportColumnsAsync(SelectRequest request)
        {
            return await base.GetListAsync<ImportColumn>(request);
        }

        /// <summary>
        /// Returns a single connected form by matching ConnectedFormId to Id on top of the
        /// request's filter; SaveConnectedFormsAsync uses it to read back a row it has just saved.
        /// </summary>
        public async Task<SelectResponse<ConnectedForm>> GetConnectedFormAsync(SelectRequest request, long Id)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(ConnectedForm.Property.ConnectedFormId.ToString(), Id);
            request.Filter(exp);
            return await base.GetSingleAsync<ConnectedForm>(request);
        }

        /// <summary>
        /// Returns a single import by ImportId, used by SaveImportAsync to return the stored row
        /// after saving.
        /// </summary>
        public async Task<SelectResponse<Import>> GetImportAsync(SelectRequest request, long Id)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(Import.Property.ImportId.ToString(), Id);
            request.Filter(exp);
            return await base.GetSingleAsync<Import>(request);
        }

        /// <summary>
        /// Lists the connected forms whose PortabilityProviderId equals Id. SaveAsync calls it to
        /// find the stored forms that the incoming request no longer lists.
        /// </summary>
        [SelectMethod(ApiName = "Get Connected Forms Portability Provider", PackageName = "ellano", AppName = "platform", ModuleName = "portability",
            MethodName = "connectedforms", Description = "To get Portability connected forms portability provider", UniqueName = "ellano_platform_portability_connectedforms", HasIdValue = true)]
        public async Task<SelectResponse<List<ConnectedForm>>> GetConnectedFormsAsync(SelectRequest request, long Id)
        {
            Exp exp = request.Filter();
            exp &= Exp.Eq(ConnectedForm.Property.PortabilityProviderId.ToString(), Id);
            request.Filter(exp);
            return await base.GetListAsync<ConnectedForm>(request);
        }

        /// <summary>
        /// Passes the request through unchanged, so the caller's filter alone decides which
        /// connected forms are returned.
        /// </summary>
        public async Task<SelectResponse<List<ConnectedForm>>> GetConnectedFormsAsync(SelectRequest request)
        {
            return await base.GetListAsync<ConnectedForm>(request);
        }
        #endregion

        #region Functions
        /// <summary>
        /// Saves a portability provider and reconciles its children in one request transaction. Any
        /// failing child save returns a 417 error naming the failed item. Children are handled only
        /// when the saved provider has a nonzero __Id.
        /// </summary>
        [ActionMethod(ApiName = "Save Portability", PackageName = "ellano", AppName = "platform", ModuleName = "portability", MethodName = "save",
           Description = "To save Portability Provider", UniqueName = "ellano_platform_portability_saveportability")]
        public async Task<ActionResponse<PortabilityProvider>> SaveAsync(ActionRequest request, Requests.PortabilityProvider obj)
        {
            // Validation runs before any transaction opens; a failure returns Code "1" with the
            // validator's message and errors, and nothing is written.
            var validateResult = obj.Validate(request);
            if (validateResult.Status == ResponseStatus.Failed)
            {
                return
                    new ActionResponse<PortabilityProvider>
                    {
                        Code = "1",
                        Message = validateResult.Message,
                        Status = ResponseStatus.Failed,
                        Errors = validateResult.Errors
                    };
            }

            // The using block disposes the RequestTransaction on every return path below. Commit
            // and rollback are issued only when StartedLocal is true, so an outer caller that
            // already owns the transaction keeps control of it.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {

                // This one select request is reused for every lookup below, so filters added by
                // the select helpers stay on it.
                var srequest = SelectRequest.FromRequest(request);
                //Save Portability Provider
                PortabilityProviderEntity portabilityEntity = new PortabilityProviderEntity();

                // An id of 0 means insert. Any other id loads the stored row first, so columns not
                // copied below keep their saved values.
                if (obj.PortabilityProviderId == 0)
                {
                    portabilityEntity.__IsNewEntity = true;
                }
                else
                {
                    portabilityEntity.__IsNewEntity = false;
                    portabilityEntity = await _repository.GetAsync<PortabilityProviderEntity>(srequest, obj.PortabilityProviderId);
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
                // RemoteId is only overwritten when the request supplies a non-empty value; an
                // empty or null value leaves the stored one in place.
                if (!string.IsNullOrEmpty(obj.RemoteId))
                    portabilityEntity.remoteid = obj.RemoteId;

                ActionResponse<PortabilityProviderEntity> _portabilityResult = await _repository.SaveAsync(request, portabilityEntity);
                if (_portabilityResult.Status == ResponseStatus.Success)
                {
                    portabilityEntity = _portabilityResult.Result;

                    // The saved entity carries the key assigned by the repository, so a new
                    // provider's children can be linked to it.
                    if (portabilityEntity.__Id != 0)
                    {
                        //get all connectedforms for portability
                        SelectResponse<List<ConnectedForm>> getAllConnectedForms = await GetConnectedFormsAsync(srequest, portabilityEntity.__Id);

                        foreach (var item in getAllConnectedForms.Result)
                        {
                            // FirstOrDefault over ids yields 0 when no requested form has this
                            // stored id, and that 0 is the signal to delete. For example, with
                            // stored forms 7 and 8 and a request holding only 8, form 7 is
                            // deleted.
                            var del = obj.ConnectedForms.Where(x => x.ConnectedFormId == item.ConnectedFormId).Select(x => x.ConnectedFormId).FirstOrDefault();
                            if (del == 0)
                            {
                                await _repository.DeleteAsync<ConnectedFormEntity>(request, item.ConnectedFormId);
                            }
                        }

                        // Deletion runs before saving, so stored rows missing from the request are
                        // removed first, and every requested form is then inserted or updated with
                        // the provider id stamped on it.
                        foreach (var item in obj.ConnectedForms)
                        {
                            item.PortabilityProviderId = portabilityEntity.__Id;
                            ActionResponse<ConnectedForm> formRes = await SaveConnectedFormsAsync(request, item);
                            if (formRes.Status == ResponseStatus.Failed)
                            {

                                if (requestTrans.StartedLocal == true)
                                    await request.RollbackTransactionAsync();
                                // The error names the form's Index, for example "ConnectedForm - 2
                                // Save failed", and the remaining forms and columns are not
                                // processed.
                                return ActionResponse<PortabilityProvider>.CreateErrorResponse("417", "ConnectedForm - " + item.Index + " Save failed");
                            }
                        }

                        //get all importcolumns for portability
                        SelectResponse<List<ImportColumn>> getAllImportColumns = await GetImportColumnsAsync(srequest, portabilityEntity.__Id);

                        //foreach get not in then delete
                        foreach (var item in getAllImportColumns.Result)
                        {
                            // Same reconciliation as for forms. With stored columns 10 and 11 and
                            // a request holding 11 plus a new column with id 0, column 10 is
                            // deleted, 11 is updated and the new one is inserted.
                            var del = obj.ImportColumns.Where(x => x.ImportColumnId == item.ImportColumnId)
                                                .Select(x => x.ImportColumnId).FirstOrDefault();
                            if (del == 0)
                            {
                                await _repository.DeleteAsync<ImportColumnEntity>(request, item.ImportColumnId);
                            }
                        }

                        //save each import column
                        foreach (Requests.ImportColumn column in obj.ImportColumns)
                        {
                            // Each column is linked to the just-saved provider before saving,
                            // whatever provider id the request carried.
                            column.PortabilityProviderId = portabilityEntity.__Id;
                            ActionResponse<ImportColumn> columnRes = await SaveImportColumnAsync(request, column);
                            if (columnRes.Status == ResponseStatus.Failed)
                            {

                                if (requestTrans.StartedLocal == true)
                                    await request.RollbackTransactionAsync();
                                // The message uses the column's name, for example "Amount - Column
                                // Save failed".
                                return ActionResponse<PortabilityProvider>.CreateErrorResponse("417", column.ColumnName + " - Column Save failed");
                            }
                        }


                        //Create Flat Table for ExecutionTypeId=4
                        if (obj.ExecutionTypeId == 4)
                        {
                            // For an existing provider, the old flat table is dropped before it is
                            // recreated. The name has whitespace removed, and the drop runs only
                            // if the remaining name is non-empty and made of letters, digits and
                            // underscores. For example, " my table" becomes "mytable" and is
                            // dropped, while "a-b" is skipped.
                            if (portabilityEntity.__IsNewEntity == false)
                            {
                                string flatTableName = new string((obj.FlatTableName ?? string.Empty).Where(c => !Char.IsWhiteSpace(c)).ToArray());
                                if (flatTableName.Length > 0 && flatTableName.All(c => Char.IsLetterOrDigit(c) || c == '_'))
                                {
                                    string deletetable = "drop table if exists " + flatTableName;
                                    int result = ExecuteJson(srequest, deletetable);
                                }
                            }

                            // Runs after the column loop, so the table is built from the columns
                            // that were just saved. A failed build rolls back when the transaction
                            // is local and returns the builder's message.
                            var tableRes = await CreateFlatTableAsync(request, obj.FlatTableName, portabilityEntity.__Id);
                            if (tableRes.Status == ResponseStatus.Failed)
                            {

                                if (requestTrans.StartedLocal == true)
                                    await request.RollbackTransactionAsync();
                                return ActionResponse<PortabilityProvider>.CreateErrorResponse("417", tableRes.Message);
                            }
                        }
                    }

                    // The provider is read back inside the transaction, before the commit, and
                    // returned as the success result.
                    SelectResponse<PortabilityProvider> portabilityInfo = await GetPortabilityProviderAsync(srequest, portabilityEntity.__Id);
                    if (requestTrans.StartedLocal == true)
                        await request.CommitTransactionAsync();

                    return ActionResponse<PortabilityProvider>.CreateSuccessResponse("Portability Provider saved Successfuly", portabilityInfo.Result);
                }
                // Reached when the provider row itself failed to save; no children have been
                // touched at this point.
                if (requestTrans.StartedLocal == true)
                    await request.RollbackTransactionAsync();
                return ActionResponse<PortabilityProvider>.CreateErrorResponse("417", "Portability Provider Save failed");
                
            }
        }

        /// <summary>
        /// Builds a table named after TableName, with all whitespace removed, from the import
        /// columns of the given provider. The table has a "pkid" large-number column first, then
        /// one column per import column, and the statement runs through the repository.
        /// </summary>
        public async Task<ActionResponse> CreateFlatTableAsync(ActionRequest request, string TableName, long PortabilityProviderId)
        {
            var srequest = SelectRequest.FromRequest(request);
            SelectResponse<List<ImportColumn>> importColumns = await GetImportColumnsAsync(srequest, PortabilityProviderId);
            TableName = new string(TableName.Where(c => !Char.IsWhiteSpace(c)).ToArray());

            Create create = new Create(TableName, "pkid", true);
            create.LargeNumberColumn("pkid", false, 0);

            // DateTime.MinValue is formatted as dd/MM/yyyy for the date column default. Where the
            // culture's date separator is a slash, this yields "01/01/0001".
            DateTime dat = Convert.ToDateTime(DateTime.MinValue.ToString());
            string date = dat.ToString("dd/MM/yyyy");

            // Maps each DataTypeId to a column kind: 1 is a string of length 256, 2 text, 3
            // number, 4 large number, 5 decimal, 6 date, 7 date-time, 8 byte and 9 boolean with
            // default false. Any other id adds no column.
            foreach (ImportColumn column in importColumns.Result)
            {
                long DataTypeId = column.DataTypeId;
                switch (DataTypeId)
                {

                    case 4: create.LargeNumberColumn(column.ColumnName, true, 0);
                        break;

                    case 3: create.NumberColumn(column.ColumnName, true, 0);
                        break;

                    case 1: create.StringColumn(column.ColumnName, true, 256);
                        break;

                    case 2: create.TextColumn(column.ColumnName, true);
                        break;

                    case 5: create.DecimalColumn(column.ColumnName, true, 0, 0, 0);
                        break;

                    // The date-time default is DateTime.MinValue in the current culture's default
                    // string form, unlike the fixed dd/MM/yyyy pattern used for date columns.
                    case 7: create.DateTimeColumn(column.ColumnName, true, DateTime.MinValue.ToString());
                        break;

                    case 6: create.DateColumn(column.ColumnName, true, date);
                        break;

                    case 8: create.ByteColumn(column.ColumnName, true);
                        break;

                    case 9: create.BooleanColumn(column.ColumnName, true, false);
                        break;
                }
            }

            // Returns the repository's response unchanged; SaveAsync checks its Status to decide
            // on rollback.
            return await _repository.ExecuteAsync(request, create);
        }

        /// <summary>
        /// Function to Save Import Column
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public async Task<ActionResponse<ImportColumn>> SaveImportColumnAsync(ActionRequest request, Requests.ImportColumn obj)
        {
            // A failed validation returns Code "1" with message and status only; unlike SaveAsync,
            // the validator's Errors are not copied into the response.
            var validateResult = obj.Validate(request);
            if (validateResult.Status == ResponseStatus.Failed)
            {
                return
                    new ActionResponse<ImportColumn>
                    {
                        Code = "1",
                        Message = validateResult.Message,
                        Status = ResponseStatus.Failed
                    };
            }

            // When SaveAsync calls this on the same request, its own StartedLocal check decides
            // whether it commits here or leaves the commit to the caller.
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {

                var srequest = SelectRequest.FromRequest(request);
                //Save import Column
                ImportColumnEntity importColumnEntity = new ImportColumnEntity();

                // An id of 0 inserts a new column; otherwise the stored row is loaded so that
                // fields not copied below keep their values.
                if (obj.ImportColumnId == 0)
                {
                    importColumnEntity.__IsNewEntity = true;
                }
                else
                {
                    importColumnEntity.__IsNewEntity = false;
                    importColumnEntity = _repository.Get<ImportColumnEntity>(srequest, obj.ImportColumnId);
                }

                // Only these eight fields are taken from the request; other stored fields of an
                // existing column stay as loaded.
                importColumnEntity.ColumnName = obj.ColumnName;
                importColumnEntity.UniqueId = obj.UniqueId;
                importColumnEntity.FormId = obj.FormId;
                importColumnEntity.FormPropertyId = obj.FormPropertyId;
                importColumnEntity.PortabilityProviderId = obj.PortabilityProviderId;
                importColumnEntity.CustomJson = obj.CustomJson;
                importColumnEntity.IsDefault = obj.IsDefault;
                importColumnEntity.DefaultValue = obj.DefaultValue;

                ActionResponse<ImportColumnEntity> _portabilityResult = await _repository.SaveAsync(request, importColumnEntity);
                if (_portabilityResult.Status == ResponseStatus.Success)
                {
                    importColumnEntity = _portabilityResult.Result;
                    // The column is re-read by its saved id so that the caller receives the stored
                    // form, not the request object.
                    SelectResponse<ImportColumn> importColumnInfo = await GetImportColumnAsync(srequest, importColumnEntity.__Id);
                    

                    if (requestTrans.StartedLocal == true)
                        await request.CommitTransactionAsync();

                    return ActionResponse<ImportColumn>.CreateSuccessResponse("Import Column saved Successfuly", importColumnInfo.Result);
                }
                if (requestTrans.StartedLocal == true)
                    await request.RollbackTransactionAsync();
                // On a failed save, the response carries only the generic message; the
                // repository's own errors are not passed on.
                return ActionResponse<ImportColumn>.CreateErrorResponse("417", "Import Column Save failed");
               
            }
        }

        /// <summary>
        /// Function to Save Connected Forms
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public async Task<ActionResponse<ConnectedForm>> SaveConnectedFormsAsync(ActionRequest request, Requests.ConnectedForm obj)
        {
            // Validation failure returns before any transaction is opened, with Code "1" and the
            // validator's message.
            var validateResult = obj.Validate(request);
            if (validateResult.Status == ResponseStatus.Failed)
            {
                return
                    new ActionResponse<ConnectedForm>
                    {
                        Code = "1",
                        Message = validateResult.Message,
                        Status = ResponseStatus.Failed
                    };
            }

            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {

                var srequest = SelectRequest.FromRequest(request);
                //Save Connected Form
                ConnectedFormEntity connectedFormEntity = new ConnectedFormEntity();

                // An id of 0 inserts; any other id loads the existing connected form before its
                // fields are overwritten.
                if (obj.ConnectedFormId == 0)
                {
                    connectedFormEntity.__IsNewEntity = true;
                }
                else
                {
                    connectedFormEntity.__IsNewEntity = false;
                    connectedFormEntity = await _repository.GetAsync<ConnectedFormEntity>(srequest, obj.ConnectedFormId);
                }

                // Only the form, its index and the owning provider are copied; SaveAsync sets
                // PortabilityProviderId before calling here.
                connectedFormEntity.FormId = obj.FormId;
                connectedFormEntity.Index = obj.Index;
                connectedFormEntity.PortabilityProviderId = obj.PortabilityProviderId;

                ActionResponse<ConnectedFormEntity> _portabilityResult = await _repository.SaveAsync(request, connectedFormEntity);
                if (_portabilityResult.Status == ResponseStatus.Success)
                {
                    connectedFormEntity = _portabilityResult.Result;
                    // The saved row is read back through GetConnectedFormAsync, which filters on
                    // ConnectedFormId.
                    SelectResponse<ConnectedForm> connectedFormInfo = await GetConnectedFormAsync(srequest, connectedFormEntity.__Id);
                    if (requestTrans.StartedLocal == true)
                        await request.CommitTransactionAsync();

                    return ActionResponse<ConnectedForm>.CreateSuccessResponse("ConnectedForm saved Successfuly", connectedFormInfo.Result);
                }
                if (requestTrans.StartedLocal == true)
                    await request.RollbackTransactionAsync();
                // SaveAsync treats this failed status as a reason to stop and roll back its whole
                // provider save.
                return ActionResponse<ConnectedForm>.CreateErrorResponse("417", "ConnectedForm Save failed");
                
            }
        }

        /// <summary>
        /// Function to Save Import
        /// </summary>
        /// <param name="request"></param>
        /// <param name="obj"></param>
        /// <returns></returns>
        public async Task<ActionResponse<Import>> SaveImportAsync(ActionRequest request, Requests.Import obj)
        {
            // Validation failure returns Code "1" and the message before any database work.
            var validateResult = obj.Validate(request);
            if (validateResult.Status == ResponseStatus.Failed)
            {
                return
                    new ActionResponse<Import>
                    {
                        Code = "1",
                        Message = validateResult.Message,
                        Status = ResponseStatus.Failed
                    };
            }

            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {

                var srequest = SelectRequest.FromRequest(request);
                //Save Import
                ImportEntity importEntity = new ImportEntity();

                // An id of 0 inserts a new import record; otherwise the stored record is loaded
                // and updated in place.
                if (obj.ImportId == 0)
                {
                    importEntity.__IsNewEntity = true;
                }
                else
                {
                    importEntity.__IsNewEntity = false;
                    importEntity = await _repository.GetAsync<ImportEntity>(srequest, obj.ImportId);
                }

                // Copies the provider link, both file paths, the imported and error counts, and
                // the status id as given, with no checks beyond the validator.
                importEntity.PortabilityProviderId = obj.PortabilityProviderId;
                importEntity.ActualPath = obj.ActualPath;
                importEntity.ImportedCount = obj.ImportedCount;
                importEntity.ErrorCount = obj.ErrorCount;
                importEntity.ImportStatusId = obj.ImportStatusId;
                importEntity.ImportFilePath = obj.ImportFilePath;

                ActionResponse<ImportEntity> _importResult = await _repository.SaveAsync(request, importEntity);
                if (_importResult.Status == ResponseStatus.Success)
                {
                    importEntity = _importResult.Result;
                    // The saved import is re-read by its new or existing ImportId, inside the
                    // transaction and before the commit.
                    SelectResponse<Import> connectedFormInfo = await GetImportAsync(srequest, importEntity.__Id);
                    if (requestTrans.StartedLocal == true)
                        await request.CommitTransactionAsync();

                    return ActionResponse<Import>.CreateSuccessResponse("Import saved Successfuly", connectedFormInfo.Result);
                }
                if (requestTrans.StartedLocal == true)
                    await request.RollbackTransactionAsync();
                // Rolls back only a transaction this call started, then returns a 417 error
                // without the repository's details.
                return ActionResponse<Import>.CreateErrorResponse("417", "Import Save failed");
               
            }
        }
        #endregion
    }
}
