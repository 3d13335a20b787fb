/*
 * Describes the Domains list report to the analytics framework: fixed metadata, four columns and
 * one list template, all built in property getters and holding no state. The report is looked up
 * through Reports.Domains and reads rows from DataLists.DomainList. The Domains detail widget
 * points back to it through that same report key. Tokens in double braces, such as {{domainid}} in
 * OnClick and the template, name columns declared in ReportColumns.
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
    public class DomainReportProvider : IReportProvider
    {
        public string Assembly => "Ellano.Platform.Common.Providers.ReportProviders.DomainReportProvider,Ellano.Platform.Common";
        public string ReportName => "Domains";
        public UniqueKey UniqueKey => Reports.Domains;
        public ReportType ReportType => ReportType.ListView;
        public string StaticFilter => null;
        public UniqueKey DataListUniqueKey => DataLists.DomainList;
        public string DateColumn => "";
        /// <summary>
        /// The {{domainid}} token takes the clicked row's domain id, which the hidden domainid
        /// column supplies; {{appinstalledappid}} is not one of the columns declared here.
        /// </summary>
        public string OnClick => "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{domainid}},{{appinstalledappid}},null);";
        public string ReportGroupName => "Domains";

        public List<ReportColumn> ReportColumns
        {
            // Builds a new list on every read, so a caller that edits the returned list does not
            // change what the next caller gets. Every column uses SortIndex 0.
            get
            {
                List<ReportColumn> reportcolumn = new List<ReportColumn>();
                reportcolumn.Add(new ReportColumn
                {
                    ReportColumnName = "domainurl", DataType = 1,
                    SortIndex = 0, Isvisible = true
                });
                // Hidden but still part of the report, so its value is there to fill the
                // {{domainid}} tokens in OnClick and in the template.
                reportcolumn.Add(new ReportColumn
                {
                    ReportColumnName = "domainid", AliasName = "domainid", DataType = 4,
                    SortIndex = 0, Isvisible = false
                });
                reportcolumn.Add(new ReportColumn
                {
                    ReportColumnName = "createdby", AliasName = "createdby", DataType = 1,
                    SortIndex = 0, Isvisible = true
                });
                reportcolumn.Add(new ReportColumn
                {
                    ReportColumnName = "statusid", AliasName = "statusid", DataType = 3,
                    SortIndex = 0, Isvisible = true
                });
                return reportcolumn;
            }
        }
        public List<TemplateView> Templates
        {
            get
            {
                List<TemplateView> templateViews = new List<TemplateView>();
                // Header and row each split the line into two col-sm-6 cells, 6 + 6 = 12 grid
                // units, with id first and url second, so each header label sits above its value.
                TemplateView view = new TemplateView
                {
                    TemplateName = "Domain List View",
                    HeaderText = "<div id='layout_list_header' class='row biz-list-header'><div class='col-sm-6'>Domain Id</div> <div class='col-sm-6'>Domain Url</div></div>",
                    TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{domainid}}'>" +
                    "<input type='hidden' id='hf_list_Id' value='{{domainid}}'>" +
                    " <a href='javascript:;' onclick='onclick'>" +
                        "<div class='row'>" +
                        "<div class='col-sm-6 list-item-main-title'>{{domainid}}</div>" +
                        "<div class='col-sm-6'>{{domainurl}}</div>" +
                        "</div></a></li>",
                    DisplayName = "List View",
                    IsDefault = true
                };
                // The only template in the list, and it is flagged IsDefault.
                templateViews.Add(view);
                return templateViews;
            }
        }
        public string SearchColumns => "domainurl";
        public UniqueKey AppUniqueKey => Resources.Apps.Domains;
    }
}
