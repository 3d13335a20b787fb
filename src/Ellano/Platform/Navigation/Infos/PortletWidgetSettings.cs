/*
 * Holds one setting value of a widget placed on a portlet, scoped by LobId and PortalId. It reads
 * from the view named by __TableName without a custom query. Besides its flat columns, it can
 * carry a nested SelectResponse that wraps a list of the same type, so one instance can hold other
 * settings. Default ordering is PortletWidgetId ascending, so the settings of one placed widget
 * sit together.
 */
using System;
using System.Collections.Generic;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using Ellano.Platform.Data;
using Ellano.Platform.Enums;
using Ellano.Platform.System.Utilities;
using Ellano.Helpers.JsonHelper;
using Ellano.Platform.Navigation.Utilities;

namespace Ellano.Platform.Navigation.Infos
{
    [Serializable]
    public class PortletWidgetSettings : BaseInfo, IInfo
    {
        #region Persistent Properties

        public long PortletWidgetSettingId { get; set; }

        public long PortletWidgetId { get; set; }

        public long WidgetId { get; set; }

        public long WidgetSettingId { get; set; }

        public string SettingName { get; set; }

        public string DisplayText { get; set; }

        public string SettingValue { get; set; }

        public long LobId { get; set; }

        public long PortalId { get; set; }
        public string WidgetName { get; set; }

        /// <summary>
        /// Each nested item has its own WidgetSettings property, so this structure can nest to any
        /// depth.
        /// </summary>
        public SelectResponse<List<PortletWidgetSettings>> WidgetSettings { get; set; }

        #endregion

        #region Meta

        public string __TableName
        {
            get { return "vw_EllanoNavigation_PortletWidgetSettingInfo"; }
        }

        public enum Property
        {
            PortletWidgetSettingId,
            PortletWidgetId,
            SettingName,
            SettingValue,
            LobId,
            PortalId,
            WidgetId,
            DisplayText,
            WidgetSettingId
        }

        #endregion

        public SortList GetDefaultSort()
        {
            var sort = new SortList();
            sort.Add(new Sort(Property.PortletWidgetId.ToString(), SortOrder.Ascending));

            return sort;
        }

        public PortletWidgetSettings()
        {
        }
    }
}
