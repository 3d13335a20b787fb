/*
 * Describes a list-type report of integration providers for a host that reads report metadata
 * through IReportProvider: fixed identity values, five data columns, a click script and one card
 * template. The templates refer to columns by name in double-brace placeholders, so the hidden
 * columns id and statusid still matter because the card markup uses them. Each collection property
 * builds a new list on every read.
 */
using System.Collections.Generic;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Integrations.Resources;
using Ellano.Platform.Keys;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;
using DataColumnType = Ellano.Platform.Analytics.Enums.DataType;

namespace Ellano.Platform.Providers.Reports
{
    using Reports = Ellano.Platform.Integrations.Resources.Reports;
    public class AppStoreProvidersReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// Type name and assembly name in assembly-qualified form, matching this class's namespace
        /// and name, so renaming the class, namespace or assembly means changing this string too.
        /// </summary>
        public string Assembly { get { return "Ellano.Platform.Providers.Reports.AppStoreProvidersReportProvider,Ellano.Platform.Providers"; } }
        public string ReportName { get { return "Integrators"; } }
        public UniqueKey UniqueKey { get { return Reports.AppStoreProvidersReport; } }
        public ReportType ReportType { get { return ReportType.ReportList; } }
        public string StaticFilter { get { return null; } }
        /// <summary>
        /// Search is limited to the single name column.
        /// </summary>
        public string SearchColumns { get { return "name"; } }
        public UniqueKey DataListUniqueKey { get { return DataLists.Providers; } }
        public string DateColumn { get { return ""; } }
        /// <summary>
        /// Loads the app store script on demand and calls init inside the load callback, so init
        /// runs only after the file is available.
        /// </summary>
        public string OnClick { get { return "Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFile(\"platform/appstore/components/appstore.js\", function() {Ellano.Platform.AppStore.Components.AppStore.Instance().init({{providerid}},{{providername}},{{installedstatusid}})});"; } }

        public List<ReportColumn> ReportColumns
        {
            get
            {

                // SortIndex runs 0 to 4 in the order the columns are added. The id and statusid
                // columns are hidden, but the card template builds its element class and its click
                // call from them.
                List<ReportColumn> _rc = new List<ReportColumn>();

                _rc.Add(new ReportColumn { ReportColumnName = "name", DataType = (int)(DataColumnType.String), SortIndex = 0 });

                _rc.Add(new ReportColumn { ReportColumnName = "id", DataType = (int)(DataColumnType.Integer), SortIndex = 1, Isvisible = false });

                _rc.Add(new ReportColumn { ReportColumnName = "statusname", DataType = (int)(DataColumnType.String), SortIndex = 2 });
                _rc.Add(new ReportColumn { ReportColumnName = "statuscolor", DataType = (int)(DataColumnType.String), SortIndex = 3 });

                _rc.Add(new ReportColumn { ReportColumnName = "statusid", DataType = (int)(DataColumnType.Integer), SortIndex = 4, Isvisible = false });

                return _rc;
            }
        }

        public List<TemplateView> Templates
        {
            get
            {
                List<TemplateView> templates = new List<TemplateView>();

                // EnableSubTemplatesMode is set only on this template, not on the list or card
                // views of the other provider.
                TemplateView card_template_view = new TemplateView
                {
                    TemplateName = "Integrators",
                    HeaderText = "Integration Providers",
                    EnableSubTemplatesMode = true,

                    PageSize = 4,
                    TemplateText = "<div class='col-sm-3 list-group-item list-group-item-{{id}} p-1 border-0' align='text-center' style='background-clip: content-box; filter: drop-shadow(0 0 0.90rem rgba(222,204,204, 0.8));'><div style='text-align: center !important; justify-content: center; align-items: center;'><span class='ml-20' style='color:green'><br><b></b></span><div class='box-part center' id='AppDesign'><input type='hidden' id='hf_providerId' value=''/><input type='hidden' id='hf_statusId' value=''/><a href='javascript: Ellano.Platform.Helpers.FileCacheHelper.Instance().loadJsFile(\"platform/appstore/components/appstore.providers.js\", function() {Ellano.Platform.AppStore.Components.Providers.Instance().init({{id}},\"{{name}}\",{{statusid}})});'><br><div class='danlazy font-50 ' width='' height=''><i class='fa fa-cogs style='border-radius: 50%;padding:30px;'></i></div></a><div class='caption center'><span><b>{{name}}</b><br><small> <label class='mb-40' style='color:{{statuscolor}}'>{{statusname}}</label></small></span></div></div></div><div class='block m-t'></div></div>"
                };

                templates.Add(card_template_view);

                return templates;
            }
        }

        public string ReportGroupName
        {
            get
            {
                // No report group; the other provider returns a named group here.
                return "";
            }
        }
    }
}
