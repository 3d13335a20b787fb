/*
 * Brings the database in line with the widget provider classes found by reflection. Each provider
 * class is instantiated and its data is upserted inside its own transaction. The widget pass
 * creates or updates widget rows, app links, app configurations and widget settings, and writes
 * generated script files for JsFunction settings. The detail, KPI and report passes then attach
 * rows to a widget that already exists under the provider's unique key, so they depend on the
 * widget pass running first. When a provider throws inside its try block, its work is rolled back
 * and the loop moves on to the next provider.
 */
using Microsoft.AspNetCore.SignalR.Core;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Ellano.Helpers;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Security.Principal;
using Ellano.Platform.Hubs;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Providers;
using RestSharp;
using Ellano.Data.Providers;
using RestSharp.Serializers;
using RestSharp.Authenticators;
using Ellano.Core.Logs;
using Ellano.Dependency;
using Ellano.Data.Cache;
using Ellano.Platform.Web;
using Ellano.Data.Expressions;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Attributes;
using Ellano.Platform.Extensions.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.TableHistories.Infos;
using Ellano.Platform.Keys;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Navigation.Entities;
using Ellano.Platform.Navigation.Infos;
using Ellano.Platform.Navigation.Providers;
using Ellano.Platform.Web.Entities;
using Ellano.Platform.Data;
using Ellano.Core.Helpers;
using Ellano.Extensions.Apps.Entities;

namespace Ellano.Platform.Navigation.Managers
{
    public partial class LayoutManager : BaseManager, ILayoutManager
    {

        #region Widget
        /// <summary>
        /// The request supplies the caller's identity and the transactions, and it is the template
        /// for every read request. The method reports success even when some providers were skipped
        /// after an exception.
        /// </summary>
        [ActionMethod(
          ApiName = "refresh widgets",
          UniqueName = "ellano_platform_widgets_refreshwidgets",
          MethodName = "refreshwidgets",
          PackageName = "ellano",
          AppName = "platform",
          ModuleName = "widgets",
          Description = "refresh widgets"
          )]
        public ActionResponse RefreshWidgets(ActionRequest request)
        {
            // Copied into a local so the four type scans below read as one group.
            IReflectionHelper reflectorhelper = _reflectionHelper;
            // Resolved from the container once and reused by the detail, KPI and report passes to
            // turn a provider's report unique id into a ReportId.
            IReportManager reportmanager = DependencyConfig.Resolve<IReportManager>();

            // These lists hold types, not instances. Each type is instantiated later with
            // Activator, once per interface it is used through.
            var normalWidgets = reflectorhelper.FindClassesOfType<IWidgetProvider>(false);
            var detailWidgets = reflectorhelper.FindClassesOfType<IDetailWidgetProvider>(false);
            var kpiWidgets = reflectorhelper.FindClassesOfType<IKPIWidgetProvider>(false);
            var reportWidgets = reflectorhelper.FindClassesOfType<IReportWidgetProvider>(false);


            // Unlike the scans above, these are resolved instances. A widget provider is paired
            // with the configuration whose UniqueKey string equals its own, and at most the first
            // match is used.
            var appConfigurations = reflectorhelper.ResolveAll<IAppConfiguration>();

            // Update widget details
            foreach (var normalWidget in normalWidgets)
            {
                // Each provider gets its own transaction scope. Commit and rollback only happen
                // when this scope started the transaction, so an enclosing transaction on the
                // request is left for its owner to finish.
                using (RequestTransaction tran = request.BeginTransaction())
                {
                    // Passing true lets a non-public parameterless constructor be used. This call
                    // and the lookups below sit before the try block, so an exception here leaves
                    // the whole method instead of skipping this provider.
                    var classObj = Activator.CreateInstance(normalWidget, true);
                    var widgetProvider = classObj as IWidgetProvider;
                    // Reads go through this derived select request, while saves use the original
                    // request. Filters set on it later stay in place for the rest of this
                    // provider's iteration.
                    var req = SelectRequest.FromRequest(request);
                    var appConfiguration = appConfigurations.Where(a => a.UniqueKey.ToString() == widgetProvider.UniqueKey.ToString()).FirstOrDefault();
                    try
                    {

                        // The widget is found by the provider's unique key, the layout by its
                        // unique name and the design by its name. A missing layout or design later
                        // becomes id 0 on the widget.
                        var widgetEntityResp = GetWidget(req, widgetProvider.UniqueKey.ToString());
                        var widgetLayoutResp = GetWidgetLayout(req, widgetProvider.WidgetLayoutUniqueName);
                        var widgetDesignResp = GetWidgetDesign(req, widgetProvider.WidgetDesignName);
                        // Collects the comma-separated list of generated script paths. It stays
                        // empty when no JsFunction settings exist, and in that case the widget's
                        // Js column is saved as empty.
                        var jsStr = "";
                        var widgetEntity = new WidgetEntity();

                        // A widget with no existing row is created with the provider key as
                        // UniqueId, the calling user as creator, the current UTC time and statusid
                        // 1.
                        if (widgetEntityResp.Result == null)
                        {

                            var identity = request.Identity;
                            widgetEntity = new WidgetEntity() { __IsNewEntity = true, UniqueId = widgetProvider.UniqueKey.ToString(), createdby = identity.UserId, createddate = DateTime.UtcNow, statusid = 1 };
                        }
                        else
                        {

                            // An existing row is loaded in full by its id, so only the fields
                            // assigned below change on save.
                            widgetEntity = _repository.Get<WidgetEntity>(req, widgetEntityResp.Result.WidgetId);
                        }

                        // Script files are only produced for providers that have a matching app
                        // configuration object.
                        if (appConfiguration != null)
                        {
                            // Resolved against the process's current directory. The path is only
                            // switched to the client project inside the loop, but when there are
                            // no configurations nothing is written, so the unswitched path is
                            // never used for writing.
                            var webclientPath = Path.GetFullPath("Widgets");


                            // Maps each script file name to the accumulated DynamicJs text that
                            // will become its body.
                            Dictionary<string, string> _widgetconfigsdic = new Dictionary<string, string>();


                            var i = 0;
                            // Zero until the first path is added to jsStr, so the first entry gets
                            // no leading comma.
                            var flag = 0;
                            var configurations = appConfiguration.GetAppConfigurations();
                            if (configurations != null)
                            {
                                foreach (var appconfig in configurations)
                                {

                                    var appconfiguration = appconfig;
                                    // Swaps the server project segment for the client one so the
                                    // scripts land where the client serves them. Repeating the
                                    // replace is harmless once it has been done.
                                    webclientPath = webclientPath.Replace("Web.Server","Web.Client");
                                    // Only the first comma-separated part of SettingUrl names the
                                    // file. For example, "sales.js,extra" gives "sales.js".
                                    var widgetfilename = appconfiguration.SettingUrl.Split(',')[0];
                                    var fileloc = Path.Combine(webclientPath, widgetfilename);

                                    // Every configured file is deleted before anything is written,
                                    // whatever its SettingUrlType. The write below appends, so
                                    // without this step each refresh would stack another copy of
                                    // the script.
                                    if (File.Exists(fileloc))
                                        File.Delete(fileloc);

                                    // Only JsFunction settings contribute script text. Other types
                                    // just have their old file removed.
                                    if (appconfiguration.SettingUrlType == SettingUrlType.JsFunction)
                                    {
                                        // Checks whether this file name has been seen already in
                                        // this provider's settings.
                                        var fileexists = _widgetconfigsdic.Where(x => x.Key == widgetfilename);
                                        if (fileexists.ToList().Count == 0)
                                        {
                                            // First setting for a file: it stores the script and
                                            // adds the path to jsStr. Settings a.js, b.js, a.js
                                            // give jsStr "Widgets/a.js,Widgets/b.js", with no
                                            // duplicate path.
                                            _widgetconfigsdic.Add(widgetfilename, appconfiguration.DynamicJs);
                                            if (flag == 0)
                                            {
                                                jsStr = "Widgets/" + widgetfilename;
                                                flag = 1;
                                            }
                                            else
                                                jsStr = jsStr + ",Widgets/" + widgetfilename;
                                        }
                                        else
                                        {
                                            // A later setting for the same file is joined to the
                                            // stored text with a comma and newline. For example,
                                            // "x:1" then "z:3" become "x:1,\nz:3".
                                            var joinedValue = fileexists.ToList()[0].Value + ",\n" + appconfiguration.DynamicJs;
                                            var existingKey = fileexists.ToList()[0].Key;
                                            // Dictionary values cannot be replaced by Add on an
                                            // existing key, so the entry is removed and added
                                            // again with the joined text.
                                            _widgetconfigsdic.Remove(existingKey);
                                            _widgetconfigsdic.Add(existingKey, joinedValue);
                                        }

                                    }
                                }
                            }
                            // The folder is only created when there is at least one script to
                            // write.
                            if (_widgetconfigsdic.Count > 0)
                            {

                                if (!Directory.Exists(webclientPath))
                                {
                                    Directory.CreateDirectory(webclientPath);
                                }

                                foreach (var items in _widgetconfigsdic)
                                {
                                    // The object name is the file name up to its first dot,
                                    // trimmed. "a.js" gives "a", and "my.widget.js" gives "my".
                                    var filenametoformat = (items.Key.Split('.')[0]).Trim() + "={";
                                    // Writes a single assignment such as "Widget_a={x:1,\nz:3};".
                                    // The file was deleted above, so the append leaves just this
                                    // text.
                                    File.AppendAllText(Path.Combine(webclientPath, items.Key), "Widget_" + filenametoformat + items.Value + "};");
                                }
                            }
                        }

                        // Provider metadata overwrites the stored widget each time, so a change
                        // made only in the database is lost on the next refresh. The enum values
                        // and the width are stored as ints.
                        widgetEntity.WidgetTypeId = (int)widgetProvider.WidgetType;
                        widgetEntity.WidgetFormatId = (int)widgetProvider.WidgetFormat;
                        widgetEntity.WidgetName = widgetProvider.Title;
                        widgetEntity.Notes = widgetProvider.Description;
                        widgetEntity.WidgetUrl = widgetProvider.FilePath;
                        widgetEntity.IconName = widgetProvider.IconName;
                        widgetEntity.Width = (int)widgetProvider.Width;
                        widgetEntity.IsMandatory = widgetProvider.IsMandatory;
                        widgetEntity.ThumbImgUrl = widgetProvider.ThumbImageUrl;
                        widgetEntity.ImageUrl = widgetProvider.ImageUrl;
                        // A layout or design that cannot be found is stored as 0 rather than
                        // failing the provider.
                        widgetEntity.WidgetLayoutId = widgetLayoutResp.Result == null ? 0 : widgetLayoutResp.Result.WidgetLayoutId;
                        widgetEntity.WidgetDesignId = widgetDesignResp.Result == null ? 0 : widgetDesignResp.Result.WidgetDesignId;
                        widgetEntity.Js = jsStr;
                        widgetEntity.IsFilterable = widgetProvider.IsFilterable;
                        widgetEntity.Parameter = widgetProvider.Parameter;
                        // The saved entity replaces the local one so that later steps use the id
                        // assigned by the save.
                        var saveresp = _repository.Save<WidgetEntity>(request, widgetEntity);
                        widgetEntity = saveresp.Result;

                        // All remaining steps for this provider need a saved row. A null result
                        // skips them but still commits.
                        if (saveresp.Result != null)
                        {
                            // Links to app providers are only written when the saved widget has a
                            // non-zero id.
                            if (widgetEntity.__Id != 0)
                            {
                                if (widgetProvider.AppProviders != null && widgetProvider.AppProviders.Count > 0)
                                {
                                    // Upserts one link row per app unique key, keyed by that key
                                    // and the widget id. Null keys are skipped, and links for keys
                                    // no longer listed are left in place.
                                    foreach (var thisUniqueKey in widgetProvider.AppProviders)
                                    {

                                        if (thisUniqueKey != null)
                                        {
                                            // Finds an existing link for this app and widget so
                                            // that it is updated rather than duplicated.
                                            var getresp = GetAppWidgetProvider(req, thisUniqueKey.ToString(), widgetEntity.__Id);
                                            AppWidgetProviderEntity portProvider = null;
                                            if (getresp.Result == null)
                                            {


                                                portProvider = new AppWidgetProviderEntity() { __IsNewEntity = true };
                                            }
                                            else
                                            {

                                                portProvider = _repository.Get<AppWidgetProviderEntity>(req, getresp.Result.AppWidgetProviderId);
                                            }
                                            portProvider.AppUniqueId = thisUniqueKey.ToString();
                                            portProvider.WidgetId = widgetEntity.__Id;

                                            // The save result is not checked. A failed link save
                                            // does not stop the remaining links.
                                            var resp = _repository.Save<AppWidgetProviderEntity>(request, portProvider);
                                        }
                                    }
                                }
                            }
                            // Reloads the widget by id to get its WidgetId and VersionGuid. A null
                            // result makes the configuration steps below throw, which rolls back
                            // this provider.
                            var widget = GetWidget(req, widgetEntity.__Id);
                            // ADD/ UPDATE AppConfigurations Strats HERE
                            if (appConfiguration != null)
                            {
                                var _appManager = DependencyConfig.Resolve<IAppManager>();
                                var appReq = SelectRequest.FromRequest(request);
                                //To delete the app config if it is removed from provider

                                var appConfigResp = _appManager.GetAppConfigurationsByWidgetId(appReq, widget.Result.WidgetId);

                                var configs = appConfiguration.GetAppConfigurations();
                                // map to remained configuration in widget provider based on unique id found in databes
                                if (configs != null)
                                {
                                    // Deletes the stored configurations whose UniqueId is no
                                    // longer among the provider's keys. Stored k1, k2, k3 against
                                    // provider k1, k3 deletes only k2. Nothing is deleted when the
                                    // provider returns null.
                                    var diffids = new HashSet<string>(configs.Select(p => p.UniqueKey.ToString()));
                                    var toDelete = appConfigResp.Result.Where(a => !diffids.Contains(a.UniqueId)).ToList();
                                    if (toDelete.Count !=0)
                                    {
                                        foreach (var config in toDelete)
                                        {
                                            _appManager.DeleteAppConfiguration(request, config.AppConfigurationId);
                                        }
                                    }
                                    foreach (var config in configs)
                                    {
                                        // A null app name becomes an empty string before the
                                        // installed apps are looked up.
                                        var appname = config.AppName == null ? "" : config.AppName.ToString();
                                        var installedApps = _appManager.GetInstalledApps(appReq, appname);
                                        // A non-null response writes one configuration per
                                        // installed app. A response with an empty result writes
                                        // nothing and does not fall through to the branch below.
                                        if (installedApps != null)
                                        {

                                            foreach (var insapp in installedApps.Result)
                                            {
                                                // Builds the full configuration for this installed
                                                // app. Optional form keys become empty strings, and
                                                // the role setting is stored as text.
                                                var appconfigtoupdate = new Ellano.Platform.Apps.Requests.AppConfiguration()
                                                {
                                                    InstalledAppId = insapp.InstalledAppId,
                                                    SettingName = config.SettingName,
                                                    SettingUrl = config.SettingUrl,
                                                    Permission = config.Permission,
                                                    RoleSetting = config.RoleSetting.ToString(),
                                                    UniqueId = config.UniqueKey.ToString(),
                                                    AppConfigType = config.AppConfigType,
                                                    WidgetId = widget.Result.WidgetId,
                                                    InstalledAppGuid = insapp.VersionGuid,
                                                    IsDefault = config.IsDefault,
                                                    Icon = config.Icon,
                                                    AppName = appname,
                                                    JsFunction = config.JsFunction,
                                                    Ungrouped = config.Ungrouped,
                                                    PropertyIndex = config.PropertyIndex,
                                                    SettingUrlType = config.SettingUrlType,
                                                    FormUniqueId = config.FormUniqueKey == null ? "" : config.FormUniqueKey.ToString(),
                                                    FormAppName = config.FormAppName == null ? "" : config.FormAppName.ToString(),
                                                    SettingDesignHtml = config.SettingDesignHtml,
                                                    FormPrimaryColumn = config.FormPrimaryColumn,
                                                    DynamicJs = config.DynamicJs

                                                };

                                                // Looks for an existing row for this unique id,
                                                // limited to this installed app and this widget. The
                                                // filter stays on req for later reads in this
                                                // iteration.
                                                var filter = Exp.Eq("installedappid", appconfigtoupdate.InstalledAppId);
                                                filter = filter & Exp.Eq("widgetid", appconfigtoupdate.WidgetId);
                                                req.Filter(filter);

                                                var getresp = _appManager.GetConfiguration(req, appconfigtoupdate.UniqueId);
                                                if (getresp.Result != null)
                                                {
                                                    // Carrying the existing id makes the save update
                                                    // that row. Without it, the save leaves the id
                                                    // unset, giving a new configuration.
                                                    appconfigtoupdate.AppConfigurationId = getresp.Result.AppConfigurationId;
                                                }

                                                _appManager.SaveAppConfiguration(request, appconfigtoupdate);
                                            }

                                        }
                                        //modified for updating decouple records in widgets
                                        else if (installedApps == null && widget.Result.VersionGuid != null)
                                        {
                                            var appconfigtoupdate = new Ellano.Platform.Apps.Requests.AppConfiguration()
                                            {
                                                InstalledAppId = 0,
                                                SettingName = config.SettingName,
                                                SettingUrl = config.SettingUrl,
                                                Permission = config.Permission,
                                                RoleSetting = config.RoleSetting.ToString(),
                                                UniqueId = config.UniqueKey.ToString(),
                                                AppConfigType = config.AppConfigType,
                                                WidgetId = widget.Result.WidgetId,
                                                InstalledAppGuid = null,
                                                IsDefault = config.IsDefault,
                                                Icon = config.Icon,
                                                AppName = appname,
                                                JsFunction = config.JsFunction,
                                                Ungrouped = config.Ungrouped,
                                                PropertyIndex = config.PropertyIndex,
                                                SettingUrlType = config.SettingUrlType,
                                                FormUniqueId = config.FormUniqueKey == null ? "" : config.FormUniqueKey.ToString(),
                                                FormAppName = config.FormAppName == null ? "" : config.FormAppName.ToString(),
                                                SettingDesignHtml = config.SettingDesignHtml,
                                                FormPrimaryColumn = config.FormPrimaryColumn

                                            };

                                            // Without an installed app, an existing row is matched
                                            // on the widget id and unique id only.
                                            var filter = Exp.Eq("widgetid", appconfigtoupdate.WidgetId);
                                            req.Filter(filter);

                                            var getresp = _appManager.GetConfiguration(req, appconfigtoupdate.UniqueId);
                                            if (getresp.Result != null)
                                            {
                                                appconfigtoupdate.AppConfigurationId = getresp.Result.AppConfigurationId;
                                            }

                                            // Saves through the app manager, either inserting or
                                            // updating depending on the id set above.
                                            _appManager.SaveAppConfiguration(request, appconfigtoupdate);
                                        }
                                    }
                                }
                            }
                            // ADD/ UPDATE AppConfigurations Ends HERE


                            // ADD/ UPDATE WidgetSettings Strats HERE
                            if (widgetProvider.WidgetSettings != null)
                            {
                                // Each setting is upserted by its name and the widget id. Settings
                                // the provider no longer lists are not deleted, unlike app
                                // configurations.
                                var widgetSettings = widgetProvider.WidgetSettings;
                                if (widgetSettings != null)
                                {
                                    WidgetSettingEntity widgetSettingEntity = null;
                                    foreach (var widgetSetting in widgetSettings)
                                    {
                                        var getresp = GetWidgetSetting(req, widgetSetting.SettingName, widgetEntity.__Id);
                                        // A null response and a null result both count as not
                                        // found and lead to a new entity.
                                        if (getresp == null || getresp.Result == null)
                                        {
                                            widgetSettingEntity = new WidgetSettingEntity() { __IsNewEntity = true };
                                        }
                                        else
                                        {
                                            widgetSettingEntity = _repository.Get<WidgetSettingEntity>(req, getresp.Result.WidgetSettingId);
                                        }
                                        // The widget id, name, value, display text and required
                                        // flag always come from the provider, overwriting stored
                                        // values.
                                        widgetSettingEntity.WidgetId = widgetEntity.__Id;
                                        widgetSettingEntity.SettingName = widgetSetting.SettingName;
                                        widgetSettingEntity.SettingValue = widgetSetting.SettingValue;
                                        widgetSettingEntity.DisplayText = widgetSetting.DisplayText;
                                        widgetSettingEntity.IsRequired = widgetSetting.IsRequired;

                                        var resp = _repository.Save<WidgetSettingEntity>(request, widgetSettingEntity);
                                    }
                                }
                            }

                            // ADD/ UPDATE WidgetSettings Ends HERE

                        }
                    }
                    catch (Exception ex)
                    {
                        // The exception is discarded. Rolling back undoes this provider's database
                        // writes, but script files already written or deleted stay as they are.
                        if (tran.StartedLocal) request.RollbackTransaction();
                        // Skips the commit below, and disposing the transaction scope ends this
                        // iteration.
                        continue;
                    }
                    // Reached only when no exception escaped the try block.
                    if (tran.StartedLocal) request.CommitTransaction();
                }
            }
            // End Update Widgets


            // Update Detail Widgets
            if (detailWidgets != null)
            {
                // A detail widget only updates rows tied to a widget row that already exists with
                // the same unique key, normally one written by the pass above.
                foreach (var detailWidget in detailWidgets)
                {
                    using (RequestTransaction tran = request.BeginTransaction())
                    {
                        try
                        {

                            // The same type is instantiated twice, once per interface. If the type
                            // does not also implement IWidgetProvider, the cast throws and the
                            // catch skips it.
                            var detailWidgetProvider = (IDetailWidgetProvider)Activator.CreateInstance(detailWidget, true);
                            var widgetProvider = (IWidgetProvider)Activator.CreateInstance(detailWidget, true);

                            var req = SelectRequest.FromRequest(request);
                            // Providers whose widget row is missing are left alone and their
                            // transaction is committed with no writes.
                            var widgetEntityResp = GetWidget(req, widgetProvider.UniqueKey.ToString());

                            if (widgetEntityResp.Result != null)
                            {
                                var detailsWidgetResp = GetDetailsWidget(req, widgetEntityResp.Result.WidgetId);
                                var widgetLayoutResp = GetWidgetLayout(req, widgetProvider.WidgetLayoutUniqueName);
                                var widgetDesignResp = GetWidgetDesign(req, widgetProvider.WidgetDesignName);
                                // A report that cannot be found leaves ReportId as 0 on the detail
                                // widget.
                                var widgetReportResp = reportmanager.GetReport(req, detailWidgetProvider.ReportUniqueId.ToString());
                                var detailWidgetEntity = new DetailsWidgetEntity();
                                if (detailsWidgetResp.Result == null)
                                {

                                    var identity = request.Identity;
                                    // A new detail widget records the calling user, the current
                                    // UTC time and statusid 1.
                                    detailWidgetEntity = new DetailsWidgetEntity() { __IsNewEntity = true, createdby = identity.UserId, createddate = DateTime.UtcNow, statusid = 1 };
                                }
                                else
                                {

                                    // Clears any filter on the read request before loading by id,
                                    // so earlier filters cannot hide the row.
                                    req.Filter(null);
                                    detailWidgetEntity = _repository.Get<DetailsWidgetEntity>(req, detailsWidgetResp.Result.DetailWidgetId);
                                }
                                detailWidgetEntity.Title = widgetProvider.Title;
                                detailWidgetEntity.UniqueId = widgetProvider.UniqueKey.ToString();
                                detailWidgetEntity.LayoutUniqueId = widgetProvider.WidgetLayoutUniqueName;
                                detailWidgetEntity.WidgetLayoutId = widgetLayoutResp.Result == null ? 0 : widgetLayoutResp.Result.WidgetLayoutId;
                                detailWidgetEntity.WidgetDesignId = widgetDesignResp.Result == null ? 0 : widgetDesignResp.Result.WidgetDesignId;
                                detailWidgetEntity.WidgetId = widgetEntityResp.Result.WidgetId;
                                detailWidgetEntity.ReportId = widgetReportResp.Result == null ? 0 : widgetReportResp.Result.ReportId;
                                detailWidgetEntity.Parameters = detailWidgetProvider.Parameter;
                                // DesignUniqueId is always stored as the literal "0".
                                detailWidgetEntity.DesignUniqueId = "0";
                                detailWidgetEntity.LinkUrl = detailWidgetProvider.LinkUrl;
                                detailWidgetEntity.Icon = detailWidgetProvider.Icon;
                                var saveResp = _repository.Save<DetailsWidgetEntity>(request, detailWidgetEntity);
                                // The saved entity supplies the id used for properties below. A
                                // null save result makes that step throw and roll back.
                                detailWidgetEntity = saveResp.Result;


                                // ADD/ UPDATE DetailsWidgetProperties Strats HERE
                                if (detailWidgetProvider.DetailWidgetProperties().Count > 0)
                                {
                                    var widgetProperties = detailWidgetProvider.DetailWidgetProperties();
                                    var getresp = GetDetailWidgetProperties(req, detailWidgetEntity.__Id);
                                    // Stored properties whose label no longer appears in the
                                    // provider are deleted. Stored Total, Count against provider
                                    // Total removes Count.
                                    var diffids = new HashSet<string>(widgetProperties.Select(p => (p.Label.ToString())));
                                    var toDelete = getresp.Result.Where(a => !diffids.Contains(a.Label)).ToList();
                                    if (toDelete.Count !=0)
                                    {
                                        foreach (var config in toDelete)
                                        {
                                            DeleteWidgetDesignProperty(request, config.DetailsWidgetPropertyId);
                                        }
                                    }
                                    foreach (var detailWidgetProperty in detailWidgetProvider.DetailWidgetProperties())
                                    {
                                        var identity = request.Identity;

                                        // Rather than loading the stored row, an existing property
                                        // is updated by marking a fresh entity as not new and
                                        // giving it the stored id.
                                        var getdetailProp = GetDetailWidgetProperties(req, detailWidgetEntity.__Id, detailWidgetProperty.Label);
                                        // On update this entity carries the current user and time
                                        // as creator fields, since it is built fresh for both
                                        // cases.
                                        var detailWidgetPropertyEntity = new DetailsWidgetPropertyEntity() { __IsNewEntity = true, createdby = identity.UserId, createddate = DateTime.UtcNow, statusid = 1 };
                                        detailWidgetPropertyEntity.DetailWidgetId = detailWidgetEntity.__Id;

                                        if (getdetailProp.Result != null)
                                        {
                                            detailWidgetPropertyEntity.__IsNewEntity = false;
                                            detailWidgetPropertyEntity.__Id = getdetailProp.Result.DetailsWidgetPropertyId;
                                        }
                                        detailWidgetPropertyEntity.DetailWidgetId = detailWidgetEntity.__Id;
                                        detailWidgetPropertyEntity.Label = detailWidgetProperty.Label;
                                        detailWidgetPropertyEntity.Value = detailWidgetProperty.Value;
                                        detailWidgetPropertyEntity.PropertyIndex = detailWidgetProperty.PropertyIndex;
                                        detailWidgetPropertyEntity.HyperLink = detailWidgetProperty.HyperLink;
                                        detailWidgetPropertyEntity.ConverterType = (int)detailWidgetProperty.ConverterType;
                                        detailWidgetPropertyEntity.ConverterValue = detailWidgetProperty.ConverterValue;

                                        // Each property is saved individually through the original
                                        // request, and the result is not checked.
                                        var res = _repository.Save<DetailsWidgetPropertyEntity>(request, detailWidgetPropertyEntity);
                                    }
                                }


                                // ADD/ UPDATE DetailsWidgetProperties Ends HERE
                            }
                        }
                        catch (Exception ex)
                        {
                            // A failure in any detail step undoes that provider's writes and moves
                            // to the next one.
                            if (tran.StartedLocal) request.RollbackTransaction();
                            continue;
                        }

                        // Commits only a transaction this scope started itself.
                        if (tran.StartedLocal) request.CommitTransaction();
                    }
                }
            }

            // End Detail Widgets


            // Update KPI Widgets
            if (kpiWidgets != null)
            {
                // KPI widgets follow the detail-widget pattern: one row per existing widget,
                // looked up by the widget id.
                foreach (var kpiWidget in kpiWidgets)
                {
                    using (RequestTransaction tran = request.BeginTransaction())
                    {
                        try
                        {

                            // Two instances of the same type, one per interface. A type that is
                            // not also an IWidgetProvider fails the cast and is skipped by the
                            // catch.
                            var kpiWidgetProvider = (IKPIWidgetProvider)Activator.CreateInstance(kpiWidget, true);
                            var widgetProvider = (IWidgetProvider)Activator.CreateInstance(kpiWidget, true);

                            var req = SelectRequest.FromRequest(request);

                            // No KPI row is written unless the widget pass, or an earlier run, has
                            // stored the widget.
                            var widgetEntityResp = GetWidget(req, widgetProvider.UniqueKey.ToString());

                            if (widgetEntityResp.Result != null)
                            {
                                var KPIWidgetResp = GetKPIWidget(req, widgetEntityResp.Result.WidgetId);
                                var widgetLayoutResp = GetWidgetLayout(req, widgetProvider.WidgetLayoutUniqueName);
                                var widgetDesignResp = GetWidgetDesign(req, widgetProvider.WidgetDesignName);
                                // The report is resolved by the KPI provider's report unique id. A
                                // missing report is stored as ReportId 0.
                                var widgetReportResp = reportmanager.GetReport(req, kpiWidgetProvider.ReportUniqueId.ToString());

                                var kpiWidgetEntity = new KPIWidgetEntity();
                                if (KPIWidgetResp.Result == null)
                                {

                                    var identity = request.Identity;
                                    kpiWidgetEntity = new KPIWidgetEntity() { __IsNewEntity = true, createdby = identity.UserId, createddate = DateTime.UtcNow, statusid = 1 };
                                }
                                else
                                {

                                    // Clears the read filter before loading the stored KPI row by
                                    // id.
                                    req.Filter(null);
                                    kpiWidgetEntity = _repository.Get<KPIWidgetEntity>(req, KPIWidgetResp.Result.KPIWidgetId);
                                }
                                kpiWidgetEntity.Title = widgetProvider.Title;
                                kpiWidgetEntity.UniqueId = widgetProvider.UniqueKey.ToString();
                                kpiWidgetEntity.WidgetLayoutId = widgetLayoutResp.Result == null ? 0 : widgetLayoutResp.Result.WidgetLayoutId;
                                kpiWidgetEntity.WidgetDesignId = widgetDesignResp.Result == null ? 0 : widgetDesignResp.Result.WidgetDesignId;
                                kpiWidgetEntity.WidgetId = widgetEntityResp.Result.WidgetId;
                                kpiWidgetEntity.ReportId = widgetReportResp.Result == null ? 0 : widgetReportResp.Result.ReportId;
                                // Parameter and icon come from the widget interface, while link,
                                // class and maximize settings come from the KPI interface.
                                kpiWidgetEntity.Parameter = widgetProvider.Parameter;
                                kpiWidgetEntity.LinkUrl = kpiWidgetProvider.LinkUrl;
                                kpiWidgetEntity.Class = kpiWidgetProvider.Class;
                                kpiWidgetEntity.IsMaximize = kpiWidgetProvider.IsMaximize;
                                kpiWidgetEntity.Icon = widgetProvider.IconName;

                                // The save result is not inspected. Only an exception stops this
                                // provider.
                                var saveResp = _repository.Save<KPIWidgetEntity>(request, kpiWidgetEntity);
                            }
                        }
                        catch (Exception ex)
                        {
                            // Rolls back only a transaction this scope started, then continues
                            // with the next KPI type.
                            if (tran.StartedLocal) request.RollbackTransaction();
                            continue;
                        }

                        // Commits when the KPI row was saved, or when there was nothing to save.
                        if (tran.StartedLocal) request.CommitTransaction();
                    }
                }
            }

            // End KPI Widgets


            // Update Report Widgets
            if (reportWidgets != null)
            {
                // Report widgets link a widget to a report and also copy the report id back onto
                // the widget row.
                foreach (var reportWidget in reportWidgets)
                {
                    using (RequestTransaction tran = request.BeginTransaction())
                    {
                        try
                        {

                            // Each interface gets its own instance. A failed cast is caught and
                            // skips the type.
                            var reportWidgetProvider = (IReportWidgetProvider)Activator.CreateInstance(reportWidget, true);
                            var widgetProvider = (IWidgetProvider)Activator.CreateInstance(reportWidget, true);

                            var req = SelectRequest.FromRequest(request);
                            // The widget must already exist under the provider's unique key, or
                            // nothing is written.
                            var widgetEntityResp = GetWidget(req, widgetProvider.UniqueKey.ToString());

                            if (widgetEntityResp.Result != null)
                            {
                                var reportWidgetResp = GetReportWidget(req, widgetEntityResp.Result.WidgetId);
                                // Unlike the detail and KPI passes, the report is looked up by the
                                // provider's UniqueId and its result is used without a null check.
                                // A report that cannot be found raises an exception, which rolls
                                // back this provider.
                                var widgetReportResp = reportmanager.GetReport(req, reportWidgetProvider.UniqueId.ToString());
                                var reportWidgetEntity = new ReportWidgetEntity();
                                if (reportWidgetResp.Result == null)
                                {

                                    var identity = request.Identity;
                                    reportWidgetEntity = new ReportWidgetEntity() { __IsNewEntity = true, createdby = identity.UserId, createddate = DateTime.UtcNow, statusid = 1 };
                                }
                                else
                                {

                                    req.Filter(null);
                                    // Clears the read filter before loading the existing
                                    // report-widget row by id.
                                    reportWidgetEntity = _repository.Get<ReportWidgetEntity>(req, reportWidgetResp.Result.ReportWidgetId);
                                }
                                reportWidgetEntity.ReportId = widgetReportResp.Result.ReportId;
                                reportWidgetEntity.WidgetId = widgetEntityResp.Result.WidgetId;
                                // Both writes share this transaction, so the report link and the
                                // widget's ReportId are committed or rolled back together.
                                var saveResp = _repository.Save<ReportWidgetEntity>(request, reportWidgetEntity);
                                //Update Report id in Widget
                                var widgetEntity = _repository.Get<WidgetEntity>(req, widgetEntityResp.Result.WidgetId);
                                widgetEntity.ReportId = widgetReportResp.Result.ReportId;
                                _repository.Save<WidgetEntity>(request, widgetEntity);
                            }
                        }
                        catch (Exception ex)
                        {
                            // On any exception the report link and the widget update are both
                            // undone, and the loop moves on.
                            if (tran.StartedLocal) request.RollbackTransaction();
                            continue;
                        }

                        // Commits the report link and widget update when both succeeded, or when
                        // no widget row existed.
                        if (tran.StartedLocal) request.CommitTransaction();
                    }
                }
            }

            // End Report Widgets
            return ActionResponse.CreateSuccessResponse("Updated successfully", null);
        }
        #endregion
    }
}
