/*
 * Declares the integrator list report entirely as read-only properties: identity keys, column
 * metadata, a click script and an HTML row template. Every property is expression-bodied, so each
 * read builds a fresh string or list and nothing is stored between calls. Column names such as
 * integratorname and integratorid reappear as double-brace placeholders in OnClick and the
 * template, so a rename must be made in every place they occur.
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
    /// <summary>
    /// Holds no fields, constructor or methods; its whole behaviour is the property values below.
    /// </summary>
    public class IntegratorReportProvider : BaseReportProvider, IReportProvider
    {
        
        /// <summary>
        /// Assembly-qualified type name in the .NET "Namespace.Type,Assembly" form, written as a
        /// literal copy of this class's own namespace and name, so moving or renaming the class
        /// leaves it stale unless edited by hand.
        /// </summary>
        public string? Assembly => "Ellano.Platform.Integrations.Providers.ReportProviders.IntegratorReportProvider,Ellano.Platform.Integrations";
        public string? ReportName => "Integrator Report";
        public UniqueKey UniqueKey => Reports.IntegratorReport;
        public ReportType ReportType => ReportType.CustomReport;
        public string? StaticFilter => null;
    /// <summary>
    /// No search columns are declared here; the Providers and Service Integrator reports fill this
    /// property with a '|'-separated list of column names.
    /// </summary>
    public string? SearchColumns => null;
            public UniqueKey DataListUniqueKey => DataLists.Integrator;
        public string DateColumn => "";
        /// <summary>
        /// Navigation call taking {{integratorid}} and {{appinstalledappid}}, then null; the
        /// template's anchor carries onclick={{onclick}}, matching this property's name.
        /// </summary>
        public string OnClick => "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{integratorid}},{{appinstalledappid}},null);";
        /// <summary>
        /// integratorid is listed twice, the second copy with DisplayText and AliasName pk_id;
        /// userid is also listed twice, the second with DisplayText contactid, no alias and a
        /// different DataType. Both date columns use a day/month/four-digit-year, 24-hour format,
        /// and in .NET custom formats '/' and ':' become the culture's date and time separators.
        /// </summary>
        public List<ReportColumn>? ReportColumns => new List<ReportColumn>
                    {
            new ReportColumn{ ReportColumnName = "integratorname", DataType = 1, SortIndex = 0, Isvisible = true },
            new ReportColumn{ ReportColumnName = "integratorid", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 1 },
            new ReportColumn{ ReportColumnName = "authtoken", DataType = 1, SortIndex = 2},
            new ReportColumn{ ReportColumnName = "description", DataType = 1, SortIndex = 3, Isvisible = true},
            new ReportColumn{ ReportColumnName = "uniqueid", DataType = 1, SortIndex = 4},
            new ReportColumn{ ReportColumnName = "userid", DataType = 4, SortIndex = 5 },
            new ReportColumn{ ReportColumnName = "integratorid", DisplayText = "pk_id", AliasName = "pk_id", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 6 },
            new ReportColumn{ ReportColumnName = "createddate", DataType = (int)DataTypeEnum.DateTime,  SortIndex =7, Isvisible = true, ColumnFormat = "dd/MM/yyyy HH:mm:ss"},            
            new ReportColumn{ ReportColumnName = "createdby", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 8 },
            new ReportColumn{ ReportColumnName = "lastupdateddate", DataType = (int)DataTypeEnum.DateTime,  SortIndex =9, Isvisible = true, ColumnFormat = "dd/MM/yyyy HH:mm:ss"},
            new ReportColumn{ ReportColumnName = "lastupdatedby", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 10 },
            new ReportColumn{ ReportColumnName = "statusid", DataType =(int)DataTypeEnum.Int32, SortIndex=11 },
            new ReportColumn{ ReportColumnName = "userid", DisplayText = "contactid", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 12 }
        };
        /// <summary>
        /// The header's two cells (4 and 8 grid units) mirror the row's name and description cells,
        /// so both strings must change together to stay aligned. Each item gets the id
        /// list-group-item- plus the integrator id and hidden inputs hf_list_Id and hf_VersionGuid.
        /// </summary>
        public List<TemplateView>? Templates => new List<TemplateView>
                {
                new TemplateView { TemplateName = "Integrator", HeaderText = "<div id='layout_list_header' class='row biz-list-header d-flex justify-content-between align-item-center'><div class='col-sm-4'>Integrator Name</div><div class='col-sm-8'>Description</div></div>", TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{integratorid}}'><input type='hidden' id='hf_list_Id' value='{{integratorid}}'> <input type='hidden' id='hf_VersionGuid' value='{{versionguid}}'><a href='javascript:;' onclick={{onclick}}><div class='row'><div class='col-sm-4 list-item-main-title'>{{integratorname}}</div><div class='col-sm-8'>{{description}}</div></div></a></li>" },
            };
    /// <summary>
    /// Same group name as the Providers and Service Integrator reports.
    /// </summary>
    public string ReportGroupName => "Integrations";
    }
}
