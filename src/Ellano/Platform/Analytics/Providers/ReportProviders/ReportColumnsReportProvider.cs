/*
 * Supplies constant metadata for the report columns view: its name, report key, source data list,
 * thirteen column definitions and one list template. Each property is an expression body with no
 * backing state, so every read builds fresh values and the order in which callers read them does
 * not matter. The template's placeholders are named after the row fields, so a column renamed in
 * ReportColumns needs the matching placeholder renamed as well.
 */
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Requests;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Analytics.Providers.ReportProviders
{
    /// <summary>
    /// Describes the report columns view, which lists one row per column definition read from the
    /// ReportColumn data list.
    /// </summary>
    public class ReportColumnsReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// Assembly-qualified type name. It must match this class's full name and assembly.
        /// </summary>
        public string Assembly => "Ellano.Platform.Analytics.Providers.ReportProviders.ReportColumnsReportProvider,Ellano.Platform.Analytics";

        /// <summary>
        /// Plain text name without spaces, unlike "Report Detail" in the detail provider; changing
        /// it changes only this string, not the UniqueKey below.
        /// </summary>
        public string ReportName => "ReportColumns";

        /// <summary>
        /// Identifies this report itself, while DataListUniqueKey further down picks where its rows
        /// come from; the two keys are separate and can be changed independently.
        /// </summary>
        public UniqueKey UniqueKey => Resources.Reports.ReportColumns;

        /// <summary>
        /// Report, the same type every provider in this namespace returns, so this view sits
        /// alongside the report list, detail, group and role settings views.
        /// </summary>
        public ReportType ReportType => ReportType.Report;

        /// <summary>
        /// Null rather than an empty string, as in the other providers here that set no fixed
        /// filter.
        /// </summary>
        public string StaticFilter => null;

        /// <summary>
        /// Null, whereas the report list and report group providers name one search column each;
        /// setting a column name here would follow their pattern.
        /// </summary>
        public string SearchColumns => null;

        /// <summary>
        /// Rows come from the ReportColumn data list, so each row has to carry fields named like
        /// the columns below, for example reportcolumnname and displaytext, for the template cells
        /// to show values.
        /// </summary>
        public UniqueKey DataListUniqueKey => Resources.DataLists.ReportColumn;

        /// <summary>
        /// Empty, and no column below is declared with the DateTime data type, so there is no date
        /// field a value here could point at.
        /// </summary>
        public string DateColumn => "";

        /// <summary>
        /// Empty, and the row template below has no {{onclick}} placeholder, so nothing in this
        /// template attaches a click script to a row.
        /// </summary>
        public string OnClick => "";

        /// <summary>
        /// Each read returns a new list. All columns use SortIndex 0, and only reportid is hidden.
        /// </summary>
        public System.Collections.Generic.List<ReportColumn> ReportColumns => new()
        {
            new ReportColumn { ReportColumnName = "reportid", DataType = Core.Enums.RecordDataType.Guid, SortIndex = 0, Isvisible = false },
            new ReportColumn { ReportColumnName = "reportcolumnname", DataType = Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "displaytext", DataType = Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "columnindex", DataType = Core.Enums.RecordDataType.Integer, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "columnformat", DataType = Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "groupby", DataType = Core.Enums.RecordDataType.Bool, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "groupbycategory", DataType = Core.Enums.RecordDataType.Bool, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "aggregation", DataType = Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "isvisible", DataType = Core.Enums.RecordDataType.Bool, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "sortindex", DataType = Core.Enums.RecordDataType.Integer, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "sorttype", DataType = Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "isprimarykey", DataType = Core.Enums.RecordDataType.Bool, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "iscontactcolumn", DataType = Core.Enums.RecordDataType.Bool, SortIndex = 0, Isvisible = true },
        };

        /// <summary>
        /// A new list is built on each read and holds one template. It sets neither IsDefault,
        /// DisplayName nor EnableCardMode, unlike the report list provider, which flags its list
        /// view as default and names both of its views.
        /// </summary>
        public System.Collections.Generic.List<TemplateView> Templates => new()
        {
            new TemplateView{
                // The header and row cells are all col-sm-3, so their twelve cells wrap onto three
                // lines of four.
                TemplateName="ReportColumns",
                HeaderText=
                    "<div id='layout_list_header' class='font-14 d-none d-md-block'>" +
                    "<strong><div class='row'>" +
                    "<div class='col-sm-3 pl-2'>ReportColumn Name</div>" +
                    "<div class='col-sm-3'>Display Text</div>" +
                    "<div class='col-sm-3 pl-2'>Column Index</div>" +
                    "<div class='col-sm-3 pl-2'>Column Format</div>" +
                    "<div class='col-sm-3 pl-2'>GroupBy</div>" +
                    "<div class='col-sm-3 pl-2'>GroupBy Category</div>" +
                    "<div class='col-sm-3 pl-2'>Aggregation</div>" +
                    "<div class='col-sm-3 pl-2'>IsVisible</div>" +
                    "<div class='col-sm-3 pl-2'>Sort Index</div>" +
                    "<div class='col-sm-3 pl-2'>Sort Type</div>" +
                    "<div class='col-sm-3 pl-2'>IsPrimaryKey</div>" +
                    "<div class='col-sm-3 pl-2'>IsContactColumns</div>" +
                    "</div></strong></div>",
                TemplateText =
                    "<li class='list-group-item data-list-item pa-10' id='list-group-item-{{reportid}}'>" +
                    "<input type='hidden' id='hf_widgetitem_Id' value='{{reportid}}'>" +
                    "<div class='widgetitem_config pull-right'></div>" +
                    "<div class='row font-12'>" +
                    "<div class='col-sm-3'><span>{{reportcolumnname}}</span></div>" +
                    "<div class='col-sm-3'><span>{{displaytext}}</span></div>" +
                    "<div class='col-sm-3'><span>{{columnindex}}</span></div>" +
                    ">" +
                    "<div class='col-sm-3'><span>{{columnformat}}</span></div>" +
                    ">" +
                    "<div class='col-sm-3'><span>{{groupby}}</span></div>" +
                    ">" +
                    "<div class='col-sm-3'><span>{{groupbycategory}}</span></div>" +
                    ">" +
                    "<div class='col-sm-3'><span>{{aggregation}}</span></div>" +
                    ">" +
                    "<div class='col-sm-3'><span>{{isvisible}}</span></div>" +
                    ">" +
                    "<div class='col-sm-3'><span>{{sortindex}}</span></div>" +
                    ">" +
                    "<div class='col-sm-3'><span>{{sorttype}}</span></div>" +
                    ">" +
                    "<div class='col-sm-3'><span>{{isprimarykey}}</span></div>" +
                    ">" +
                    "<div class='col-sm-3'><span>{{iscontactcolumns}}</span></div>" +
                    "</div></a></li>"
            }
        };

        /// <summary>
        /// Empty string, matching every other provider in this namespace.
        /// </summary>
        public string ReportGroupName => "";
    }
}
