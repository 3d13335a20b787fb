namespace Ellano.Platform.Integrations.Providers.ReportProviders
{
    using System.Collections.Generic;
    using Ellano.Platform.Analytics.Enums;
    using Ellano.Platform.Analytics.Providers;
    using Ellano.Platform.Analytics.Requests;
    using Ellano.Platform.Keys;
    using Ellano.Platform.Portability.Resources;
    using ReportType = Ellano.Platform.Analytics.Enums.ReportType;

    /// <summary>
    /// Table report of data portability providers, grouped under Integrations and searchable by
    /// provider name; clicking a row opens the provider detail.
    /// </summary>
    public class PortabilityReportProvider : BaseReportProvider, IReportProvider
    {
        #region Implementation of IProvider

        /// <summary>
        /// Base Provider
        /// </summary>
        public string Assembly => "Ellano.Platform.Integrations.Providers.ReportProviders.PortabilityReportProvider,Ellano.Platform.Integrations";

        #endregion

        #region Implementation of IReportProvider

        /// <summary>
        /// Unique identifier of the report
        /// </summary>
        /// <value>The name of the report.</value>
        public string ReportName => "Portability Providers";

        /// <summary>
        /// Unique identifier of the report
        /// </summary>
        /// <value>The name of the report.</value>
        public UniqueKey UniqueKey => Reports.Portability;

        /// <summary>
        /// Report Type
        /// </summary>
        public ReportType ReportType => ReportType.Table;

        /// <summary>
        /// Static Filter
        /// </summary>
        public string StaticFilter => null;

        /// <summary>
        /// Search Columns
        /// </summary>
        public string SearchColumns => "portabilityprovidername";

        /// <summary>
        /// Date Column
        /// </summary>
        public string DateColumn => "";

        /// <summary>
        /// Data List UniqueKey
        /// </summary>
        public UniqueKey DataListUniqueKey => DataLists.Portability;

        /// <summary>
        /// On Click
        /// </summary>
        public string OnClick => "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{portabilityproviderid}},{{appinstalledappid}},null);";

        /// <summary>
        /// Column Mappings
        /// </summary>
        public List<ReportColumn> ReportColumns
        {
            // SortIndex runs 0 to 7; created and last updated dates are visible and formatted as
            // dd/MM/yyyy HH:mm:ss.
            get
            {
                // Add new column mappings in the same order as columns in the report
                var columnMappings = new List<ReportColumn>();
                columnMappings.Add(new ReportColumn { ReportColumnName = "portabilityproviderid", DataType = (int)DataType.Int32, SortIndex = 0 });
                columnMappings.Add(new ReportColumn { ReportColumnName = "portabilityprovidername", DataType = (int)DataType.String, SortIndex = 1, Isvisible = true });
                // Maps portabilityproviderid a second time under the alias pk_id, so the same
                // value is exposed both by its own name and as pk_id.
                columnMappings.Add(new ReportColumn { ReportColumnName = "portabilityproviderid", DisplayText = "pk_id", AliasName = "pk_id", DataType = (int)DataType.Int32, SortIndex = 2 });
                columnMappings.Add(new ReportColumn { ReportColumnName = "createddate", DataType = (int)DataType.DateTime, SortIndex = 3, Isvisible = true, ColumnFormat = "dd/MM/yyyy HH:mm:ss" });
                columnMappings.Add(new ReportColumn { ReportColumnName = "createdby", DataType = (int)DataType.Int32, SortIndex = 4 });
                columnMappings.Add(new ReportColumn { ReportColumnName = "lastupdateddate", DataType = (int)DataType.DateTime, SortIndex = 5, Isvisible = true, ColumnFormat = "dd/MM/yyyy HH:mm:ss" });
                columnMappings.Add(new ReportColumn { ReportColumnName = "lastupdatedby", DataType = (int)DataType.Int32, SortIndex = 6 });
                columnMappings.Add(new ReportColumn { ReportColumnName = "statusid", DataType = (int)DataType.Short, SortIndex = 7 });
                return columnMappings;
            }
        }

        /// <summary>
        /// Templates
        /// </summary>
        public List<TemplateView> Templates
        {
            // The row binds onclick from the OnClick script and reads versionguid; versionguid has
            // no column mapping here, so it is expected straight from the data list.
            get
            {
                var templates = new List<TemplateView>();
                TemplateView templateView = new TemplateView()
                {
                    TemplateName = "Portability Providers",
                    HeaderText = "<div id='layout_list_header'><div class='row biz-list-header'><div class='col-sm-12'>Provider Name</div></div></div>",
                    TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{portabilityproviderid}}'><input type='hidden' id='hf_list_Id' value='{{portabilityproviderid}}' /><input type='hidden' id='hf_VersionGuid' value='{{versionguid}}' /><a href='javascript:;' onclick={{onclick}}><div class='row'><div class='col-sm-12 list-item-main-title'>{{portabilityprovidername}}</div></div></a></li>"
                };
                // The header has a single 12-wide column, matching the one 12-wide title cell in
                // each row.
                templates.Add(templateView);
                return templates;
            }
        }

        /// <summary>
        /// Report Group name
        /// </summary>
        public string ReportGroupName => "Integrations";

        #endregion
    }
}
