/*
 * Describes the DomainSettings list report: one row per domain setting, read from
 * DataLists.DomainSettingsList and looked up through Reports.DomainSettings, the key the
 * DomainSettings detail widget also uses. Columns and the list template are rebuilt on every
 * property read, so the class holds no state. Of the eight columns only domainurl is marked
 * visible. The template still prints the url, the setting type name and three setting values, so
 * the hidden columns feed it through their tokens.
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
    public class DomainSettingsReportProvider : IReportProvider
    {
        public string Assembly => "Ellano.Platform.Common.Providers.ReportProviders.DomainSettingsReportProvider,Ellano.Platform.Common";
        public string ReportName => "DomainSettings";
        public UniqueKey UniqueKey => Reports.DomainSettings;
        public ReportType ReportType => ReportType.ListView;
        public string StaticFilter => null;
        public UniqueKey DataListUniqueKey => DataLists.DomainSettingsList;
        public string DateColumn => "";
        /// <summary>
        /// Opens the detail of the clicked setting through {{domainsettingid}}, the column marked
        /// IsPrimaryKey below, not through the domain id.
        /// </summary>
        public string OnClick => "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{domainsettingid}},{{appinstalledappid}},null);";
        public string ReportGroupName => "DomainSettings";

        public List<ReportColumn> ReportColumns
        {
            get
            {
                // A fresh list on each read. Every column reuses SortIndex 0, and all but the
                // first carry DataType 4.
                List<ReportColumn> reportcolumn = new List<ReportColumn>();
                reportcolumn.Add(new ReportColumn
                {
                    ReportColumnName = "domainurl", AliasName = "domainurl",
                    DataType = 1, SortIndex = 0, Isvisible = true
                });
                // Each row is one setting, so the setting id, not the domain id, is the report's
                // primary key. Both are hidden and only carry data.
                reportcolumn.Add(new ReportColumn
                {
                    ReportColumnName = "domainid", AliasName = "domainid",
                    DataType = 4, SortIndex = 0, Isvisible = false
                });
                reportcolumn.Add(new ReportColumn
                {
                    ReportColumnName = "domainsettingid", AliasName = "domainsettingid",
                    DataType = 4, SortIndex = 0, Isvisible = false, IsPrimaryKey = true
                });
                // The type id travels with the row but is not printed; the template shows
                // settingtypename in its place.
                reportcolumn.Add(new ReportColumn
                {
                    ReportColumnName = "settingtypeid", AliasName = "settingtypeid",
                    DataType = 4, SortIndex = 0, Isvisible = false
                });
                reportcolumn.Add(new ReportColumn
                {
                    ReportColumnName = "settingtypename", AliasName = "settingtypename",
                    DataType = 4, SortIndex = 0, Isvisible = false
                });
                reportcolumn.Add(new ReportColumn
                {
                    ReportColumnName = "settingvalue", AliasName = "settingvalue",
                    DataType = 4, SortIndex = 0, Isvisible = false
                });
                // settingvalue, settingvalue1 and settingvalue2 are three separate columns. Each
                // is matched by a token of the same name in TemplateText, so a rename has to be
                // made in both places.
                reportcolumn.Add(new ReportColumn
                {
                    ReportColumnName = "settingvalue1", AliasName = "settingvalue1",
                    DataType = 4, SortIndex = 0, Isvisible = false
                });
                reportcolumn.Add(new ReportColumn
                {
                    ReportColumnName = "settingvalue2", AliasName = "settingvalue2",
                    DataType = 4, SortIndex = 0, Isvisible = false
                });
                return reportcolumn;
            }
        }
        public List<TemplateView> Templates
        {
            get
            {
                // A new list each read, holding one template that is marked IsDefault.
                List<TemplateView> templateViews = new List<TemplateView>();
                // Header and row both hold five col-sm-2 cells in the same order: url, type name,
                // then the three values, so labels stay above their values. A column that is added
                // has to be added to both strings.
                TemplateView view = new TemplateView
                {
                    TemplateName = "DomainSettings List View",
                    HeaderText = "<div id='layout_list_header' class='row biz-list-header'>" +
                    "<div class='col-sm-2'>Domain Url</div>" +
                    "<div class='col-sm-2'>Setting Type Name</div>" +
                    "<div class='col-sm-2'>Setting Value</div>" +
                    "<div class='col-sm-2'>Setting Value1</div>" +
                    "<div class='col-sm-2'>Setting Value2</div></div>",
                    TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{domainsettingid}}'>" +
                    "<input type='hidden' id='hf_list_Id' value='{{domainsettingid}}'>" +
                    " <input type='hidden' id='hf_VersionGuid' value='{{versionguid}}'>" +
                    "<a href='javascript:;' onclick='onclick'>" +
                        "<div class='row'>" +
                        "<div class='col-sm-2 list-item-main-title'>{{domainurl}}</div>" +
                        "<div class='col-sm-2'>{{settingtypename}}</div>" +
                        "<div class='col-sm-2'>{{settingvalue}}</div>" +
                        "<div class='col-sm-2'>{{settingvalue1}}</div>" +
                        "<div class='col-sm-2'>{{settingvalue2}}</div>" +
                        "</div></a></li>",
                    DisplayName = "List View",
                    IsDefault = true
                };
                templateViews.Add(view);
                return templateViews;
            }
        }
        /// <summary>
        /// Names the setting id column as the search column, rather than any of the printed text
        /// columns.
        /// </summary>
        public string SearchColumns => "DomainSettingId";
        public UniqueKey AppUniqueKey => Resources.Apps.DomainSettings;
    }
}
