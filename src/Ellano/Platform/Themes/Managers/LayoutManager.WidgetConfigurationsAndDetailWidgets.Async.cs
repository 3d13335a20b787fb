/*
 * Saves a widget's app configuration rows, and a detail widget with its property rows, each inside
 * a request-scoped transaction. SaveWidgetConfigurationsAsync loads the widget's stored
 * configurations and deletes the ones the incoming set no longer covers. It then resolves each
 * incoming item's installed app and inserts or updates the item, rolling back and returning an
 * error on the first failure. SaveDetailWidgetAsync saves the detail widget entity, deletes stored
 * properties missing from the request, and saves each remaining property through
 * SaveDetailWidgetPropertiesAsync, which opens its own transaction scope. Every scope commits or
 * rolls back only when StartedLocal is set.
 */
using System;
using System.Linq;
using System.Collections.Generic;
using System.Threading.Tasks;

using Ellano.Core;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Helpers;
using Ellano.Platform.Data;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Files.Managers;
using Ellano.Platform.Files.Infos;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Entities;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Requests;
using Ellano.Platform.Forms.Managers;
using AppConfiguration = Ellano.Platform.Apps.Infos.AppConfiguration;


namespace Ellano.Platform.Themes.Managers
{
    public partial class LayoutManager
    {
        /// <summary>
        /// Syncs the app configurations of widget WidgetId with Obj.AppConfigurationData, or
        /// deletes the ids in Obj.DeleteConfigurationIds when that list is null or empty. It
        /// returns an error response with code "404" on the first failed delete, failed save or
        /// missing installed app, and "200" with no result otherwise.
        /// </summary>
        protected internal async Task<ActionResponse> SaveWidgetConfigurationsAsync(ActionRequest request, long WidgetId, Ellano.Platform.Themes.Requests.Widget Obj)
        {
            // Used first to load the widget's configurations. The InstalledAppId filter is added
            // to it only later, so that filter affects only the installed-app lookup.
            SelectRequest sRequest = SelectRequest.FromRequest(request);
            IAppManager _appManager = Ellano.Dependency.DependencyConfig.Resolve<IAppManager>();
            IFormManager formManager = Ellano.Dependency.DependencyConfig.Resolve<IFormManager>();
            List<string> errors = new List<string>();
            // Reused for the result of every delete and save call, and checked after each one.
            ActionResponse<AppConfiguration> response = new ActionResponse<AppConfiguration>();
            List<Ellano.Platform.Apps.Requests.AppConfiguration> appconfiglist = new List<Ellano.Platform.Apps.Requests.AppConfiguration>();
            SelectResponse<List<Ellano.Platform.Apps.Infos.InstalledApp>> appInfos = new SelectResponse<List<Ellano.Platform.Apps.Infos.InstalledApp>>();
            // Replaced for each incoming configuration with the installed app whose id matches, or
            // null when none matches.
            Ellano.Platform.Apps.Infos.InstalledApp appInfo = new Ellano.Platform.Apps.Infos.InstalledApp();

            using (var reqTransaction = await request.BeginTransactionAsync())
            {
                // Every configuration stored for this widget. It serves both to pick the stale
                // rows to delete and to find the existing AppConfigurationId an incoming item
                // should update.
                SelectResponse<List<AppConfiguration>> widgetTotalConfigInfos = await _appManager.GetAppConfigurationsByWidgetIdAsync(sRequest, WidgetId);
                List<AppConfiguration> deleteConfigs = new List<AppConfiguration>();

                if (Obj.AppConfigurationData != null && Obj.AppConfigurationData.Count > 0)
                {
                    var appIds = Obj.AppConfigurationData.Select(s => s.InstalledAppId).ToList();

                    if (appIds.Count > 0)
                    {
                        // Restricts the installed-app query to the apps referenced by the incoming
                        // configurations.
                        Exp exp = Exp.In(Ellano.Platform.Apps.Infos.InstalledApp.Property.InstalledAppId.ToString(), appIds);
                        sRequest.Filter(exp);
                        appInfos = await _appManager.GetInstalledAppsAsync(sRequest);
                    }
                    // Get only spec form configs based on InstallAppId then delete
                    if (widgetTotalConfigInfos.Result.Count > 0)
                    {
                        // A widget import deletes every stored configuration, so each incoming
                        // item later finds no match and is inserted with a newly generated
                        // UniqueId. In every other case only configurations of the first incoming
                        // item's installed app are candidates. A candidate is kept when its
                        // UniqueId and InstalledAppId pair reappears in the request. Example:
                        // stored A, B, C for app 5 and incoming A, D for app 5 gives deletes of B
                        // and C, an update of A and an insert of D.
                        if (Obj.IsFromWidgetImport)
                            deleteConfigs = widgetTotalConfigInfos.Result;
                        else if (Obj.IsFromAppImport || (!Obj.IsFromAppImport && !Obj.IsFromWidgetImport))
                        {
                            // First get all widget configs to delete
                            List<AppConfiguration> widgetAppConfigs = widgetTotalConfigInfos.Result.Where(w => w.InstalledAppId == Obj.AppConfigurationData[0].InstalledAppId).ToList();

                            // Then get remaining that are not coming again with app imports
                            deleteConfigs = widgetAppConfigs.Where(w => !Obj.AppConfigurationData.Any(a => a.UniqueId == w.UniqueId && a.InstalledAppId == w.InstalledAppId)).ToList();
                        }
                    }

                    if (deleteConfigs.Count > 0)
                    {
                        // Deletes one row at a time. The first failure rolls back a locally
                        // started transaction and returns an error naming the setting.
                        foreach (var config in deleteConfigs)
                        {
                            response = await _appManager.DeleteAppConfigurationAsync(request, config.AppConfigurationId);
                            if (response.Status == ResponseStatus.Error)
                            {
                                if (reqTransaction.StartedLocal)
                                    await request.RollbackTransactionAsync();
                                return ActionResponse.CreateErrorResponse("404", "Error while deleting " + config.SettingName + " configuration :" + response.Message);
                            }
                        }
                        // Drops the deleted rows from the cached list, so the upsert loop below
                        // cannot match an incoming item to a row that no longer exists.
                        widgetTotalConfigInfos.Result = widgetTotalConfigInfos.Result.Where(w => !deleteConfigs.Any(a => a.AppConfigurationId == w.AppConfigurationId)).ToList();
                    }
                    // Final Insert / Update of App Configurations

                    foreach (var configuration in Obj.AppConfigurationData)
                    {
                        // Items with InstalledAppId 0 are skipped without an error.
                        if (configuration.InstalledAppId != 0)
                        {
                            AppConfiguration configInfo = new AppConfiguration();
                            if (widgetTotalConfigInfos.Result.Any(a => a.InstalledAppId == configuration.InstalledAppId && a.UniqueId == configuration.UniqueId))
                            {
                                // Reached only when a match exists, so configInfo is an existing
                                // row whose id turns this save into an update.
                                configInfo = widgetTotalConfigInfos.Result.Where(w => w.InstalledAppId == configuration.InstalledAppId && w.UniqueId == configuration.UniqueId).FirstOrDefault();
                            }

                            // WidgetId comes from the method argument rather than the item, and
                            // FormInstalledAppId is always 0. InstalledAppGuid is overwritten
                            // below once the installed app is known.
                            Ellano.Platform.Apps.Requests.AppConfiguration Configurationreq = new Ellano.Platform.Apps.Requests.AppConfiguration
                            {
                                SettingName = configuration.SettingName,
                                SettingUrl = configuration.SettingUrl,
                                RoleSetting = configuration.RoleSetting,
                                LinkWidgetId = configuration.LinkWidgetId,
                                Permission = configuration.Permission,
                                AppConfigType = configuration.AppConfigType,
                                Icon = configuration.Icon,
                                IsDefault = configuration.IsDefault,
                                InstalledAppId = configuration.InstalledAppId,
                                Ungrouped = configuration.Ungrouped,
                                FormId = configuration.FormId,
                                JsFunction = configuration.JsFunction,
                                PropertyIndex = configuration.PropertyIndex,
                                DeleteConfigurationIds = configuration.DeleteConfigurationIds,
                                InstalledAppGuid = configuration.InstalledAppGuid,
                                UniqueId = configuration.UniqueId,
                                WidgetId = WidgetId,
                                FormRoles = configuration.FormRoles,
                                SettingUrlType = configuration.SettingUrlType,
                                FormAppName = configuration.FormAppName,
                                FormInstalledAppId = 0,
                                FormPrimaryColumn = configuration.FormPrimaryColumn,
                                SettingDesignHtml = configuration.SettingDesignHtml,
                                DynamicJs = configuration.DynamicJs,
                                AppPermissionId = configuration.AppPermissionId,
                                AppConfigurationId = configInfo != null ? configInfo.AppConfigurationId : 0,
                                FormSize = configuration.FormSize,
                                DashboardId = configuration.DashboardId,
                                DashboardGroupId = configuration.DashboardGroupId,
                                ExcludeFromLock = configuration.ExcludeFromLock,
                            };

                            // An item whose installed app was not returned by the filtered query
                            // aborts the whole save and rolls back.
                            if (appInfos.Result.Count > 0 && appInfos.Result.Any(a => a.InstalledAppId == Configurationreq.InstalledAppId))
                            {
                                appInfo = appInfos.Result.Where(w => w.InstalledAppId == Configurationreq.InstalledAppId).FirstOrDefault();
                            }
                            else
                            {
                                appInfo = null;
                            }

                            if (appInfo != null)
                            {
                                // Replaces the incoming InstalledAppGuid with the installed app's
                                // VersionGuid.
                                Configurationreq.InstalledAppGuid = appInfo.VersionGuid;
                            }
                            else
                            {
                                if (reqTransaction.StartedLocal)
                                    await request.RollbackTransactionAsync();
                                return ActionResponse.CreateErrorResponse("404", "Error while saving " + configuration.SettingName + " configuration : App info doesn't exists");
                            }

                            if (Configurationreq.AppConfigurationId == 0)
                            {
                                // New rows get a generated UniqueId, while updated rows keep the
                                // incoming one. Example: DevOrgName "Org", ModuleTypeName "T",
                                // ModuleName "M", AppTitle "My App", Obj.UniqueId "W1" and
                                // SettingName "Edit Form" give
                                // "Org_T_M_MyApp_AppConfiguration_W1_EditFormMyApp".
                                var uniqueid = appInfo.DevOrgName + "_" + appInfo.ModuleTypeName + "_" + appInfo.ModuleName + "_" + appInfo.AppTitle.Replace(" ", "") + "_AppConfiguration_" + Obj.UniqueId + "_" + Configurationreq.SettingName.Replace(" ", "") + appInfo.AppTitle.Replace(" ", "");
                                Configurationreq.UniqueId = uniqueid;
                            }
                            // AppConfigurationId 0 inserts a row, and any other value updates the
                            // row with that id.
                            response = await _appManager.SaveAppConfigurationAsync(request, Configurationreq);

                            if (response.Status == ResponseStatus.Error)
                            {
                                if (reqTransaction.StartedLocal)
                                    await request.RollbackTransactionAsync();
                                return ActionResponse.CreateErrorResponse("404", "Error while saving " + configuration.SettingName + " configuration :" + response.Message);
                            }
                        }
                    }
                }
                else
                {
                    if (!string.IsNullOrEmpty(Obj.DeleteConfigurationIds))
                    {
                        // Each comma-separated segment must parse as a long, and zeros are
                        // dropped. Example: "12,0,7" deletes 12 and then 7.
                        List<long> deleteConfigIds = Obj.DeleteConfigurationIds.Split(',').Select(long.Parse).Where(w => w != 0).ToList();

                        foreach (var config in deleteConfigIds)
                        {
                            response = await _appManager.DeleteAppConfigurationAsync(request, config);
                            if (response.Status == ResponseStatus.Error)
                            {
                                if (reqTransaction.StartedLocal)
                                    await request.RollbackTransactionAsync();
                                return ActionResponse.CreateErrorResponse("404", "Error while deleting configuration :" + response.Message);
                            }
                        }
                    }
                }

                // Commits only when this scope began the transaction, so an outer caller's
                // transaction is left for that caller to finish.
                if (reqTransaction.StartedLocal)
                    await request.CommitTransactionAsync();

                return ActionResponse.CreateSuccessResponse("200", null);

            }
        }
        /// <summary>
        /// Creates the detail widget when DetailWidgetId is 0 and updates it otherwise. It then
        /// deletes stored properties absent from DetailWidgetData and saves every listed property.
        /// The success response carries no DetailsWidget result.
        /// </summary>
        public async Task<ActionResponse<Ellano.Platform.Themes.Infos.DetailsWidget>> SaveDetailWidgetAsync(ActionRequest request, Ellano.Platform.Themes.Requests.DetailWidget obj)
        {
            DetailsWidgetEntity entity;
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                SelectRequest sRequest = SelectRequest.FromRequest(request);
                if (obj.DetailWidgetId == 0)
                {
                    entity = new DetailsWidgetEntity();
                    // Marks the entity so the repository save inserts it instead of updating it.
                    entity.__IsNewEntity = true;
                }
                else
                {
                    entity = await _repository.GetAsync<DetailsWidgetEntity>(sRequest, obj.DetailWidgetId);
                }

                entity.WidgetDesignId = obj.WidgetDesignId;
                entity.WidgetLayoutId = obj.WidgetLayoutId;
                entity.ReportId = obj.ReportId;
                entity.Parameters = obj.Parameters;
                entity.UniqueId = obj.UniqueId;
                entity.WidgetId = obj.WidgetId;
                entity.Title = obj.Title;
                entity.LinkUrl = obj.LinkUrl;
                entity.Icon = obj.Icon;

                // The saved entity replaces the local one, so entity.__Id holds the stored id,
                // including a newly assigned one, for the property rows below.
                var response = await _repository.SaveAsync(request, entity);
                entity = response.Result;
                // Loads the stored properties by the request's DetailWidgetId, not by the saved
                // entity's id.
                SelectResponse<List<Ellano.Platform.Themes.Infos.DetailsWidgetProperty>> detailWidgetPropInfos = await this.GetPropertyDetailsAsync(sRequest, obj.DetailWidgetId);

                if (detailWidgetPropInfos.Result.Count > 0)
                {
                    // Stored property ids that the request no longer lists. Example: stored 4, 5,
                    // 6 and requested 5 and 0 give deletes of 4 and 6, since the new item's 0
                    // matches nothing stored.
                    var deletableProps = detailWidgetPropInfos.Result.Select(s => s.DetailsWidgetPropertyId).Except(obj.DetailWidgetData.Select(s => s.DetailsWidgetPropertyId)).ToList();

                    if (deletableProps.Count > 0)
                    {
                        foreach (var item in deletableProps)
                        {
                            await _repository.DeleteAsync<DetailsWidgetPropertyEntity>(request, item);
                        }
                    }
                }

                foreach (var item in obj.DetailWidgetData)
                {
                    // Each property is linked to the saved widget through entity.__Id.
                    // DetailsWidgetPropertyId 0 inserts the property, and any other id updates it.
                    var propdata = new Ellano.Platform.Themes.Requests.DetailsWidgetProperty()
                    {
                        Value = item.Value,
                        Label = item.Label,
                        HyperLink = item.HyperLink,
                        PropertyIndex = item.PropertyIndex,
                        DetailWidgetId = entity.__Id,
                        DetailsWidgetPropertyId = item.DetailsWidgetPropertyId,
                        ConverterType = item.ConverterType,
                        ConverterValue = item.ConverterValue,
                    };
                    // Runs inside this method's transaction scope. The nested scope commits only
                    // if it started the transaction itself.
                    await SaveDetailWidgetPropertiesAsync(request, propdata);
                }

                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            // Always returns success with a null result once the scope ends without an exception.
            return ActionResponse<Ellano.Platform.Themes.Infos.DetailsWidget>.CreateSuccessResponse("DetailWidget Saved Successfully", null);
        }
        /// <summary>
        /// Inserts the property when DetailsWidgetPropertyId is 0 and otherwise loads and
        /// overwrites it, all under its own transaction scope.
        /// </summary>
        public async Task<ActionResponse> SaveDetailWidgetPropertiesAsync(ActionRequest request, Ellano.Platform.Themes.Requests.DetailsWidgetProperty obj)
        {
            DetailsWidgetPropertyEntity entity;
            using (var requestTrans = await request.BeginTransactionAsync())
            {
                if (obj.DetailsWidgetPropertyId == 0)
                {
                    entity = new DetailsWidgetPropertyEntity();
                    entity.__IsNewEntity = true;
                }
                else
                {
                    SelectRequest rrequest = SelectRequest.FromRequest(request);
                    entity = await _repository.GetAsync<DetailsWidgetPropertyEntity>(rrequest, obj.DetailsWidgetPropertyId);
                }

                entity.Value = obj.Value;
                entity.Label = obj.Label;
                entity.HyperLink = obj.HyperLink;
                entity.PropertyIndex = obj.PropertyIndex;
                entity.DetailWidgetId = obj.DetailWidgetId;
                // ConverterType is stored as its integer value.
                entity.ConverterType = (int)obj.ConverterType;
                entity.ConverterValue = obj.ConverterValue;

                var result = await _repository.SaveAsync(request, entity);
                entity = result.Result;

                // Commits only when this call started the transaction. When it runs from
                // SaveDetailWidgetAsync, the outer scope finishes it.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
            }

            return ActionResponse.CreateSuccessResponse("DetailWidgetProperties Saved Successfully");
        }
    }
}
