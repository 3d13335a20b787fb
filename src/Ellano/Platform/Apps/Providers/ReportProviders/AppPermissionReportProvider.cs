/*
 * Describes the list report of an app's declared permissions through fixed property values.
 * ReportColumns names five fields, and Templates returns a single default template that renders
 * three text cells per row. Two fields, apppermissionid and installedappid, are hidden, and the
 * template uses the first as the row's element id and hidden input value.
 */
using System;
using System.Collections.Generic;
using Ellano.Platform.Analytics.Enums;
using Ellano.Platform.Analytics.Providers;
using Ellano.Platform.Analytics.Requests;
using Ellano.Platform.Apps;
using Ellano.Platform.Keys;
using ReportType = Ellano.Platform.Analytics.Enums.ReportType;
using DataTypes = Ellano.Platform.Analytics.Enums.DataType;

namespace Ellano.Platform.Apps.Providers.ReportProviders
{
    /// <summary>
    /// List report of the permissions an app declares. Rows have no click action.
    /// </summary>
    public class AppPermissionReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// The literal repeats this class's full name, so it goes stale if the class is renamed or
        /// moved.
        /// </summary>
        public string Assembly
        {
            get
            {
                return "Ellano.Platform.Apps.Providers.ReportProviders.AppPermissionReportProvider,Ellano.Platform.Apps.Providers";
            }
        }

        public string ReportName
        {
            get
            {
                return "AppPermissions";
            }
        }

        public UniqueKey UniqueKey
        {
            get
            {
                // UniqueKey and DataListUniqueKey both use the AppPermission resource entries.
                return Resources.Reports.AppPermission;
            }
        }

        public ReportType ReportType
        {
            get
            {
                return ReportType.DataSource;
            }
        }

        public string StaticFilter
        {
            get
            {
                // No fixed filter and no search columns are declared, and DateColumn below is an
                // empty string.
                return null;
            }
        }

        public string SearchColumns
        {
            get
            {
                return null;
            }
        }

        public UniqueKey DataListUniqueKey
        {
            get
            {
                return Resources.DataLists.AppPermission;
            }
        }

        public string DateColumn{get {return ""; } }

        

        public string OnClick
        {
            get
            {
                // The empty string gives rows no click script, and the template has no link
                // handler either.
                return "";
            }
        }

        public List<ReportColumn> ReportColumns
        {
            get
            {
                var reportColumns = new List<ReportColumn>();

                // apppermissionid is hidden, yet it fills the row's list-group-item id and the
                // hf_widgetitem_Id hidden input. No column here is marked IsPrimaryKey.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "apppermissionid", DataType= (byte)DataTypes.Long, SortIndex = 0, Isvisible = false });
                // installedappid is hidden, and the template never prints it.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "installedappid", DataType= (byte)DataTypes.Long, SortIndex = 0, Isvisible = false });
                // Isvisible is not set on these columns, so they use the ReportColumn default.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "systemname", DataType= (byte)DataTypes.String, SortIndex = 0 });
                // settingname fills the cell under the AppPermissionName header and description
                // fills the third cell. systemname is declared but not printed.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "settingname", DataType= (byte)DataTypes.String, SortIndex = 0 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "description", DataType= (byte)DataTypes.String, SortIndex = 0 });

                return reportColumns;
            }
        }

        public List<TemplateView> Templates
        {
            get
            {
                // The header's three col-sm-3 cells line up with the row's settingname,
                // applicablevalues and description cells.
                var templates = new List<TemplateView>();

                // The template shows {{applicablevalues}}, which is not among the columns defined
                // above, so it renders only if the data supplies it.
                TemplateView view = new TemplateView
                {
                    TemplateName = "AppPermission",
                    HeaderText = @"<div id='layout_list_header' class='font-14 d-none d-md-block'><strong><div class='row px-2'><div class='col-sm-3'>AppPermissionName</div><div class='col-sm-3'>ApplicableValues</div><div class='col-sm-3 '>Description</div></div></strong></div>",

                    TemplateText = @"<li class='list-group-item data-list-item pa-10' id='list-group-item-{{apppermissionid}}'><input type='hidden' id='hf_widgetitem_Id' value='{{apppermissionid}}'><div class='widgetitem_config pull-right'></div><div class='row px-0'><div class='col-sm-3 px-2'><span>{{settingname}}</span></div><div class='col-sm-3'><span>{{applicablevalues}}</span></div><div class='col-sm-3'><span>{{description}}</span></div></div></a></li>",
                    IsDefault = true
                }; templates.Add(view);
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
    }
}
