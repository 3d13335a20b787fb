/*
 * Declares a report over the ReportRoleSettings data list that lists role settings by app title
 * and setting name. It has no search, static filter, date column or click script. Three columns
 * and one template are built anew on each read.
 */
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Requests;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Analytics.Providers.ReportProviders
{
    public class ReportRoleSettingsReportProvider : BaseReportProvider, IReportProvider
    {
        public string Assembly => "Ellano.Platform.Analytics.Providers.ReportProviders.ReportRoleSettingsReportProvider,Ellano.Platform.Analytics";

        public string ReportName => "ReportRoleSettings";

        public UniqueKey UniqueKey => Resources.Reports.ReportRoleSettings;

        public ReportType ReportType => ReportType.Report;

        public string StaticFilter => null;

        public string SearchColumns => null;

        public UniqueKey DataListUniqueKey => Resources.DataLists.ReportRoleSettings;

        public string DateColumn => "";

        public string OnClick => "";

        /// <summary>
        /// reportid is hidden and feeds the row's element id and hf_widgetitem_Id input; only
        /// apptitle and settingname are shown.
        /// </summary>
        public System.Collections.Generic.List<ReportColumn> ReportColumns => new()
        {
            new ReportColumn { ReportColumnName = "reportid", DataType = Core.Enums.RecordDataType.Guid, SortIndex = 0, Isvisible = false },
            new ReportColumn { ReportColumnName = "apptitle", DataType = Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true},
            new ReportColumn { ReportColumnName = "settingname", DataType = Core.Enums.RecordDataType.String, SortIndex = 0, Isvisible = true },
        };

        public System.Collections.Generic.List<TemplateView> Templates => new()
        {
            new TemplateView{
                // The two col-sm-3 cells fill half of the 12-unit row. The header uses the same
                // widths, so its labels line up with the values, and d-none d-md-block hides it
                // below the medium breakpoint.
                TemplateName="ReportRoleSetting",
                HeaderText=
                    " <div id='layout_list_header' class='font-14 d-none d-md-block'> <strong> <div class='row'> <div class='col-sm-3 pl-2'>App Title</div> <div class='col-sm-3'>Setting Name</div> </div> </strong> </div> ",
                TemplateText = " <li class='list-group-item data-list-item pa-10' id='list-group-item-{{reportid}}'> <input type='hidden' id='hf_widgetitem_Id' value='{{reportid}}'> <a href='javascript:;' onclick={{onclick}} class='text-light-60'> <div class='widgetitem_config pull-right'></div> <div class='row font-12'> <div class='col-sm-3'><span>{{apptitle}}</span></div> <div class='col-sm-3'><span>{{settingname}}</span></div> </div> </a> </li>"
                            }
        };

        /// <summary>
        /// Empty group name, as in the other providers in this folder.
        /// </summary>
        public string ReportGroupName => "";
    }
}
