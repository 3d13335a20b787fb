/*
 * Describes the providers list report in the same property-only shape as the integrator report:
 * keys, searchable columns, a click script, column metadata and an HTML row template. Each
 * expression-bodied getter returns a new object on every read, so callers never share a list.
 * Column names link the pieces: providername and integratortypename are searchable and shown in
 * the row, and providerid drives the row id, a hidden input and the click call.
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
    public class ProvidersReportProvider : BaseReportProvider, IReportProvider
    {
        
        /// <summary>
        /// Literal assembly-qualified name of this class; it has to be kept in step with the
        /// namespace and class name.
        /// </summary>
        public string? Assembly => "Ellano.Platform.Integrations.Providers.ReportProviders.ProvidersReportProvider,Ellano.Platform.Integrations";
        public string? ReportName => "Providers Report";
        public UniqueKey UniqueKey => Reports.ProvidersReport;
        public ReportType ReportType => ReportType.CustomReport;
        public string? StaticFilter => null;
    /// <summary>
    /// Names are separated by '|', and each part matches a ReportColumnName below; both also appear
    /// as visible text in the row template.
    /// </summary>
    public string? SearchColumns => "providername|integratortypename";
            public UniqueKey DataListUniqueKey => DataLists.Providers;
        public string DateColumn => "";
        /// <summary>
        /// Same detail-navigation call as the integrator and source reports, keyed here by
        /// {{providerid}}.
        /// </summary>
        public string OnClick => "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{providerid}},{{appinstalledappid}},null);";
        /// <summary>
        /// providerid appears twice, the second copy aliased pk_id. integratortype is flagged
        /// visible and also fills the hidden hf_integratorType input in the template, while
        /// integratortypename holds the label shown in the row. Both date columns use the
        /// day/month/year, 24-hour format.
        /// </summary>
        public List<ReportColumn>? ReportColumns => new List<ReportColumn>
                    {
            new ReportColumn{ ReportColumnName = "providername", DataType =1, SortIndex = 0 , Isvisible = true},
            new ReportColumn{ ReportColumnName = "providerid", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 1 },
            new ReportColumn{ ReportColumnName = "integratortypename", DataType = 1, SortIndex = 2 , Isvisible = true},
            new ReportColumn{ ReportColumnName = "sourcename", DataType = 1, SortIndex = 2 , Isvisible = true},
            new ReportColumn{ ReportColumnName = "statusid", DataType =(int)DataTypeEnum.Int32, SortIndex=3 },
            new ReportColumn{ ReportColumnName = "statuscolor", DataType = 1, SortIndex = 4 },
            new ReportColumn{ ReportColumnName = "integratortype", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 5 , Isvisible = true},
            new ReportColumn{ ReportColumnName = "providerid", DisplayText = "pk_id", AliasName = "pk_id", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 6 },
            new ReportColumn{ ReportColumnName = "createddate", DataType = (int)DataTypeEnum.DateTime, ColumnFormat= "dd/MM/yyyy HH:mm:ss", SortIndex = 7, Isvisible = true},
            new ReportColumn{ ReportColumnName = "createdby", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 8 },
            new ReportColumn{ ReportColumnName = "lastupdateddate", DataType = (int)DataTypeEnum.DateTime, SortIndex = 9, ColumnFormat = "dd/MM/yyyy HH:mm:ss", Isvisible = true },
            new ReportColumn{ ReportColumnName = "lastupdatedby", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 10 }
        };
        /// <summary>
        /// The header splits into a 10-unit block (4/3/5 for provider name, integrator type and
        /// source name) and a centered 2-unit status cell, and the row body repeats that grid, so
        /// both strings must change together. The status cell is a Font Awesome circle icon whose
        /// extra class comes from {{statusname}}; each item also carries the class div_provider.
        /// </summary>
        public List<TemplateView>? Templates => new List<TemplateView>
                {
                new TemplateView { TemplateName = "Providers Template", HeaderText = "<div id='layout_list_header'><div class='row'><div class='col-10'><div class='row'><div class='col-sm-4'>Provider Name</div><div class='col-sm-3'>Integrator Type</div><div class='col-sm-5'>Source Name</div></div></div><div class='col-2 text-center'>Status</div></div></div>", TemplateText = "<li class='list-group-item data-list-item div_provider' id='list-group-item-{{providerid}}'><input type='hidden' id='hf_list_Id' value='{{providerid}}'/><input type='hidden' id='hf_VersionGuid' value='{{versionguid}}' /><input type='hidden' id='hf_integratorType' value='{{integratortype}}'/><a href='javascript:;' onclick={{onclick}}><div class='row'><div class='col-10'><div class='row'><div class='col-sm-4 list-item-main-title'>{{providername}}</div><div class='col-sm-3'>{{integratortypename}}</div><div class='col-sm-5'>{{sourcename}}</div></div></div><div class='col-2 text-center'><i class='fa fa-circle {{statusname}}'></i></div></div></a></li>" },
            };
    public string ReportGroupName => "Integrations";
    }
}
