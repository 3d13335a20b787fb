/*
 * Saves a widget and everything hanging off it inside one request transaction. After validation it
 * loads the widget by id or unique id, or creates it. It writes generated JavaScript files for
 * JsFunction app settings into a client "Widgets" folder, copies the request fields onto the
 * entity and saves it. It then deletes the layout-specific sub-record left by a previous layout
 * and saves the one for the current layout type. Finally it syncs app configurations and app
 * widget providers for the saved widget id and commits only if this call started the transaction.
 * IsPathWithin keeps file deletes and writes under an expected base folder.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel.DataAnnotations;
using System.IO;
using System.Linq;
using System.Text.Json;
using System.Web;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Extensions.Apps.Entities;
using Ellano.Platform.Apps.Enums;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Attributes;
using Ellano.Platform.Data.Entities;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Infos;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Helpers;
using Ellano.Platform.Managers;
using Ellano.Platform.ModuleTypes.Managers;
using Ellano.Platform.Navigation.Enums;
using Ellano.Platform.Navigation.Infos;
using Ellano.Platform.Navigation.Requests;
using Ellano.Platform.Security;
using Ellano.Platform.Services.Infos;
using Ellano.Platform.Navigation.Entities;

namespace Ellano.Platform.Navigation.Managers
{
    public partial class LayoutManager : BaseManager, ILayoutManager
    {


        #region Save Widget    


        /// <summary>
        /// Registers the method as an action under these API, app, module and unique names.
        /// </summary>
        [ActionMethod(ApiName = "Save Widget", AppName = "platform", ModuleName = "widgets", MethodName = "savewidget", PackageName = "ellano", Description = "Save Widget", UniqueName = "ellano_navigation_widget_save")]

        public ActionResponse<Infos.Widget> SaveWidget(ActionRequest request, Requests.Widget obj)
        {
            // Validation runs before any transaction, lookup or file work, so a rejected request
            // changes nothing.
            var responseall = obj.Validate(request);

            if (responseall.Status == ResponseStatus.Error)
            {
                var response = new ActionResponse<Infos.Widget>();
                // The validation failure comes back with code "1" and the validator's message; the
                // failed-save path further down uses "500" instead.
                response.Code = "1";
                response.Message = responseall.Message;
                response.Status = ResponseStatus.Error;
                return response;
            }

            else
            {
                var oldlayout = 0L;

                WidgetEntity widget = null;
                // Resolved once and reused for installed-app lookups, configuration sync and
                // provider sync.
                var _appmanager = DependencyConfig.Resolve<IAppManager>();

                using (RequestTransaction trans = request.BeginTransaction())
                {
                    SelectRequest selectRequest = SelectRequest.FromRequest(request);

                    var manualdesign = "";
                    // Looking the widget up by unique id lets a request with WidgetId 0 update an
                    // existing widget that has the same unique id, instead of inserting a second
                    // one.
                    var widgetobj = GetWidget(selectRequest, obj.UniqueId);


                    // A new entity is made only when no id is given and the unique id matches
                    // nothing.
                    if (obj.WidgetId == 0 && widgetobj.Result == null)
                    {
                        widget = new WidgetEntity();
                        widget.__IsNewEntity = true;
                    }
                    else
                    {
                        var widgetid = obj.WidgetId;
                        // Example: WidgetId 0 with a unique id that matches stored widget 42 loads
                        // and updates widget 42.
                        if (obj.WidgetId == 0)
                        {
                            widgetid = widgetobj.Result.WidgetId;
                        }
                        widget = _repository.Get<WidgetEntity>(selectRequest, widgetid);
                        oldlayout = widget.WidgetLayoutId;
                    }

                    if (obj.AppConfigurationData != null)
                    {

                    
                    string Path = System.IO.Path.GetFullPath("Widgets");
                    // Maps each script file name to its accumulated JavaScript body. Settings that
                    // share a file are merged into one entry.
                    Dictionary<string, string> myDictList = new Dictionary<string, string>() { };
                    // Flags whether the first file has already gone into manualdesign, so every
                    // later file gets a leading comma.
                    int index = 0;
                    // Generate Script
                    for (int i = 0; i < obj.AppConfigurationData.Count; i++)
                    {
                        Ellano.Platform.Apps.Requests.AppConfiguration item = obj.AppConfigurationData[i];
                      
                        Path = Path.Replace("Web.Server", "Web.Client");
                        // Only the first comma-separated part of SettingUrl names the file, e.g.
                        // "chart.js,extra" gives "chart.js".
                        var filename = item.SettingUrl.Split(',')[0];
                        // ckeck existing file
                        var filePath = System.IO.Path.Combine(Path, filename);
                        // Skips settings whose file name resolves outside the Widgets folder, such
                        // as "../x.js".
                        if (!IsPathWithin(Path, filePath))
                            continue;
                        if (File.Exists(filePath))
                            File.Delete(filePath);

                        // Only JsFunction settings contribute script text and entries in
                        // widget.Js.
                        if (item.SettingUrlType == SettingUrlType.JsFunction)
                        {
                                // check duplicate settings file by settingurl
                            
                            var kvp = myDictList.Where(x => x.Key == filename);
                            // Holds zero or one entry, because dictionary keys are unique.
                            List<KeyValuePair<string, string>> email = kvp.ToList();
                            if (email.Count == 0)
                            {
                                // The first setting for a file adds it to the dictionary and to
                                // manualdesign once, so duplicates never repeat the path.
                                myDictList.Add(filename, item.DynamicJs);

                                    // Append value to Js
                                    if (index == 0)
                                    {
                                        manualdesign = "Widgets/" + filename;
                                        index = 1;
                                    }
                                    else
                                        manualdesign = manualdesign + ",Widgets/" + filename;


                                }
                                else
                                {

                                // A second setting for the same file appends its script after
                                // ",\n", e.g. "a:1" then "b:2" gives "a:1,\nb:2".
                                var dynamicjs = email.ToList()[0].Value + ",\n" + item.DynamicJs;

                                // Remove it
                                var key = email.ToList()[0].Key;
                                // Removing and then re-adding the key replaces the stored body
                                // with the merged one.
                                myDictList.Remove(key);

                                // Add it
                                myDictList.Add(key, dynamicjs);
                                   

                                }
                            }
                        }

                        // Files are written only after the loop, once per distinct name, and the
                        // folder is created if needed.
                        if (myDictList.Count > 0)
                        {
                            if (!Directory.Exists(Path))
                            {
                                Directory.CreateDirectory(Path);
                            }
                            foreach (KeyValuePair<string, string> pair in myDictList)
                            {
                                // The object name is the text before the first dot. "chart.js"
                                // with body "a:1" is written as "Widget_chart={a:1};", and
                                // "my.chart.js" would give "Widget_my={...};".
                                var function = pair.Key.Split('.')[0].Trim() + "={";
                                File.AppendAllText(System.IO.Path.Combine(Path, pair.Key), "Widget_" + function + pair.Value + "};");
                            }
                        }

                    }

                    // The same field copy serves both new and loaded entities, so an update
                    // overwrites every listed field with the request's values.
                    widget.WidgetName = obj.WidgetName;
                    widget.WidgetTypeId = obj.WidgetTypeId;
                    widget.WidgetDesignId = obj.WidgetDesignId;
                    widget.WidgetLayoutId = obj.WidgetLayoutId;
                    widget.WidgetFormatId = obj.WidgetFormatId;
                    widget.Width = obj.Width;
                    widget.IsMandatory = obj.IsMandatory;
                    widget.ImageUrl = obj.ImageUrl;
                    widget.WidgetUrl = obj.WidgetUrl;
                    widget.UniqueId = obj.UniqueId.Replace(" ", "_");
                    widget.ReportId = obj.ReportId;
                    widget.Highlighter = obj.Highlighter;
                    widget.IconName = obj.IconName;
                    widget.Parameter = obj.Parameters;
                    // Replaced on every save, so a request without AppConfigurationData leaves Js
                    // as "".
                    widget.Js = manualdesign;
                    widget.Height = obj.Height;
                    widget.X = obj.X;
                    widget.Y = obj.Y;
                    widget.StaticJsPath = obj.StaticJsPath;
                    // CssProperty is kept as JSON text.
                    widget.CssProperty = JsonSerializer.Serialize(obj.CssProperty);

                    // The saved entity replaces the local one so that __Id and versionguid reflect
                    // what was stored. An __Id of 0 is treated as a failed save.
                    var saveresponse = _repository.Save<WidgetEntity>(request, widget);
                    widget = saveresponse.Result;
                    if (widget.__Id == 0)
                    {
                        return ActionResponse<Infos.Widget>.CreateErrorResponse("500", obj.WidgetName + " saved failed");
                    }

                    var widgetrobj = GetWidget(selectRequest, widget.__Id);
                    // Response payload. Its ids are also what the layout sub-records and providers
                    // below are keyed to.
                    Infos.Widget p = new Infos.Widget();
                    p.WidgetId = widget.__Id;
                    p.WidgetLayoutId = widget.WidgetLayoutId;
                    p.WidgetDesignId = widget.WidgetDesignId;
                    p.VersionGuid = widget.versionguid;

                    // Cleanup runs only for an existing widget whose layout changed. The old
                    // layout's type picks the sub-record to remove.
                    if (oldlayout != 0 && oldlayout != obj.WidgetLayoutId)
                    {
                        // Remove old config
                        var oldlayotobj = GetWidgetLayoutById(selectRequest, oldlayout);
                        // Type 1 is handled as details: its property rows and its details row are
                        // both deleted using the DetailWidgetId.
                        if (oldlayotobj.Result.WidgetLayoutTypeId == 1)
                        {
                            var details = GetDetailsWidget(selectRequest, widget.__Id);
                            _repository.Delete<DetailsWidgetPropertyEntity>(request, details.Result.DetailWidgetId);
                            _repository.Delete<DetailsWidgetEntity>(request, details.Result.DetailWidgetId);
                        }
                        else if (oldlayotobj.Result.WidgetLayoutTypeId == 2)
                        {
                            var oldKpi = GetKPIWidget(selectRequest, widget.__Id);
                            if (oldKpi.Result != null)
                                _repository.Delete<KPIWidgetEntity>(request, oldKpi.Result.KPIWidgetId);
                        }
                        else if (oldlayotobj.Result.WidgetLayoutTypeId == 3)
                        {
                            var oldList = GetListWidget(selectRequest, widget.__Id);
                            if (oldList.Result != null)
                                _repository.Delete<ListWidgetEntity>(request, oldList.Result.ListWidgetId);
                        }

                    }

                    // A separate select request is used for the current layout lookup and the KPI
                    // lookup.
                    SelectRequest selectWidgetLayoutTypeRequest = SelectRequest.FromRequest(request);
                    var layotobj = GetWidgetLayoutById(selectWidgetLayoutTypeRequest, widget.WidgetLayoutId);
                    // If the layout id matches no layout, no sub-record is saved, but the widget
                    // itself stays saved.
                    if (layotobj.Result != null)
                    {

                        // Details layout. An existing DetailWidgetId is passed on so
                        // SaveDetailWidget gets the stored id; 0 is passed when there is none.
                        if (layotobj.Result.WidgetLayoutTypeId == 1)
                        {
                            // Details
                            var widgetdetails = GetDetailsWidget(selectRequest, p.WidgetId);
                            long DetailWidgetId = 0;
                            if (widgetdetails.Result != null)
                                DetailWidgetId = widgetdetails.Result.DetailWidgetId;

                            var linkUrl = "";
                            var icon = "";
                            // Only the first Data element is read, serialized back to JSON and
                            // deserialized. Without Data, the link and icon stay "".
                            if (obj.Data != null)
                            {
                                var DetailsData = JsonSerializer.Deserialize<Requests.DetailWidget>(obj.Data.FirstOrDefault().ToString());
                                linkUrl = DetailsData.LinkUrl;
                                icon = DetailsData.Icon;
                            }

                            Requests.DetailWidget detailWidget = new Requests.DetailWidget
                            {
                                WidgetLayoutId = p.WidgetLayoutId,
                                WidgetDesignId = p.WidgetDesignId,
                                UniqueId = obj.UniqueId,
                                DataListId = obj.ReportId,
                                Parameters = obj.Parameters,
                                WidgetId = p.WidgetId,
                                Title = obj.WidgetName,
                                DetailWidgetData = obj.DetailWidgetData,
                                DetailWidgetId = DetailWidgetId,
                                LinkUrl = linkUrl,
                                Icon = icon
                            };

                            SaveDetailWidget(request, detailWidget);
                        }
                        // List layout. Unlike the details branch, the first Data element is
                        // deserialized without a null check, so list widgets rely on Data being
                        // present.
                        if (layotobj.Result.WidgetLayoutTypeId == 3)
                        {
                            // List
                            var list = GetListWidget(selectRequest, p.WidgetId);
                            long ListWidgetId = 0;
                            if (list.Result != null)
                                ListWidgetId = list.Result.ListWidgetId;
                            var ListData = JsonSerializer.Deserialize<Requests.ListWidget>(obj.Data.FirstOrDefault().ToString());

                            Requests.ListWidget wdm = new Requests.ListWidget
                            {
                                WidgetLayoutId = p.WidgetLayoutId,
                                WidgetDesignId = p.WidgetDesignId,
                                DataListId = obj.DataListId,
                                Parameters = obj.Parameters,
                                WidgetId = p.WidgetId,
                                Title = obj.WidgetName,
                                UniqueId = obj.UniqueId,
                                IsSearchable = ListData.IsSearchable,
                                IsSortable = ListData.IsSortable,
                                IsPagination = ListData.IsPagination,
                                HeaderText = ListData.HeaderText,
                                TemplateText = ListData.TemplateText,
                                JS = ListData.JS,
                                Icon = ListData.Icon,
                                LinkUrl = ListData.LinkUrl,
                                ListWidgetId = ListWidgetId
                            };


                            SaveListWidget(request, wdm);
                        }
                        // KPI layout. The existing KPIWidgetId, or 0, is passed on the same way as
                        // for the other layouts.
                        if (layotobj.Result.WidgetLayoutTypeId == 2)
                        {
                            var Kpi = GetKPIWidget(selectWidgetLayoutTypeRequest, p.WidgetId);
                            long KpiId = 0;
                            if (Kpi.Result != null) KpiId = Kpi.Result.KPIWidgetId;
                            var kpiData = JsonSerializer.Deserialize<Requests.KPI>(obj.Data.FirstOrDefault().ToString());
                            string filepath = "";
                            // A file is handled only when FileData has content. The previous file
                            // at FilePath is deleted only if it resolves under "<current
                            // directory>/tenants".
                            if (kpiData.File != null)
                            {
                                if (!String.IsNullOrEmpty(kpiData.File.FileData))
                                {
                                    if (kpiData.File.FilePath != "" && !String.IsNullOrEmpty(kpiData.File.FilePath))
                                    {
                                        string path = Path.Combine(Directory.GetCurrentDirectory(), kpiData.File.FilePath);
                                        if (IsPathWithin(Path.Combine(Directory.GetCurrentDirectory(), "tenants"), path))
                                            File.Delete(path);
                                    }
                                    var serverpath = Ellano.Helpers.FileHelper.FileHelper.SaveFile(request, kpiData.File);
                                    // Keeps the stored path from "tenants" on, e.g.
                                    // "/srv/app/tenants/t1/kpi.png" becomes "tenants/t1/kpi.png".
                                    // Without file data, filepath stays "" and that is what goes
                                    // into Icon.
                                    filepath = serverpath.Substring(serverpath.IndexOf("tenants"));
                                }
                            }

                            Requests.KPI kwd = new Requests.KPI
                            {
                                WidgetLayoutId = p.WidgetLayoutId,
                                WidgetDesignId = p.WidgetDesignId,
                                ReportId = obj.ReportId,
                                Parameters = obj.Parameters,
                                UniqueId = obj.UniqueId,
                                WidgetId = p.WidgetId,
                                Title = obj.WidgetName,
                                Icon = filepath,
                                Color = kpiData.Color,
                                LinkReportId = kpiData.LinkReportId,
                                Selected_Columns = kpiData.Selected_Columns,
                                KPIWidgetId = KpiId,
                                Selected_Columns_Labels = kpiData.Selected_Columns_Labels,
                                KpiHeight = kpiData.KpiHeight
                            };
                            SaveKpiWidget(request, kwd);
                        }
                        // Report layout. It only links the report id to the widget, reusing an
                        // existing ReportWidgetId when there is one.
                        if (layotobj.Result.WidgetLayoutTypeId == 4)
                        {
                            // Report
                            var existingReportWidget = GetReportWidget(selectRequest, p.WidgetId);
                            long ReportWidgetId = 0;
                            if (existingReportWidget.Result != null)
                                ReportWidgetId = existingReportWidget.Result.ReportWidgetId;
                            Requests.ReportWidget wdm = new Requests.ReportWidget
                            {

                                ReportId = obj.ReportId,
                                ReportWidgetId = ReportWidgetId,
                                WidgetId = p.WidgetId
                            };

                            var reportwidget = SaveReportWidget(request, wdm);
                        }



                    }



                    // A non-empty configuration list is synced against the stored rows. An empty
                    // list instead deletes the ids named in DeleteConfigurationIds.
                    if (obj.AppConfigurationData != null)
                    {
                        if (obj.AppConfigurationData.Count > 0)
                        {
                            var formproperty = DependencyConfig.Resolve<IFormManager>();

                            // save configuration
                            Exp filterexp = Exp.Eq("installedappid", obj.AppConfigurationData[0].InstalledAppId);
                            SelectRequest configSelectRequest = SelectRequest.FromRequest(request);
                            configSelectRequest.Filter(filterexp);

                            var responseconfiguration = _appmanager.GetAppConfigurationsByWidgetId(configSelectRequest, widget.__Id);

                            List<Ellano.Platform.Apps.Requests.AppConfiguration> appconfiglist = new List<Ellano.Platform.Apps.Requests.AppConfiguration>();

                            foreach (Ellano.Platform.Apps.Requests.AppConfiguration item in obj.AppConfigurationData)
                            {
                                // Items with InstalledAppId 0 are left out of appconfiglist. They
                                // are neither saved nor counted as matches when stale rows are
                                // found.
                                if (item.InstalledAppId != 0)
                                {
                                    // The three enum fields are round-tripped through their string
                                    // names by Enum.Parse. FormInstalledAppId is always reset to
                                    // 0.
                                    Ellano.Platform.Apps.Requests.AppConfiguration config = new Ellano.Platform.Apps.Requests.AppConfiguration
                                    {
                                        SettingName = item.SettingName,
                                        SettingUrl = item.SettingUrl,
                                        RoleSetting = item.RoleSetting,
                                        LinkWidgetId = item.LinkWidgetId,
                                        Permission = (PermissionLevel)Enum.Parse(typeof(PermissionLevel), item.Permission.ToString()),
                                        AppConfigType = (AppConfigType)Enum.Parse(typeof(AppConfigType), item.AppConfigType.ToString()),
                                        Icon = item.Icon,
                                        IsDefault = item.IsDefault,
                                        InstalledAppId = item.InstalledAppId,
                                        Ungrouped = item.Ungrouped,
                                        FormId = item.FormId,
                                        JsFunction = item.JsFunction,
                                        PropertyIndex = item.PropertyIndex,
                                        DeleteConfigurationIds = item.DeleteConfigurationIds,
                                        UniqueId = item.UniqueId,
                                        WidgetId = widget.__Id,
                                        FormRoles = item.FormRoles,
                                        SettingUrlType = (SettingUrlType)Enum.Parse(typeof(SettingUrlType), item.SettingUrlType.ToString()),
                                        FormAppName = item.FormAppName,
                                        FormInstalledAppId = 0,
                                        FormPrimaryColumn = item.FormPrimaryColumn,
                                        SettingDesignHtml = item.SettingDesignHtml,
                                        DynamicJs = item.DynamicJs,
                                        AppPermissionId = item.AppPermissionId,
                                    };

                                    // When the form has properties, the first one's
                                    // PrimaryKeyColumn replaces the column sent in the request.
                                    var responsep = formproperty.GetFormPropertyByFormId(selectRequest, config.FormId);
                                    if (responsep.Result.Count > 0)
                                        config.FormPrimaryColumn = responsep.Result[0].PrimaryKeyColumn;

                                    if (config.InstalledAppId != 0)
                                    {
                                        var installedAppResponse = _appmanager.GetInstalledApp(selectRequest, config.InstalledAppId);
                                        config.InstalledAppGuid = installedAppResponse.Result.VersionGuid;
                                        // Example: org "org", module type "mt", module "mod", app
                                        // "My App", widget "Sales_Chart" and setting "Row Click"
                                        // give
                                        // "org_mt_mod_MyApp_AppConfiguration_Sales_Chart_RowClickMyApp".
                                        var uniqueid = installedAppResponse.Result.DevOrgName + "_" + installedAppResponse.Result.ModuleTypeName + "_" + installedAppResponse.Result.ModuleName + "_" + installedAppResponse.Result.AppTitle.Replace(" ", "") + "_AppConfiguration_" + widget.UniqueId + "_" + config.SettingName.Replace(" ", "") + installedAppResponse.Result.AppTitle.Replace(" ", "");
                                        config.UniqueId = uniqueid;
                                    }

                                    // Each item gets its own select request copied from
                                    // selectRequest, so the filter added below does not build up
                                    // on the shared one.
                                    SelectRequest Exisselect = SelectRequest.FromRequest(selectRequest);
                                    if (config.AppConfigurationId != 0)
                                    {
                                        var configresponse = _appmanager.GetAppConfigurationById(Exisselect, config.AppConfigurationId);
                                        if (configresponse.Result != null)
                                        {
                                            config.AppConfigurationId = configresponse.Result.AppConfigurationId;
                                        }

                                    }
                                    else
                                    {
                                        Exp filter1 = Exp.Eq("installedappid", config.InstalledAppId);
                                        filter1 &= Exp.Eq("widgetid", config.WidgetId);
                                        Exisselect.Filter(filterexp);
                                        var configresponse = _appmanager.GetConfiguration(Exisselect, config.UniqueId);
                                        if (configresponse.Result != null)
                                        {
                                            config.AppConfigurationId = configresponse.Result.AppConfigurationId;
                                        }
                                    }
                                    appconfiglist.Add(config);
                                }

                            }


                            // A stored row is deleted when no kept item matches its
                            // AppConfigurationId, InstalledAppId and WidgetId all together.
                            // Deletes happen before any saves.
                            var diffconfig = responseconfiguration.Result.Where(existing => !appconfiglist.Any(p2 => p2.AppConfigurationId == existing.AppConfigurationId && p2.InstalledAppId == existing.InstalledAppId && p2.WidgetId == existing.WidgetId)).ToList();
                            if (diffconfig.Count != 0)
                            {
                                foreach (var item in diffconfig)
                                {
                                    var delresponse = _appmanager.DeleteAppConfiguration(request, item.AppConfigurationId);

                                }
                            }

                            foreach (Ellano.Platform.Apps.Requests.AppConfiguration item in appconfiglist)
                            {
                                var cresponse = _appmanager.SaveAppConfiguration(request, item);
                            }
                        }
                        else
                        {
                            // delete configuration
                            if (!String.IsNullOrEmpty(obj.DeleteConfigurationIds))
                            {
                                // Blank parts are dropped, e.g. "12,,15," deletes 12 and 15. A
                                // non-numeric part makes Convert.ToInt64 throw.
                                var appconfigids = obj.DeleteConfigurationIds.Split(",");
                                var AppconfigIds = appconfigids.Where(x => !string.IsNullOrEmpty(x)).ToArray();
                                foreach (var item in AppconfigIds)
                                {
                                    var delresponse = _appmanager.DeleteAppConfiguration(request, Convert.ToInt64(item));

                                }
                            }
                        }
                    }


                    if (p.WidgetId != 0)
                    {
                        // Portlet WidgetProvider
                        if (obj.AppProviders == null || obj.AppProviders == "")
                        {
                            // With AppProviderIds the provider list is fully synced: stored
                            // providers not matched in the list are deleted first, then every
                            // listed entry is saved.
                            if (obj.AppProviderIds != null)
                            {
                                var appproviders = obj.AppProviderIds.Split(",");
                                appproviders = appproviders.Where(x => !string.IsNullOrEmpty(x)).ToArray();
                                var appProvider = GetAppWidgetProvider(selectRequest, p.WidgetId);
                                List<string> resid = new List<string>();
                                // Collects the ids of stored providers whose AppUniqueId does not
                                // appear among the requested values.
                                foreach (var item in appProvider.Result)
                                {
                                    var selectedAppId = appproviders.Where(x => x == item.AppUniqueId.ToString()).Select(x => x).FirstOrDefault();
                                    if (selectedAppId == null)
                                    {
                                        resid.Add(item.AppWidgetProviderId.ToString());
                                    }
                                }

                                foreach (var item in resid)
                                {
                                    _repository.Delete<AppWidgetProviderEntity>(request, Convert.ToInt64(item));
                                }


                                foreach (var item in appproviders)
                                {
                                    if (item != "")
                                    {
                                        // Each requested value is loaded as an installed app id.
                                        // The app's UniqueId becomes the provider key used for the
                                        // lookup and the save.
                                        var apps = _appmanager.GetInstalledApp(selectRequest, Convert.ToInt64(item));
                                        var ExistingProvider = GetAppWidgetProvider(selectRequest, apps.Result.UniqueId.ToString(), p.WidgetId);
                                        AppWidgetProviderEntity appRenderer = null;
                                        // A provider for this app and widget is updated if it
                                        // exists, otherwise created.
                                        if (ExistingProvider.Result == null)
                                        {
                                            appRenderer = new AppWidgetProviderEntity();
                                            appRenderer.__IsNewEntity = true;
                                        }
                                        else
                                        {
                                            appRenderer = _repository.Get<AppWidgetProviderEntity>(selectRequest, ExistingProvider.Result.AppWidgetProviderId);
                                        }

                                        if (apps.Result != null) appRenderer.InstalledAppId = apps.Result.InstalledAppId;
                                        appRenderer.AppUniqueId = apps.Result.UniqueId.ToString();
                                        appRenderer.WidgetId = p.WidgetId;
                                        _repository.Save<AppWidgetProviderEntity>(request, appRenderer);
                                    }
                                }
                            }
                        }
                        else
                        {
                            // With AppProviders the entries are app unique ids used directly. This
                            // path only adds or updates providers and never deletes any.
                            var appproviders = obj.AppProviders.Split(",");
                            foreach (var item in appproviders)
                            {
                                if (item != "")
                                {
                                    var ExistingProvider = GetAppWidgetProvider(selectRequest, item, p.WidgetId);
                                    AppWidgetProviderEntity appRenderer = null;
                                    if (ExistingProvider.Result == null)
                                    {
                                        appRenderer = new AppWidgetProviderEntity();
                                        appRenderer.__IsNewEntity = true;
                                    }
                                    else
                                    {
                                        appRenderer = _repository.Get<AppWidgetProviderEntity>(selectRequest, ExistingProvider.Result.AppWidgetProviderId);
                                    }

                                    appRenderer.AppUniqueId = item.ToString();
                                    appRenderer.WidgetId = p.WidgetId;

                                    _repository.Save<AppWidgetProviderEntity>(request, appRenderer);
                                }

                            }
                        }
                    }

                    // Commits only when this call opened the transaction. When a caller opened it,
                    // the caller is left to commit.
                    if (trans.StartedLocal) request.CommitTransaction();

                    return ActionResponse<Infos.Widget>.CreateSuccessResponse("Widget saved successfully", p);
                }
        }
        }

        /// <summary>
        /// Both paths are normalized with GetFullPath, so "..", "." and relative parts are resolved
        /// before the comparison. A trailing separator is added to the root so that "/a/Widgets"
        /// does not accept "/a/WidgetsX/f.js". The comparison is ordinal and case-sensitive, and
        /// the root folder itself does not count as within.
        /// </summary>
        private static bool IsPathWithin(string baseFolder, string candidate)
        {
            var root = System.IO.Path.GetFullPath(baseFolder);
            if (!root.EndsWith(System.IO.Path.DirectorySeparatorChar.ToString()))
                root += System.IO.Path.DirectorySeparatorChar;
            var full = System.IO.Path.GetFullPath(candidate);
            return full.StartsWith(root, StringComparison.Ordinal);
        }

        #endregion Save Widget    

    }
}
