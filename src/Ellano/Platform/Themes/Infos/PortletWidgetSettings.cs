/*
 * Maps one setting value for a widget placed on a portlet, with the setting's name and display
 * text and the widget's name, read from the view named in __TableName. It defines no GetQuery of
 * its own and is marked Serializable. Its default sort is PortletWidgetId ascending, with the
 * column name taken from its Property enum.
 */
using Ellano.Data;
using Ellano.Data.Enums;
using Ellano.Data.Expressions;
using Ellano.Data.Sorting;
using Ellano.Data.Sql;
using System;
using System.Collections.Generic;
using Ellano.Platform.Data;

namespace Ellano.Platform.Themes.Infos
{
    #region Entity Class

    [Serializable]
    public class PortletWidgetSettings : BaseInfo, IInfo
    {
        #region Constructors

		public PortletWidgetSettings()
		{
		}
    
        #endregion

		public enum Property { PortletWidgetSettingId, PortletWidgetId, SettingName, SettingValue, LobId, PortalId, WidgetId, DisplayText, WidgetSettingId }

        #region Properties

        public long PortletWidgetSettingId { get; set; }

        public long PortletWidgetId { get; set; }

        public long WidgetId { get; set; }

        public long WidgetSettingId { get; set; }

        public string SettingName { get; set; }

        public string DisplayText { get; set; }

        public string SettingValue { get; set; }

	    public long LobId {get; set;}

	    public long PortalId {get; set;}

        public string WidgetName { get; set; }

        /// <summary>
        /// Nests a select response whose data is a list of this same type, so the type refers to
        /// itself.
        /// </summary>
        public SelectResponse<List<PortletWidgetSettings>> WidgetSettings { get; set; }
        #endregion

        #region IInfo Properties

		public string __TableName
		{
			 get
			 {
				 return "vw_EllanoNavigation_PortletWidgetSettingInfo";
			 }
		}
        #endregion

		public SortList GetDefaultSort()
		{
			SortList sl = new SortList();
			sl.Add(new Sort(PortletWidgetSettings.Property.PortletWidgetId.ToString(), SortOrder.Ascending));
			return sl;
		}
    }
    #endregion
}
