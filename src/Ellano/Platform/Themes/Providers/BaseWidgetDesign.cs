/*
 * Holds the fields shared by the Detail, Kpi, List and Report widget designs: layout id, title,
 * key, parameters and link URL.
 */
using Ellano.Platform.Data;
using Ellano.Platform.Keys;

namespace Ellano.Platform.Themes.Providers
{
    public class BaseWidgetDesign: BaseProvider
    {
        public string LayoutUniqueId { get; set; }
        public string Title { get; set; }
        public UniqueKey UniqueKey { get; set; }
        public string Parameters { get; set; }
        public string LinkUrl { get; set; }
    }
}
