/*
 * Describes the NotificationRules list report, which is searchable by rule name. Fixed properties
 * link it to its report and data-list keys and give its type name. ReportColumns lists the rule
 * fields, with ruleid repeated under the pk_id alias. Templates returns one HTML row template that
 * uses those field names as placeholders. Both list properties rebuild their lists on each read.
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
    public class NotificationRulesReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// Assembly-qualified name of this class. It must match the real namespace, class and
        /// assembly.
        /// </summary>
        public string Assembly => "Ellano.Platform.Automation.Providers.ReportProviders.NotificationRulesReportProvider,Ellano.Platform.Automation";

        public string ReportName => "NotificationRules";

        public UniqueKey UniqueKey => Reports.NotificationRules;

        public ReportType ReportType => ReportType.List;

        public string StaticFilter => null;

        /// <summary>
        /// rulename is both the searched field and the main title shown in each row.
        /// </summary>
        public string SearchColumns => "rulename";

        public UniqueKey DataListUniqueKey => DataLists.NotificationRules;

        public string DateColumn => "";

        public string OnClick => "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{ruleid}},{{appinstalledappid}},null);";

        public List<ReportColumn> ReportColumns
        {
            get
            {
                List<ReportColumn> reportColumns = new List<ReportColumn>();
                reportColumns.Add(new ReportColumn() { ReportColumnName = "ruleid", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "rulename", DataType = Platform.Analytics.Enums.FieldType.String, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "statusid", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "createdby", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "lastupdatedby", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "versionguid", DataType = Platform.Analytics.Enums.FieldType.String, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "tenantid", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0 });
                // The last entry re-exposes ruleid as pk_id. The earlier plain ruleid entry still
                // backs the row's element id and hidden input.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "ruleid", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0, DisplayText = "pk_id", AliasName = "pk_id" });
                return reportColumns;
            }
        }

        public List<TemplateView> Templates
        {
            get
            {
                List<TemplateView> _templates = new List<TemplateView>();
                // Attributes are separated by spaces here, where the sibling providers use tabs;
                // HTML treats both alike. For ruleid 7, the row's element id becomes
                // list-group-item-7.
                TemplateView templateview1 = new TemplateView()
                {
                    TemplateName = "NotificationRules",
                    HeaderText = "<div id='layout_list_header' class='row biz-list-header'><div class='col-sm-12'>Rule Name</div></div>",
                    TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{ruleid}}'><input type='hidden' id='hf_list_Id'" +
                    " value='{{ruleid}}' /><input type='hidden'" +
                    " id='hf_VersionGuid'" +
                    " value={{versionguid}} /><a href='javascript:;' onclick={{onclick}}><div class='row'><div class='col-sm-12  list-item-main-title'>{{rulename}}</div></div></a></li>"
                };
                _templates.Add(templateview1);
                return _templates;
            }
        }

        public string ReportGroupName => "";
    }
}
