/*
 * One named widget setting: its name, display text, value held as a string, and whether it is
 * required; BaseWidgetProvider exposes a list of these.
 */
using Ellano.Platform.Navigation.Providers;
using Ellano;
using Ellano.Platform;
using Ellano.Platform.App.Data;
using Ellano.Platform.Navigation.Enums;
using Ellano.Platform.Membership.Managers;
using Ellano.Platform.Apps.Providers;

namespace Ellano.Platform.Navigation.Providers
{
    public class WidgetSetting
    {
        public string SettingName { get; set; }
        public string DisplayText { get; set; }
        public string SettingValue { get; set; }
        public bool IsRequired { get; set; }
    }
}
