/*
 * Builds the export form of every widget placed on one portlet. The method reads the portlet's
 * widgets, then loads each widget's record, design and layout. The layout type id decides whether
 * a detail, KPI or report design is filled in. It then gathers the widget's app provider ids and
 * its app configurations, including exported forms where applicable, and exports the linked report
 * when there is one. Everything is packed into one Widget per portlet widget. The same srequest is
 * passed to every lookup and is given installed-app filters along the way; the app and report
 * managers are resolved from DependencyConfig, while forms go through the _formManager field.
 */
using System;
using System.Collections.Generic;
using Ellano.Data.Expressions;
using Ellano.Dependency;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Forms.Providers;
using Ellano.Platform.Keys;
using Ellano.Platform.Managers;
using Ellano.Platform.Navigation.Providers;

namespace Ellano.Platform.Navigation.Managers
{
    public partial class LayoutManager : BaseManager, ILayoutManager
    {
        /// <summary>
        /// Returns one Widget for each portlet widget whose export finishes without throwing, in
        /// the order GetPortletWidgets yields them. The 0 passed to GetPortletWidgets is forwarded
        /// as given.
        /// </summary>
        public List<Widget> ExportWidgets(SelectRequest srequest, long PortletId)
        {
            // Collects one message per widget whose export threw; the messages stay inside this
            // method.
            var errorList = new List<string>();
            var widgetList = new List<Widget>();
            Widget widget = new();

            // Fetches the widgets placed on the portlet named by PortletId; the loop below walks
            // its Result.
            var portletWidgets = GetPortletWidgets(srequest, PortletId, 0);
            // The managers are resolved once, before the loop, and shared by every iteration.
            var appManager = DependencyConfig.Resolve<IAppManager>();
            var reportManager = DependencyConfig.Resolve<IReportManager>();


            foreach (var portletWidget in portletWidgets.Result)
            {
                // These three are the designs attached to the exported Widget. They stay as fresh
                // instances unless the matching layout branch below finds a record.
                DetailWidgetDesign detailWidgetDesign = new();
                KpiWidgetDesign kpiWidgetDesign = new();
                ReportWidgetDesign reportWidgetDesign = new();
                try
                {
                    // These working copies feed the Parameters choice further down. They are reset
                    // on each iteration, so values never carry over from the previous widget.
                    var detailDesign = new DetailWidgetDesign();
                    var detailProps = new List<DetailWidgetProperties>();
                    var kpiWidgetDesign1 = new KpiWidgetDesign();
                    var listWidgetDesign = new ListWidgetDesign();
                    var reportWidgetDesign1 = new ReportWidgetDesign();

                    // The widget record supplies the design and layout ids. Its WidgetTypeId,
                    // WidgetFormatId and Parameter are also copied into the export later.
                    var widgets = GetWidget(srequest, portletWidget.WidgetId);
                    var widgetDesign = GetWidgetDesign(srequest, widgets.Result.WidgetDesignId);
                    var widgetLayout = GetWidgetLayoutById(srequest, widgets.Result.WidgetLayoutId);

                    // With no layout found, none of the three designs is filled and the widget is
                    // still exported with default designs.
                    if (widgetLayout.Result != null)
                    {
                        // Layout type 1 takes the detail path. Types 2 and 4 are handled below,
                        // and any other id leaves all designs at their defaults.
                        if (widgetLayout.Result.WidgetLayoutTypeId == 1)
                        {

                            var detailWidgets = GetDetailsWidget(srequest, portletWidget.WidgetId);
                            if (detailWidgets.Result != null)
                            {
                                var properties = GetDetailWidgetProperties(srequest, detailWidgets.Result.DetailWidgetId);
                                // Each property is copied field by field into a new
                                // DetailWidgetProperties, so the export holds only Label, Value,
                                // PropertyIndex and HyperLink.
                                detailProps = new List<DetailWidgetProperties>();
                                foreach (var p in properties.Result)
                                {
                                    var property = new DetailWidgetProperties
                                    {
                                        Label = p.Label,
                                        Value = p.Value,
                                        PropertyIndex = p.PropertyIndex,
                                        HyperLink = p.HyperLink
                                    };
                                    detailProps.Add(property);
                                }

                                detailDesign = new DetailWidgetDesign
                                {
                                    LayoutUniqueId = widgetLayout.Result.UniqueName,
                                    Title = detailWidgets.Result.Title,
                                    UniqueKey = new UniqueKey(detailWidgets.Result.UniqueId),
                                    Parameters = detailWidgets.Result.Parameters,
                                    LinkUrl = detailWidgets.Result.LinkUrl,
                                    Icon = detailWidgets.Result.Icon,
                                    WidgetProperties = detailProps
                                };
                                // Both the working detailDesign and the attached
                                // detailWidgetDesign now refer to the same object.
                                detailWidgetDesign = detailDesign;

                            }
                        }
                        else if (widgetLayout.Result.WidgetLayoutTypeId == 2)
                        {
                            var kpiWidgets = GetKPIWidget(srequest, portletWidget.WidgetId);
                            if (kpiWidgets.Result != null)
                            {
                                // The KPI record's Parameter field becomes the design's
                                // Parameters. LinkReportId and Selected_Columns are copied
                                // unchanged.
                                kpiWidgetDesign1 = new KpiWidgetDesign
                                {
                                    LayoutUniqueId = widgetLayout.Result.UniqueName,
                                    Title = kpiWidgets.Result.Title,
                                    UniqueKey = new UniqueKey(kpiWidgets.Result.UniqueId),
                                    Parameters = kpiWidgets.Result.Parameter,
                                    LinkUrl = kpiWidgets.Result.LinkUrl,
                                    Color = kpiWidgets.Result.Color,
                                    Icon = kpiWidgets.Result.Icon,
                                    IsMaximize = kpiWidgets.Result.IsMaximize,
                                    LinkReportId = kpiWidgets.Result.LinkReportId,
                                    Selected_Columns = kpiWidgets.Result.Selected_Columns
                                };
                                kpiWidgetDesign = kpiWidgetDesign1;
                            }
                        }

                        else if (widgetLayout.Result.WidgetLayoutTypeId == 4)
                        {
                            var reportWidgets = GetReportWidget(srequest, portletWidget.WidgetId);
                            if (reportWidgets.Result != null)
                            {
                                // For report layouts, Parameters come from the widget record
                                // rather than from the report widget row; the row only needs to
                                // exist.
                                reportWidgetDesign1 = new ReportWidgetDesign
                                {
                                    LayoutUniqueId = widgetLayout.Result.UniqueName,
                                    Parameters = widgets.Result.Parameter,
                                };
                                reportWidgetDesign = reportWidgetDesign1;
                            }
                        }
                    }

                    //Get the AppProviders from the Widgets
                    var appProviders = new List<string>();

                    var appProvider = "";

                    // Narrows srequest to the portlet widget's installed app before the provider
                    // lookup. Because the same srequest object is passed on to every later call,
                    // the filter travels with it.
                    srequest.Filter(Exp.Eq("installedappid", portletWidget.InstalledAppId));

                    var widgetProviders = GetAppWidgetProvider(srequest, portletWidget.WidgetId);
                    // Each provider adds its AppUniqueId, so duplicates are kept. An empty result
                    // leaves appProviders empty.
                    if (widgetProviders.Result.Count != 0)
                    {
                        foreach (var r in widgetProviders.Result)
                        {
                            appProvider = r.AppUniqueId;
                            appProviders.Add(appProvider);
                        }
                    }

                    //Get the Configurations from the Widgets
                    var appConfigurations = new List<AppConfiguration>();
                    var appConfig = new AppConfiguration();

                    // The same installed-app filter is applied again before reading the widget's
                    // app configurations.
                    srequest.Filter(Exp.Eq("installedappid", portletWidget.InstalledAppId));
                    var configurations = appManager.GetAppConfigurationsByWidgetId(srequest, portletWidget.WidgetId);
                    foreach (var c in configurations.Result)
                    {
                        // Every configuration triggers its own lookups of the owning app, the
                        // form's app and the form. A missing form app yields a null FormAppName,
                        // and a missing form yields a null FormUniqueKey.
                        var appName = appManager.GetInstalledApp(srequest, c.InstalledAppId);
                        var formInstalledApp = appManager.GetInstalledApp(srequest, c.FormInstalledAppId).Result;
                        var formRole = _formManager.GetFormByAppConfiguration(srequest, c.AppConfigurationId);

                        var form = new FormExport();
                        // Only configurations with SettingUrlType 1 get their form exported. Every
                        // other type keeps an empty FormExport.
                        if (c.SettingUrlType == 1)
                        {
                            form = _formManager.ExportForm(srequest, 0, c.UniqueId, formRole.Result.FormId);
                        }

                        // The integer codes from the stored configuration are cast straight to the
                        // Apps, Navigation and Data enums, so the numeric values must line up with
                        // those enums.
                        appConfig = new AppConfiguration
                        {
                            SettingName = c.SettingName,
                            SettingUrl = c.SettingUrl,
                            SettingDesignHtml = c.SettingDesignHtml,
                            SettingUrlType = (Ellano.Platform.Apps.Enums.SettingUrlType)c.SettingUrlType,
                            AppConfigType = (Ellano.Platform.Navigation.Enums.AppConfigType)c.AppConfigType,
                            AppName = new UniqueKey(appName.Result.UniqueId),
                            FormAppName = formInstalledApp == null ? null : new UniqueKey(formInstalledApp.UniqueId),
                            FormPrimaryColumn = c.FormPrimaryColumn,
                            FormUniqueKey = formRole?.Result == null ? null : new UniqueKey(formRole.Result.FormUniqueId),
                            Icon = c.Icon,
                            IsDefault = c.IsDefault,
                            JsFunction = c.JsFunction,
                            Permission = (Ellano.Platform.Data.Enums.PermissionLevel)c.Permission,
                            PropertyIndex = c.PropertyIndex,
                            Ungrouped = c.Ungrouped,
                            UniqueKey = new UniqueKey(c.UniqueId),
                            FormData = form,
                            DynamicJs = c.DynamicJs,
                            SystemName = c.SystemName
                        };
                        appConfigurations.Add(appConfig);
                    }

                    // With ReportId 0 the report stays a fresh Report. DataListKey then falls back
                    // to an empty UniqueKey when DatList is null, and ReportUniqueKey does the
                    // same when UniqueId is null.
                    var report = new Report();
                    if (portletWidget.ReportId != 0)
                        report = reportManager.ExportReport(srequest, portletWidget.ReportId, null);


                    // Position and size (X, Y, Width, Height), URL, Js and the filter flag come
                    // from the portlet widget. Type and format ids come from the widget record.
                    var widgetExport = new Widget
                    {
                        WidgetName = portletWidget.WidgetName,
                        DataListKey = report.DatList == null ? new UniqueKey() : report.DatList.UniqueId,
                        UniqueKey = new UniqueKey(portletWidget.UniqueId),
                        DesignKey = new UniqueKey(widgetDesign.Result == null ? null : widgetDesign.Result.UniqueName),
                        Width = portletWidget.Width,
                        Height = portletWidget.Height,
                        X = portletWidget.X,
                        Y = portletWidget.Y,
                        WidgetTypeId = widgets.Result.WidgetTypeId,
                        WidgetFormatId = widgets.Result.WidgetFormatId,
                        WidgetUrl = portletWidget.WidgetUrl,
                        Js = portletWidget.Js,
                        IsFilterable = portletWidget.IsFilterable,
                        Layout = portletWidget.WidgetLayoutName == null ? Ellano.Platform.Navigation.Enums.WidgetLayout.UserDesigned : (Ellano.Platform.Navigation.Enums.WidgetLayout)Enum.Parse(typeof(Ellano.Platform.Navigation.Enums.WidgetLayout), portletWidget.WidgetLayoutName, true),
                        Parameters = reportWidgetDesign1.Parameters != null ? reportWidgetDesign1.Parameters : detailDesign.Parameters != null ? detailDesign.Parameters : kpiWidgetDesign1.Parameters != null ? kpiWidgetDesign1.Parameters : "",
                        AppProviders = appProviders,
                        WidgetConfigurations = appConfigurations,
                        ReportUniqueKey = (report.UniqueId == null) ? new UniqueKey() : new UniqueKey(report.UniqueId),
                        Report = report,
                        DetailWidgetDesign = detailWidgetDesign,
                        KpiWidgetDesign = kpiWidgetDesign,
                        ReportWidgetDesign = reportWidgetDesign
                    };
                    widget = widgetExport;


                    // A widget is added only after every lookup above succeeded.
                    widgetList.Add(widget);
                }
                catch (Exception)
                {
                    // Any exception from this widget's lookups, exports or parsing skips it. The
                    // loop then continues with the next portlet widget.
                    errorList.Add("Widgets - " + portletWidget.WidgetName + " - Not Exported");
                }

            }

            // Widgets that failed are simply absent from the list; the caller gets no failure
            // signal in the return value.
            return widgetList;
        }
    }
}
