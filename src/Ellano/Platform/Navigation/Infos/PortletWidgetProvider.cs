/*
 * Links a widget to an app by AppUniqueId and installed-app id, with the widget's name attached.
 * GetQuery selects the provider row's columns from ellano_appwidgetproviders and inner-joins
 * ellano_widgets only to fetch widgetname. Default ordering is WidgetId ascending.
 */
using System.Xml.Serialization;
using Ellano.Platform.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Enums;
using Ellano.Platform.Utilities;
using Ellano.Helpers.JsonHelper;

namespace Ellano.Platform.Navigation.Infos
{
	public class PortletWidgetProvider: BaseInfo, IInfo
	{
        #region Persistent Properties
		public long AppWidgetProviderId {get; set;}

		public long WidgetId {get; set;}
		public string WidgetName {get; set;}
		public string AppUniqueId {get; set;}
		public long InstalledAppId {get; set;}
		#endregion

		/// <summary>
		/// Only three names are keys here; AppWidgetProviderId and InstalledAppId have no member,
		/// so they cannot be named through this enum.
		/// </summary>
		public enum Property 
		{ 
			WidgetId,
			WidgetName, AppUniqueId
		}

		public string __TableName {
			get { return "vw_ellanonavigation_appwidgetproviderinfo"; }
		}

		public override Select GetQuery()
		{
			string[] columns = {"ellano_appwidgetproviders.appwidgetproviderid", "ellano_appwidgetproviders.appuniqueid", "ellano_appwidgetproviders.widgetid", "ellano_appwidgetproviders.statusid", "ellano_appwidgetproviders.versionguid", "ellano_appwidgetproviders.createddate", "ellano_appwidgetproviders.createdby", "ellano_appwidgetproviders.lastupdateddate", "ellano_appwidgetproviders.lastupdatedby", "ellano_appwidgetproviders.latid", "ellano_appwidgetproviders.lngid", "ellano_appwidgetproviders.sourceid", "ellano_appwidgetproviders.ownerid", "ellano_appwidgetproviders.remoteid", "ellano_appwidgetproviders.tenantid", "ellano_appwidgetproviders.ipaddress","ellano_appwidgetproviders.installedappid","ellano_appwidgetproviders.deviceid",
			"ellano_widgets.widgetname"};
			
			// The inner join drops any provider row whose widgetid has no matching widget, so the
			// query can return fewer rows than the table holds.
			return new Select("ellano_appwidgetproviders")
				.Columns(columns)
				.InnerJoin("ellano_widgets", Exp.EqColumns("ellano_appwidgetproviders.widgetid", "ellano_widgets.widgetid"));
		}

		public SortList GetDefaultSort()
		{
			SortList sort = new SortList();
			sort.Add(new Sort(Property.WidgetId.ToString(), SortOrder.Ascending));

			return sort;
		}

		public PortletWidgetProvider()
		{
		}
	}
}
