/*
 * Declares the report-group list over the ReportGroupList data list. It can be searched by
 * groupname, and its click script loads a group's detail keyed by reportgroupid. It has four
 * columns and one default list template. Both lists are rebuilt on each read, so changes to a
 * returned list are not kept.
 */
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Requests;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Analytics.Providers.ReportProviders
{
    public class ReportGroupReportProvider : BaseReportProvider, IReportProvider
    {
        public string Assembly => "Ellano.Platform.Analytics.Providers.ReportProviders.ReportGroupReportProvider,Ellano.Platform.Analytics";

        public string ReportName => "ReportGroup";

        public UniqueKey UniqueKey => Resources.Reports.ReportsGroup;

        public ReportType ReportType => ReportType.Report;

        public string StaticFilter => null;

        /// <summary>
        /// A single column name, matching the visible groupname column.
        /// </summary>
        public string SearchColumns => "groupname";

        public UniqueKey DataListUniqueKey => Resources.DataLists.ReportGroupList;

        public string DateColumn => "";

        /// <summary>
        /// Calls the same navigation helper as the report list, but passes {{reportgroupid}} as the
        /// first argument, unquoted like the other placeholder.
        /// </summary>
        public string OnClick => "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{reportgroupid}},{{appinstalledappid}},null);";

        /// <summary>
        /// reportgroupid is hidden, yet it fills the row's element id and hf_list_Id value.
        /// parentgroupid is marked visible, but the template does not show it.
        /// </summary>
        public System.Collections.Generic.List<ReportColumn> ReportColumns => new()
        {
             new ReportColumn { ReportColumnName = "reportgroupid",DataType=Core.Enums.RecordDataType.Guid, SortIndex = 0, Isvisible = false },
             new ReportColumn { ReportColumnName = "groupname", DataType=Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true },
             new ReportColumn { ReportColumnName = "reportcount", DataType=Core.Enums.RecordDataType.Guid, SortIndex = 0, Isvisible = true },
             new ReportColumn { ReportColumnName = "parentgroupid", DataType=Core.Enums.RecordDataType.Guid, SortIndex = 0, Isvisible = true },

        };

        public System.Collections.Generic.List<TemplateView> Templates => new()
        {
            new TemplateView{
                // Both header and row split into two col-6 halves, with the group name on the left
                // and reportcount centred on the right. The header is its own ul holding a single
                // li.
                TemplateName="Report Group List View",
                HeaderText=
                    "<ul>" +
                    " <li class='row biz-widget-list-header'>" +
                    " <div class='col-12'>" +
                    " <div class='row'>" +
                    " <div class='col-6'>Group Name</div>" +
                    "<div class='col-6 text-center'>ReportCount</div>" +
                    "</div>" +
                    "</div>" +
                    "</li>" +
                    "</ul>",
                TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{reportgroupid}}'>" +
                                " <input type='hidden'" +
                                " id='hf_list_Id' value='{{reportgroupid}}'> <input type='hidden'" +
                                " id='hf_VersionGuid' value='{{versionguid}}'>" +
                                " <div class='row'>" +
                                " <div class='col-12'> <a href='javascript:;'" +
                                " onclick={{onclick}}>" +
                                " <div class='row'>" +
                                " <div class='col-6 list-item-main-title'>{{groupname}}</div><div class='col-6 text-center'>{{reportcount}}</div></div></a>" +
                                " </div>" +
                                "</div>" +
                                "</li>",
                DisplayName = "List View",
                IsDefault = true
            }
        };

        /// <summary>
        /// Empty group name, as in the other providers in this folder.
        /// </summary>
        public string ReportGroupName => "";
    }
}
