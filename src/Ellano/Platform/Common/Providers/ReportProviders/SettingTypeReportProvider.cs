/*
 * Describes the SettingType list report, read from DataLists.SettingTypeList and looked up through
 * Reports.SettingType, the key the SettingType detail widget also points to. It declares three
 * columns, with SettingTypeid as the primary key, and one default list template. Every list is
 * rebuilt on each property read. The template prints the id, name and index of each setting type.
 */
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;
using Ellano.Platform.Common.Resources;
using Ellano.Platform.Keys;
using System.Collections.Generic;

namespace Ellano.Platform.Common.Providers.ReportProviders
{
    public class SettingTypeReportProvider : IReportProvider
    {
        public string Assembly => "Ellano.Platform.Common.Providers.ReportProviders.SettingTypeReportProvider,Ellano.Platform.Common";
        public string ReportName => "SettingType";
        public UniqueKey UniqueKey => Reports.SettingType;
        public ReportType ReportType => ReportType.ListView;
        public string StaticFilter => null;
        public UniqueKey DataListUniqueKey => DataLists.SettingTypeList;
        public string DateColumn => "";
        /// <summary>
        /// Opens the clicked row's detail through {{settingtypeid}}, the same id the template
        /// writes into the hidden hf_list_Id input.
        /// </summary>
        public string OnClick => "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{settingtypeid}},{{appinstalledappid}},null);";
        public string ReportGroupName => "SettingType";

        public List<ReportColumn> ReportColumns
        {
            get
            {
                // Only SettingTypeName is visible; the id and index columns are hidden and hold
                // the values the template and OnClick print or pass on.
                List<ReportColumn> reportcolumn = new List<ReportColumn>();
                reportcolumn.Add(new ReportColumn
                {
                    ReportColumnName = "SettingTypeName", DataType = 1,
                    SortIndex = 0, Isvisible = true
                });
                reportcolumn.Add(new ReportColumn
                {
                    ReportColumnName = "SettingTypeid", AliasName = "SettingTypeid", DataType = 4,
                    SortIndex = 0, Isvisible = false, IsPrimaryKey = true
                });
                // index is a column name here, not a list position, and the template prints it in
                // its third cell.
                reportcolumn.Add(new ReportColumn
                {
                    ReportColumnName = "index", AliasName = "index", DataType = 4,
                    SortIndex = 0, Isvisible = false
                });
                return reportcolumn;
            }
        }
        public List<TemplateView> Templates
        {
            get
            {
                List<TemplateView> templateViews = new List<TemplateView>();
                // Three col-sm-4 cells in both header and row, 4 × 3 = 12 grid units, in the order
                // id, name, index, so the header labels line up with the values.
                TemplateView view = new TemplateView
                {
                    TemplateName = "SettingType List View",
                    HeaderText = "<div id='layout_list_header' class='row biz-list-header'>" +
                    "<div class='col-sm-4'>Setting Type Id</div>" +
                    "<div class='col-sm-4'>Setting Type Name</div>" +
                    "<div class='col-sm-4'>Index</div></div>",
                    TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{settingtypeid}}'>" +
                    "<input type='hidden' id='hf_list_Id' value='{{settingtypeid}}'>" +
                    " <input type='hidden' id='hf_VersionGuid' value='{{versionguid}}'>" +
                    "<a href='javascript:;' onclick='onclick'>" +
                        "<div class='row'>" +
                        "<div class='col-sm-4 list-item-main-title'>{{settingtypeid}}</div>" +
                        "<div class='col-sm-4'>{{settingtypename}}</div>" +
                        "<div class='col-sm-4'>{{index}}</div>" +
                        "</div></a></li>",
                    DisplayName = "List View",
                    IsDefault = true
                };
                templateViews.Add(view);
                return templateViews;
            }
        }
        /// <summary>
        /// Names SettingTypeName, the one visible column, as the search column.
        /// </summary>
        public string SearchColumns => "SettingTypeName";
        public UniqueKey AppUniqueKey => Resources.Apps.SettingType;
    }
}
