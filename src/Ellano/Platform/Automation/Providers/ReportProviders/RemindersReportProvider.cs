/*
 * Describes the Reminders report, taking its report and data-list keys from the Reminders
 * resources even though the class sits in the automation module. ReportColumns gives four visible
 * fields and six hidden ones that feed the OnClick script. Templates offers two HTML templates
 * over the same fields: a list row with a three-part header, and a card layout flagged with
 * EnableCardMode. Each read of ReportColumns or Templates rebuilds its list.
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
    public class RemindersReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// Type name plus assembly. It must change if this class is renamed or relocated.
        /// </summary>
        public string Assembly => "Ellano.Platform.Automation.Providers.ReportProviders.RemindersReportProvider,Ellano.Platform.Automation";

        public string ReportName => "Reminders";

        public UniqueKey UniqueKey => Ellano.Platform.Reminders.Resources.Reports.Reminders;

        public ReportType ReportType => ReportType.List;

        public string StaticFilter => null;

        public string SearchColumns => null;

        public UniqueKey DataListUniqueKey => Ellano.Platform.Reminders.Resources.DataLists.Reminders;

        public string DateColumn => "";

        /// <summary>
        /// Script whose placeholders use the dotted RedirectOptions column names. Numeric ids are
        /// left unquoted, while UrlType, ReminderUrl, ReminderTypeId and CreateFormId are wrapped
        /// in single quotes so they reach the script as string literals.
        /// </summary>
        public string OnClick => "Ellano.Themes.Compact.Components.Notification.Instance().loadReminderDetails({{RedirectOptions.RefId}},{{RedirectOptions.InstalledAppId}},'{{UrlType}}','{{ReminderUrl}}','{{ReminderTypeId}}','{{RedirectOptions.CreateFormId}}',null)";

        public List<ReportColumn> ReportColumns
        {
            get
            {
                List<ReportColumn> reportColumns = new List<ReportColumn>();
                // Unlike the other providers here, SortIndex increases column by column, from 0
                // for ReminderId to 3 for ReminderDate.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "ReminderId", DataType = FieldType.Number, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "Subject", DataType = FieldType.String, SortIndex = 1 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "Message", DataType = FieldType.String, SortIndex = 2 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "ReminderDate", DataType = FieldType.Date, SortIndex = 3 });
                // Hidden columns (Isvisible false) are not shown but still carry the values the
                // OnClick placeholders need. Names use dotted paths such as RedirectOptions.RefId.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "RedirectOptions.RefId", DataType = FieldType.Number, SortIndex = 4, Isvisible = false });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "RedirectOptions.InstalledAppId", DataType = FieldType.Number, SortIndex = 5, Isvisible = false });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "UrlType", DataType = FieldType.String, SortIndex = 6, Isvisible = false });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "ReminderUrl", DataType = FieldType.String, SortIndex = 7, Isvisible = false });
                // ReminderTypeId and RedirectOptions.CreateFormId reuse SortIndex 7, the same as
                // ReminderUrl.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "ReminderTypeId", DataType = FieldType.Text, SortIndex = 7, Isvisible = false });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "RedirectOptions.CreateFormId", DataType = FieldType.String, SortIndex = 7, Isvisible = false });
                return reportColumns;
            }
        }

        public List<TemplateView> Templates
        {
            get
            {
                List<TemplateView> _templates = new List<TemplateView>();
                // The list template splits each row into Subject, Message and ReminderDate cells
                // with widths 4, 5 and 3. These add up to the 12-unit grid and match the header's
                // cells.
                TemplateView templateview1 = new TemplateView()
                {
                    TemplateName = "Reminders",
                    HeaderText = "<div id='layout_list_header' class='row biz-list-header'><div class='col-sm-4'>Subject</div><div class='col-sm-5'>Message</div><div class='col-sm-3'>Reminder Date</div></div>",
                    TemplateText = "<li class='list-group-item data-list-item' "+
                    "id='list-group-item-{{ReminderId}}'><input type='hidden'"+
                    "\tid='hf_list_Id'"+
                    "\tvalue='{{ReminderId}}' /><input type='hidden'"+
                    " id='hf_VersionGuid'" +
                    " value={{versionguid}} /><a href='javascript:;' data-id='{{ReminderId}}' id='Rem-item-{{ReminderId}}' onclick ={{onclick}}><div class='row'><div class='col-sm-4 list-item-main-title'>{{Subject}}</div><div class='col-sm-5'>{{Message}}</div><div class='col-sm-3'>{{ReminderDate}}</div></div></a></li>"
                };
                _templates.Add(templateview1);
                // Card variant with an empty header. Each card shows Subject, then ReminderDate,
                // then Message, and sizes its li by breakpoint classes. EnableCardMode marks it as
                // the card-mode template.
                TemplateView _TemplateView2 = new TemplateView()
                {
                    TemplateName = "Reminders Card-View",
                    HeaderText = "",
                    TemplateText = "<li class='col-sm-12 col-lg-4 col-xxl-6 col-md-4 p-1' "+
                    "id='list-group-item-{{ReminderId}}'><input type='hidden' "+
                    "id='hf_list_Id' value='{{ReminderId}}' />"+
                    "<input type='hidden' "+
                    "id='hf_VersionGuid' value='{{versionguid}}' /><a href='javascript:;' "+
                    "data-id='{{ReminderId}}' id='Rem-item-{{ReminderId}}' onclick={{onclick}}><div class='d-flex flex-column text-dark card w-100 p-2 mb-0 font-weight-400' style='border-color:#EBEBE'>"+
                    "<div class='list-item-main-title'>{{Subject}}</div><div>{{ReminderDate}}</div>"+
                    "<div>{{Message}}</div></div></a></li>",
                    EnableCardMode = true
                };
                _templates.Add(_TemplateView2);
                return _templates;
            }
        }
        public string ReportGroupName => "";
    }
}
