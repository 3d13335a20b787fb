/*
 * Exports stored widget designs into serializable Widget provider objects, and imports a widget
 * from an XML file. ExportWidgetLayoutAsync loads a layout, branches on its type id to one of
 * three per-type exporters, and wraps the result in a Widget whose other two design slots take the
 * Result of the empty responses created at the start. The KPI exporter resolves IReportManager
 * either to reference its linked report by unique id or to export that report in full. The
 * configuration exporter resolves IAppManager to export the settings of dynamic installed apps and
 * gathers any problems into one error response. Import deserializes the file with XmlSerializer
 * into a Widget and passes it to the WidgetImport overload of ImportWidgetAsync, mapping that
 * outcome to response codes.
 */
using Ellano.Core;
using Ellano.Core.Helpers;
using Ellano.Core.Helpers.Files;
using Ellano.Core.Helpers.Files.Infos;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Apps.Requests;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Infos;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps;
using Ellano.Platform.Data;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using Ellano.Platform.Membership.Infos;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Themes.Requests;
using Ellano.Platform.Tenants.Managers;
using Ellano.Platform.Tenants.Requests;
using Ellano.Platform.Tenants.Infos;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Providers;
using System.ComponentModel.DataAnnotations;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Xml.Serialization;
using AppConfiguration = Ellano.Platform.Apps.Providers.AppConfiguration;
using AppConfigurationInfo = Ellano.Platform.Apps.Infos.AppConfiguration;
using File = Ellano.Core.Helpers.Files.Infos.File;
using Report = Ellano.Platform.Analytics.Providers.Report;
using Widget = Ellano.Platform.Themes.Providers.Widget;
using WidgetInfo = Ellano.Platform.Themes.Infos.Widget;
using WidgetLayout = Ellano.Platform.Themes.Infos.WidgetLayout;
using InstalledApp = Ellano.Platform.Apps.Infos.InstalledApp;
using AppPermission = Ellano.Platform.Apps.Infos.AppPermission;

#nullable enable



namespace Ellano.Platform.Themes.Managers
{
    public partial class LayoutManager: BaseManager, ILayoutManager
    {

        #region Export Entities

        /// <summary>
        /// Dispatches on the stored layout's type. WidgetLayoutId selects the layout, while
        /// widgetId, WidgetReportId and Parameter are passed through to whichever exporter matches.
        /// </summary>
        protected internal async Task<SelectResponse<Widget>> ExportWidgetLayoutAsync(SelectRequest request, long WidgetLayoutId, long widgetId, long WidgetReportId, string Parameter)
        {
            // All three responses start empty, so the two design types that are not exported below
            // still supply a Result when the Widget is assembled.
            SelectResponse<DetailWidgetDesign> DetailWidgetDesign = new SelectResponse<DetailWidgetDesign>();
            SelectResponse<KpiWidgetDesign> KpiWidgetDesign = new SelectResponse<KpiWidgetDesign>();
            SelectResponse<ReportWidgetDesign> ReportWidgetDesign = new SelectResponse<ReportWidgetDesign>();
            var widgetProvider = new Widget();

         var widgetLayout = await GetWidgetLayoutByIdAsync(request, WidgetLayoutId);
            if (widgetLayout.Result is not null)
            {

                // The type id is compared with the Enums.WidgetLayout values cast to long. An id
                // matching none of the three leaves every response empty, but a Widget is still
                // built below.
                if (widgetLayout.Result.WidgetLayoutTypeId == (long)Enums.WidgetLayout.Detail)
                    DetailWidgetDesign = await ExportDetailWidgetAsync(request, widgetLayout.Result, widgetId);

                else if (widgetLayout.Result.WidgetLayoutTypeId == (long)Enums.WidgetLayout.Kpi)
                    KpiWidgetDesign = await ExportKpilWidgetAsync(request, widgetLayout.Result, widgetId, WidgetReportId);

                else if (widgetLayout.Result.WidgetLayoutTypeId == (long)Enums.WidgetLayout.Report)
                    ReportWidgetDesign = await ExportReportWidgetAsync(request, widgetLayout.Result, widgetId, Parameter);
                
                // The Widget is built only when the layout was found; otherwise the empty Widget
                // from the start is returned.
                widgetProvider = new Widget()
                {
                    DetailWidgetDesign = DetailWidgetDesign.Result,
                    KpiWidgetDesign = KpiWidgetDesign.Result,
                    ReportWidgetDesign = ReportWidgetDesign.Result,
                };
            }

            // The result is reported as a success with count 1 in every case, including a missing
            // layout.
            return SelectResponse<Widget>.CreateSuccessResponse("Sucess", widgetProvider, 1);
        }


     /// <summary>
     /// Repeats the layout type check, so a direct call with a non-Detail layout, or a widget that
     /// is not found, yields a success holding a default DetailWidgetDesign.
     /// </summary>
     protected internal async Task<SelectResponse<DetailWidgetDesign>> ExportDetailWidgetAsync(SelectRequest request, WidgetLayout widgetLayout, long widgetId)
        {
            DetailWidgetDesign detailwidgetReq = new DetailWidgetDesign();
            if(widgetLayout.WidgetLayoutTypeId == (long)Enums.WidgetLayout.Detail)
            {
                var detailwidgetinfo = await GetDetailsWidgetAsync(request, widgetId);

                if (detailwidgetinfo.Result is not null)
                {
                    // Properties are looked up by the DetailWidgetId of the loaded record, not by
                    // the widgetId argument.
                    var widgetproprtiesinfo = await GetDetailWidgetPropertiesAsync(request, detailwidgetinfo.Result.DetailWidgetId);
                    var widgetproperties = new List<DetailWidgetProperties>();
                    foreach (var widgetproperty in widgetproprtiesinfo.Result)
                    {
                        // Each property's VersionGuid is carried as RemoteId. The widget itself
                        // and the KPI and report designs follow the same convention.
                        var widgetpropertiesReq = new DetailWidgetProperties()
                        {
                            RemoteId = widgetproperty.VersionGuid,
                            Label = widgetproperty.Label,
                            Value = widgetproperty.Value,
                            PropertyIndex = widgetproperty.PropertyIndex,
                            HyperLink = widgetproperty.HyperLink,
                            ConverterType = widgetproperty.ConverterType,
                            
                        };
                        widgetproperties.Add(widgetpropertiesReq);
                    }

                    // LayoutUniqueId ties the design to its layout by UniqueName rather than by
                    // numeric id, and UniqueKey wraps the stored UniqueId.
                    detailwidgetReq = new DetailWidgetDesign()
                    {
                        LayoutUniqueId = widgetLayout.UniqueName,
                        Title = detailwidgetinfo.Result.Title,
                        UniqueKey = new UniqueKey(detailwidgetinfo.Result.UniqueId),
                        Parameters = detailwidgetinfo.Result.Parameters,
                        LinkUrl = detailwidgetinfo.Result.LinkUrl,
                        Icon = detailwidgetinfo.Result.Icon,
                        WidgetProperties = widgetproperties,
                        RemoteId = detailwidgetinfo.Result.VersionGuid




                    };
                    return SelectResponse<DetailWidgetDesign>.CreateSuccessResponse("Sucess", detailwidgetReq, 1);

                }
            }

            return SelectResponse<DetailWidgetDesign>.CreateSuccessResponse("Sucess", detailwidgetReq, 1);

        }

        /// <summary>
        /// ReportId decides how a linked report travels with the KPI. If the widget's LinkReportId
        /// equals ReportId, only that report's UniqueId is kept. Otherwise the whole report is
        /// exported and embedded. Example: a link to report 42 with ReportId 42 reads report 42
        /// just for its UniqueId, while ReportId 7 calls ExportReportAsync for report 42.
        /// </summary>
        protected internal async Task<SelectResponse<KpiWidgetDesign>> ExportKpilWidgetAsync(SelectRequest request, WidgetLayout widgetLayout, long widgetId,long ReportId)
        {
            string appwidgetuniqueid = string.Empty;
            // The report manager is taken from the dependency container on every call.
            var reportmanager = DependencyConfig.Resolve<IReportManager>();
            KpiWidgetDesign kpiwidgetReq = new KpiWidgetDesign();
            if (widgetLayout.WidgetLayoutTypeId == (long)Enums.WidgetLayout.Kpi)
            {
                var kpiinfo = await GetKPIWidgetAsync(request, widgetId);
                // These defaults stay in place when no link or icon file applies, so the design
                // always carries a File and a Report object unless the export result itself is
                // null.
                File filerequest = new File();
                Report LinkReportData = new Report();

                if (kpiinfo.Result is not null)
                {
                    // A LinkReportId of 0 means no linked report; in that case LinkReportData
                    // stays the empty Report created above.
                    if (kpiinfo.Result.LinkReportId != 0)
                    {
                        if (kpiinfo.Result.LinkReportId == ReportId)
                        {
                            var linkreport = await reportmanager.GetReportAsync(request, kpiinfo.Result.LinkReportId);
                            if (linkreport.Result is not null) 
                            {
                                LinkReportData.UniqueId = linkreport.Result.UniqueId;
                            }
                        }
                        else
                        {
                            var _LinkReportData = await reportmanager.ExportReportAsync(request, kpiinfo.Result.LinkReportId, appwidgetuniqueid);
                            // A failed report export stops the KPI export and returns an error
                            // with code "417", with the report manager's message appended to the
                            // text.
                            if (_LinkReportData.Status == ResponseStatus.Error)
                            {
                                return SelectResponse<KpiWidgetDesign>.CreateErrorResponse("417", "Report Export Failed :-" + _LinkReportData.Message);
                            }
                            LinkReportData = _LinkReportData.Result;
                        }
                    }
                    // Icon file data is attached only when the icon is non-empty and FileData,
                    // FileName and FileType are all present. FileData is converted with ToString
                    // before it is stored.
                    if (kpiinfo.Result.Icon != null && kpiinfo.Result.Icon != "")
                    {
                        if (kpiinfo.Result.FileData != null && kpiinfo.Result.FileName != null && kpiinfo.Result.FileType != null)
                            filerequest = new File()
                            {
                                FileData = kpiinfo.Result.FileData.ToString(),
                                FileName = kpiinfo.Result.FileName,
                                FileType = kpiinfo.Result.FileType
                            };
                    }
                    // LinkReportUniqueId falls back to an empty string when LinkReportData is
                    // null, which can happen only if the report export returned a null Result.
                    kpiwidgetReq = new KpiWidgetDesign()
                    {
                        LayoutUniqueId = widgetLayout.UniqueName,
                        Title = kpiinfo.Result.Title,
                        UniqueKey = new UniqueKey(kpiinfo.Result.UniqueId),
                        Parameters = kpiinfo.Result.Parameter,
                        LinkUrl = kpiinfo.Result.LinkUrl,
                        Color = kpiinfo.Result.Color,
                        Icon = kpiinfo.Result.Icon,
                        IsMaximize = kpiinfo.Result.IsMaximize,
                        LinkReportUniqueId = LinkReportData != null ? LinkReportData.UniqueId : "",
                        LinkReportData  = LinkReportData,                    
                        Selected_Columns = kpiinfo.Result.Selected_Columns,
                        KpiHeight= kpiinfo.Result.KpiHeight,
                        Selected_Columns_Labels = kpiinfo.Result.Selected_Columns_Labels,
                        FileData = filerequest,
                        RemoteId = kpiinfo.Result.VersionGuid,
                        KpiSetting = kpiinfo.Result.KpiSetting
                    };

                }

            }

            return SelectResponse<KpiWidgetDesign>.CreateSuccessResponse("Sucess", kpiwidgetReq, 1);

        }

        /// <summary>
        /// A report widget design carries only the layout's UniqueName, the VersionGuid as RemoteId
        /// and the Parameter supplied by the caller. Stored widget fields other than VersionGuid
        /// are not copied.
        /// </summary>
        protected internal async Task<SelectResponse<ReportWidgetDesign>> ExportReportWidgetAsync(SelectRequest request, WidgetLayout widgetLayout, long widgetId, string Parameter)
        {
            ReportWidgetDesign reportwidgetReq = new ReportWidgetDesign();
            if (widgetLayout.WidgetLayoutTypeId == (long)Enums.WidgetLayout.Report)
            {
                var reportwidgetinfo = await GetReportWidgetAsync(request, widgetId);
                if (reportwidgetinfo.Result is not null)
                {
                    reportwidgetReq = new ReportWidgetDesign()
                    {
                        LayoutUniqueId = widgetLayout.UniqueName,
                        Parameters = Parameter,
                        RemoteId = reportwidgetinfo.Result.VersionGuid,
                    };
                }
            }

            return SelectResponse<ReportWidgetDesign>.CreateSuccessResponse("Sucess", reportwidgetReq, 1);
        }


        /// <summary>
        /// Returns the AppUniqueId of each app widget provider record, with the record count as the
        /// total. A null or empty lookup gives an empty list and a count of 0.
        /// </summary>
        protected internal async Task<SelectResponse<List<string>>> ExportAppWidgetProviderAsync(SelectRequest request, long widgetId)
        {
            List<string> appWidgets = new List<string>();
            var appWidgetProvInfo = await GetAppWidgetProviderAsync(request, widgetId);
            if (appWidgetProvInfo.Result != null && appWidgetProvInfo.Result.Count > 0)
            {
                appWidgets = appWidgetProvInfo.Result.Select(s => s.AppUniqueId).ToList();
                return SelectResponse<List<string>>.CreateSuccessResponse("Sucess", appWidgets, appWidgetProvInfo.Result.Count);
            }
            return SelectResponse<List<string>>.CreateSuccessResponse("Sucess", appWidgets, 0);
        }
        /// <summary>
        /// IsFromAppExport chooses the source of configurations. When it is true, only the widget's
        /// configurations for AppId are read; when it is false, every configuration attached to the
        /// widget is read.
        /// </summary>
        protected internal async Task<SelectResponse<List<AppConfiguration>>> ExportWidgetConfigurationsAsync(SelectRequest request, WidgetInfo widgetInfo, bool IsFromAppExport, long AppId)
        {
            var _appManager = DependencyConfig.Resolve<IAppManager>();
            var widgetconfigurations = new List<AppConfiguration>();
            var errorsList = new List<string>();
            var appConfigInfos = new List<AppConfigurationInfo>();

            if (IsFromAppExport)
            {
                var appconfiginfo = await _appManager.GetAppConfigurationsAsync(request, widgetInfo.WidgetId, AppId);
                appConfigInfos = appconfiginfo.Result;

            }
            else
            {
                var appconfiginfo = await _appManager.GetAppConfigurationsByWidgetIdAsync(request, widgetInfo.WidgetId);
                appConfigInfos = appconfiginfo.Result;
            }
       

            if (appConfigInfos != null)
            {
                if (appConfigInfos.Count > 0)
                {
                    // Installed apps are fetched in one query, using an In filter over the
                    // InstalledAppIds of all configurations, rather than once per configuration.
                    var appIds = appConfigInfos.Select(s => s.InstalledAppId).ToList();

                    var appInfos = new List<InstalledApp>();

                    if (appIds.Count() > 0)
                    {
                        request.Filter(Exp.In(InstalledApp.Property.InstalledAppId.ToString(), appIds));
                        var installedApps = await _appManager.GetInstalledAppsAsync(request);
                        appInfos = installedApps.Result;
                    }

                    for (int i = 0; i < appConfigInfos.Count; i++)
                    {
                        var appconfig = appConfigInfos[i];
                        AppConfiguration widgetConfigObj = null;
                        // A configuration whose installed app is not among the fetched apps is
                        // recorded as an error and skipped.
                        if (appInfos == null || appInfos.Count == 0 || !appInfos.Exists(a => a.InstalledAppId == appconfig.InstalledAppId))
                        {
                            errorsList.Add("App info does not exist for  " + appconfig.SettingName + " - configuration for " + widgetInfo.WidgetName + " - widget");
                            continue;
                        }
                        var installedAppInfo = appInfos.Where(w => w.InstalledAppId == appconfig.InstalledAppId).FirstOrDefault();
                        if (installedAppInfo == null)
                            errorsList.Add("App info does not exist for  " + appconfig.SettingName + " - configuration for " + widgetInfo.WidgetName + " - widget");
                        else
                        if (installedAppInfo.IsDynamic)
                        {
                            // A dynamic app's configuration must have a SystemName before it can
                            // be exported; without one it is recorded as an error.
                            if (string.IsNullOrEmpty(appconfig.SystemName))
                            {
                                errorsList.Add("Rolesetting info does not exist for  " + appconfig.SettingName + " - configuration for " + widgetInfo.WidgetName + " - widget in " + installedAppInfo.AppTitle + " - app");
                                continue;
                            }

                            // Each configuration is exported on its own, together with its
                            // installed app. A failure adds the manager's message, the setting
                            // name and the widget name to the error list.
                            var configResponse = await _appManager.ExportConfigurationAsync(request, appconfig, installedAppInfo);
                            if (configResponse.Status == ResponseStatus.Error)
                            {
                                errorsList.Add(configResponse.Message + " for  " + appconfig.SettingName + " - configuration  for " + widgetInfo.WidgetName + " - widget");
                                continue;
                            }
                            widgetConfigObj = configResponse.Result;
                            widgetconfigurations.Add(widgetConfigObj);
                        }
                        widgetConfigObj = null;

                    }
                   
                }
                // Any recorded error fails the whole call with code "417", and configurations that
                // exported successfully are dropped. Example: with three configurations, one of
                // which has no matching app, the response is an error naming only that setting.
                if (errorsList.Count > 0)
                {
                    var errorString = string.Join("; \n", errorsList);
                    return SelectResponse<List<AppConfiguration>>.CreateErrorResponse("417",   errorString);
                }
            }

            // A null configuration list also reaches this point and gives a success with an empty
            // list.
            return SelectResponse<List<AppConfiguration>>.CreateSuccessResponse("Sucess", widgetconfigurations, widgetconfigurations.Count);
        }

        #endregion

        #region Import Entities
        /// <summary>
        /// Exposes the import as an action named importwidget and delegates the work unchanged to
        /// ImportWidgetAsync.
        /// </summary>
        [ActionMethodAttribute(AppName = "platform", PackageName = "ellano", UniqueName = "ellano_platform_widgets_importwidget", MethodName = "importwidget", ModuleName = "Widgets", Description = "importwidget", ApiName = "importwidget")]
        public async Task<ActionResponse> ImportWidgetApiAsync(ActionRequest request, File FilePath)
        {
            return await ImportWidgetAsync(request, FilePath);
        }

        /// <summary>
        /// Imports one widget from an XML file. A missing file or an empty stream returns code "1",
        /// and a failure from the inner import returns code "404".
        /// </summary>
        public async Task<ActionResponse> ImportWidgetAsync(ActionRequest request, File FilePath)
        {
            var response = new ActionResponse();
            if (FilePath.Exists == true)
            {
                var obj = new Widget();
                var serializer = new XmlSerializer(obj.GetType());
                // The reader is opened through _fileHelper using the file's FullName. A
                // zero-length stream is rejected before the XmlSerializer reads anything.
                using (StreamReader sr = await _fileHelper.GetStreamReaderAsync(FilePath.FullName))
                {
                    if (sr.BaseStream.Length > 0)
                        obj = (Widget)serializer.Deserialize(sr);
                    else
                        return ActionResponse.CreateErrorResponse("1", "Please try again");
                }

                if (obj != null)
                {
                    // A standalone file import starts from empty app, permission and role lists,
                    // is flagged as coming from widget import and is not treated as a duplicate.
                    var widgetReq = new WidgetImport()
                    {
                        WidgetObj = obj,
                        IsDuplicate = false,
                        AppInfos = new List<InstalledApp>(),
                        AppPermissionInfos = new List<AppPermission>(),
                        RoleInfos = new List<Role>(),
                        IsFromWidgetImport = true

                    };
                    response = await this.ImportWidgetAsync(request, widgetReq);
                    // An Error outcome passes on the inner message, while a Fail outcome uses the
                    // text of its Result. Both are returned with code "404".
                    if (response.Status == ResponseStatus.Error)
                    {
                        return ActionResponse.CreateErrorResponse("404", response.Message);
                    }
                    else if (response.Status == ResponseStatus.Fail)
                    {
                        return ActionResponse.CreateErrorResponse("404", response.Result.ToString());
                    }
                }

            }
            else
            {
                return ActionResponse.CreateErrorResponse("1", "File Not Found Please try again");
            }

            // Reached after a successful inner import, and also when deserialization yields null.
            // The success response carries no result.
            return ActionResponse.CreateSuccessResponse("Widget Imported Successfully", null);
        }

        #endregion
    }

}
