/*
 * Defines the "ChartColumns" view report: the eleven columns it reads from the ChartColumns data
 * list and the HTML templates that turn each row into a list item. Column names double as the
 * template placeholders, so {{name}} in TemplateText is filled from the "name" column and
 * {{reportid}} from "reportid". No static filter, search columns or date column are set.
 */
using Ellano.Data;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Requests;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;
using Ellano.Platform.Analytics.Resources;
using Ellano.Platform.Keys;


namespace Ellano.Platform.Analytics.Providers.ReportProviders
{
    public class ChartColumnsReportProvider : BaseReportProvider, IReportProvider
    {
        #region Properties

        public string Assembly => "Ellano.Platform.Analytics.Providers.ReportProviders.ChartColumnsReportProvider,Ellano.Platform.Analytics";

        public string ReportName => "ChartColumns";

        public UniqueKey UniqueKey => Reports.ChartColumns;

        public ReportType ReportType => ReportType.View;

        public string StaticFilter => null;

        public string SearchColumns => null;

        public UniqueKey DataListUniqueKey => DataLists.ChartColumns;

        public string DateColumn => "";

        public string OnClick => "";

        /// <summary>
        /// Built anew on each read, so a caller that edits the returned list does not change later
        /// results. reportid is marked invisible but is still needed: the item template uses it for
        /// the element id and the hidden input value.
        /// </summary>
        public List<ReportColumn> ReportColumns
        {
            get
            {
                // The four is* flag columns share DataType 9, reportid uses 4 and the other six
                // columns use 1; every SortIndex is 0.
                var reportColumns = new List<ReportColumn>
                {
                    new ReportColumn { ReportColumnName = "reportid", DataType = 4, SortIndex = 0, Isvisible = false },
                    new ReportColumn { ReportColumnName = "name", DataType = 1, SortIndex = 0, Isvisible = true },
                    new ReportColumn { ReportColumnName = "aliasname", DataType = 1, SortIndex = 0, Isvisible = true },
                    new ReportColumn { ReportColumnName = "color", DataType = 1, SortIndex = 0, Isvisible = true },
                    new ReportColumn { ReportColumnName = "sortby", DataType = 1, SortIndex = 0, Isvisible = true },
                    new ReportColumn { ReportColumnName = "aggregation", DataType = 1, SortIndex = 0, Isvisible = true },
                    new ReportColumn { ReportColumnName = "isvisible", DataType = 9, SortIndex = 0, Isvisible = true },
                    new ReportColumn { ReportColumnName = "isxaxis", DataType = 9, SortIndex = 0, Isvisible = true },
                    new ReportColumn { ReportColumnName = "isyaxis", DataType = 9, SortIndex = 0, Isvisible = true },
                    new ReportColumn { ReportColumnName = "isgroupby", DataType = 9, SortIndex = 0, Isvisible = true },
                    new ReportColumn { ReportColumnName = "colorappliedon", DataType = 1, SortIndex = 0, Isvisible = true },
                };
                return reportColumns;
            }
        }

        /// <summary>
        /// Also rebuilt on each read; it holds one template, named the same as ReportName.
        /// </summary>
        public List<TemplateView> Templates
        {
            get
            {
                var templates = new List<TemplateView>
                {
                    new TemplateView
                    {
                        // HeaderText and TemplateText each hold ten cells in the same order as the
                        // ten visible columns, so adding or reordering a column means editing both
                        // strings together. Every cell is col-sm-3, a quarter of a 12-unit grid
                        // row, so the ten cells wrap into rows of 4, 4 and 2; d-none d-md-block
                        // hides the header below the md breakpoint. {{onclick}} has no matching
                        // entry in ReportColumns.
                        TemplateName = "ChartColumns",
                        HeaderText = " <div id='layout_list_header' class='font-14 d-none d-md-block'> <strong> <div class='row'> <div class='col-sm-3 pl-2'>Name</div> <div class='col-sm-3'>Alias Name</div> <div class='col-sm-3 pl-2'>Color</div> <div class='col-sm-3 pl-2'>Sort By</div>  <div class='col-sm-3 pl-2'>Aggregation</div> <div class='col-sm-3 pl-2'>IsVisible</div> <div class='col-sm-3 pl-2'>IsXAxis</div> <div class='col-sm-3 pl-2'>IsYAxis</div> <div class='col-sm-3 pl-2'>IsGroupBy</div> <div class='col-sm-3 pl-2'>ColorAppliedOn</div> </div> </strong> </div> ",
                        TemplateText = "<li class='list-group-item data-list-item pa-10' id='list-group-item-{{reportid}}'><input type='hidden' id='hf_widgetitem_Id' value='{{reportid}}'><a href='javascript:;' onclick={{onclick}} class='text-light-60'><div class='widgetitem_config pull-right'></div><div class='row font-12'><div class='col-sm-3'><span>{{name}}</span></div><div class='col-sm-3'><span>{{aliasname}}</span></div><div class='col-sm-3'><span>{{color}}</span></div><div class='col-sm-3'><span>{{sortby}}</span></div><div class='col-sm-3'><span>{{aggregation}}</span></div><div class='col-sm-3'><span>{{isvisible}}</span></div><div class='col-sm-3'><span>{{isxaxis}}</span></div><div class='col-sm-3'><span>{{isyaxis}}</span></div><div class='col-sm-3'><span>{{isgroupby}}</span></div><div class='col-sm-3'><span>{{colorappliedon}}</span></div></div></a></li>"
                    }
                };
                return templates;
            }
        }

        public string ReportGroupName => "";

        #endregion Properties
    }
}
