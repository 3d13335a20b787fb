/*
 * Describes a SQL-query list report over the ApiQueue data list: keys, searchable columns, a
 * 21-column schema, and one template made of markup plus a Js script. Report rows fill the
 * {{placeholders}}, and hidden inputs carry ApiStatusId and createddate into each
 * li.listqueueitem. The script then walks every such item, formats the date with DateTimeHelper,
 * writes the status text and shows or hides the refresh button. That button loads dataapilog.js
 * and then calls refreshFailedApiQueue with the row's ApiQueueId, so ApiQueueId must keep reaching
 * the template.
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
    /// List report over the ApiQueue data list; each row gets a retry button that is shown only for
    /// failed entries.
    /// </summary>
    public class ApiQueueReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// Holds the type name, a comma, then the assembly name. Moving or renaming the class
        /// requires updating this string.
        /// </summary>
        public string Assembly => "Ellano.Platform.DataSources.Providers.ReportProviders.ApiQueueReportProvider,Ellano.Platform.DataSources";

        /// <summary>
        /// Matches the TemplateName "ApiQueue" set in Templates.
        /// </summary>
        public string ReportName => "ApiQueue";

        public UniqueKey UniqueKey => Reports.ApiQueueReport;

        public ReportType ReportType => ReportType.SqlQuery;

        /// <summary>
        /// Shared with the log items report, which keeps the two reports in one group.
        /// </summary>
        public string ReportGroupName => "DataApiLog";

        public string StaticFilter => null;

        /// <summary>
        /// Column names are separated by pipes; both must also appear in ReportColumns below.
        /// </summary>
        public string SearchColumns => "ApiStatus|RemotePkId";

        /// <summary>
        /// Every column name and template placeholder below must exist in this data list.
        /// </summary>
        public UniqueKey DataListUniqueKey => DataLists.ApiQueue;

        /// <summary>
        /// No date column is named, although createddate is declared below as a DateTime column.
        /// </summary>
        public string DateColumn => "";

        /// <summary>
        /// Empty. In the row markup the anchor has no href or onclick either, so the refresh button
        /// is the only interactive element.
        /// </summary>
        public string OnClick => "";

        public List<ReportColumn> ReportColumns
        {
            get
            {
                // A new list is created on every get.
                List<ReportColumn> reportColumns = new List<ReportColumn>();

                // RemotePkId is typed UniqueIdentifier here, while the log items report types the
                // same column as text.
                reportColumns.Add(new ReportColumn { ReportColumnName = "RemotePkId", DataType = (int)DataType.UniqueIdentifier, SortIndex = 0, Isvisible = true });
                // Searchable as text, but the status cell on screen is filled by the Js from
                // ApiStatusId, not from this column.
                reportColumns.Add(new ReportColumn { ReportColumnName = "ApiStatus", DataType = (int)DataType.SingleLineText, SortIndex = 1, Isvisible = true });
                // Rendered in the col-sm-4 cell under the Response Message header.
                reportColumns.Add(new ReportColumn { ReportColumnName = "ResponseStatus", DataType = (int)DataType.SingleLineText, SortIndex = 2, Isvisible = true });
                // This is the only column with a SortType, so queue entries are listed newest
                // first.
                reportColumns.Add(new ReportColumn { ReportColumnName = "createddate", DataType = (int)DataType.DateTime, SortIndex = 3, ColumnFormat = "dd/MM/yyyy HH:mm:ss", SortType = Ellano.Data.Enums.SortOrder.Descending.ToString(), Isvisible = true });
                // Names and values come in four pairs, 1 to 4, all hidden. Only RefColumnValue1 is
                // placed in the template, under the Plant Code header, even though it is marked
                // not visible here.
                reportColumns.Add(new ReportColumn { ReportColumnName = "RefColumnName1", DataType = (int)DataType.SingleLineText, SortIndex = 4, Isvisible = false });
                reportColumns.Add(new ReportColumn { ReportColumnName = "RefColumnValue1", DataType = (int)DataType.SingleLineText, SortIndex = 5, Isvisible = false });
                reportColumns.Add(new ReportColumn { ReportColumnName = "RequestObject", DataType = (int)DataType.SingleLineText, SortIndex = 6, Isvisible = true });
                reportColumns.Add(new ReportColumn { ReportColumnName = "MethodName", DataType = (int)DataType.SingleLineText, SortIndex = 7, Isvisible = true });
                reportColumns.Add(new ReportColumn { ReportColumnName = "RequestUrl", DataType = (int)DataType.SingleLineText, SortIndex = 8, Isvisible = true });
                reportColumns.Add(new ReportColumn { ReportColumnName = "Identity", DataType = (int)DataType.SingleLineText, SortIndex = 9, Isvisible = false });
                reportColumns.Add(new ReportColumn { ReportColumnName = "TenantName", DataType = (int)DataType.SingleLineText, SortIndex = 10, Isvisible = false });
                // Hidden, but used four times in the template: the li id, the hf_list_Id input,
                // the button id, and the argument to refreshFailedApiQueue. Removing it would
                // break the retry call.
                reportColumns.Add(new ReportColumn { ReportColumnName = "ApiQueueId", DataType = (int)DataType.SingleLineText, SortIndex = 11, Isvisible = false });
                // The template's hf_VersionGuid input is written with an empty value and is not
                // filled from this column.
                reportColumns.Add(new ReportColumn { ReportColumnName = "versionguid", DataType = (int)DataType.SingleLineText, SortIndex = 12, Isvisible = false });
                // Its value reaches the page as the string in .hf_ApiStatuId. The Js compares it
                // with == 3, and JavaScript's loose equality treats "3" and 3 as equal. For
                // example, a row with ApiStatusId 3 shows "Failed" with the button visible, while
                // a row with 5 gets a blank status and a hidden button.
                reportColumns.Add(new ReportColumn { ReportColumnName = "ApiStatusId", DataType = (int)DataType.Number, SortIndex = 13, Isvisible = false });
                reportColumns.Add(new ReportColumn { ReportColumnName = "RefColumnName2", DataType = (int)DataType.SingleLineText, SortIndex = 14, Isvisible = false });
                reportColumns.Add(new ReportColumn { ReportColumnName = "RefColumnValue2", DataType = (int)DataType.SingleLineText, SortIndex = 15, Isvisible = false });
                reportColumns.Add(new ReportColumn { ReportColumnName = "RefColumnName3", DataType = (int)DataType.SingleLineText, SortIndex = 16, Isvisible = false });
                reportColumns.Add(new ReportColumn { ReportColumnName = "RefColumnValue3", DataType = (int)DataType.SingleLineText, SortIndex = 17, Isvisible = false });
                reportColumns.Add(new ReportColumn { ReportColumnName = "RefColumnName4", DataType = (int)DataType.SingleLineText, SortIndex = 18, Isvisible = false });
                reportColumns.Add(new ReportColumn { ReportColumnName = "RefColumnValue4", DataType = (int)DataType.SingleLineText, SortIndex = 19, Isvisible = false });
                // RefId is the last column, at SortIndex 20.
                reportColumns.Add(new ReportColumn { ReportColumnName = "RefId", DataType = (int)DataType.UniqueIdentifier, SortIndex = 20, Isvisible = false });

                // Returns 21 columns with SortIndex 0 to 20, each used once. A new column should
                // take 21.
                return reportColumns;
            }
        }

        /// <summary>
        /// The header row is col-sm-11 with widths 2+4+2+2+2 = 12, matching the row's col-sm-11
        /// link; the last col-sm-1 holds the refresh button.
        /// </summary>
        public List<TemplateView> Templates
        {
            get
            {
                // Rebuilt on each read. It holds a single template whose header, row markup and Js
                // must agree on class names and ids.
                List<TemplateView> templates = new List<TemplateView>();

                // The status and date cells are left empty in the markup and filled in by Js from
                // the hidden inputs, so those class names and ids must stay in step with the
                // script.
                TemplateView template = new TemplateView
                {
                    TemplateName = "ApiQueue",
                    HeaderText = "<div id='layout_list_header' class='font-14 d-none d-md-block'><strong>" +
                    "<div class='row col-sm-11'>" +
                    "<div class='col-sm-2'>Remote Id</div>" +
                    "<div class='col-sm-4'>Response Message</div>" +
                    "<div class='col-sm-2'>Api Status</div>" +
                    "<div class='col-sm-2'>Plant Code</div>" +
                    "<div class='col-sm-2'>Created Date</div>" +
                    "</div></strong>" +
                    "</div>",

                    TemplateText = "<li class='list-group-item data-list-item listqueueitem' id='list-group-item-{{ApiQueueId}}'>" +
                    "<input type='hidden' id='hf_list_Id' value='{{ApiQueueId}}'> " +
                    "<input type='hidden' class='hf_ApiStatuId' value='{{ApiStatusId}}'> " +
                    "<input type='hidden' class='hf_CreatedDate' value='{{createddate}}'> " +
                    "<input type='hidden' id='hf_VersionGuid' value=''>" +
                    "<div class='row'>" +
                    "<a class='text-light-60 col-sm-11 row'>" +
                     "<div class='col-sm-2'><span>{{RemotePkId}}</span></div>" +
                     "<div class='col-sm-4'><span>{{ResponseStatus}}</span></div>" +
                     "<div class='col-sm-2' id='div_ApiStatus'><span></span></div>" +
                     "<div class='col-sm-2'><span>{{RefColumnValue1}}</span></div>" +
                    "<div class='col-sm-2'><span id='div_createddate'></span></div>" +
                    "</a>" +
                    "<div class='col-sm-1'><button onclick=\"Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFiles(['platform/dataapis/components/dataapilog.js'],function(){Ellano.Platform.DataApis.Components.DataApiLog.Instance().refreshFailedApiQueue('{{ApiQueueId}}')})\" class='api-refresh pull-right' id='api-refresh={{ApiQueueId}}'><i class='fa fa-refresh'></i></button></div>" +
                    "</div></li>",
                    Js = "$('.listqueueitem').each(function() { var date = Ellano.Platform.Helpers.DateTimeHelper.Instance().FormatDateTime($(this).find('.hf_CreatedDate').val()); $(this).find('#div_createddate').text(date); if ($(this).find('.hf_ApiStatuId').val() == 3) { $(this).find('.api-refresh').removeClass('hidden'); } else { $(this).find('.api-refresh').addClass('hidden'); } if ($(this).find('.hf_ApiStatuId').val() == 1) { $(this).find('#div_ApiStatus').text('Draft'); } else if ($(this).find('.hf_ApiStatuId').val() == 2) { $(this).find('#div_ApiStatus').text('InProgress'); } if ($(this).find('.hf_ApiStatuId').val() == 3) { $(this).find('#div_ApiStatus').text('Failed'); } else if ($(this).find('.hf_ApiStatuId').val() == 4) { $(this).find('#div_ApiStatus').text('Completed'); } });"
                };
                // Js maps ApiStatusId 1 to Draft, 2 to InProgress, 3 to Failed and 4 to Completed,
                // and shows the refresh button only for 3; any other value leaves the status cell
                // blank.
                templates.Add(template);

                // The list returned holds only the ApiQueue template. Its Js refers to
                // hf_ApiStatuId, hf_CreatedDate, div_ApiStatus, div_createddate and api-refresh
                // exactly as written in TemplateText.
                return templates;
            }
        }
    }
}
