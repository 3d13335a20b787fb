/*
 * Describes the App Builder list report to the report framework through fixed property values. The
 * identity properties name the report, its data list and its app, while ReportColumns declares the
 * fields each row carries and Templates supplies the markup that uses them. Both lists are rebuilt
 * on every get, so the placeholders in the templates and in OnClick have to be kept in step with
 * the column names by hand. No state is shared and no call order is required.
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
    /// List report of apps under construction. It offers a row template and a default card
    /// template, and a click on either opens the detail for that app.
    /// </summary>
    public class AppBuilderReportProvider : BaseReportProvider, IReportProvider
    {
        /// <summary>
        /// The class's full name and an assembly name are spelled out here as a literal, so
        /// renaming the class, its namespace or its assembly leaves this text behind unless it is
        /// edited too.
        /// </summary>
        public string Assembly
        {
            get
            {
                return "Ellano.Platform.Apps.Providers.ReportProviders.AppBuilderReportProvider,Ellano.Platform.Apps.Providers";
            }
        }

        public string ReportName
        {
            get
            {
                return "AppBuilder";
            }
        }

        public UniqueKey UniqueKey
        {
            get
            {
                return Resources.Reports.AppBuilder;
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
        /// Returns null, as SearchColumns below also does, whereas the App Store report names
        /// apptitle for search.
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
                return Resources.DataLists.AppBuilder;
            }
        }

        /// <summary>
        /// DateColumn is an empty string rather than null, unlike StaticFilter and SearchColumns.
        /// </summary>
        public string DateColumn{get {return ""; } }

        /// <summary>
        /// AppUniqueId, UniqueKey and DataListUniqueKey each point at a different AppBuilder
        /// resource entry: one for the app, one for the report and one for the data list.
        /// </summary>
        public UniqueKey AppUniqueId
        {
            get
            {
          return Resources.Apps.AppBuilder;
            }
        }

        public string OnClick
        {
            get
            {
                // The {{installedappid}} and {{appinstalledappid}} placeholders are filled per
                // row. Neither template contains appinstalledappid, so that value has to come from
                // the row data at render time.
                return "Ellano.Platform.Helpers.NavigationHelper.Instance().loadDetail({{installedappid}},{{appinstalledappid}},null);";
            }
        }

        /// <summary>
        /// The list is rebuilt on every get. SortIndex sets the column order, 1 to 14 for the data
        /// columns.
        /// </summary>
        public List<ReportColumn> ReportColumns
        {
            get
            {
                var reportColumns = new List<ReportColumn>();

                // This first installedappid entry is hidden but still feeds the templates. It
                // fills the element id list-group-item-{{installedappid}}, the hf_list_Id hidden
                // input, and the first argument of the loadDetail call in OnClick.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "installedappid", DataType = (byte)DataTypes.Long, SortIndex = 1, Isvisible = false });
                // apptitle and iconname make up the visible title. The list row prints the icon
                // class before the title, and the card passes iconname to its Js as the fallback
                // when no image is usable.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "apptitle", DataType = (byte)DataTypes.String, SortIndex = 2, Isvisible = true });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "appindex", DataType = (byte)DataTypes.Long, SortIndex = 3, Isvisible = true });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "iconname", DataType = (byte)DataTypes.String, SortIndex = 4, Isvisible = true });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "description", DataType = (byte)DataTypes.String, SortIndex = 5, Isvisible = true });
                // appversion is shown only in the card view, as 'Version : ...'. The list row
                // leaves it out.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "appversion", DataType = (byte)DataTypes.String, SortIndex = 6, Isvisible = true });
                // createdby, lastupdatedby, tenantid, createddate and lastupdateddate are hidden
                // and appear in neither template.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "createdby", DataType = (byte)DataTypes.Long, SortIndex = 7, Isvisible = false });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "lastupdatedby", DataType = (byte)DataTypes.Long, SortIndex = 8, Isvisible = false });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "tenantid", DataType = (byte)DataTypes.Long, SortIndex = 9, Isvisible = false });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "createddate", DataType = (byte)DataTypes.DateTime, SortIndex = 10, Isvisible = false });
                reportColumns.Add(new ReportColumn() { ReportColumnName = "lastupdateddate", DataType = (byte)DataTypes.DateTime, SortIndex = 11, Isvisible = false });
                // versionguid stays hidden, but both templates copy it into an hf_VersionGuid
                // hidden input on each row.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "versionguid", DataType = (byte)DataTypes.String, SortIndex = 12, Isvisible = false });
                // Isvisible is not set here, so this column takes whatever default ReportColumn
                // has.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "companyname", DataType = (byte)DataTypes.String, SortIndex = 13 });
                // imageurl goes into the card's data-src attribute, where the card Js chooses
                // between an img tag and the icon.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "imageurl", DataType = (byte)DataTypes.String, SortIndex = 14, Isvisible = true });

                // installedappid is added a second time as the primary key, under the alias pk_id
                // and with SortIndex 1. The first entry keeps the plain column name for the
                // templates, while this one supplies the key.
                reportColumns.Add(new ReportColumn() { ReportColumnName = "installedappid", DisplayText = "pk_id", AliasName = "pk_id", DataType = (byte)DataTypes.Long, SortIndex = 1, Isvisible = true, IsPrimaryKey = true });
                return reportColumns;
            }
        }

        public List<TemplateView> Templates
        {
            get
            {
                var templates = new List<TemplateView>();

                // The list template comes first in the list but is not the default. Its header's
                // col-sm-3 and col-sm-9 split matches the title and description cells of each row.
                // The row's link uses the {{onclick}} placeholder, which is not one of the columns
                // above.
                TemplateView view = new TemplateView
                {
                    TemplateName = "App Builder",
                    HeaderText = @"<div id='layout_list_header'><div class='row'><div class='col-sm-3'>App Name</div><div class='col-sm-9'>Description</div></div>",
                    TemplateText = @"<li class='list-group-item data-list-item' id='list-group-item-{{installedappid}}'><input type='hidden' id='hf_list_Id' value='{{installedappid}}' /><input type='hidden' id='hf_VersionGuid' value={{versionguid}} /><a href='javascript:;' onclick={{onclick}}><div class='row'><div class='col-sm-3 list-item-main-title'><i class='{{iconname}} mr-15'></i>{{apptitle}}</div><div class='col-sm-9'>{{description}}</div></div></a></li>",
                }; templates.Add(view);

                // The card view is the default (IsDefault) and uses card mode. Its Js runs after
                // rendering and reads each card's data-src.
                TemplateView view1 = new TemplateView
                {
                    TemplateName = "App Builder Card-View",
                    HeaderText = "",
                    TemplateText = "<li class='col-xl-3 col-lg-4 col-md-6 mb-15 list-group-item list-card-item border-0' id='list-group-item-{{installedappid}}'><input type='hidden' id='hf_list_Id' value='{{installedappid}}' /><input type='hidden' id='hf_VersionGuid' value={{versionguid}} /><a href='javascript:;' onclick={{onclick}}><div class='card app-store-card'><div class='app-icon-wrapper' data-src='{{imageurl}}' data-icon-name='{{iconname}}'></div><div class='app-details-wrapper'><div class='list-item-main-title'>{{ apptitle}}</div><div>Version : {{appversion}}</div></div></div></a></li>",
                    Js = @"$('.list-card-item').each(function (i, e){let dataSrc=$(e).find('.app-icon-wrapper').data('src'); if (dataSrc=='' || dataSrc=='NA' || dataSrc=='undefined'){let iconName=$(e).find('.app-icon-wrapper').data('icon-name');$(e).find('.app-icon-wrapper').html(`<i class='${iconName} font-35'></i>`);}else{$(e).find('.app-icon-wrapper').html(`<img src='${dataSrc}' data-dynamic='1' onerror='ReloadImage(event)' class='app-icon img-fluid'>`);} });",
                    EnableCardMode = true,
                    IsDefault = true

                };
                // Traced through the card Js, a row whose imageurl is 'NA' or empty gets an i
                // element built from iconname. A row with any other value gets an img whose
                // onerror calls ReloadImage.
                templates.Add(view1);
                // The card view is second in this list, yet it is the one that carries IsDefault.
                return templates;
            }
        }

        /// <summary>
        /// The group name is empty here, whereas the App Store report returns 'App Store'.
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
