/*
 * Serves dashboard widget data. KPIWidget loads a KPI definition, keeps the ungrouped app
 * configurations the caller may list, and runs the KPI's report with the caller's date bounds and
 * filters. It returns the result as a JSON string along with the KPI's display settings.
 * ReportWidget loads a report widget and sorts its app configurations into five lists by type and
 * grouping. SaveReportWidget inserts or updates a report widget link inside a transaction, and the
 * remaining methods look up widget rows by id. The two read paths share one filtering step: look
 * up the configuration's form, put its SystemName in the request's RoleSetting, call
 * CheckPermission, and drop the configuration when the answer is ReadListNotAllow.
 */
using Microsoft.Extensions.Logging;
using System.Collections.Generic;
using System.Text.Json;
using Ellano.Core.Helpers;
using Ellano.Core.Logger;
using Ellano.Data;
using Ellano.Data.Expressions;
using Ellano.Platform.Analytics.Managers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps.Infos;
using Ellano.Platform.Apps.Managers;
using Ellano.Platform.Catalog.Config;
using Ellano.Platform.Core.Helpers;
using Ellano.Platform.Data;
using Ellano.Platform.Data.Enums;
using Ellano.Platform.Data.Managers;
using Ellano.Platform.Data.Operations;
using Ellano.Platform.DataSources.Attributes;
using Ellano.Platform.Dbo.Queries;
using Ellano.Platform.Dbo.Queries.Specs;
using Ellano.Platform.Dms.Infos;
using Ellano.Platform.Forms.Entities;
using Ellano.Platform.Forms.Helpers;
using Ellano.Platform.Forms.Managers;
using Ellano.Platform.Managers;
using Ellano.Platform.Navigation.Entities;
using Ellano.Platform.Navigation.Infos;
using Ellano.Platform.Navigation.Requests;
using Ellano.Platform.Reporting.Managers;
using Ellano.Platform.Reporting.Queries;
using Ellano.Platform.Security.Managers;

namespace Ellano.Platform.Navigation.Managers
{
    public partial class LayoutManager : BaseManager, ILayoutManager
    {
        /// <summary>
        /// Builds the KPI widget payload. If GetKPI finds no KPI, the response still succeeds but
        /// carries an empty LinkDetails with no data, links or configurations. No report query runs
        /// in that case.
        /// </summary>
        [ActionMethod(ApiName = "KPI Widget",
          AppName = "platform",
          Description = "get Kpi Widget Data",
          UniqueName = "ellano_navigation_kpiwidget_get",
          MethodName = "kpiwidget",
          ModuleName = "widgets",
          PackageName = "ellano")]
        public ActionResponse<LinkDetails> KPIWidget(ActionRequest arequest, Requests.KPI dynamicParameters)
        {
            LinkDetails _linkDetails = new LinkDetails();
            // This request is used for every lookup below. The loops also write RoleSetting on it,
            // so those writes carry over to later calls made with it.
            SelectRequest request = SelectRequest.FromRequest(arequest);

            List<AppConfiguration> WidgetUnGrouped = new List<AppConfiguration>();
            // The request is passed by ref, so GetKPI may replace it, and every later use in this
            // method sees whatever GetKPI leaves there.
            SelectResponse<Infos.KPI> kpis = GetKPI(ref request, dynamicParameters.WidgetId);
            IReportManager _reportManager = Ellano.Dependency.DependencyConfig.Resolve<IReportManager>();

            if (kpis.Result != null)
            {
                long reportid = kpis.Result.ReportId;
                string WParameters = kpis.Result.Parameter;

                #region ADD Installed App

                // A nonzero InstalledAppId limits configurations to that installed app's
                // VersionGuid. Zero means all configurations linked to the widget id. If the
                // installed app or its configuration list comes back null, WidgetUnGrouped stays
                // empty and the report still runs.
                if (dynamicParameters.InstalledAppId != 0)
                {
                    IAppManager _appManager = Ellano.Dependency.DependencyConfig.Resolve<IAppManager>();
                    SelectResponse<InstalledApp> installedapp = _appManager.GetInstalledApp(request, dynamicParameters.InstalledAppId);

                    if (installedapp.Result != null)
                    {
                        SelectResponse<List<AppConfiguration>> _appconfigrations
                            = _appManager.GetConfiguration(request, kpis.Result.WidgetId, installedapp.Result.VersionGuid);

                        if (_appconfigrations.Result != null)
                        {
                            foreach (AppConfiguration configuration in _appconfigrations.Result)
                            {
                                IFormManager _formManager = Ellano.Dependency.DependencyConfig.Resolve<IFormManager>();
                                // The form lookup runs for every configuration, grouped or not.
                                // FormId becomes 0 when no form is linked.
                                SelectResponse<Ellano.Platform.Forms.Infos.FormRole> form = _formManager.GetFormByAppConfiguration(request, configuration.AppConfigurationId);

                                configuration.FormId = form.Result == null ? 0 : form.Result.FormId;



                                // Only ungrouped configurations can reach the KPI response;
                                // grouped ones are looked up and then discarded. CheckPermission
                                // receives only the request, so the configuration's SystemName
                                // must be put in RoleSetting before the call. The last value
                                // written stays on the request after the loop.
                                if (configuration.Ungrouped)
                                {
                                    ((Request)request).RoleSetting = configuration.SystemName;
                                    PermissionLevel permissionLevel = CheckPermission(request);
                                    // Any permission level other than ReadListNotAllow, including
                                    // read-only levels, keeps the configuration.
                                    if (permissionLevel != PermissionLevel.ReadListNotAllow)
                                    {
                                        WidgetUnGrouped.Add(configuration);
                                    }

                                }

                            }
                        }
                    }
                }
                else
                {
                    // Without an installed app, configurations come from the widget id alone. The
                    // same form and permission steps as the branch above follow.
                    IAppManager _appManager = Ellano.Dependency.DependencyConfig.Resolve<IAppManager>();
                    SelectResponse<List<AppConfiguration>> _appconfigrations = _appManager.GetAppConfigurationsByWidgetId(request, kpis.Result.WidgetId);

                    foreach (AppConfiguration configuration in _appconfigrations.Result)
                    {
                        IFormManager _formManager = Ellano.Dependency.DependencyConfig.Resolve<IFormManager>();
                        SelectResponse<Ellano.Platform.Forms.Infos.FormRole> form = _formManager.GetFormByAppConfiguration(request, configuration.AppConfigurationId);

                        configuration.FormId = form.Result == null ? 0 : form.Result.FormId;

                        if (configuration.Ungrouped)
                        {
                            ((Request)request).RoleSetting = configuration.SystemName;
                            PermissionLevel permissionLevel = CheckPermission(request);
                            if (permissionLevel != PermissionLevel.ReadListNotAllow)
                            {
                                WidgetUnGrouped.Add(configuration);
                            }
                        }
                    }
                }

                #endregion


                // The report viewer is set to return table data rather than JSON (IsJson false).
                // The KPI's stored Parameter string is passed through as widget parameters.
                ReportViewer _reportViewer = new ReportViewer();
                _reportViewer.ReportId = reportid;
                _reportViewer.IsJson = false;
                _reportViewer.WidgetParameters = WParameters;
                List<HiddenParameters> hpList = new List<HiddenParameters>();
                List<HiddenParameters> hpFilterList = new List<HiddenParameters>();

                // The action request is built after the permission loops, so it comes from the
                // request as those loops left it, including the last RoleSetting written.
                ActionRequest actionrequest = ActionRequest.FromRequest((Request)request);

                // Splits the caller's parameters into two lists. The two common date filters are
                // renamed and sent as dynamic parameters; all others pass through unchanged as
                // input parameters. For example, {CommonFilter_FromDate, 2020-01-01} plus {Region,
                // North} gives DynamicParameters [{fromdate, 2020-01-01}] and InputParameters
                // [{Region, North}]. Key matching is exact and case-sensitive, so
                // "commonfilter_fromdate" would land in the filter list.
                foreach (HiddenParameters param in dynamicParameters.InputParameters)
                {
                    if (param.Key == "CommonFilter_FromDate")
                    {
                        HiddenParameters hp = new HiddenParameters();
                        hp.Key = "fromdate";
                        hp.Value = param.Value;
                        hp.ExpOp = param.ExpOp;
                        hpList.Add(hp);
                    }
                    else if (param.Key == "CommonFilter_ToDate")
                    {
                        HiddenParameters hp = new HiddenParameters();
                        hp.Key = "todate";
                        hp.Value = param.Value;
                        hp.ExpOp = param.ExpOp;
                        hpList.Add(hp);
                    }
                    else
                    {
                        hpFilterList.Add(param);
                    }
                }
                _reportViewer.InputParameters = hpFilterList;
                _reportViewer.DynamicParameters = hpList;

                // The table result is first converted with JsonHelper.ToJson and then serialized
                // with System.Text.Json. LinkDetails.Data therefore holds a JSON string, not an
                // object.
                dynamic result = _reportManager.GetTableData(actionrequest, _reportViewer);
                dynamic jsonNet = JsonHelper.ToJson(result);
                string json = JsonSerializer.Serialize(jsonNet);

                _linkDetails.Data = json;



                // Class is copied only when set, so a null KPI class leaves LinkDetails.Class at
                // its default instead of overwriting it with null.
                if (kpis.Result.Class != null)
                {
                    _linkDetails.Class = kpis.Result.Class;
                }
                _linkDetails.LinkUrl = kpis.Result.LinkUrl;
                _linkDetails.ReportId = kpis.Result.ReportId;
                _linkDetails.ReportName = kpis.Result.ReportName;
                _linkDetails.Color = kpis.Result.Color;
                // The client receives only the ungrouped configurations that passed the permission
                // check above.
                _linkDetails.AppConfigurations = WidgetUnGrouped;
                _linkDetails.Icon = kpis.Result.Icon;

                _linkDetails.IsMaximize = kpis.Result.IsMaximize;
                _linkDetails.LinkReportId = kpis.Result.LinkReportId;
                _linkDetails.Selected_Columns = kpis.Result.Selected_Columns;
                _linkDetails.Selected_Columns_Labels = kpis.Result.Selected_Columns_Labels;
                _linkDetails.KpiHeight = kpis.Result.KpiHeight;
                _linkDetails.CssProperty = kpis.Result.CssProperty;
            }

            // Every outcome returns this same shape; a missing KPI gives an empty payload rather
            // than an error.
            ActionResponse<LinkDetails> response = new ActionResponse<LinkDetails>();
            response.Result = _linkDetails;


            return response;
        }


        /// <summary>
        /// Despite the read-style API name, this method inserts or updates the link between a
        /// report and a widget. A ReportWidgetId of 0 creates a new entity; any other value loads
        /// the existing one by id. Only ReportId and WidgetId are copied from the input. It returns
        /// a success response whose message is the saved id as text and whose result is null.
        /// </summary>
        [ActionMethod(ApiName = "Report Widget",
          AppName = "platform",
          Description = "get Report Widget Data",
          UniqueName = "ellano_navigation_reportwidget_get",
          MethodName = "reportwidget",
          ModuleName = "widgets",
          PackageName = "ellano")]
        public ActionResponse<Infos.ReportWidget> SaveReportWidget(ActionRequest request, Requests.ReportWidget obj)
        {
            ReportWidgetEntity _ReportWidgetEntity = null;

            #region [ Auto Generated Core Save Method ]

            using (RequestTransaction transaction = request.BeginTransaction())
            {
                // This lookup request shares the open transaction and caller identity, so the Get
                // below reads inside the same transaction as the Save.
                SelectRequest __request = new SelectRequest(request.Transaction) { Identity = request.Identity };


                if (obj.ReportWidgetId == 0)
                {
                    _ReportWidgetEntity = new ReportWidgetEntity() { __IsNewEntity = true };
                }
                else
                {
                    _ReportWidgetEntity = _repository.Get<ReportWidgetEntity>(__request, obj.ReportWidgetId);
                }

                // For a new entity this sets the key to 0. The id read back after Save comes from
                // the entity that Save returns.
                _ReportWidgetEntity.__Id = obj.ReportWidgetId; ////primary key
                _ReportWidgetEntity.ReportId = obj.ReportId;
                _ReportWidgetEntity.WidgetId = obj.WidgetId;

                ActionResponse<ReportWidgetEntity> _response = _repository.Save(request, _ReportWidgetEntity);

                // The commit happens only when this call opened the transaction. When a caller's
                // transaction is already active, the caller decides whether to commit, and the
                // using block only disposes the local handle.
                if (transaction.StartedLocal) request.CommitTransaction();

                long ReportwidgetId = _response.Result.__Id;

                return ActionResponse<Infos.ReportWidget>.CreateSuccessResponse(ReportwidgetId.ToString(), null);
            }
            #endregion


        }

        /// <summary>
        /// Returns the report widget record plus its app configurations, sorted after permission
        /// checks. Type 3 goes to WidgetGrouped or WidgetUnGrouped, type 5 to WidgetItemGrouped or
        /// WidgetItemUnGrouped, and type 6 to WidgetSettings whatever its Ungrouped flag. Any other
        /// type is ignored. For example, a type 5 configuration with Ungrouped true and a
        /// permission level other than ReadListNotAllow ends up in WidgetItemUnGrouped.
        /// </summary>
        [SelectMethod(ApiName = "ReportWidget",
                  AppName = "platform",
                  Description = "Get ReportWidget by WidgetId and InstalledAppId",
                  UniqueName = "ellano_navigation_apps_ReportWidget_get",
                  MethodName = "ReportWidget",
                  ModuleName = "widgets",
                  PackageName = "ellano",
                  ParamName1 = "WidgetId",
                  ParamName2 = "InstalledAppId")]
        public SelectResponse<Report> ReportWidget(SelectRequest request, long WidgetId, long InstalledAppId)
        {
            Report _report = new Report();
            WidgetConfigurations _appconfiguration = new WidgetConfigurations();
            List<AppConfiguration> WidgetGrouped = new List<AppConfiguration>();
            List<AppConfiguration> WidgetUnGrouped = new List<AppConfiguration>();
            List<AppConfiguration> WidgetItemGrouped = new List<AppConfiguration>();
            List<AppConfiguration> WidgetItemUnGrouped = new List<AppConfiguration>();
            List<AppConfiguration> WidgetSettings = new List<AppConfiguration>();

            IAppManager _appManager = Ellano.Dependency.DependencyConfig.Resolve<IAppManager>();
            IFormManager _formManager = Ellano.Dependency.DependencyConfig.Resolve<IFormManager>();


            // Configurations below are fetched with widgetreport.Result.WidgetId, the id on the
            // loaded record, not the WidgetId parameter directly.
            SelectResponse<Infos.ReportWidget> widgetreport = GetReportWidget(request, WidgetId);
            _report.Data = widgetreport.Result;



            #region ADD Installed App

            // In this branch the installed app lookup only acts as a gate. The configurations are
            // then fetched by widget id and InstalledAppId, not by the app's VersionGuid as
            // KPIWidget does.
            if (InstalledAppId != 0)
            {
                SelectResponse<InstalledApp> installedapp = _appManager.GetInstalledApp(request, InstalledAppId);

                if (installedapp.Result != null)
                {
                    SelectResponse<List<AppConfiguration>> _appconfigrations
                   = _appManager.GetAppConfigurations(request, widgetreport.Result.WidgetId, InstalledAppId);

                    if (_appconfigrations.Result != null)
                    {
                        foreach (AppConfiguration configuration in _appconfigrations.Result)
                        {
                            SelectResponse<Ellano.Platform.Forms.Infos.FormRole> form = _formManager.GetFormByAppConfiguration(request, configuration.AppConfigurationId);

                            configuration.FormId = form.Result == null ? 0 : form.Result.FormId;

                            // Each configuration passes through at most one branch, so it lands in
                            // at most one of the five lists, and only after its own SystemName has
                            // been placed in RoleSetting and checked.
                            if (configuration.AppConfigType == 3)
                            {
                                if (configuration.Ungrouped == false)
                                {
                                    ((Request)request).RoleSetting = configuration.SystemName;
                                    PermissionLevel permissionLevel = CheckPermission(request);
                                    if (permissionLevel != PermissionLevel.ReadListNotAllow)
                                    {
                                        WidgetGrouped.Add(configuration);
                                    }
                                }
                                else
                                {
                                    ((Request)request).RoleSetting = configuration.SystemName;
                                    PermissionLevel permissionLevel = CheckPermission(request);
                                    if (permissionLevel != PermissionLevel.ReadListNotAllow)
                                    {
                                        WidgetUnGrouped.Add(configuration);
                                    }
                                }
                            }
                            else if (configuration.AppConfigType == 5)
                            {
                                if (configuration.Ungrouped == false)
                                {
                                    ((Request)request).RoleSetting = configuration.SystemName;
                                    PermissionLevel permissionLevel = CheckPermission(request);
                                    if (permissionLevel != PermissionLevel.ReadListNotAllow)
                                    {
                                        WidgetItemGrouped.Add(configuration);
                                    }
                                }
                                else
                                {
                                    ((Request)request).RoleSetting = configuration.SystemName;
                                    PermissionLevel permissionLevel = CheckPermission(request);
                                    if (permissionLevel != PermissionLevel.ReadListNotAllow)
                                    {
                                        WidgetItemUnGrouped.Add(configuration);
                                    }
                                }
                            }
                            else if (configuration.AppConfigType == 6)
                            {
                                ((Request)request).RoleSetting = configuration.SystemName;
                                PermissionLevel permissionLevel = CheckPermission(request);
                                if (permissionLevel != PermissionLevel.ReadListNotAllow)
                                {
                                    WidgetSettings.Add(configuration);
                                }
                            }
                        }

                        // The five lists are wrapped only when a configuration list was returned.
                        // Otherwise _report.AppConfigurations keeps the instance created at the
                        // top of the method.
                        _appconfiguration = new WidgetConfigurations
                        {
                            WidgetGrouped = WidgetGrouped,
                            WidgetUnGrouped = WidgetUnGrouped,
                            WidgetItemGrouped = WidgetItemGrouped,
                            WidgetItemUnGrouped = WidgetItemUnGrouped,
                            WidgetSettings = WidgetSettings
                        };

                    }
                }
            }
            else
            {
                // Without an installed app, configurations come by widget id alone. They are
                // sorted by the same type and grouping rules as the branch above.
                SelectResponse<List<AppConfiguration>> _appconfigrations = _appManager.GetAppConfigurationsByWidgetId(request, widgetreport.Result.WidgetId);

                if (_appconfigrations.Result != null)
                {
                    foreach (AppConfiguration configuration in _appconfigrations.Result)
                    {
                        SelectResponse<Ellano.Platform.Forms.Infos.FormRole> form = _formManager.GetFormByAppConfiguration(request, configuration.AppConfigurationId);

                        configuration.FormId = form.Result == null ? 0 : form.Result.FormId;

                        if (configuration.AppConfigType == 3)
                        {
                            if (configuration.Ungrouped == false)
                            {
                                ((Request)request).RoleSetting = configuration.SystemName;
                                PermissionLevel permissionLevel = CheckPermission(request);
                                if (permissionLevel != PermissionLevel.ReadListNotAllow)
                                {
                                    WidgetGrouped.Add(configuration);
                                }
                            }
                            else
                            {
                                ((Request)request).RoleSetting = configuration.SystemName;
                                PermissionLevel permissionLevel = CheckPermission(request);
                                if (permissionLevel != PermissionLevel.ReadListNotAllow)
                                {
                                    WidgetUnGrouped.Add(configuration);
                                }
                            }
                        }
                        else if (configuration.AppConfigType == 5)
                        {
                            if (configuration.Ungrouped == false)
                            {
                                ((Request)request).RoleSetting = configuration.SystemName;
                                PermissionLevel permissionLevel = CheckPermission(request);
                                if (permissionLevel != PermissionLevel.ReadListNotAllow)
                                {
                                    WidgetItemGrouped.Add(configuration);
                                }
                            }
                            else
                            {
                                ((Request)request).RoleSetting = configuration.SystemName;
                                PermissionLevel permissionLevel = CheckPermission(request);
                                if (permissionLevel != PermissionLevel.ReadListNotAllow)
                                {
                                    WidgetItemUnGrouped.Add(configuration);
                                }
                            }
                        }
                        else if (configuration.AppConfigType == 6)
                        {
                            ((Request)request).RoleSetting = configuration.SystemName;
                            PermissionLevel permissionLevel = CheckPermission(request);
                            if (permissionLevel != PermissionLevel.ReadListNotAllow)
                            {
                                WidgetSettings.Add(configuration);
                            }
                        }
                    }

                    _appconfiguration = new WidgetConfigurations
                    {
                        WidgetGrouped = WidgetGrouped,
                        WidgetUnGrouped = WidgetUnGrouped,
                        WidgetItemGrouped = WidgetItemGrouped,
                        WidgetItemUnGrouped = WidgetItemUnGrouped,
                        WidgetSettings = WidgetSettings
                    };

                }

            }


            #endregion

            // The report carries both the widget record in Data and the sorted configurations.
            _report.AppConfigurations = _appconfiguration;

            return new SelectResponse<Report>() { Result = _report };

        }




        /// <summary>
        /// Lists every report widget row whose PortletWidgetId matches. The filter is added to the
        /// caller's request before the list query runs.
        /// </summary>
        public SelectResponse<List<Infos.ReportWidget>> GetReportWidgets(SelectRequest request, long PortletWidgetId)
        {
            request.Filter(Exp.Eq(Infos.ReportWidget.Property.PortletWidgetId.ToString(), PortletWidgetId));
            return base.GetList<Infos.ReportWidget>(request);
        }

        [SelectMethod(ApiName = "Get Report Widget",
            AppName = "platform",
            Description = "Get report widgets by portletwidgetid",
            UniqueName = "ellano_navigation_apps_reportwidgets_get",
            MethodName = "getreportwidget",
            ModuleName = "widgets",
            PackageName = "ellano",
            ParamName1 = "WidgetId")]
        public SelectResponse<Infos.ReportWidget> GetReportWidget(SelectRequest request, long WidgetId)
        {
            // Filters on WidgetId and expects a single row. ReportWidget relies on this lookup for
            // the widget id it uses to fetch configurations.
            request.Filter(Exp.Eq(Infos.ReportWidget.Property.WidgetId.ToString(), WidgetId));
            return base.GetSingle<Infos.ReportWidget>(request);
        }


        /// <summary>
        /// Same single-row lookup by WidgetId as GetReportWidget, but for the list widget record.
        /// </summary>
        public SelectResponse<Infos.ListWidget> GetListWidget(SelectRequest request, long WidgetId)
        {
            request.Filter(Exp.Eq(Infos.ListWidget.Property.WidgetId.ToString(), WidgetId));
            return base.GetSingle<Infos.ListWidget>(request);
        }




    }
}
