/*
 * Describes the NotificationRuleProviders list report, which is searchable by provider name. Fixed
 * metadata points it at its report and data-list keys. ReportColumns gives the fields, ending with
 * ruleproviderid repeated under the pk_id alias. Templates supplies one HTML list-row template
 * filled from those fields. Every access to ReportColumns or Templates constructs new lists rather
 * than sharing one instance.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Automation.Resources;
using Ellano.Platform.Keys;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;

namespace Ellano.Platform.Automation.Providers.ReportProviders
{
    public class NotificationRuleProvidersReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// Names this class by "Type,Assembly". If the class is moved or renamed, this string must
        /// change with it.
        /// </summary>
        public string Assembly => "Ellano.Platform.Automation.Providers.ReportProviders.NotificationRuleProvidersReportProvider,Ellano.Platform.Automation";

        public string ReportName => "NotificationRuleProviders";

        public UniqueKey UniqueKey => Reports.NotificationRuleProviders;

        public ReportType ReportType => ReportType.List;

        public string StaticFilter => null;

        /// <summary>
        /// ruleprovidername, the searched field, is among ReportColumns and is the text the row
        /// template displays.
        /// </summary>
        public string SearchColumns => "ruleprovidername";

        public UniqueKey DataListUniqueKey => DataLists.NotificationRuleProviders;

        public string DateColumn => "";

        public string OnClick => "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{ruleproviderid}},{{appinstalledappid}},null);";

        public List<ReportColumn> ReportColumns
        {
            get
            {
                List<ReportColumn> reportColumns = new List<ReportColumn>();
                // All columns here use SortIndex 0. statusid is typed Number, whereas the groups
                // report types it as Text.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "ruleproviderid", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "ruleprovidername", DataType = Platform.Analytics.Enums.FieldType.String, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "statusid", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "createdby", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "lastupdatedby", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "versionguid", DataType = Platform.Analytics.Enums.FieldType.String, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "tenantid", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0 });
                // A second entry for ruleproviderid, aliased and labelled pk_id, so the id is also
                // available under that name.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "ruleproviderid", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0, DisplayText = "pk_id", AliasName = "pk_id" });
                return reportColumns;
            }
        }

        public List<TemplateView> Templates
        {
            get
            {
                List<TemplateView> _templates = new List<TemplateView>();
                // The row li id embeds ruleproviderid. Hidden inputs keep the id and versionguid.
                // Tab characters inside the concatenated strings separate the attributes, which
                // HTML treats as ordinary whitespace.
                TemplateView templateview1 = new TemplateView()
                {
                    TemplateName = "NotificationRuleProviders",
                    HeaderText = "<div id='layout_list_header' class='row biz-list-header'><div class='col-sm-12'>RuleProvider Name</div></div>",
                    TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{ruleproviderid}}'><input type='hidden' id='hf_list_Id'" +
                    "\tvalue='{{ruleproviderid}}' /><input type='hidden'" +
                    "\tid='hf_VersionGuid'" +
                    "\tvalue={{versionguid}} /><a href='javascript:;' onclick={{onclick}}><div class='row'><div class='col-sm-12  list-item-main-title'>{{ruleprovidername}}</div></div></a></li>"
                };
                _templates.Add(templateview1);
                return _templates;
            }
        }

        public string ReportGroupName => "";
    }
}
