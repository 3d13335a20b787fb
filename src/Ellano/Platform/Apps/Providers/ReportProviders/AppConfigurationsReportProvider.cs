/*
 * Describes the list report of an app's configuration settings through fixed property values.
 * ReportColumns names nine fields, all visible and all at SortIndex 0. Templates returns one
 * default template whose markup and Js read those fields. Each row is drawn with a placeholder
 * 'Active' badge, and the Js corrects that badge from the statusid attribute after rendering, so
 * the Js depends on the class names and data attributes in the markup.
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
    /// List report of an app's settings. There is no row click action, and each row has a status
    /// badge.
    /// </summary>
    public class AppConfigurationsReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// This literal repeats the class's full name, as in the other providers, and must be
        /// edited by hand if the class moves.
        /// </summary>
        public string Assembly
        {
            get
            {
                return "Ellano.Platform.Apps.Providers.ReportProviders.AppConfigurationsReportProvider,Ellano.Platform.Apps.Providers";
            }
        }

        /// <summary>
        /// The report name is AppConfigurations, the same name used by the resource entries that
        /// UniqueKey and DataListUniqueKey return.
        /// </summary>
        public string ReportName
        {
            get
            {
                return "AppConfigurations";
            }
        }

        public UniqueKey UniqueKey
        {
            get
            {
                return Resources.Reports.AppConfigurations;
            }
        }

        public ReportType ReportType
        {
            get
            {
                return ReportType.DataSource;
            }
        }

        /// <summary>
        /// No fixed filter and no search columns are declared, both returning null, while
        /// DateColumn below is an empty string.
        /// </summary>
        public string StaticFilter
        {
            get
            {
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
                return Resources.DataLists.AppConfigurations;
            }
        }

        public string DateColumn{get {return ""; } }

        

        public string OnClick
        {
            get
            {
                // The empty string gives rows no click script, and the template itself contains no
                // link handler.
                return "";
            }
        }

        public List<ReportColumn> ReportColumns
        {
            get
            {
                var reportColumns = new List<ReportColumn>();

                // Every column has SortIndex 0, so the order among them is left to the list order
                // here.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "appconfigurationid", DataType= (byte)DataTypes.Long, SortIndex = 0, Isvisible = true });
                // installedappid is shown, but none of these columns sets IsPrimaryKey, unlike the
                // App Builder and App Store reports.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "installedappid", DataType= (byte)DataTypes.Long, SortIndex = 0, Isvisible = true });
                // permission and widgetid are declared, but the template prints neither of them.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "permission", DataType= (byte)DataTypes.Long, SortIndex = 0, Isvisible = true });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "settingname", DataType= (byte)DataTypes.String, SortIndex = 0, Isvisible = true });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "settingurl", DataType= (byte)DataTypes.String, SortIndex = 0, Isvisible = true });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "widgetid", DataType= (byte)DataTypes.Long, SortIndex = 0, Isvisible = true });
                // rolesetting is an Int printed as it is in the Role Setting cell, and
                // rolesettingapptitle fills the Role Setting App cell beside it.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "rolesetting", DataType= (byte)DataTypes.Int, SortIndex = 0, Isvisible = true });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "rolesettingapptitle", DataType= (byte)DataTypes.String, SortIndex = 0, Isvisible = true });
                // statusid is typed String, and the Js compares it as the text '1'.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "statusid", DataType= (byte)DataTypes.String, SortIndex = 0, Isvisible = true });

                return reportColumns;
            }
        }

        public List<TemplateView> Templates
        {
            get
            {
                // The header's five cells, Settingname through Status, line up with the five cells
                // inside each row's col-11 block. Changing one without the other shifts the
                // columns out of line.
                var templates = new List<TemplateView>();

                // The template always renders an 'Active' badge at first. The Js then switches it
                // on each row's data-statusid: '1' keeps Active, and any other value shows
                // InActive. It also sets the text of the matching widgetconfig_{id}_Activate
                // control.
                TemplateView view = new TemplateView
                {
                    TemplateName = "AppConfigurations",
                    HeaderText = @"<div id='layout_list_header' class='biz-list-header font-14 d-none d-md-block'><div class='row'><div class='col-sm-11'><div class='row'><div class='col-sm-2'>Settingname</div><div class='col-sm-4'>Settingurl</div><div class='col-sm-2'>Role Setting</div><div class='col-sm-2'>Role Setting App</div><div class='col-sm-2 text-center'>Status</div></div></div></div></div>",

                    TemplateText = @"<li class='list-group-item isStatusCustom data-list-item pa-10' id='list-group-item-undefined ' data-statusid='{{statusid}}'><input type='hidden' id='hf_widgetitem_Id' value='{{appconfigurationid}}'><div class='row'><div class='col-11'><div class='row'><div class='col-sm-2'><span>{{settingname}}</span></div><div class='col-sm-4'><span>{{settingurl}}</span></div><div class='col-sm-2'>{{rolesetting}}</div><div class='col-sm-2'>{{rolesettingapptitle}}</div><div class='col-sm-2 text-center'><span class='badge badge-soft-success  font-14 mr-10 py-2 w-100p'>Active</span></div></div></div><div class='col-1'><div class='widgetitem_config pull-right'></div></div></div></a></li>",
                    Js = @"$('.isStatusCustom').each(function(i, el){debugger;let isActive=$(this).attr('data-statusid');let configId=$(this).find('#hf_widgetitem_Id').val();if (isActive=='1'){$(this).find('.badge').addClass('badge-soft-success').html('Active');$('#widgetconfig_' + configId + '_Activate').text('De-Activate');}else{$(this).find('.badge').addClass('badge-soft-danger').html('InActive');$('#widgetconfig_' + configId + '_Activate').text('Activate');} })",
                    IsDefault = true
                }; templates.Add(view);
                // Worked example: with appconfigurationid 42 and statusid '1', the Js reads 42
                // from hf_widgetitem_Id, keeps the badge as Active and sets
                // #widgetconfig_42_Activate to 'De-Activate'. With statusid '0', the badge reads
                // InActive and that control reads 'Activate'.
                return templates;
            }
        }

        /// <summary>
        /// No report group name is set.
        /// </summary>
        public string ReportGroupName
        {
            get
            {
                return "";
            }
        }
    }
}
