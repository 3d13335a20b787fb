/*
 * Defines the FormValidations datalist report. It has four columns and a single list template
 * showing each validation's name, execution type and description. There is no card view, and the
 * click script is empty. Each property builds new lists on every read.
 */
using Ellano.Platform.Analytics;
using System.Collections.Generic;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using System;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Forms;
using Ellano.Platform.Keys;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;

namespace Ellano.Platform.Providers.Reports
{
    using Resources = Ellano.Platform.Forms.Resources;
    public class FormValidationReportProvider : BaseReportProvider, IReportProvider
    {
        public string Assembly => "Ellano.Platform.Providers.Reports.FormValidationReportProvider,Ellano.Platform.Providers";

        public string ReportName => "FormValidations Report";

        public UniqueKey UniqueKey => Resources.Reports.FormValidation;

        public ReportType ReportType => ReportType.Datalist;

        public string StaticFilter => null;

        public string SearchColumns =>null;

        public UniqueKey DataListUniqueKey => Resources.DataLists.FormValidation;

        public string DateColumn => "";

        public string OnClick => "";

        #region Private Properties

        /// <summary>
        /// Gets the Report Columns.
        /// </summary>
        public List<ReportColumn> ReportColumns
        {
            get
            {
                // Every column has SortIndex 0, so only the order in which they are added here
                // tells them apart.
                List<ReportColumn> columns = new List<ReportColumn>();

                // formid and formvalidationid are hidden, with DataType 4. formvalidationid keys
                // each row's element id, as in list-group-item-{{formvalidationid}}, and its
                // hidden hf_widgetitem_Id input.
                columns.Add(new ReportColumn()
                {
                    ReportColumnName = "formid",
                    DataType = 4,
                    SortIndex = 0,
                    Isvisible = false
                });

                columns.Add(new ReportColumn()
                {
                    ReportColumnName = "formvalidationid",
                    DataType=4,
                    SortIndex= 0,
                    Isvisible= false
                });

                // formvalidationname and executiontypename are the visible text columns, shown in
                // the template's first two cells.
                columns.Add(new ReportColumn()
                {
                    ReportColumnName = "formvalidationname",
                    DataType=1,
                    SortIndex=0
                });

                columns.Add(new ReportColumn()
                {
                    ReportColumnName = "executiontypename",
                    DataType=1,
                    SortIndex=0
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

                // d-none d-md-block hides the header below Bootstrap's md breakpoint and shows it
                // from md up, while rows stay visible at every width. The row's anchor carries no
                // onclick, in line with the empty OnClick.
                templates.Add(new TemplateView()
                {
                    TemplateName= "FormValidation",
                    HeaderText= "<div id='layout_list_header' class='font-14 d-none d-md-block'><strong><div class='row'><div class='col-sm-4'>Form Validation</div><div class='col-sm-4'>Execution Type</div><div class='col-sm-3'>Description</div></div></strong></div>",
                    TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{formvalidationid}}'><input type='hidden' id='hf_widgetitem_Id' value='{{formvalidationid}}'/><div class='widgetitem_config pull-right'></div><a><div class='row font-12'><div class='col-sm-4'><span>{{formvalidationname}}</span></div><div class='col-sm-4'><span>{{executiontypename}}</span></div><div class='col-sm-4'><span>{{description}}</span></div></div></a></li>",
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
