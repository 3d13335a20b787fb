/*
 * Describes the sources list report: keys, column metadata, a click script that opens a source's
 * detail by {{sourceid}}, and a two-cell HTML row of source name and description. Getters are
 * expression-bodied, so each read returns a freshly built list or string. No search columns are
 * declared, and the report group name is set to an empty string.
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
    public class SourceReportProvider : BaseReportProvider, IReportProvider
    {
        
        /// <summary>
        /// Literal assembly-qualified name copying this class's namespace and name; renaming or
        /// moving the class requires editing it by hand.
        /// </summary>
        public string? Assembly => "Ellano.Platform.Integrations.Providers.ReportProviders.SourceReportProvider,Ellano.Platform.Integrations";
        public string? ReportName => "Source Report";
        public UniqueKey UniqueKey => Reports.SourceReport;
        public ReportType ReportType => ReportType.CustomReport;
        public string? StaticFilter => null;
    /// <summary>
    /// No search columns are declared, unlike the Providers and Service Integrator reports.
    /// </summary>
    public string? SearchColumns => null;
            public UniqueKey DataListUniqueKey => DataLists.Sources;
        public string DateColumn => "";
        /// <summary>
        /// Detail-navigation call keyed by {{sourceid}} and {{appinstalledappid}}; the template's
        /// anchor uses onclick={{onclick}}.
        /// </summary>
        public string OnClick => "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{sourceid}},{{appinstalledappid}},null);";
        /// <summary>
        /// sourceid is listed twice, the second copy with DisplayText and AliasName pk_id.
        /// createdbyname is a visible text column alongside the createdby identifier. Of the two
        /// date columns only createddate is flagged visible, though both carry the day/month/year,
        /// 24-hour format.
        /// </summary>
        public List<ReportColumn>? ReportColumns => new List<ReportColumn>
                    {
            new ReportColumn{ ReportColumnName = "sourcename", DataType = 1, SortIndex = 0 , Isvisible = true},
            new ReportColumn{ ReportColumnName = "sourceid", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 1 },
            new ReportColumn{ ReportColumnName = "description", DataType =1, SortIndex = 2 , Isvisible = true},
            new ReportColumn{ ReportColumnName = "sourceid", DisplayText = "pk_id", AliasName = "pk_id", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 3 },
            new ReportColumn{ ReportColumnName = "createddate", DataType = (int)DataTypeEnum.DateTime,  ColumnFormat = "dd/MM/yyyy HH:mm:ss", SortIndex =4, Isvisible = true},            
            new ReportColumn{ ReportColumnName = "createdby", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 5 },
            new ReportColumn{ ReportColumnName = "lastupdateddate", DataType = (int)DataTypeEnum.DateTime,  ColumnFormat = "dd/MM/yyyy HH:mm:ss", SortIndex =6},
            new ReportColumn{ ReportColumnName = "lastupdatedby", DataType = (int)DataTypeEnum.UniqueIdentifier, SortIndex = 7  },
            new ReportColumn{ ReportColumnName = "statusid", DataType =(int)DataTypeEnum.Int32, SortIndex=8 },
            new ReportColumn{ ReportColumnName = "createdbyname", DataType =1, SortIndex=9, Isvisible = true }
        };
        /// <summary>
        /// The header's Source and Description cells (4 and 8 grid units) mirror the row's cells,
        /// so both strings must change together; each item carries hidden hf_list_Id and
        /// hf_VersionGuid inputs and the id list-group-item- plus the source id.
        /// </summary>
        public List<TemplateView>? Templates => new List<TemplateView>
                {
                new TemplateView { TemplateName = "Sources", HeaderText = "<div id='layout_list_header'><div class='row'><div class='col-sm-4'>Source</div><div class='col-sm-8'>Description</div></div></div>", TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{sourceid}}'><input type='hidden' id='hf_list_Id' value='{{sourceid}}' /><input type='hidden' id='hf_VersionGuid' value='{{versionguid}}' /><a href='javascript:;' onclick={{onclick}}><div class='row'><div class='col-sm-4 list-item-main-title'>{{sourcename}}</div><div class='col-sm-8'>{{description}}</div></div></a></li>" },
            };
    public string ReportGroupName => "";
    }
}
