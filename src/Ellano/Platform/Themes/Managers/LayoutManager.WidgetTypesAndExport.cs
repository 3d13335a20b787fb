/*
 * Reads widget records, lists widget enum values as pick-list options, filters the widgets an
 * installed app may use, and exports widgets as provider models or XML. Lookups build an Exp
 * filter, write it back into the caller's SelectRequest, and pass that same request to
 * GetSingleAsync or GetListAsync, so the request leaves each call carrying the new filter. Export
 * goes from ExportWidgetByPortletWidgetIdAsync or the per-portlet ExportWidgetsAsync into the
 * single-widget ExportWidgetsAsync. That method gathers the widget, its design, layout, app
 * providers, configurations and report into one Providers.Widget, and stops at the first failing
 * step with a 417 error response.
 */
using System.Collections.Generic;
using System.Threading.Tasks;
using Ellano.Platform.Data;
using Ellano.Platform.Managers;
using Ellano.Platform.DataSources;
using Ellano.Data.Expressions;
using Ellano.Data.Sql;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Keys;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.DataSources.Attributes;
using System.Linq;
using Ellano.Dependency;
using System;
using Ellano.Platform.Themes.Enums;
using System.Xml.Serialization;
using System.Xml;
using System.IO;
using Ellano.Platform.Themes.Providers;
using Ellano.Platform.Apps;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Infos;
using WidgetSetting = Ellano.Platform.Themes.Infos.WidgetSetting;
using WidgetLayout = Ellano.Platform.Themes.Enums.WidgetLayout;
using PortletWidget = Ellano.Platform.Themes.Infos.PortletWidget;

namespace Ellano.Platform.Themes.Managers
{
	 public partial class LayoutManager : BaseManager, ILayoutManager
	 {

		  /// <summary>
		  /// Matches one DetailsWidgetProperty on both DetailWidgetId and Label, ANDed after any
		  /// filter the caller already set.
		  /// </summary>
		  public async Task<SelectResponse<DetailsWidgetProperty>> GetDetailWidgetPropertiesAsync(SelectRequest request, long DetailWidgetId, string Label)
		  {
			   Exp exp = Exp.Eq(DetailsWidgetProperty.Property.DetailWidgetId.ToString(), DetailWidgetId) & Exp.Eq(DetailsWidgetProperty.Property.Label.ToString(), Label);
			   // A caller filter is kept and narrowed, not replaced; with no caller filter the two
			   // equality checks are the whole filter.
			   exp = request.Filter() == null ? exp : request.Filter() & exp;
			   request.Filter(exp);
			   return await GetSingleAsync<DetailsWidgetProperty>(request);
		  }

        /// <summary>
        /// Every part is joined with AND, so the final filter is SettingName, then any caller
        /// filter, then WidgetId, and the order does not change which row matches.
        /// </summary>
        public async Task<SelectResponse<WidgetSetting>> GetWidgetSettingAsync(SelectRequest request, string SettingName, long WidgetId)
        {
            Exp exp = Exp.Eq(WidgetSetting.Property.SettingName.ToString(), SettingName);
            exp = request.Filter() == null ? exp : request.Filter() & exp;
            exp = exp & Exp.Eq(WidgetSetting.Property.WidgetId.ToString(), WidgetId);
            request.Filter(exp);
            return await GetSingleAsync<WidgetSetting>(request);
        }

        /// <summary>
        /// Runs synchronously and returns no Task, because the result comes only from the
        /// WidgetType enum and needs no data access.
        /// </summary>
        [SelectMethod(ApiName = "Get Widget Types", AppName = "platform", Description = "Get Widget Types", UniqueName = "ellano_navigation_apps_widgettypes_get", MethodName = "getwidgettypes", ModuleName = "widgets", PackageName = "ellano")]
		  public  SelectResponse<object>  GetWidgetTypesAsync(SelectRequest request)
		  {
			   SelectResponse<object> selectData = new();
			   // Turns each WidgetType member into an anonymous option whose text is the member
			   // name and whose value is its integer value as a string, in the order
			   // Enum.GetValues returns them.
			   var List = Enum.GetValues(typeof(WidgetType)).Cast<WidgetType>().Select(x => new { text = x.ToString(), value = ((int)x).ToString() }).ToList();
			   // ToList never returns null, so the error branch is reached only when the enum has
			   // no members.
			   if (List != null && List.Count > 0)
			   {
				    selectData.Result = List;
				    selectData.Status = ResponseStatus.Success;
			   }
			   else
			   {
				    selectData.Message = "No data found";
				    selectData.Status = ResponseStatus.Error;
			   }
			   return selectData;
		  }


		  [SelectMethod(ApiName = "Get Widget Formats", AppName = "platform", Description = "Get Widget Formats", UniqueName = "ellano_navigation_apps_widgetformats_get", MethodName = "getwidgetformats", ModuleName = "widgets", PackageName = "ellano")]
		  public  SelectResponse<object>  GetWidgetFormatsAsync(SelectRequest request)
		  {
			   SelectResponse<object> selectData = new();
			   // Builds the same text/value option list as the widget types method, here from the
			   // WidgetFormat enum.
			   var List = Enum.GetValues(typeof(WidgetFormat)).Cast<WidgetFormat>().Select(x => new { text = x.ToString(), value = ((int)x).ToString() }).ToList();
			   if (List != null && List.Count > 0)
			   {
				    selectData.Result = List;
				    selectData.Status = ResponseStatus.Success;
			   }
			   else
			   {
				    selectData.Message = "No data found";
				    selectData.Status = ResponseStatus.Error;
			   }
			   return selectData;
		  }

		  [SelectMethod(ApiName = "GetAppWidgets", AppName = "platform", Description = "Get App Widgets", UniqueName = "ellano_navigation_widgets_appwidgets", MethodName = "getappwidgets", ModuleName = "widgets", PackageName = "ellano", ParamName1 = "installedappid", ParamName2 = "widgettypeid", ParamName3 = "widgetlayoutid")]
		  public async Task<SelectResponse<List<Infos.Widget>>> GetAppWidgetsAsync(SelectRequest request, long InstalledAppId, int WidgetTypeId, int WidgetLayoutId)
		  {
			   // Resolves the app manager from the dependency container on each call.
			   var appManager = DependencyConfig.Resolve<IAppManager>();
			   var installedAppInfo = await appManager.GetInstalledAppAsync(request, InstalledAppId);
			   // Returns null rather than an error response when the installed app is not found,
			   // so callers must check for null.
			   if (installedAppInfo.Result == null)
				    return null;
			   // Starts from the caller's filter, but the WidgetTypeId 0 branch assigns exp again
			   // below and drops that filter.
			   var exp = request.Filter();
			   // A WidgetTypeId of 0 selects widgets placed on this app's portlets that have type
			   // 2 or 3, plus every widget registered as a provider for the app's UniqueId,
			   // whatever its type.
			   if (WidgetTypeId == 0)
			   {
				    Select query = new Select("ellano_portletwidgets").Columns(new string[] { "widgetid" });
				    // Nested subqueries give the widget ids in ellano_portletwidgets whose portlet
				    // belongs to InstalledAppId in ellano_portlets.
				    query.Where(Exp.In("portletid", new Select("ellano_portlets").Columns(new string[] { "portletid" }).Where("InstalledAppId", InstalledAppId)));
				    exp = Exp.In("widgetid", query);
				    // The third argument names each WidgetTypeId comparison apart (_1, _2, _3),
				    // because the same column is compared several times in one expression.
				    var exp1 = Exp.Eq(Infos.Widget.Property.WidgetTypeId.ToString(), 2, "WidgetTypeId_1");
				    var exp2 = Exp.Eq(Infos.Widget.Property.WidgetTypeId.ToString(), 3, "WidgetTypeId_2");
				    // At this point the filter reads: widgetid IN (app portlet widgets) AND (type
				    // = 2 OR type = 3).
				    exp &= Exp.Or(exp1, exp2);
				    exp = Exp.Or(exp, Exp.In("WidgetId", new Select("ellano_appwidgetproviders").Columns(new string[] { "widgetid" }).Where("AppUniqueId", installedAppInfo.Result.UniqueId)));
				    // A layout id of -1 also ORs in every widget of type 3, even ones on no
				    // portlet of this app.
				    if (WidgetLayoutId == -1)
				    {
					     Select query1 = new Select("ellano_widgets").Columns(new string[] { "widgetid" });
					     query1.Where(Exp.Eq(Infos.Widget.Property.WidgetTypeId.ToString(), 3, "WidgetTypeId_3"));
					     exp = Exp.Or(exp, Exp.In("widgetid", query1));
				    }
			   }

			   // Only type 3 adds a type condition here; other nonzero type ids leave the type
			   // unfiltered.
			   if (WidgetTypeId == 3)
				    exp &= Exp.Eq(Infos.Widget.Property.WidgetTypeId.ToString(), 3);

			   // Layout ids map as 2 to Kpi (case-insensitive), 1 to Detail, 4 to Report and 0 to
			   // a stored layout id of 0, and any other id adds nothing. These are ANDed onto the
			   // whole expression. For example, type 0 with layout 2 gives (portlet type 2/3 OR
			   // provider widgets) AND layout name Kpi.
			   if (WidgetLayoutId == 2)
				    exp &= Exp.EqCaseInSensitive(Infos.Widget.Property.WidgetLayoutName.ToString(), WidgetLayout.Kpi.ToString());
			   if (WidgetLayoutId == 1)
				    exp &= Exp.Eq(Infos.Widget.Property.WidgetLayoutName.ToString(), WidgetLayout.Detail.ToString());
			   if (WidgetLayoutId == 4)
				    exp &= Exp.Eq(Infos.Widget.Property.WidgetLayoutName.ToString(), WidgetLayout.Report.ToString());
			   if (WidgetLayoutId == 0)
				    exp &= Exp.Eq(Infos.Widget.Property.WidgetLayoutId.ToString(), 0);
			   request.Filter(exp);
			   return await GetListAsync<Infos.Widget>(request);
		  }

		  /// <summary>
		  /// API entry point that passes its argument on as the widget id of the export below.
		  /// </summary>
		  [SelectMethod(ApiName = "exportwidgetbyportletwidgetid", AppName = "platform", Description = "Export Widget By Portlet WidgetId", UniqueName = "ellano_navigation_widgets_ExportWidgetByPortletWidgetId", MethodName = "exportwidgetbyportletwidgetid", ModuleName = "themes", PackageName = "ellano", ParamName1 = "PortletWidgetId")]
		  public async Task<SelectResponse<string>> ExportWidgetByPortletWidgetIdApiAsync(SelectRequest srequest, long WidgetId)
		  {
			   return await ExportWidgetByPortletWidgetIdAsync(srequest, WidgetId);
		  }

		  public async Task<SelectResponse<string>> ExportWidgetByPortletWidgetIdAsync(SelectRequest srequest, long WidgetId)
		  {
			   // A zero id is rejected with code 417 before any lookup.
			   if (WidgetId != 0)
			   {
				    // Passes IsFromAppExport as false and InstalledAppId as 0, the values for a
				    // single widget exported outside an app export.
				    var result = await ExportWidgetsAsync(srequest, WidgetId, false, 0);
				    if (result.Status != ResponseStatus.Error)
				    {
					     string xmlData = string.Empty;
					     using (StringWriter stringWriter = new StringWriter())
					     {
						      // StringWriter is UTF-16, so the XML declaration the serializer
						      // writes states encoding="utf-16".
						      XmlSerializer serializer = new XmlSerializer(typeof(Providers.Widget));
						      serializer.Serialize(stringWriter, result.Result);
						      xmlData = stringWriter.ToString();
					     };
					     // Removes that encoding attribute so the returned declaration no longer
					     // names UTF-16.
					     xmlData = xmlData.Replace(" encoding=\"utf-16\"", "");

					     XmlDocument xml = new XmlDocument();
					     // With PreserveWhitespace left false, loading drops the indentation
					     // whitespace, so InnerXml returns the XML without line breaks or indents.
					     xml.LoadXml(xmlData);
					     return SelectResponse<string>.CreateSuccessResponse("Sucess", xml.InnerXml, 0);
				    }
				    else
				    {
					     return SelectResponse<string>.CreateErrorResponse("417", result.Message);
				    }
			   }
			   else
				    return SelectResponse<string>.CreateErrorResponse("417", "WidgetId cannot be zero");
		  }

		  /// <summary>
		  /// Sets the filter to the UniqueId match alone and replaces any filter already on
		  /// srequest rather than combining with it.
		  /// </summary>
		  public async Task<SelectResponse<Infos.Widget>> GetWidgetByUniqueIdAsync(SelectRequest srequest, string uniqueid)
		  {
			   Exp exp = Exp.Eq(Infos.Widget.Property.UniqueId.ToString(), uniqueid);
			   srequest.Filter(exp);
			   return await GetSingleAsync<Infos.Widget>(srequest);
		  }

		  /// <summary>
		  /// Exports every widget placed on a portlet, passing true for IsFromAppExport and each
		  /// placement's own InstalledAppId.
		  /// </summary>
		  public async Task<SelectResponse<List<Providers.Widget>>> ExportWidgetsAsync(SelectRequest srequest, long PortletId)
		  {
			   if  (PortletId != 0)
			   {
				    List<Providers.Widget> widgetsList = new();
				    List<string> errorList = new List<string>();
				    SelectResponse<List<PortletWidget>> portletWidgetList = await GetPortletWidgetsAsync(srequest, PortletId);
				    // A portlet with no widgets, or a null result, yields a success response with
				    // an empty list.
				    if (portletWidgetList.Result != null && portletWidgetList.Result.Count > 0)
				    {
					     foreach (var portletWidget in portletWidgetList.Result)
					     {
						      var _widget = await ExportWidgetsAsync(srequest, portletWidget.WidgetId, true, portletWidget.InstalledAppId);
						      // Failures do not stop the loop, so every widget is tried and all
						      // messages are collected.
						      if (_widget.Status == ResponseStatus.Error)
						      {
							       errorList.Add(_widget.Message);
						      }
						      if (_widget.Result != null)
							       widgetsList.Add(_widget.Result);
					     }
					     // Any single failure fails the whole call with code 404 and discards the
					     // widgets already exported.
					     if (errorList.Count > 0)
					     {
						      // Two messages "A" and "B" become "A; \nB".
						      string combinedString = string.Join("; \n", errorList.ToArray());
						      return SelectResponse<List<Providers.Widget>>.CreateErrorResponse("404", combinedString);
					     }

				    }
				    return SelectResponse<List<Providers.Widget>>.CreateSuccessResponse("200", widgetsList, 0);
			   }
			   else
				    return SelectResponse<List<Providers.Widget>>.CreateErrorResponse("417", "PortletId Cannot be Zero");
		  }

		  /// <summary>
		  /// Builds one Providers.Widget for export, and each dependent export that fails ends the
		  /// method early with code 417 and that step's message.
		  /// </summary>
		  public async Task<SelectResponse<Providers.Widget>> ExportWidgetsAsync(SelectRequest srequest, long widgetId, bool IsFromAppExport, long InstalledAppId)
		  {
			   Providers.Widget widgtes = new Providers.Widget();
			   var appmanager = DependencyConfig.Resolve<IAppManager>();
			   var reportmanager = DependencyConfig.Resolve<IReportManager>();
			   // These empty design objects remain in the export when the layout export returns no
			   // result.
			   DetailWidgetDesign detailswidgetdesign = new DetailWidgetDesign();
			   KpiWidgetDesign kpiwidgetdesign = new KpiWidgetDesign();
			   ReportWidgetDesign reportwidgetdesign = new ReportWidgetDesign();

               SelectResponse<Analytics.Infos.Report> linkreportres = new();
			   DetailWidgetDesign detailwidgetReq = new DetailWidgetDesign();
			   List<DetailWidgetProperties> widgetproperties = new List<DetailWidgetProperties>();
			   KpiWidgetDesign kpiwidgetReq = new KpiWidgetDesign();
			   ListWidgetDesign listReq = new ListWidgetDesign();
			   ReportWidgetDesign reportwidgetReq = new ReportWidgetDesign();

               var widgetinfo = await GetWidgetAsync(srequest, widgetId);
			   if (widgetinfo.Result != null)
			   {
				    var designinfo = await GetWidgetDesignAsync(srequest, widgetinfo.Result.WidgetDesignId);
				    // The layout export gets the layout id, widget id, report id and parameter,
				    // and returns the detail, KPI and report designs used below.
				    var widgetLayoutResult = await ExportWidgetLayoutAsync(srequest, widgetinfo.Result.WidgetLayoutId, widgetId, widgetinfo.Result.ReportId, widgetinfo.Result.Parameter);
				    if (widgetLayoutResult.Status == ResponseStatus.Error)
				    {
					     return SelectResponse<Providers.Widget>.CreateErrorResponse("417", widgetLayoutResult.Message);
				    }

				    if (widgetLayoutResult.Result != null)
				    {
					     detailswidgetdesign = widgetLayoutResult.Result.DetailWidgetDesign;
					     reportwidgetdesign = widgetLayoutResult.Result.ReportWidgetDesign;
					     kpiwidgetdesign = widgetLayoutResult.Result.KpiWidgetDesign;
				    }
				    // Collects the app provider entries for the widget; a null list becomes an
				    // empty list when the model is built.
				    var appwidgets = await ExportAppWidgetProviderAsync(srequest, widgetId);
				    if (appwidgets.Status == ResponseStatus.Error)
				    {
					     return SelectResponse<Providers.Widget>.CreateErrorResponse("417", appwidgets.Message);
				    }

				    var widgetconfigurations = await ExportWidgetConfigurationsAsync(srequest, widgetinfo.Result, IsFromAppExport, InstalledAppId);
				    if (widgetconfigurations.Status == ResponseStatus.Error)
				    {
					     return SelectResponse<Providers.Widget>.CreateErrorResponse("417", widgetconfigurations.Message);
				    }

                    Analytics.Providers.Report reportdata = null;
                    // A widget with any layout name must have a report, so a ReportId of 0 fails
                    // here with the widget's name in the message.
                    if (widgetinfo.Result.WidgetLayoutName != null)
                    {
                        if (widgetinfo.Result.ReportId == 0)
                        {
                            return SelectResponse<Providers.Widget>.CreateErrorResponse("417", "Report Does Not Exist Please Select Report for " + widgetinfo.Result.WidgetName + " - widget");
						}
                    }

                    // A widget with no layout name can still carry a report, which is exported
                    // here as well.
                    if (widgetinfo.Result.ReportId != 0)
				    {
					     var _reportdata = await reportmanager.ExportReportAsync(srequest, widgetinfo.Result.ReportId, string.Empty);
					     if (_reportdata.Status == ResponseStatus.Error)
					     {
						      return SelectResponse<Providers.Widget>.CreateErrorResponse("417", $"Report Export Failed :- {_reportdata.Message}");
					     }
					     // A non-error response with a null result is still treated as a failed
					     // report export.
					     if (_reportdata.Result != null)
						      reportdata = _reportdata.Result;
					     else
						      return SelectResponse<Providers.Widget>.CreateErrorResponse("417", $"Report Export Failed :- {_reportdata.Message}");
				    }


				    string widgetParams = string.Empty;
				    // Chooses Parameters from the design that matches the layout name, compared
				    // without case; an unknown or empty name gives an empty string.
				    if (!string.IsNullOrEmpty(widgetinfo.Result.WidgetLayoutName))
				    {
					     if (widgetinfo.Result.WidgetLayoutName.ToLower() == WidgetLayout.Detail.ToString().ToLower())
						      widgetParams = detailswidgetdesign.Parameters;
					     else if (widgetinfo.Result.WidgetLayoutName.ToLower() == WidgetLayout.Kpi.ToString().ToLower())
						      widgetParams = kpiwidgetdesign.Parameters;
					     else if (widgetinfo.Result.WidgetLayoutName.ToLower() == WidgetLayout.Report.ToString().ToLower())
						      widgetParams = reportwidgetdesign.Parameters;
					     else
						      widgetParams = string.Empty;
				    }
				    else
					     widgetParams = string.Empty;
					
				// Layout uses the enum default when no layout name is stored, and otherwise parses
				// the name ignoring case. Enum.Parse throws on a name that is not a WidgetLayout
				// member, so that case gives an exception instead of an error response. DesignKey
				// is built from null when the design lookup found nothing.
				Providers.Widget currentWidget = new Providers.Widget()
				{
					WidgetName = widgetinfo.Result.WidgetName,
					UniqueKey = new Ellano.Platform.Keys.UniqueKey(widgetinfo.Result.UniqueId),
					DesignKey = new Ellano.Platform.Keys.UniqueKey(designinfo.Result == null ? null : designinfo.Result.UniqueName),
					Width = widgetinfo.Result.Width,
					Height = widgetinfo.Result.Height,
					X = widgetinfo.Result.X,
					Y = widgetinfo.Result.Y,
					WidgetTypeId = widgetinfo.Result.WidgetTypeId,
					WidgetFormatId = widgetinfo.Result.WidgetFormatId,
					WidgetUrl = widgetinfo.Result.WidgetUrl,
					Js = widgetinfo.Result.Js,
					IsFilterable = widgetinfo.Result.IsFilterable,
					Layout = widgetinfo.Result.WidgetLayoutName == null ? default(WidgetLayout) : Enum.Parse<WidgetLayout>(widgetinfo.Result.WidgetLayoutName,true),
					Parameters = widgetParams,
					AppProviders = appwidgets.Result != null ? appwidgets.Result : new List<string>(),
					WidgetConfigurations = widgetconfigurations.Result,
					ReportUniqueKey = reportdata == null ? new UniqueKey(string.Empty) : new UniqueKey(reportdata.UniqueId),
					Report = reportdata,
					DetailWidgetDesign = detailswidgetdesign,
					KpiWidgetDesign = kpiwidgetdesign,
					ReportWidgetDesign = reportwidgetdesign,
					CssProperty = widgetinfo.Result.CssProperty,
					ViewAllStages = widgetinfo.Result.ViewAllStages,
					RemoteId = widgetinfo.Result.VersionGuid,
					StaticJsPath = widgetinfo.Result.StaticJsPath,
					CustomHtml = widgetinfo.Result.CustomHtml
				};

				    widgtes = currentWidget;
				    // Reports a count of 1 for the single exported widget.
				    return SelectResponse<Providers.Widget>.CreateSuccessResponse("Sucess", widgtes, 1);
			   }
			   else
			   {
				    // Returned when GetWidgetAsync finds no widget for the given id.
				    return SelectResponse<Providers.Widget>.CreateErrorResponse("417", "Widget does not exist");
			   }
		  }
	 }
}
