/*
 * Holds one named setting value for a widget placed in a portlet, scoped by LobId and PortalId; it
 * is Serializable and has the same properties as WidgetSetting.
 */
using System;
using Ellano.Platform.Data;

namespace Ellano.Platform.Navigation.Requests
{
    [Serializable]
    public class PortletWidgetSettings : BaseRequest, IRequest
    {
        public long PortletWidgetSettingId { get; set; }
        public long PortletWidgetId { get; set; }
        public long WidgetId { get; set; }
        public string SettingName { get; set; }
        public string SettingValue { get; set; }
        public long LobId { get; set; }
        public long PortalId { get; set; }
        public long WidgetSettingId { get; set; }
    }
}
