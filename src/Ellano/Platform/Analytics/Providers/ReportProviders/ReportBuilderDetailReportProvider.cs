/*
 * Declares the Report Detail report over the ReportList data list, with nine columns that are
 * mostly report settings such as parameters, search columns, static filter and top records. It has
 * one template. As in the other providers, every member is a getter, and the column and template
 * lists are rebuilt on each read, so edits to a returned list do not persist.
 */
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Requests;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Analytics.Providers.ReportProviders
{
    public class ReportBuilderDetailReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// Assembly-qualified name of this class in the form type, comma, assembly; it must follow
        /// any rename or move of the class.
        /// </summary>
        public string Assembly => "Ellano.Platform.Analytics.Providers.ReportProviders.ReportBuilderDetailReportProvider,Ellano.Platform.Analytics";

        public string ReportName => "Report Detail";

        /// <summary>
        /// DataListUniqueKey is ReportList, the same data list that ReportBuilderReportProvider
        /// uses, but this provider reads it under its own report key and column set.
        /// </summary>
        public UniqueKey UniqueKey => Resources.Reports.ReportDetail;

        public ReportType ReportType => ReportType.Report;

        public string StaticFilter => null;

        public string SearchColumns => null;

        public UniqueKey DataListUniqueKey => Resources.DataLists.ReportList;

        public string DateColumn => "";

        public string OnClick => "";

        /// <summary>
        /// SortIndex runs from 0 to 7 in list order, and the hidden reportid is also at 7. onclick
        /// is declared here as an ordinary string column, while the OnClick property stays empty.
        /// </summary>
        public System.Collections.Generic.List<ReportColumn> ReportColumns => new()
        {
            new ReportColumn { ReportColumnName = "onclick", DataType = Core.Enums.RecordDataType.String,SortIndex = 0, Isvisible = true},
            new ReportColumn { ReportColumnName = "parameters", DataType = Core.Enums.RecordDataType.String,SortIndex = 1, Isvisible = true },
            new ReportColumn { ReportColumnName = "apptitle", DataType = Core.Enums.RecordDataType.String,SortIndex = 2, Isvisible = true },
            new ReportColumn { ReportColumnName = "searchcolumns", DataType = Core.Enums.RecordDataType.String,SortIndex = 3, Isvisible = true },
            new ReportColumn { ReportColumnName = "isnotification", DataType = Core.Enums.RecordDataType.Bool,SortIndex = 4, Isvisible = true },
            new ReportColumn { ReportColumnName = "isinternalreport", DataType = Core.Enums.RecordDataType.Bool,SortIndex = 5, Isvisible = true },
            new ReportColumn { ReportColumnName = "staticfilter", DataType = Core.Enums.RecordDataType.String,SortIndex = 6, Isvisible = true },
            new ReportColumn { ReportColumnName = "toprecords", DataType = Core.Enums.RecordDataType.Integer,SortIndex = 7, Isvisible = true },
            new ReportColumn { ReportColumnName = "reportid", DataType = Core.Enums.RecordDataType.Guid, SortIndex = 7, Isvisible = false },

        };

        public System.Collections.Generic.List<TemplateView> Templates => new()
        {
            new TemplateView{
                // The header shows {{reportname}} in an h5. Each row is an li whose element id and
                // hidden hf_list_Id input carry {{installedappid}}. The markup is joined from
                // string pieces, and the \t before each attribute acts as the whitespace that
                // separates HTML attributes. col-sm-3 and col-sm-9 split the 12-unit row into a
                // quarter for icon and title and three quarters for description.
                TemplateName="App Builder",
                HeaderText=
                    "<div class='app_defaultwidget'><h5 class='biz-header-main-text' id='Column1'>{{reportname}}</h5></div>",
                TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{installedappid}}'><input type='hidden'"+
                                "\tid='hf_list_Id'"+
                                "\tvalue='{{installedappid}}' />"+
                                "<input type='hidden'"+
                                "\tid='hf_VersionGuid'"+
                                "\tvalue={{versionguid}} />"+
                                "<a href='javascript:;'"+
                                " onclick={{onclick}}"+
                                " class='text-light-60'>"+
                                "<div"+
                                " class='row'>"+
                                "<div"+
                                " class='col-sm-3'>"+
                                "<span"+
                                " class='mr-15'>"+
                                "<i"+
                                " class='{{iconname}}'>"+
                                "</i>"+
                                "</span>"+
                                "<strong>"+
                                "{{apptitle}}"+
                                "</strong>"+
                                "</div>"+
                                "<div"+
                                " class='col-sm-9'>"+
                                "<span>"+
                                "{{description}}"+
                                "</span>"+
                                "</div>"+
                                "</div>"+
                                "</a>"+
                                "</li>"
            }
        };

        /// <summary>
        /// Empty group name, as in the other providers in this folder.
        /// </summary>
        public string ReportGroupName => "";
    }
}
