/*
 * Describes the services list entirely through expression-bodied properties, so every read returns
 * a newly built value and no state is shared between reads. The row template's {{name}}
 * placeholders are filled from row columns: serviceid, servicename, url and statusid come from
 * ReportColumns below. The same serviceid keys the list item, the hidden inputs and the status
 * icon.
 */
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
    /// <summary>
    /// Report definition for services. It has no row navigation, and it is searchable by name and
    /// code.
    /// </summary>
    public class ServiceReportProvider : BaseReportProvider, IReportProvider
    {
        
        /// <summary>
        /// This "Type,Assembly" string has to name this exact class and its assembly, so moving or
        /// renaming the class means editing it too.
        /// </summary>
        public string? Assembly => "Ellano.Platform.Integrations.Providers.ReportProviders.ServiceReportProvider,Ellano.Platform.Integrations";
        public string? ReportName => "Services Report";
        public UniqueKey UniqueKey => Reports.ServicesReport;
        public ReportType ReportType => ReportType.CustomReport;
        public string? StaticFilter => null;
        /// <summary>
        /// The names are separated by pipes, and both are defined in ReportColumns. Only
        /// servicecode can be searched on without being shown, because the template displays
        /// servicename and url but not servicecode.
        /// </summary>
        public string? SearchColumns => "servicename|servicecode";
        public UniqueKey DataListUniqueKey => DataLists.Services;
        public string DateColumn => "";
        /// <summary>
        /// This is left empty because the template has no {{onclick}} placeholder and no anchor, so
        /// each row renders as plain spans.
        /// </summary>
        public string OnClick => "";
        /// <summary>
        /// Only servicename, servicecode and url are marked visible. serviceid is not visible but
        /// appears four times in the template, and statusid feeds the hf_StatusId_Id hidden input.
        /// </summary>
        public List<ReportColumn>? ReportColumns => new List<ReportColumn>
                    {
            new ReportColumn{ ReportColumnName = "servicename", DataType =1, SortIndex = 0, Isvisible = true},
            new ReportColumn{ ReportColumnName = "servicecode", DataType =1, SortIndex = 1 , Isvisible = true},
            new ReportColumn{ ReportColumnName = "serviceid", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 2 },
            new ReportColumn{ ReportColumnName = "providerid", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 3 },
            new ReportColumn{ ReportColumnName = "statusid", DataType =(int)DataTypeEnum.UniqueIdentifier, SortIndex=4 },
            new ReportColumn{ ReportColumnName = "url", DataType =1, SortIndex = 5, Isvisible = true},
        };
        /// <summary>
        /// The template name is "Providers" even though it renders services. The icon class comes
        /// from {{statusname}}, which is not a defined column.
        /// </summary>
        public List<TemplateView>? Templates => new List<TemplateView>
                {
            new TemplateView { TemplateName = "Providers", HeaderText = "<div id = 'layout_list_header' class='font-14 d-none d-md-block'><strong><div class='row'><div class='col-11'><div class='row'><div class='col-sm-4'>Service Name</div><div class='col-sm-6'>URL</div><div class='col-sm-1'>Status</div></div></div></div></strong></div>", TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{serviceid}}'><input type='hidden' id='hf_widgetitem_Id' value='{{serviceid}}'><input type='hidden' id='hf_StatusId_Id' value='{{statusid}}'/><input type='hidden' id='hf_list_Id' value='{{serviceid}}' /><input type='hidden' id='hf_VersionGuid' value='{{versionguid}}' /><div class='row'><div class='col-11'><div class='row'><div class='col-sm-4'><span>{{servicename}}</span></div><div class='col-sm-6'><span>{{url}}</span></div><div class='col-sm-1 ml-2'><span><i class='fa fa-circle {{statusname}}' id='id_{{serviceid}}'></i></span></div></div></div><div class='col-1'><div class='widgetitem_config pull-right'></div></div></div></li>" },
            };
    /// <summary>
    /// This report shares the "Integrations" group with the integrator, provider and
    /// service-integrator reports.
    /// </summary>
    public string ReportGroupName => "Integrations";
    }
}
