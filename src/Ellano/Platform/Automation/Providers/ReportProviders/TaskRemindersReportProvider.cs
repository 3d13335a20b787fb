using System.Collections.Generic;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Keys;
using Ellano.Platform.Reminders.Resources;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;

namespace Ellano.Platform.Automation.Providers.ReportProviders
{
    /// <summary>
    /// Provider to fetch the Task Reminders
    /// </summary>
    public class TaskRemindersReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// Assembly (used for invoking the provider)
        /// Eg: {namespace}.{classname},{dllname}
        /// </summary>
        public string Assembly
        {
            get
            {
                return "Ellano.Platform.Automation.Providers.ReportProviders.TaskRemindersReportProvider,Ellano.Platform.Automation";
            }
        }

        /// <summary>
        /// Name of the report to be shown
        /// </summary>
        public string ReportName
        {
            get
            {
                return "Task Reminders";
            }
        }

        /// <summary>
        /// Unique key to be used to identify the report
        /// </summary>
        public UniqueKey UniqueKey
        {
            get
            {
                return Reports.TaskReminders;
            }
        }

        /// <summary>
        /// Type of the report
        /// </summary>
        public ReportType ReportType
        {
            get
            {
                return ReportType.JSON;
            }
        }

        /// <summary>
        /// Static filter query
        /// Eg: CreatedBy = 1
        /// </summary>
        public string StaticFilter
        {
            get
            {
                // Null sets no fixed filter, so every reminder in the data list can appear.
                return null;
            }
        }

        /// <summary>
        /// Columns to be used for Search
        /// Syntax:
        /// [{"id":"Column-1","text":"Column-1","filters":[{"columnName": "ColumnName","filterType":"string"}]},{"id":"Column-2","text":"Column-2","filters":[{"columnName":"ColumnName","filterType":"date"},{"columnName":"ColumnName","filterType":"double"}]}]
        /// </summary>
        public string SearchColumns
        {
            get
            {
                // Null means this report offers no search columns.
                return null;
            }
        }

        /// <summary>
        /// The datalist used to get the records for the provider.If provided connection string is taken from Datalist 
        /// Else connection string of the provider's assembly will be taken
        /// </summary>
        public UniqueKey DataListUniqueKey
        {
            get
            {
                // The records come from this data list. Its connection string is used instead of
                // the one for this assembly.
                return DataLists.TaskReminder;
            }
        }

        /// <summary>
        /// The column name in the DataSet which gets the date
        /// </summary>
        public string DateColumn
        {
            get
            {
                // Empty means no column is treated as the report's date column.
                return "";
            }
        }

        /// <summary>
        /// On click event of the JSON report will go here
        /// If you are going to mention 2 parameters(like this - 123,234), then you should mention the sortindex 0 & 1 for the ReportColumn
        /// </summary>
        public string OnClick
        {
            get
            {
                // The names in double braces are filled from the row's columns. RefId and
                // InstalledAppId are placed without quotes, so they must hold numbers. UrlType,
                // ReminderUrl and ReminderTypeId sit inside single quotes and are passed as
                // strings. The last two arguments, 0 and null, are the same for every row.
                return "Ellano.Themes.Compact.Components.Notification.Instance().loadReminderDetails({{RedirectOptions.RefId}},{{RedirectOptions.InstalledAppId}},'{{UrlType}}','{{ReminderUrl}}','{{ReminderTypeId}}',0,null)";
            }
        }

        /// <summary>
        /// List of Report columns used in the report
        /// </summary>
        public List<ReportColumn> ReportColumns
        {
            get
            {
                // The columns below are the only row fields this report exposes. Any name used in
                // OnClick or in the template must appear here.
                List<ReportColumn> columns = new List<ReportColumn>();
                // ReminderId builds the element ids in the row template, such as
                // list-group-item-{{ReminderId}}. Each reminder therefore needs its own id for the
                // ids to stay distinct.
                columns.Add(new ReportColumn() { ReportColumnName = "ReminderId", DataType = (int)DataType.Int64, SortIndex = 0 });
                columns.Add(new ReportColumn() { ReportColumnName = "Subject", DataType = (int)DataType.String, SortIndex = 1 });
                columns.Add(new ReportColumn() { ReportColumnName = "Message", DataType = (int)DataType.String, SortIndex = 2 });
                columns.Add(new ReportColumn() { ReportColumnName = "ReminderDate", DataType = (int)DataType.Date, SortIndex = 3 });
                // The hidden columns from here on are never shown. They exist so OnClick can read
                // the redirect and URL values. Their names, dots included, must match the OnClick
                // placeholders character for character.
                columns.Add(new ReportColumn() { ReportColumnName = "RedirectOptions.RefId", DataType = (int)DataType.Int64, SortIndex = 4,Isvisible=false });
                columns.Add(new ReportColumn() { ReportColumnName = "RedirectOptions.InstalledAppId", DataType = (int)DataType.Int64, SortIndex = 5,Isvisible=false });
                columns.Add(new ReportColumn() { ReportColumnName = "UrlType", DataType = (int)DataType.String, SortIndex = 6,Isvisible=false });
                columns.Add(new ReportColumn() { ReportColumnName = "ReminderUrl", DataType = (int)DataType.String, SortIndex = 7,Isvisible=false });
                columns.Add(new ReportColumn() { ReportColumnName = "ReminderTypeId", DataType = (int)DataType.Int32, SortIndex = 7,Isvisible=false });
                return columns;
            }
        }

        /// <summary>
        /// List of templates to be used in the report
        /// </summary>
        public List<TemplateView> Templates
        {
            get
            {
                List<TemplateView> tempList = new List<TemplateView>();
                // The header has three columns sized 4, 5 and 3, which fill a 12-unit row. The row
                // template uses the same widths so each value sits under its heading.
                TemplateView temp = new TemplateView()
                {
                    TemplateName = "Task Reminders",

                    HeaderText = "<div id='layout_list_header' class='row biz-list-header'><div class='col-sm-4'>Subject</div>" +
                    "<div class='col-sm-5'>Message</div><div class='col-sm-3'>Reminder Date</div></div>",

                    TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{ReminderId}}'><input type='hidden'" +
                    "\tid='hf_list_Id'\tvalue='{{ReminderId}}' /><input type='hidden' id='hf_VersionGuid' value={{versionguid}} /><a href='javascript:;' " +
                    "data-id='{{ReminderId}}' id='Rem-item-{{ReminderId}}' onclick={{onclick}}>" +
                    "<div class='row'><div class='col-sm-4 list-item-main-title'>{{Subject}}</div><div class='col-sm-5'>{{Message}}</div>" +
                    "<div class='col-sm-3'>{{ReminderDate}}</div></div></a></li>"

                };
                tempList.Add(temp);
                return tempList;
            }
        }

        /// <summary>
        /// Report group(Used to group reports)
        /// </summary>
        public string ReportGroupName
        {
            get
            {
                // Empty places the report in no group.
                return "";
            }
        }
    }
}
