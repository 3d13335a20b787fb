/*
 * Creates and saves installed app records. SaveInstalledAppAsync validates the request, loads the
 * existing row or starts a new one, stores an uploaded image, copies every field onto the entity,
 * saves it, and then reads the app back by id. SaveDynamicAppAsync builds a complete dynamic app
 * inside one request transaction. It creates an app key and saves the app row through
 * SaveInstalledAppAsync, then adds dependents and eight permissions. When defaults are enabled it
 * also adds a table, data list, listing report, list template, detail portlet and widget, settings
 * entries and a default form, followed by a numbering series, optional stages and a default
 * version. The new app's id from the first save is threaded through every later step. Each error
 * path rolls back, and the final commit runs, only when this call opened the transaction.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Apps.Entities;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.AppKeys.Infos;
using Ellano.Platform.AppKeys.Managers;
using Ellano.Platform.Files.Managers;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.Files.Requests;
using Ellano.Core.Helpers;
using Ellano.Platform.Apps.Resources;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Data.Enums;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Enums;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Resources;
using Ellano.Platform.Themes.Enums;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Themes.Requests;
using Ellano.Platform.Common.Managers;
using Ellano.Platform.Common.Requests;
using Ellano.Platform.Analytics.Helpers;
using Ellano.Platform.Series.Requests;
using Ellano.Platform.Series.Infos;
using Ellano.Dependency;
using Newtonsoft.Json;
using InstalledApp = Ellano.Platform.Apps.Infos.InstalledApp;
using AppDependent = Ellano.Platform.Apps.Requests.AppDependent;
using AppPermission = Ellano.Platform.Apps.Requests.AppPermission;
using AppConfiguration = Ellano.Platform.Apps.Requests.AppConfiguration;
using AppVersion = Ellano.Platform.Apps.Requests.AppVersion;
using AppVersionQuery = Ellano.Platform.Apps.Requests.AppVersionQuery;
using PermissionLevel = Ellano.Platform.Data.Enums.PermissionLevel;
using Control = Ellano.Platform.Forms.Infos.Control;
using Controls = Ellano.Platform.Forms.Resources.Controls;
using DocProperty = Ellano.Platform.Forms.Infos.DocProperty;
using FormRole = Ellano.Platform.Forms.Requests.FormRole;
using Report = Ellano.Platform.Analytics.Requests.Report;
using ReportGroup = Ellano.Platform.Analytics.Requests.ReportGroup;
using ReportColumn = Ellano.Platform.Analytics.Requests.ReportColumn;
using TemplateView = Ellano.Platform.Analytics.Requests.TemplateView;
using Portlet = Ellano.Platform.Themes.Requests.Portlet;
using Widget = Ellano.Platform.Themes.Requests.Widget;
using PortletWidget = Ellano.Platform.Themes.Requests.PortletWidget;
using DetailsWidgetProperty = Ellano.Platform.Themes.Requests.DetailsWidgetProperty;
using SettingType = Ellano.Platform.Apps.Enums.SettingType;
using DocTypeRelation = Ellano.Platform.Forms.Requests.DocTypeRelation;
using DataType = Ellano.Data.Enums.DataType;
using AggregateFunctions = Ellano.Platform.Analytics.Enums.AggregateFunction;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;

namespace Ellano.Platform.Apps.Managers
{
    partial class AppManager
    {
        /// <summary>
        /// Saves the installed app row from the request (a new row when InstalledAppId is 0) and
        /// returns the saved app. An image in FileData is stored and its path kept as ImageUrl.
        /// </summary>
        public async Task<ActionResponse<InstalledApp>> SaveInstalledAppAsync(ActionRequest request, Requests.InstalledApp obj)
        {
            // Validation comes before any other work, so an invalid request stores no file and
            // loads no row. The validator's message is passed on under error code "1", the same
            // code used when the save itself fails.
            ActionResponse validateResult = await obj.ValidateAsync(request);
            if (validateResult.Status == ResponseStatus.Error)
            {
                return ActionResponse<InstalledApp>.CreateErrorResponse("1", validateResult.Message);
            }

            // The same select request is used to load the existing row and to read the saved app
            // back at the end. Both reads therefore see data through the same request context.
            var srequest = SelectRequest.FromRequest(request);
            InstalledAppEntity entity;
            // An InstalledAppId of 0 is the only value that starts a new entity. Any other value
            // must match a stored row.
            if (obj.InstalledAppId == 0)
            {
                entity = new InstalledAppEntity { __IsNewEntity = true };
            }
            else
            {
                // An id that matches no row returns a 404 and nothing is written. A stale or wrong
                // id therefore can never turn into an insert.
                entity = await _repository.GetAsync<InstalledAppEntity>(srequest, obj.InstalledAppId);
                if (entity == null)
                    return ActionResponse<InstalledApp>.CreateErrorResponse("404", "App not found");
            }

            // The file is stored only when FileData carries either text or bytes. Otherwise
            // obj.ImageUrl keeps whatever the caller sent, and that value is copied onto the
            // entity below.
            if (obj.FileData != null && (!string.IsNullOrEmpty(obj.FileData.FileData) || obj.FileData.ByteData != null))
            {
                // The path returned by the file helper replaces any ImageUrl given in the request.
                // The file is stored under the tenant id taken from the request's identity.
                obj.ImageUrl = await _fileHelper.SaveFileAsync(obj.FileData, request.Identity.TenantId);
            }

            // Every field is copied from the request object unconditionally, so this is a full
            // overwrite and not a partial update. On an existing app, any field the caller left
            // unset replaces the stored value with the request type's default, for example null
            // for text or 0 for numbers.
            entity.AppTitle = obj.AppTitle;
            entity.Description = obj.Description;
            entity.AppColor = obj.AppColor;
            entity.AppIndex = obj.AppIndex;
            entity.DisplayIndex = obj.DisplayIndex;
            entity.RefId = obj.RefId;
            entity.IsDynamic = obj.IsDynamic;
            entity.ParentAppId = obj.ParentAppId;
            entity.AppGroupId = obj.AppGroupId;
            entity.ReportId = obj.ReportId;
            entity.DefaultWidgetTemplateText = obj.DefaultWidgetTemplateText;
            entity.DefaultWidgetParameters = obj.DefaultWidgetParameters;
            entity.AppKeyId = obj.AppKeyId;
            entity.UniqueId = obj.UniqueId;
            entity.IconName = obj.IconName;
            entity.ModuleId = obj.ModuleId;
            entity.AppProviderTypeId = obj.AppProviderTypeId;
            entity.ViewRoleSetting = obj.ViewRoleSetting;
            entity.IsDuplicate = obj.IsDuplicate;
            entity.DuplicateId = obj.DuplicateId;
            entity.AppVersion = obj.AppVersion;
            entity.AppPermissionId = obj.AppPermissionId;
            entity.EnableStage = obj.EnableStage;
            entity.DefaultDoctypeId = obj.DefaultDoctypeId;
            entity.ImageUrl = obj.ImageUrl;
            entity.DisplayText = obj.DisplayText;
            entity.ReverseText = obj.ReverseText;
            entity.RoleIds = obj.RoleIds;
            entity.IsSystemLock = obj.IsSystemLock;
            entity.LockAppliedOn = obj.LockAppliedOn;
            entity.IsSyncEnabled = obj.IsSyncEnabled;
            entity.EnableSeriesExport = obj.EnableSeriesExport;
            entity.EnablePermissionsExport = obj.EnablePermissionsExport;
            entity.AppTypeId = obj.AppTypeId;
            entity.VersionFilePath = obj.VersionFilePath;
            entity.IsUpdateAvailable = obj.IsUpdateAvailable;
            entity.ProviderType = obj.ProviderType;
            entity.SvgIconUrl = obj.SvgIconUrl;
            entity.IsPublic = obj.IsPublic;
            entity.EnableBackwardStage = obj.EnableBackwardStage;
            // RemoteId on the request is stored in the entity's lowercase remoteid property. It is
            // the last field copied before the save.
            entity.remoteid = obj.RemoteId;

            // Both an error status and a successful status with a null Result are turned into the
            // same error response with code "1". The repository's message is passed on in both
            // cases.
            ActionResponse<InstalledAppEntity> result = await _repository.SaveAsync<InstalledAppEntity>(request, entity);
            if (result.Status == ResponseStatus.Error || result.Result == null)
            {
                return ActionResponse<InstalledApp>.CreateErrorResponse("1", result.Message);
            }

            // An update of an existing app lets the subscribers (AppStartupProvider) rebuild its forms.
            if (obj.InstalledAppId != 0)
            {
                // The call is not awaited, and it receives the request object rather than the
                // saved entity. It runs only after the save has succeeded and before the app is
                // read back.
                Requests.InstalledApp.AppUpdate_Action(request, obj);
            }

            // The response carries the app as GetInstalledAppAsync returns it, not the entity that
            // was just saved. The status of this read is not checked, so whatever info.Result
            // holds is returned inside a success response.
            var info = await GetInstalledAppAsync(srequest, result.Result.__Id);
            return ActionResponse<InstalledApp>.CreateSuccessResponse("App Saved Successfully", info.Result);
        }

        /// <summary>
        /// Builds a dynamic app and its supporting records in a fixed order inside one transaction.
        /// The order is app key, app row, dependents, permissions, optional defaults, series,
        /// optional stages, then the default version. Each step that needs an id waits for the save
        /// that produces it. The returned app is the result of the first SaveInstalledAppAsync
        /// call, so later updates written with raw Update statements do not appear in it. These
        /// include AppPermissionId, DefaultDocTypeId, DefaultReportId and the widget fields.
        /// </summary>
        public async Task<ActionResponse<InstalledApp>> SaveDynamicAppAsync(ActionRequest request, Requests.InstalledApp obj)
        {
            // If BeginTransactionAsync throws, the exception reaches the caller directly, because
            // it happens before the try block. The using block disposes the transaction on every
            // return path, including the early returns that skip the rollback.
            using (RequestTransaction transaction = await request.BeginTransactionAsync())
            {
                try
                {
                    // obj.AppTitle is read right after this line. A null title throws inside the
                    // try and ends in the generic 417 response, before any key is created.
                    SelectRequest selectRequest = SelectRequest.FromRequest(request);
                    // Only spaces are removed, so any other characters in the title pass into
                    // every name and id that is derived from uniqueId. For example, "Sales Orders"
                    // becomes "SalesOrders".
                    string uniqueId = obj.AppTitle.Replace(" ", "");
                    // The Guid suffix makes the key name distinct on every call, so two apps with
                    // the same title never share a key name. The same applies to UniqueId below.
                    var appkeyname = uniqueId + "_AppKey_" + System.Guid.NewGuid().ToString();
                    // The key's AppKeyId is stored on the app, while its AppKeyId and UniqueId are
                    // used again later for the numbering series and the stages. A key with a null
                    // Result stops the method at once.
                    var appkeyInfo = await _appkeyManager.GetOrCreateAppKeyAsync(request, appkeyname);
                    // A missing key stops the call before anything else is written. No rollback is
                    // issued on this path.
                    if(appkeyInfo.Result == null)
                    {
                        return ActionResponse<InstalledApp>.CreateErrorResponse("404", " AppkeyInfo doesnot exists");
                    }
                    // The app starts at version "0.1", the same number the default version record
                    // is given near the end of this method.
                    obj.AppVersion = "0.1";
                    obj.AppKeyId = appkeyInfo.Result.AppKeyId;
                    // IsDynamic is forced to true whatever the caller sent, so every app saved
                    // through this method is marked dynamic.
                    obj.IsDynamic = true;
                    // An AppTypeId of 0 is treated as unset and replaced with External. Any other
                    // value is kept as given.
                    if(obj.AppTypeId == 0)
                    {
                        obj.AppTypeId = (int)AppType.External;
                    }
                    // UniqueId is set on obj before the save, so SaveInstalledAppAsync stores it.
                    // The same obj.UniqueId is used again for the default version lookup near the
                    // end.
                    obj.UniqueId = uniqueId + "_App_" + System.Guid.NewGuid().ToString();
                    // SaveInstalledAppAsync creates a new row only when obj.InstalledAppId is 0.
                    // If the caller passes another id, that existing app is overwritten and its
                    // update action fires, and all the records below are still created for it.
                    var apigenResponse = await SaveInstalledAppAsync(request,obj);
                    if(apigenResponse.Status == ResponseStatus.Error)
                    {
                        // The rollback runs only when this call began the transaction. When the
                        // transaction is nested, rolling back is left to the caller that started
                        // it. Every error return below follows the same rule.
                        if (transaction.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse<InstalledApp>.CreateErrorResponse("404", apigenResponse.Message + "while saving app");
                    }
                           
                    // obj.AppDependent is read directly, so it must be a list and not null. A null
                    // list throws, and the catch turns that into the generic 417 response.
                    if (obj.AppDependent.Count != 0)
                    {
                        // Each dependent is stored against the new app's id. The save results in
                        // this loop are not checked.
                        foreach (var dependent in obj.AppDependent)
                        {
                            AppDependent appDependent=new AppDependent()
                            {
                                InstalledAppId = apigenResponse.Result.InstalledAppId,
                                DependentId = dependent.DependentId,
                                DependentType = dependent.DependentType,
                            };
                            // Only the new app id, DependentId and DependentType are copied into
                            // the saved dependent. Any other values on the incoming dependent are
                            // dropped.
                            var dependenctResponse=await SaveAppDependentAsync(request,appDependent);
                        }
                    }

                    // Eight permissions are always built, one for each setting type used here.
                    // Each one is saved against the new app below.
                    List<AppPermission> appPermissionList = new List<AppPermission>();

                    // Each permission's Description is the setting type's name followed by
                    // uniqueId, for example "ViewSalesOrders". The Default entry is the only one
                    // that uses a fixed text instead.
                    appPermissionList.Add(new AppPermission{ Description = SettingType.Permissions + uniqueId, SettingName = SettingType.Permissions.ToString(), SystemName = string.Empty, ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read,PermissionLevel.FullControl }, PermissionLevelId =SettingType.Permissions});
                    // View, Action, Option and Configuration allow Read, Write, Create and Delete.
                    // Permissions, Series, Portability and Default allow Read and FullControl.
                    // Every entry has an empty SystemName.
                    appPermissionList.Add(new AppPermission { Description = SettingType.View + uniqueId, SettingName = SettingType.View.ToString(), SystemName = string.Empty, ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read, PermissionLevel.Write,PermissionLevel.Create,PermissionLevel.Delete }, PermissionLevelId = SettingType.View });
                    appPermissionList.Add(new AppPermission { Description = SettingType.Action + uniqueId, SettingName = SettingType.Action.ToString(), SystemName = string.Empty, ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read, PermissionLevel.Write, PermissionLevel.Create, PermissionLevel.Delete }, PermissionLevelId = SettingType.Action });
                    appPermissionList.Add(new AppPermission { Description = SettingType.Option + uniqueId, SettingName = SettingType.Option.ToString(), SystemName = string.Empty, ApplicableValues = new List<PermissionLevel> { PermissionLevel.Read, PermissionLevel.Write,  PermissionLevel.Create, PermissionLevel.Delete }, PermissionLevelId = SettingType.Option });
                    appPermissionList.Add(new AppPermission { Description = SettingType.Configuration + uniqueId, SettingName = SettingType.Configuration.ToString(), SystemName = string.Empty, ApplicableValues = new List<PermissionLevel> { PermissionLevel.Read,PermissionLevel.Write,  PermissionLevel.Create, PermissionLevel.Delete }, PermissionLevelId = SettingType.Configuration });
                    appPermissionList.Add(new AppPermission { Description = SettingType.Series + uniqueId, SettingName = SettingType.Series.ToString(), SystemName = string.Empty, ApplicableValues = new List<PermissionLevel> { PermissionLevel.Read,PermissionLevel.FullControl }, PermissionLevelId = SettingType.Series });
                    appPermissionList.Add(new AppPermission { Description = SettingType.Portability + uniqueId, SettingName = SettingType.Portability.ToString(), SystemName = string.Empty, ApplicableValues = new List<PermissionLevel> { PermissionLevel.Read, PermissionLevel.FullControl}, PermissionLevelId = SettingType.Portability });
                    // Of these eight entries, only View, Permissions, Action, Series and
                    // Portability are looked up again later: View for the app row, and the others
                    // for the settings entries. Option, Configuration and Default are saved but
                    // not looked up again in this method.
                    appPermissionList.Add(new AppPermission { Description = "To hide the app irrespective of view permission", SettingName = SettingType.Default.ToString(), SystemName = string.Empty, ApplicableValues = new List<PermissionLevel>() { PermissionLevel.Read, PermissionLevel.FullControl, }, PermissionLevelId = SettingType.Default });
                    // The list always holds eight entries at this point, so this guard always
                    // passes.
                    if (appPermissionList.Count > 0)
                    {
                        foreach ( var appPermission in appPermissionList) {

                            // InstalledAppId can only be set here because the app's id exists only
                            // after SaveInstalledAppAsync has run.
                            appPermission.InstalledAppId = apigenResponse.Result.InstalledAppId;

                            // Permissions are saved one at a time in list order. The first failure
                            // stops the loop, and the entries saved before it are undone only by
                            // the rollback, when this call owns the transaction.
                            var appPermissionResponse = await SaveAppPermissionAsync(request, appPermission);
                            if (appPermissionResponse.Status == ResponseStatus.Error)
                            {
                                if (transaction.StartedLocal)
                                    await request.RollbackTransactionAsync();
                                return ActionResponse<InstalledApp>.CreateErrorResponse("404", appPermissionResponse.Message + " while saving app permission");
                            }
                        }
                    }

                    // Permissions are read back through selectRequest rather than taken from the
                    // save responses. The lookup for each setting type further down relies on this
                    // list.
                    var selectResponse = await GetAppPermissionsAsync(selectRequest, apigenResponse.Result.InstalledAppId);

                    // A read that returns no rows at all rolls back before the View lookup is
                    // attempted. selectResponse.Result is dereferenced here, so the read must
                    // return a list.
                    if(selectResponse.Result.Count == 0)
                    {
                        if (transaction.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse<InstalledApp>.CreateErrorResponse("404", "App permission infos doesn't exists after saving permissions");
                    }
                        

                    Infos.AppPermission permission=null;
                    // If several View permissions come back, First picks the earliest one
                    // returned. If there are none, permission stays null and the check below rolls
                    // back the transaction.
                    if (selectResponse != null && selectResponse.Result.Count > 0 && selectResponse.Result.Any(a => a.PermissionLevelId == (int)SettingType.View))
                    {
                        permission = selectResponse.Result.Where(w => w.PermissionLevelId == (int)SettingType.View).First();
                    }
                       

                    if(permission== null)
                    {
                        if (transaction.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse<InstalledApp>.CreateErrorResponse("404", "View permission info doesn't exists");
                    }

                    // The app row can point at its View permission only after the permissions are
                    // saved and read back, because that permission's id does not exist earlier.
                    // The first View entry found is the one used.
                    var permissionUpdate = new Update("ellano_installedapps")
                .Value(InstalledApp.Property.AppPermissionId.ToString(), permission.AppPermissionId)
                .Where(Exp.Eq(InstalledApp.Property.InstalledAppId.ToString(), apigenResponse.Result.InstalledAppId));
                    // The update changes only the stored row. apigenResponse.Result, which this
                    // method finally returns, still holds the AppPermissionId it had before this
                    // update. The result of ExecuteAsync is not checked.
                    await _repository.ExecuteAsync(request, permissionUpdate);

                    // When defaults are disabled, this stays an empty response with a null Result.
                    // Stages created later then fall back to ReportId 0.
                    var reportResponse = new ActionResponse<Analytics.Infos.Report>();

                    // Everything inside this block (the table, data list, report, templates,
                    // detail widget, settings entries and default form) is created only when the
                    // caller asks for defaults.
                    if (obj.EnableDefaults)
                    {
                        // The table request is filled in step by step below, then passed to
                        // CreateTableAsync. It carries the columns, the key name, the app id, the
                        // identity flag and the provider.
                        Ellano.Platform.Forms.Requests.DataTable requestTable = new Ellano.Platform.Forms.Requests.DataTable();
                        List<DataTableColumn> columns = new List<DataTableColumn>();
                        // The relation list is never filled, so the table is always created with
                        // no doc type relations.
                        List<DocTypeRelation> relation = new List<DocTypeRelation>();

                        // The raw table name is the starting value. It changes only when a doc
                        // type for this table already exists.
                        string docTypeName = obj.TableName;
                        // If a doc type already exists for the table, its UniqueId is reused as
                        // the table's UniqueId. Otherwise the raw table name is used.
                        var docType = await _doctypeManager.GetDocTypeByTableAsync(selectRequest, obj.TableName);
                        if(docType.Result != null )
                        {
                            docTypeName = docType.Result.UniqueId;
                        }

                        requestTable.TableName = obj.TableName;
                        // DocTypeId 0 asks CreateTableAsync to create a new doc type for the
                        // table.
                        requestTable.DocTypeId = 0;
                        // PrimaryKeyName is used unchanged here and lowercased later for the
                        // report and the templates. A null name therefore throws at the later
                        // ToLower call and ends in the 417 response.
                        requestTable.PrimaryKeyColumn = obj.PrimaryKeyName;
                        requestTable.InstalledAppId = apigenResponse.Result.InstalledAppId;

                        DataTableColumn primaryKeyColumn = new DataTableColumn();
                        // One response variable is reused for every control lookup, and each call
                        // overwrites it. Each column must read ControlId straight after its own
                        // lookup.
                        SelectResponse<Control> controlResponse = new SelectResponse<Control>();

                        primaryKeyColumn.Name = obj.PrimaryKeyName;
                        primaryKeyColumn.DataType = DataType.Integer;
                        // Controls are looked up by the name of a Controls value. A missing
                        // control gives ControlId 0 instead of an error, so the table is still
                        // created.
                        controlResponse = await _formManager.GetControlAsync(selectRequest, Controls.HiddenField.ToString());
                        primaryKeyColumn.ControlId = controlResponse.Result != null ? controlResponse.Result.ControlId : 0;
                        // IndexNumber sets the column order. The fixed columns use 1 to 5 and the
                        // stage columns use 6 to 9, so any new column must take a free number.
                        primaryKeyColumn.IndexNumber = 1;
                        // The lengths differ by column: 15 for the key, 1000 for series and name,
                        // 2000 for description, 200 for code, and 20 for the stage ids.
                        primaryKeyColumn.Length = 15;
                        // PropertyWidth is given as text: "6" for a half-width field and "12" for
                        // a full-width one.
                        primaryKeyColumn.PropertyWidth = "6";
                        columns.Add(primaryKeyColumn);



                        DataTableColumn seriesDetail0Column = new DataTableColumn();

                        seriesDetail0Column.Name = "seriesid";
                        seriesDetail0Column.DataType = DataType.Integer;
                        // The seriesid column is an integer column bound to the Series control. It
                        // sits beside the key in the first row of the form.
                        controlResponse = await _formManager.GetControlAsync(selectRequest, Controls.Series.ToString());
                        seriesDetail0Column.ControlId = controlResponse.Result != null ? controlResponse.Result.ControlId : 0;
                        seriesDetail0Column.IndexNumber = 2;
                        seriesDetail0Column.Length = 1000;
                        seriesDetail0Column.PropertyWidth = "6";
                        columns.Add(seriesDetail0Column);



                        DataTableColumn nameColumn = new DataTableColumn();

                        // The name column is the one the listing report sorts on by default,
                        // through the "name" entry in the sort parameters. Renaming it here would
                        // require the same change in the sort parameters, the report columns and
                        // the templates.
                        nameColumn.Name = "name";
                        nameColumn.DataType = DataType.String;
                        controlResponse = await _formManager.GetControlAsync(selectRequest, Controls.TextBox.ToString());
                        nameColumn.ControlId = controlResponse.Result != null ? controlResponse.Result.ControlId : 0;
                        nameColumn.IndexNumber = 3;
                        nameColumn.Length = 1000;
                        nameColumn.PropertyWidth = "6";
                        columns.Add(nameColumn);

                        DataTableColumn descriptionColumn = new DataTableColumn();

                        descriptionColumn.Name = "description";
                        descriptionColumn.DataType = DataType.String;
                        // The description uses the TextEditor control, the longest length, and
                        // full width (12), so it takes a row of its own on the form.
                        controlResponse = await _formManager.GetControlAsync(selectRequest, Controls.TextEditor.ToString());
                        descriptionColumn.ControlId = controlResponse.Result != null ? controlResponse.Result.ControlId : 0;
                        descriptionColumn.IndexNumber = 4;
                        descriptionColumn.Length = 2000;
                        descriptionColumn.PropertyWidth = "12";
                        columns.Add(descriptionColumn);




                        DataTableColumn codeColumn = new DataTableColumn();

                        codeColumn.Name = "code";
                        codeColumn.DataType = DataType.String;
                        // The code column uses a hidden field on the form. It still appears in the
                        // listing report, the list template and the detail widget.
                        controlResponse = await _formManager.GetControlAsync(selectRequest, Controls.HiddenField.ToString());
                        codeColumn.ControlId = controlResponse.Result != null ? controlResponse.Result.ControlId : 0;
                        codeColumn.IndexNumber = 5;
                        codeColumn.Length = 200;
                        codeColumn.PropertyWidth = "12";
                        columns.Add(codeColumn);

                        // The four stage columns exist only for apps with stages. Only stageid
                        // stays on the form. The reason columns and the update date are marked
                        // IsExcludeFormProperty, so they are stored in the table but are not form
                        // fields.
                        if (obj.EnableStage){
                            DataTableColumn stageColumn = new DataTableColumn();
                            stageColumn.Name = "stageid";
                            stageColumn.DataType = DataType.Integer;
                            stageColumn.IndexNumber = 6;
                            stageColumn.Length = 20;
                            stageColumn.PropertyWidth = "6";
                            // Only stageid gets a control lookup. The three excluded stage columns
                            // are created without setting ControlId, so they keep the default
                            // value of DataTableColumn.
                            controlResponse = await _formManager.GetControlAsync(selectRequest, Controls.HiddenField.ToString());
                            stageColumn.ControlId = controlResponse.Result != null ? controlResponse.Result.ControlId : 0;
                            stageColumn.IsExcludeFormProperty = false;
                            columns.Add(stageColumn);

                            DataTableColumn stageReasonColumn = new DataTableColumn();
                            stageReasonColumn.Name = "stagereasonid";
                            stageReasonColumn.DataType = DataType.Integer;
                            stageReasonColumn.IndexNumber = 7;
                            stageReasonColumn.Length = 20;
                            stageReasonColumn.PropertyWidth = "6";
                            stageReasonColumn.IsExcludeFormProperty = true;
                            columns.Add(stageReasonColumn);

                            DataTableColumn stageUpdatedDateColumn = new DataTableColumn();
                            stageUpdatedDateColumn.Name = "stageupdateddate";
                            stageUpdatedDateColumn.DataType = DataType.DateTime;
                            stageUpdatedDateColumn.IndexNumber = 8;
                            stageUpdatedDateColumn.Length = 200;
                            stageUpdatedDateColumn.PropertyWidth = "6";
                            stageUpdatedDateColumn.IsExcludeFormProperty = true;
                            columns.Add(stageUpdatedDateColumn);

                            DataTableColumn reasonColumn = new DataTableColumn();
                            reasonColumn.Name = "reason";
                            reasonColumn.DataType = DataType.String;
                            reasonColumn.IndexNumber = 9;
                            reasonColumn.Length = 200;
                            reasonColumn.PropertyWidth = "6";
                            reasonColumn.IsExcludeFormProperty = true;
                            columns.Add(reasonColumn);
                        }

                        requestTable.Columns = columns;
                        requestTable.DoctypeRelation = relation;
                        // The primary key is an identity column, so rows get their ids from the
                        // database.
                        requestTable.IsIdentity = true;
                        // The table's UniqueId is the name chosen above: either the existing doc
                        // type's UniqueId or the raw table name.
                        requestTable.UniqueId = docTypeName;
                        // The default table is always created with the SQLite provider. DbType and
                        // DbTypeId must name the same provider.
                        requestTable.DbType = DataProvider.SqLite.ToString();
                        requestTable.DbTypeId = (int)DataProvider.SqLite;

                        // CreateTableAsync receives the action request rather than the select
                        // request, because it writes. Its error rolls back and returns before any
                        // data list or report is created.
                        var createTableResponse = await _doctypeManager.CreateTableAsync(request, requestTable);
                        if (createTableResponse.Status == ResponseStatus.Error)
                        {
                            if (transaction.StartedLocal)
                                await request.RollbackTransactionAsync();
                            return ActionResponse<InstalledApp>.CreateErrorResponse("404", createTableResponse.Message + "while saving doctype");
                        }

                        // The created table result goes through a JSON round trip and is read
                        // twice: once as table columns and once as doc properties. Any property
                        // that does not exist on the target type is dropped during
                        // deserialization.
                        var doctypeJson = JsonConvert.SerializeObject(createTableResponse.Result);
                        var docList = JsonConvert.DeserializeObject<List<DataTableColumn>>(doctypeJson);
                        dynamic ddata;
                        ddata = docList.Where(columns => columns.IsExcludeFormProperty).ToList();
                        var doctypePropertyReponse = JsonConvert.DeserializeObject<List<DocProperty>>(doctypeJson);
                        // Only string-typed properties are kept for the default form. The
                        // comparison is done on the enum names as text, so both sides must format
                        // the same way.
                        var docPropList= doctypePropertyReponse.Where(w => w.DataTypeName==DataType.String.ToString()).ToList();
 
                        // The data list selects every column of the new table. Its UniqueId is
                        // built from uniqueId, so it is repeatable for the same title, unlike the
                        // app and key names.
                        DataList datalistInfo = new DataList()
                        {
                            QueryString = new Select(obj.TableName).ToString(),
                            DataListName = obj.AppTitle,
                            DataListTypeId = Convert.ToInt32(DataListType.List),
                            UniqueId = "Ellano_" + uniqueId,
                            IsFlatTable = false,
                            StartingDate = DateTime.Now,
                            TenureTypeId = 0,
                            TenureValue = 0,
                            NextRunDate = DateTime.Now,
                            Scheduler = false,
                            QueryTypeId = 2,
                            IsAutoData=true
                        };
                        // A failed save and a successful save with no Result are handled
                        // separately, with different messages. Both roll back when this call owns
                        // the transaction.
                        var datalistResponse = await _datalistManager.SaveDataListAsync(request, datalistInfo,true);
                        if (datalistResponse.Status == ResponseStatus.Error)
                        {
                            if (transaction.StartedLocal)
                                await request.RollbackTransactionAsync();
                            return ActionResponse<InstalledApp>.CreateErrorResponse("404", datalistResponse.Message + "while saving datalist");
                        }
                        else if(datalistResponse.Result == null)
                        {
                            if (transaction.StartedLocal)
                                await request.RollbackTransactionAsync();
                            return ActionResponse<InstalledApp>.CreateErrorResponse("404", "Datalist info doesn't exists after saving");
                        }

                        var report = new Report();

                        var reportGroup = new ReportGroup();
                        // The group is looked up by this fixed name, and the report is filed under
                        // the id of the group that is found.
                        reportGroup.GroupName = "IsInternalGroup";
                        // The listing report is filed under the "IsInternalGroup" report group.
                        // That group must already exist, and this path returns without a rollback
                        // when it is missing.
                        var reportGroupResponse = await _reportManager.GetReportGroupAsync(selectRequest, reportGroup.GroupName);

                        if (reportGroupResponse.Result == null)
                        {
                            return ActionResponse<InstalledApp>.CreateErrorResponse("404", "IsInternal reportgroup doesn't exists ");
                        }

                        // The default sort is by name, ascending, and is stored as JSON, for
                        // example [{"Name":"name","Order":"ASC"}].
                        var sortParams = new List<Dictionary<string, string>>();
                        var sortByName = new Dictionary<string, string>();
                        sortByName["Name"] = "name";
                        sortByName["Order"] = SortOrder.ASC.ToString();
                        sortParams.Add(sortByName);

                        report.ReportName = obj.AppTitle;
                        // The report is a listing report at index 0 with provider 0 and no default
                        // filter.
                        report.ReportTypeId = (int)ReportType.Listing;
                        report.ReportIndex = 0;
                        report.ReportproviderId = 0;
                        report.EnableDefaultFilter = false;
                        report.EnableDefaultFilter = false;
                        report.ConfigFilterType = 0;
                        // The report is tied to the data list just saved, and its query is the
                        // same SELECT text that the data list holds. The report and the data list
                        // therefore read the same rows.
                        report.DataListId = datalistResponse.Result.DataListId;
                        report.ReportQuery = datalistInfo.QueryString;
                        report.InstalledAppId = apigenResponse.Result.InstalledAppId;
                        report.SortColumns = System.Text.Json.JsonSerializer.Serialize(sortParams);
                        // The report's UniqueId is built from uniqueId, so it is repeatable for
                        // the same app title, like the data list's UniqueId.
                        report.UniqueId = "Galmelio_Platform_Analytics_Reports_" + uniqueId;
                        report.IsInternalReport = true;
                        report.DisplayName = obj.AppTitle;

                        var reportsColumns = new List<ReportColumn>();
                        var primaryKeyColumnName = obj.PrimaryKeyName;
                         // The lowercased primary key name is what the row placeholders use, for
                         // example "OrderId" becomes "{{orderid}}".
                         primaryKeyColumnName = primaryKeyColumnName.ToLower();
                        
                        

                        // Only the primary key column is flagged IsPrimaryKey. Its
                        // ReportColumnName keeps the original case, while the alias is lowercased.
                        reportsColumns.Add(new ReportColumn()
                        {
                            ReportColumnName = obj.PrimaryKeyName, 
                            DisplayText = primaryKeyColumnName,
                            AliasName = primaryKeyColumnName,
                            IsPrimaryKey = true,
                            ColumnIndex = 1,
                            ReportId = 0,
                            Width = 0, 
                            WidthUnit = "15px", 
                            GroupBy = false, 
                            GroupIndex = 0, 
                            AggrFuncId = (int)AggregateFunctions.None,
                            Isvisible = true,
                            SortIndex = 1,
                            SortType = "Asc",
                            DataType=4,
                            DataListId = datalistResponse.Result != null ? datalistResponse.Result.DataListId : 0,
                            IsPivotColumn = false,
                            DlColumnName = obj.PrimaryKeyName
                        });
                        // Code, name and description each get a report column whose name, display
                        // text, alias and data list column are all the same lowercase text as the
                        // table column.
                        reportsColumns.Add(new ReportColumn()
                        {
                            ReportColumnName = "code",
                            DisplayText = "code",
                            AliasName = "code",
                            IsPrimaryKey = false,
                            ColumnIndex = 2,
                            ReportId = 0,
                            Width = 0,
                            WidthUnit = "15px",
                            GroupBy = false,
                            GroupIndex = 0,
                            AggrFuncId = (int)AggregateFunctions.None,
                            Isvisible = true,
                            SortIndex = 1,
                            SortType = "Asc",
                            DataType=1,
                            DataListId = datalistResponse.Result != null ? datalistResponse.Result.DataListId : 0,
                            IsPivotColumn = false,
                            DlColumnName = "code"
                        });

                       reportsColumns.Add(new ReportColumn()
                        {
                            ReportColumnName = "name",
                            DisplayText = "name",
                            AliasName = "name",
                            IsPrimaryKey = false,
                            ColumnIndex = 3,
                            ReportId = 0,
                            Width = 0,
                            WidthUnit = "15px",
                            GroupBy = false,
                            GroupIndex = 0,
                            AggrFuncId = (int)AggregateFunctions.None,
                            Isvisible = true,
                            SortIndex = 1,
                            SortType = "Asc",
                            DataType=1,
                            DataListId = datalistResponse.Result != null ? datalistResponse.Result.DataListId : 0,
                            IsPivotColumn = false,
                            DlColumnName = "name"
                       });
                        reportsColumns.Add(new ReportColumn()
                        {
                            ReportColumnName = "description",
                            DisplayText = "description",
                            AliasName = "description",
                            IsPrimaryKey = false,
                            ColumnIndex = 4,
                            ReportId = 0,
                            Width = 0,
                            WidthUnit = "15px",
                            GroupBy = false,
                            GroupIndex = 0,
                            AggrFuncId = (int)AggregateFunctions.None,
                            Isvisible = true,
                            SortIndex = 1,
                            SortType = "Asc",
                            DataType = 1,
                            DataListId = datalistResponse.Result != null ? datalistResponse.Result.DataListId : 0,
                            IsPivotColumn = false,
                            DlColumnName = "description"
                        });

                        // statusid and versionguid are not in the column list passed to
                        // CreateTableAsync in this method. The report and the list template still
                        // refer to them, so the created table must expose both.
                        reportsColumns.Add(new ReportColumn()
                        {
                            ReportColumnName = "statusid",
                            DisplayText = "statusid",
                            AliasName = "statusid",
                            IsPrimaryKey = false,
                            ColumnIndex = 5,
                            ReportId = 0,
                            Width = 0,
                            WidthUnit = "15px",
                            GroupBy = false,
                            GroupIndex = 0,
                            AggrFuncId = (int)AggregateFunctions.None,
                            Isvisible = true,
                            SortIndex = 1,
                            SortType = "Asc",
                            DataType=3,
                            DataListId = datalistResponse.Result != null ? datalistResponse.Result.DataListId : 0,
                            IsPivotColumn = false,
                            DlColumnName = "statusid"
                       });

                        reportsColumns.Add(new ReportColumn()
                        {
                            ReportColumnName = "versionguid",
                            DisplayText = "versionguid",
                            AliasName = "versionguid",
                            IsPrimaryKey = false,
                            ColumnIndex = 5,
                            ReportId = 0,
                            Width = 0,
                            WidthUnit = "15px",
                            GroupBy = false,
                            GroupIndex = 0,
                            AggrFuncId = (int)AggregateFunctions.None,
                            Isvisible = true,
                            SortIndex = 1,
                            SortType = "Asc",
                            DataType=1,
                            DataListId = datalistResponse.Result != null ? datalistResponse.Result.DataListId : 0,
                            IsPivotColumn = false,
                            DlColumnName = "versionguid"
                        });

                        // The stageid report column is added only when the table also received the
                        // stage columns, so the two conditions must stay the same.
                        if (obj.EnableStage) {
                            reportsColumns.Add(new ReportColumn()
                            {
                                ReportColumnName = "stageid",
                                DisplayText = "stageid",
                                AliasName = "stageid",
                                IsPrimaryKey = false,
                                ColumnIndex = 5,
                                ReportId = 0,
                                Width = 0,
                                WidthUnit = "15px",
                                GroupBy = false,
                                GroupIndex = 0,
                                AggrFuncId = (int)AggregateFunctions.None,
                                Isvisible = true,
                                SortIndex = 1,
                                SortType = "Asc",
                                DataType=4,
                                DataListId = datalistResponse.Result != null ? datalistResponse.Result.DataListId : 0,
                                IsPivotColumn = false,
                                DlColumnName = "stageid"
                            });
                        }

                        
                        report.ReportColumns = reportsColumns;
                        // The group id comes from the lookup above, which has already been checked
                        // for null. A missing group has returned earlier.
                        report.ReportGroupId = reportGroupResponse.Result.ReportGroupId;
                        // The doubled braces are literal text in a concatenated string, so the
                        // result reads loadDetail({{orderid}},{{appinstalledappid}},null). The
                        // placeholders are filled in per row when the report is displayed.
                        report.OnClick = "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{" + primaryKeyColumnName + "}},{{appinstalledappid}},null);";

                        // The report is saved before the templates, the widget and the stages
                        // because each of them needs its ReportId.
                        reportResponse = await _reportManager.SaveReportAsync(request, report, false);
                        // The template stays empty unless the saved report has a non-zero id. In
                        // that case an empty string is written as the app's default widget
                        // template.
                        string detailWidgetViewTemplate = "";
                        if (reportResponse.Result != null)
                        {
                            if(reportResponse.Result.ReportId != 0)
                            {
                                // Only the third and fourth entries of the returned column list
                                // are used, filling Column1 and Column2. A list with fewer than
                                // four entries throws, and the catch turns that into the 417
                                // response.
                                var reportColumnsResponse = await _reportManager.GetReportColumnsAsync(selectRequest, reportResponse.Result.ReportId);
                                for (int i = 0; i < reportColumnsResponse.Result.Count; i++)
                                    detailWidgetViewTemplate = "<div class='app_defaultwidget'><div class='text-white text-capitalize display-6 mb-5 font-weight-400' id='Column1'>{{"+ reportColumnsResponse.Result[2].ReportColumnName + "}}</div><div class='row pl-3'><div class='text-white font-weight-500' id='Column2'>{{"+ reportColumnsResponse.Result[3].ReportColumnName + "}}</div></div></div>";
                            }
                            

                            // The report id is kept on obj as well as being written to the app row
                            // at the end of this block.
                            obj.ReportId = reportResponse.Result.ReportId;
                        }else
                        {
                            if (transaction.StartedLocal)
                                await request.RollbackTransactionAsync();
                            return ActionResponse<InstalledApp>.CreateErrorResponse("404", "Report info doesn't exists after saving default list report");
                        }


                        // The list template's hidden id and element id use the same lowercased key
                        // placeholder as the report's OnClick.
                        string date_header_list_view = obj.PrimaryKeyName;
                        // For example, "OrderId" becomes "orderid". That gives the placeholders
                        // {{orderid}} for the hidden id value and for the list item id
                        // "list-group-item-{{orderid}}".
                        string date_header_list_view_id = date_header_list_view.ToLower();
                        

                        string header_view_list = "";
                        string list_view = "";
                        // The footer is never filled, so the template is saved with an empty
                        // footer.
                        string date_footer_top_toolbar = "";

                        // The two layouts differ only in column widths and in the Stage column.
                        // Both sets of widths add up to the twelve-column grid, so a new column
                        // needs the widths rebalanced.
                        if (obj.EnableStage)
                        {
                            header_view_list = "<div id='layout_list_header' class='font-14 d-none d-md-block'><strong><div class='row'><div class='col-sm-2'>Code</div><div class='col-sm-2'>Name</div><div class='col-sm-2'>Status</div><div class='col-sm-3'>Description</div><div class='col-sm-3'>Stage</div></div></strong></div>";
                            // Both list rows read {{code}}, {{name}}, {{description}} and
                            // {{versionguid}}, and the staged layout also reads {{stagename}}. The
                            // status cell is a fixed icon and is not bound to any column.
                            list_view = "<li class='list-group-item data-list-item' id='list-group-item-{{"+date_header_list_view_id+ "}}'><input type = 'hidden' id ='hf_list_Id' value={{"+date_header_list_view_id+ "}}><input type = 'hidden' id = 'hf_VersionGuid' value={{versionguid}}><a href = 'javascript:;' onclick ={{onclick}} class='text-light-60'><div class='row'><div class='col-sm-2'><span>{{code}}</span></div><div class='col-sm-2'><span><strong>{{name}}</strong></span></div><div class='col-sm-2'><span><i class='fa fa-circle text-success'></i></span></div><div class='col-sm-3'><span>{{description}}</span></div><div class='col-sm-3'><span>{{stagename}}</span></div></div></a></li>";
                        }
                        else {
                            header_view_list = "<div id='layout_list_header' class='font-14 d-none d-md-block'><strong><div class='row'><div class='col-sm-3'>Code</div><div class='col-sm-3'>Name</div><div class='col-sm-2'>Status</div><div class='col-sm-3'>Description</div></div></strong></div>";
                            list_view = "<li class='list-group-item data-list-item' id='list-group-item-{{"+date_header_list_view_id+ "}}'><input type = 'hidden' id ='hf_list_Id' value={{"+date_header_list_view_id+ "}}><input type = 'hidden' id = 'hf_VersionGuid' value={{versionguid}}><a href = 'javascript:;' onclick = {{onclick}}  class='text-light-60'><div class='row'><div class='col-sm-3'><span>{{code}}</span></div><div class='col-sm-3'><span><strong>{{name}}</strong></span></div><div class='col-sm-2'><span><i class='fa fa-circle text-success'></i></span></div><div class='col-sm-3'><span>{{description}}</span></div></div></a></li>";
                        }

                        // An app title of null becomes an empty template name. The template's save
                        // result is not checked.
                        TemplateView templateView = new TemplateView()
                        {
                            TemplateName = obj.AppTitle ?? "",
                            ReportId = reportResponse.Result != null ? reportResponse.Result.ReportId : 0,
                            HeaderText = header_view_list,
                            TemplateText = list_view,
                            FooterText = date_footer_top_toolbar,
                        };
                        var viewTemplateResponse = await _viewerManager.SaveTemplateViewAsync(request, templateView);

                        //Start Detail_widget
                        var portletObj = new Portlet();
                        portletObj.PortletName = "Detail";
                        portletObj.PortletIndex = 1;
                        portletObj.PortletGroupId = 0;
                        portletObj.IsTrackable = false;
                        portletObj.InstalledAppId = apigenResponse.Result.InstalledAppId;
                        portletObj.IsMandatory = false;
                        // Apps without stages show the detail portlet in every stage. Apps with
                        // stages restrict it per stage.
                        portletObj.ViewAllStages = !apigenResponse.Result.EnableStage;
                        // The portlet is named "Detail" at index 1 with no group. It is tied to
                        // the new app, and its ViewAllStages value matches the widget's.
                        portletObj.PortletId = 0;
                        // The portlet manager is resolved from the container at this point rather
                        // than being held as a field.
                        var portletmanager = DependencyConfig.Resolve<IPortletManager>();
                        var portletResponse = await portletmanager.SavePortletAsync(request, portletObj);
                        if(portletResponse.Status == ResponseStatus.Error)
                        {
                            if (transaction.StartedLocal)
                                await request.RollbackTransactionAsync();
                            return ActionResponse<InstalledApp>.CreateErrorResponse("404", portletResponse.Message + "while saving portlet");
                        }

                        List<DetailsWidgetProperty> lDetailsWidgetProperty = new List<DetailsWidgetProperty>();

                        // The three detail properties show Code, Name and Description in
                        // PropertyIndex order 0 to 2. Their ids are 0 because none of them is
                        // saved yet when the widget is built.
                        lDetailsWidgetProperty.Add(new DetailsWidgetProperty()
                        {
                            Value = "{{code}}",
                            Label = "Code",
                            HyperLink = "",
                            PropertyIndex = 0,
                            DetailWidgetId = 0,
                            DetailsWidgetPropertyId = 0

                        });
                        lDetailsWidgetProperty.Add(new DetailsWidgetProperty()
                        {
                            Value = "{{name}}",
                            Label = "Name",
                            HyperLink = "",
                            PropertyIndex = 1,
                            DetailWidgetId = 0,
                            DetailsWidgetPropertyId = 0

                        });
                        lDetailsWidgetProperty.Add(new DetailsWidgetProperty()
                        {
                            Value = "{{description}}",
                            Label = "Description",
                            HyperLink = "",
                            PropertyIndex = 2,
                            DetailWidgetId = 0,
                            DetailsWidgetPropertyId = 0,
                        });

                        var doubleColumnLayout = Themes.Enums.WidgetLayout.TwoColumn;
                        // The widget layout and design are looked up by fixed keys. A missing
                        // result turns into id 0 instead of stopping the save.
                        var layoutResponse = await _layoutManager.GetWidgetLayoutByTypeIdAsync(selectRequest, (long)doubleColumnLayout);
                        string detailWidget = Themes.Resources.WidgetKeys.Details_DoubleColumn;
                        var widgetDesignReponse = await _layoutManager.GetWidgetDesignAsync(selectRequest, detailWidget);

                        var widgetObj = new Widget();
                        // The name is the title followed by "Detail" with no separator. For
                        // example, "Sales Orders" gives "Sales OrdersDetail".
                        widgetObj.WidgetName = obj.AppTitle + "Detail";
                        widgetObj.DataListId = datalistResponse.Result != null ? datalistResponse.Result.DataListId : 0;
                        // The widget parameter maps the primary key to the record id, for example
                        // "orderid:=:recordid". The same text is stored as the app's default
                        // widget parameters below.
                        widgetObj.Parameters = obj.PrimaryKeyName + ":=:recordid";
                        // The widget points at the same data list and report as the listing. Its
                        // layout and design ids come from the lookups above.
                        widgetObj.ReportId = reportResponse.Result != null ? reportResponse.Result.ReportId : 0;
                        widgetObj.WidgetLayoutId = layoutResponse.Result != null ? layoutResponse.Result.WidgetLayoutId : 0;
                        widgetObj.WidgetTypeId = (int)WidgetType.Details;
                        widgetObj.WidgetFormatId = (int)WidgetPresentationLayout.Normal;
                        widgetObj.WidgetDesignId = widgetDesignReponse.Result != null ? widgetDesignReponse.Result.WidgetDesignId : 0;
                        // The Guid keeps the widget's UniqueId distinct for every app that has the
                        // same title.
                        widgetObj.UniqueId = obj.AppTitle + "Detail_" + Guid.NewGuid().ToString();
                        // A width of 12 spans the full grid row, and X = 0 with Y = 0 places the
                        // widget at the top left.
                        widgetObj.Width = 12;
                        widgetObj.X = 0;
                        widgetObj.Y = 0;
                        widgetObj.WidgetUrl = "";
                        widgetObj.DetailWidgetData = lDetailsWidgetProperty;
                        widgetObj.CssProperty = "[{\"Name\": \"Details Double column \", \"FontSize\": \"14px\", \"FontStyle\": \"\", \"KpiHeight\": \"120px\", \"BorderType\": \"\", \"BorderWidth\": \"\", \"BorderColor\": \"\", \"BorderRadius\": \"\", \"BackgroundColor\": \"\", \"ListStyleType\": \"\", \"DetailsBorderType\": \"none\",\"DetailsBorderWidth\": \"1px\", \"DetailsBorderColor\": \"#ffff0\", \"DetailsBorderRadius\": \"1px\", \"count\": 0, \"classname\": \"Default\"}]";
                        widgetObj.ViewAllStages = !apigenResponse.Result.EnableStage;
                        // AppProviderIds holds the app id as text, for example "42".
                        widgetObj.AppProviderIds = apigenResponse.Result.InstalledAppId.ToString();
                        var widgetResponse = await _layoutManager.SaveWidgetAsync(request,widgetObj);
                        if(widgetResponse.Status == ResponseStatus.Error)
                        {
                            if (transaction.StartedLocal)
                                await request.RollbackTransactionAsync();
                            return ActionResponse<InstalledApp>.CreateErrorResponse("404", widgetResponse.Message + "while saving widget");
                        }
                            
                        // The link between the portlet and the widget needs both saved ids, so it
                        // can only be created after both saves have succeeded.
                        var portletwidget = new PortletWidget();
                        portletwidget.PortletId = portletResponse.Result.PortletId;
                        // Both ids come from responses that have already been checked for errors.
                        // A failure of either save has returned before this point.
                        portletwidget.WidgetId = widgetResponse.Result.WidgetId;
                        portletwidget.ViewAll = true;
                        var portletWidgetsResponse = await _layoutManager.SavePortletWidgetAsync(request,portletwidget);
                        if(portletWidgetsResponse.Status == ResponseStatus.Error)
                        {
                            if (transaction.StartedLocal)
                                await request.RollbackTransactionAsync();
                            return ActionResponse<InstalledApp>.CreateErrorResponse("404", portletWidgetsResponse.Message + "while saving portletwidget");
                        }
                       
                        //End detail_widget

                        List<AppConfiguration> lAppConfigs = new List<AppConfiguration>();
                     

                        // Each settings entry takes its role setting and permission id from the
                        // permissions read back earlier. FirstOrDefault yields null or 0 when no
                        // matching setting type is found.
                        lAppConfigs.Add(new AppConfiguration()
                        {
                            SettingName = "Permissions",
                            RoleSetting = selectResponse.Result == null ? string.Empty : selectResponse.Result.Where(a => a.PermissionLevelId == (int)SettingType.Series).Select(a => a.SystemName).FirstOrDefault(),
                            SettingUrl = "platform/permission/components/permissions.js",
                            Permission = PermissionLevel.FullControl,
                            SettingUrlType = SettingUrlType.JavascriptFunction,
                            AppConfigType = Themes.Enums.AppConfigType.Lead,
                            JsFunction = "Ellano.Platform.Permissions.Components.Permission.Instance()",
                            Ungrouped = false,
                            AppPermissionId = selectResponse.Result == null ? 0 : selectResponse.Result.Where(a => a.PermissionLevelId == (int)SettingType.Series).Select(a => a.AppPermissionId).FirstOrDefault(),
                            FormSize = Size.None
                        });

                        // Notifications has no URL, a SettingUrlType of None, and no JsFunction.
                        // It takes the same Series permission as the Permissions and Series
                        // entries.
                        lAppConfigs.Add(new AppConfiguration()
                        {
                            SettingName = "Notifications",
                            RoleSetting = selectResponse.Result == null ? string.Empty : selectResponse.Result.Where(a => a.PermissionLevelId == (int)SettingType.Series).Select(a => a.SystemName).FirstOrDefault(),
                            SettingUrl = "",
                            Permission = PermissionLevel.FullControl,
                            SettingUrlType = SettingUrlType.None,
                            AppConfigType = Themes.Enums.AppConfigType.Lead,
                            Ungrouped = false,
                            AppPermissionId = selectResponse.Result == null ? 0 : selectResponse.Result.Where(a => a.PermissionLevelId == (int)SettingType.Series).Select(a =>a.AppPermissionId).FirstOrDefault(),
                            FormSize = Size.None
                        });


                        lAppConfigs.Add(new AppConfiguration()
                        {
                            SettingName = "Series",
                            RoleSetting = selectResponse.Result == null ? string.Empty : selectResponse.Result.Where(a => a.PermissionLevelId == (int)SettingType.Series).Select(a => a.SystemName).FirstOrDefault(),
                            SettingUrl = "platform/series/components/series.js",
                            Permission = PermissionLevel.FullControl,
                            SettingUrlType = SettingUrlType.JavascriptFunction,
                            AppConfigType = Themes.Enums.AppConfigType.Lead,
                            JsFunction = "Ellano.Platform.Series.Components.Series.Instance()",
                            Ungrouped=false,
                            AppPermissionId = selectResponse.Result == null ? 0 : selectResponse.Result.Where(a=>a.PermissionLevelId==(int)SettingType.Series).Select(a=>a.AppPermissionId).FirstOrDefault(),
                            FormSize = Size.None
                        });

                        // SettingType.Portability concatenated with the text gives the name
                        // "Portability Portability " with a trailing space. Unlike the three
                        // entries above, it opens at EightyPercent size.
                        lAppConfigs.Add(new AppConfiguration()
                        {
                            SettingName = SettingType.Portability + " Portability ",
                            RoleSetting = selectResponse.Result == null ? string.Empty : selectResponse.Result.Where(a => a.PermissionLevelId == (int)SettingType.Portability).Select(a => a.SystemName).FirstOrDefault(),
                            SettingUrl = "platform/portability/components/portability.js",
                            Permission = PermissionLevel.FullControl,
                            SettingUrlType = SettingUrlType.JavascriptFunction,
                            AppConfigType = Themes.Enums.AppConfigType.Lead,
                            JsFunction = "Ellano.Platform.Portability.Components.ImportAndExport.Instance()",
                            Ungrouped = false,
                            AppPermissionId = selectResponse.Result == null ? 0 : selectResponse.Result.Where(a => a.PermissionLevelId == (int)SettingType.Portability).Select(a => a.AppPermissionId).FirstOrDefault(),
                            FormSize =Size.EightyPercent
                        });

                        // The entries that use the Vue route are the ones that later receive the
                        // default form.
                        lAppConfigs.Add(new AppConfiguration()
                        {
                            SettingName = SettingType.Permissions + " " + uniqueId,
                            RoleSetting = selectResponse.Result==null ? string.Empty : selectResponse.Result.Where(a=>a.PermissionLevelId== (int)SettingType.Permissions).Select(a=>a.SystemName).FirstOrDefault(),
                            Permission = PermissionLevel.FullControl,
                            IsDefault = true,
                            AppConfigType = Themes.Enums.AppConfigType.Lead,
                            Icon = "fa fa-plus",
                            Ungrouped = true,
                            SettingUrlType = SettingUrlType.VueRoute,
                            FormSize = Size.EightyPercent,
                            AppPermissionId = selectResponse.Result == null ? 0 : selectResponse.Result.Where(a => a.PermissionLevelId == (int)SettingType.Permissions).Select(a => a.AppPermissionId).FirstOrDefault(),
                        });

                        // The name is "Edit" followed by uniqueId, for example "Edit SalesOrders".
                        // It is a DynamicAction entry that takes the Action permission and opens
                        // at EightyPercent size.
                        lAppConfigs.Add(new AppConfiguration()
                        {
                            SettingName = "Edit " + uniqueId,
                            RoleSetting = selectResponse.Result == null ? string.Empty : selectResponse.Result.Where(a => a.PermissionLevelId == (int)SettingType.Action).Select(a => a.SystemName).FirstOrDefault(),
                            Permission = PermissionLevel.FullControl,
                            IsDefault = true,
                            AppConfigType = Themes.Enums.AppConfigType.DynamicAction,
                            Icon = "fa fa-pencil",
                            SettingUrlType = SettingUrlType.VueRoute,
                            Ungrouped = true,
                            FormSize = Size.EightyPercent,
                            AppPermissionId = selectResponse.Result == null ? 0 : selectResponse.Result.Where(a => a.PermissionLevelId == (int)SettingType.Action).Select(a => a.AppPermissionId).FirstOrDefault(),
                        });
                        long defaultFormId = 0;
                        // The list above always has entries, so the default form is always saved
                        // inside the defaults path.
                        if (lAppConfigs.Count > 0)
                        {
                            var formType = FormType.Dynamic;
                            // The first non-zero DocTypeId among the string properties is passed
                            // on as the default form id. If no string property carries one, the
                            // value stays 0.
                            defaultFormId = docPropList.Where(w => w.DocTypeId != 0).Select(s => s.DocTypeId).FirstOrDefault();

                            // Only the id, the name and the control are carried into each form
                            // property. Any other field of the doc property is left at its
                            // default.
                            var docproperty = new List<Forms.Requests.DocProperty>();
                            docproperty = docPropList.Select(s => new Forms.Requests.DocProperty
                            {
                                DocPropertyId = s.DocPropertyId,
                                DocPropertyName = s.DocPropertyName,
                                ControlId = s.ControlId
                            }).ToList();


                            // The default form is built from the string-typed properties with the
                            // Dynamic form type.
                            var formObj = await _formManager.SaveDefaultFormAsync(request, apigenResponse.Result, 0, defaultFormId, docproperty, formType);
                            // An error status and a missing Result are checked separately. Either
                            // one rolls back before any settings entry is saved.
                            if (formObj.Status == ResponseStatus.Error)
                            {
                                if (transaction.StartedLocal)
                                    await request.RollbackTransactionAsync();
                                return ActionResponse<InstalledApp>.CreateErrorResponse("404", formObj.Message + "while saving default form");
                            }

                            if (formObj.Result == null)
                            {
                                if (transaction.StartedLocal)
                                    await request.RollbackTransactionAsync();
                                return ActionResponse<InstalledApp>.CreateErrorResponse("404", "Form info doesn't exists after saving default form");
                            }
                                

                            // The six entries are saved in list order. A failure stops the loop,
                            // and the entries saved before it are undone only by the local
                            // rollback.
                            foreach (var config in lAppConfigs)
                            {
                                config.InstalledAppId = apigenResponse.Result.InstalledAppId;
                                // Each entry carries both the new app's id and its VersionGuid as
                                // returned by the first save.
                                config.InstalledAppGuid = apigenResponse.Result.VersionGuid;
                                // FormRoles is initialised here so the Add below never runs on a
                                // null list.
                                if(config.FormRoles == null)
                                {
                                    config.FormRoles = new List<FormRole>();
                                }
                                // Only entries routed through Vue get the default form and a form
                                // role. The role's RoleId and AppConfigurationId are 0 because the
                                // configuration has not been saved yet.
                                if (config.SettingUrlType == SettingUrlType.VueRoute)
                                {
                                    // Only the two Vue route entries, the Permissions entry named
                                    // after uniqueId and the Edit entry, get this FormId and a
                                    // form role.
                                    config.FormId = formObj.Result!=null? formObj.Result.FormId:0;
                                    FormRole formRole = new FormRole()
                                    {
                                        FormId = formObj.Result != null ? formObj.Result.FormId : 0,
                                        RoleId = 0,
                                        AppConfigurationId = 0
                                    };
                                    config.FormRoles.Add(formRole);
                                }
                                var saveAppConfiguration = await SaveAppConfigurationAsync(request, config);

                                if (saveAppConfiguration.Status == ResponseStatus.Error)
                                {
                                    if (transaction.StartedLocal)
                                        await request.RollbackTransactionAsync();
                                    return ActionResponse<InstalledApp>.CreateErrorResponse("404", saveAppConfiguration.Message + "while saving configuration");
                                }
                            }

                        }

                        // The doc type is read again after the table has been created, so its id
                        // can be written onto the app row.
                        var doctypeResponse = await _doctypeManager.GetDocTypeByTableAsync(selectRequest, obj.TableName);

                        if (reportResponse.Result == null)
                        {
                            if (transaction.StartedLocal)
                                await request.RollbackTransactionAsync();
                            return ActionResponse<InstalledApp>.CreateErrorResponse("404", "Default List Report info doesn't exists ");
                        }

                        // The defaults are written back to the app row in a single update: doc
                        // type, report, widget template and widget parameters. A missing doc type
                        // stores 0.
                        var updateInstalledApp = new Update("ellano_installedapps")
                            .Value(InstalledApp.Property.DefaultDocTypeId.ToString(),doctypeResponse.Result!=null?doctypeResponse.Result.DocTypeId:0)
                            .Value(InstalledApp.Property.DefaultReportId.ToString(), reportResponse.Result.ReportId).Value("defaultwidgettemplatetext",detailWidgetViewTemplate)
                            .Value("defaultwidgetparameters", obj.PrimaryKeyName + ":=:recordid")
                            .Where(Exp.Eq(InstalledApp.Property.InstalledAppId.ToString(), apigenResponse.Result.InstalledAppId));
                        // The result of ExecuteAsync is not checked, so the build continues to the
                        // series even if no row is changed.
                        await _repository.ExecuteAsync(request, updateInstalledApp);
                    }


                    // The numbering series is created for every app, whether or not defaults are
                    // enabled, and is tied to both the app key and the app.
                    var seriesInfo = new CreateSeries()
                    {
                        SeriesName = obj.AppTitle,
                        SeriesFormat = uniqueId.Length <= 3 ? (uniqueId + "{{SN}}") : (uniqueId.Substring(0, 3) + "{{SN}}"),
                        Description = "This series identify " + obj.AppTitle,
                        StartingNumber = 1,
                        NumberPrefix = "0",
                        NumberSize = 2,
                        AppKeyId = appkeyInfo.Result.AppKeyId,
                        InstalledAppId = apigenResponse.Result.InstalledAppId
                    };

                    // SeriesId is read before the series is saved, so it still holds the request's
                    // default value here. The format is attached to seriesInfo below and is
                    // created together with the series.
                    var seriesFormat = new CreateSeriesFormat()
                    {
                        SeriesId = seriesInfo.SeriesId,
                        SeriesFormat = seriesInfo.SeriesFormat,
                        StartingNumber = seriesInfo.StartingNumber,
                        NumberPrefix = seriesInfo.NumberPrefix,
                        NumberSize = seriesInfo.NumberSize,
                        FromDate = DateTime.UtcNow,
                        ToDate = DateTime.UtcNow.AddYears(1).AddDays(-1),
                    };

                    // SeriesFormat uses at most the first three characters of uniqueId, followed
                    // by {{SN}}. For example, "SalesOrders" gives "Sal{{SN}}" and "HR" gives
                    // "HR{{SN}}". The format's dates run from now (UTC) to the day before the same
                    // date one year later.
                    seriesInfo.CreateSeriesFormat = seriesFormat;

                    // The series is created whether or not defaults were enabled. A failure here
                    // rolls back the app and everything created with it, when this call owns the
                    // transaction.
                    var seriesResponse = await _seriesManager.CreateSeriesAsync(request, seriesInfo);
                    if (seriesResponse.Status == ResponseStatus.Error)
                    {
                        if (transaction.StartedLocal)
                            await request.RollbackTransactionAsync();
                        return ActionResponse<InstalledApp>.CreateErrorResponse("404", seriesResponse.Message + "while saving series");
                    }
                           

                    // Five stages are created in a fixed order, with indexes 1 to 5 matching
                    // RefStatusId 1 to 5. Only PreSelection is the default stage.
                    if (obj.EnableStage)
                    {
                        var stages = new List<CreateStage>();

                        // Each stage has a three-letter ShortCode and a colour name, and all five
                        // use the app key's UniqueId and the new app's id.
                        stages.Add(new CreateStage()
                        {
                            StageName = "PreSelection",
                            RefStatusId = 1,
                            AppkeyUniqueId = appkeyInfo.Result.UniqueId,
                            InstalledAppId = apigenResponse.Result.InstalledAppId,
                            ColorCode = "blue",
                            Description = "",
                            StageIndex = 1,
                            ShortCode = "PRE",
                            IsDefault = true
                        });

                        stages.Add(new CreateStage()
                        {
                            StageName = "Draft",
                            RefStatusId = 2,
                            AppkeyUniqueId = appkeyInfo.Result.UniqueId,
                            InstalledAppId = apigenResponse.Result.InstalledAppId,
                            ColorCode = "violet",
                            Description = "",
                            StageIndex = 2,
                            ShortCode = "DFT",
                            IsDefault = false
                        });

                        stages.Add(new CreateStage()
                        {
                            StageName = "Active",
                            RefStatusId = 3,
                            AppkeyUniqueId = appkeyInfo.Result.UniqueId,
                            InstalledAppId = apigenResponse.Result.InstalledAppId,
                            ColorCode = "green",
                            Description = "",
                            StageIndex = 3,
                            ShortCode = "ACT",
                            IsDefault = false
                        });

                        stages.Add(new CreateStage()
                        {
                            StageName = "Approval",
                            RefStatusId = 4,
                            AppkeyUniqueId = appkeyInfo.Result.UniqueId,
                            InstalledAppId = apigenResponse.Result.InstalledAppId,
                            ColorCode = "orange",
                            Description = "",
                            StageIndex = 4,
                            ShortCode = "APL",
                            IsDefault = false
                        });

                        stages.Add(new CreateStage()
                        {
                            StageName = "Completed",
                            RefStatusId = 5,
                            AppkeyUniqueId = appkeyInfo.Result.UniqueId,
                            InstalledAppId = apigenResponse.Result.InstalledAppId,
                            ColorCode = "pumpkin",
                            Description = "",
                            StageIndex = 5,
                            ShortCode = "CMP",
                            IsDefault = false
                        });

                        foreach (var stage in stages)
                        {
                            
                            // Stages point at the default listing report when one was made, and at
                            // 0 otherwise. FormId is always 0.
                            stage.ReportId = reportResponse.Result != null ? reportResponse.Result.ReportId : 0;
                            stage.FormId = 0;
                            // Stages are created in list order, PreSelection first. The first
                            // failure rolls back and stops the remaining stages.
                            var stageResponse=  await _stageManager.CreateStageAsync(request, stage);
                            if(stageResponse.Status == ResponseStatus.Error)
                            {
                                if (transaction.StartedLocal)
                                    await request.RollbackTransactionAsync();
                                return ActionResponse<InstalledApp>.CreateErrorResponse("404", stageResponse.Message + "while saving stage");
                            }
                        }

                    }

                    // The default version is created only when no app is found under this UniqueId
                    // through selectRequest.
                    var appInfo = await GetUniqueIdAsync(selectRequest,obj.UniqueId);

                    if(appInfo.Result == null)
                    {
                        // The version number "0.1" matches the AppVersion given to the app earlier
                        // in this method. The version starts with an empty query list and uses the
                        // app's saved id and UniqueId.
                        var versionPackageRequest = new AppVersion()
                        {
                            VersionNo = "0.1",
                            IsUpgrade = false,
                            ProviderType = DependentType.Dynamic.ToString(),
                            Description = "Default Version",

                            IsNew = false,
                            AppId = apigenResponse.Result.InstalledAppId,
                            AppUniqueId = apigenResponse.Result.UniqueId,
                            Queries = new List<AppVersionQuery>(),

                            MarketPlace = apigenResponse.Result.AppTitle
                        };

                        // The version is saved as a dynamic provider, and its marketplace name is
                        // set to the app title.
                        var versionResponse = await SaveDefaultVersionWithFileAsync(request, versionPackageRequest, DependentType.Dynamic);
                        // This failure returns code "417" rather than the "404" used by the other
                        // steps, with the version's message appended.
                        if (versionResponse.Status == ResponseStatus.Error)
                        {
                            if (transaction.StartedLocal)
                                await request.RollbackTransactionAsync();
                            return ActionResponse<InstalledApp>.CreateErrorResponse("417", "Error while creating the default version : " + versionResponse.Message);
                        }

                    }

                    // The commit also runs only for a transaction this call started. A caller that
                    // owns the transaction is responsible for committing it.
                    if (transaction.StartedLocal)
                       await request.CommitTransactionAsync();


                    // apigenResponse.Result is the app as first saved and read back.
                    // AppPermissionId, the defaults written by the raw updates, and the ReportId
                    // set on obj later are not reflected in it.
                    return ActionResponse<InstalledApp>.CreateSuccessResponse("App saved Successfuly", apigenResponse.Result);
                    
                }
                catch (Exception ex)
                {
                    // Any exception is written to the console and the local transaction is rolled
                    // back. The caller receives a generic 417 error instead of the exception.
                    Console.WriteLine(ex);
                    if (transaction.StartedLocal)
                        await request.RollbackTransactionAsync();
                    // Error code "417" is shared with the default version failure, so a caller
                    // cannot tell the two apart by code alone.
                    return ActionResponse<InstalledApp>.CreateErrorResponse("417", "App Saving failed");
                }
            }
        }
    }
}
