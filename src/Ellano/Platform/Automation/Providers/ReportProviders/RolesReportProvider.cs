using System.Collections.Generic;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Keys;
using Ellano.Platform.Membership.Resources;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;

namespace Ellano.Platform.Automation.Providers.ReportProviders
{
    public class RolesReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// Assembly (used for invoking the provider)
        /// Eg: {namespace}.{classname},{dllname}
        /// </summary>
        public string Assembly
        {
            get
            {
                return "Ellano.Platform.Automation.Providers.ReportProviders.RolesReportProvider,Ellano.Platform.Automation";
            }
        }

        /// <summary>
        /// Name of the report to be shown
        /// </summary>
        public string ReportName
        {
            get
            {
                return "Roles";
            }
        }

        /// <summary>
        /// Unique key to be used to identify the report
        /// </summary>
        public UniqueKey UniqueKey
        {
            get
            {
                return Reports.Role;
            }
        }

        /// <summary>
        /// Type of the report
        /// </summary>
        public ReportType ReportType
        {
            get
            {
                return ReportType.JSON;
            }
        }

        /// <summary>
        /// Static filter query
        /// Eg: CreatedBy = 1
        /// </summary>
        public string StaticFilter
        {
            get
            {
                // Null sets no fixed filter, so every role in the data list can appear.
                return null;
            }
        }

        /// <summary>
        /// Columns to be used of Search
        /// Syntax:
        /// [{"id":"Column-1","text":"Column-1","filters":[{"columnName": "ColumnName","filterType":"string"}]},{"id":"Column-2","text":"Column-2","filters":[{"columnName":"ColumnName","filterType":"date"},{"columnName":"ColumnName","filterType":"double"}]}]
        /// </summary>
        public string SearchColumns
        {
            get
            {
                // This is a bare column name, not the JSON syntax shown above. It must name a
                // column in ReportColumns, here rolename.
                return "rolename";
            }
        }

        /// <summary>
        /// The datalist used to get the records for the provider.If provided connection string is taken from Datalist 
        /// Else connection string of the provider's assembly will be taken
        /// </summary>
        public UniqueKey DataListUniqueKey
        {
            get
            {
                // The records come from this data list. Its connection string is used instead of
                // the one for this assembly.
                return DataLists.Role;
            }
        }

        /// <summary>
        /// The column name in the DataSet whihc gets the date
        /// </summary>
        public string DateColumn
        {
            get
            {
                // Empty means no column is treated as the report's date column.
                return "";
            }
        }

        /// <summary>
        /// On click event of the JSON report will go here
        /// </summary>
        public string OnClick
        {
            get
            {
                // Empty means this report defines no click action of its own.
                return "";
            }
        }

        /// <summary>
        /// List of Report columns used in the report
        /// </summary>
        public List<ReportColumn> ReportColumns
        {
            get
            {
                List<ReportColumn> columns = new List<ReportColumn>();
                // roleid is marked as the primary key. It also fills the hidden hf_list_Id field
                // and the element id in the row template, so each role needs its own id.
                columns.Add(new ReportColumn() { ReportColumnName = "roleid", DataType = (int)DataType.Int64, SortIndex = 0, IsPrimaryKey = true });
                // rolename is the only visible field and the one searched on.
                columns.Add(new ReportColumn() { ReportColumnName = "rolename", DataType = (int)DataType.String, SortIndex = 0 });
                return columns;
            }
        }

        /// <summary>
        /// List of templates to be used in the report
        /// </summary>
        public List<TemplateView> Templates
        {
            get
            {
                List<TemplateView> tempList = new List<TemplateView>();
                // Placeholders in double braces are replaced per row. The header and the row both
                // use a width-3 column, so the name lines up under its heading.
                TemplateView temp = new TemplateView()
                {
                    TemplateName = "Users",

                    HeaderText = "<div id='layout_list_header' class='font-14 d-none d-md-block'>" +
                                "<strong>" +
                                    "<div class='row'><div class='col-sm-3'>Role Name</div></div>" +
                                "</strong>" +
                            "</div>",

                    TemplateText = "<li class='list-group-item data-list-item'" +
                            "\tid='list-group-item-{{roleid}}'>" +
                            "<input type='hidden'" +
                            "\tid='hf_list_Id'" +
                            "\tvalue='{{roleid}}' /><input type='hidden'" +
                            "\tid='hf_VersionGuid'" +
                            "\tvalue={{versionguid}} />" +
                            "<a href='javascript:;' onclick={{onclick}}" +
                            "\tclass='text-light-60'>" +
                            "<div class='row'>" +
                                "<div class='col-sm-3'><span>{{rolename}}</span></div>" +
                                "</div></a></li>"
                };
                tempList.Add(temp);
                return tempList;
            }
        }

        /// <summary>
        /// Report group(Used to group reports)
        /// </summary>
        public string ReportGroupName
        {
            get
            {
                // Empty places the report in no group.
                return "";
            }
        }
    }
}
