/*
 * Carries a map viewer's settings as plain auto-properties: the names of the latitude and
 * longitude columns, the owning ReportId, and separate template strings for the whole view and for
 * its header, detail and footer.
 */
using Ellano.Platform.Data;

namespace Ellano.Platform.Analytics.Providers
{
    public class MapView : BaseProvider
    {
        public long MapViewId { get; set; }
        public string MapName { get; set; }
        public string DisplayName { get; set; }
        public string LatColumn { get; set; }
        public string LngColumn { get; set; }
        public long ReportId { get; set; }
        public string TemplateText { get; set; }
        public string HeaderTemplateText { get; set; }
        public string DetailTemplateText { get; set; }
        public string FooterTemplateText { get; set; }
        public int DisplayModeTypeId { get; set; }
        public bool ViewAll { get; set; }
    }
}
