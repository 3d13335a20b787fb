/*
 * Defines the Modules datalist report in the DevOrgs group. It has seven columns, two HTML row
 * templates and a click script. Each property builds new objects on every read. The templates use
 * placeholders named after columns, such as {{moduleid}} and {{modulename}}. The card template is
 * the one marked default, and a plain list template is offered beside it.
 */
using System.Collections.Generic;
using Ellano.Platform.Analytics;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.DevOrgs;
using Ellano.Platform.Keys;
using Ellano.Platform.Analytics.Requests;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;


namespace Ellano.Platform.Providers.Reports
{
    using Resources = Ellano.Platform.DevOrgs.Resources;
    public class CreateModuleReportProvider : BaseReportProvider, IReportProvider
    {
        public string Assembly => "Ellano.Platform.Providers.Reports.CreateModuleReportProvider,Ellano.Platform.Providers";

        public string ReportName => "Modules";

        public UniqueKey UniqueKey => Resources.Reports.Modules;

        public ReportType ReportType => ReportType.Datalist;

        public string StaticFilter => null;

        public string SearchColumns => null;

        public UniqueKey DataListUniqueKey => Resources.DataLists.Modules;

        public string DateColumn => "";

        /// <summary>
        /// Passes loadDetail the {{moduleid}} and {{appinstalledappid}} placeholders, with null as
        /// its third argument.
        /// </summary>
        public string OnClick => "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{moduleid}},{{appinstalledappid}},null);";
       
        public List<ReportColumn> ReportColumns
        {
            get
            {
                // A new list is built on every get, so changes a caller makes to it are not kept.
                // SortIndex runs from 0 to 6 in the order the columns are added.
                List<ReportColumn> reportColumns = new List<ReportColumn>();

                // moduleid and versionguid are marked hidden but still listed; both appear in the
                // templates' hidden inputs hf_list_Id and hf_VersionGuid.
                reportColumns.Add(new ReportColumn()
                {
                    ReportColumnName = "moduleid",
                    DataType = 4,
                    SortIndex = 0,
                    Isvisible = false
                });
                reportColumns.Add(new ReportColumn()
                {
                    ReportColumnName = "modulename",
                    DataType = 1,
                    SortIndex = 1,

                });
                reportColumns.Add(new ReportColumn()
                {
                    ReportColumnName = "shortcode",
                    DataType = 1,
                    SortIndex = 2
                });
                reportColumns.Add(new ReportColumn()
                {
                    ReportColumnName = "description",
                    DataType = 1,
                    SortIndex = 3,

                });
                reportColumns.Add(new ReportColumn()
                {
                    ReportColumnName = "versionguid",
                    DataType = 1,
                    SortIndex = 4,
                    Isvisible = false
                });
                // moduletypename and devorgname are visible text columns added last, with
                // SortIndex 5 and 6.
                reportColumns.Add(new ReportColumn()
                {
                    ReportColumnName = "moduletypename",
                    DataType = 1,
                    SortIndex = 5
                });
              reportColumns.Add(new ReportColumn()
                {
                    ReportColumnName = "devorgname",
                    DataType = 1,
                    SortIndex = 6
                });
                return reportColumns;
            }
        }

        public List<TemplateView> Templates
        {
            get
            {
                List<TemplateView> templates = new List<TemplateView>();

                // List view: the header labels Code and Module Name line up with shortcode and
                // modulename in each row. In both the header and the rows, the first cell is
                // w-100p wide inside a d-flex row.
                TemplateView listTemplate = new TemplateView()
                {
                    TemplateName = "Modules",
                    HeaderText = " <div id='layout_list_header'  class='biz-list-header'> <div class='d-flex align-items-center'>"
                                    + "<div class='w-100p'>Code</div>"
                                    + "<div class=''>Module Name</div></div>",
                    TemplateText = " <li class='list-group-item data-list-item' id='list-group-item-{{moduleid}}'>"
                                    + "<input type='hidden' id='hf_list_Id' value='{{moduleid}}' />"
                                    + "<input type='hidden' id='hf_VersionGuid' value='{{versionguid}}' />"
                                    + "<a href='javascript:;' onclick={{onclick}}>"
                                    + "<div class='d-flex align-items-center'><div class='w-100p'>{{shortcode}}</div><div class='list-item-main-title'>{{modulename}}</div></div></a></li>"
                };
                templates.Add(listTemplate);

                // Card view: EnableCardMode and IsDefault are set only here. Each card places
                // modulename and shortcode side by side in w-70 and w-30 widths. col-lg-4 fits
                // three cards per row at the lg breakpoint.
                TemplateView cardTemplate = new TemplateView()
                {
                   
                    TemplateName = "Modules Card View",
                    HeaderText = "",
                    TemplateText = "<li class='col-sm-12 col-lg-4 col-xxl-6 col-md-4 p-1 data-list-item' id='list-group-item-{{moduleid}}'>"
                                        + " <input type='hidden' id='hf_list_Id' value={{moduleid}}>"
                                        + " <input type='hidden' id='hf_VersionGuid' value='{{versionguid}}'>"
                                        + " <a href='javascript:;' onclick={{onclick}}><div class='d-flex flex-column text-dark card w-100 p-2 mb-0 font-weight-400' style='border-color:#EBEBEB'>"
                                        + " <ul class='d-flex flex-row'> <li class='w-70'> <span class='list-item-main-title'>{{modulename}}</span></li><li class='w-30 text-right'> {{shortcode}}</li></ul></div></a></li>",
                    EnableCardMode = true,
                    IsDefault = true,

                };
                // The list template comes first and the card template second in the returned list.
                templates.Add(cardTemplate);
                return templates;
            }
        }

        /// <summary>
        /// Places the report under the DevOrgs group name.
        /// </summary>
        public string ReportGroupName
        {
            get
            {
                return "DevOrgs";
            }
        }
    }
}
