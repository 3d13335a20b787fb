/*
 * Maps the record tying an installed app, by its app unique id, to a widget it provides, adding
 * the widget's name. GetQuery selects the provider table's listed columns plus widgetname and
 * inner-joins widgets on widgetid. A provider whose widget row is missing is therefore left out.
 * The default sort takes its column name from the Property enum, giving WidgetId ascending.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;


namespace Ellano.Platform.Themes.Infos
{
    #region Entity Class

    public class PortletWidgetProvider : BaseInfo, IInfo
    {
        #region Constructors

        public PortletWidgetProvider()
        {
        }

        #endregion

        #region Properties

        public enum Property
        {
            WidgetId,
            WidgetName,
            AppUniqueId
        }

        public long AppWidgetProviderId { get; set; }

        public long WidgetId { get; set; }

        public string WidgetName { get; set; }

        public string AppUniqueId { get; set; }

        public long InstalledAppId { get; set; }

        #endregion

        #region IInfo Properties

        public string __TableName
        {
            get
            {
                return "vw_ellanonavigation_appwidgetproviderinfo";
            }
        }
        #endregion

        public override Select GetQuery()
        {
            // The provider's status, version, audit and other bookkeeping columns are selected
            // along with the id fields this class exposes; widgetname is the only column read from
            // ellano_widgets.
            string[] columns2 = {
                                    "ellano_appwidgetproviders.appwidgetproviderid",
                                    "ellano_appwidgetproviders.appuniqueid",
                                    "ellano_appwidgetproviders.widgetid",
                                    "ellano_appwidgetproviders.statusid",
                                    "ellano_appwidgetproviders.versionguid",
                                    "ellano_appwidgetproviders.createddate",
                                    "ellano_appwidgetproviders.createdby",
                                    "ellano_appwidgetproviders.lastupdateddate",
                                    "ellano_appwidgetproviders.lastupdatedby",
                                    "ellano_appwidgetproviders.latid",
                                    "ellano_appwidgetproviders.lngid",
                                    "ellano_appwidgetproviders.sourceid",
                                    "ellano_appwidgetproviders.ownerid",
                                    "ellano_appwidgetproviders.remoteid",
                                    "ellano_appwidgetproviders.tenantid",
                                    "ellano_appwidgetproviders.ipaddress",
                                    "ellano_appwidgetproviders.installedappid",
                                    "ellano_appwidgetproviders.deviceid",
                                    "ellano_widgets.widgetname"};
            Select qry =
                new Select("ellano_appwidgetproviders").
                    Columns(columns2).
                    InnerJoin("ellano_widgets", Exp.EqColumns("ellano_appwidgetproviders.widgetid", "ellano_widgets.widgetid"));

            return qry;
        }

        public SortList GetDefaultSort()
        {
            SortList sl = new SortList();
            // Property.WidgetId.ToString() yields the text WidgetId, so renaming that enum member
            // also renames the sort column.
            sl.Add(new Sort(Property.WidgetId.ToString(), SortOrder.Ascending));
            return sl;
        }
    }
    #endregion
}
