/*
 * Defines a dynamic report over the DataList data list, placed under the DataLists app by
 * overriding AppUniqueKey. It declares seven columns and two templates: a list view marked as
 * default and a card view. Both templates open an item's detail by inlining a loadDetail call with
 * {{datalistid}} and {{appinstalledappid}}, and OnClick stays empty. ReportColumns and Templates
 * build new lists on every read.
 */
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.DataSources.Resources;
using Ellano.Platform.Keys;
using System;

namespace Ellano.Platform.DataSources.Providers.ReportProviders
{
    using System.Collections.Generic;
    using Ellano.Platform.Analytics.Providers;
    using Ellano.Platform.Analytics.Requests;
    using ReportType = Ellano.Platform.Analytics.Enums.ReportType;


    /// <summary>
    /// DataListReportProvider class
    /// </summary>
    public class DataListReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// Assembly
        /// </summary>
        public string Assembly => "Ellano.Platform.DataSources.Providers.ReportProviders.DataListReportProvider,Ellano.Platform.DataSources";

        /// <summary>
        /// ReportName
        /// </summary>
        public string ReportName => "DataList";

        /// <summary>
        /// UniqueKey
        /// </summary>
        public UniqueKey UniqueKey => Platform.DataSources.Resources.Reports.DataListReport;

        /// <summary>
        /// AppUniqueKey
        /// </summary>
        public override UniqueKey AppUniqueKey => DataSources.Resources.Apps.DataLists;

        /// <summary>
        /// ReportType
        /// </summary>
        public ReportType ReportType => ReportType.Dynamic;

        /// <summary>
        /// StaticFilter
        /// </summary>
        public string StaticFilter => null;

        /// <summary>
        /// SearchColumns
        /// </summary>
        public string SearchColumns => null;

        /// <summary>
        /// DataListUniqueKey
        /// </summary>
        public UniqueKey DataListUniqueKey => DataSources.Resources.DataLists.DataList;

        /// <summary>
        /// DateColumn
        /// </summary>
        public string DateColumn => "";

        /// <summary>
        /// OnClick
        /// </summary>
        public string OnClick => @"";

        /// <summary>
		/// ReportColumns
        /// </summary>
        public List<ReportColumn> ReportColumns
        {
            get
            {
                // A new list is built on every read.
                List<ReportColumn> ReportColumns = new List<ReportColumn>();

                // Every column in this list uses SortIndex 0.
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "datalistid", DataType = 4, SortIndex = 0, Isvisible = false});
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "datalistname", DataType = 1, SortIndex = 0, Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "querytypeid", DataType = 4, SortIndex = 0, Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "createdby", DataType = 1, SortIndex = 0, Isvisible = true});
                // contactname is exposed under the alias createdbyname, which both templates read
                // as {{createdbyname}}. Renaming the alias empties the "By" part of each item.
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "contactname", AliasName = "createdbyname", DataType = 1, SortIndex = 0, Isvisible = true });
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "statusid", AliasName = "statusid", DataType = 4, SortIndex = 0, Isvisible = true });
                // Isvisible is false, yet both templates still print {{createddate}}. SortType is
                // the literal "Desc". The format keeps the date only, for example 05/03/2024.
                ReportColumns.Add(new ReportColumn() { ReportColumnName = "createddate", AliasName = "createddate", DataType = 7, SortIndex = 0, Isvisible = false, ColumnFormat = "dd/MM/yyyy",SortType="Desc"});

                return ReportColumns;
            }
        }

        public List<TemplateView> Templates
        {
            get
            {
                List<TemplateView> Templates = new List<TemplateView>();

                // Header widths 6+2+4 = 12 match the item template's cells.
                string _HeaderText = "<div id='layout_list_header' class='row biz-list-header'><div class='col-sm-6'>DataList Name</div><div class='col-sm-2 text-center'>Query Type</div><div class='col-sm-4'>Created date - By </div> </div>";

                // Clicking the anchor passes datalistid and appinstalledappid to loadDetail,
                // followed by two nulls.
                string _TemplateText = "<li class='list-group-item data-list-item' id='list-group-item'><input type='hidden' id='hf_list_Id' value='{{datalistid}}'><input type='hidden' id='hf_VersionGuid' value='{{versionguid}}'><a href='javascript:;' onclick='Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{datalistid}},{{appinstalledappid}},null,null);'><div class='row d-flex align-items-center'><div class='col-sm-6 list-item-main-title'>{{datalistname}}</div><div class='col-sm-2 text-center'>{{querytypeid}}</div><div class='col-sm-4'>{{createddate}} - {{createdbyname}}</div></div></a></li>";

                // IsDefault marks this list template as the default of the two. DisplayName holds
                // its label.
                TemplateView UACListTemplate = new TemplateView() { TemplateName = "Datalist List View", HeaderText = _HeaderText, TemplateText = _TemplateText, DisplayName= "List View" , IsDefault=true};
                Templates.Add(UACListTemplate);

                // The card view sets EnableCardMode and has no header. Its widths col-sm-12,
                // col-md-6, col-lg-4 and col-xxl-3 give 12/12 = 1, 12/6 = 2, 12/4 = 3 and 12/3 = 4
                // cards per row as the screen widens.
                TemplateView UACCardTemplate = new TemplateView()
                {
                    EnableCardMode = true,
                    TemplateName = "Datalist Card View",
                    TemplateText = "<li class='p-1 col-sm-12 col-md-6 col-lg-4 col-xxl-3'><a href='javascript:;' onclick='Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{datalistid}},{{appinstalledappid}},null,null);'><div class='card p-2 m-0 font-14 text-dark font-weight-400 h-100' style='border: solid 1px #ebebeb'><ul class='d-flex list-inline justify-content-between'><li>{{datalistname}}</li><li>{{querytypeid}}</li></ul><div>{{createddate}} - {{createdbyname}}</div></div></a></li>",
                    DisplayName= "Card View"
                };

                // The list view is added first and the card view second.
                Templates.Add(UACCardTemplate);

                return Templates;
            }
        }

        /// <summary>
        /// An empty group name rather than null, as in DataApiReportProvider.
        /// </summary>
        public string ReportGroupName => "";
    }
}
