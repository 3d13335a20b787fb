/*
 * Describes the Sources report, a table over the DataLists.SourceSettings data list in the
 * Integrations group. ReportColumns maps twelve result columns, of which sourcename, value,
 * doctypename and docpropertyname are visible. SearchColumns names those same four columns joined
 * by |. The single template lays the four out in a header and a row that use matching 3/2/3/3 grid
 * widths. OnClick builds a NavigationHelper.loadDetail call from the sourcesettingid and
 * appinstalledappid placeholders.
 */
namespace Ellano.Platform.Integrations.Providers.ReportProviders
{
    using System;
    using System.Collections.Generic;
    using Ellano.Platform.Analytics.Enums;
    using Ellano.Platform.Analytics.Providers;
    using Ellano.Platform.Analytics.Requests;
    using Ellano.Platform.Integrations.Resources;
    using Ellano.Platform.Keys;
    using ReportType = Ellano.Platform.Analytics.Enums.ReportType;

    /// <summary>
    /// SearchColumns is declared at the end of the class, after ReportGroupName. Member order has
    /// no effect on how the interface is implemented.
    /// </summary>
    public class SourceSettingsReportProvider : BaseReportProvider, IReportProvider
    {
        #region Implementation of IProvider

        /// <summary>
        /// Base Provider
        /// </summary>
        public string Assembly => "Ellano.Platform.Integrations.Providers.ReportProviders.SourceSettingsReportProvider,Ellano.Platform.Integrations";
        #endregion

        #region Implementation of IReportProvider

        /// <summary>
        /// Unique identifier of the report
        /// </summary>
        /// <value>The name of the report.</value>
        public string ReportName => "Sources";

        /// <summary>
        /// Unique identifier of the report
        /// </summary>
        /// <value>The name of the report.</value>
        public UniqueKey UniqueKey => Reports.SourceSettings;

        /// <summary>
        /// Report Type
        /// </summary>
        public ReportType ReportType => ReportType.Table;

        /// <summary>
        /// Static Filter
        /// </summary>
        public string StaticFilter => null;

        /// <summary>
        /// Data List UniqueKey
        /// </summary>
        public UniqueKey DataListUniqueKey => DataLists.SourceSettings;

        /// <summary>
        /// Date Column
        /// </summary>
        public string DateColumn => "";

        /// <summary>
        /// On Click
        /// </summary>
        public string OnClick => "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{sourcesettingid}},{{appinstalledappid}},null);";

        /// <summary>
        /// Column Mappings
        /// </summary>
        public List<ReportColumn> ReportColumns
        {
            // SortIndex matches list position from 0 to 11. The id columns (sourceid, refsourceid,
            // sourcesettingid, refid, doctypeid, docpropertyid and installedappid) are not marked
            // visible, but they stay in the mapping. The template reads sourcesettingid and
            // refsourceid from them.
            get
            {
                // Add new column mappings in the same order as columns in the report
                var columnMappings = new List<ReportColumn>();
                columnMappings.Add(new ReportColumn { ReportColumnName = "sourcename", DataType = (int)DataType.String, SortIndex = 0, Isvisible = true });
                columnMappings.Add(new ReportColumn { ReportColumnName = "sourceid", DataType = (int)DataType.Int32, SortIndex = 1 });
                columnMappings.Add(new ReportColumn { ReportColumnName = "refsourceid", DataType = (int)DataType.Int32, SortIndex = 2 });
                columnMappings.Add(new ReportColumn { ReportColumnName = "sourcesettingid", DataType = (int)DataType.Int32, SortIndex = 3 });
                columnMappings.Add(new ReportColumn { ReportColumnName = "refguid", DataType = (int)DataType.String, SortIndex = 4 });
                columnMappings.Add(new ReportColumn { ReportColumnName = "refid", DataType = (int)DataType.Int32, SortIndex = 5 });
                columnMappings.Add(new ReportColumn { ReportColumnName = "value", DataType = (int)DataType.String, SortIndex = 6, Isvisible = true });
                columnMappings.Add(new ReportColumn { ReportColumnName = "doctypeid", DataType = (int)DataType.Int32, SortIndex = 7 });
                columnMappings.Add(new ReportColumn { ReportColumnName = "doctypename", DataType = (int)DataType.String, SortIndex = 8, Isvisible = true });
                columnMappings.Add(new ReportColumn { ReportColumnName = "docpropertyid", DataType = (int)DataType.Int32, SortIndex = 9 });
                columnMappings.Add(new ReportColumn { ReportColumnName = "docpropertyname", DataType = (int)DataType.String, SortIndex = 10, Isvisible = true });
                columnMappings.Add(new ReportColumn { ReportColumnName = "installedappid", DataType = (int)DataType.Int32, SortIndex = 11 });
                return columnMappings;
            }
        }

        /// <summary>
        /// Templates
        /// </summary>
        public List<TemplateView> Templates
        {
            get
            {
                var templates = new List<TemplateView>();
                // PageSize is set to 5 for this view. In the header, the col-12 row holds four
                // labelled cells, and the row template repeats the same col-sm widths so that each
                // value lines up with its label. The trailing col-1 leaves room for the
                // widgetitem_config element. The hidden inputs hf_widgetitem_Id and hf_source_Id
                // carry sourcesettingid and refsourceid, so a page script can read a row's ids
                // without showing them.
                TemplateView templateView = new TemplateView()
                {
                    TemplateName = "Sources",
                    PageSize = 5,
                    HeaderText = "<div class='row'><div class='col-12 row'><div class='col-sm-3'><strong>Source Name</strong></div><div class='col-sm-2'><strong>Value</strong></div><div class='col-sm-3'><strong>Doc Type</strong></div><div class='col-sm-3'><strong>Doc Property</strong></div></div><div class='col-1'></div></div>",
                    TemplateText = "<li class='list-group-item'><input type='hidden' id='hf_widgetitem_Id' value='{{sourcesettingid}}'><input type='hidden' id='hf_source_Id' value='{{refsourceid}}'><div class='row'><div class='col-12 row'><div class='col-sm-3'><span>{{sourcename}}</span></div><div class='col-sm-2'><span>{{value}}</span></div><div class='col-sm-3'><span>{{doctypename}}</span></div><div class='col-sm-3'><span>{{docpropertyname}}</span></div><div class='col-1'><div class='widgetitem_config pull-right'></div></div></div></div></li>"
                };
                templates.Add(templateView);
                return templates;
            }
        }

        /// <summary>
        /// Report Group name
        /// </summary>
        public string ReportGroupName => "Integrations";

        /// <summary>
        /// Search Columns
        /// </summary>
        public string SearchColumns => "sourcename|value|doctypename|docpropertyname";

        #endregion
    }
}
