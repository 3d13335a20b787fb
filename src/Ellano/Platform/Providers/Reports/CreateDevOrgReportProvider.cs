/*
 * Describes the Development Organizations list report for the IReportProvider host: identity keys,
 * five columns, a navigation click script and two templates, one list and one card. Both templates
 * write devorgid and versionguid into hidden inputs and attach the OnClick script through the
 * {{onclick}} placeholder. The card template is marked as the default view, and the list template
 * adds a column header row. Each collection getter returns a newly built list.
 */
using System.Collections.Generic;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.DevOrgs.Resources;
using Ellano.Platform.Keys;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;
using DataColumnType = Ellano.Platform.Analytics.Enums.DataType;

namespace Ellano.Platform.Providers.Reports
{
    using Reports = Ellano.Platform.DevOrgs.Resources.Reports;
    public class CreateDevOrgReportProvider : BaseReportProvider, IReportProvider
    {

        public string Assembly { get { return "Ellano.Platform.Providers.Reports.CreateDevOrgReportProvider,Ellano.Platform.Providers"; } }
        public string ReportName { get { return "Development Organizations"; } }
        public UniqueKey UniqueKey { get { return Reports.DevOrgs; } }
        public ReportType ReportType { get { return ReportType.ReportList; } }
        public string StaticFilter { get { return null; } }
        /// <summary>
        /// Unlike the app store provider, no search columns are named.
        /// </summary>
        public string SearchColumns { get { return null; } }
        public UniqueKey DataListUniqueKey { get { return DataLists.DevOrgs; } }
        public string DateColumn { get { return ""; } }
        /// <summary>
        /// Passes the row's devorgid as the first argument; the third argument is always null.
        /// </summary>
        public string OnClick { get { return "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{devorgid}},{{appinstalledappid}},null);"; } }

        public List<ReportColumn> ReportColumns
        {
            get
            {

                // The columns devorgid and versionguid are hidden, yet both templates write them
                // into hidden inputs. The description column is visible in the column set, but
                // neither template shows it.
                List<ReportColumn> _rc = new List<ReportColumn>();

                _rc.Add(new ReportColumn { ReportColumnName = "devorgid", DataType = (int)(DataColumnType.Integer), SortIndex = 0, Isvisible = false });
                _rc.Add(new ReportColumn { ReportColumnName = "devorgname", DataType = (int)(DataColumnType.String), SortIndex = 1 });
                _rc.Add(new ReportColumn { ReportColumnName = "shortcode", DataType = (int)(DataColumnType.String), SortIndex = 2 });
                _rc.Add(new ReportColumn { ReportColumnName = "description", DataType = (int)(DataColumnType.String), SortIndex = 3 });
                _rc.Add(new ReportColumn { ReportColumnName = "versionguid", DataType = (int)(DataColumnType.String), SortIndex = 4, Isvisible = false });
                return _rc;
            }
        }

        public List<TemplateView> Templates
        {
            get
            {
                List<TemplateView> templates = new List<TemplateView>();

                // The header splits the row into 3 and 9 of 12 grid columns, matching the col-sm-3
                // shortcode cell and the col-sm-9 name cell in each item so the headings line up.
                TemplateView list_template_view = new TemplateView
                {
                    TemplateName = "Dev Organizations List View",
                    HeaderText = "<div id='layout_list_header' class='row biz-list-header'><div class='col-sm-3'>Code</div><div class='col-sm-9'>Organization Name</div></div>",
                    TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{devorgid}}'><input type='hidden' id='hf_list_Id' value='{{devorgid}}' /><input type='hidden' id='hf_VersionGuid' value='{{versionguid}}' /><a href='javascript:;' onclick={{onclick}}><div class='row'><div class='col-sm-3'>{{shortcode}}</div><div class='col-sm-9  list-item-main-title'>{{devorgname}}</div></div></a></li>"
                };

                templates.Add(list_template_view);

                // Card width changes by breakpoint: col-md-4 and col-lg-4 give three cards per
                // row, col-xxl-6 gives two, and col-sm-12 gives one. EnableCardMode and IsDefault
                // set it apart from the list view.
                TemplateView card_template_view = new TemplateView
                {
                    TemplateName = "Dev Organizations Card View",
                    HeaderText = "",
                    TemplateText = "<ul class='col-sm-12 col-lg-4 col-xxl-6 col-md-4 p-1 data-list-item' id='list-group-item-{{devorgid}}'> <input type='hidden' id='hf_list_Id' value='{{devorgid}}'> <input type='hidden' id='hf_VersionGuid' value='{{versionguid}}'> <li> <a href='javascript:;' onclick='{{onclick}}'> <ul class='d-flex flex-column text-dark card w-100 p-2 mb-0 font-weight-400' style='border-color:#ebebeb'> <li class='d-flex justify-content-between pb-1'> <span class='list-item-main-title'>{{devorgname}}</span> </li><li>{{shortcode}}</li></ul> </li></ul>",
                    EnableCardMode = true,
                    IsDefault = true
                };

                templates.Add(card_template_view);

                return templates;
            }
        }

        public string ReportGroupName
        {
            get
            {
                // Groups this report under DevOrgs, while the app store provider leaves its group
                // empty.
                return "DevOrgs";
            }
        }
    }
}
