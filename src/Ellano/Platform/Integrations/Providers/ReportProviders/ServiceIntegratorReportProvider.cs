/*
 * Describes the service integrator list, where each row is a panel of action buttons rather than
 * one clickable link. OnClick is empty and the template has no {{onclick}} placeholder; instead
 * each button's inline handler loads script files through FileCacheHelper.loadJsFiles and, in the
 * callback, calls the loaded component with {{serviceintegratorid}} and related values. As in the
 * sibling reports, every getter is expression-bodied and builds fresh values on each read, and
 * column names double as template placeholders.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Integrations.Resources;
using Ellano.Platform.Keys;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;
using DataTypeEnum = Ellano.Platform.Analytics.Enums.DataType;

namespace Ellano.Platform.Integrations.Providers.ReportProviders
{
    public class ServiceIntegratorReportProvider : BaseReportProvider, IReportProvider
    {
        
        /// <summary>
        /// Literal assembly-qualified name of this class, to be kept in step with its namespace and
        /// name.
        /// </summary>
        public string? Assembly => "Ellano.Platform.Integrations.Providers.ReportProviders.ServiceIntegratorReportProvider,Ellano.Platform.Integrations";
        public string? ReportName => "Service Integrator Report";
        public UniqueKey UniqueKey => Reports.ServiceIntegratorReport;
        public ReportType ReportType => ReportType.CustomReport;
        public string? StaticFilter => null;
        /// <summary>
        /// Searches providername and servicename, separated by '|'; neither is placed in the row
        /// template, which shows {{displaytext}} as the row title.
        /// </summary>
        public string? SearchColumns => "providername|servicename";
        public UniqueKey DataListUniqueKey => DataLists.ServiceIntegrator;
        public string DateColumn => "";
        /// <summary>
        /// Left empty; the template below puts its handlers on individual buttons instead of a
        /// row-wide {{onclick}}.
        /// </summary>
        public string OnClick => "";
        /// <summary>
        /// Fifteen columns, SortIndex 0 to 14. Of the identifiers, serviceintegratorid, serviceid,
        /// statusid and integratortype are written into hidden inputs or button calls in the
        /// template; integratorid, providerid and tenantid are declared but not placed in it. The
        /// three date columns, currentdate included, share the day/month/four-digit-year, 24-hour
        /// format.
        /// </summary>
        public List<ReportColumn>? ReportColumns => new List<ReportColumn>
                    {
            new ReportColumn{ ReportColumnName = "providername", DataType =1, SortIndex = 0, Isvisible = true},
            new ReportColumn{ ReportColumnName = "servicename", DataType =1, SortIndex = 1 , Isvisible = true},
            new ReportColumn{ ReportColumnName = "lastupdateddate", DataType = (int)DataTypeEnum.DateTime, ColumnFormat = "dd/MM/yyyy HH:mm:ss", SortIndex = 2, Isvisible = true },
            new ReportColumn{ ReportColumnName = "url", DataType =1, SortIndex = 3, Isvisible = true},
            new ReportColumn{ ReportColumnName = "serviceid", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 4 },
            new ReportColumn{ ReportColumnName = "serviceintegratorid", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 5 },
            new ReportColumn{ ReportColumnName = "integratorid", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 6 },
            new ReportColumn{ ReportColumnName = "providerid", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 7 },
            new ReportColumn{ ReportColumnName = "statusid", DataType =(int)DataTypeEnum.Int32, SortIndex=8 },
            new ReportColumn{ ReportColumnName = "tenantid", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 9 },
            new ReportColumn{ ReportColumnName = "integratortype", DataType = (int)DataTypeEnum.Int32, SortIndex = 10 , Isvisible = true},
            new ReportColumn{ ReportColumnName = "createddate", DataType = (int)DataTypeEnum.DateTime, ColumnFormat = "dd/MM/yyyy HH:mm:ss", SortIndex = 11, Isvisible = true},
            new ReportColumn{ ReportColumnName = "serviceintegratorname", DataType =1, SortIndex = 12, Isvisible = true},
            new ReportColumn{ ReportColumnName = "displaytext", DataType =1, SortIndex = 13 , Isvisible = true},
            new ReportColumn{ ReportColumnName = "currentdate", DataType = (int)DataTypeEnum.DateTime, ColumnFormat = "dd/MM/yyyy HH:mm:ss", SortIndex = 14, Isvisible = true },
        };
        /// <summary>
        /// Each row stores serviceintegratorid in hf_serviceIntegratorId, hf_widgetitem_Id and
        /// hf_list_Id, beside hf_integratorType, hf_StatusId_Id and hf_serviceId. Execute Service
        /// and Download start with class hidden and ids built from the service integrator id; both
        /// load the same three scripts and call loadInputSettings with identical arguments except
        /// the last, false versus true. Sync Log sits in a hidden column, and ApiLog loads
        /// dataapilog.js before initialising DataApiLog. Double quotes are escaped as \" so script
        /// paths stay quoted inside the single-quoted onclick attributes.
        /// </summary>
        public List<TemplateView>? Templates => new List<TemplateView>
                {
            new TemplateView { TemplateName = "Service Integrators", HeaderText = "<div id = 'layout_list_header' class='font-12 d-none d-md-block'><strong><div class='row'><div class='col-11'><div class='row'><div class='col-sm-4'>Service Name</div><div id='div_dateRange'></div></div></div></div></strong></div>", TemplateText = "<li class='list-group-item data-list-item listIntegratorItem' id='list-group-item-{{serviceintegratorid}}'><input type='hidden' id='hf_serviceIntegratorId' value='{{serviceintegratorid}}'/><input type='hidden' id='hf_widgetitem_Id' value='{{serviceintegratorid}}'><input type='hidden' class='hf_integratorType' id='hf_integratorType' value='{{integratortype}}'><input type='hidden' id='hf_StatusId_Id' value='{{statusid}}'/><input type='hidden' id='hf_serviceId' value='{{serviceid}}'/><input type='hidden' id='hf_list_Id' value='{{serviceintegratorid}}' /><input type='hidden' id='hf_VersionGuid' value='{{versionguid}}' /><div class='row font-12'><div class='col-11'><div class='row'><div class='col-sm-3'><strong>{{displaytext}}</strong></div><div class='col-sm-3'><a id='exeService_{{serviceintegratorid}}' class='btn btn-primary text-white hidden executeService' href='javascript:;' onclick='Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFiles([\"platform/integrations/components/serviceintegrator.js\",\"platform/integrations/components/createserviceprovider.js\",\"platform/integrations/enums/integratortype.js\"], function(){Ellano.Platform.Integrations.Components.ServiceIntegrator.Instance().loadInputSettings({{serviceintegratorid}},{{serviceid}},{{integratortype}},false)});'>Execute Service</a></div><div class='col-sm-3 hidden'><a class='btn btn-primary text-white' href='javascript:;' onclick='Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFiles([\"platform/integrations/components/synclog.js\"],function(){Ellano.Platform.Integrations.Components.SyncLog.Instance().init({{serviceintegratorid}})});'>Sync Log</a></div><div class='col-sm-2'><a class='btn btn-primary text-white' href='javascript:;' onclick='Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFiles([\"platform/dataapis/components/dataapilog.js\"],function(){Ellano.Platform.DataApis.Components.DataApiLog.Instance().init({{serviceintegratorid}})});'>ApiLog</a></div><div class='col-sm-2'><a id='downloadData_{{serviceintegratorid}}' class='btn btn-primary text-white hidden downloadData' href='javascript:;' onclick='Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFiles([\"platform/integrations/components/serviceintegrator.js\",\"platform/integrations/components/createserviceprovider.js\",\"platform/integrations/enums/integratortype.js\"], function(){Ellano.Platform.Integrations.Components.ServiceIntegrator.Instance().loadInputSettings({{serviceintegratorid}},{{serviceid}},{{integratortype}},true)});'>Download</a></div><div class='col-sm-1 ml-2'><span><i class='fa fa-circle {{statusname}}' id='id_{{serviceintegratorid}}'></i></span></div></div></div><div class='widgetitem_config pull-right'></div></li>", Js ="" },
            };
    /// <summary>
    /// Same group name as the integrator and providers reports.
    /// </summary>
    public string ReportGroupName => "Integrations";
    }
}
