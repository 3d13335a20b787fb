/*
 * Describes the EventTemplates list report to the analytics layer. Fixed metadata ties it to its
 * report and data-list keys and gives its type name. ReportColumns lists the fields the data list
 * supplies, and Templates holds one HTML row template whose double-brace placeholders reuse those
 * column names. Because every property is an expression body or getter, each read of ReportColumns
 * or Templates builds new lists.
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
    public class EventTemplatesReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// Assembly-qualified type name in "Type,Assembly" form. It has to be updated if this class
        /// or its namespace is renamed or moved.
        /// </summary>
        public string Assembly => "Ellano.Platform.Automation.Providers.ReportProviders.EventTemplatesReportProvider,Ellano.Platform.Automation";

        public string ReportName => "EventTemplates";

        public UniqueKey UniqueKey => Reports.EventTemplates;

        public ReportType ReportType => ReportType.List;

        public string StaticFilter => null;

        public UniqueKey DataListUniqueKey => DataLists.EventTemplates;

        /// <summary>
        /// Null here, whereas the other notification providers in this module name a column to
        /// search on.
        /// </summary>
        public string SearchColumns => null;

        public string DateColumn => "";

        public string OnClick => "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{doctypeid}},{{appinstalledappid}},null);";

        public List<ReportColumn> ReportColumns
        {
            get
            {
                List<ReportColumn> reportColumns = new List<ReportColumn>();
                // Every column here shares SortIndex 0, unlike the Reminders provider, which
                // numbers its columns.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "doctypeid", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "doctypename", DataType = Platform.Analytics.Enums.FieldType.String, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "createdby", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "lastupdatedby", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "versionguid", DataType = Platform.Analytics.Enums.FieldType.String, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "tenantid", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0 });
                // doctypeid is listed a second time, labelled and aliased pk_id, so the same id is
                // also exposed under the pk_id name.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "doctypeid", DataType = Platform.Analytics.Enums.FieldType.Number, SortIndex = 0, DisplayText = "pk_id", AliasName = "pk_id" });
                return reportColumns;
            }
        }

        public List<TemplateView> Templates
        {
            get
            {
                List<TemplateView> _templates = new List<TemplateView>();
                // Each row is an li whose element id embeds doctypeid. It carries hidden inputs
                // for the id and versionguid, and a link showing doctypename. The header has a
                // single full-width title cell matching the single row cell.
                TemplateView templateview1 = new TemplateView()
                {
                    TemplateName = "EventTemplates",
                    HeaderText = "<div id='layout_list_header' class='row biz-list-header'><div class='col-sm-12'>Doctype Name</div></div>",
                    TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{doctypeid}}'><input type='hidden'" +
                    "\tid='hf_list_Id'" +
                    "\tvalue='{{doctypeid}}' /><input type='hidden' id='hf_VersionGuid' value={{versionguid}} /><a href='javascript:;' onclick={{onclick}}><div class='row'><div class='col-sm-12 list-item-main-title'>{{doctypename}}</div></div></a></li>"
                };
                _templates.Add(templateview1);
                return _templates;
            }
        }

        public string ReportGroupName => "";
    }
}
