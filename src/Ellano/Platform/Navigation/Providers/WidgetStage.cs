/*
 * Name-based record that places a widget on a portlet into a stage; all three references are plain
 * strings, not ids.
 */
using Ellano.Data.Attributes;
using Ellano.Data.Enums;
using Ellano.Platform.Membership.Providers;
using Ellano.Platform.Apps.Providers;
using Ellano.Platform.Data;
using Ellano.Platform.Navigation.Providers;


namespace Ellano.Platform.Navigation.Providers
{
    public class WidgetStage
    {
        public string WidgetName { get; set; }
        public string PortletName { get; set; }
        public string StageName { get; set; }
    }
}
