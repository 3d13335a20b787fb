/*
 * Synchronises the widget records in storage with the widget provider classes found by reflection,
 * and writes generated widget script files to disk. Base widget providers are processed first:
 * each gets its widget row upserted, its per-app links, app configurations and widget settings
 * reconciled, and its Legacy configuration scripts written under wwwroot/widgets. The detail, KPI
 * and report provider passes that follow only act on providers whose base widget row already
 * exists, matched by unique key, so they depend on the first pass having run. Each provider is
 * handled inside its own transaction scope, committed at the end of its iteration when this call
 * started it. The shared select request is rebuilt from the action request for each provider, and
 * later lookups for that provider reuse it.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Forms.Requests;
using Ellano.Platform.Managers;
using Ellano.Platform.Themes.Entities;
using Ellano.Platform.Themes.Providers;
using AppPermission = Ellano.Platform.Apps.Infos.AppPermission;
using File = System.IO.File;

namespace Ellano.Platform.Themes.Managers
{
    public partial class LayoutManager : BaseManager, ILayoutManager
    {
        /// <summary>
        /// Upserts every discovered provider in four passes (base widgets, detail widgets, KPI
        /// widgets, report widgets) and returns a success response once all passes finish;
        /// individual save results are checked only to decide on rollback and do not change that
        /// response.
        /// </summary>
        [ActionMethod(ApiName = "refresh widgets", AppName = "platform", Description = "refresh widgets",
        UniqueName = "ellano_platform_widgets_refreshwidgets",
        MethodName = "refreshwidgets",
        ModuleName = "widgets",
        PackageName = "ellano"
        )]
        public async Task<ActionResponse> RefreshWidgetsAsync(ActionRequest request)
        {
            // The report manager and the app configurations are resolved once and reused for every
            // provider in every pass.
            var helper = _reflectionHelper;
            var reportmanager = DependencyConfig.Resolve<IReportManager>();
            // All registered app configurations; a provider is paired with the one whose UniqueKey
            // string equals its own.
            var appConfigurations = helper.ResolveAll<IAppConfiguration>();
            // A type that implements both IWidgetProvider and one of the specialised interfaces
            // appears in both lists, which lets the later passes find the base widget row this
            // pass writes.
            List<Type> widgetProviders = helper.FindClassesOfType<IWidgetProvider>(false).ToList();
            List<Type> DetailsProviders = helper.FindClassesOfType<IDetailWidgetProvider>(false).ToList();
            List<Type> KpiProviders = helper.FindClassesOfType<IKPIWidgetProvider>(false).ToList();
            List<Type> ReportProviders = helper.FindClassesOfType<IReportWidgetProvider>(false).ToList();
            foreach (var provider in widgetProviders)
            {
                // Each provider gets its own transaction scope, disposed at the end of the
                // iteration by the using declaration; StartedLocal tells whether this call opened
                // it and so owns commit and rollback.
                using var requestTrans = await request.BeginTransactionAsync();
                // The true argument lets Activator use a non-public parameterless constructor; a
                // provider type without a parameterless constructor throws here.
                var widgetProviderObj = Activator.CreateInstance(provider,true);
                // The type was found as an IWidgetProvider, so this cast is expected to succeed.
                var widgetProvider = widgetProviderObj as IWidgetProvider;
                var sRequest = SelectRequest.FromRequest(request);
                // FirstOrDefault yields null when no app configuration shares the provider's key;
                // in that case no script files are written and the app configuration sync below is
                // skipped.
                var appconfiguration= appConfigurations.Where(a => a.UniqueKey.ToString() == widgetProvider.UniqueKey.ToString()).FirstOrDefault();
                // Existing widget row, looked up by the provider's unique key; a null Result means
                // the widget is new.
                var info = await this.GetWidgetAsync(sRequest, widgetProvider.UniqueKey.ToString());
                // Layout and design are resolved by name here and turned into ids further down,
                // with 0 standing for "not found".
                var WidgetLayoutInfo= await this.GetWidgetLayoutAsync(sRequest, widgetProvider.WidgetLayoutUniqueName);
                var WidgetDesignInfo = await this.GetWidgetDesignAsync(sRequest, widgetProvider.WidgetDesignName);
                // Accumulates the comma-separated relative script paths stored in entity.Js; it is
                // declared inside the loop, so it starts empty for each provider.
                string path = "";
                WidgetEntity entity;
                // New widgets get creator, UTC creation time and status 1; existing ones are
                // reloaded in full by id so the assignments below overwrite the stored row.
                if (info.Result == null)
                {
                    var identity = request.Identity;
                    entity = new WidgetEntity
                    {
                        __IsNewEntity = true,
                        UniqueId = widgetProvider.UniqueKey.ToString(),
                        createdby = identity.UserId,
                        createddate = DateTime.UtcNow,
                        statusid = 1
                    };
                }
                else
                {
                    entity = await _repository.GetAsync<WidgetEntity>(sRequest, info.Result.WidgetId);
                }
                if (appconfiguration != null)
                {
                    // Scripts go under wwwroot/widgets relative to the process's current
                    // directory, not the application base directory.
                    string uploadedDirectory = Path.Combine(Directory.GetCurrentDirectory(), "wwwroot/widgets");
                    // Maps each script file name to the JavaScript body collected for it so far.
                    Dictionary<string, string> list = new Dictionary<string, string>();
                    // 0 until the first file name is added to path, 1 afterwards, so only later
                    // names get a leading comma.
                    int exist = 0;
                    var appconfigs = appconfiguration.GetAppConfigurations();
                    if (appconfigs != null)
                    {
                        foreach (var confugaration in appconfigs)
                        {
                            // The file name is the part of SettingUrl before the first comma, e.g.
                            // "chart.js,extra" gives "chart.js".
                            string filename = confugaration.SettingUrl.Split(',')[0];
                            string filepath = Path.Combine(uploadedDirectory, filename);
                            // Files are written below with AppendAllText, so the old file is
                            // removed first to stop content from piling up across refreshes; this
                            // runs for every configuration, Legacy or not.
                            if (File.Exists(filepath))
                                File.Delete(filepath);

                            // Only Legacy configurations contribute script content and paths.
                            if (confugaration.SettingUrlType == SettingUrlType.Legacy)
                            {
                                var file = from x in list where x.Key == filename select x;
                                var data = file.ToList();
                                // First time this file name is seen: it is added to the map and to
                                // path, e.g. "a.js" then "b.js" give "widgets/a.js,widgets/b.js".
                                if (data.Count == 0)
                                {
                                    list.Add(filename, confugaration.DynamicJs);
                                    if (exist == 0)
                                    {
                                        path = "widgets" + '/' + filename;
                                        exist = 1;
                                    }
                                    else path = path + ',' + "widgets" + '/' + filename;
                                }
                                else
                                {
                                    // A repeated file name has its scripts joined, e.g. bodies "x"
                                    // and "y" become "x,\ny", and the entry is replaced with the
                                    // joined value.
                                    string val = data.ToList()[0].Value + ",\n" + confugaration.DynamicJs;
                                    string key = data.ToList()[0].Key;
                                    list.Remove(key);
                                    list.Add(key, val);
                                }
                            }

                        }
                    }
                    // The directory is created only when there is at least one file to write.
                    if (list.Count > 0)
                    {
                        if (!Directory.Exists(uploadedDirectory))
                        {
                            Directory.CreateDirectory(uploadedDirectory);
                        }
                        foreach (var key in list)
                        {
                            // The variable name is the file name up to its first dot, e.g.
                            // "chart.js" gives a file containing "Widget_chart={" + body + "};".
                            string name = key.Key.Split('.')[0].Trim() + "={";
                            System.IO.File.AppendAllText(Path.Combine(uploadedDirectory, key.Key), "Widget_" + name + key.Value + "};");
                        }
                    }
                }
                // All descriptive fields are overwritten from the provider on every refresh, for
                // both new and existing rows.
                entity.WidgetTypeId = (int)widgetProvider.WidgetType;
                entity.WidgetFormatId = (int)widgetProvider.WidgetFormat;
                entity.WidgetName = widgetProvider.Title;
                entity.Notes = widgetProvider.Description;
                entity.WidgetUrl = widgetProvider.FilePath;
                entity.IconName = widgetProvider.IconName;
                entity.Width = (int)widgetProvider.Width;
                entity.IsMandatory = widgetProvider.IsMandatory;
                entity.ThumbImgUrl = widgetProvider.ThumbImageUrl;
                entity.ImageUrl = widgetProvider.ImageUrl;
                // A layout or design that is not found is stored as id 0 rather than left
                // unchanged.
                entity.WidgetLayoutId = WidgetLayoutInfo.Result == null ? 0 : WidgetLayoutInfo.Result.WidgetLayoutId;
                entity.WidgetDesignId = WidgetDesignInfo.Result == null ? 0 : WidgetDesignInfo.Result.WidgetDesignId;
                // Empty when there is no matching app configuration or it has no Legacy entries,
                // which clears any earlier script list.
                entity.Js = path;
                entity.IsFilterable = widgetProvider.IsFilterable;
                entity.Parameter = widgetProvider.Parameter;
                // The style JSON is reset to this fixed default on every refresh, replacing
                // whatever value the row held.
                entity.CssProperty = "[{\"BorderWidth\":\"0px\",\"BorderColor\":\"\",\"BorderType\":\"none\",\"BorderRadius\":\"8px\",\"FontSize\":\"14\",\"FontFamily\":\"\",\"BackgroundColor\":\"\",\"FontColor\":\"\",\"ListStyleType\":\"None\",\"DetailsBorderType\":\"Border Type\",\"DetailsBorderWidth\":\"Border Width\",\"DetailsBorderColor\":\"\",\"DetailsBorderRadius\":\"Border radius\",\"ReportCollapase\":true}]";

                // Everything after this point uses the saved widget's __Id, so it only runs when
                // the save reports success.
                var result =await _repository.SaveAsync(request, entity);
                var savedWidget = result.Result;
                if (result.Status == ResponseStatus.Success)
                {
                    // App links are written only when the saved widget has a non-zero id.
                    if (savedWidget.__Id != 0)
                    {
                        var appList=widgetProvider.AppProviders;
                        if (appList != null && appList.Count > 0)
                        {
                            foreach(var app in appList)
                            {
                                if(app!=null)
                                {
                                    // Looks up the link row for this app name and widget id;
                                    // reusing it when present keeps one row per app and widget
                                    // pair.
                                    var AppName= await this.GetAppWidgetProviderAsync(sRequest, app.ToString(), savedWidget.__Id);
                                    AppWidgetProviderEntity AppEntity;
                                    if (AppName.Result == null)
                                        AppEntity = new AppWidgetProviderEntity
                                        {
                                            __IsNewEntity = true
                                        };
                                    else
                                        AppEntity  = await _repository.GetAsync<AppWidgetProviderEntity>(sRequest, AppName.Result.AppWidgetProviderId);
                                    AppEntity.AppUniqueId = app.ToString();
                                    AppEntity.WidgetId = savedWidget.__Id;
                                    var subResult = await _repository.SaveAsync(request, AppEntity);



                                }
                            }
                        }

                    }
                    // Reloads the saved widget by id; its WidgetId and VersionGuid drive the
                    // configuration sync below.
                    var Widgetinfo = await this.GetWidgetAsync(sRequest, savedWidget.__Id);
                    if (appconfiguration != null)
                    {
                        var appManager = DependencyConfig.Resolve<IAppManager>();
                        // Configurations currently stored for this widget, compared against the
                        // provider's list to find stale ones.
                        var widgetconfiginfo =await appManager.GetAppConfigurationsByWidgetIdAsync(sRequest, Widgetinfo.Result.WidgetId);
                        var appconfigs = appconfiguration.GetAppConfigurations();
                        if (appconfigs != null)
                        {
                            // Stale rows are those whose UniqueId is not among the provider's
                            // keys, e.g. stored {A,B,C} against provider {A,B} deletes C.
                            var diffids = new HashSet<string>(appconfigs.Select(p => p.UniqueKey.ToString()));
                            var deleteconfiginfo = widgetconfiginfo.Result.Where(a => !diffids.Contains(a.UniqueId)).ToList();
                            if(deleteconfiginfo.Count!=0)
                            {
                                foreach(var config in deleteconfiginfo)
                                {
                                    await appManager.DeleteAppConfigurationAsync(request, config.AppConfigurationId);
                                }
                            }
                            foreach (var configuration in appconfigs)
                            {
                                // A null AppName becomes "", and that value is used both for the
                                // installed-app lookup and on the saved configuration.
                                string AppName = configuration.AppName == null ? "" : configuration.AppName.ToString();
                                // Starts from an empty response so AppPermissionId falls back to 0
                                // when there is no RoleSetting or no permission is found.
                                var apppermissionInfo=new SelectResponse<AppPermission>();
                                if (configuration.RoleSetting != null)
                                    apppermissionInfo= await appManager.GetAppPermissionBySystemNameAsync(sRequest, configuration.RoleSetting.ToString());
                                // One configuration row is saved for each installed app returned
                                // for this app name.
                                var installedapps=await appManager.GetInstalledAppsAsync(sRequest, AppName);
                                if (installedapps != null && installedapps.Result != null)
                                {
                                    
                                    foreach (var installedapp in installedapps.Result)
                                    {
                                        var appconfig = new Ellano.Platform.Apps.Requests.AppConfiguration
                                        {
                                            InstalledAppId = installedapp.InstalledAppId,
                                            SettingName = configuration.SettingName,
                                            SettingUrl = configuration.SettingUrl,
                                            Permission = configuration.Permission,
                                            RoleSetting = configuration.RoleSetting.ToString(),
                                            UniqueId = configuration.UniqueKey.ToString(),
                                            AppConfigType = configuration.AppConfigType,
                                            WidgetId = Widgetinfo.Result.WidgetId,
                                            InstalledAppGuid = installedapp.VersionGuid,
                                            IsDefault = configuration.IsDefault,
                                            Icon = configuration.Icon,
                                            AppName = AppName,
                                            JsFunction = configuration.JsFunction,
                                            Ungrouped = configuration.Ungrouped,
                                            PropertyIndex = configuration.PropertyIndex,
                                            SettingUrlType = configuration.SettingUrlType,
                                            FormUniqueId = configuration.FormUniqueKey == null ? "" : configuration.FormUniqueKey.ToString(),
                                            FormAppName = configuration.FormAppName == null ? "" : configuration.FormAppName.ToString(),
                                            SettingDesignHtml = configuration.SettingDesignHtml,
                                            FormPrimaryColumn = configuration.FormPrimaryColumn,
                                            DynamicJs = configuration.DynamicJs,
                                            AppPermissionId = apppermissionInfo.Result == null ? 0 : apppermissionInfo.Result.AppPermissionId,
                                        };
                                        // The lookup is narrowed to this installed app and widget;
                                        // the filter is set on sRequest itself, the same object
                                        // later lookups for this provider receive.
                                        var exp = Exp.Eq("installedappid", appconfig.InstalledAppId);
                                        exp &= Exp.Eq("widgetid", appconfig.WidgetId);
                                        sRequest.Filter(exp);
                                        var appconfiginfo=await appManager.GetConfigurationAsync(sRequest, appconfig.UniqueId);
                                        // Carrying over the existing AppConfigurationId makes the
                                        // save below update that row instead of inserting a
                                        // duplicate.
                                        if(appconfiginfo!=null && appconfiginfo.Result!=null)
                                        {
                                            appconfig.AppConfigurationId = appconfiginfo.Result.AppConfigurationId;

                                        }
                                        // When the configuration names a form, a role entry for
                                        // that form is attached with role, configuration and role
                                        // ids left at 0.
                                        if (configuration.FormUniqueKey != null)
                                        {
                                            if (appconfig.FormRoles == null)
                                            {
                                                appconfig.FormRoles = new List<FormRole>();
                                            }
                                            if(!string.IsNullOrEmpty(configuration.FormUniqueKey.ToString())) { 
                                            var formManager = DependencyConfig.Resolve<IFormManager>();
                                            // The form is looked up by its unique key; its FormId
                                            // goes into the role entry.
                                            var forminfo = await formManager.GetFormAsync(sRequest, configuration.FormUniqueKey.ToString());
                                            var formroleitem = new FormRole() { FormId = forminfo.Result.FormId, RoleId = 0, AppConfigurationId = 0, FormRoleId = 0 };
                                            appconfig.FormRoles.Add(formroleitem);
                                            }
                                        }
                                        // Saved once per installed app, so the same provider
                                        // configuration yields as many rows as there are installed
                                        // apps.
                                        await appManager.SaveAppConfigurationAsync(request, appconfig);
                                    }
                                }
                                else if (installedapps == null && Widgetinfo.Result.VersionGuid != null)
                                {
                                        var appconfig = new Ellano.Platform.Apps.Requests.AppConfiguration
                                    {
                                        InstalledAppId = 0,
                                        SettingName = configuration.SettingName,
                                        SettingUrl = configuration.SettingUrl,
                                        Permission = configuration.Permission,
                                        RoleSetting = configuration.RoleSetting.ToString(),
                                        UniqueId = configuration.UniqueKey.ToString(),
                                        AppConfigType = configuration.AppConfigType,
                                        WidgetId = Widgetinfo.Result.WidgetId,
                                        InstalledAppGuid = null,
                                        IsDefault = configuration.IsDefault,
                                        Icon = configuration.Icon,
                                        AppName = AppName,
                                        JsFunction = configuration.JsFunction,
                                        Ungrouped = configuration.Ungrouped,
                                        PropertyIndex = configuration.PropertyIndex,
                                        SettingUrlType = configuration.SettingUrlType,
                                        FormUniqueId = configuration.FormUniqueKey == null ? string.Empty : configuration.FormUniqueKey.ToString(),
                                        FormAppName = configuration.FormAppName == null ? string.Empty : configuration.FormAppName.ToString(),
                                        SettingDesignHtml = configuration.SettingDesignHtml,
                                        FormPrimaryColumn = configuration.FormPrimaryColumn,
                                        AppPermissionId = apppermissionInfo.Result == null ? 0 : apppermissionInfo.Result.AppPermissionId,
                                    };
                                    // Only the widget id narrows this lookup, since there is no
                                    // installed app to match.
                                    var exp = Exp.Eq("widgetid", appconfig.WidgetId);
                                    sRequest.Filter(exp);
                                    var appconfiginfo = await appManager.GetConfigurationAsync(sRequest, appconfig.UniqueId);
                                    // As above, an existing row's id is reused so the save updates
                                    // it.
                                    if (appconfiginfo != null && appconfiginfo.Result != null)
                                    {
                                        appconfig.AppConfigurationId = appconfiginfo.Result.AppConfigurationId;

                                    }
                                    // Same form role handling as in the per-installed-app branch.
                                    if (configuration.FormUniqueKey != null)
                                    {
                                        if (appconfig.FormRoles == null)
                                        {
                                            appconfig.FormRoles = new List<FormRole>();
                                        }
                                        if (!string.IsNullOrEmpty(configuration.FormUniqueKey.ToString()))
                                        {
                                            var formManager = DependencyConfig.Resolve<IFormManager>();
                                            var forminfo = await formManager.GetFormAsync(sRequest, configuration.FormUniqueKey.ToString());
                                            var formroleitem = new FormRole() { FormId = forminfo.Result.FormId, RoleId = 0, AppConfigurationId = 0, FormRoleId = 0 };
                                            appconfig.FormRoles.Add(formroleitem);
                                        }
                                    }
                                    await appManager.SaveAppConfigurationAsync(request, appconfig);
                                }


                               
                            }
                        }
                    }
                    // Widget settings are upserted by setting name and widget id, so each named
                    // setting maps to one row per widget.
                    if (widgetProvider.WidgetSettings != null)
                    {
                        var widgetsettinglist = widgetProvider.WidgetSettings;
                        if (widgetsettinglist != null)
                        {

                            WidgetSettingEntity widgetsettingentity = null;
                            foreach (var app in widgetsettinglist)
                            {

                                var settingInfo = await this.GetWidgetSettingAsync(sRequest, app.SettingName, savedWidget.__Id);
                                // A null response or null Result both mean the setting is new.
                                if (settingInfo == null || settingInfo.Result == null)
                                {
                                    widgetsettingentity = new WidgetSettingEntity
                                    {
                                        __IsNewEntity = true
                                    };
                                }
                                else
                                {
                                    widgetsettingentity = await _repository.GetAsync<WidgetSettingEntity>(sRequest, settingInfo.Result.WidgetSettingId);
                                }
                                // Every field is rewritten from the provider whether the row is
                                // new or reloaded.
                                widgetsettingentity.WidgetId = savedWidget.__Id;
                                widgetsettingentity.SettingName = app.SettingName;
                                widgetsettingentity.SettingValue = app.SettingValue;
                                widgetsettingentity.DisplayText = app.DisplayText;
                                widgetsettingentity.IsRequired = app.IsRequired;
                                var subResult = await _repository.SaveAsync(request, widgetsettingentity);
                                // On a failed setting save the transaction is rolled back when
                                // this call started it; the loop still goes on to the remaining
                                // settings.
                                if (subResult.Status == ResponseStatus.Error)
                                {
                                    if (requestTrans.StartedLocal)
                                        await request.RollbackTransactionAsync();
                                }
                            }
                            widgetsettingentity = null;
                        }
                    }




                }
                // Each provider's work is committed at the end of its own iteration, so a later
                // provider's failure does not undo earlier ones.
                if (requestTrans.StartedLocal)
                    await request.CommitTransactionAsync();
            }
            if (DetailsProviders != null)
            {
                // Detail widgets extend a base widget row with a matching unique key; providers
                // without one are skipped, though their transaction scope is still opened.
                foreach (var provider in DetailsProviders)
                {
                    using var requestTrans = await request.BeginTransactionAsync();
                    var widgetProvider = (IWidgetProvider)Activator.CreateInstance(provider,true);
                    // Both casts are on new instances of the same type, so the type must implement
                    // IWidgetProvider as well as IDetailWidgetProvider or the cast throws
                    // InvalidCastException.
                    var DetailsProvider =(IDetailWidgetProvider)Activator.CreateInstance(provider, true);
                    var srequest = SelectRequest.FromRequest(request);
                    var  info = await this.GetWidgetAsync(srequest, widgetProvider.UniqueKey.ToString());
                    if(info!=null && info.Result!=null)
                    {
                        // The detail row is found through the base widget's id, giving at most one
                        // detail row per widget in this lookup.
                        var Widgetinfo = await this.GetDetailsWidgetAsync(srequest, info.Result.WidgetId);
                        var WidgetLayoutInfo =await this.GetWidgetLayoutAsync(srequest, widgetProvider.WidgetLayoutUniqueName);
                        var WidgetDesignInfo = await this.GetWidgetDesignAsync(srequest, widgetProvider.WidgetDesignName);
                        // The linked report is found by the provider's report unique id; a missing
                        // report is stored as ReportId 0.
                        var reportinfo = await reportmanager.GetReportAsync(srequest, DetailsProvider.ReportUniqueId.ToString());
                        DetailsWidgetEntity entity;
                        if (Widgetinfo.Result == null)
                        {
                            var identity = request.Identity;
                            entity = new DetailsWidgetEntity
                            {
                                __IsNewEntity = true,
                                createdby = identity.UserId,
                                createddate = DateTime.UtcNow,
                                statusid = 1
                            };
                        }
                        else
                        {
                            // The filter is cleared so the fetch by id is not narrowed by one set
                            // earlier on this request.
                            srequest.Filter(null);
                            entity = await _repository.GetAsync<DetailsWidgetEntity>(srequest, Widgetinfo.Result.DetailWidgetId);
                        }
                        entity.Title = widgetProvider.Title;
                        entity.UniqueId = widgetProvider.UniqueKey.ToString();
                        entity.LayoutUniqueId = widgetProvider.WidgetLayoutUniqueName;
                        entity.WidgetLayoutId = WidgetLayoutInfo.Result == null ? 0 : WidgetLayoutInfo.Result.WidgetLayoutId;
                        entity.WidgetDesignId = WidgetDesignInfo.Result == null ? 0 : WidgetDesignInfo.Result.WidgetDesignId;
                        entity.WidgetId = info.Result.WidgetId;
                        entity.ReportId = reportinfo.Result == null ? 0 : reportinfo.Result.ReportId;
                        entity.Parameters = DetailsProvider.Parameter;
                        // The design unique id is always written as "0" here.
                        entity.DesignUniqueId = "0";
                        entity.LinkUrl= DetailsProvider.LinkUrl;
                        entity.Icon= DetailsProvider.Icon;
                        var result = await _repository.SaveAsync(request, entity);
                        // The saved entity replaces the local one so its __Id can key the property
                        // rows below.
                        entity = result.Result;
                        // Properties are reconciled only when the provider declares at least one;
                        // with an empty list the stored properties are left as they are.
                        if(DetailsProvider.DetailWidgetProperties().Count>0)
                        {
                            var detailproperties = DetailsProvider.DetailWidgetProperties();
                            var detailpropertiesinfo = await GetDetailWidgetPropertiesAsync(srequest, entity.__Id);
                            // Stored properties whose label the provider no longer declares are
                            // deleted, e.g. stored labels {Name,Age} against provider {Name}
                            // removes Age.
                            var propertylabels = new HashSet<string>(detailproperties.Select(p => p.Label.ToString()));
                            var deletepropinfo = detailpropertiesinfo.Result.Where(a => !propertylabels.Contains(a.Label)).ToList();
                            if (deletepropinfo.Count != 0)
                            {
                                foreach (var prop in deletepropinfo)
                                {
                                    await DeleteWidgetDesignPropertyAsync(request, prop.DetailsWidgetPropertyId);
                                }
                            }
                            foreach (var Property in DetailsProvider.DetailWidgetProperties())
                            {
                                var identity = request.Identity;
                                // Each property is matched to a stored row by detail widget id and
                                // label.
                                var detailpropertyinfo = await GetDetailWidgetPropertiesAsync(srequest, entity.__Id, Property.Label);
                                // The entity is always built as new; when a stored row exists it
                                // is switched to an update of that row by clearing the new flag
                                // and copying its id.
                                var PropEntity = new DetailsWidgetPropertyEntity
                                {
                                    __IsNewEntity = true,
                                    createdby = identity.UserId,
                                    createddate = DateTime.UtcNow,
                                    statusid = 1
                                };
                                PropEntity.DetailWidgetId = entity.__Id;
                                if (detailpropertyinfo.Result != null)
                                {
                                    PropEntity.__IsNewEntity = false;
                                    PropEntity.__Id = detailpropertyinfo.Result.DetailsWidgetPropertyId;
                                }
                                // Label, value, index, link and converter are written from the
                                // provider for both new and existing property rows.
                                PropEntity.DetailWidgetId = entity.__Id;
                                PropEntity.Label = Property.Label;
                                PropEntity.Value = Property.Value;
                                PropEntity.PropertyIndex = Property.PropertyIndex;
                                PropEntity.HyperLink = Property.HyperLink;
                                PropEntity.ConverterType = (int)Property.ConverterType;
                                PropEntity.ConverterValue = Property.ConverterValue;
                                var subResult = await _repository.SaveAsync(request, PropEntity);
                                // A failed property save rolls back when this call owns the
                                // transaction, and the loop continues with the next property.
                                if (subResult.Status == ResponseStatus.Error)
                                {
                                    if (requestTrans.StartedLocal)
                                        await request.RollbackTransactionAsync();
                                }
                            }
                        }
                        
                    }
                    // The commit runs whether or not a base widget was found for this provider.
                    if (requestTrans.StartedLocal)
                        await request.CommitTransactionAsync();
                    
                }
            }
           
            if (KpiProviders != null)
            {
                foreach (var provider in KpiProviders)
                {
                    // KPI rows are committed on success and rolled back on error, when this call
                    // started the transaction returned here.
                    using var requestTrans = await request.BeginTransactionAsync();
                    // As with detail widgets, both casts are on the same provider type, which must
                    // implement both interfaces.
                    var widgetProvider = (IWidgetProvider)Activator.CreateInstance(provider,true);
                    var KpiProvider = (IKPIWidgetProvider)Activator.CreateInstance(provider, true);
                    var srequest = SelectRequest.FromRequest(request);
                    var info = await this.GetWidgetAsync(srequest, widgetProvider.UniqueKey.ToString());
                    // Only providers whose base widget row exists get a KPI row.
                    if (info.Result != null)
                    {
                        var Widgetinfo = await this.GetKPIWidgetAsync(srequest, info.Result.WidgetId);
                        var WidgetLayoutInfo = await this.GetWidgetLayoutAsync(srequest, widgetProvider.WidgetLayoutUniqueName);
                        var WidgetDesignInfo = await this.GetWidgetDesignAsync(srequest, widgetProvider.WidgetDesignName);
                        // The report is found by the KPI provider's report unique id; a missing
                        // report gives ReportId 0.
                        var reportinfo = await reportmanager.GetReportAsync(srequest, KpiProvider.ReportUniqueId.ToString());
                        KPIWidgetEntity entity;
                        if (Widgetinfo.Result == null)
                        {
                            var identity = request.Identity;
                            entity = new KPIWidgetEntity
                            {
                                __IsNewEntity = true,
                                createdby = identity.UserId,
                                createddate = DateTime.UtcNow,
                                statusid = 1
                            };
                        }
                        else
                        {
                            // The filter is cleared so the fetch by id is not narrowed by an
                            // earlier lookup on this request.
                            srequest.Filter(null);
                            entity = await _repository.GetAsync<KPIWidgetEntity>(srequest, Widgetinfo.Result.KPIWidgetId);
                        }
                        entity.Title = widgetProvider.Title;
                        entity.UniqueId = widgetProvider.UniqueKey.ToString();
                        entity.WidgetLayoutId = WidgetLayoutInfo.Result == null ? 0 : WidgetLayoutInfo.Result.WidgetLayoutId;
                        entity.WidgetDesignId = WidgetDesignInfo.Result == null ? 0 : WidgetDesignInfo.Result.WidgetDesignId;
                        entity.WidgetId = info.Result.WidgetId;
                        entity.ReportId = reportinfo.Result == null ? 0 : reportinfo.Result.ReportId;
                        // The KPI row takes its parameter and icon from the base provider and its
                        // link, class and maximise flag from the KPI provider.
                        entity.Parameter = widgetProvider.Parameter;
                        entity.LinkUrl = KpiProvider.LinkUrl;
                        entity.Class = KpiProvider.Class;
                        entity.IsMaximize = KpiProvider.IsMaximize;
                        entity.Icon = widgetProvider.IconName;
                        var result = await _repository.SaveAsync(request, entity);
                        if (result.Status == ResponseStatus.Error)
                        {
                            if (requestTrans.StartedLocal)
                                await request.RollbackTransactionAsync();
                        }
                        else if (requestTrans.StartedLocal)
                            await request.CommitTransactionAsync();
                        
                    }
                }
            }
         

            if (ReportProviders != null)
            {
                foreach (var provider in ReportProviders)
                {
                    using var requestTrans = await request.BeginTransactionAsync();
                    // Both casts again require the provider type to implement IWidgetProvider and
                    // IReportWidgetProvider.
                    var widgetProvider = (IWidgetProvider)Activator.CreateInstance(provider,true);
                    var ReportProvider = (IReportWidgetProvider)Activator.CreateInstance(provider, true);
                    var srequest = SelectRequest.FromRequest(request);
                    var info = await this.GetWidgetAsync(srequest, widgetProvider.UniqueKey.ToString());
                    // Report rows are written only when the base widget exists.
                    if (info != null && info.Result != null)
                    {
                        var Widgetinfo = await this.GetReportWidgetAsync(srequest, info.Result.WidgetId);
                        // Unlike the detail and KPI passes, the report is found by the provider's
                        // own UniqueId.
                        var reportinfo = await reportmanager.GetReportAsync(srequest, ReportProvider.UniqueId.ToString());
                        ReportWidgetEntity entity;
                        if (Widgetinfo.Result == null)
                        {
                            var identity = request.Identity;
                            entity = new ReportWidgetEntity
                            {
                                __IsNewEntity = true,
                                createdby = identity.UserId,
                                createddate = DateTime.UtcNow,
                                statusid = 1
                            };
                        }
                        else
                        {
                            // The filter is cleared so the fetch by id is not narrowed by an
                            // earlier lookup on this request.
                            srequest.Filter(null);
                            entity = await _repository.GetAsync<ReportWidgetEntity>(srequest, Widgetinfo.Result.ReportWidgetId);
                        }
                        // A report that cannot be found is stored as ReportId 0.
                        entity.ReportId= reportinfo.Result!=null? reportinfo.Result.ReportId:0;
                        entity.WidgetId = info.Result!=null?info.Result.WidgetId:0;
                        var result = await _repository.SaveAsync(request, entity);
                        // The base widget row is also updated with the same report id, so the
                        // widget and its report row point to the same report.
                        var widgetentity =await _repository.GetAsync<WidgetEntity>(srequest, info.Result.WidgetId);
                        if(widgetentity!=null)
                        {
                            widgetentity.ReportId = reportinfo.Result!=null? reportinfo.Result.ReportId:0;
                            var saveResult = await _repository.SaveAsync(request, widgetentity);
                        }
                        else
                        {
                            // When the base widget row cannot be loaded, the transaction is rolled
                            // back if this call started it.
                            if (requestTrans.StartedLocal)
                                await request.RollbackTransactionAsync();
                        }
                        if (requestTrans.StartedLocal)
                            await request.CommitTransactionAsync();
                    }
                       
                }
            }
           
            
            // The response is the same whatever the individual saves returned.
            return ActionResponse.CreateSuccessResponse("Updated successfully");
        }

    }
    
}
