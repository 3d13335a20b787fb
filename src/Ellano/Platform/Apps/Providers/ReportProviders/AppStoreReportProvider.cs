/*
 * Describes the App Store report, a paged card listing of apps, through fixed property values.
 * ReportColumns marks installedappid as the hidden primary key. Templates returns one template in
 * sub-template mode, whose card markup carries hidden inputs and data attributes for its Js. After
 * rendering, the Js labels each card Installed or UnInstalled from statusid and picks either the
 * app image or its icon, so the markup's class names and attributes must change together with the
 * Js.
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
    /// App store listing. It is paged at 20 items per page, split into the sub-templates Widgets
    /// and Integrators, and searchable by apptitle.
    /// </summary>
    public class AppStoreReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// The literal repeats this class's full name and does not follow renames.
        /// </summary>
        public string Assembly
        {
            get
            {
                return "Ellano.Platform.Apps.Providers.ReportProviders.AppStoreReportProvider,Ellano.Platform.Apps.Providers";
            }
        }

        /// <summary>
        /// Unlike the other report providers here, this report name contains a space, and it
        /// matches the ReportGroupName below.
        /// </summary>
        public string ReportName
        {
            get
            {
                return "App Store";
            }
        }

        public UniqueKey UniqueKey
        {
            get
            {
                return Resources.Reports.AppStore;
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
                // No fixed filter is set. Search is declared by SearchColumns at the end of the
                // class.
                return null;
            }
        }

        public UniqueKey DataListUniqueKey
        {
            get
            {
                return Resources.DataLists.AppStore;
            }
        }

        public string DateColumn{get {return ""; } }

        

        public string OnClick
        {
            get
            {
                // This is empty because the card template writes its own onclick, which calls
                // loadDetail with installedappid and appinstalledappid. appinstalledappid is not a
                // column here.
                return "";
            }
        }

        public List<ReportColumn> ReportColumns
        {
            get
            {
                var reportColumns = new List<ReportColumn>();

                // installedappid is the primary key and is kept hidden. It is still placed into
                // each card for the click handler.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "installedappid", DataType= (byte)DataTypes.Long, SortIndex = 0,IsPrimaryKey=true, Isvisible = false });
                // SortIndex runs from 0 to 6 in the order the columns are added.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "apptitle", DataType= (byte)DataTypes.String, SortIndex = 1 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "iconname", DataType= (byte)DataTypes.String, SortIndex = 2 });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "description", DataType= (byte)DataTypes.String, SortIndex = 3 });
                // statusid goes into a hidden input. The Js treats '1' as Installed, shown in
                // green, and every other value as UnInstalled, shown in red.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "statusid", DataType= (byte)DataTypes.Int, SortIndex = 4,Isvisible = false });
                // wishlist is a Boolean that the card template does not print.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "wishlist", DataType= (byte)DataTypes.Boolean, SortIndex = 5 });
                // imageurl goes into data-src. The Js uses it as an image only when it is not
                // empty, 'NA' or 'undefined' and contains '_files'. For example, a value of
                // 'logo.png' has no '_files' and falls back to the icon.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "imageurl", DataType= (byte)DataTypes.String, SortIndex = 6 });

                return reportColumns;
            }
        }

        public List<TemplateView> Templates
        {
            get
            {
                // With PageSize 20, a store of 45 apps spans three pages holding 20, 20 and 5
                // cards.
                var templates = new List<TemplateView>();

                // SubTemplates lists its group names separated by '|'.
                TemplateView view = new TemplateView
                {
                    TemplateName = "App Store",
                    EnableSubTemplatesMode = true,
                    HeaderText = @"<strong>App Store</strong>",
                    PageSize = 20,
                    SubTemplates = "Widgets|Integrators",
                    TemplateText =@"<div class='col-xl-3 col-lg-4 col-md-6  p-0'><div class='p-1 list-group-item list-group-item-{{installedappid}} div_installedApp border-0'><input type='hidden' id='hf_statusid' value='{{statusid}}'/><a href='javascript:;' onclick='javascript:Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{installedappid}},{{appinstalledappid}},null);'><div class='card app-store-card mb-0'><div class='app-icon-wrapper' data-src='{{imageurl}}' data-icon-name='{{iconname}}'></div><div class='app-details-wrapper'><div class='list-item-main-title'>{{ apptitle }}</div><div class='statusColor'></div></div></div></a></div></div>",
                    Js = "$('.div_installedApp').each(function(i, e){var statusId=$(this).find('#hf_statusid').val();if (statusId=='1'){$(this).find('.statusColor').css('color', 'green');$(this).find('.statusColor').text('Installed');}else{$(this).find('.statusColor').css('color', 'red');$(this).find('.statusColor').text('UnInstalled');}let dataSrc=$(this).find('.app-icon-wrapper').data('src');if (dataSrc=='' || dataSrc=='NA' || dataSrc=='undefined' || false==dataSrc.includes('_files')){let iconName=$(this).find('.app-icon-wrapper').data('icon-name');$(e).find('.app-icon-wrapper').html(`<span class='h-65p d-flex align-items-center'><i class='${iconName} font-35'></i></span>`);}else{$(e).find('.app-icon-wrapper').html(`<img src='${dataSrc}' data-dynamic='1' onerror='ReloadImage(event)' class='app-icon img-fluid'>`);} });"
                }; templates.Add(view);
                // The Js reads hf_statusid with find inside each .div_installedApp, so every card
                // reads its own input even though the id repeats across cards.
                return templates;
            }
        }

        public string ReportGroupName
        {
            get
            {
                // This is the only report provider here with a non-empty group name.
                return "App Store";
            }
        }

        /// <summary>
        /// Only apptitle is searched. Other columns cannot be found through search.
        /// </summary>
        public string SearchColumns
        {
            get
            {
                return "apptitle";
            }
        }
    }
}
