/*
 * Describes the Portability Imports report as a table over the DataLists.Imports data list,
 * grouped under Portability. ReportColumns maps fourteen result columns to a data type and a
 * SortIndex from 0 to 13, and marks which of them are visible. Templates supplies one HTML
 * list-item template whose {{name}} placeholders are filled per row. It also supplies a script
 * that runs over the rendered items and rewrites their creation dates in local time. The report
 * has no static filter, search columns, date column text or click action of its own. Its
 * interactions come from the links built into the template.
 */
namespace Ellano.Platform.Integrations.Providers.ReportProviders
{
    using System;
    using System.Collections.Generic;
    using Ellano.Platform.Analytics.Enums;
    using Ellano.Platform.Analytics.Providers;
    using Ellano.Platform.Analytics.Requests;
    using Ellano.Platform.Keys;
    using Ellano.Platform.Portability.Resources;
    using ReportType = Ellano.Platform.Analytics.Enums.ReportType;

    /// <summary>
    /// The Reports and DataLists keys used below resolve through
    /// Ellano.Platform.Portability.Resources, because that is the only resources namespace this
    /// file imports.
    /// </summary>
    public class ImportReportProvider : BaseReportProvider, IReportProvider
    {
        #region Implementation of IProvider

        /// <summary>
        /// Base Provider
        /// </summary>
        public string Assembly => "Ellano.Platform.Integrations.Providers.ReportProviders.ImportReportProvider,Ellano.Platform.Integrations";

        #endregion

        #region Implementation of IReportProvider

        /// <summary>
        /// Unique identifier of the report
        /// </summary>
        /// <value>The name of the report.</value>
        public string ReportName => "Portability Imports";

        /// <summary>
        /// Unique identifier of the report
        /// </summary>
        /// <value>The name of the report.</value>
        public UniqueKey UniqueKey => Reports.Imports;

        /// <summary>
        /// Report Type
        /// </summary>
        public ReportType ReportType => ReportType.Table;

        /// <summary>
        /// Static Filter
        /// </summary>
        public string StaticFilter => null;

        /// <summary>
        /// Search Columns
        /// </summary>
        public string SearchColumns => null;

        /// <summary>
        /// Data List UniqueKey
        /// </summary>
        public UniqueKey DataListUniqueKey => DataLists.Imports;

        /// <summary>
        /// Date Column
        /// </summary>
        public string DateColumn => "";

        /// <summary>
        /// On Click
        /// </summary>
        public string OnClick => "";

        /// <summary>
        /// Column Mappings
        /// </summary>
        public List<ReportColumn> ReportColumns
        {
            // SortIndex follows list position from 0 through 13, and the comment below asks that
            // new entries keep that order. A column without Isvisible set is still part of the
            // mapping and can feed a template placeholder; importid is used this way.
            get
            {
                // Add new column mappings in the same order as columns in the report
                var columnMappings = new List<ReportColumn>();
                columnMappings.Add(new ReportColumn { ReportColumnName = "importid", DataType = (int)DataType.String, SortIndex = 0 });
                columnMappings.Add(new ReportColumn { ReportColumnName = "importedcount", DataType = (int)DataType.Int32, SortIndex = 1, Isvisible = true });
                columnMappings.Add(new ReportColumn { ReportColumnName = "errorcount", DataType = (int)DataType.Int32, SortIndex = 2, Isvisible = true });
                columnMappings.Add(new ReportColumn { ReportColumnName = "importstatus", DataType = (int)DataType.Int32, SortIndex = 3, Isvisible = true });
                columnMappings.Add(new ReportColumn { ReportColumnName = "portabilityproviderid", DataType = (int)DataType.Int32, SortIndex = 4 });
                columnMappings.Add(new ReportColumn { ReportColumnName = "actualpath", DataType = (int)DataType.Int32, SortIndex = 5 });
                columnMappings.Add(new ReportColumn { ReportColumnName = "branchid", DataType = (int)DataType.Int32, SortIndex = 6 });
                columnMappings.Add(new ReportColumn { ReportColumnName = "createddate", DataType = (int)DataType.DateTime, SortIndex = 7, Isvisible = true });
                columnMappings.Add(new ReportColumn { ReportColumnName = "createdby", DataType = (int)DataType.Int32, SortIndex = 8 });
                columnMappings.Add(new ReportColumn { ReportColumnName = "versionguid", DataType = (int)DataType.Int32, SortIndex = 9 });
                columnMappings.Add(new ReportColumn { ReportColumnName = "createdbyname", DataType = (int)DataType.Int32, SortIndex = 10, Isvisible = true });
                columnMappings.Add(new ReportColumn { ReportColumnName = "importstatusid", DataType = (int)DataType.Int32, SortIndex = 11, Isvisible = true });
                // lastupdateddate is the only column here with a ColumnFormat. The format is
                // day/month/year followed by 24-hour time with seconds.
                columnMappings.Add(new ReportColumn { ReportColumnName = "lastupdateddate", DataType = (int)DataType.DateTime, SortIndex = 12, ColumnFormat = "dd/MM/yyyy HH:mm:ss" });
                columnMappings.Add(new ReportColumn { ReportColumnName = "importfilepath", DataType = (int)DataType.String, SortIndex = 13 });
                return columnMappings;
            }
        }

        /// <summary>
        /// Templates
        /// </summary>
        public List<TemplateView> Templates
        {
            get
            {
                var templates = new List<TemplateView>();
                // The template binds createdbyname, createddate, importstatus, importedcount,
                // errorcount and importid. The div_createddate paragraph is left empty so that the
                // Js can fill it. The error badge opens the ApiLogItems report with a filter whose
                // Key is RefId and whose Value is this row's importid. The download icon passes
                // importid to downloadExcelData.
                TemplateView templateView = new TemplateView()
                {
                    TemplateName = "Portability Imports",
                    HeaderText = "",
                    TemplateText = "<li class='list-group-item data-list-item px-2 py-1 listlogitems' id='list-group-item-{{importid}}'> <input type='hidden' id='hf_list_Id' value='{{importid}}'><input type='hidden' class='hf_CreatedDate' value='{{createddate}}'><input type='hidden' id='hf_VersionGuid' value=''><ul class='d-flex flex-column'><li class='d-flex flex-row text-dark font-weight-600'><p class='font-14'>{{createdbyname}}</p><p id='div_createddate' class='ml-3 font-weight-500 font-14 text-light-60 dateformat' value='{{createddate}}'></p><p class='ml-auto font-14 badge badge-{{importstatuscolor}}'>{{importstatus}}</p></li><li class='d-flex justify-content-between text-light font-weight-600'><p class='badge badge-success font-12 my-auto'> Total : {{importedcount}}</p><p class='badge badge-danger font-12 my-auto' onclick=\"Ellano.Platform.Analytics.Components.ReportViewer.Instance().report_ViewAllByUniqueId('Ellano_Platform_DataLists_DataLists_Report_ApiLogItemsReport', '', [{Key: 'RefId', Value: '{{importid}}', ExpOp: 1}], null);\">Error : {{errorcount}}</p> <span class='text-dark'><a href='javascript:;' onclick='Ellano.Platform.Portability.Components.ImportAndExport.Instance().downloadExcelData({{importid}});'><i class='mt-3 mr-2 font-18 fa fa-download'></i></a></span></li></ul></li>",
                    Js = "$('.listlogitems').each(function(){ $(this).find('#div_createddate').text(Ellano.Platform.Helpers.DateTimeHelper.Instance().formatLocalDateTime($(this).find('.hf_CreatedDate').val()));});",
                };
                // The Js on this view visits every element with the listlogitems class. For each
                // one it reads that item's hidden hf_CreatedDate value, passes it to
                // formatLocalDateTime, and writes the result into the item's div_createddate
                // paragraph.
                templates.Add(templateView);
                return templates;
            }
        }

        /// <summary>
        /// Report Group name
        /// </summary>
        public string ReportGroupName => "Portability";

        #endregion
    }
}
