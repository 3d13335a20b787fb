/*
 * Provides the portability manager's read and save operations for providers, their connected forms
 * and import columns, plus a download of an import's file. Each read method takes the filter
 * already on the caller's request, adds one equality condition, stores it back and passes the
 * request to GetSingle or GetList. Save_old validates a provider and saves it inside a request
 * transaction. It then makes the stored connected forms and import columns match the incoming
 * lists, deleting rows that are no longer listed and saving each listed one through
 * SaveConnectedForms_old and SaveImportColumn_old. For execution type 4 it also drops and rebuilds
 * a flat table whose columns come from the provider's import columns.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ellano.Core.Helpers;
using Ellano.Core.Model.Runtime;
using Ellano.Data;
using Ellano.Data.Entity;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Dependency;
using Ellano.Helpers;
using Ellano.Helpers.FileHelper.Infos;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Entities.Enums;
using Ellano.Platform.Entities.Requests;
using Ellano.Platform.Managers;
using Ellano.Platform.Portability.Entities;
using Ellano.Platform.Portability.Infos;

namespace Ellano.Platform.Portability.Managers
{
    partial class PortabilityManager : BaseManager_Ext, IPortabilityManager
    {
        #region portability Action Services
        public SelectResponse<Helpers.FileHelper.Infos.File> DownloadExcelData_old(SelectRequest srequest, long importId)
        {
            // The file helper is resolved from the dependency container on each call rather than
            // held as a field.
            var fileHelper = DependencyConfig.Resolve<IFileHelper>();
            // The import row supplies two paths: ImportFilePath is the file that is actually read,
            // and ActualPath only supplies the display name.
            var response = GetImport(srequest, importId);
            // The status of the import lookup is not checked before Result is used.
            var file = fileHelper.GetFileInfo(response.Result.ImportFilePath);
            // The directory and the extension are both removed, so an ActualPath of
            // "uploads/report.xlsx" gives the name "report".
            file.FileName = Path.GetFileNameWithoutExtension(Path.GetFileName(response.Result.ActualPath));

            // The four fields are copied into a fresh File, so the caller gets only the name, type
            // and data, not anything else GetFileInfo filled in.
            Helpers.FileHelper.Infos.File f = new Helpers.FileHelper.Infos.File
            {
                FileName = file.FileName,
                FileType = file.FileType,
                FileData = file.FileData,
                ByteData = file.ByteData
            };
            SelectResponse<Helpers.FileHelper.Infos.File> edata = new SelectResponse<Ellano.Helpers.FileHelper.Infos.File>();
            edata.Result = f;
            return edata;
        }
        public SelectResponse<PortabilityProvider> GetPortabilityProvider_old(SelectRequest request, long Id)
        {
            // The caller's existing filter is kept and narrowed with AND, so any conditions
            // already on the request still apply.
            var filter = request.Filter();
            filter &= Exp.Eq(PortabilityProvider.Property.PortabilityProviderId.ToString(), Id);
            request.Filter(filter);

            return this.GetSingle<PortabilityProvider>(request);
        }
        public SelectResponse<List<PortabilityProvider>> GetPortabilityProviders_old(SelectRequest request, long Installedappid)
        {
            SelectResponse<List<PortabilityProvider>> response = new SelectResponse<List<PortabilityProvider>>();
            List<PortabilityProvider> pplist = new();
            var filter = request.Filter();
            // The filter is on the AppId property; the value passed in as Installedappid is
            // compared against AppId.
            filter &= Exp.Eq(PortabilityProvider.Property.AppId.ToString(), Installedappid);
            request.Filter(filter);

            var prplist = this.GetList<PortabilityProvider>(request);

            // Admins get every provider that matches the filter, with no per-provider permission
            // check.
            if (!request.Identity.IsAdmin)
            {
                foreach (var pr in prplist.Result)
                {
                    // The permission check reads the permission id from the request, so the
                    // request is reused with each provider's RoleSetting in turn. After the loop
                    // it still holds the last provider's value.
                    request.AppPermissionId = pr.RoleSetting;
                    var permission = this.CheckPermission(request);
                    // Any level other than OutOfPermission keeps the provider, so read-only access
                    // is enough to see it.
                    if (permission != PermissionLevel.OutOfPermission)
                    {
                        pplist.Add(pr);
                    }
                }
                response.Result = pplist;
            }
            else
            {
                // Only Result is carried into the new response; the status and other fields of the
                // list response are not copied.
                response.Result = prplist.Result;
            }
            return response;
        }
        public SelectResponse<PortabilityProvider> GetPortabilityProvider_old(SelectRequest request, string UniqueId)
        {
            var filter = request.Filter();
            // The match is an exact equality on UniqueId, and GetSingle returns one row.
            filter &= Exp.Eq(PortabilityProvider.Property.UniqueId.ToString(), UniqueId);
            request.Filter(filter);


            return this.GetSingle<PortabilityProvider>(request);
        }
        public SelectResponse<PortabilityProvider> GetPortabilityProviderByName_old(SelectRequest request, string PortabilityName)
        {
            var filter = request.Filter();
            // The match is an exact equality on the provider name, so it depends on how names are
            // compared by the data layer.
            filter &= Exp.Eq(PortabilityProvider.Property.PortabilityProviderName.ToString(), PortabilityName);
            request.Filter(filter);


            return this.GetSingle<PortabilityProvider>(request);
        }
        public SelectResponse<List<PortabilityProvider>> GetPortabilityProviders_old(SelectRequest request)
        {
            return this.GetList<PortabilityProvider>(request);
        }
        public SelectResponse<ImportColumn> GetImportColumn_old(SelectRequest request, long Id)
        {
            var filter = request.Filter();
            filter &= Exp.Eq(ImportColumn.Property.ImportColumnId.ToString(), Id);
            request.Filter(filter);

            return this.GetSingle<ImportColumn>(request);
        }

        public SelectResponse<List<ImportColumn>> GetImportColumns_old(SelectRequest request, long Id)
        {
            var filter = request.Filter();
            // Here Id is a provider id, not a column id: the method returns every import column of
            // that provider.
            filter &= Exp.Eq(ImportColumn.Property.PortabilityProviderId.ToString(), Id);
            request.Filter(filter);

            return this.GetList<ImportColumn>(request);
        }
        public SelectResponse<List<ImportColumn>> GetImportColumns_old(SelectRequest request, long PortabilityId, long FormId)
        {
            var filter = request.Filter();
            filter &= Exp.Eq(ImportColumn.Property.PortabilityProviderId.ToString(), PortabilityId);
            // Both conditions are combined with AND, so only the columns of that provider that
            // belong to the given form are returned.
            filter &= Exp.Eq(ImportColumn.Property.FormId.ToString(), FormId);
            request.Filter(filter);

            return this.GetList<ImportColumn>(request);
        }
        public SelectResponse<List<ImportColumn>> GetImportColumns_old(SelectRequest request)
        {

            return this.GetList<ImportColumn>(request);
        }
        public SelectResponse<ConnectedForm> GetConnectedForm_old(SelectRequest request, long Id)
        {
            var filter = request.Filter();
            filter &= Exp.Eq(ConnectedForm.Property.ConnectedFormId.ToString(), Id);
            request.Filter(filter);

            return this.GetSingle<ConnectedForm>(request);
        }
        public SelectResponse<Import> GetImport_old(SelectRequest request, long Id)
        {
            var filter = request.Filter();
            filter &= Exp.Eq(Import.Property.ImportId.ToString(), Id);
            request.Filter(filter);

            return this.GetSingle<Import>(request);
        }
        public SelectResponse<List<ConnectedForm>> GetConnectedForms_old(SelectRequest request, long Id)
        {
            var filter = request.Filter();
            // As with the import columns, Id is the owning provider's id, so this returns all
            // connected forms of the provider.
            filter &= Exp.Eq(ConnectedForm.Property.PortabilityProviderId.ToString(), Id);
            request.Filter(filter);

            return this.GetList<ConnectedForm>(request);
        }

        public SelectResponse<List<ConnectedForm>> GetConnectedForms_old(SelectRequest request)
        {
            return this.GetList<ConnectedForm>(request);
        }

        public ActionResponse<PortabilityProvider> Save_old(ActionRequest request, Requests.PortabilityProvider obj)
        {
            // Validation runs before any transaction is opened, so an invalid request touches
            // nothing in the database.
            var val = obj.Validate(request);
            if (val.Status == ResponseStatus.Error)
            {
                // Code "1" marks a validation failure and carries the validator's Errors, unlike
                // the "417" codes used for save failures below.
                return new ActionResponse<PortabilityProvider>
                {
                    Code = "1",
                    Message = val.Message,
                    Status = ResponseStatus.Error,
                    Errors = val.Errors
                };
            }
            else
            {
                // Only the call that opened the transaction commits or rolls back, as shown by the
                // StartedLocal checks. When this runs inside an outer transaction, the outer
                // caller decides.
                using (RequestTransaction trans = request.BeginTransaction())
                {
                    var selectRequest = SelectRequest.FromRequest(request);
                    PortabilityProviderEntity Portability = new PortabilityProviderEntity();
                    // A provider id of 0 means insert. Any other id loads the stored entity and
                    // overwrites its fields.
                    if (obj.PortabilityProviderId == 0)
                    {
                        Portability.__IsNewEntity = true;
                    }
                    else
                    {
                        Portability.__IsNewEntity = false;
                        Portability = _repository.Get<PortabilityProviderEntity>(selectRequest, obj.PortabilityProviderId);
                    }
                    Portability.UniqueId = obj.UniqueId;
                    Portability.PortabilityProviderName = obj.PortabilityProviderName;
                    Portability.Description = obj.Description;
                    Portability.AppId = obj.AppId;
                    Portability.RoleSetting = obj.RoleSetting;
                    Portability.InstalledAppId = obj.InstalledAppId;
                    Portability.ExecutionTypeId = obj.ExecutionTypeId;
                    Portability.FlatTableName = obj.FlatTableName;
                    // An empty RemoteId leaves the stored remote id unchanged instead of clearing
                    // it.
                    if (!string.IsNullOrEmpty(obj.RemoteId)) Portability.remoteid = obj.RemoteId;
                    var response = _repository.Save(request, Portability);
                    if (response.Status == ResponseStatus.Success)
                    {
                        Portability = response.Result;
                        // The child rows are keyed on the id the save returned, so a new
                        // provider's forms and columns get its newly assigned id.
                        if (Portability.__Id != 0)
                        {
                            var response1 = GetConnectedForms(selectRequest, Portability.__Id);
                            foreach (var item in response1.Result)
                            {
                                // FirstOrDefault yields 0 when the stored id is not in the
                                // incoming list. Incoming items with id 0 are new rows, so they
                                // never match. For example, stored forms 5 and 7 with incoming 7
                                // and one new form delete 5, update 7 and insert the new one.
                                long incomingId = (from x in obj.ConnectedForms where x.ConnectedFormId == item.ConnectedFormId select x.ConnectedFormId).FirstOrDefault();
                                if (incomingId == 0)
                                {
                                    // The result of the delete is not checked, so a failed delete
                                    // does not stop the save.
                                    _repository.Delete<ConnectedFormEntity>(request, item.ConnectedFormId);
                                }
                            }
                            foreach (Requests.ConnectedForm item in obj.ConnectedForms)
                            {
                                // Each incoming form is tied to this provider before saving,
                                // whatever PortabilityProviderId it arrived with.
                                item.PortabilityProviderId = Portability.__Id;
                                var val1 = this.SaveConnectedForms_old(request, item);
                                if (val1.Status == ResponseStatus.Error)
                                {
                                    // One failing form rolls back everything done so far,
                                    // including the provider row and the deletions, when this call
                                    // owns the transaction.
                                    if (trans.StartedLocal) request.RollbackTransaction();
                                    return ActionResponse<PortabilityProvider>.CreateErrorResponse("417", "ConnectedForm - " + item.Index + " Save failed");
                                }

                            }
                            // The same sync is repeated for import columns: stored columns missing
                            // from the incoming list are deleted, then each incoming column is
                            // saved.
                            var response2 = GetImportColumns_old(selectRequest, Portability.__Id);
                            foreach (var item in response2.Result)
                            {
                                long incomingId = (from x in obj.ImportColumns where x.ImportColumnId == item.ImportColumnId select x.ImportColumnId).FirstOrDefault();
                                if (incomingId == 0)
                                {
                                    _repository.Delete<ImportColumnEntity>(request, item.ImportColumnId);
                                }
                            }
                            foreach (Requests.ImportColumn item in obj.ImportColumns)
                            {
                                item.PortabilityProviderId = Portability.__Id;
                                var val2 = this.SaveImportColumn_old(request, item);
                                if (val2.Status == ResponseStatus.Error)
                                {
                                    if (trans.StartedLocal) request.RollbackTransaction();
                                    // The error names the failing column, while form failures are
                                    // reported by their Index.
                                    return ActionResponse<PortabilityProvider>.CreateErrorResponse("417", item.ColumnName + " - Column Save failed");
                                }

                            }
                            // Execution type 4 is the case that keeps a flat table, which is
                            // rebuilt from the columns just saved.
                            if (obj.ExecutionTypeId == 4)
                            {
                                if (!Portability.__IsNewEntity)
                                {
                                    // The name used for the drop is the incoming FlatTableName
                                    // with all whitespace removed. This is the same cleanup
                                    // CreateFlatTable_old applies, so the drop targets the table
                                    // that is about to be created.
                                    string flatTableName = new string((obj.FlatTableName ?? string.Empty).Where(c => !char.IsWhiteSpace(c)).ToArray());
                                    // The name is concatenated into SQL, so it is used only if it
                                    // is non-empty and made of letters, digits and underscores. A
                                    // name like "my-table" skips the drop.
                                    if (flatTableName.Length > 0 && flatTableName.All(c => char.IsLetterOrDigit(c) || c == '_'))
                                    {
                                        string sql = "drop table if exists " + flatTableName;

                                        int ret = this.ExecuteJson(selectRequest, sql);
                                    }
                                }
                                // The table is created from the import columns stored in the
                                // database, which are now the incoming list.
                                ActionResponse ccreate = CreateFlatTable_old(request, obj.FlatTableName, Portability.__Id);

                                if (ccreate.Status == ResponseStatus.Error)
                                {
                                    if (trans.StartedLocal) request.RollbackTransaction();
                                    // The creation error message is passed through unchanged to
                                    // the caller.
                                    return ActionResponse<PortabilityProvider>.CreateErrorResponse("417", ccreate.Message);
                                }
                            }

                        }
                        // The provider is read back through the filtered getter, so the response
                        // shows the stored state, not the request object.
                        var response3 = GetPortabilityProvider_old(selectRequest, Portability.__Id);
                        if (trans.StartedLocal) request.CommitTransaction();
                        return ActionResponse<PortabilityProvider>.CreateSuccessResponse("Portability Provider saved Successfuly", response3.Result);
                    }
                    else
                    {
                        // A failed provider save rolls back before any child rows are touched.
                        if (trans.StartedLocal) request.RollbackTransaction();
                        return ActionResponse<PortabilityProvider>.CreateErrorResponse("417", "Portability Provider Save failed");
                    }
                }
            }
        }
        public ActionResponse CreateFlatTable_old(ActionRequest request, string TableName, long PortabilityProviderId)
        {
            var selectRequest = SelectRequest.FromRequest(request);
            // Columns are read with a request made from the same action request, so they include
            // rows saved earlier in the same transaction.
            var response = GetImportColumns_old(selectRequest, PortabilityProviderId).Result;
            //remove white space in table name
            TableName = new string(TableName.Where(c => !char.IsWhiteSpace(c)).ToArray());
            var create = new Create(TableName);
            // A pkid column with default 0 always comes first. It is the only column that passes
            // false for the flag the data columns pass as true.
            create.LargeNumberColumn("pkid", false, (object)0);

            // This round trip through text uses the current culture and gives midnight on 1
            // January of year 1, so StdTime is "01/01/0001".
            var tempDate = Convert.ToDateTime(DateTime.MinValue.ToString());
            var StdTime = tempDate.ToString("dd/MM/yyyy");

            foreach (var item in response)
            {
                long DataType = item.DataTypeId;
                // DataTypeId is compared against the DataTypes values. An id with no case here
                // creates no column, so that import column has no place in the flat table.
                switch (DataType)
                {
                    case (long)DataTypes.Int16:
                        create.NumberColumn(item.ColumnName, true, (object)0);
                        break;
                    case (long)DataTypes.Int32:
                        create.LargeNumberColumn(item.ColumnName, true, (object)0);
                        break;
                    case (long)DataTypes.String:
                        // Strings get a fixed length of 256.
                        create.StringColumn(item.ColumnName, true, 256, (object)null);
                        break;
                    case (long)DataTypes.Text:
                        create.TextColumn(item.ColumnName, true, 0, (object)null);
                        break;
                    case (long)DataTypes.Decimal:
                        // The precision and scale are both passed as 0, leaving their meaning to
                        // the Create builder.
                        create.DecimalColumn(item.ColumnName, true, 0, 0, (object)0);
                        break;
                    case (long)DataTypes.Date:
                        // Date columns default to the "01/01/0001" text built above.
                        create.DateColumn(item.ColumnName, true, StdTime);
                        break;
                    case (long)DataTypes.Time:
                        // Time columns use the full culture-formatted DateTime.MinValue text as
                        // their default, for example "1/1/0001 12:00:00 AM" under en-US, so the
                        // default depends on the server culture.
                        create.DateTimeColumn(item.ColumnName, true, System.DateTime.MinValue.ToString());
                        break;
                    case (long)DataTypes.Image:
                        create.ByteColumn(item.ColumnName, true, null);
                        break;
                    case (long)DataTypes.Bool:
                        create.BooleanColumn(item.ColumnName, true, (object)false);
                        break;
                }
            }

            // The builder's statement runs through the repository with the action request, so it
            // takes part in the caller's transaction. Its status is what Save_old checks.
            return _repository.Execute(request: request, query: create);
        }
        #region SaveFunctions
        public ActionResponse<ImportColumn> SaveImportColumn_old(ActionRequest request, Requests.ImportColumn obj)
        {
            // Unlike Save_old, the validation error response here does not copy the validator's
            // Errors.
            var val = obj.Validate(request);
            if (val.Status == ResponseStatus.Error)
            {
                return new ActionResponse<ImportColumn>
                {
                    Code = "1",
                    Message = val.Message,
                    Status = ResponseStatus.Error
                };
            }
            else
            {
                using (RequestTransaction trans = request.BeginTransaction())
                {
                    var selectRequest = SelectRequest.FromRequest(request);
                    ImportColumnEntity importColumn = new ImportColumnEntity();
                    // An id of 0 inserts a new column. Otherwise the stored row is loaded and
                    // every listed field is overwritten from the request.
                    if (obj.ImportColumnId == 0)
                    {
                        importColumn.__IsNewEntity = true;
                    }
                    else
                    {
                        importColumn.__IsNewEntity = false;
                        importColumn = _repository.Get<ImportColumnEntity>(selectRequest, obj.ImportColumnId);
                    }
                    importColumn.ColumnName = obj.ColumnName;
                    importColumn.UniqueId = obj.UniqueId;
                    importColumn.FormId = obj.FormId;
                    importColumn.FormPropertyId = obj.FormPropertyId;
                    // Save_old sets PortabilityProviderId on the incoming item before calling, so
                    // a column saved through it always belongs to that provider.
                    importColumn.PortabilityProviderId = obj.PortabilityProviderId;
                    importColumn.CustomJson = obj.CustomJson;
                    importColumn.IsDefault = obj.IsDefault;
                    importColumn.DefaultValue = obj.DefaultValue;

                    var response = _repository.Save(request, importColumn);
                    if (response.Status == ResponseStatus.Success)
                    {
                        importColumn = response.Result;
                        // The saved column is read back by id, so the response reflects the stored
                        // row.
                        var response1 = GetImportColumn_old(selectRequest, importColumn.__Id);
                        // When called from Save_old, StartedLocal is false, so the commit is left
                        // to Save_old.
                        if (trans.StartedLocal) request.CommitTransaction();
                        return ActionResponse<ImportColumn>.CreateSuccessResponse("Import Column saved Successfuly", response1.Result);
                    }
                    else
                    {
                        // Within Save_old this rollback is skipped. Save_old sees the error status
                        // and rolls back the whole provider save itself.
                        if (trans.StartedLocal) request.RollbackTransaction();
                        return ActionResponse<ImportColumn>.CreateErrorResponse("417", "Import Column Save failed");
                    }

                }
            }
        }
        public ActionResponse<ConnectedForm> SaveConnectedForms_old(ActionRequest request, Requests.ConnectedForm obj)
        {
            var val = obj.Validate(request);
            if (val.Status == ResponseStatus.Error)
            {
                return new ActionResponse<ConnectedForm>
                {
                    Code = "1",
                    Message = val.Message,
                    Status = ResponseStatus.Error
                };
            }
            else
            {
                using (RequestTransaction trans = request.BeginTransaction())
                {
                    var selectRequest = SelectRequest.FromRequest(request);
                    ConnectedFormEntity connectedform = new ConnectedFormEntity();
                    // The same insert-or-update rule applies: id 0 inserts, and any other id loads
                    // and overwrites the stored form.
                    if (obj.ConnectedFormId == 0)
                    {
                        connectedform.__IsNewEntity = true;
                    }
                    else
                    {
                        connectedform.__IsNewEntity = false;
                        connectedform = _repository.Get<ConnectedFormEntity>(selectRequest, obj.ConnectedFormId);
                    }
                    connectedform.FormId = obj.FormId;
                    // Index is stored as given, and Save_old uses it to name a failing form in its
                    // error message.
                    connectedform.Index = obj.Index;
                    connectedform.PortabilityProviderId = obj.PortabilityProviderId;

                    var response = _repository.Save(request, connectedform);
                    if (response.Status == ResponseStatus.Success)
                    {
                        connectedform = response.Result;
                        // The saved form is read back through GetConnectedForm before the
                        // transaction is committed.
                        var response1 = GetConnectedForm(selectRequest, connectedform.__Id);
                        if (trans.StartedLocal) request.CommitTransaction();
                        return ActionResponse<ConnectedForm>.CreateSuccessResponse("ConnectedForm saved Successfuly", response1.Result);
                    }
                    else
                    {
                        if (trans.StartedLocal) request.RollbackTransaction();
                        return ActionResponse<ConnectedForm>.CreateErrorResponse("417", "ConnectedForm Save failed");
                    }

                }
            }
        }
        #endregion
        #endregion

    }
}
