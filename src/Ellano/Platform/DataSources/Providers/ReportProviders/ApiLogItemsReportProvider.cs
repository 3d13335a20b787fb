/*
 * Describes a SQL-query list report over the ApiLogItems data list. It supplies identity strings
 * and keys, the columns that can be searched, a typed column schema with sort positions and
 * visibility, and one HTML list template. ReportColumns and Templates build new lists on every
 * read, so callers never share one instance. The template refers to columns by the names used in
 * ReportColumns, so renaming a column means editing both places.
 */
using System.Collections.Generic;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.DataSources.Resources;
using Ellano.Platform.Keys;

using ReportType = Ellano.Platform.Analytics.Enums.ReportType;
namespace Ellano.Platform.DataSources.Providers.ReportProviders
{
    /// <summary>
    /// List report over the ApiLogItems data list, grouped under DataApiLog alongside the API queue
    /// report.
    /// </summary>
    public class ApiLogItemsReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// Holds the type name, a comma, then the assembly name. Renaming the class, its namespace
        /// or its assembly means changing this string too.
        /// </summary>
        public string Assembly => "Ellano.Platform.DataSources.Providers.ReportProviders.ApiLogItemsReportProvider,Ellano.Platform.DataSources";

        /// <summary>
        /// Same text as the TemplateName set in Templates below.
        /// </summary>
        public string ReportName => "ApiLogItems";

        /// <summary>
        /// Identifies this report through the Reports resource keys. The data list it reads is set
        /// separately by DataListUniqueKey.
        /// </summary>
        public UniqueKey UniqueKey => Reports.ApiLogItemsReport;

        /// <summary>
        /// SqlQuery is the same type used by the queue report in this group.
        /// </summary>
        public ReportType ReportType => ReportType.SqlQuery;

        /// <summary>
        /// The queue report uses the same group name, so changing the name here alone would
        /// separate the two reports.
        /// </summary>
        public string ReportGroupName => "DataApiLog";

        public string StaticFilter => null;

        /// <summary>
        /// Column names are separated by pipes; the trailing pipe leaves an empty last entry when
        /// the string is split.
        /// </summary>
        public string SearchColumns => "ApiName|RemotePkId|";

        /// <summary>
        /// Every ReportColumnName below, and every {{placeholder}} in the template, must be a
        /// column of this data list.
        /// </summary>
        public UniqueKey DataListUniqueKey => DataLists.ApiLogItems;

        /// <summary>
        /// Names no date column, even though createddate is declared below as a DateTime column.
        /// </summary>
        public string DateColumn => "";

        /// <summary>
        /// Empty, and the template's anchor also has an empty onclick, so clicking a row triggers
        /// no action from this provider.
        /// </summary>
        public string OnClick => "";

        /// <summary>
        /// Every column name must match a column of the data list exactly, including the lowercase
        /// createddate and versionguid.
        /// </summary>
        public List<ReportColumn> ReportColumns
        {
            get
            {
                // A fresh list is built on every get, so changes a caller makes to the returned
                // list do not carry over to the next read.
                List<ReportColumn> reportColumns = new List<ReportColumn>();

                // ApiName and RemotePkId are the two names in SearchColumns, and both are visible
                // text columns.
                reportColumns.Add(new ReportColumn { ReportColumnName = "ApiName", DataType = (int)DataType.SingleLineText, SortIndex = 0, Isvisible = true });
                reportColumns.Add(new ReportColumn { ReportColumnName = "RemotePkId", DataType = (int)DataType.SingleLineText, SortIndex = 1, Isvisible = true });
                // SortIndex values are not in the order the columns are added: Status is 3 and
                // RequestType is 2. Display order is taken from SortIndex, not from list position.
                reportColumns.Add(new ReportColumn { ReportColumnName = "Status", DataType = (int)DataType.Number, SortIndex = 3, Isvisible = true });
                // Hidden even though it takes display position 2. Its numeric companion
                // RequestTypeId is declared further down.
                reportColumns.Add(new ReportColumn { ReportColumnName = "RequestType", DataType = (int)DataType.Number, SortIndex = 2, Isvisible = false });
                reportColumns.Add(new ReportColumn { ReportColumnName = "RequestUrl", DataType = (int)DataType.SingleLineText, SortIndex = 4, Isvisible = true });
                // This is the only column with a SortType, so rows are listed newest first.
                reportColumns.Add(new ReportColumn { ReportColumnName = "createddate", DataType = (int)DataType.DateTime, SortIndex = 5, ColumnFormat = "dd/MM/yyyy HH:mm:ss", SortType = Ellano.Data.Enums.SortOrder.Descending.ToString(), Isvisible = true });
                reportColumns.Add(new ReportColumn { ReportColumnName = "ResponseObject", DataType = (int)DataType.SingleLineText, SortIndex = 6, Isvisible = true });
                // The only column given a DisplayText, and that text equals its column name. The
                // template shows this column in the wide col-sm-6 Error cell.
                reportColumns.Add(new ReportColumn { ReportColumnName = "ExceptionMessage", DisplayText = "ExceptionMessage", DataType = (int)DataType.SingleLineText, SortIndex = 7, Isvisible = true });
                reportColumns.Add(new ReportColumn { ReportColumnName = "StackTrace", DataType = (int)DataType.SingleLineText, SortIndex = 8, Isvisible = true });
                reportColumns.Add(new ReportColumn { ReportColumnName = "RequestObject", DataType = (int)DataType.SingleLineText, SortIndex = 9, Isvisible = true });
                reportColumns.Add(new ReportColumn { ReportColumnName = "InnerException", DataType = (int)DataType.SingleLineText, SortIndex = 10, Isvisible = true });
                reportColumns.Add(new ReportColumn { ReportColumnName = "Headers", DataType = (int)DataType.SingleLineText, SortIndex = 11, Isvisible = true });
                reportColumns.Add(new ReportColumn { ReportColumnName = "ErrorCode", DataType = (int)DataType.SingleLineText, SortIndex = 12, Isvisible = true });
                reportColumns.Add(new ReportColumn { ReportColumnName = "ApiType", DataType = (int)DataType.Number, SortIndex = 13, Isvisible = true });
                // From SortIndex 14 onward every column is hidden except StatusCode. Most of them
                // are identifiers and references.
                reportColumns.Add(new ReportColumn { ReportColumnName = "versionguid", DataType = (int)DataType.SingleLineText, SortIndex = 14, Isvisible = false });
                reportColumns.Add(new ReportColumn { ReportColumnName = "DataApiLogId", DataType = (int)DataType.SingleLineText, SortIndex = 15, Isvisible = false });
                reportColumns.Add(new ReportColumn { ReportColumnName = "ApiLogItemId", DataType = (int)DataType.SingleLineText, SortIndex = 16, Isvisible = false });
                reportColumns.Add(new ReportColumn { ReportColumnName = "RefGuid", DataType = (int)DataType.SingleLineText, SortIndex = 17, Isvisible = false });
                // RefId is typed UniqueIdentifier, while RefGuid above is typed as text.
                reportColumns.Add(new ReportColumn { ReportColumnName = "RefId", DataType = (int)DataType.UniqueIdentifier, SortIndex = 18, Isvisible = false });
                reportColumns.Add(new ReportColumn { ReportColumnName = "RequestTypeId", DataType = (int)DataType.Number, SortIndex = 19, Isvisible = false });
                reportColumns.Add(new ReportColumn { ReportColumnName = "ApiTypeId", DataType = (int)DataType.Number, SortIndex = 20, Isvisible = false });
                // Visible number column placed among the hidden identifiers, at display position
                // 21.
                reportColumns.Add(new ReportColumn { ReportColumnName = "StatusCode", DataType = (int)DataType.Number, SortIndex = 21, Isvisible = true });
                reportColumns.Add(new ReportColumn { ReportColumnName = "DataApiId", DataType = (int)DataType.UniqueIdentifier, SortIndex = 22, Isvisible = false });
                reportColumns.Add(new ReportColumn { ReportColumnName = "DataApiLogUniqueId", DataType = (int)DataType.UniqueIdentifier, SortIndex = 23, Isvisible = false });
                // Hidden, yet the template uses {{UniqueId}} for the li id and the hidden
                // hf_list_Id input, so it must stay in this list.
                reportColumns.Add(new ReportColumn { ReportColumnName = "UniqueId", DataType = (int)DataType.UniqueIdentifier, SortIndex = 24, Isvisible = false });
                reportColumns.Add(new ReportColumn { ReportColumnName = "Identity", DataType = (int)DataType.SingleLineText, SortIndex = 25, Isvisible = false });

                // Returns 26 columns with SortIndex 0 to 25, each index used exactly once. A new
                // column should take 26 to keep the positions unique.
                return reportColumns;
            }
        }

        /// <summary>
        /// The header's column widths (2+6+2+2 = 12) must match the row template so the header
        /// lines up with the Bootstrap grid rows.
        /// </summary>
        public List<TemplateView> Templates
        {
            get
            {
                // Rebuilt on each read, like ReportColumns.
                List<TemplateView> templates = new List<TemplateView>();

                // Placeholders are filled from column values as they are; any formatting of
                // createddate is left to the rendering side.
                TemplateView template = new TemplateView
                {
                    TemplateName = "ApiLogItems",
                    HeaderText = "<div id='layout_list_header' class='font-14 d-none d-md-block'><strong>" +
                    "<div class='row'>" +
                    "<div class='col-sm-2'>Api Name</div>" +
                    "<div class='col-sm-6'>Error</div>" +
                    "<div class='col-sm-2'>Status Code</div>" +
                    "<div class='col-sm-2'>Created Date</div>" +
                    "</div></strong>" +
                    "</div>",

                    TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{UniqueId}}'>" +
                    "<input type='hidden' id='hf_list_Id' value='{{UniqueId}}'>" +
                    "<a href='javascript:;' onclick='' class='text-light-60'>" +
                    "<div class='row'>" +
                     "<div class='col-sm-2'><span>{{ApiName}}</span></div>" +
                     "<div class='col-sm-6'><span>{{ExceptionMessage}}</span></div>" +
                     "<div class='col-sm-2'><span>{{Status}}</span></div>" +
                    "<div class='col-sm-2'><span>{{createddate}}</span></div>" +
                    "</div></a>" +
                    "</li>"
                };
                // Only one template is added, and its name matches ReportName.
                templates.Add(template);

                // Returns a single-element list.
                return templates;
            }
        }
    }
}
