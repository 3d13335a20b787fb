/*
 * Defines a dynamic report over the DataApiLog data list. It declares the columns with their type,
 * sort position and visibility, and a single list template. The template's HTML uses {{Name}}
 * placeholders that match the report column names. The template's Js runs over the rendered items:
 * it formats each item's created date and decides whether that item's refresh button is shown.
 * ReportColumns and Templates build new lists on every read, and the class holds no state.
 */
using System.Collections.Generic;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.DataSources.Resources;
using Ellano.Platform.Keys;
using Ellano.Data.Enums;

using ReportType = Ellano.Platform.Analytics.Enums.ReportType;
namespace Ellano.Platform.DataSources.Providers.ReportProviders
{
    public class DataApiLogReportProvider : BaseReportProvider, IReportProvider
    {
        public string Assembly => "Ellano.Platform.DataSources.Providers.ReportProviders.DataApiLogReportProvider,Ellano.Platform.DataSources";

        public string ReportName => "DataApiLog";

        public UniqueKey UniqueKey => DataSources.Resources.Reports.DataApiLogReport;

        public ReportType ReportType => ReportType.Dynamic;

        public string ReportGroupName => "DataApiLog";

        public string StaticFilter => null;

        /// <summary>
        /// Two search columns in one string, separated by "|". Each name matches a ReportColumnName
        /// below.
        /// </summary>
        public string SearchColumns => "ApiName|RemotePkId";

        /// <summary>
        /// The report reads the DataApiLog data list, not the ApiLogItems list.
        /// </summary>
        public UniqueKey DataListUniqueKey => DataSources.Resources.DataLists.DataApiLog;

        /// <summary>
        /// Empty strings rather than null. Code reading DateColumn or OnClick sees a non-null
        /// value.
        /// </summary>
        public string DateColumn => "";

        public string OnClick => "";

        public List<ReportColumn> ReportColumns
        {
            get
            {
                // A new list is built on every read, so callers can modify the result without
                // affecting the next read.
                List<ReportColumn> ReportColumns = new List<ReportColumn>();

                ReportColumns.Add(new ReportColumn() { ReportColumnName = "ApiName", DataType = 1, SortIndex = 0, Isvisible = true});
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "RemotePkId", DataType = 1, SortIndex = 1, Isvisible = true});
                // Isvisible is not set here, so this column keeps ReportColumn's default.
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "RequestType", DataType = 1, SortIndex = 2 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "Status", DataType = 3, SortIndex = 3, Isvisible = true});
                // createddate is the only column with a SortType. SortOrder.Descending.ToString()
                // yields the enum member name "Descending". The format shows day/month/year and
                // 24-hour time, for example 05/03/2024 14:07:09.
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "createddate", DataType = 7, SortIndex = 4, ColumnFormat = "dd/MM/yyyy HH:mm:ss", SortType = SortOrder.Descending.ToString(), Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "ResponseObject", DataType = 1, SortIndex = 5, Isvisible = true });
                // This is the only column here with an explicit DisplayText.
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "ExceptionMessage", DisplayText = "ExceptionMessage", DataType = 1, SortIndex = 6, Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "RequestUrl", DataType = 1, SortIndex = 7, Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "StackTrace", DataType = 1, SortIndex = 8, Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "RequestObject", DataType = 1, SortIndex = 9, Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "InnerException", DataType = 1, SortIndex = 10, Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "RefColumnName1", DataType = 1, SortIndex = 11 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "RefColumnValue1", DataType = 1, SortIndex = 12 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "Identity", DataType = 1, SortIndex = 11 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "ApiType", DataType = 1, SortIndex = 13, Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "versionguid", DataType = 1, SortIndex = 14 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "TenantName", DataType = 1, SortIndex = 15, Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "RefGuid", DataType = 1, SortIndex = 16 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "RefId", DataType = 4, SortIndex = 17 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "RequestTypeId", DataType = 3, SortIndex = 18 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "ApiTypeId", DataType = 3, SortIndex = 19 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "StatusCode", DataType = 3, SortIndex = 20, Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "DataApiId", DataType = 4, SortIndex = 21 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "ErrorCode", DataType = 1, SortIndex = 22, Isvisible = true });
                // The three count columns are typed 3, like StatusCode. These names do not appear
                // in the ApiLogItems column list.
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "TotalCount", DataType = 3, SortIndex = 23, Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "SuccessCount", DataType = 3, SortIndex = 24, Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "ErrorCount", DataType = 3, SortIndex = 25, Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "UniqueId", DataType = 1, SortIndex = 26 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "Headers", DataType = 1, SortIndex = 27 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "DataApiLogId", DataType = 1, SortIndex = 28 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "RefColumnName2", DataType = 1, SortIndex = 29 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "RefColumnValue2", DataType = 1, SortIndex = 30 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "RefColumnName3", DataType = 1, SortIndex = 31 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "RefColumnValue3", DataType = 1, SortIndex = 32 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "RefColumnName4", DataType = 1, SortIndex = 33 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "RefColumnValue4", DataType = 1, SortIndex = 34 });

                return ReportColumns;
            }
        }

        public List<TemplateView> Templates
        {
            get
            {
                List<TemplateView> Templates = new List<TemplateView>();

                // The header's column widths (2+4+2+1+3 = 12) fill one 12-unit Bootstrap row and
                // match the widths in the item template. d-none d-md-block hides the header below
                // the md breakpoint.
                string _HeaderText = "<div id='layout_list_header' class='font-14 d-none d-md-block'><strong><div class='row'><div class='col-sm-2'>Api Name</div><div class='col-sm-4'>Message</div><div class='col-sm-2'>Remote Id</div><div class='col-sm-1'>Status</div><div class='col-sm-3'>Created Date</div></div></strong></div>";

                // Three hidden inputs carry createddate, StatusCode and ApiTypeId for the Js below
                // to read. The date span is left empty for that Js to fill. The refresh button
                // starts hidden. Its click loads dataapilog.js through FileCacheHelper and, once
                // loaded, calls refreshFailedApiLog with this item's DataApiLogId.
                string _TemplateText = "<li class='list-group-item data-list-item listDataApiLog' id='list-group-item-{{UniqueId}}'><input type='hidden' id='hf_list_Id' value='{{UniqueId}}'><input type='hidden' class='hf_CreatedDate' value='{{createddate}}'><input type='hidden' class='hf_StatusCode' value='{{StatusCode}}'><input type='hidden' class='hf_ApiType' value='{{ApiTypeId}}'><a href='javascript:;' onclick='' class='text-light-60'><div class='row'><div class='col-sm-2'><span>{{ApiName}}</span></div><div class='col-sm-4'><span>{{ExceptionMessage}}</span></div><div class='col-sm-2'><span>{{RemotePkId}}</span></div><div class='col-sm-1'><span>{{Status}}</span></div><div class='col-sm-3'><span id='div_createddate'></span></div></div></a><div class='col-sm-1'><button onclick='Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFiles([\"platform/dataapis/components/dataapilog.js\"],function(){Ellano.Platform.DataApis.Components.DataApiLog.Instance().refreshFailedApiLog(\"{{DataApiLogId}}\");});' class='hidden api-refresh'><i class='fa fa-refresh'></i></button></div></li>";

                // Script run for every list item
                string _Js = "$('.listDataApiLog').each(function(){var date =Ellano.Platform.Helpers.DateTimeHelper.Instance().FormatDateTime($(this).find('.hf_CreatedDate').val());$(this).find('#div_createddate').text(date);  if($(this).find('.hf_StatusCode').val()==2&&$(this).find('.hf_ApiType').val()==2){$(this).find('.api-refresh').removeClass('hidden');}else {$(this).find('.api-refresh').addClass('hidden');}});";

                // The Js depends on the template's class and id names: listDataApiLog,
                // hf_CreatedDate, hf_StatusCode, hf_ApiType, div_createddate and api-refresh.
                // Renaming any of them in only one string breaks the date display or the button
                // logic. The button is shown only when both hidden values compare loosely equal to
                // 2. For example, StatusCode 2 with ApiTypeId 1 keeps it hidden.
                TemplateView DataApis = new TemplateView() { TemplateName = "DataApiLog", HeaderText = _HeaderText, TemplateText = _TemplateText, Js = _Js };

                // The list holds only this one template.
                Templates.Add(DataApis);

                return Templates;
            }
        }
    }
}
