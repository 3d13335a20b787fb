/*
 * Assembles data for dashboard widgets. The detail widget merges stored widget settings, the app
 * configurations the caller may see with their form keys, and report rows fetched through the
 * report manager. The KPI methods load one KPI widget row by widget id or by unique key, and the
 * id overload also attaches the icon file as base64. Preview runs a report by id and returns its
 * output encoded twice as JSON. Every lookup narrows the request object it is given by calling
 * Filter on it, so the same request carries that condition afterwards.
 */
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Data;
using Ellano.Core.Helpers;
using Ellano.Data;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Can.Infos;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Data.Extensions;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Navigation.Processors;
using Ellano.Platform.Navigation.Requests;
using System.IO;
using Ellano.Data.Expressions;
using Ellano.Filters.Extention.Parsers;
using Ellano.Platform.Apps.Infos;
using Ellano.Filters.Extention.Framework.Runners.SqlRunner;
using Ellano.Platform.Navigation.Infos;
using Ellano.Platform.Forms.Infos;

namespace Ellano.Platform.Navigation.Managers
{
    public partial class LayoutManager : BaseManager, ILayoutManager
    {
       
        /// <summary>
        /// Returns the detail model: widget settings from GetDetailsWidget, a chosen app
        /// configuration, report rows serialized as JSON, and copies of the widget's display
        /// properties.
        /// </summary>
        [ActionMethod(ApiName = "Detail Widget", AppName = "platform", Description = "get Detail Widget Data", UniqueName = "ellano_navigation_detailwidget_get", MethodName = "detailwidget", ModuleName = "widgets", PackageName = "ellano")]
        public ActionResponse<Detail> DetailWidget(ActionRequest request, DetailWidget Parameters)
        {
            var consumerModel = new Detail();
            // Stays a single space when no installed app id is given, and is still passed as the
            // version to GetConfiguration.
            string version = " ";
            IReportManager reportManager = Ellano.Dependency.DependencyConfig.Resolve<IReportManager>();
            IAppManager appManager = Ellano.Dependency.DependencyConfig.Resolve<IAppManager>();
            SelectRequest selectRqst = SelectRequest.FromRequest(request);
            var installedAppResponse = new SelectResponse<InstalledApp>();

            if (Parameters.InstalledAppId != 0)
            {
                installedAppResponse = appManager.GetInstalledApp(selectRqst, Parameters.InstalledAppId);
                version = installedAppResponse.Result.VersionGuid;
            }
            var chartSetting = this.GetDetailsWidget(selectRqst, Parameters.WidgetId);
            long reportId = chartSetting.Result.ReportId;
            // Returned empty when no ungrouped configuration passes the permission check.
            AppConfiguration AppConfigId = new AppConfiguration();

            if (chartSetting.Result.WidgetId != 0)
            {
                var config = appManager.GetConfiguration(selectRqst, chartSetting.Result.WidgetId, version);
                foreach (var entity in config.Result)
                {
                    var formResponse = new SelectResponse<FormRole>();
                    IFormManager formManager = Ellano.Dependency.DependencyConfig.Resolve<IFormManager>();
                    formResponse = formManager.GetFormByAppConfiguration(selectRqst, entity.AppConfigurationId);
                    // A configuration with no linked form gets FormId 0, which later skips the
                    // primary key lookup.
                    entity.FormId = formResponse.Result == null ? 0 : formResponse.Result.FormId;
                    // The loop overwrites AppConfigId, so the last permitted ungrouped
                    // configuration wins.
                    if (entity.Ungrouped == true)
                    {
                        // RoleSetting is set on the shared selectRqst and stays set for the later
                        // calls in this method.
                        selectRqst.RoleSetting = entity.SystemName;
                        var permissionLevel = this.CheckPermission(selectRqst);
                        if (permissionLevel != PermissionLevel.none)
                        {
                            AppConfigId = entity;
                        }
                    }
                    // ReferenceEquals is true only when this same entity was just chosen, so the
                    // form lookup runs only for the selected configuration.
                    if (entity.FormId != 0 && ReferenceEquals(AppConfigId, entity))
                    {
                       var formPrimaryColumn =  formManager.GetForm(selectRqst, entity.FormId).Result.PrimaryKeyColumn;
                       AppConfigId.FormPrimaryColumn = formPrimaryColumn;
                    }
                }
            }
            var widgets = this.GetDetailWidgetProperties(selectRqst, chartSetting.Result.DetailWidgetId);
            string wdgtInuptPrm = chartSetting.Result.Parameters;

            // IsJson starts false but is set to true before the report call, so only that later
            // value reaches GetTableData.
            ReportViewer reportViewer = new ReportViewer()
            {
                ReportId = reportId,
                IsJson = false,
                WidgetParameters = wdgtInuptPrm,
            };
            List<HiddenParameters> dynamicParameters = new List<HiddenParameters>();

            List<HiddenParameters> currentQuery = new List<HiddenParameters>();

            // Splits caller inputs: the two common date filters are renamed to fromdate and todate
            // and sent as dynamic parameters, and everything else passes through unchanged. For
            // example, inputs CommonFilter_ToDate and Region give dynamic [todate] and input
            // [Region].
            foreach (HiddenParameters fd in Parameters.InputParameters)
            {
                if (fd.Key == "CommonFilter_FromDate")
                {
                    HiddenParameters dataFilterFrom = new HiddenParameters();
                    dataFilterFrom.Key = "fromdate";
                    dataFilterFrom.Value = fd.Value;
                    dataFilterFrom.ExpOp = fd.ExpOp;
                    dynamicParameters.Add(dataFilterFrom);
                }

                else if (fd.Key == "CommonFilter_ToDate")
                {
                    HiddenParameters dataFilterFrom = new HiddenParameters();
                    dataFilterFrom.Key = "todate";
                    dataFilterFrom.Value = fd.Value;
                    dataFilterFrom.ExpOp = fd.ExpOp;
                    dynamicParameters.Add(dataFilterFrom);
                }
                else
                {
                    currentQuery.Add(fd);
                }

            }



            reportViewer.InputParameters = currentQuery;
            reportViewer.DynamicParameters = dynamicParameters;
            reportViewer.IsJson = true;
            dynamic tableData = reportManager.GetTableData(request, reportViewer);
            // The report data arrives as a JSON string; it is parsed into a DataTable here and
            // then serialized again by JsonHelper below.
            DataTable report = (DataTable)JsonConvert.DeserializeObject(tableData.Result.Data, typeof(DataTable));

            var detailWidgetData = Ellano.Core.Helpers.JsonHelper.ToJson(report);
            consumerModel.Data = detailWidgetData;
            consumerModel.WidgetName = chartSetting.Result.WidgetName;
            consumerModel.AppConfiguration = AppConfigId;
            consumerModel.LinkUrl = chartSetting.Result.LinkUrl;
            consumerModel.Js = chartSetting.Result.Js;
            consumerModel.Icon = chartSetting.Result.Icon;
            consumerModel.CssProperty = chartSetting.Result.CssProperty;
            consumerModel.DetailWidgetProperties = new List<DetailsWidgetProperty>();
            // Each property is copied field by field into a new object, so only these seven fields
            // reach the response.
            foreach (DetailsWidgetProperty fd in widgets.Result)
            {
                DetailsWidgetProperty abc = new DetailsWidgetProperty();
                abc.DetailsWidgetPropertyId = fd.DetailsWidgetPropertyId;
                abc.Label = fd.Label;
                abc.PropertyIndex = fd.PropertyIndex;
                abc.Value = fd.Value;
                abc.HyperLink = fd.HyperLink;
                abc.ConverterType = fd.ConverterType;
                abc.ConverterValue = fd.ConverterValue;
                consumerModel.DetailWidgetProperties.Add(abc);
            }
            var response = new ActionResponse<Detail>();
            response.Result = consumerModel;
            return response;
        }

        /// <summary>
        /// Adds a WidgetId equality filter to the caller's request, then returns a single matching
        /// KPI row.
        /// </summary>
        public SelectResponse<Infos.KPI> GetKPI(ref SelectRequest request, long WidgetId)
        {
            request.Filter(Exp.Eq(Infos.KPI.Property.WidgetId.ToString(), WidgetId));
            return this.GetSingle<Infos.KPI>(request);
        }

        /// <summary>
        /// Besides loading the KPI widget, reads its icon file from disk so the client receives the
        /// image inline.
        /// </summary>
        [SelectMethod(ApiName = "Get KPI Widget", AppName = "platform", Description = "get Kpi Widget", UniqueName = "ellano_navigation_kpiwidgetbywidgetid_get", MethodName = "getkpiwidget", ModuleName = "widgets", PackageName = "ellano", ParamName1 = "WidgetId")]
        public SelectResponse<KPIWidget> GetKPIWidget(SelectRequest request, long WidgetId)
        {
            request.Filter(Exp.Eq(KPIWidget.Property.WidgetId.ToString(), WidgetId));
            var kpi = this.GetSingle<KPIWidget>(request);            
            // When no row matches, the response is returned as is, without file data.
            if (kpi.Result != null)
            {

                // The null and empty checks make the icon branch run only for a non-empty path.
                if (kpi.Result.Icon != "" && kpi.Result.Icon != null && !string.IsNullOrEmpty(kpi.Result.Icon))
                {
                    // The icon path is resolved against the process's current working directory,
                    // and the whole file is read into memory.
                    var path = Path.Combine(Directory.GetCurrentDirectory(), $"{kpi.Result.Icon}");
                    var fileBytes = System.IO.File.ReadAllBytes(path);
                    var fileBase64 = Convert.ToBase64String(fileBytes);
                    // GetExtension keeps the leading dot, so "img/Sales.Chart.PNG" gives ".png".
                    var FileType = Path.GetExtension(kpi.Result.Icon).ToLowerInvariant();
                    kpi.Result.FileData = fileBase64;
                    kpi.Result.FileType = FileType;
                    // Keeps only the text before the first dot in the file name, so
                    // "img/Sales.Chart.PNG" gives "Sales".
                    kpi.Result.FileName = Path.GetFileName(kpi.Result.Icon).Split(".")[0];
                }
            }
            return kpi;
        }

        /// <summary>
        /// Unlike the id overload, this lookup by UniqueId returns the row without loading any icon
        /// data.
        /// </summary>
        public SelectResponse<KPIWidget> GetKPIWidget(SelectRequest request, string UniqueKey)
        {
            request.Filter(Exp.Eq(KPIWidget.Property.UniqueId.ToString(), UniqueKey));
            return this.GetSingle<KPIWidget>(request);
        }

        /// <summary>
        /// Only ReportId is read from the incoming parameters; the report runs with no input or
        /// dynamic parameters.
        /// </summary>
        [ActionMethod(ApiName = "KPI Preiew Widget", AppName = "platform", Description = "get Kpi Preview Widget Data", UniqueName = "ellano_navigation_kpiPreviewwidget_get", MethodName = "kpiPreviewwidget", ModuleName = "widgets", PackageName = "ellano")]
        public ActionResponse<LinkDetails> Preview(ActionRequest arequest, Requests.KPI dynamicParameters)
        {

            var consumerModel = new LinkDetails();
            // A fresh SelectRequest is built from the caller's transaction, and identity is copied
            // across.
            SelectRequest request = new SelectRequest(arequest.Transaction);
            request.Identity = arequest.Identity;
            var reportId = dynamicParameters.ReportId;
            ReportViewer reportViewer = new ReportViewer();
            reportViewer.ReportId = reportId;
            reportViewer.IsJson = false;
            IReportManager reportManager = Ellano.Dependency.DependencyConfig.Resolve<IReportManager>();
            // The action request sent to the report manager carries only the identity, not the
            // caller's transaction.
            ActionRequest actionRequest = new ActionRequest() { Identity = request.Identity };

            dynamic tableData = reportManager.GetTableData(actionRequest, reportViewer);

            // The whole report response object is serialized here, not just its Data field as in
            // DetailWidget.
            var kpiWidgetData = JsonHelper.ToJson(tableData);

            // Serializing the JSON text again with System.Text.Json wraps it as a quoted JSON
            // string, so clients must decode Data twice.
            var result = System.Text.Json.JsonSerializer.Serialize(kpiWidgetData);

            consumerModel.Data = result;

            var response = new ActionResponse<LinkDetails>();
            response.Result = consumerModel;
            return response;
        }
    }
}
