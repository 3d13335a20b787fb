/*
 * Describes, as fixed values, a report over the DynamicFilters data list: nine columns, two HTML
 * templates and the keys that tie the report to its resources. Every member is a getter, so the
 * class keeps no fields. The column and template lists are built anew on each read, so a caller
 * that edits one sees no change on the next read. No search columns, static filter, date column or
 * click script are given.
 */
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Requests;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Analytics.Providers.ReportProviders
{
    public class DynamicFiltersReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// Assembly-qualified type name in the form type, comma, assembly; it names this same
        /// class, so it must change if the class is renamed or moved.
        /// </summary>
        public string Assembly => "Ellano.Platform.Analytics.Providers.ReportProviders.DynamicFiltersReportProvider,Ellano.Platform.Analytics";

        public string ReportName => "DynamicFilters";

        public UniqueKey UniqueKey => Resources.Reports.DynamicFilters;

        public ReportType ReportType => ReportType.Report;

        /// <summary>
        /// StaticFilter and SearchColumns are null, while DateColumn and OnClick are empty strings,
        /// so code reading these members meets both forms.
        /// </summary>
        public string StaticFilter => null;

        public string SearchColumns => null;

        public UniqueKey DataListUniqueKey => Resources.DataLists.DynamicFilters;

        public string DateColumn => "";

        public string OnClick => "";

        /// <summary>
        /// Every column has SortIndex 0. The hidden reportid still fills the {{reportid}}
        /// placeholders in the list row's element id and hidden input.
        /// </summary>
        public System.Collections.Generic.List<ReportColumn> ReportColumns => new()
        {
            new ReportColumn { ReportColumnName = "reportid", DataType = Core.Enums.RecordDataType.Guid, SortIndex = 0, Isvisible = false },
            new ReportColumn { ReportColumnName = "datalistname", DataType = Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "displayname", DataType = Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "valuecolumn", DataType = Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "textcolumn", DataType = Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "isfilterablecolumn", DataType = Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "index", DataType = Core.Enums.RecordDataType.Integer, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "controltype", DataType = Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "ispartition", DataType = Core.Enums.RecordDataType.Bool, SortIndex = 0, Isvisible = true },
        };

        /// <summary>
        /// The list row shows all eight visible fields, while the card shows only four. The card's
        /// col-sm-12 col-md-6 col-lg-4 col-xxl-3 gives one, two, three and then four cards per row
        /// as the screen widens.
        /// </summary>
        public System.Collections.Generic.List<TemplateView> Templates => new()
        {
            new TemplateView{
                // This is the default template. Its header has eight col-sm-3 cells, which add up
                // to 24 of Bootstrap's 12 grid units, so from the small breakpoint up they wrap
                // into two rows of four, and the row cells follow the same order. d-none
                // d-md-block hides the header below the medium breakpoint.
                TemplateName="DynamicFilter",
                HeaderText=
                    " <div id='layout_list_header' class='font-14 d-none d-md-block'> <strong> <div class='row'> <div class='col-sm-3 pl-2'>Datalist Name</div> <div class='col-sm-3'>Display Name</div> <div class='col-sm-3 pl-2'>Value Column</div>  <div class='col-sm-3 pl-2'>Text Column</div> <div class='col-sm-3 pl-2'>IsFilterable Column</div> <div class='col-sm-3 pl-2'>Index</div> <div class='col-sm-3 pl-2'>Control Type</div> <div class='col-sm-3 pl-2'>Is Partition</div> </div> </strong> </div> ",
                TemplateText = "<li class='list-group-item data-list-item pa-10' id='list-group-item-{{reportid}}'><input type='hidden' id='hf_widgetitem_Id' value='{{reportid}}'><a href='javascript:;' onclick={{onclick}} class='text-light-60'><div class='widgetitem_config pull-right'></div><div class='row font-12'><div class='col-sm-3'><span>{{datalistname}}</span></div><div class='col-sm-3'><span>{{displayname}}</span></div><div class='col-sm-3'><span>{{valuecolumn}}</span></div><div class='col-sm-3'><span>{{textcolumn}}</span></div><div class='col-sm-3'><span>{{isfilterablecolumn}}</span></div><div class='col-sm-3'><span>{{index}}</span></div><div class='col-sm-3'><span>{{controltype}}</span></div><div class='col-sm-3'><span>{{ispartition}}</span></div></div></a></li>",
                IsDefault=true
            },
            new TemplateView{
                TemplateName="DynamicFilter Card View",
                HeaderText ="",
                EnableCardMode = true,
                TemplateText="<li class='p-1 col-sm-12 col-md-6 col-lg-4 col-xxl-3'><div class='card p-2 m-0 font-14 text-dark font-weight-400 h-100' style='border: solid 1px #ebebeb'><ul class='d-flex list-inline justify-content-between'><li class='list-item-main-title'>{{datalistname}}</li><li>{{displayname}}</li></ul><ul class='d-flex list-inline justify-content-between'><li>{{valuecolumn}}</li><li>{{textcolumn}}</li></ul></div></li>"
            }
        };

        public string ReportGroupName => "";

        /// <summary>
        /// The class adds no fields, so the constructor has nothing to set.
        /// </summary>
        public DynamicFiltersReportProvider()
        {
        }
    }
}
