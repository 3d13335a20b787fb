/*
 * Ties a stage name to a portlet by name.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Themes.Providers
{
    public class PortletStage : BaseProvider
    {
        public string PortletName { get; set; }
        public string StageName { get; set; }
    }
}
