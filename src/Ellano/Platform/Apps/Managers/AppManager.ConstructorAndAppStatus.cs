/*
 * Manages installed apps: the constructor resolves each collaborator manager and helper from
 * DependencyConfig, and the methods either build filter expressions on a SelectRequest for the
 * base class's GetSingleAsync/GetListAsync or write rows through _repository. Every write method
 * except RefreshAppProvidersAsync follows one pattern: BeginTransactionAsync yields a
 * RequestTransaction whose StartedLocal flag tells whether this call opened the transaction, and
 * commit or rollback happens only in that case, so a caller's outer transaction keeps control.
 * Most read helpers AND their conditions onto the filter already on the request, while the
 * linked-app helpers replace it, so the request passed in is changed either way. Attributes such
 * as SelectMethod and ActionMethod publish several methods as API endpoints, with ParamName values
 * naming the parameters in order.
 */
using System;
using System.Collections.Generic;

using System.Data;

using System.Reflection;
using System.Threading.Tasks;

using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Dependency;

using Ellano.Platform.Data;

using Ellano.Platform.Managers;

using Ellano.Platform.Apps.Entities;

using Ellano.Data.Sql;

using Ellano.Platform.Apps.Infos;

using Ellano.Data.Enums;
using Ellano.Data.Expressions;

using Ellano.Data.Sorting;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.DataSources.Managers;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Automation.Infos;
using Ellano.Platform.Automation.Managers;
using Ellano.Platform.Automation.Enums;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Membership.Enums;
using Ellano.Platform.AppKeys.Managers;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Files.Managers;
using Ellano.Platform.Series.Managers;
using Ellano.Platform.DevOrgs.Managers;
using Ellano.Platform.Portability.Managers;
using Ellano.Platform.Integrations.Managers;
using Ellano.Platform.Integrations.Infos;
using Ellano.Platform.Reminders.Managers;

namespace Ellano.Platform.Apps.Managers
{
    internal partial class AppManager : BaseManager_Ext, IAppManager
    {
        /// <summary>
        /// Collaborators are assigned once in the constructor and are read-only afterwards; other
        /// parts of this partial class can reach them through these fields.
        /// </summary>
        public readonly IFormManager _formManager = null;
        public readonly IDocTypeManager _doctypeManager = null;
        public readonly IIdentityManager _identityManager = null;
        public readonly IAppKeyManager _appkeyManager = null;
        public readonly IReportManager _reportManager = null;
        public readonly IFileManager _fileManager = null;
        public readonly ISeriesManager _seriesManager = null;
        public readonly IStageManager _stageManager = null;
        public readonly IDevOrgManager _devorgManager = null;
        public readonly IFilterManager _filterManager = null;
        public readonly IDataApiManager _idataapiManager = null;
        public readonly IPortabilityManager _iportabilityManager = null;
        public readonly IRuleManager _ruleManager = null;
        public readonly IDocTypeManager _docTypeManager = null;
        public readonly IProviderManager _providerManager = null;

        public readonly IDataListManager _datalistManager = null;

        public readonly IViewerManager _viewerManager = null;
        public readonly ILayoutManager _layoutManager = null;
        public readonly IReflectionHelper _reflectionHelper = null;
        public readonly IFileHelper _fileHelper = null;
        public readonly IReminderManager _reminderManager = null;

        /// <summary>
        /// Nothing is passed in: each dependency is pulled from DependencyConfig here, so the
        /// container's registrations must exist before an AppManager is constructed.
        /// </summary>
        public AppManager()
        {
            _formManager = DependencyConfig.Resolve<IFormManager>();
            _doctypeManager = DependencyConfig.Resolve<IDocTypeManager>();

            _identityManager = DependencyConfig.Resolve<IIdentityManager>();
            _appkeyManager = DependencyConfig.Resolve<IAppKeyManager>();
            _reportManager = DependencyConfig.Resolve<IReportManager>();
            _fileManager = DependencyConfig.Resolve<IFileManager>();
            _seriesManager = DependencyConfig.Resolve<ISeriesManager>();
            _stageManager = DependencyConfig.Resolve<IStageManager>();
            _devorgManager = DependencyConfig.Resolve<IDevOrgManager>();
            _filterManager = DependencyConfig.Resolve<IFilterManager>();
            _idataapiManager = DependencyConfig.Resolve<IDataApiManager>();
            _iportabilityManager = DependencyConfig.Resolve<IPortabilityManager>();
            _ruleManager = DependencyConfig.Resolve<IRuleManager>();
            _docTypeManager = DependencyConfig.Resolve<IDocTypeManager>();
            _providerManager = DependencyConfig.Resolve<IProviderManager>();
            _datalistManager = DependencyConfig.Resolve<IDataListManager>();
            _viewerManager = DependencyConfig.Resolve<IViewerManager>();
            _layoutManager = DependencyConfig.Resolve<ILayoutManager>();
            _reflectionHelper = DependencyConfig.Resolve<IReflectionHelper>();
            _fileHelper = DependencyConfig.Resolve<IFileHelper>();
            _reminderManager = DependencyConfig.Resolve<IReminderManager>();
        }

        [SelectMethod(ApiName = "Get current App Version by installedappid", AppName = "platform", Description = "Get current Version by installedappid", UniqueName = "ellano_navigation_apps_getcurrentversionbyapp", MethodName = "getcurrentversionbyapp", ModuleName = "apps", PackageName = "ellano", HasIdValue = true)]
        public async Task<SelectResponse<AppVersion>> GetCurrentVersionAsync(SelectRequest srequest, long InstalledAppId)
        {
            // The caller's existing filter is kept and the version conditions are ANDed onto it,
            // which also mutates srequest.
            Exp exp = srequest.Filter();
            exp &= Exp.Eq(AppVersion.Property.AppId.ToString(), InstalledAppId);
            // Rows flagged IsHistory are excluded, leaving the version entries that are not marked
            // historical.
            exp &= Exp.Eq(AppVersion.Property.IsHistory.ToString(), false);
            srequest.Filter(exp);
            // Sorting by VersionId descending puts the newest first; with versions 3 and 5 both
            // non-history, version 5 is the row GetSingleAsync sees first.
            srequest.SortBy(new SortList { new Sort(AppVersion.Property.VersionId.ToString(), SortOrder.Desc) });
            return await GetSingleAsync<AppVersion>(srequest);
        }

        #region Apps Management

        /// <summary>
        /// Sets statusid and versionguid on one record of any doc type, using the doc type's
        /// metadata to find its table and primary key column.
        /// </summary>
        [ActionMethod(ApiName = "Save Status", AppName = "platform", Description = "Save Status", UniqueName = "ellano_platform_apps_savestatus", MethodName = "savestatus", ModuleName = "apps", PackageName = "ellano", ParamName1 = "statusid", ParamName2 = "doctypeid", ParamName3 = "recordid", ParamName4 = "versionguid")]
        public async Task<ActionResponse> SaveStatusAsync(Data.ActionRequest request, long StatusId, long DoctypeId, long RecordId, string VersionGuid = null)
        {
            // The select request is built before the transaction starts, so the transaction is
            // attached explicitly below to make the lookups run inside it.
            Data.SelectRequest srequest = Data.SelectRequest.FromRequest(request);
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                srequest.Transaction = request.Transaction;
                ActionResponse response = new ActionResponse();
                // The doc type supplies DocTypeTableName and PrimaryKeyColumn; without it there is
                // no table to write to, so the else branch returns an error.
                SelectResponse<DocType> doctypeinfo = await _doctypeManager.GetDocTypeAsync(srequest, DoctypeId);
                if (doctypeinfo.Result != null)
                {
                    // When the caller gives no VersionGuid, the record's current value is read
                    // first so the save writes that value back rather than an empty one.
                    if (string.IsNullOrEmpty(VersionGuid))
                    {
                        // select query
                        Select selectQry = new Select(doctypeinfo.Result.DocTypeTableName)
                          .Columns("versionguid")
                          .Where(Exp.Eq(doctypeinfo.Result.PrimaryKeyColumn, RecordId))
                            ;

                        // execute query
                        DataTable dt = await GetDataTableAsync(srequest, selectQry, selectQry.GetParameters());
                        // If the record is not found, VersionGuid stays null or empty and is saved
                        // that way.
                        if (dt != null && dt.Rows.Count > 0)
                        {
                            // A database NULL in versionguid becomes an empty string through
                            // DBNull.ToString().
                            VersionGuid = dt.Rows[0]["versionguid"].ToString();
                        }

                    }
                    // IsNewEntity false together with Id and PkColumn aims the save at the
                    // existing row whose key equals RecordId.
                    EntityOptions options = new EntityOptions()
                    {
                        IsNewEntity = false,
                        TableName = doctypeinfo.Result.DocTypeTableName,
                        PkColumn = doctypeinfo.Result.PrimaryKeyColumn,
                        Id = RecordId
                    };


                    // Only these two columns are passed, so the save touches statusid and
                    // versionguid and nothing else on the row.
                    IDictionary<string, dynamic> parameters = new Dictionary<string, dynamic>();
                    parameters.Add("statusid", StatusId);
                    parameters.Add("versionguid", VersionGuid);
                    response = await _repository.SaveAsync(request, options, parameters);
                    // Any repository error is reported as the fixed 417 message; the repository's
                    // own message is not forwarded.
                    if (response.Status == ResponseStatus.Error)
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse.CreateErrorResponse("417", "Status Changing Failed");
                    }
                }
                else
                {
                    // A missing doc type also returns 417, after rolling back only if this call
                    // owns the transaction.
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse("417", "Doctype info doesn't exists");
                }

                // Commit happens only when this call started the transaction; otherwise the outer
                // owner commits.
                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();

                return ActionResponse.CreateSuccessResponse("Status changed successfully");

            }
        }

        /// <summary>
        /// Changes the status of an installed app and of the apps that list it as parent, returning
        /// the app info with the new status.
        /// </summary>
        [ActionMethod(ApiName = "Update App Status", AppName = "platform", Description = "Update App Status", UniqueName = "ellano_navigation_apps_updateappstatus", MethodName = "updateappstatus", ModuleName = "apps", PackageName = "ellano", ParamName1 = "installedappid", ParamName2 = "statusid")]
        public async Task<ActionResponse> UpdateAppStatusAsync(ActionRequest request, long installedappid,RowStatus statusid)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                try
                {
                    SelectRequest selectRequest = SelectRequest.FromRequest(request);
                    // Existence is checked first so an unknown id returns a clear error instead of
                    // an update that matches no rows.
                    SelectResponse<InstalledApp> installedAppInfo = await GetInstalledAppAsync(selectRequest, installedappid);

                    if (installedAppInfo.Result == null)
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse.CreateErrorResponse("417", "App doesn't exists");
                    }

                    // The OR condition updates the app and its direct children in one statement;
                    // for app 10 with children 11 and 12, three rows receive the new statusid.
                    Update updateQry = new Update("ellano_installedapps")
                    .Value("statusid", (int)statusid)
                    .Where(Exp.Or(Exp.Eq("installedappid", installedappid), Exp.Eq("parentappid", installedappid)));

                    ActionResponse data = await _repository.ExecuteAsync(request, updateQry);

                    if (data.Status == ResponseStatus.Success)
                    {
                        // The already loaded info is patched in memory so the response shows the
                        // new status without a second query.
                        installedAppInfo.Result.StatusId = (int)statusid;
                        if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                        return ActionResponse.CreateSuccessResponse("App Status Updated Successfuly", installedAppInfo.Result);
                    }
                    else
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse.CreateErrorResponse("417", "App Status Updation Failed");
                    }

                }
                catch (Exception ex)
                {
                    // Any exception rolls back an owned transaction and returns an error whose
                    // code comes from GetErrorCodeAsync, keyed by class name, method name and
                    // message.
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse(GetErrorCodeAsync(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
                }
            }
        }


        /// <summary>
        /// Sets or clears the wishlist flag on an installed app and returns the refreshed app info.
        /// </summary>
        [ActionMethod(ApiName = "Update WishList", AppName = "platform", Description = "UpdateWishList", UniqueName = "ellano_navigation_apps_updatewishlist", MethodName = "updatewishlist", ModuleName = "apps", PackageName = "ellano", ParamName1 = "installedappid", ParamName2 = "status")]
        public async Task<ActionResponse> UpdateWishListAsync(ActionRequest request, long installedappid,bool status)
        {
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {

                try
                {
                    var selectRequest = SelectRequest.FromRequest(request);
                    // The entity is loaded and saved whole, so only Wishlist is changed and the
                    // other fields are written back as read.
                    var entity = await _repository.GetAsync<InstalledAppEntity>(selectRequest, installedappid);

                    entity.Wishlist = status;

                    var data = await _repository.SaveAsync(request, entity);  

                    if (data.Status == ResponseStatus.Success)
                    {
                        // The app is re-read through GetInstalledAppAsync so the response carries
                        // the InstalledApp info rather than the entity.
                        var appInfo = await GetInstalledAppAsync(selectRequest, installedappid);
                        if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                        return ActionResponse.CreateSuccessResponse("WishList Updated Successfuly", appInfo.Result);
                    }
                    else
                    {
                        if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                        return ActionResponse.CreateErrorResponse("417", "WishList Updation Failed");
                    }

                }
                catch (Exception ex)
                {
                    if (requestTrans.StartedLocal) await request.RollbackTransactionAsync();
                    return ActionResponse.CreateErrorResponse(GetErrorCodeAsync(this.GetType().Name, MethodBase.GetCurrentMethod().Name, ex.Message.ToString()), ex.Message.ToString());
                }
            }
        }
        /// <summary>
        /// Wraps RefreshAppProvidersAsync, turning an error status into code 500 and dropping the
        /// InstalledApp result type.
        /// </summary>
        public async Task<ActionResponse> RefreshAppsAsync(ActionRequest request)
        {
            var res = await RefreshAppProvidersAsync(request);

            if (res.Status == ResponseStatus.Error)
                return ActionResponse.CreateErrorResponse("500", res.Message);
            else
                return ActionResponse.CreateSuccessResponse(res.Message);
        }

        /// <summary>
        /// Sets viewallstages to true on portlets and widgets of non-archived apps, collecting
        /// failures as text instead of stopping at the first one.
        /// </summary>
        [ActionMethod(ApiName = "Refresh Apps", AppName = "platform", Description = "refresh apps", UniqueName = "ellano_apps_refreshapps", MethodName = "refreshapps", ModuleName = "apps", PackageName = "ellano")]
        public async Task<ActionResponse<InstalledApp>> RefreshAppProvidersAsync(ActionRequest request)
        {

            var _reflectionHelper = Dependency.DependencyConfig.Resolve<IReflectionHelper>();
            var helper = _reflectionHelper;
            string apptitle = "";
            // Each failed bulk update adds a line here and the method carries on, so the widget
            // update still runs if the portlet update fails.
            List<string> errorlog = new List<string>();


            // update all portlets of non-archived apps with the viewallstages property.
            var qry = new Select("ellano_installedapps")
                .Columns("installedappid")
                .Where(Exp.Eq(Apps.Infos.InstalledApp.Property.IsArchived.ToString(), false));

            // The subquery limits the update to portlets whose installedappid belongs to an app
            // with IsArchived false.
            var updateQuery = new Update("ellano_portlets")
                .Value("viewallstages", true)
                .Where(Exp.In(Portlet.Property.InstalledAppId.ToString(), qry));
            // No transaction is opened in this method, so each ExecuteAsync runs on whatever
            // transaction state the request already has.
            var updateResponse = await _repository.ExecuteAsync(request, updateQuery);
            if (updateResponse.Status == ResponseStatus.Error)
            {
                errorlog.Add("Error while updating view all stages property for portlets :-" + updateResponse.Message);
            }

            // Widgets are linked to apps only through portletwidgets and portlets, so the subquery
            // joins widget to portlet to installed app to apply the non-archived filter.
            qry = new Select("ellano_widgets w")
                .Columns("w.widgetid")
                .InnerJoin("ellano_portletwidgets pw", Exp.EqColumns("w.widgetid", "pw.widgetid"))
                .InnerJoin("ellano_portlets p", Exp.EqColumns("p.portletid", "pw.portletid"))
                .InnerJoin("ellano_installedapps ia", Exp.EqColumns("ia.installedappid ", "p.installedappid"))
                .Where(Exp.Eq(Apps.Infos.InstalledApp.Property.IsArchived.ToString(), false));

            updateQuery = new Update("ellano_widgets")
                .Value("viewallstages", true)
                .Where(Exp.In(Widget.Property.WidgetId.ToString(), qry));
            updateResponse = await _repository.ExecuteAsync(request, updateQuery);
            if (updateResponse.Status == ResponseStatus.Error)
            {
                errorlog.Add("Error while updating view all stages property for portlets :-" + updateResponse.Message);
            }



            // Messages are joined with commas and the commas then become newlines; two errors A
            // and B give "A,B" and then "A\nB", and commas inside a message turn into newlines
            // too.
            var errorsJsondata = string.Join(",", errorlog);
            // An empty log means both updates succeeded, so the fixed success text is used.
            if (string.IsNullOrEmpty(errorsJsondata))
            {
                errorsJsondata = " Apps Refreshed Successfully";
            }
            else
            {
                errorsJsondata = errorsJsondata.Replace(",", "\n");
            }

            // The status is always success here; failures only show in the message text.
            return ActionResponse<InstalledApp>.CreateSuccessResponse(errorsJsondata);

        }

        #endregion
        /// <summary>
        /// Returns at most one setting for the given app and setting name, ANDed onto any filter
        /// already on the request.
        /// </summary>
        public async Task<SelectResponse<AppSetting>> GetAppSettingsAsync(SelectRequest request, long InstalledAppId, string SettingName)
        {
            Exp exp = request.Filter();

            exp &= Exp.Eq(AppSetting.Property.InstalledAppId.ToString(), InstalledAppId);
            exp &= Exp.Eq(AppSetting.Property.SettingName.ToString(), SettingName);

            request.Filter(exp);

            return await GetSingleAsync<AppSetting>(request);
        }

        /// <summary>
        /// Returns the id of the named setting, inserting it with the given type when no setting
        /// exists for the app and name yet.
        /// </summary>
        private async Task<long> GetOrCreateAppSettingAsync(ActionRequest request, long InstalledAppId, string SettingName, SettingType settingType)
        {
            var srequest = SelectRequest.FromRequest(request);
            AppSettingEntity AppSetting = new AppSettingEntity();
            using (RequestTransaction requestTrans = await request.BeginTransactionAsync())
            {
                // Lookup and insert share one transaction scope, so an insert that this call
                // starts is committed at the end.
                SelectResponse<AppSetting> appsettinginfo = await GetAppSettingsAsync(srequest, InstalledAppId, SettingName);
                if (appsettinginfo.Result != null)
                {
                    // An existing setting returns early; nothing has been written, so no commit is
                    // needed on this path.
                    return appsettinginfo.Result.AppSettingId;
                }
                AppSetting.InstalledAppId = InstalledAppId;
                AppSetting.SettingName = SettingName;
                // __IsNewEntity true makes the repository insert a new row instead of updating
                // one.
                AppSetting.__IsNewEntity = true;
                AppSetting.SettingTypeId = (int)settingType;

                var result = await _repository.SaveAsync(request, AppSetting);

                if (requestTrans.StartedLocal) await request.CommitTransactionAsync();
                // Relies on SaveAsync having filled __Id with the key of the inserted row.
                return AppSetting.__Id;
            }

        }

        [SelectMethod(ApiName = "Get PropertyNames", AppName = "platform", Description = "Get PropertyNames", UniqueName = "ellano_navigation_apps_getpropertynames", MethodName = "GetPropertyNames", ModuleName = "apps", PackageName = "ellano", ParamName1 = "TableName")]
        public async Task<DataTable> GetPropertyNamesAsync(SelectRequest request, string TableName)
        {
            // Delegates to the filter manager, which supplies the column metadata for the table as
            // a DataTable.
            return await _filterManager.GetFilterColumnsAsync(request, TableName);

        }

        public Task<SelectResponse<List<LinkedApp>>> GetLinkedAppsAsync(SelectRequest request,string connectedAppUniqueId)
        {
            // This replaces any existing filter rather than ANDing onto it, so caller conditions
            // on request are dropped.
            request.Filter(Exp.Eq(LinkedApp.Property.ConnectedAppUniqueId.ToString(), connectedAppUniqueId));
            return GetListAsync<LinkedApp>(request);
        }

        public Task<SelectResponse<LinkedApp>> GetLinkedAppAsync(SelectRequest request, string ConnectedAppUniqueId, string AppProviderUniqueId)
        {
            // Both the connected app and the provider unique id must match; the filter replaces
            // any existing one.
            request.Filter(Exp.And(Exp.Eq(LinkedApp.Property.ConnectedAppUniqueId.ToString(), ConnectedAppUniqueId), Exp.Eq(LinkedApp.Property.AppProviderUniqueId.ToString(), AppProviderUniqueId)));
            return GetSingleAsync<LinkedApp>(request);
        }

        public Task<SelectResponse<LinkedApp>> GetLinkedAppAsync(SelectRequest request, string ConnectedAppUniqueId, long AppProviderId)
        {
            // This overload takes a numeric provider id and compares it against the same
            // AppProviderUniqueId property as the string overload.
            request.Filter(Exp.And(Exp.Eq(LinkedApp.Property.ConnectedAppUniqueId.ToString(), ConnectedAppUniqueId), Exp.Eq(LinkedApp.Property.AppProviderUniqueId.ToString(), AppProviderId)));
            return GetSingleAsync<LinkedApp>(request);
        }

        public Task<SelectResponse<List<ManipulationSettings>>> GetManipulationSettingsAsync(SelectRequest srequest,long installedAppId)
        {
            Exp exp = srequest.Filter();

            // Matches every manipulation setting whose AppId equals the installed app id, ANDed
            // onto the caller's filter.
            exp &= Exp.Eq(Apps.Infos.ManipulationSettings.Property.AppId.ToString(), installedAppId);

            srequest.Filter(exp);

            return GetListAsync<ManipulationSettings>(srequest);
        }

        public async Task<SelectResponse<AppSyncSettings>> GetSyncDocTypeDataAsync(SelectRequest srequest, long docTypeId, long installedAppId)
        {
            {
                Exp exp = srequest.Filter();

                // Both the linked doc type and the connected app must match, and one
                // AppSyncSettings row is returned.
                exp &= Exp.And(Exp.Eq(AppSyncSettings.Property.LinkedDocTypeId.ToString(), docTypeId), Exp.Eq(AppSyncSettings.Property.ConnectedAppId.ToString(), installedAppId));


                srequest.Filter(exp);
                return await GetSingleAsync<AppSyncSettings>(srequest);
            }
        }
    }
}
