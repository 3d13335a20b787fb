using Ellano.Platform.Data;
using Ellano.Platform.Membership.Enums;

namespace Ellano.Platform.Themes.Providers
{
    /// <summary>
    /// Ties a stage name to a widget within a named portlet.
    /// </summary>
    public class WidgetStage : BaseProvider
    {
        public string WidgetName { get; set; }
        public string PortletName { get; set; }
        public string StageName { get; set; }
    }
}
