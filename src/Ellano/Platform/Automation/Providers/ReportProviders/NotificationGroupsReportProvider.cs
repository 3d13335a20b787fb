/*
 * Describes the NotificationGroups list report, which is searchable by group name. Constant
 * properties bind it to its report and data-list keys and give its type name. ReportColumns
 * declares the data-list fields, with notificationgroupid appearing both plainly and aliased as
 * pk_id. Templates holds one HTML row template whose placeholders use those column names. Each
 * read of ReportColumns or Templates returns freshly built lists, so callers may change them
 * without affecting later reads.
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
    public class NotificationGroupsReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// Type name and assembly separated by a comma. It must be kept in step with this class's
        /// namespace and name.
        /// </summary>
        public string Assembly => "Ellano.Platform.Automation.Providers.ReportProviders.NotificationGroupsReportProvider,Ellano.Platform.Automation";

        public string ReportName => "NotificationGroups";

        public UniqueKey UniqueKey => Reports.NotificationGroups;

        public ReportType ReportType => ReportType.List;

        public string StaticFilter => null;

        /// <summary>
        /// notificationgroupname, the field searches apply to, is also declared in ReportColumns
        /// and shown in the row template.
        /// </summary>
        public string SearchColumns => "notificationgroupname";

        public UniqueKey DataListUniqueKey => DataLists.NotificationGroups;

        public string DateColumn => "";

        public string OnClick => "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{notificationgroupid}},{{appinstalledappid}},null);";

        public List<ReportColumn> ReportColumns
        {
            get
            {
                List<ReportColumn> reportColumns = new List<ReportColumn>();
                // The pk_id alias comes first here, ahead of the plain notificationgroupid entry.
                // Both entries read the same field.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "notificationgroupid", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0, DisplayText = "pk_id", AliasName = "pk_id" });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "notificationgroupid", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "notificationgroupname", DataType = Platform.Analytics.Enums.FieldType.String, SortIndex = 0 });
                // index and statusid are typed Text. The rule providers and rules reports type
                // statusid as Number instead.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "index", DataType = Platform.Analytics.Enums.FieldType.Text, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "statusid", DataType = Platform.Analytics.Enums.FieldType.Text, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "createdby", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "lastupdatedby", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "versionguid", DataType = Platform.Analytics.Enums.FieldType.String, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "tenantid", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0 });
                return reportColumns;
            }
        }

        public List<TemplateView> Templates
        {
            get
            {
                List<TemplateView> _templates = new List<TemplateView>();
                // Row element ids take the form list-group-item-{{notificationgroupid}}, for
                // example list-group-item-12 for group 12. Hidden inputs hold the id and
                // versionguid, and the link shows the group name.
                TemplateView templateview1 = new TemplateView()
                {
                    TemplateName = "NotificationGroups",
                    HeaderText = "<div id='layout_list_header' class='row biz-list-header'><div class='col-sm-12'>Group Name</div></div>",
                    TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{notificationgroupid}}'><input type='hidden' id='hf_list_Id'" +
                    "\tvalue='{{notificationgroupid}}' /><input type='hidden'" +
                    "\tid='hf_VersionGuid'" +
                    "\tvalue={{versionguid}} /><a href='javascript:;' onclick={{onclick}}><div class='row'><div class='col-sm-12  list-item-main-title'>{{notificationgroupname}}</div></div></a></li>"
                };
                _templates.Add(templateview1);
                return _templates;
            }
        }
        public string ReportGroupName => "";
    }
}
