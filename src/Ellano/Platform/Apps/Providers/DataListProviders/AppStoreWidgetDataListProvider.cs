/*
 * Defines the widget lookup list. One query joins each widget to its design, layout and report,
 * renames its id and name columns and derives a status label, and the provider declares five of
 * those output columns. The query uses PostgreSQL-style ::text casts, so it is tied to that
 * dialect, and every member returns a fixed value.
 */
using Ellano.Platform.DevOrgs.Resources;
using Ellano.Platform.DataSources.Enums;
using Ellano.Platform.DataSources.Providers;
using Ellano.Platform.DataSources.Requests;
using Ellano.Platform.Keys;
using System.Collections.Generic;

namespace Ellano.Platform.Apps.Providers.DataListProviders
{
    public class AppStoreWidgetDataListProvider : BaseDataListProvider, IDataListProvider
    {
        public Package ClassPackage => new Package("Ellano.Platform.Apps.Providers.DataListProviders.AppStoreWidgetDataListProvider, Ellano.Platform.Apps.Providers");
        public string DataListName => "Widgets";
        /// <summary>
        /// The LEFT JOINs keep widgets that have no design, layout or report, leaving those joined
        /// columns NULL. widgetid and widgetname are also returned as id and name, the names
        /// DataListColumns uses, and widgeturl is selected twice, once as expr1. statusname is
        /// 'Installed' only when statusid is 1; any other value, NULL included, gives
        /// 'Uninstalled', so statusid 2 shows 'Uninstalled'.
        /// </summary>
        public string QueryString => @"SELECT ellano_widgets.widgetid,ellano_widgets.widgetname,ellano_widgets.widgettypeid,ellano_widgets.widgetformatid,ellano_widgets.notes,ellano_widgets.createddate,ellano_widgets.createdby,ellano_widgets.statusid,ellano_widgets.iconname,ellano_widgets.width,ellano_widgets.uniqueid,ellano_widgets.ismandatory,ellano_widgets.versionguid,ellano_widgets.lastupdateddate,ellano_widgets.lastupdatedby,ellano_widgets.latid,ellano_widgets.lngid,ellano_widgets.sourceid,ellano_widgets.ownerid,ellano_widgets.remoteid,ellano_widgets.tenantid,ellano_widgets.thumbimgurl,ellano_widgets.imageurl,ellano_widgets.widgeturl AS expr1,ellano_widgets.widgetlayoutid,ellano_widgetlayouts.configpageurl,ellano_widgetlayouts.widgetlayoutname,ellano_widgetlayouts.uniquename,ellano_widgetdesigns.htmlurl,ellano_widgetdesigns.widgetdesignname,ellano_widgets.js,ellano_widgets.highlighter,ellano_widgets.reportid,ellano_widgets.widgeturl,ellano_widgets.height,ellano_widgets.x,ellano_widgets.y,ellano_widgets.parameter,ellano_widgets.widgetdesignid,ellanoanalytics_reports.reportname,ellano_widgets.widgetid AS id,ellano_widgets.widgetname AS name,    CASE        WHEN ellano_widgets.statusid = 1 THEN 'Installed'::text        ELSE 'Uninstalled'::text    END AS statusname,ellano_widgets.staticjspath,ellano_widgets.cssproperty, ellano_widgets.viewallstages FROM ellano_widgets LEFT JOIN ellano_widgetdesigns ON ellano_widgets.widgetdesignid = ellano_widgetdesigns.widgetdesignid LEFT JOIN ellano_widgetlayouts ON ellano_widgets.widgetlayoutid = ellano_widgetlayouts.widgetlayoutid LEFT JOIN ellanoanalytics_reports ON ellano_widgets.reportid = ellanoanalytics_reports.reportid";
        public QueryType QueryType => QueryType.Generated;
        public UniqueKey UniqueKey => Apps.Resources.DataLists.AppStoreWidget;
        public DataListType DataListType => DataListType.Lookup;
        /// <summary>
        /// Search and sort use the widgetname column, while the declared columns show it under its
        /// alias name.
        /// </summary>
        public string SearchColumns => "widgetname";
        public string ContactColumns => "CreatedBy";
        public string SortBy => "widgetname";
        public string Parameters => null;
        public bool IsStoredProcedure => false;
        public List<DataListColumn> DataListColumns 
        { 
            get
            {
                // A new list on every read; the id and name entries must stay in step with the
                // aliases in QueryString.
                var dataListColumns = new List<DataListColumn>();
                dataListColumns.Add(new DataListColumn { ColumnName = "id", AliasName = "", DataTypeId = 4 });
                dataListColumns.Add(new DataListColumn { ColumnName = "name", AliasName = "", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "iconname", AliasName = "", DataTypeId = 1 });
                dataListColumns.Add(new DataListColumn { ColumnName = "statusid", AliasName = "", DataTypeId = 3 });
                dataListColumns.Add(new DataListColumn { ColumnName = "statusname", AliasName = "", DataTypeId = 1 });
                return dataListColumns;
            }
        }
    }
}
