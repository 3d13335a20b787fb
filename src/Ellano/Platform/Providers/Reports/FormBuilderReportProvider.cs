/*
 * Defines the Forms datalist report. It has four columns, a default list template and a card
 * template, and a click script that calls NavigationHelper's loadDetail with the row's form id.
 * Each property builds new lists on every read. The templates and the click script refer to values
 * through {{name}} placeholders such as {{formid}} and {{formname}}.
 */
using Ellano.Platform.Analytics;
using System.Collections.Generic;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Forms;
using Ellano.Platform.Keys;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;

namespace Ellano.Platform.Providers.Reports
{
    using Resources = Ellano.Platform.Forms.Resources;
    public class FormBuilderReportProvider : BaseReportProvider, IReportProvider
    {
        public string Assembly => "Ellano.Platform.Providers.Reports.FormBuilderReportProvider,Ellano.Platform.Providers";

        public string ReportName => "Forms";

        public UniqueKey UniqueKey => Resources.Reports.FormBuilder;

        public ReportType ReportType => ReportType.Datalist;

        public string StaticFilter => null;

        public string SearchColumns => null;

        public UniqueKey DataListUniqueKey => Resources.DataLists.FormsDatalist;

        public string DateColumn => "";

        /// <summary>
        /// Passes loadDetail the {{formid}} and {{appinstalledappid}} placeholders, with null as
        /// its third argument.
        /// </summary>
        public string OnClick => "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{formid}},{{appinstalledappid}},null);";
        #region Private Properties

        /// <summary>
        /// Gets the Report Columns.
        /// </summary>
        public List<ReportColumn> ReportColumns
        {
            get
            {
                // All four columns share SortIndex 0, so SortIndex gives them no order; only the
                // order in which they are added here differs.
                List<ReportColumn> columns = new List<ReportColumn>();

                // formid and forminstalledappid share DataType 4 and are hidden. formname and
                // formuniqueid are the visible columns, with DataType 1.
                columns.Add(new ReportColumn()
                {
                    ReportColumnName = "formid",
                    DataType = 4,
                    SortIndex = 0,
                    Isvisible = false
                });

                columns.Add(new ReportColumn()
                {
                    ReportColumnName = "formname",
                    DataType = 1,
                    SortIndex = 0,
                    Isvisible = true
                });

                columns.Add(new ReportColumn()
                {
                    ReportColumnName = "formuniqueid",
                    DataType = 1,
                    SortIndex = 0,
                    Isvisible = true
                });

                columns.Add(new ReportColumn()
                {
                    ReportColumnName = "forminstalledappid",
                    DataType = 4,
                    SortIndex = 0,
                    Isvisible = false
                });

                return columns;
            }
        }

        /// <summary>
        /// Gets the Templates.
        /// </summary>
        public List<TemplateView> Templates
        {
            get
            {
                List<TemplateView> templates = new List<TemplateView>();

                // List view, marked IsDefault: the header and each row are split into two col-sm-6
                // halves, with the form name on the left and the unique id on the right. formid
                // fills both hidden inputs, hf_widgetitem_Id and hf_list_Id.
                templates.Add(new TemplateView()
                {
                    TemplateName = "Form Builder",
                    DisplayName = "Form Builder",
                    HeaderText = "<div id='layout_list_header'  class='row biz-widget-list-header'><div class='col-sm-6'>Form Name</div><div class='col-sm-6'>UniqueId</div></div>",
                    TemplateText = "<li class='list-group-item data-list-item' id='list-group-item'><input type='hidden' id='hf_widgetitem_Id' value='{{formid}}'><div class='widgetitem_config pull-right'></div><input type='hidden' id='hf_list_Id' value={{formid}}><input type='hidden' id='hf_VersionGuid' value={{versionguid}}><a href='javascript:;' onclick='{{onclick}}'><div class='row d-flex align-items-center'><div class='col-sm-6 list-item-main-title'>{{formname}}</div><div class='col-sm-6'>{{formuniqueid}}</div></div></a></li>",
                    IsDefault = true,
                });

                // Card view with EnableCardMode and no HeaderText. It shows formname above
                // formuniqueid and keeps hf_widgetitem_Id but not hf_list_Id. col-xxl-3 fits four
                // cards per row at the widest Bootstrap breakpoint (12 / 3 = 4), and col-lg-4 fits
                // three.
                templates.Add(new TemplateView()
                {
                    TemplateName = "Form Builder Card View",
                    DisplayName = "Form Builder Card View",
                    EnableCardMode = true,

                    TemplateText = "<li class='col-sm-12 col-lg-4 col-xxl-3 col-md-4 p-1' id='list-group-item-{{formid}}'> <input type='hidden' id='hf_widgetitem_Id' value='{{formid}}'> <input type='hidden' id='hf_VersionGuid' value={{versionguid}}><a href='javascript:;' onclick='{{onclick}}'> <div class='d-flex flex-column text-dark card w-100 p-2 mb-0 font-weight-400' style='border-color:#EBEBEB'><div class='d-flex justify-content-between pb-1'><div class='list-item-main-title'>{{formname}}</div><div><div class='widgetitem_config pull-right'></div></div></div><div>{{formuniqueid}}</div></div></a> </li>",
                });

                return templates;
            }
        }


        public string ReportGroupName
        {
            get
            {
                return "";
            }
        }


        #endregion
    }
}
