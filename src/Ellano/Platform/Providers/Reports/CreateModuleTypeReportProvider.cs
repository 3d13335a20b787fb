/*
 * Supplies the settings a data-list report needs to show module types: fixed identifiers, column
 * definitions and one HTML row template. ReportColumns and Templates build new lists on each read,
 * so a caller's changes to one result never reach the next. Template placeholders such as
 * {{moduletypeid}} name row values, so column names and placeholder names have to be kept in step
 * when either is edited.
 */
using System.Collections.Generic;
using Ellano.Platform.Analytics;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.DevOrgs;
using Ellano.Platform.Keys;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;

namespace Ellano.Platform.Providers.Reports
{
    using Resources = Ellano.Platform.DevOrgs.Resources;
    /// <summary>
    /// Describes the module type listing, which has a single list template that opens the type's
    /// detail view on click.
    /// </summary>
    public class CreateModuleTypeReportProvider : BaseReportProvider, IReportProvider
    {
        public string Assembly => "Ellano.Platform.Providers.Reports.CreateModuleTypeReportProvider,Ellano.Platform.Providers";

        public string ReportName => "ModuleTypes";

        public UniqueKey UniqueKey => Resources.Reports.ModuleTypes;

        public ReportType ReportType => ReportType.Datalist;

        public string StaticFilter => null;

        public UniqueKey DataListUniqueKey => Resources.DataLists.ModuleTypes;

        public string SearchColumns => null;

        public string DateColumn => "";

        /// <summary>
        /// Of the two placeholders here, only {{moduletypeid}} has a column in ReportColumns;
        /// {{appinstalledappid}} has none.
        /// </summary>
        public string OnClick => "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{moduletypeid}},{{appinstalledappid}},null);";
        
        public List<ReportColumn> ReportColumns
        {
            get
            {
                List<ReportColumn> reportColumns = new List<ReportColumn>();

                // SortIndex runs 0 to 3 in the order the columns are added, starting with this
                // hidden id.
                reportColumns.Add(new ReportColumn()
                {
                    ReportColumnName = "moduletypeid",
                    DataType = 4,
                    SortIndex = 0,
                    Isvisible = false
                });
                // The name is mixed case here while the template uses {{moduletypename}}, so any
                // match between them depends on how placeholder names are compared.
                reportColumns.Add(new ReportColumn()
                {
                    ReportColumnName = "ModuleTypename",
                    DataType = 1,
                    SortIndex = 1,
                });
               
                // The row template has no {{description}} placeholder, so this column is declared
                // but not written into the rendered row.
                reportColumns.Add(new ReportColumn()
                {
                    ReportColumnName = "description",
                    DataType = 1,
                    SortIndex = 2,

                });
                // Hidden, but the template writes it into the hf_VersionGuid field.
                reportColumns.Add(new ReportColumn()
                {
                    ReportColumnName = "versionguid",
                    DataType = 1,
                    SortIndex = 3,
                    Isvisible = false
                });
                return reportColumns;
            }
        }

        public List<TemplateView> Templates
        {
            get
            {
                // The row template puts {{onclick}} without quotes in the anchor's onclick
                // attribute, which differs from the forms listings.
                List<TemplateView> templates = new List<TemplateView> ();

                // This template reads {{moduletypeid}}, the id declared among the columns above.
                TemplateView listTemplate = new TemplateView()
                {
                    TemplateName = "Module Types List View",
                    HeaderText = "<div id='layout_list_header' class='biz-list-header'><div class='row'><div class='col-sm-12'>Module Type</div></div>",
                    TemplateText = "<li class='list-group-item data-list-item' id='list-group-item-{{moduletypeid}}'><input type='hidden' id='hf_list_Id' value='{{moduletypeid}}' /><input type='hidden' id='hf_VersionGuid' value='{{versionguid}}' /><a href='javascript:;' onclick={{onclick}}><div class='row'><div class='col-sm-12 list-item-main-title'>{{moduletypename}}</div></a></li>",
                    IsDefault = true,                    
                };               
                // As the only template, this is also the only one marked IsDefault.
                templates.Add(listTemplate);
                return templates;
            }
        }

        public string ReportGroupName
        {
            get
            {
                // Matches the group name of the module listing, so the two reports share one
                // group.
                return "DevOrgs";
            }
        }
    }
}
