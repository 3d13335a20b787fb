/*
 * Serves widget data for pages by loading stored widget records and running the reports behind
 * them through the report manager. DetailWidgetAsync reads a detail widget, resolves the installed
 * app's version guid and the first ungrouped permitted app configuration (with its form's primary
 * key column), and splits the caller's input parameters into date filters and plain ones. It then
 * runs the widget's report and packs the table JSON, display settings and properties into a
 * Detail. The KPI lookups add their filter to the SelectRequest they receive, so that request
 * keeps the filter afterwards. PreviewAsync runs a report by id alone and returns its rows as a
 * JSON string.
 */
using System;
using System.Data;
using System.IO;
using System.Collections.Generic;
using System.Threading.Tasks;
using Newtonsoft.Json;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Data;
using Ellano.Platform.Themes.Infos;
using Ellano.Platform.Themes.Managers;
using Ellano.Platform.Themes.Requests;
using Ellano.Platform.Managers;
using Ellano.Core.Helpers;
using Ellano.Dependency;
using System.Linq;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Analytics.Requests;
using KPI = Ellano.Platform.Themes.Infos.KPI;
using KPIWidget = Ellano.Platform.Navigation.Infos.KPIWidget;
using LinkDetails = Ellano.Data.LinkDetails;
using HiddenParameters = Ellano.Platform.Analytics.Requests.HiddenParameters;
using DetailsWidgetProperty = Ellano.Platform.Themes.Infos.DetailsWidgetProperty;

namespace Ellano.Platform.Themes.Managers
{
    public partial class LayoutManager : BaseManager, ILayoutManager
    {

        #region DetailWidgetAsync
        [ActionMethodAttribute(PackageName = "ellano", AppName = "platform", ModuleName = "widgets", ApiName =
        "Detail Widget", UniqueName = "ellano_navigation_detailwidget_get", Description =
        "get Detail Widget Data", MethodName = "detailwidget")]
        public async Task<ActionResponse<Detail>> DetailWidgetAsync(ActionRequest request, DetailWidget Parameters)
        {
            var Detaillist = new Detail();
            // Stays empty unless InstalledAppId is non-zero, the installed app is found and its
            // VersionGuid is non-empty; it is then passed to GetConfigurationAsync.
            string installedappguid = string.Empty;
            var parameters = new List<Ellano.Data.Parameter>();
            var sRequest = SelectRequest.FromRequest(request);
            var reportmanager = DependencyConfig.Resolve<IReportManager>();
            var appmanager = DependencyConfig.Resolve<IAppManager>();
            var installedappinfo = new SelectResponse<Ellano.Platform.Apps.Infos.InstalledApp>();
            if (Parameters.InstalledAppId != 0)
            {
                installedappinfo = await appmanager.GetInstalledAppAsync(sRequest, Parameters.InstalledAppId);
                if (installedappinfo.Result != null)
                    installedappguid = !string.IsNullOrEmpty(installedappinfo.Result.VersionGuid)
                           ? installedappinfo.Result.VersionGuid
                           : installedappguid;
            }


            // When no widget record comes back, the method skips all work and returns the "Detail
            // Widget Does not Exist" error.
            var detailwidgetinfo = await GetDetailsWidgetAsync(sRequest, Parameters.WidgetId);
            if (detailwidgetinfo.Result != null)
            {

                var reportid = detailwidgetinfo.Result.ReportId != 0 ? detailwidgetinfo.Result.ReportId : 0;
                // Starts as an empty instance, so Detail.AppConfiguration is non-null when no
                // configuration is found at all.
                var appconfiguration = new Ellano.Platform.Apps.Infos.AppConfiguration();
                if (detailwidgetinfo.Result.WidgetId != 0)
                {
                    // The configuration is looked up by the widget's WidgetId together with the
                    // version guid, which may be empty.
                    var appconfigurationinfo = await appmanager.GetConfigurationAsync(sRequest, detailwidgetinfo.Result.WidgetId, installedappguid);
                    if (appconfigurationinfo != null && appconfigurationinfo.Result != null && appconfigurationinfo.Result.Count > 0)
                    {
                        var appconfiginfo = appconfigurationinfo.Result;
                        var appconfigurationres = await appmanager.ConfigurationswithpermissionAsync(sRequest, appconfiginfo);


                        // Keeps the first permitted configuration flagged Ungrouped; if none is
                        // flagged, FirstOrDefault yields null, the form lookup below is skipped
                        // and the Detail carries a null AppConfiguration.
                        if (appconfigurationres != null && appconfigurationres.Count > 0)
                            appconfiguration = appconfigurationres != null ? appconfigurationres.Where(x => x.Ungrouped).ToList().FirstOrDefault() : appconfiguration;
                        if (appconfiguration != null && appconfiguration.FormId != 0)
                        {
                            var formManager = DependencyConfig.Resolve<IFormManager>();
                            // The form's PrimaryKeyColumn is copied onto the chosen configuration
                            // as FormPrimaryColumn.
                            var forminfo = await formManager.GetFormAsync(sRequest, appconfiguration.FormId);
                            if (forminfo != null)
                                if (forminfo.Result != null)
                                    appconfiguration.FormPrimaryColumn = forminfo.Result != null ? forminfo.Result.PrimaryKeyColumn : "";
                        }
                    }
                }

                // Properties are keyed by DetailWidgetId, a different id from the WidgetId used
                // for the configuration lookup.
                var detailwidgetproperties = await GetDetailWidgetPropertiesAsync(sRequest, detailwidgetinfo.Result.DetailWidgetId);

                var dynamic_parameters = detailwidgetinfo.Result.Parameters;
                var querytype = detailwidgetinfo.Result.QueryTypeId;
                var dynamicparaminfo = new DynamicParameters();
                if (!string.IsNullOrEmpty(dynamic_parameters))
                    dynamicparaminfo = new DynamicParameters { InstalledAppId = Parameters.InstalledAppId, QueryTypeId = querytype };

                // The report request carries the widget's report id and its stored Parameters text
                // as WidgetParameters.
                var obj = new ReportViewer();
                obj.ReportId = reportid;
                obj.IsJson = false;
                obj.WidgetParameters = dynamic_parameters;

                List<HiddenParameters> dynamicpar = new List<HiddenParameters>();

                List<HiddenParameters> inppar = new List<HiddenParameters>();

                // Keys are matched exactly and case-sensitively. For inputs CommonFilter_FromDate,
                // CommonFilter_ToDate and Region, dynamicpar gets fromdate and todate with the
                // same Value and ExpOp, and inppar gets only Region. A repeated date key adds a
                // second entry.
                foreach (HiddenParameters ip in Parameters.InputParameters)
                {
                    if (ip.Key == "CommonFilter_FromDate")
                    {
                        HiddenParameters par = new HiddenParameters();
                        par.Key = "fromdate";
                        par.Value = ip.Value;
                        par.ExpOp = ip.ExpOp;

                        dynamicpar.Add(par);
                    }
                    else if (ip.Key == "CommonFilter_ToDate")
                    {
                        HiddenParameters par = new HiddenParameters();
                        par.Key = "todate";
                        par.Value = ip.Value;
                        par.ExpOp = ip.ExpOp;
                        dynamicpar.Add(par);
                    }
                    else
                    {
                        inppar.Add(ip);
                    }
                }

                obj.InputParameters = inppar;
                obj.DynamicParameters = dynamicpar;


                // GetTableDataAsync sets IsJson back to false: the rows come back as a table.
                obj.IsJson = true;
                // The report runs with the original ActionRequest, not the SelectRequest built
                // from it.
                dynamic dt = await reportmanager.GetTableDataAsync(request, obj);
                // The report's rows come back as a DataTable; none when the report gave no data.
                if (dt == null)
                    return ActionResponse<Detail>.CreateErrorResponse("417", "No Data Available");

                // A non-null result that is not a DataTable makes this cast throw
                // InvalidCastException.
                DataTable dts = (DataTable)dt;
                var tabledata = Ellano.Core.Helpers.JsonHelper.ToJson(dts);
                Detaillist.Data = tabledata;
                Detaillist.WidgetName = detailwidgetinfo.Result.WidgetName;
                Detaillist.AppConfiguration = appconfiguration;
                Detaillist.LinkUrl = detailwidgetinfo.Result.LinkUrl;
                Detaillist.Js = detailwidgetinfo.Result.Js;
                Detaillist.Icon = detailwidgetinfo.Result.Icon;
                Detaillist.CssProperty = detailwidgetinfo.Result.CssProperty;
                // Each stored property is copied field by field into a new object, in the order
                // the lookup returned them.
                Detaillist.DetailWidgetProperties = new List<DetailsWidgetProperty>();
                foreach (var property in detailwidgetproperties.Result)
                {
                    var DetailWidgetProperty = new DetailsWidgetProperty();
                    DetailWidgetProperty.DetailsWidgetPropertyId = property.DetailsWidgetPropertyId;
                    DetailWidgetProperty.Label = property.Label;
                    DetailWidgetProperty.PropertyIndex = property.PropertyIndex;
                    DetailWidgetProperty.Value = property.Value;
                    DetailWidgetProperty.HyperLink = property.HyperLink;
                    DetailWidgetProperty.ConverterType = property.ConverterType;
                    DetailWidgetProperty.ConverterValue = property.ConverterValue;
                    Detaillist.DetailWidgetProperties.Add(DetailWidgetProperty);
                }

                return ActionResponse<Detail>.CreateSuccessResponse("200", Detaillist);
            }
            return ActionResponse<Detail>.CreateErrorResponse("417", "Detail Widget Does not Exist");
        }

        #endregion DetailWidgetAsync


        #region GetKPIWidgetAsync
        /// <summary>
        /// Adds an equality filter on WidgetId to the caller's request before loading a single
        /// KPIWidget, then turns a stored icon path into file data.
        /// </summary>
        [SelectMethodAttribute(PackageName = "ellano", AppName = "platform", ModuleName = "widgets", ApiName = "Get KPI Widget", UniqueName = "ellano_navigation_kpiwidgetbywidgetid_get", Description = "get Kpi Widget", MethodName = "getkpiwidget", ParamName1 = "WidgetId")]
        public async Task<SelectResponse<KPIWidget>> GetKPIWidgetAsync(SelectRequest request, long WidgetId)
        {
            request.Filter(Ellano.Data.Expressions.Exp.Eq(KPIWidget.Property.WidgetId.ToString(), WidgetId));
            var data = await GetSingleAsync<KPIWidget>(request);
            if (data != null)
            {
                if (data.Result != null)
                {
                    if (!string.IsNullOrEmpty(data.Result.Icon))
                    {

                        // A stored path such as "~/uploads/kpi.png" becomes
                        // "/wwwroot/uploads/kpi.png". It is appended to the process's current
                        // directory, so the file found depends on where the process was started.
                        data.Result.Icon = data.Result.Icon.Replace("~", "/wwwroot");
                        string iconPath = Directory.GetCurrentDirectory() + data.Result.Icon;
                        // A missing file clears FileData, FileType and FileName to empty strings.
                        // An empty Icon leaves those fields as loaded.
                        bool fileExist = File.Exists(iconPath);
                        if (fileExist)
                        {
                            var fileHelper = DependencyConfig.Resolve<IFileHelper>();
                            var fileData =
                                 await fileHelper.GetBase64Async(iconPath);
                            // The extension keeps its dot and is lower-cased, so "Logo.PNG" gives
                            // ".png".
                            string ext = Path.GetExtension(iconPath).ToLowerInvariant();

                            data.Result.FileData = fileData.FileData;
                            data.Result.FileType = ext;
                            // Only the text before the first dot is kept, so "chart.v2.png" gives
                            // "chart".
                            data.Result.FileName = Path.GetFileName(iconPath).Split(".")[0];
                        }
                        else
                        {
                            data.Result.FileData = string.Empty;
                            data.Result.FileType = string.Empty;
                            data.Result.FileName = string.Empty;
                        }
                    }
                }
            }
            return data;
        }

        /// <summary>
        /// Looks up by UniqueId instead of WidgetId and does no icon processing.
        /// </summary>
        public async Task<SelectResponse<KPIWidget>> GetKPIWidgetAsync(SelectRequest request, string UniqueKey)
        {
            request.Filter(Ellano.Data.Expressions.Exp.Eq(KPIWidget.Property.UniqueId.ToString(), UniqueKey));
            return await GetSingleAsync<KPIWidget>(request);
        }
        /// <summary>
        /// Loads the KPI record for a widget through the same filter-then-single-fetch pattern,
        /// again adding the filter to the caller's request.
        /// </summary>
        public async Task<SelectResponse<KPI>> GetKPIAsync(SelectRequest request, long WidgetId)
        {
            request.Filter(Ellano.Data.Expressions.Exp.Eq(KPI.Property.WidgetId.ToString(), WidgetId));
            return await GetSingleAsync<KPI>(request);
        }
        #endregion


        #region PreviewAsync
        /// <summary>
        /// Runs a report by id alone, with no widget parameters or input parameters, for previewing
        /// a KPI.
        /// </summary>
        [SelectMethodAttribute(PackageName = "ellano", AppName = "platform", ModuleName = "widgets", ApiName = "KPI Preiew Widget", UniqueName = "ellano_navigation_kpiPreviewwidget_get", Description = "get Kpi Preview Widget Data", MethodName = "kpiPreviewwidget", ParamName1 = "reportid")]
        public async Task<SelectResponse<LinkDetails>> PreviewAsync(SelectRequest srequest, long ReportId)
        {

            var LinkDetaillist = new LinkDetails();

            var obj = new ReportViewer();
            obj.ReportId = ReportId;
            obj.IsJson = true;

            var reportmanager = DependencyConfig.Resolve<IReportManager>();
            // The report manager takes an ActionRequest, so one is built from the incoming
            // SelectRequest.
            var request = ActionRequest.FromRequest(srequest);
            dynamic dt = await reportmanager.GetTableDataAsync(request, obj);
            // Data holds the report's rows as a JSON string, as the KPI widget gives them.
            LinkDetaillist.Data = System.Text.Json.JsonSerializer.Serialize(JsonHelper.ToJson(dt));
            // The response is built directly with its Result set to the LinkDetails, without going
            // through the success or error helpers used by DetailWidgetAsync.
            var p = new SelectResponse<LinkDetails>();
            p.Result = LinkDetaillist;
            return p;
        }
        #endregion

    }
}
