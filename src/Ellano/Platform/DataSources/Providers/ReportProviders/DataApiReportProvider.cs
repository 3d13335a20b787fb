/*
 * Defines a dynamic report over the DataApi data list. It declares lower-case columns sorted by id
 * in descending order and a single list template that shows the API name. OnClick holds a
 * navigation call with {{dataapiid}} and {{appinstalledappid}} placeholders. The item template's
 * anchor takes its handler from an {{onclick}} placeholder and does not inline its own code.
 */
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.DataSources.Resources;
using Ellano.Platform.Keys;
using System.Collections.Generic;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Data.Enums;

using ReportType = Ellano.Platform.Analytics.Enums.ReportType;
namespace Ellano.Platform.DataSources.Providers.ReportProviders
{
    /// <summary>
    /// DataApiReportProvider class
    /// </summary>
    public class DataApiReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// Assembly
        /// </summary>
        public string Assembly => "Ellano.Platform.DataSources.Providers.ReportProviders.DataApiReportProvider,Ellano.Platform.DataSources";

        /// <summary>
        /// ReportName
        /// </summary>
        public string ReportName => "DataApi Report";

        /// <summary>
        /// UniqueKey
        /// </summary>
        public UniqueKey UniqueKey => Platform.DataSources.Resources.Reports.DataApiReport;

        /// <summary>
        /// ReportType
        /// </summary>
        public ReportType ReportType => ReportType.Dynamic;

        /// <summary>
        /// StaticFilter
        /// </summary>
        public string StaticFilter => null;

        /// <summary>
        /// DataListUniqueKey
        /// </summary>
        public UniqueKey DataListUniqueKey => DataSources.Resources.DataLists.DataApi;

        /// <summary>
        /// SearchColumns
        /// </summary>
        public string SearchColumns => null;

        /// <summary>
        /// DateColumn
        /// </summary>
        public string DateColumn => "";

        /// <summary>
        /// OnClick
        /// </summary>
        public string OnClick => @"Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{dataapiid}},{{appinstalledappid}},null);";

        /// <summary>
		/// ReportColumns
        /// </summary>
        public List<ReportColumn> ReportColumns
        {
            get
            {
                // A new list is built on every read.
                List<ReportColumn> ReportColumns = new List<ReportColumn>();

                // The id column carries the only SortType, and it is Descending. It sets no
                // Isvisible and keeps ReportColumn's default.
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "dataapiid", DataType = 4, SortIndex = 0, SortType = SortOrder.Descending.ToString() });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "apiname", DataType = 1, SortIndex = 1, Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "packagename", DataType = 1, SortIndex = 2, Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "appname", DataType = 1, SortIndex = 3, Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "modulename", DataType = 1, SortIndex = 4, Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "methodname", DataType = 1, SortIndex = 5, Isvisible = true});
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "versionguid", DataType = 1, SortIndex = 6});
                // createddate and lastupdateddate share the same day/month/year 24-hour format.
                // SortIndex runs 0 to 6 and then continues from 9 here.
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "createddate", DataType = 7, SortIndex = 9, Isvisible = true, ColumnFormat = "dd/MM/yyyy HH:mm:ss" });
                // createdby and lastupdatedby are typed 4, the same type as dataapiid.
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "createdby", DataType = 4, SortIndex = 10 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "lastupdateddate", DataType = 7, SortIndex = 11, Isvisible = true, ColumnFormat = "dd/MM/yyyy HH:mm:ss" });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "lastupdatedby", DataType = 4, SortIndex = 12 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "statusid", DataType = 3, SortIndex = 13 });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "description", DataType = 1, SortIndex = 14 });

                return ReportColumns;
            }
        }

        public List<TemplateView> Templates
        {
            get
            {
                List<TemplateView> templates = new List<TemplateView>();

                // The header has a single col-sm-4 cell, matching the single col-sm-4 title cell
                // in each item.
                string HeaderText = "<div id='layout_list_header' class='row biz-list-header d-flex justify-content-between align-item-center'><div class='col-sm-4'>Api Name</div></div>";

                // The hidden inputs carry dataapiid and versionguid. Both are declared as report
                // columns, and neither sets Isvisible.
                string TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{dataapiid}}'><input type='hidden' id='hf_list_Id' value='{{dataapiid}}'> <input type='hidden' id='hf_VersionGuid' value='{{versionguid}}'><a href='javascript:;' onclick={{onclick}}><div class='row'><div class='col-sm-4 list-item-main-title'>{{apiname}}</div></div></a></li>";

                // No Js is set, so no per-item script is declared for this template, unlike the
                // DataApiLog report.
                TemplateView DataApis = new TemplateView() { TemplateName = "Data Apis", HeaderText = HeaderText, TemplateText = TemplateText };
                templates.Add(DataApis);

                return templates;
            }
        }

        /// <summary>
        /// An empty group name rather than null.
        /// </summary>
        public string ReportGroupName => "";
    }
}
