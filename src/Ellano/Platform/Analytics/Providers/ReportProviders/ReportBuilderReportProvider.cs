/*
 * Declares the main report list. Rows come from the ReportList data list, can be searched by
 * reportname, and carry a click script that loads a report's detail. It is the only provider in
 * this folder that overrides AppUniqueKey, pointing it at the Reports app. Two templates, a
 * default list view and a card view, show the same three fields. Column and template lists are
 * built anew on each read.
 */
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Requests;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Analytics.Providers.ReportProviders
{
    public class ReportBuilderReportProvider : BaseReportProvider, IReportProvider
    {
        public string Assembly => "Ellano.Platform.Analytics.Providers.ReportProviders.ReportBuilderReportProvider,Ellano.Platform.Analytics";

        public string ReportName => "Report";

        public UniqueKey UniqueKey => Resources.Reports.ReportBuilder;

        /// <summary>
        /// Overrides the inherited AppUniqueKey; the other providers here leave the base value in
        /// place.
        /// </summary>
        public override UniqueKey AppUniqueKey => Resources.Apps.Reports;

        public ReportType ReportType => ReportType.Report;

        public string StaticFilter => null;

        /// <summary>
        /// A single column name, matching the visible reportname column.
        /// </summary>
        public string SearchColumns => "reportname";

        public UniqueKey DataListUniqueKey => Resources.DataLists.ReportList;

        public string DateColumn => "";

        /// <summary>
        /// Click script in which {{reportid}} and {{appinstalledappid}} are placeholders written
        /// unquoted into the loadDetail call, with null as the third argument.
        /// </summary>
        public string OnClick => "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{reportid}},{{appinstalledappid}},null);";

        /// <summary>
        /// createddate is the only column with a SortType (Desc) and a ColumnFormat (dd/MM/yyyy,
        /// meaning two-digit day, two-digit month and four-digit year). It is hidden, as are the
        /// two Guid id columns.
        /// </summary>
        public System.Collections.Generic.List<ReportColumn> ReportColumns => new()
        {
            new ReportColumn { ReportColumnName = "reportid", DataType=Core.Enums.RecordDataType.Guid, SortIndex = 0, Isvisible = false },
            new ReportColumn { ReportColumnName = "reportname", DataType=Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "displayname", DataType=Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "groupname", DataType=Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "datalistname", DataType=Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "reporttypeid", DataType=Core.Enums.RecordDataType.Guid, SortIndex = 0, Isvisible = false },
            new ReportColumn { ReportColumnName = "createdby", DataType=Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "statusid", DataType=Core.Enums.RecordDataType.Integer, SortIndex = 0, Isvisible = true },
            new ReportColumn { ReportColumnName = "createddate", DataType=Core.Enums.RecordDataType.DateTime, SortIndex = 0, Isvisible = false, ColumnFormat = "dd/MM/yyyy", SortType = "Desc" },
        };

        public System.Collections.Generic.List<TemplateView> Templates => new()
        {
            new TemplateView{
                // The header and rows use three col-sm-4 cells, a third of the 12-unit row each,
                // for report name, group name and data list name. In the card view, col-md-3
                // col-lg-4 col-xxl-4 puts four cards per row at the medium breakpoint and three
                // from large up.
                TemplateName="Report List View",
                HeaderText= "<div id='layout_list_header' class='row biz-list-header'><div class='col-sm-4'>Report Name</div> <div class='col-sm-4'>ReportGroup Name</div><div class='col-sm-4'>DataList Name</div></div>",
                TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{reportid}}'><input type='hidden' id='hf_list_Id' value={{reportid}}><input type='hidden' id='hf_VersionGuid' value='{{versionguid}}'><a href='javascript:;' onclick={{onclick}}><div class='row'><div class='col-sm-4 list-item-main-title'>{{reportname}}</div><div class='col-sm-4'>{{groupname}}</div><div class='col-sm-4'>{{datalistname}}</div></div></a></li>",
                DisplayName = "List View",
                IsDefault = true
            },
            new TemplateView
            {
                EnableCardMode=true,
                TemplateName="Report Card View",
                TemplateText="<li class='p-1 col-sm-12 col-md-3 col-lg-4 col-xxl-4' id='list-group-item-{{reportid}}'><input type='hidden' id='hf_list_Id' value={{reportid}}><input type='hidden' id='hf_VersionGuid' value='{{versionguid}}'><a href='javascript:;' onclick={{onclick}}><div class='card p-2 m-0 font-14 text-dark font-weight-400 h-100' style='border:solid 1px #EBEBEB'><div class='list-item-main-title'>{{reportname}}</div><div>{{groupname}}</div><div>{{datalistname}}</div> </div></a></li>",
                DisplayName = "Card View"
            }
        };

        /// <summary>
        /// Empty group name, as in the other providers in this folder.
        /// </summary>
        public string ReportGroupName => "";
    }
}
